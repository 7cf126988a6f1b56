/*
 * Runs a queue of load entries behind a progress indicator. Entries added with AddEntry are begun
 * at once, then updated one at a time in list order; an entry whose Update returns false is
 * finished and the index moves on. When the index passes the end, each entry's End is called and
 * the object deactivates unless those calls queued new entries. A shared phantom entry, queued by
 * AddPhantom and released by RemovePhantom, lets GameInstance keep one entry in the queue across
 * its start-up chain.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

namespace ME
{
    public class GameLoad : MonoBehaviour
    {
        public static GameLoad   g      { get { return _g; } }
        /// <summary>
        /// 0 while no shared phantom has been made.
        /// </summary>
        public static int       phantom { get { return _phantom != null ? _phantom.count : 0; } }
        public static bool      isDone  { get { return _entries.Count == 0; } }

        private static GameLoad     _g;
        /// <summary>
        /// Static, so entries added before any GameLoad wakes are kept and picked up in Awake.
        /// </summary>
        private static List<ILoadEntry> _entries = new List<ILoadEntry>();
        /// <summary>
        /// Position of the entry being updated; earlier entries are finished but stay in the list
        /// until _End.
        /// </summary>
        private int         _index;
        private float       _progress;

        private static Phantom _phantom;

        public GameObject   progressGo;

        void Awake()
        {
            _g = this;

            if (_entries.Count > 0)
                _Begin();
        }

        void OnDestroy()
        {
            _entries.Clear();
            _g = null;
        }

        public static void Dump()
        {
            if (_g != null && GameInstance.isDebug)
                Debug.LogFormat("GameLoad.Dump {0}/{1} ({2}/{3})", _g._index, _entries.Count, _g.enabled, _g.gameObject.activeInHierarchy);
        }

        public static T Create<T>() where T : DummyLoadComponent, new()
        {
            T ret = new T();
            
            AddEntry(ret);
            return ret;
        }

        /// <summary>
        /// Closes obj and nulls the caller's variable through ref; a null obj does nothing.
        /// </summary>
        public static void Delete<T>(ref T obj) where T : DummyLoadComponent
        {
            if (obj != null)
            {
                obj.Close();
                obj = null;
            }
        }

        public static AsyncTask CreateAsyncTask(string name, Action task, Action onFinish)
        {
            AsyncTask  ret  = new AsyncTask(name, task, onFinish);
            
            AddEntry(ret);
            return ret;
        }

        public void ForEachEntry(Action<ILoadEntry> call)
        {
            // The count is read once, so entries the callback adds aren't visited.
            for (int i = _entries.Count, k = 0; k < i; ++k)
            {
                ILoadEntry entry = _entries[k];
    
                if (entry != null)
                    call(entry);
            }
        }

        public static void AddEntry(ILoadEntry entry)
        {
            if (entry != null)
            {
                // Duplicates are ignored, so an entry already in the list isn't begun again.
                if (!_entries.Contains(entry))
                {
                    _entries.Add(entry);
                    entry.Begin();

                    // With no GameLoad yet, Awake starts the loader later.
                    if (_g != null)
                        _g._Begin();
                }
            }

            if (GameInstance.isDebug)
                Dump();
        }
        
        private bool _Refresh()
        {
            int count = _entries.Count;
            // With 4 entries, _index 1 and current progress 0.5: percent 0.25, part 0.25, section
            // 0.125, total 0.375, placing progressGo at 0.375 of half the screen width.
            float percent = 1f/count;
            float percent_part = _index*percent;
            float percent_section = _entries[_index].progress*percent;

            float tmp  = percent_part + percent_section;
            if (_progress != tmp)
            {
                _progress = tmp;
                progressGo.transform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(0.5f*Screen.width, 0, 0), _progress);
                return true;
            }
            return false;
        }

        private void _Begin()
        {
            if (!gameObject.activeInHierarchy)
                gameObject.SetActive(true);

            if (!enabled)
                enabled = true;
            
            if (GameInstance.isDebug)
                Debug.Log("[TAG] Loader Begin.");
        }

        void OnEnable()
        {
            if (GameInstance.isDebug)
                UnityEngine.Debug.Log("### GameLoad.OnEnable()");
        }

        void OnDisable()
        {
            if (GameInstance.isDebug)
                UnityEngine.Debug.Log("### GameLoad.OnDisable()");
        }
        
        private void _End()
        {
            if (GameInstance.isDebug)
                Debug.Log("[TAG] Loader Close.");
            
            int count = _entries.Count;
            if (count > 0)
            {
                // Copy then clear, so End callbacks that call AddEntry start a fresh queue instead
                // of changing the loop; if any did, the object stays active for them.
                ILoadEntry[] copy = new ILoadEntry[count];
                _entries.CopyTo(copy);
                _entries.Clear();
                
                _index = 0;
                
                for (int i = 0; i < count; ++i)
                {
                    ILoadEntry entry = copy[i];
                    entry.End();
                }

                if (_entries.Count == 0)
                    gameObject.SetActive(false);
            }
        }

        void Update()
        {
            // Also covers an empty queue, where there is no current entry to update.
            if (_index >= _entries.Count)
            {
                _End();
                return;
            }

            // False from an entry's Update marks it finished.
            if (!_entries[_index].Update(Time.deltaTime))
                _index++;

            if (_index >= _entries.Count)
            {
                _End();
                return;
            }

            if (_Refresh())
            {
                
            }
        }

        public static void AddPhantom()
        {
            // The first call makes the shared phantom, and later calls add to its count; it is
            // queued only when its count reads 1 afterwards, so nested calls don't queue it again.
            if (_phantom == null)
                _phantom = new Phantom();
            else
                _phantom.Add();
            
            if (_phantom.count == 1)
                AddEntry(_phantom);
        }

        /// <summary>
        /// Separate from the shared phantom; each call queues a new one.
        /// </summary>
        public static Phantom CreatePhantom()
        {
            Phantom ret = new Phantom();
            AddEntry(ret);

            return ret;
        }
        
        public static void AddPhantom(Phantom ph)
        {
            AddEntry(ph);
        }

        public static void RemovePhantom()
        {
            // Throws if AddPhantom was never called, since _phantom is created only there.
            _phantom.Remove();
        }
    }
}
