/*
 * Keeps up to TopCacheSize reusable T instances and clones the prototype when none are cached.
 * Registers with GameMonitor so that memory pressure at Huge or above disposes and drops every
 * cached instance. Push disposes instances beyond the cap, and Pull hands out the oldest cached
 * one first.
 */
using System;
using System.Collections.Generic;

namespace ME.Utils
{
    public class PrototypedPool<T> : IMemoryApartment where T : ICloneable<T>, IDisposable
    {
        public T prototype;
        public List<T> freelist = new List<T>();
        public int TopCacheSize = 10;

        public PrototypedPool(T proto)
        {
            prototype = proto;
            GameMonitor.AddMemoryApartment(this);
        }

        public void OnMemorySuppress(EMemoryDrainType type)
        {
            if (type >= EMemoryDrainType.Huge)
            {
                for (int i = freelist.Count, len = 0; i > len; i--)
                {
                    var free = freelist[i - 1];
                    if (free != null) free.Dispose();
                }
                freelist.Clear();
            }
        }

        public void Dispose()
        {
            GameMonitor.RemoveMemoryApartment(this);

            for (int i = freelist.Count - 1; i >= 0; --i) freelist[i].Dispose();
            if (prototype != null) prototype.Dispose();
        }

        public void Push(T free) { if (freelist.Count < TopCacheSize) freelist.Add(free); else free.Dispose(); }

        public T Pull()
        {
            // With nothing cached and a null prototype, Pull returns default(T).
            if (freelist.Count == 0) return prototype != null ? prototype.Clone() : default(T);

            var free = freelist[0];
            freelist.RemoveAt(0);
            return free;
        }
    }
}
