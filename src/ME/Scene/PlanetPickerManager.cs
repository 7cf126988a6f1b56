/*
 * Hands out PlanetPicker instances from a pool and tracks the most recently picked one as the
 * active placement. Earlier pickers may still be playing their put-down animation meanwhile.
 * Pickers are instantiated from a prefab asset requested in Start and are parented under this
 * object. Each Pick first puts down the active picker and then asks GetFree for an idle one.
 * Queries, SetPosition and SetAvailable forward to the active picker. TargetChanged fires when it
 * is picked or released, with the new data or soldier as sender, or null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ME.Assets;
using ME.Entity;

namespace ME.Scene
{
    public class PlanetPickerManager : MonoBehaviour
    {
        /// <summary>
        /// A plain delegate field. The sender is the newly picked SoldierData or PlanetSoldier, or
        /// null when nothing is active, and the args are always empty.
        /// </summary>
        public EventHandler TargetChanged;

        Asset _prefab;
        PlanetPicker _lastPicked;
        /// <summary>
        /// The pool grows by one whenever no idle picker is found, and it never shrinks.
        /// </summary>
        List<PlanetPicker> _pool = new List<PlanetPicker>(3);
        
        public PlanetSoldier target { get { return _lastPicked != null ? _lastPicked.target : null; } }
        public SoldierData data { get { return _lastPicked != null ? _lastPicked.data : null; } }
        public bool isPicking { get { return _lastPicked != null ? _lastPicked.isPicking : false; } }
        public bool isAvailable { get { return _lastPicked != null ? _lastPicked.isAvailable : false; } }
        /// <summary>
        /// These return defaults when no picker is active.
        /// </summary>
        public Vector3 position2d { get { return _lastPicked != null ? _lastPicked.position2d : Vector3.zero; } }
        
        void Start()
        {
            // The reference to this asset is released in OnDestroy.
            _prefab = RequestActivity.CreateAsset<GameObject>("base/picker_wrap", Asset.PriorityValue(false));
        }

        void OnDestroy()
        {
            if (_prefab != null)
            {
                _prefab.RemoveReference();
                _prefab = null;
            }
        }

        public void SetAvailable(bool avail)
        {
            if(_lastPicked != null)
            {
                _lastPicked.SetAvailable(avail);
            }
        }

        public void SetPosition(Vector3 value, PlanetArea area = null)
        {
            if (_lastPicked != null)
            {
                _lastPicked.SetPosition(value, area);
            }
        }

        public bool Put()
        {
            // The active picker is cleared and TargetChanged raised only if the picker accepted
            // Put. A picker already putting down refuses, so it stays active.
            if (_lastPicked != null && _lastPicked.Put())
            {
                _lastPicked = null;
                if (TargetChanged != null)
                {
                    TargetChanged(null, System.EventArgs.Empty);
                }
                return true;
            }
            return false;
        }

        public bool PutImmediate()
        {
            if (_lastPicked != null && _lastPicked.PutImmediate())
            {
                _lastPicked = null;
                if (TargetChanged != null)
                {
                    TargetChanged(null, System.EventArgs.Empty);
                }
                return true;
            }
            return false;
        }

        public PlanetPicker Pick(PlanetScene scene, SoldierData data, Vector3 wrap2d)
        {
            if (_lastPicked != null)
            {
                // The previous picker animates its put-down while another picker takes the new
                // item. Calling with null data releases the current picker and notifies.
                _lastPicked.Put();
                _lastPicked = null;
                if (data == null)
                {
                    if (TargetChanged != null)
                    {
                        TargetChanged(null, System.EventArgs.Empty);
                    }
                    return null;
                }
            }
            if (data == null) { return null; }
            // GetFree returns null when some picker already holds this same data, even one still
            // putting down, or when no instance can be created.
            var picker = GetFree(data);
            if (picker != null)
            {
                if (!picker.Pick(scene, data, wrap2d))
                {
                    // After a failed Pick the picker holds nothing, so this Put returns false and
                    // the picker stays idle in the pool.
                    picker.Put();
                    picker = null;
                }
            }
            // _lastPicked was cleared above, so this branch runs whenever a picker was obtained
            // and reports its data. When picker is null, both are null and the else branch reports
            // null.
            if (_lastPicked != picker)
            {
                _lastPicked = picker;
                if (TargetChanged != null) { TargetChanged(picker != null ? picker.data : null, System.EventArgs.Empty); }
            }
            else if (TargetChanged != null)
            {
                TargetChanged(null, System.EventArgs.Empty);
            }
            return picker;
        }

        public PlanetPicker Pick(PlanetSoldier obj)
        {
            if (_lastPicked != null)
            {
                _lastPicked.Put();
                _lastPicked = null;
                if (obj == null)
                {
                    if (TargetChanged != null)
                    {
                        TargetChanged(null, System.EventArgs.Empty);
                    }
                    return null;
                }
            }
            if (obj == null) { return null; }
            // Works the same way as the SoldierData overload, but the sender reported is the
            // picked soldier.
            var picker = GetFree(obj);
            if (picker != null)
            {
                if (!picker.Pick(obj))
                {
                    picker.Put();
                    picker = null;
                }
            }
            if (_lastPicked != picker)
            {
                _lastPicked = picker;
                if (TargetChanged != null) { TargetChanged(picker != null ? picker.target : null, System.EventArgs.Empty); }
            }
            else if (TargetChanged != null)
            {
                TargetChanged(null, System.EventArgs.Empty);
            }
            return picker;
        }

        PlanetPicker CreateInstance()
        {
            if (_prefab != null && _prefab.GetObject() != null)
            {
                PlanetPicker picker = ((GameObject)Instantiate(_prefab.GetObject())).GetComponent<PlanetPicker>();
                // New pickers sit under the manager and are added to the pool straight away, so
                // GetFree can find them later.
                picker.transform.parent = transform;
                _pool.Add(picker);
                return picker;
            }
            else
            {
                // This is logged while the prefab asset or its object isn't available, and callers
                // then get null.
                GameLog.Error(ELogCat.Scene, this, "无法创建 Picker");
            }
            return null;
        }

        PlanetPicker GetFree(SoldierData obj)
        {
            int count = _pool.Count;
            PlanetPicker free = null;
            // The scan runs from the end with no break, so the last idle picker assigned is the
            // lowest-index one. A picker already holding the same data aborts the whole request.
            for(int i = count - 1; i >=0 ; --i)
            {
                PlanetPicker picker = _pool[i];
                if(picker.data == obj) { 
                    return null;
                }
                if (!picker.isPicking)
                {
                    free = picker;
                }
            }
            if(free == null) { free = CreateInstance(); }
            return free;
        }

        PlanetPicker GetFree(PlanetSoldier obj)
        {
            int count = _pool.Count;
            PlanetPicker free = null;
            for (int i = count - 1; i >= 0; --i)
            {
                PlanetPicker picker = _pool[i];
                if (picker.target == obj) { return null; }
                // This version stops at the first idle picker found from the end, so it takes the
                // highest-index one and doesn't look further.
                if (!picker.isPicking) { free = picker; break; }
            }
            if (free == null) { free = CreateInstance(); }
            return free;
        }
    }
}
