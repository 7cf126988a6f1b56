/*
 * Tracks which holders keep each volatile state. StateRegistry keeps one StateEntry per state,
 * created on first use. Each entry is a set of IStateFactor holders, and its Push and Pull report
 * only the empty-to-held and held-to-empty transitions. SingleStateFactor ties a holder to a
 * component's enabled flag, and StateFactor is a plain holder moved between soldiers by PushTo.
 * Clear drops every holder of the matching states and tells each one through OnStateAborted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ME.Entity
{
    public class SingleStateFactor : MonoBehaviour, IStateFactor
    {
        private PlanetSoldier _who;
        private EVolatileState _state;
        public EVolatileState state
        {
            get { return _state; }
            // While the component is enabled, a change withdraws the old state from the soldier
            // and pushes the new one; while it is disabled, only the field changes and OnEnable
            // pushes it later.
            set
            {
                if (_state == value) 
                    return;
                if (this.enabled){
                    OnDisable();
                    _state = value;
                    OnEnable();
                    return;
                }
                _state = value;
            }
        }
        /// <summary>
        /// None is never pushed. The soldier is looked up on the same GameObject each time the
        /// component is enabled.
        /// </summary>
        private void OnEnable()
        {
            if (_state == EVolatileState.None) 
                return;
            _who = GetComponent<PlanetSoldier>();
            if (_who != null) {
                _who.PushSingleState(_state, this);
            }
        }
        private void OnDisable()
        {
            if (_state == EVolatileState.None) 
                return;
            if (_who != null) {
                _who.PullSingleState(_state, this);
            }
        }
        /// <summary>
        /// Aborting leaves this component unchanged, so its next OnDisable still pulls the state.
        /// </summary>
        public void OnStateAborted(EVolatileState state) { }
    }
    public class StateEntry
    {
        private EVolatileState _state;
        private LinkedList<IStateFactor> _factors =
            new LinkedList<IStateFactor>();
        public StateEntry(EVolatileState state)
        {
            _state = state;
        }
        public EVolatileState state { get { return _state; } }
        /// <summary>
        /// Empties the set before notifying, so a handler that pushes again is kept and the method
        /// then returns false. An entry that was already empty also returns true.
        /// </summary>
        public bool Clear()
        {
            int count = _factors.Count;
            if(count > 0){
                if (count == 1) {
                    var factor = _factors.First.Value;
                    _factors.Clear();
                    factor.OnStateAborted(_state);
                } else {
                    IStateFactor[] cache = new IStateFactor[count];
                    _factors.CopyTo(cache, 0);
                    _factors.Clear();
                    for (int i = 0; i < count; ++i) {
                        var factor = cache[i];
                        if(factor != null){
                            factor.OnStateAborted(_state);
                        }
                    }
                }
            }
            return _factors.Count == 0;
        }
        /// <summary>
        /// Example: pushing into an empty entry returns true; a second distinct factor returns
        /// false, and repeating the same factor adds nothing and returns false.
        /// </summary>
        public bool Push(IStateFactor factor)
        {
            int count = _factors.Count;
            if (!_factors.Contains(factor))
                _factors.AddLast(factor);
            return count == 0 && _factors.Count == 1;
        }
        /// <summary>
        /// Returns true only when the removed factor was the last one; removing an absent factor
        /// returns false.
        /// </summary>
        public bool Pull(IStateFactor factor)
        {
            int count = _factors.Count;
            if (count == 0)
                return false;
            if(_factors.Remove(factor)){
                return count == 1;
            }
            return false;
        }
    }
    public class StateFactor : IStateFactor
    {
        private PlanetSoldier _who;
        private EVolatileState _state;
        public StateFactor(EVolatileState state)
        {
            _state = state;
        }
        /// <summary>
        /// Moving to a different soldier pulls from the old one first; passing the current soldier
        /// does nothing.
        /// </summary>
        public void PushTo(PlanetSoldier who)
        {
            if (_who == who)
                return;
            if(_who != null){
                _who.PullSingleState(_state, this);
            }
            _who = who;
            if(_who != null){
                _who.PushSingleState(_state, this);
            }
        }
        public void Pull()
        {
            PushTo(null);
        }
        /// <summary>
        /// Forgetting the soldier lets a later PushTo onto that same soldier push again instead of
        /// being skipped.
        /// </summary>
        public void OnStateAborted(EVolatileState state)
        {
            _who = null;
        }
    }
    public class StateRegistry
    {
        LinkedList<StateEntry> _entries = new LinkedList<StateEntry>();
        /// <summary>
        /// Linear search; an unseen state gets a new, empty entry, even when looked up through
        /// PullSingle.
        /// </summary>
        private StateEntry GetEntry(EVolatileState state)
        {
            for (var node = _entries.First; node != null; node = node.Next){
                var entry = node.Value;
                if(entry.state == state){
                    return entry;
                }
            }
            var next = new StateEntry(state);
            _entries.AddLast(next);
            return next;
        }
        public bool PushSingle(EVolatileState state, IStateFactor factor)
        {
            if (factor == null)
                return false;
            var entry = GetEntry(state);
            return entry.Push(factor);
        }
        public bool PullSingle(EVolatileState state, IStateFactor factor)
        {
            if (factor == null)
                return false;
            var entry = GetEntry(state);
            return entry.Pull(factor);
        }
        /// <summary>
        /// state is tested as bit flags: every entry sharing any bit with it is cleared, and the
        /// result is true if at least one of those entries is empty afterwards.
        /// </summary>
        public bool Clear(EVolatileState state)
        {
            var node = _entries.First;
            bool changed = false;
            for (; node != null;node = node.Next){
                var entry = node.Value;
                if ((entry.state & state) != 0 && entry.Clear()){
                    changed = true;
                }
            }
            return changed;
        }
    }
}
