/*
 * Holds an id and a rate as a reusable object, with a static free list that hands instances out
 * and takes them back to save allocations. Allocate must run before Create or Recycle, because
 * only Allocate creates the list. Create takes the front instance and reinitialises it through
 * Reset, or builds a new one when the list is empty. Recycle appends to the back.
 */
using System;
using System.Collections.Generic;
using ME.Sheet;
using UnityEngine;
using UnityEngine.Profiling;
using LuaInterface;

namespace ME.Scene
{
    public class PlanetGroup
    {
        public int id;
        public float rate;

        public PlanetGroup()
        {
        }

        public PlanetGroup(int id, float rate)
        {
            Reset(id, rate);
        }

        /// <summary>
        /// Returns the same instance so the pool can reset it and hand it out in one expression.
        /// </summary>
        public PlanetGroup Reset(int id, float rate)
        {
            this.id = id;
            this.rate = rate;
            return this;
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", id, rate);
        }
    }

    public static class PlanetGroupPool
    {
        static LinkedList<PlanetGroup> _poolAvailable;

        public static void Allocate(int prealloc)
        {
            if (_poolAvailable == null)
            {
                _poolAvailable = new LinkedList<PlanetGroup>();
            }
            while (_poolAvailable.Count < prealloc)
            {
                _poolAvailable.AddLast(new PlanetGroup());
            }
        }

        public static PlanetGroup Create(int id, float rate)
        {
            var cnt = _poolAvailable.Count;

            if (cnt <= 0)
            {
                return new PlanetGroup(id, rate);
            }

            var result = _poolAvailable.First.Value;
            _poolAvailable.RemoveFirst();
            return result.Reset(id, rate);
        }

        public static void Recycle(PlanetGroup zone)
        {
            _poolAvailable.AddLast(zone);
        }

        /// <summary>
        /// Drops every pooled instance whatever the drain type. The list itself stays allocated, so
        /// Create keeps working by constructing new objects.
        /// </summary>
        public static void OnMemorySuppress(EMemoryDrainType type)
        {
            _poolAvailable.Clear();
        }
    }
}
