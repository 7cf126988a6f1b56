/*
 * Keeps the children in a protected list that subclasses step through, and implements only adding,
 * removing and teardown. Context setup, entering, leaving, updating and cloning are left to each
 * subclass.
 */
using System.Collections.Generic;

namespace ME.AI.BT.Generic
{
    /// <summary>
    /// Base for nodes that hold an ordered list of children; Release and Dispose reach every child.
    /// </summary>
    public abstract class CompositeNode<T> : ICompositeNode<T>
    {
        protected List<IBehaviourNode<T>> _nodes = new List<IBehaviourNode<T>>();

        public int childCount
        {
            get { return _nodes.Count; }
        }

        public void AddChildNode(IBehaviourNode<T> node)
        {
            _nodes.Add(node);
        }

        /// <summary>
        /// Removes only the first equal entry and returns false when the node is not a child.
        /// AddChildNode does not refuse duplicates, so a node added twice stays in the list once.
        /// </summary>
        public bool RemoveChildNode(IBehaviourNode<T> node)
        {
            return _nodes.Remove(node);
        }

        public abstract void SetupContext(T context);
        public abstract bool Enter();
        public abstract void Leave();
        public abstract EBehaviourState Update(float deltaTime);
        public abstract IBehaviourNode<T> Clone();

        public virtual void OnMessageReceived(string type, object value)
        {
        }

        public virtual void Release()
        {
            for (var i = 0; i < _nodes.Count; ++i)
            {
                _nodes[i].Release();
            }
        }

        /// <summary>
        /// Unlike Release, this also empties the list after disposing each child, so childCount is
        /// 0 afterwards.
        /// </summary>
        public virtual void Dispose()
        {
            for (var i = 0; i < _nodes.Count; ++i)
            {
                _nodes[i].Dispose();
            }

            _nodes.Clear();
        }
    }
}
