/*
 * Lays tile sets out as blocks of 8 by 4 units in an atlas and turns a set's local tile index into
 * a global unit index. TileSetManager places each added set to the right of the last one and
 * starts a new row of blocks when the atlas width is reached. It also picks random full-tile
 * variants from a configurable local index range.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ME.Scene
{
    public class TileSet
    {
        public const int UnitTilePixels = 64;
        public const int VerticalUnits = 4;
        public const int HorizontalUnits = 8;
        public const int FullTileIndexMin = 15;
        public const int FullTileIndexMax = 32;

        public int index;
        public int layer;
        public string fx;
        public int x;
        public int y;

        public TileSet()
        {
        }
    }

    public class TileSetManager
    {
        int _fullHorizUnits;
        /// <summary>
        /// Chance that GenLocalIndex returns the range minimum outright.
        /// </summary>
        float _rand = 0.25f;
        int _localIndexMin = 15;
        int _localIndexMax = 32;
        List<TileSet> _sets = new List<TileSet>(8);

        public TileSetManager(int fullHorizUnits, int count)
        {
            _fullHorizUnits = fullHorizUnits;
            while (count-- > 0)
            {
                AddTileSet();
            }
        }

        public int tileSetCount
        {
            get { return _sets.Count; }
        }

        public int localIndexMin { get { return _localIndexMin; } }

        public int localIndexMax { get { return _localIndexMax; } }

        public void SetLayer(int tile, int layer, string fx)
        {
            if (tile >= 0 && tile < _sets.Count)
            {
                var set = _sets[tile];
                set.layer = layer;
                set.fx = fx;
            }
        }

        /// <summary>
        /// An index out of range reads as layer 0.
        /// </summary>
        public int GetLayer(int tile)
        {
            if (tile >= 0 && tile < _sets.Count)
            {
                return _sets[tile].layer;
            }
            return 0;
        }

        public void SetRandom(float rand)
        {
            _rand = rand;
        }

        public float GetRandom()
        {
            return _rand;
        }

        /// <summary>
        /// Sorts the pair, then clamps min into 15 to 31 and max into 16 to 32. Example: (40, 10)
        /// becomes min 15, max 32.
        /// </summary>
        public void SetLocalIndexRange(int min, int max)
        {
            if (min > max) MathUtils.Swap(ref min, ref max);
            _localIndexMin = Mathf.Max(TileSet.FullTileIndexMin, Mathf.Min(TileSet.FullTileIndexMax - 1, min));
            _localIndexMax = Mathf.Min(TileSet.FullTileIndexMax, Mathf.Max(TileSet.FullTileIndexMin + 1, max));
        }

        public int GenLocalIndex()
        {
            // Random.Range with ints excludes the maximum. With the defaults the result is 15 to
            // 31, and 15 is also taken directly a quarter of the time.
            return Random.value < _rand ? _localIndexMin : Random.Range(_localIndexMin, _localIndexMax);
        }

        public int LocalIndexOf(int x, int y)
        {
            return x + y * TileSet.VerticalUnits;
        }

        /// <summary>
        /// An index past the last set uses the last set. The local index maps to column set.x +
        /// index / 4 and row set.y + 3 - index % 4. Example: atlas width 16, set at (8, 0) and
        /// index 5 give column 9, row 2 and global index 41.
        /// </summary>
        public int GlobalIndexOf(int tsIndex, int index)
        {
            var top = _sets.Count;
            var tileSet = _sets[tsIndex < top ? tsIndex : top - 1];
            var x = TileSet.VerticalUnits - 1 - index % TileSet.VerticalUnits;
            var y = index / TileSet.VerticalUnits;
            // U
            var rx = tileSet.x + y;
            // V
            var ry = tileSet.y + x;
            return rx + ry * _fullHorizUnits;
        }

        /// <summary>
        /// Example with atlas width 16: sets land at (0, 0), then (8, 0), then (0, 4).
        /// </summary>
        public void AddTileSet()
        {
            var offset = _sets.Count;
            if (offset == 0)
            {
                var tileSet = new TileSet();
                tileSet.index = 0;
                tileSet.x = 0;
                tileSet.y = 0;
                _sets.Add(tileSet);
                return;
            }
            var lastSet = _sets[offset - 1];
            var nx = lastSet.x + TileSet.HorizontalUnits;
            var ny = lastSet.y;
            if (nx >= _fullHorizUnits)
            {
                nx = 0;
                ny += TileSet.VerticalUnits;
            }
            var newSet =
                new TileSet()
                {
                    index = offset,
                    x = nx,
                    y = ny
                };
            _sets.Add(newSet);
        }
    }
}
