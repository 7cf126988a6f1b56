namespace ME.AI.BT.Generic
{
    /// <summary>
    /// Base for leaf nodes: a subclass gives Update and Clone, and overrides the rest as needed.
    /// </summary>
    public abstract class ActionNode<T> : IBehaviourNode<T>
    {
        public virtual void SetupContext(T context)
        {
        }

        public virtual void Release()
        {
        }

        public virtual void Dispose()
        {
        }

        public virtual bool Enter()
        {
            return true;
        }

        public virtual void Leave()
        {
        }

        public abstract EBehaviourState Update(float deltaTime);

        public virtual void OnMessageReceived(string type, object value)
        {
        }

        public abstract IBehaviourNode<T> Clone();
    }
}
