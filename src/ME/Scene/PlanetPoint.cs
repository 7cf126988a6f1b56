/*
 * Holds a named point with an id and x, z position as a reusable object, with a static free list
 * that lends instances out and takes them back. Allocate must run before Create or Recycle,
 * because only Allocate creates the list. Create takes the front instance and reinitialises it
 * through Reset, or constructs one when the list is empty. Recycle appends to the back, and
 * OnMemorySuppress empties the list.
 */
using System;
using System.Collections.Generic;
using ME.Sheet;
using UnityEngine;
using UnityEngine.Profiling;
using LuaInterface;

namespace ME.Scene
{
    public class PlanetPoint
    {
        public int id;
        public string name;
        public float x;
        public float z;

        public PlanetPoint()
        {
        }

        public PlanetPoint(int id, string name, float x, float z)
        {
            Reset(id, name, x, z);
        }

        public PlanetPoint Reset(int id, string name, float x, float z)
        {
            this.id = id;
            this.name = name;
            this.x = x;
            this.z = z;
            return this;
        }

        public override string ToString()
        {
            // Prints name before id, so a point named Base with id 3 shows as "Base:3".
            return string.Format("{0}:{1}", name, id);
        }
    }

    public static class PlanetPointPool
    {
        static LinkedList<PlanetPoint> _poolAvailable;

        public static void Allocate(int prealloc)
        {
            if (_poolAvailable == null)
            {
                _poolAvailable = new LinkedList<PlanetPoint>();
            }
            while (_poolAvailable.Count < prealloc)
            {
                _poolAvailable.AddLast(new PlanetPoint());
            }
        }

        public static PlanetPoint Create(int id, string name, float x, float z)
        {
            var cnt = _poolAvailable.Count;

            if (cnt <= 0)
            {
                return new PlanetPoint(id, name, x, z);
            }

            var result = _poolAvailable.First.Value;
            _poolAvailable.RemoveFirst();
            // Reset overwrites all four fields, so nothing from the previous use leaks into the
            // returned point.
            return result.Reset(id, name, x, z);
        }

        public static void Recycle(PlanetPoint zone)
        {
            _poolAvailable.AddLast(zone);
        }

        public static void OnMemorySuppress(EMemoryDrainType type)
        {
            _poolAvailable.Clear();
        }
    }
}
