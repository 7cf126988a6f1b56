/*
 * Keeps a set of disposables so they can be disposed one at a time or all together. Exceptions
 * thrown by Dispose are caught. They are logged only in debug builds and are otherwise dropped.
 * Since storage is a hash set, adding the same object twice tracks it once, and null is ignored.
 */
using System;
using System.Collections.Generic;

namespace ME
{
    public class ManagedDisposeGroup
    {
        private HashSet<IDisposable> _managed = new HashSet<IDisposable>();

        public ManagedDisposeGroup()
        {
        }

        public void Add(IDisposable obj)
        {
            if (obj == null)
            {
                return;
            }

            this._managed.Add(obj);
        }

        public bool RemoveAndDispose(IDisposable obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Dispose runs even when obj was not in the group. The return value only tells whether
            // it was tracked.
            var removed = this._managed.Remove(obj);
            {
                try
                {
                    obj.Dispose();
                } catch (Exception ex)
                {
                    if (UnityEngine.Debug.isDebugBuild)
                    {
                        UnityEngine.Debug.LogError(ex);
                    }
                }
            }

            return removed;
        }

        public void Clear()
        {
            var count = this._managed.Count;
            if (count > 0)
            {
                // Taking a snapshot and clearing first means a Dispose that touches this group
                // cannot disturb the loop. Catching per item means one throwing object does not
                // stop the rest from being disposed.
                var arr = new IDisposable[count];
                this._managed.CopyTo(arr);
                this._managed.Clear();

                for (int i = 0; i < count; ++i)
                {
                    try
                    {
                        arr[i].Dispose();
                    } catch (Exception ex)
                    {
                        if (UnityEngine.Debug.isDebugBuild)
                        {
                            UnityEngine.Debug.LogError(ex);
                        }
                    }
                }
            }
        }
    }
}
