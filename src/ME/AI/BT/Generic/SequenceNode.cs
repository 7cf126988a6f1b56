/*
 * Runs children one after another, each until it stops running, and repeats the whole pass _repeat
 * times, or forever when _repeat is negative. _current indexes the active child, and -1 means a
 * pass has just ended, so the next Update starts another one. _alldone marks that all passes are
 * over. _TryAllEnter skips children whose Enter returns false. A child returning Break ends the
 * sequence, and Skip ends the current pass early.
 */
namespace ME.AI.BT.Generic
{
    public class SequenceNode<T> : CompositeNode<T>
    {
        /// <summary>
        /// Number of passes; a negative value repeats without end.
        /// </summary>
        protected int _repeat = 1;

        /// <summary>
        /// Index of the active child; -1 before a pass starts again.
        /// </summary>
        protected int _current = -1;
        private int _repeated;

        private bool _alldone;

        public SequenceNode()
        {
        }

        public SequenceNode(int repeat)
        {
            _repeat = repeat;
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
            _repeated = 0;
            _current = 0;
            // An empty sequence is done at once and refuses to enter.
            _alldone = _nodes.Count == 0;
            if (_alldone)
            {
                return false;
            }

            return this._TryAllEnter();
        }

        public override void Leave()
        {
            // Between passes _current is -1 and no child is active, so nothing is left.
            if (!_alldone && (_current >= 0) && (_current < _nodes.Count))
            {
                _nodes[_current].Leave();
                _alldone = true;
            }
        }

        public override void OnMessageReceived(string type, object value)
        {
            if ((_current >= 0) && (_current < _nodes.Count))
            {
                _nodes[_current].OnMessageReceived(type, value);
            }
        }

        /// <summary>
        /// Scans on from _current for the first child that agrees to enter. If none does, the pass
        /// counts as done and _current becomes -1. It then returns true while passes remain, so the
        /// next Update starts another pass, and false once the count is spent. Example: with
        /// _repeat 2 and every child refusing, the first call makes _repeated 1 and returns true;
        /// the second makes it 2, marks the sequence done and returns false.
        /// </summary>
        protected virtual bool _TryAllEnter()
        {
            while (_current < _nodes.Count)
            {
                var node = _nodes[_current];
                if (node.Enter())
                {
                    return true;
                }

                ++_current;
            }

            ++_repeated;
            _current = -1;

            if ((_repeat < 0) || (_repeated < _repeat))
            {
                return true;
            }

            _alldone = true;
            return false;
        }

        public override EBehaviourState Update(float deltaTime)
        {
            if (_alldone)
            {
                return EBehaviourState.Finished;
            }

            // A pass ended inside _TryAllEnter, so this Update restarts from the first child.
            if (_current < 0)
            {
                _current = 0;
                return this._TryAllEnter() ? EBehaviourState.Running : EBehaviourState.Finished;
            }

            var result = _nodes[_current].Update(deltaTime);
            if (result != EBehaviourState.Running)
            {
                _nodes[_current].Leave();

                if (result == EBehaviourState.Break)
                {
                    _alldone = true;
                    return EBehaviourState.Finished;
                }

                if (result == EBehaviourState.Skip)
                {
                    // Skip moves past the last child, so the increment below closes the pass and
                    // the rest of its children do not run.
                    _current = _nodes.Count;
                }

                ++_current;
                if (_current >= _nodes.Count)
                {
                    ++_repeated;
                    if ((_repeat < 0) || (_repeated < _repeat))
                    {
                        _current = 0;
                        return this._TryAllEnter() ? EBehaviourState.Running : EBehaviourState.Finished;
                    }

                    _alldone = true;
                    return EBehaviourState.Finished;
                }

                // Moves to the next child that agrees to enter; _TryAllEnter may itself close the
                // pass if none does.
                return this._TryAllEnter() ? EBehaviourState.Running : EBehaviourState.Finished;
            }

            return EBehaviourState.Running;
        }

        public override IBehaviourNode<T> Clone()
        {
            // The clone gets the repeat count and cloned children but none of the run state, which
            // Enter resets anyway.
            var sequence = new SequenceNode<T>(_repeat);
            for (int i = 0, count = this._nodes.Count; i < count; ++i)
            {
                var node = _nodes[i];
                sequence.AddChildNode(((ICloneable<IBehaviourNode<T>>) node).Clone());
            }

            return sequence;
        }
    }
}
