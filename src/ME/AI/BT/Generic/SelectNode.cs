/*
 * Base for nodes that run exactly one child, chosen by Select on each Enter. Update, Leave and
 * messages all go to that child only.
 */
namespace ME.AI.BT.Generic
{
    public abstract class SelectNode<T> : CompositeNode<T>
    {
        /// <summary>
        /// Returns the index of the child to run; any value outside 0..Count-1 makes Enter return
        /// false.
        /// </summary>
        public abstract int Select();

        /// <summary>
        /// -1 means that no child is selected; Leave sets it back to -1.
        /// </summary>
        protected int _selected = -1;

        protected SelectNode()
        {
        }

        public override void SetupContext(T context)
        {
            for (var i = 0; i < _nodes.Count; ++i)
            {
                var node = _nodes[i];
                node.SetupContext(context);
            }
        }

        public override bool Enter()
        {
            _selected = this.Select();

            return (_selected >= 0) && (_selected < _nodes.Count) &&
                   _nodes[_selected].Enter();
        }

        public override void Leave()
        {
            if ((_selected >= 0) && (_selected < _nodes.Count))
            {
                _nodes[_selected].Leave();
                _selected = -1;
            }
        }

        public override EBehaviourState Update(float deltaTime)
        {
            // _selected is used here without a check, so Update must only follow an Enter that
            // returned true.
            var state = _nodes[_selected].Update(deltaTime);

            // Any state other than Running from the child, Break and Skip included, is reported
            // upward as Finished.
            return (state == EBehaviourState.Running) ? EBehaviourState.Running : EBehaviourState.Finished;
        }

        public override void OnMessageReceived(string type, object value)
        {
            if ((_selected >= 0) && (_selected < _nodes.Count))
            {
                _nodes[_selected].OnMessageReceived(type, value);
            }
        }
    }
}
