/*
 * Marks a rectangle of grid cells with a zone id and answers whether a point lies within it. Reset
 * takes the grid from a scene, wraps the centre onto it and writes the id into each cell of the
 * rectangle. Offset and Scale erase the old cells before writing the new ones, and OnDestroy
 * erases them and drops the grid. PlanetZonePool hands zones out from a free list and erases a
 * zone's cells when it is recycled.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using LuaInterface;
using ME.Scripting.Lua;
using ME.Entity;

namespace ME.Scene
{
    [LuaBind]
    public class PlanetZone
    {
        public string name;

        int _id;
        bool _enabled;
        PlanetGrid _grid;
        float _x;
        float _z;
        float _width;
        float _height;

        public uint color;

        public PlanetZone()
        {
        }

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public Vector3 center
        {
            get { return new Vector3(_x, 0, _z); }
        }

        public int id { get { return _id; } }

        public float x { get { return _x; } }

        public float z { get { return _z; } }

        public float width { get { return _width; } }

        public float height { get { return _height; } }

        /// <summary>
        /// The scene must have a grid. w and h are half-sizes around the centre x, z.
        /// </summary>
        public PlanetZone Reset(PlanetScene scene, int id, string name, float x, float z, float w, float h, uint color)
        {
            _grid = scene.grid;
            _id = id;
            this.name = name;
            this.color = color;
            _enabled = true;
            _WriteZoneRect(x, z, w, h);
            return this;
        }

        /// <summary>
        /// Walks the same cells that _WriteZoneRect marked, using the current centre and
        /// half-sizes, so it must run before those fields change.
        /// </summary>
        void _EraseZoneRect()
        {
            var left = -_width;
            var top = -_height;
            var right = _width;
            var bottom = _height;

            for (float x = left; x <= right; x++)
            {
                for (float z = top; z <= bottom; z++)
                {
                    var cell = _grid.GetPlanetCell((int)(_x + x), (int)(_z + z));
                    cell.ClearZone(_id);
                }
            }
        }

        /// <summary>
        /// Example: centre (10, 20) with w 1 and h 1 marks cells x 9 to 11 and z 19 to 21, nine
        /// cells in all. The int casts truncate fractional positions.
        /// </summary>
        void _WriteZoneRect(float x, float z, float w, float h)
        {
            _width = w;
            _height = h;

            float wx;
            float wz;
            _grid.Wrap2d(x, z, out wx, out wz);
            _x = wx;
            _z = wz;

            var left = -_width;
            var top = -_height;
            var right = _width;
            var bottom = _height;

            for (float x0 = left; x0 <= right; x0++)
            {
                for (float z0 = top; z0 <= bottom; z0++)
                {
                    var cell = _grid.GetPlanetCell((int)(_x + x0), (int)(_z + z0));
                    cell.WriteZone(_id);
                }
            }
        }

        public bool ContainsPoint(float x, float z)
        {
            // Distances come from the grid helpers on each axis, and the test is strict, so a
            // point exactly w or h away counts as outside.
            return _grid.HorizontalDistance(_x, x) < _width && _grid.VerticalDistance(_z, z) < _height;
        }

        /// <summary>
        /// Moves the centre by x, z, and the new centre is wrapped again.
        /// </summary>
        public void Offset(float x, float z)
        {
            _EraseZoneRect();
            _WriteZoneRect(_x + x, _z + z, _width, _height);
        }

        public void Scale(float w, float h)
        {
            _EraseZoneRect();
            // w and h are added to the current half-sizes, so negative values shrink the zone.
            _WriteZoneRect(_x, _z, _width + w, _height + h);
        }

        public void OnEnterZone(PlanetSoldier who)
        {
        }

        public void OnLeaveZone(PlanetSoldier who)
        {
        }

        public void OnDestroy()
        {
            _EraseZoneRect();
            _grid = null;
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", name, id);
        }
    }

    public static class PlanetZonePool
    {
        static LinkedList<PlanetZone> _poolAvailable;

        public static void Allocate(int prealloc)
        {
            if (_poolAvailable == null)
            {
                _poolAvailable = new LinkedList<PlanetZone>();
            }
            while (_poolAvailable.Count < prealloc)
            {
                _poolAvailable.AddLast(new PlanetZone());
            }
        }

        /// <summary>
        /// Allocate must run first. Whatever their names, the arguments reach Reset in order as
        /// centre x, z and half-sizes w, h.
        /// </summary>
        public static PlanetZone Create(PlanetScene scene, int id, string name, float left, float top, float right, float bottom, uint color)
        {
            var cnt = _poolAvailable.Count;
            PlanetZone zone = null;
            if (cnt <= 0)
            {
                zone = new PlanetZone();
            }
            else
            {
                zone = _poolAvailable.First.Value;
                _poolAvailable.RemoveFirst();
            }
            zone.Reset(scene, id, name, left, top, right, bottom, color);
            return zone;
        }

        public static void Recycle(PlanetZone zone)
        {
            // Erasing first clears this zone's id from the grid before the object can be reused.
            zone.OnDestroy();
            _poolAvailable.AddLast(zone);
        }

        public static void OnMemorySuppress(EMemoryDrainType type)
        {
            _poolAvailable.Clear();
        }
    }
}
