/*
 * Stores one terrain cell: four corner heights with their cached average and minimum, a water
 * colour, and up to four texture layers. Each layer keeps a tile-set index and a local index, and
 * TileSetManager's global atlas index for them is packed into one byte channel of tileIndexArray.
 * SetTileMask edits a layer with bit masks, switching tile set or picking a random full variant as
 * the masks fill. PlanetTilePool hands tiles out by position in a list and reuses all of them
 * after Clear.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LuaInterface;

namespace ME.Scene
{
    public class PlanetTile
    {
        int _x;
        int _y;
        float _height_min;
        float _height_avg;
        Color32 _waterColor;
        Color32 _tileIndexArray;
        /// <summary>
        /// Corner heights indexed by ETileCorner. GetHeight(lx, ly) places 0 at (0,0), 1 at (0,1),
        /// 2 at (1,1) and 3 at (1,0).
        /// </summary>
        float[] _heights = new float[4];
        /// <summary>
        /// Per-layer tile-set and local indices. There are four entries, so layer must be 0 to 3 or
        /// the array access throws.
        /// </summary>
        int[] _tileSetIndex = new int[4];
        int[] _tileLocalIndex = new int[4];

        public float waterHeight;

        public PlanetTile()
        {
        }

        public PlanetTile(int x, int y)
        {
            Reset(x, y);
        }

        public int x { get { return _x; } }

        public int y { get { return _y; } }

        public float height { get { return _height_avg; } }

        public float minHeight { get { return _height_min; } }

        public float[] heights { get { return _heights; } }

        public Color32 tileIndexArray { get { return _tileIndexArray; } }

        /// <summary>
        /// Restores every field to its default so that a pooled tile carries nothing over from an
        /// earlier use. The arrays are cleared in place, not replaced.
        /// </summary>
        public PlanetTile Reset(int x, int y)
        {
            _x = x;
            _y = y;
            _tileIndexArray = new Color32();
            waterHeight = -5f;
            _waterColor = new Color32(0, 45, 78, 255);
            _height_avg = 0f;
            _height_min = 0f;
            Array.Clear(_heights, 0, _heights.Length);
            Array.Clear(_tileSetIndex, 0, _tileSetIndex.Length);
            Array.Clear(_tileLocalIndex, 0, _tileLocalIndex.Length);
            return this;
        }

        public void SetTileIndex(int layer, int tsIndex, int localIndex, TileSetManager tsm)
        {
            _tileSetIndex[layer] = tsIndex;
            _tileLocalIndex[layer] = localIndex;
            _SetTileIndexElement(layer, tsIndex, localIndex, tsm);
        }

        /// <summary>
        /// Layer 0 to 3 selects the r, g, b or a channel, and any other layer is ignored here. The
        /// byte cast keeps only the low 8 bits of the global index.
        /// </summary>
        void _SetTileIndexElement(int layer, int tsIndex, int localIndex, TileSetManager tsm)
        {
            switch (layer)
            {
                case 0: _tileIndexArray.r = (byte)tsm.GlobalIndexOf(tsIndex, localIndex); break;
                case 1: _tileIndexArray.g = (byte)tsm.GlobalIndexOf(tsIndex, localIndex); break;
                case 2: _tileIndexArray.b = (byte)tsm.GlobalIndexOf(tsIndex, localIndex); break;
                case 3: _tileIndexArray.a = (byte)tsm.GlobalIndexOf(tsIndex, localIndex); break;
                default: break;
            }
        }

        public void GetTileIndex(int layer, out int tsIndex, out int localIndex)
        {
            tsIndex = _tileSetIndex[layer];
            localIndex = _tileLocalIndex[layer];
        }

        /// <summary>
        /// Returns only the local index, not the tile-set index.
        /// </summary>
        public int GetTileIndex(int layer)
        {
            return _tileLocalIndex[layer];
        }

        /// <summary>
        /// Local indices below 15 are 4-bit corner masks, and 15 or more mean a full tile. On the
        /// same tile set, writing ORs the mask in and erasing clears it, with a full tile first
        /// dropping to 15. Writing with another tile set replaces the layer with that set and just
        /// the mask; erasing with another set clears bits on the current one. Any result of 15 or
        /// more becomes a random full variant from GenLocalIndex. Example: local 7 plus mask 8
        /// gives 15, which is then replaced by a fresh variant.
        /// </summary>
        public void SetTileMask(int layer, int tsIndex, int bitMask, bool isWrite, TileSetManager tsm)
        {
            int localIndex = _tileLocalIndex[layer];
            int currentIndex = _tileSetIndex[layer];
            if (currentIndex == tsIndex)
            {
                // Writing onto a full tile leaves localIndex unchanged, so the check below still
                // rolls a new full variant.
                if (localIndex >= 15)
                {
                    if (!isWrite)
                    {
                        localIndex = 15;
                        localIndex &= ~bitMask;
                    }
                }
                else
                {
                    if (isWrite)
                    {
                        localIndex |= bitMask;
                    }
                    else
                    {
                        localIndex &= ~bitMask;
                    }
                }
            }
            else
            {
                if (isWrite)
                {
                    currentIndex = tsIndex;
                    localIndex = 0;
                    localIndex |= bitMask;
                }
                else
                {
                    if (localIndex >= 15)
                    {
                        localIndex = 15;
                    }
                    localIndex &= ~bitMask;
                }
            }
            if (localIndex >= 15)
            {
                localIndex = tsm.GenLocalIndex();
            }
            _tileSetIndex[layer] = currentIndex;
            _tileLocalIndex[layer] = localIndex;
            // Refreshes the packed channel so that tileIndexArray matches the stored indices.
            _SetTileIndexElement(layer, currentIndex, localIndex, tsm);
        }

        // Assuming that Y is increasing toward upper, lx, ly range is [0, 1]
        public float GetHeight(float lx, float ly)
        {
            // The diagonal lx == ly splits the cell into two triangles. A vertical ray from y 1000
            // is cast onto the triangle that holds the point, and the height of the hit is
            // returned; if no hit is reported, the average height is used. Example: with corners
            // 0, 1, 2, 3, the point (0.5, 0.25) uses corners 0, 2 and 3 and gives 1.25.
            if (lx <= ly)
            {
                // left top triangle
                Vector3 v0 = new Vector3(0f, _heights[0], 0f);
                Vector3 v1 = new Vector3(0f, _heights[1], 1f);
                Vector3 v2 = new Vector3(1, _heights[2], 1);
                Vector3 result = Vector3.zero;
                if (MathUtils.RaycastPlane(new Vector3(lx, 1000, ly), Vector3.down, v0, v1, v2, ref result))
                    return result.y;
            }
            else
            {
                // right bottom triangle
                Vector3 v0 = new Vector3(0f, _heights[0], 0f);
                Vector3 v1 = new Vector3(1f, _heights[2], 1);
                Vector3 v2 = new Vector3(1, _heights[3], 0);
                Vector3 result = Vector3.zero;
                if (MathUtils.RaycastPlane(new Vector3(lx, 1000, ly), Vector3.down, v0, v1, v2, ref result))
                    return result.y;
            }
            return _height_avg;
        }

        public float GetHeight(ETileCorner corner)
        {
            return _heights[(int)corner];
        }

        /// <summary>
        /// The average and minimum are recomputed only when the value actually changes. Example:
        /// corners 0, 1, 2, 3 give an average of 1.5 and a minimum of 0.
        /// </summary>
        public void SetHeight(ETileCorner corner, float height)
        {
            var idx = (int)corner;
            if (_heights[idx] != height)
            {
                _heights[idx] = height;
                _height_avg = (_heights[0] + _heights[1] + _heights[2] + _heights[3]) * 0.25f;
                _height_min = Mathf.Min(_heights[0], _heights[1], _heights[2], _heights[3]);
            }
        }

        public Color32 GetWaterColor32()
        {
            return _waterColor;
        }

        /// <summary>
        /// Converting through Color puts the channels in the range 0 to 1. Alpha is dropped.
        /// </summary>
        public Vector3 GetWaterColorAsVector3()
        {
            var c = (Color)_waterColor;
            return new Vector3(c.r, c.g, c.b);
        }

        public int GetWaterAlpha()
        {
            return _waterColor.a;
        }

        /// <summary>
        /// Sets alpha to the clamped argument rather than adding to it.
        /// </summary>
        public void SetWaterAlpha(int dAlpha)
        {
            _waterColor.a = (byte)Mathf.Clamp(dAlpha, 0, 255);
        }

        public void AddWaterAlpha(int dAlpha)
        {
            // Clamping before the cast keeps the sum from wrapping: alpha 250 plus 10 gives 255.
            _waterColor.a = (byte)Mathf.Clamp(_waterColor.a + dAlpha, 0, 255);
        }

        public void SetWater(byte r, byte g, byte b, byte a)
        {
            _waterColor.r = r;
            _waterColor.g = g;
            _waterColor.b = b;
            _waterColor.a = a;
        }

        public void SetWater(byte r, byte g, byte b)
        {
            _waterColor.r = r;
            _waterColor.g = g;
            _waterColor.b = b;
        }

        // 0.0f - 1.0f
        public void SetWater(float r, float g, float b)
        {
            // Each value is scaled by 255 and clamped, and the byte cast then truncates: 0.5 gives
            // 127.
            _waterColor.r = (byte)Mathf.Clamp(r * 255, 0, 255);
            _waterColor.g = (byte)Mathf.Clamp(g * 255, 0, 255);
            _waterColor.b = (byte)Mathf.Clamp(b * 255, 0, 255);
        }

        public void SetWater(Color32 color)
        {
            _waterColor = color;
        }
    }

    /// <summary>
    /// Tiles stay in the list permanently, and _poolUsedIndex counts how many of them are currently
    /// handed out.
    /// </summary>
    public static class PlanetTilePool
    {
        static List<PlanetTile> _poolAvailable;
        static int _poolUsedIndex = 0;

        public static void Allocate(int prealloc)
        {
            if (_poolAvailable == null)
            {
                _poolAvailable = new List<PlanetTile>(prealloc);
            }
            while (_poolAvailable.Count < prealloc)
            {
                _poolAvailable.Add(new PlanetTile());
            }
        }

        /// <summary>
        /// Allocate must run first. Returns the next tile in the list, reset to x, y. Past the end
        /// of the list a new tile is built and appended, so it joins the reusable set.
        /// </summary>
        public static PlanetTile CreatePlanetTile(int x, int y)
        {
            if (_poolAvailable.Count <= _poolUsedIndex)
            {
                var item = new PlanetTile(x, y);
                ++_poolUsedIndex;
                _poolAvailable.Add(item);
                return item;
            }
            else
            {
                var item = _poolAvailable[_poolUsedIndex++];
                return item.Reset(x, y);
            }
        }

        /// <summary>
        /// Only rewinds the cursor. The tiles are kept, and the next Create calls hand the same
        /// objects out again, so callers must stop using earlier tiles first.
        /// </summary>
        public static void Clear()
        {
            _poolUsedIndex = 0;
        }
    }
}
