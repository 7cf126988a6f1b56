/*
 * Names the top node of a tree and forwards every node call to it, so a whole tree can be entered,
 * updated, cloned and disposed as one node.
 */
using System;

namespace ME.AI.BT.Generic
{
    public class Root<T> : IDisposable, IBehaviourNode<T>, ICloneable<IBehaviourNode<T>>
    {
        private string _name;

        private IBehaviourNode<T> _top;

        public Root(string name, IBehaviourNode<T> top)
        {
            _name = name;
            _top = top;
        }

        public string name
        {
            get { return _name; }
        }

        public IBehaviourNode<T> top
        {
            get { return _top; }
        }


        public void SetupContext(T context)
        {
            _top.SetupContext(context);
        }

        public void Release()
        {
            _top.Release();
        }

        /// <summary>
        /// The top node must implement IDisposable, or the cast throws.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable) _top).Dispose();
        }

        public bool Enter()
        {
            return _top.Enter();
        }

        public void Leave()
        {
            _top.Leave();
        }

        /// <summary>
        /// Virtual, so a subclass can handle a message before it reaches the tree.
        /// </summary>
        public virtual void OnMessageReceived(string type, object value)
        {
            _top.OnMessageReceived(type, value);
        }

        public EBehaviourState Update(float deltaTime)
        {
            return _top.Update(deltaTime);
        }

        public IBehaviourNode<T> Clone()
        {
            // The clone keeps the name and deep-clones the tree through the top node's own Clone.
            return new Root<T>(_name, ((ICloneable<IBehaviourNode<T>>) _top).Clone());
        }
    }
}
