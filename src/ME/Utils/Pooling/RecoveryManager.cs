/*
 * MonoBehaviour that creates GameObjects wrapped in RecoverySupport. Create first asks
 * RecoveryPool for a recycled instance under the path. Failing that, it loads the prefab,
 * instantiates it and records the wrapper in _group. Preload pushes instances into RecoveryPool
 * ahead of time, and OnDestroy calls Recycle on every wrapper still recorded.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ME.Utils.Pooling
{
    public class RecoveryManager : MonoBehaviour
    {
        List<RecoverySupport> _group;

        protected virtual void Awake()
        {
            _group = new List<RecoverySupport>();
        }

        /// <summary>
        /// Loads from Resources by default; overriding this changes where every Preload and Create
        /// gets its prefab.
        /// </summary>
        virtual protected GameObject Load(string path)
        {
            return Resources.Load<GameObject>(path);
        }

        public virtual void Preload(string path)
        {
            Preload(path, 1);
        }

        public virtual void Preload(string path, int repeat)
        {
            var go = Load(path);
            // A path that fails to load is ignored and nothing is pushed.
            if (go != null)
                RecoveryPool.Push(path, Instantiate(go), repeat);
        }

        public virtual void Preload(string id, GameObject go, int repeat)
        {
            RecoveryPool.Push(id, go, repeat);
        }

        public virtual RecoverySupport Create(string path)
        {
            RecoverySupport rs = RecoveryPool.TryRecovery(path);
            if (rs != null)
            {
                rs.Recovery();
                rs.Wrap(this);
                return rs;
            }

            var go = Load(path);
            if (go != null)
            {
                rs = RecoverySupport.Wrap(this, Instantiate(go), path);
                // Only freshly instantiated wrappers are recorded here; a reused one is rewrapped
                // above without being added.
                _group.Add(rs);
            }
            return rs;
        }

        internal virtual void InternalRemove(RecoverySupport rs)
        {
            if (rs == null)
                return;

            _group.Remove(rs);
        }

        protected virtual void OnDestroy()
        {
            int len = _group.Count;
            if (len > 0)
            {
                RecoverySupport[] all = new RecoverySupport[len];
                // Loops over a copy, so removals from _group during Recycle can't disturb the
                // iteration.
                _group.CopyTo(all);
                for (int i = 0; i < len; i++)
                {
                    RecoverySupport rs = all[i];
                    if (rs != null)
                        rs.Recycle();
                }

                _group.Clear();
            }
        }
    }
}
