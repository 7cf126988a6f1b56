/*
 * Keeps inactive GameObject copies under one pool object, grouped by string id, so they can be
 * reused instead of instantiated. Push clones a source object repeat times and pools the clones
 * and the source. TryRecovery hands back the most recently pooled entry for an id. Recycle returns
 * an object to the pool when it is recoverable and its id holds fewer than CopyLimitation entries,
 * and destroys it otherwise. Suppress trims every id down to SuppressLimitation entries.
 * RecoverySupport is the component on each pooled object that carries its id, recoverable flag and
 * optional RecoveryManager.
 */
using System.Collections.Generic;
using UnityEngine;
using ME.Utils;

namespace ME.Utils.Pooling
{
    /// <summary>
    /// GameObject Auto Release Pool
    /// </summary>
    public class RecoveryPool : MonoBehaviour
    {
        /// <summary>
        /// start-up suppress
        /// </summary>
        public const int SuppressLimitation = 3;
        /// <summary>
        /// number of pre copies 
        /// </summary>
        public const int CopyLimitation = 10;

        /// <summary>
        /// current RecoveryPool instance
        /// </summary>
        public static RecoveryPool instance
        {
            get
            {
                // Unity's == treats a destroyed component as null, so a fresh pool object is
                // created after the old one is destroyed.
                if (_inst == null)
                {
                    var go = GameObjectEx.Create("_RecoveryPool");
                    _inst = go.AddComponent<RecoveryPool>();
                }
                return _inst;
            }
        }

        static RecoveryPool _inst;
        Dictionary<string, List<RecoverySupport>> _objects;

        void Awake()
        {
            // The per-id lists are built here, so the pool methods depend on Awake having run.
            _objects = new Dictionary<string, List<RecoverySupport>>();
        }

        /// <summary>
        /// suppress memory
        /// </summary>
        public static void Suppress()
        {
            // Does nothing before an instance exists, so calling it never creates the pool.
            if (_inst != null)
            {
                foreach (var pair in _inst._objects)
                {
                    var list = pair.Value;
                    // Destroys entries from the end down to index SuppressLimitation. With 7
                    // entries and a limit of 3, i goes 7, 6, 5, 4, destroying list[6] to list[3]
                    // and keeping list[0..2].
                    for (int i = list.Count, len = SuppressLimitation; i > len; i--)
                    {
                        var support = list[i - 1];
                        if (support != null) Destroy(support.gameObject);
                    }
                    // Only the destroyed entries are removed afterwards, so the first
                    // SuppressLimitation copies stay pooled.
                    if (list.Count > SuppressLimitation) list.RemoveRange(SuppressLimitation, list.Count - SuppressLimitation);
                }
            }
        }

        public static void Push(string id, GameObject go, int repeat)
        {
            if (go == null) return;

            // Push ignores CopyLimitation: repeat 2 pools two clones and then go itself, three
            // entries under id.
            var inst = instance;
            while (repeat-- > 0) inst.WrapAndPool(Instantiate(go), id);
            inst.WrapAndPool(go, id);
        }

        void WrapAndPool(GameObject go, string id)
        {
            // No manager is passed. A RecoverySupport that has to be added here is marked
            // non-recoverable, so Recycle later destroys that object instead of pooling it.
            var support = RecoverySupport.Wrap(null, go, id);
            support.transform.parent = transform; go.SetActive(false);
            GetPoolList(id).Add(support);
        }

        public static RecoverySupport TryRecovery(string id)
        {
            // Takes from the end, so the last pooled or recycled object comes back first. Returns
            // null when the id has nothing. The object is still inactive and parented under the
            // pool.
            var list = instance.GetPoolList(id); int count = list.Count;
            if (count > 0)
            {
                int last = count - 1;
                var res = list[last];
                list.RemoveAt(last);
                return res;
            }
            return null;
        }

        internal static void Recycle(RecoverySupport rs)
        {
            var go = rs.gameObject;
            var pool = instance;
            // An object is reused only when it is recoverable and still exists. With
            // CopyLimitation (10) entries already stored for its id, it falls through to Destroy.
            if (rs.recoverable && go != null)
            {
                var list = pool.GetPoolList(rs.id);
                if (list.Count < CopyLimitation)
                {
                    rs.transform.parent = pool.transform;
                    go.SetActive(false);
                    list.Add(rs);
                    return;
                }
            }

            if (go != null) Destroy(go);
        }
        
        List<RecoverySupport> GetPoolList(string id)
        {
            List<RecoverySupport> list = null;
            // Unknown ids get an empty list stored, so TryRecovery on a new id also adds a map
            // entry.
            if (!_objects.TryGetValue(id, out list))
            {
                list = new List<RecoverySupport>();
                _objects.Add(id, list);
            }
            return list;
        }

        void OnDestroy()
        {
        }
    }

    /// <summary>
    /// RecoveryPool Support
    /// </summary>
    public class RecoverySupport : MonoBehaviour
    {
        /// <summary>
        /// Set by Wrap and cleared by Recycle; it is null for objects wrapped by the pool.
        /// </summary>
        RecoveryManager _manager;
        string _id;

        bool _recoverable = true;

        /// <summary>
        /// can be recycled? false is abandoned
        /// </summary>
        public bool recoverable { get { return _recoverable; } }

        /// <summary>
        /// game object id
        /// </summary>
        public string id { get { return _id; } }

        /// <summary>
        /// An existing RecoverySupport on go is reused with its recoverable flag kept, and only a
        /// newly added one is marked non-recoverable. The id is overwritten in both cases.
        /// </summary>
        public static RecoverySupport Wrap(RecoveryManager manager, GameObject go, string id)
        {
            var rs = go.GetComponent<RecoverySupport>();
            if (rs == null) { rs = go.AddComponent<RecoverySupport>(); rs._recoverable = false; }
            rs._id = id; rs.Wrap(manager); return rs;
        }

        public void Wrap(RecoveryManager manager)
        {
            _manager = manager;
            // A null manager leaves the object's parent unchanged.
            if (manager != null) transform.parent = manager.transform;
        }

        internal void Recovery() { gameObject.SetActive(true); }

        /// <summary>
        /// recycle
        /// </summary>
        public void Recycle()
        {
            // _manager is cleared after InternalRemove, so a second Recycle does not call the
            // manager again.
            if (_manager != null) { _manager.InternalRemove(this); _manager = null; }
            RecoveryPool.Recycle(this);
        }

        void OnDestroy()
        {
        }
    }
}
