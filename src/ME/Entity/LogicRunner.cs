/*
 * Holds the logic units updated each frame and defers any membership change made while that update
 * loop runs. Outside Update, AddLogicUnit and RemoveLogicUnit edit _list directly. Inside it, they
 * record the change in _add or _delete, and _ProcessCache applies these after the loop, additions
 * before deletions. LogicUnit calls these methods from its enable and disable hooks, so a unit can
 * switch itself on or off during its own UpdateLogic without _list changing under the iteration.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace ME.Entity
{
    public class LogicRunner : ILogicRunner
    {
        private bool _isUpdating;
        /// <summary>
        /// Pending changes recorded during Update; _ProcessCache empties both at the end of every
        /// Update.
        /// </summary>
        private LinkedList<ILogicUnit> _add =
            new LinkedList<ILogicUnit>();
        private LinkedList<ILogicUnit> _delete =
            new LinkedList<ILogicUnit>();
        private LinkedList<ILogicUnit> _list =
            new LinkedList<ILogicUnit>();
        /// <summary>
        /// Counts only active units; pending additions are not included.
        /// </summary>
        public int count { get { return _list.Count; } }
        public void ForEach_Add (Action<ILogicUnit> callback)
        {
            for (var node = _add.First; node != null; node = node.Next) {
                callback(node.Value);
            }
        }
        public void ForEach_Delete (Action<ILogicUnit> callback)
        {
            for (var node = _delete.First; node != null; node = node.Next) {
                callback(node.Value);
            }
        }
        public void ForEach_List (Action<ILogicUnit> callback)
        {
            for (var node = _list.First; node != null; node = node.Next) {
                callback(node.Value);
            }
        }
        /// <summary>
        /// Constructs and binds the unit but does not register it; a LogicUnit joins _list when its
        /// isEnabled first becomes true.
        /// </summary>
        public T CreateLogicUnit<T> () where T : ILogicUnit, ILogicBind, new()
        {
            var unit = new T();
            unit.Bind(this);
            return unit;
        }
        public void AddLogicUnit (ILogicUnit unit)
        {
            if (_isUpdating){
                // A unit removed and re-added in the same frame is still in _list, so cancelling
                // its queued delete is enough.
                if (_delete.Contains(unit)){
                    _SAFE_DELETE(_delete, unit);
                    return;
                }
                // The unit is queued anyway, and _ProcessCache logs and skips it again.
                if (_list.Contains(unit)) {
                    Debug.LogErrorFormat("duplicated? {0}", unit);
                }
                _add.AddLast(unit);
                return;
            }
            if (_list.Contains(unit)) {
                Debug.LogErrorFormat("duplicated list: {0}", unit);
                return;
            }
            _list.AddLast(unit);
        }
        public void RemoveLogicUnit (ILogicUnit unit)
        {
            if (_isUpdating) {
                if (_list.Contains(unit)) {
                    if (_delete.Contains(unit)) {
                        Debug.LogErrorFormat("duplicated _delete: {0}", unit);
                        return;
                    }
                    _delete.AddLast(unit);
                    return;
                }
                // A unit that is only waiting in _add is dropped there, which undoes the pending
                // add.
                _SAFE_DELETE(_add, unit);
                return;
            }
            _SAFE_DELETE(_list, unit);
        }
        private void _ProcessCache ()
        {
            for (var node = _add.First; node != null; node = node.Next) {
                var unit = node.Value;
                if (_list.Contains(unit)) {
                    Debug.LogErrorFormat("duplicated list {0}", unit);
                    continue;
                }
                _list.AddLast(unit);
            }
            _add.Clear();
            for (var node = _delete.First; node != null; node = node.Next) {
                var unit = node.Value;
                _SAFE_DELETE(_list, unit);
            }
            _delete.Clear();
        }
        /// <summary>
        /// Removes only the first node holding that exact reference; an absent unit is a no-op.
        /// </summary>
        private void _SAFE_DELETE (LinkedList<ILogicUnit> list, ILogicUnit unit)
        {
            for (var node = list.First; node != null; node = node.Next) {
                if (unit == node.Value) {
                    list.Remove(node);
                    break;
                }
            }
        }
        public void Update (float deltaTime)
        {
            _isUpdating = true;
            // _isUpdating stays set for the whole loop, so adds and removes triggered by
            // UpdateLogic are queued instead of altering _list mid-iteration.
            for (var node = _list.First; node != null; node = node.Next) {
                var unit = node.Value;
                if (unit.isEnabled && !unit.isDisposed){
                    unit.UpdateLogic(deltaTime);
                }
            }
            _isUpdating = false;
            _ProcessCache();
        }
        public void Clear ()
        {
            _ProcessCache();
            int count = _list.Count;
            if (count > 0) {
                // Units are copied out and _list is emptied before Release; LogicUnit.Release
                // disables the unit, and the resulting RemoveLogicUnit then finds nothing left to
                // delete.
                ILogicUnit[] cache = new ILogicUnit[count];
                _list.CopyTo(cache, 0);
                _list.Clear();
                for (int i = 0; i < count; ++i) {
                    cache[i].Release();
                }
            }
        }
    }
}
