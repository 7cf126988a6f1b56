/*
 * Runs all children of a composite node side by side. Enter starts each child and keeps in
 * _running only those whose Enter returned true, and Update ticks only those. Under
 * ParallelMode.All the node keeps running until every started child has stopped; in any other mode
 * the first child that stops ends the whole node and the rest are left. Leave and
 * OnMessageReceived reach only children still in _running, so a child that refused to enter never
 * gets them.
 */
using System.Collections.Generic;

namespace ME.AI.BT.Generic
{
    public class ParallelNode<T> : CompositeNode<T>
    {
        public enum EMode
        {
            All,
            Single,
        }

        private ParallelMode _mode;
        /// <summary>
        /// Children that entered and have not stopped yet; rebuilt by each Enter and emptied by
        /// Leave.
        /// </summary>
        private List<IBehaviourNode<T>> _running; // running child nodes

        public ParallelNode(ParallelMode mode)
        {
            this._mode = mode;
        }

        public override void SetupContext(T context)
        {
            foreach (var node in _nodes)
            {
                node.SetupContext(context);
            }
        }

        public override bool Enter()
        {
            if (_nodes.Count == 0)
            {
                return false;
            }

            // A new list on every Enter, with room for all children, so no child is carried over
            // from an earlier run.
            _running = new List<IBehaviourNode<T>>(_nodes.Count);

            foreach (var node in _nodes)
            {
                if (node.Enter())
                {
                    _running.Add(node);
                }
            }

            // With three children where one refuses to enter, two are kept and the node reports
            // that it entered; if all refuse, it returns false.
            return _running.Count > 0;
        }

        public override void Leave()
        {
            for (var i = 0; i < _running.Count; ++i)
            {
                var node = _running[i];
                node.Leave();
            }

            _running.Clear();
        }

        public override void OnMessageReceived(string type, object value)
        {
            for (var i = 0; i < _running.Count; ++i)
            {
                var node = _running[i];
                node.OnMessageReceived(type, value);
            }
        }

        public override EBehaviourState Update(float deltaTime)
        {
            // running is the live bound of the loop, and i advances only when the child at i keeps
            // running, because RemoveAt shifts the next child into slot i.
            var running = _running.Count;

            for (var i = 0; i < running;)
            {
                var node = _running[i];
                if (node.Update(deltaTime) == EBehaviourState.Running)
                {
                    ++i;
                }
                else
                {
                    // A child that returns any state other than Running is left at once, before it
                    // is removed.
                    node.Leave();

                    if (_mode == ParallelMode.All)
                    {
                        // Example: three running children where the middle one stops; it is
                        // removed, running drops to 2, and the former third child is updated at
                        // index 1 in the same tick.
                        _running.RemoveAt(i);
                        --running;
                    }
                    else
                    {
                        // The stopped child has already been left; the other children are left
                        // and dropped from the running list here.
                        _running.RemoveAt(i);
                        Leave();
                        return EBehaviourState.Finished;
                    }
                }
            }

            // Under ParallelMode.All this is Finished only once every started child has stopped.
            return _running.Count > 0 ? EBehaviourState.Running : EBehaviourState.Finished;
        }

        public override IBehaviourNode<T> Clone()
        {
            var parallel = new ParallelNode<T>(_mode);

            foreach (var node in _nodes)
            {
                // Each child must implement ICloneable<IBehaviourNode<T>>, or the cast throws; the
                // clone keeps the mode and the child order.
                parallel.AddChildNode(((ICloneable<IBehaviourNode<T>>) node).Clone());
            }

            return parallel;
        }
    }
}
