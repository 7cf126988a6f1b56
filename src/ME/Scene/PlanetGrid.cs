/*
 * Models a map that wraps at both edges. It is a coarse array of tiles, each split into Tile2Grid
 * by Tile2Grid cells, plus a height map of tile-corner vertices. All of these live in static
 * arrays that every PlanetGrid shares and that the constructor refills. Integer and float
 * coordinates go through modulo helpers before indexing, and distances and directions take the
 * shorter way across each seam. A cell's cost is its own extra cost plus a LayerData cost, and
 * 300000 or more counts as unreachable. Write and clear calls stamp marks on square footprints and
 * refresh brushfire distances, and path queries try an 8-node search before the full budget.
 */
using System.Collections.Generic;
using UnityEngine;
using ME.AI.PF;

namespace ME.Scene
{
    /// <summary>
    /// 行星网格
    /// </summary>
    public partial class PlanetGrid : IScene
    {
        /// <summary>
        /// 单位grid移动倍数
        /// </summary>
        public const int Tile2Grid = 4;
        /// <summary>
        /// Multiplying a cell coordinate by this factor of 0.25 gives the tile coordinate, so cell
        /// 10 lies in tile 2.5.
        /// </summary>
        public const float Grid2Tile = 1f/Tile2Grid;

        /// <summary>
        /// 边界环绕作用距离
        /// </summary>
        public const int MaxBoundWarp = 20;
        /// <summary>
        /// Search extent used by FixPoint, against MaxBoundWarp's 20 for WarpPoint; both reach
        /// ValidatePoint as its expand_cell.
        /// </summary>
        public const int MaxBoundFix = 8;
        /// <summary>
        /// NBrushfire计算偏移量
        /// </summary>
        public const int NBrushfireExt = 6;
        /// <summary>
        /// QBrushfire计算偏移量
        /// </summary>
        public const int QBrushfireExt = 4;
        /// <summary>
        /// 寻路的最大搜索步数
        /// </summary>
        public const int MaxPathFindingExt = 4;
        /// <summary>
        /// 路径防冲撞的最大范围
        /// </summary>
        public const int CrowdExt = 2;

        /// <summary>
        /// Map宽度
        /// </summary>
        private static int _tileWidth_s;
        /// <summary>
        /// Map高度
        /// </summary>
        private static int _tileHeight_s;
        /// <summary>
        /// tile数据
        /// </summary>
        private static PlanetTile[,] _tiles_s;
        /// <summary>
        /// cell数据
        /// </summary>
        private static PlanetCell[,] _grid_s;
        /// <summary>
        /// heightmap数据
        /// </summary>
        private static float[,] _heightMapValue_s;
        /// <summary>
        /// heightmap缓存
        /// </summary>
        private static float[,] _heightMapCache_s;

        /// <summary>
        /// 释放标记
        /// </summary>
        private bool                        _isDisposed;

        /// <summary>
        /// Node budget for the full path search, set in the constructor from the clamped sizes
        /// before they are made even; FindPath falls back to it when no positive budget is passed.
        /// </summary>
        private int                         _max_expand_nodes;

        /// <summary>
        /// Sizes in cells, Tile2Grid times the tile counts; the half sizes are the limit above
        /// which an axis difference is measured the other way round the seam.
        /// </summary>
        private int _width;
        private int _height;
        private int _halfWidth;
        private int _halfHeight;
        /// <summary>
        /// One more vertex than tiles on each axis, because a tile has corners on both of its
        /// sides.
        /// </summary>
        private int _heightMapWidth;
        private int _heightMapHeight;
        /// <summary>
        /// Node budget of the cheap first search attempt that each FindPath call makes before the
        /// full search.
        /// </summary>
        private const int FastFailSearchNodes = 8;

        /// <summary>
        /// 高度值最小
        /// </summary>
        private float                       _minHeight = -10f;
        /// <summary>
        /// 高度值最大
        /// </summary>
        private float                       _maxHeight = +10f;
        
        /// <summary>
        /// Straight-line length across the whole cell grid, set once in the constructor.
        /// </summary>
        private float                       _diagonal;

        /// <summary>
        /// Path searcher built by SearcherFactory from the algorithm name passed to the
        /// constructor, and given this grid.
        /// </summary>
        private ISearcher                   _search;

        /// <summary>
        /// Per-layer costs, block costs and speeds, looked up by layer id and agent type.
        /// </summary>
        private LayerData                   _layerData;

        /// <summary>
        /// Work queue of packed cell indices for _WriteReach, which drains it; it must hold the
        /// start cells when that method runs.
        /// </summary>
        private readonly List<int>          _grid_point = new List<int>();

        /// <summary>
        /// Sizes are clamped to 32..64 tiles and rounded down to even, so rpWidth 45 gives 44
        /// tiles, 176 cells, halfWidth 88 and 45 height-map columns. The static arrays are
        /// reallocated only when a tile size grows; otherwise the earlier, larger arrays are reused
        /// and only their leading region is refilled. Both pools are cleared and every cell and
        /// tile is replaced, so a new instance also changes what older instances read.
        /// </summary>
        public PlanetGrid(string algo, int rpWidth, int rpHeight, LayerData layerData)
        {
            // The previous instance's tile sizes decide below whether the shared arrays are
            // already large enough.
            int oldW = _tileWidth_s;
            int oldH = _tileHeight_s;

            rpWidth = Mathf.Clamp(rpWidth, 32, 64);
            rpHeight = Mathf.Clamp(rpHeight, 32, 64);

            // Uses the clamped but not yet evened sizes, so 45 by 40 gives 7200 nodes.
            _max_expand_nodes = rpWidth * rpHeight * 4;

            _tileWidth_s  = rpWidth - rpWidth % 2;
            _tileHeight_s = rpHeight - rpHeight % 2;

            _width = _tileWidth_s * Tile2Grid;
            _height = _tileHeight_s * Tile2Grid;

            // The tile count times 2 equals half the cell count, because Tile2Grid is 4.
            _halfWidth = _tileWidth_s * 2;
            _halfHeight = _tileHeight_s * 2;

            _diagonal = Mathf.Sqrt(_width * _width + _height * _height);

            _heightMapWidth = _tileWidth_s + 1;
            _heightMapHeight = _tileHeight_s + 1;

            // A growth on either axis reallocates all four arrays at exactly the new size.
            if (oldW < _tileWidth_s || oldH < _tileHeight_s)
            {
                _tiles_s = new PlanetTile[_tileWidth_s,_tileHeight_s];
                _grid_s = new PlanetCell[_width, _height];
                _heightMapValue_s = new float[_heightMapWidth, _heightMapHeight];
                _heightMapCache_s = new float[_heightMapWidth, _heightMapHeight];
            }
            PlanetCellPool.Clear();

            for (int i = 0; i < _width; i++)
            {
                for (int j = 0; j < _height; j++)
                {
                    // Each cell is created with its x, its y and the x + y * width index that
                    // GetCell(int) reverses.
                    _grid_s[i, j] = PlanetCellPool.CreatePlanetCell(i, j, IndexOf(i, j));
                }
            }

            PlanetTilePool.Clear();

            for (int i = 0; i < _tileWidth_s; i++)
            {
                for (int j = 0; j < _tileHeight_s; j++)
                {
                    var tile = PlanetTilePool.CreatePlanetTile(i, j);

                    _tiles_s[i, j] = tile;
                }
            }

            // The searcher is created last because it receives this grid, whose arrays are filled
            // by this point.
            _layerData = layerData;
            _search = SearcherFactory.Create(this, algo);
        }

        #region Properties

        /// <summary>
        /// Half of width in cells; the distance and direction helpers fold any axis difference
        /// above this value.
        /// </summary>
        public int halfWidth
        {
            get
            {
                return _halfWidth;
            }
        }

        public int halfHeight
        {
            get
            {
                return _halfHeight;
            }
        }

        public int width
        {
            get
            {
                return _width;
            }
        }

        public int height
        {
            get
            {
                return _height;
            }
        }

        /// <summary>
        /// Read from the static field, so it reports the tile width of the most recently
        /// constructed grid.
        /// </summary>
        public int tileWidth
        {
            get
            {
                return _tileWidth_s;
            }
        }

        public int tileHeight
        {
            get
            {
                return _tileHeight_s;
            }
        }

        public int heightMapWidth
        {
            get
            {
                return _heightMapWidth;
            }
        }

        public int heightMapHeight
        {
            get
            {
                return _heightMapHeight;
            }
        }

        /// <summary>
        /// Only returns the -10..+10 range from the field initialisers; WriteHeight and
        /// FlipHeightCache store values without clamping them to it.
        /// </summary>
        public float minHeightMapValue
        {
            get
            {
                return _minHeight;
            }
        }

        public float maxHeightMapValue
        {
            get
            {
                return _maxHeight;
            }
        }

        public float diagonal
        {
            get
            {
                return _diagonal;
            }
        }

        public LayerData layerData
        {
            get
            {
                return _layerData;
            }
        }

        #endregion

        #region 释放资源
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Unload()
        {
            // Only sets the flag. After this the barrier, block and crowd write and clear methods
            // return early, while reads, height writes and searches keep using the shared arrays.
            _isDisposed = true;
        }
        #endregion

        #region 写接口
        /// <summary>
        /// 写高度值
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="height_value"></param>
        public void WriteHeight(int x, int y, float height_value)
        {
            // Vertex (x, y) is a corner of four tiles. Each tile is fetched with wrapping and
            // given the value for the corner that touches this vertex, so vertex (0, 0) updates
            // tiles (last, last), (0, last), (last, 0) and (0, 0).
            var n0 = GetPlanetTile(x - 1, y - 1); // left down cell
            var n1 = GetPlanetTile(x, y - 1); // right down cell
            var n2 = GetPlanetTile(x - 1, y); // left up cell
            var n3 = GetPlanetTile(x, y); // right cell
            n2.SetHeight(ETileCorner.BR, height_value);
            n3.SetHeight(ETileCorner.BL, height_value);
            n0.SetHeight(ETileCorner.TR, height_value);
            n1.SetHeight(ETileCorner.TL, height_value);
            // Wrapped only after the tile lookups, which need the raw neighbours; x equal to
            // tileWidth folds to 0, so the right-edge and left-edge vertices share one entry.
            WrapTile(x, y, out x, out y);
            _heightMapValue_s[x, y] = height_value;
        }
        /// <summary>
        /// 写高度缓存
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="height_value"></param>
        public void WriteHeightCache(int x, int y, float height_value)
        {
            // Only stages the value; the tiles and the live height map change when FlipHeightCache
            // is called for the same vertex.
            WrapTile(x, y, out x, out y);
            _heightMapCache_s[x, y] = height_value;
        }

        /// <summary>
        /// Copies the staged height of one vertex into the four tiles around it and into the height
        /// map, as WriteHeight does. The cache is read at wrapped coordinates, while the tile
        /// lookups use the raw ones.
        /// </summary>
        public void FlipHeightCache(int x, int y)
        {
            int xx, yy;
            WrapTile(x, y, out xx, out yy);
            var h = _heightMapCache_s[xx, yy];
            var n0 = GetPlanetTile(x - 1, y - 1); // left down cell
            var n1 = GetPlanetTile(x, y - 1); // right down cell
            var n2 = GetPlanetTile(x - 1, y); // left up cell
            var n3 = GetPlanetTile(x, y); // right cell
            n2.SetHeight(ETileCorner.BR, h);
            n3.SetHeight(ETileCorner.BL, h);
            n0.SetHeight(ETileCorner.TR, h);
            n1.SetHeight(ETileCorner.TL, h);
            _heightMapValue_s[xx, yy] = h;
        }
        /// <summary>
        /// 无环绕读高度值
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public float ReadHeightUnwrapped(int x, int y)
        {
            // No wrapping: x and y must already lie in 0..heightMapWidth-1 and
            // 0..heightMapHeight-1, or the array access throws.
            return _heightMapValue_s[x, y];
        }

        /// <summary>
        /// 读高度值
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public float ReadHeight(int x, int y)
        {
            WrapTile(x, y, out x, out y);
            return _heightMapValue_s[x, y];
        }
        #endregion

        #region 环绕部分
        /// <summary>
        /// 水平环绕坐标
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public bool Wrap2d(int x, int y, out int ox, out int oy)
        {
            // The C# remainder keeps the sign of the dividend, so negative values are shifted by
            // one width: with width 176, both -1 and -177 give 175. An exact negative multiple
            // such as -176 gives 176, which the check below folds to 0.
            ox = x < 0 ? _width + x % _width : x % _width;
            oy = y < 0 ? _height + y % _height : y % _height;
            if (ox == _width)
                ox = 0;
            if (oy == _height)
                oy = 0;
            // Always true, so the result carries no information.
            return true;
        }
        /// <summary>
        /// 水平环绕坐标
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public Vector3 Wrap2d(Vector3 position2d)
        {
            var x = position2d.x;
            var z = position2d.z;
            // Wraps by truncated division and keeps the fraction: with width 176, -1.5 gives 174.5
            // and 180.25 gives 4.25. There is no fold here, so -176 comes out as 176.
            var fx = x - _width * (int)(x / _width);
            var fz = z - _height * (int)(z / _height);
            return new Vector3(x < 0 ? _width + fx : fx, position2d.y, z < 0 ? _height + fz : fz);
        }
        /// <summary>
        /// 水平环绕坐标
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="ox"></param>
        /// <param name="oy"></param>
        /// <returns></returns>
        public bool Wrap2d(float x, float z, out float ox, out float oz)
        {
            // Same arithmetic as Wrap2d(Vector3), applied to a bare x and z pair; the result is
            // always true.
            var fx = x - _width * (int)(x / _width);
            var fz = z - _height * (int)(z / _height);
            ox = x < 0 ? _width + fx : fx;
            oz = z < 0 ? _height + fz : fz;
            return true;
        }

        /// <summary>
        /// Wraps x and z as the other float overloads do and passes y through unchanged.
        /// </summary>
        public Vector3 Wrap2d(float x, float y, float z)
        {
            var fx = x - _width * (int)(x / _width);
            var fz = z - _height * (int)(z / _height);
            return new Vector3(x < 0 ? _width + fx : fx, y, z < 0 ? _height + fz : fz);
        }
        /// <summary>
        /// 水平环绕仅限坐标对齐计算
        /// x必定是grid.tilesize的倍数
        /// </summary>
        public float HorizontalWrap(float x)
        {
            // Wraps x alone into the cell width, so 180 becomes 4 on a width of 176.
            var fx = x - _width * (int)(x / _width);
            return x < 0 ? _width + fx : fx;
        }

        /// <summary>
        /// Same as HorizontalWrap, applied to the z axis with the cell height.
        /// </summary>
        public float VerticalWrap(float y)
        {
            var fy = y - _height * (int)(y / _height);
            return y < 0 ? _height + fy : fy;
        }

        /// <summary>
        /// 水平环绕坐标
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public Vector3 WrapTile(Vector3 position)
        {
            // Wraps by the tile counts rather than the cell sizes, so the position must already be
            // in tile units.
            var x = position.x;
            var z = position.z;
            var fx = x - _tileWidth_s * (int)(x / _tileWidth_s);
            var fz = z - _tileHeight_s * (int)(z / _tileHeight_s);
            return new Vector3(x < 0 ? _tileWidth_s + fx : fx, position.y, z < 0 ? _tileHeight_s + fz : fz);
        }
        /// <summary>
        /// 水平环绕坐标
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="ox"></param>
        /// <param name="oy"></param>
        /// <returns></returns>
        public void WrapTile(int x, int y, out int ox, out int oy)
        {
            // Same remainder-and-fold rule as the int Wrap2d but modulo the tile counts: with 44
            // tiles, -1 gives 43 and 44 gives 0.
            ox = x < 0 ? _tileWidth_s + x % _tileWidth_s : x % _tileWidth_s;
            oy = y < 0 ? _tileHeight_s + y % _tileHeight_s : y % _tileHeight_s;
            if (ox == _tileWidth_s)
                ox = 0;
            if (oy == _tileHeight_s)
                oy = 0;
        }

        /// <summary>
        /// 获取Tile
        /// </summary>
        /// <param name="xRp"></param>
        /// <param name="yRp"></param>
        /// <returns></returns>
        public PlanetTile GetPlanetTile(int xRp, int yRp)
        {
            // Wraps first, so any int, negative ones included, selects a tile.
            WrapTile(xRp, yRp, out xRp, out yRp);
            return _tiles_s[xRp, yRp];
        }
        /// <summary>
        /// 获取Tile
        /// </summary>
        /// <param name="fxRp"></param>
        /// <param name="fyRp"></param>
        /// <returns></returns>
        public PlanetTile GetPlanetTile(float fxRp, float fyRp)
        {
            // The fraction is kept until the final cast, so -0.5 becomes tileWidth-0.5 and then
            // tileWidth-1. An exact negative multiple gives tileWidth, which is folded back to
            // 0.
            var fx = fxRp - _tileWidth_s * (int)(fxRp / _tileWidth_s);
            var fz = fyRp - _tileHeight_s * (int)(fyRp / _tileHeight_s);
            int x = (int)(fxRp < 0 ? _tileWidth_s + fx : fx);
            int z = (int)(fyRp < 0 ? _tileHeight_s + fz : fz);
            if (x == _tileWidth_s)
                x = 0;
            if (z == _tileHeight_s)
                z = 0;
            return _tiles_s[x, z];
        }
        /// <summary>
        /// 获取Tile(环绕后的)
        /// </summary>
        /// <param name="xRp"></param>
        /// <param name="yRp"></param>
        /// <returns></returns>
        public PlanetTile GetPlanetTileWrapped(int xRp, int yRp)
        {
            // Indexes the array directly; callers must pass coordinates already in 0..tileWidth-1
            // and 0..tileHeight-1.
            return _tiles_s[xRp, yRp];
        }

        /// <summary>
        /// 获取Grid(环绕后的)
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public PlanetCell GetPlanetCell(int x, int y)
        {
            // Wraps by cell size, so a neighbour offset across an edge reaches the cell on the
            // opposite side.
            Wrap2d(x, y, out x, out y);
            return _grid_s[x, y];
        }

        /// <summary>
        /// 获取Grid(环绕后的)
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public PlanetCell GetPlanetCellWrapped(int x, int y)
        {
            // Direct array access with no wrap; the coordinates must already be in range.
            return _grid_s[x, y];
        }

        /// <summary>
        /// 获取Grid(环绕后的)
        /// </summary>
        /// <returns></returns>
        public PlanetCell GetPlanetCell(float fx, float fy)
        {
            // Same float wrap as Wrap2d(Vector3), then truncation to a cell index. A negative
            // exact multiple is folded back to 0.
            var _fx = fx - _width * (int)(fx / _width);
            var _fz = fy - _height * (int)(fy / _height);
            int ix = (int)(fx < 0 ? _width + _fx : _fx);
            int iz = (int)(fy < 0 ? _height + _fz : _fz);
            if (ix == _width)
                ix = 0;
            if (iz == _height)
                iz = 0;
            return _grid_s[ix, iz];
        }

        /// <summary>
        /// 边界判断
        /// </summary>
        /// <param name="xRp"></param>
        /// <param name="yRp"></param>
        /// <returns></returns>
        public bool IsBoundary(int xRp, int yRp)
        {
            // True for tiles in the first or last row or column after wrapping, so -1 counts as a
            // boundary because it wraps to the last column.
            WrapTile(xRp, yRp, out xRp, out yRp);
            return xRp == 0 || yRp == 0 || xRp == _tileWidth_s - 1 || yRp == _tileHeight_s - 1;
        }

        #endregion

        #region 单位碰撞
        /// <summary>
        /// 某个单位在网格上所占据的格子是否被其他单位围堵
        /// </summary>
        public bool IsCrowded(IAgent agent, int size, PlanetCell cell)
        {
            // Scans a size-by-size square from -r to size - r - 1 around the cell, where r is half
            // the size rounded; size 4 gives offsets -2..1. Cells whose agentId equals the agent's
            // localId are skipped even when crowded.
            int cell_x = cell.x;
            int cell_y = cell.y;
            int agentId = agent.localId;

            var r = MathUtils.RoundToInt(size * 0.5f);
            var alignMin = -r;
            var alignMax = size - r;
            for (int i = alignMin; i < alignMax; ++i)
            {
                for (int j = alignMin; j < alignMax; ++j)
                {
                    var col = GetPlanetCell(cell_x + i, cell_y + j);
                    if (col.agentId != agentId && col.isCrowded)
                        return true;
                }
            }

            return false;
        }
        /// <summary>
        /// 判断视线遮挡
        /// </summary>
        public bool IsSightBlocked(IAgent agent, int x2d, int y2d)
        {
            // A cell blocks sight when its unreachable flag is set or when it has any positive
            // cost for this agent, so even a cheap, non-zero cell stops the line.
            Wrap2d(x2d, y2d, out x2d, out y2d);
            var pcell = _grid_s[x2d, y2d];
            return pcell.unreachable || GetCost(pcell, agent) > 0;
        }
        #endregion
        /// <summary>
        /// Coordinates are truncated toward zero before wrapping, so -0.5 maps to cell 0, not to
        /// the last cell. A null cell reads as reachable, and a cost of 300000 or more reads as
        /// unreachable.
        /// </summary>
        public bool IsUnreachable(IAgent agent, float x2d, float y2d)
        {
            ICell pcell = GetCell((int)x2d, (int)y2d);
            return pcell != null ? !(GetCost(pcell, agent) < 300000) : false;
        }
        public bool IsUnreachable(IAgent agent, int x2d, int y2d)
        {
            ICell pcell = GetCell(x2d, y2d);
            return pcell != null ? !(GetCost(pcell, agent) < 300000) : false;
        }

        public bool IsUnreachable(IAgent agent, ICell cell)
        {
            return cell != null ? !(GetCost(cell, agent) < 300000) : false;
        }
        public bool IsUnreachable(IAgent agent, ICell cell, int agentId, int agentType, float brushfire)
        {
            return cell != null ? !(_GetCostEx(cell, agentId, agentType, brushfire) < 300000) : false;
        }

        /// <summary>
        /// Compares only the layer cost for the type, without the cell's extra cost; a negative
        /// type costs 0 and is never unreachable here.
        /// </summary>
        public bool IsUnreachable(int agentType, ICell cell)
        {
            return cell != null ? !(GetCost(cell, agentType) < 300000) : false;
        }
        /// <summary>
        /// A negative agent type falls back to the cell's own unreachable flag; any other type
        /// compares the cell's extra value plus the layer cost with 300000.
        /// </summary>
        public bool IsUnreachable(int agentType, int agentId, int x2d, int y2d)
        {
            var cell = GetCell(x2d, y2d);
            if (cell == null)
                return false;
            return agentType < 0 ? cell.unreachable : _GetCost(cell, agentType, agentId) >= 300000;
        }

        /// <summary>
        /// Unlike the overloads that take an agent, this one counts a null cell as unreachable, and
        /// it consults only the flag.
        /// </summary>
        public bool IsUnreachable(int x2d, int y2d)
        {
            var cell = GetCell(x2d, y2d);
            return cell == null || cell.unreachable;
        }
        /// <summary>
        /// Same rule as the overload taking coordinates, applied to a cell the caller already
        /// holds.
        /// </summary>
        public bool IsUnreachable(int agentType, int agentId, ICell cell)
        {
            return cell != null ? agentType < 0 ? cell.unreachable : _GetCost(cell, agentType, agentId) >= 300000 : false;
        }

        /// <summary>
        /// 获取路障损耗
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="agent"></param>
        /// <returns></returns>
        public int GetCost(ICell cell, IAgent agent)
        {
            // Whether the cell counts as blocked for this agent decides which layer table answers:
            // the block cost when blocked, the normal cost otherwise. The cell's extra cost, which
            // depends on the agent's id and brushfire, is added on top.
            var isBlock = cell.IsUnreachable(agent);
            var layerId = cell.layerId;
            return cell.GetExtraCost(agent.localId, agent.brushfire) + _GetLayerCost(layerId, isBlock, agent.agentType);
        }
        /// <summary>
        /// Same sum as GetCost(ICell, IAgent), for callers holding the id, type and brushfire
        /// instead of an agent; blocking is decided from the brushfire alone.
        /// </summary>
        public int _GetCostEx(ICell cell, int agentId, int agentType, float brushfire)
        {
            var isBlock = cell.IsUnreachable(brushfire);
            return cell.GetExtraCost(agentId, brushfire) + _GetLayerCost(cell.layerId, isBlock, agentType);
        }
        /// <summary>
        /// Uses the cell's stored unreachable flag and extra value instead of the agent-dependent
        /// queries.
        /// </summary>
        private int _GetCost(ICell cell, int agentType, int agentId)
        {
            var isBlock = cell.unreachable;
            var layerId = cell.layerId;
            return cell.extra + _GetLayerCost(layerId, isBlock, agentType);
        }
        /// <summary>
        /// 获取路障损耗
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="agent"></param>
        /// <returns></returns>
        public int GetCost(ICell cell, int agentType)
        {
            if (agentType < 0)
                return 0;
            var isBlock = cell.unreachable;
            var layerId = cell.layerId;
            return _GetLayerCost(layerId, isBlock, agentType);
        }
        /// <summary>
        /// LayerData keeps two tables per layer and type, and block selects which one answers.
        /// </summary>
        private int _GetLayerCost(int layerId, bool block, int agentType)
        {
            return block ? _layerData.GetBlock(layerId, agentType) : _layerData.GetCost(layerId, agentType);
        }

        /// <summary>
        /// Movement speed for an agent type on a layer, read directly from LayerData.
        /// </summary>
        public float GetLayerSpeed(int layerId, int agentType)
        {
            return _layerData.GetSpeed(layerId, agentType);
        }

        #region grid数据
        /// <summary>
        /// 获取grid对象
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public ICell GetCell(int x2d, int y2d)
        {
            // Wraps first, so the result is the cell at the coordinates taken modulo the grid
            // size.
            Wrap2d(x2d, y2d, out x2d, out y2d);
            return _grid_s[x2d, y2d];
        }
        public ICell GetCell(int index)
        {
            // Reverses IndexOf: with width 176, index 353 gives x 1 and y 2. There is no wrapping,
            // so the index must be below width * height.
            var x2d = index % _width; 
            var y2d = (int)(index * 1.0f / _width); 
            return _grid_s[x2d, y2d];
        }

        /// <summary>
        /// No wrap; x and y must already be in range.
        /// </summary>
        public ICell GetCellWrapped(int x, int y)
        {
            return _grid_s[x, y];
        }

        /// <summary>
        /// 索引号
        /// </summary>
        /// <param name="x2d"></param>
        /// <param name="y2d"></param>
        /// <returns></returns>
        public int IndexOf(int x2d, int y2d)
        {
            // Row-major packing with x varying fastest; the constructor stores this value in each
            // cell.
            return x2d + y2d * _width;
        }
        #endregion

        #region 坐标计算
        /// <summary>
        /// 计算二维最短向量
        /// </summary>
        /// <param name="from2d"></param>
        /// <param name="to2d"></param>
        /// <returns></returns>
        public Vector3 Direction(Vector3 from2d, Vector3 to2d)
        {
            // Both points are wrapped, then any axis difference larger than half the map is
            // replaced by the shorter way round. With width 176, going from x 170 to x 5 gives
            // -165, which becomes +11. The y component is the plain difference.
            Vector3 quickestDir = Wrap2d(to2d) - Wrap2d(from2d);

            if (quickestDir.x > _halfWidth)
                quickestDir.x -= _width; //left
            else if (quickestDir.x < -_halfWidth)
                quickestDir.x = _width + quickestDir.x; //right

            if (quickestDir.z > _halfHeight)
                quickestDir.z -= _height; //down
            else if (quickestDir.z < -_halfHeight)
                quickestDir.z = _height + quickestDir.z; //up

            // A zero vector is nudged to x 0.001, so the result is never the zero vector.
            if (quickestDir.x == 0 && quickestDir.z == 0)
                quickestDir.x = 0.001f;

            return quickestDir;
        }
        public Vector3 DirectionXZ(Vector3 from2d, Vector3 to2d)
        {
            Vector3 quickestDir = Wrap2d(to2d) - Wrap2d(from2d);

            if (quickestDir.x > _halfWidth)
                quickestDir.x -= _width; //left
            else if (quickestDir.x < -_halfWidth)
                quickestDir.x = _width + quickestDir.x; //right

            if (quickestDir.z > _halfHeight)
                quickestDir.z -= _height; //down
            else if (quickestDir.z < -_halfHeight)
                quickestDir.z = _height + quickestDir.z; //up

            if (quickestDir.x == 0 && quickestDir.z == 0)
                quickestDir.x = 0.001f;

            // Drops the height component so the direction lies in the ground plane.
            quickestDir.y = 0;

            return quickestDir;
        }
        /// <summary>
        /// 计算二维距离
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        private int _QuickDistance(PlanetCell start, PlanetCell end)
        {
            // Manhattan distance with each axis taken the short way round, so cells at x 2 and x
            // 170 on a width of 176 are 8 apart, not 168.
            int dx = Mathf.Abs(end.x - start.x);
            int dy = Mathf.Abs(end.y - start.y);

            if (dx > _halfWidth)
                dx = _width - dx;
            if (dy > _halfHeight)
                dy = _height - dy;
            return (dx + dy);
        }
        private int _QuickDistance(int start_x, int start_y, int end_x, int end_y)
        {
            int dx = Mathf.Abs(end_x - start_x);
            int dy = Mathf.Abs(end_y - start_y);

            if (dx > _halfWidth)
                dx = _width - dx;
            if (dy > _halfHeight)
                dy = _height - dy;
            return (dx + dy);
        }
        /// <summary>
        /// Euclidean version of _QuickDistance with the same per-axis fold; the brushfire passes
        /// use the int overload below.
        /// </summary>
        private float _Distance(PlanetCell start, PlanetCell end)
        {
            int dx = Mathf.Abs(end.x - start.x);
            int dy = Mathf.Abs(end.y - start.y);

            if (dx > _halfWidth)
                dx = _width - dx;
            if (dy > _halfHeight)
                dy = _height - dy;
            return Mathf.Sqrt(dx * dx + dy * dy);
        }
        public float _Distance(int start_x, int start_y, int end_x, int end_y)
        {
            int dx = Mathf.Abs(end_x - start_x);
            int dy = Mathf.Abs(end_y - start_y);

            if (dx > _halfWidth)
                dx = _width - dx;
            if (dy > _halfHeight)
                dy = _height - dy;
            return Mathf.Sqrt(dx * dx + dy * dy);
        }
        /// <summary>
        /// 计算二维距离
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public float Distance(Vector3 from2d, Vector3 to2d)
        {
            // The points are not wrapped here; an axis difference d above half the map becomes
            // size - d, so x 2 and x 170 on width 176 give 8.
            Vector3 tmp = from2d - to2d;

            float dx = Mathf.Abs(tmp.x);
            float dy = Mathf.Abs(tmp.z);

            if (dx > _halfWidth)
                dx = _width - dx;
            if (dy > _halfHeight)
                dy = _height - dy;
            return Mathf.Sqrt(dx * dx + dy * dy);
        }
        /// <summary>
        /// Same as Distance without the square root; PointToSegmentSquared_SE builds on it.
        /// </summary>
        public float DistanceSquared(Vector3 from2d, Vector3 to2d)
        {
            Vector3 tmp = from2d - to2d;

            float dx = Mathf.Abs(tmp.x);
            float dy = Mathf.Abs(tmp.z);

            if (dx > _halfWidth)
                dx = _width - dx;
            if (dy > _halfHeight)
                dy = _height - dy;
            return (dx * dx + dy * dy);
        }
        /// <summary>
        /// 矩形点在矩形内判断
        /// </summary>
        /// <param name="topLeft"></param>
        /// <param name="bottomRight"></param>
        /// <param name="pos2d"></param>
        /// <returns></returns>
        public bool ContainsPoint(Vector3 topLeft, Vector3 bottomRight, Vector3 pos2d)
        {
            // The rectangle may straddle a seam. When topLeft.x exceeds bottomRight.x the x range
            // wraps, and a point is inside if it lies past left or before right: for left 170 and
            // right 6, x 2 is inside and x 100 is not. The same test applies to z, with strict
            // inequalities throughout.
            var size = topLeft - bottomRight;
            if (size.x > 0)
            {
                if (size.z > 0)
                    return (pos2d.x > topLeft.x || pos2d.x < bottomRight.x)
                        && (pos2d.z > topLeft.z || pos2d.z < bottomRight.z);
                else
                    return (pos2d.x > topLeft.x || pos2d.x < bottomRight.x)
                        && (pos2d.z > topLeft.z && pos2d.z < bottomRight.z);
            }
            else
            {
                if (size.z > 0)
                    return (pos2d.x > topLeft.x && pos2d.x < bottomRight.x)
                        && (pos2d.z > topLeft.z || pos2d.z < bottomRight.z);
                else
                    return (pos2d.x > topLeft.x && pos2d.x < bottomRight.x)
                        && (pos2d.z > topLeft.z && pos2d.z < bottomRight.z);
            }
        }
        /// <summary>
        /// 矩形点在矩形内判断
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="right"></param>
        /// <param name="bottom"></param>
        /// <returns></returns>
        public bool ContainsPoint(float left, float top, float right, float bottom, float x, float z)
        {
            // Same wrap-aware test as the Vector3 overload, but the edges are inclusive, so a
            // point exactly on left or right counts as inside.
            var sizex = left - right;
            var sizez = top - bottom;
            if (sizex > 0)
            {
                if (sizez > 0)
                    return (x >= left || x <= right)
                        && (z >= top || z <= bottom);
                else
                    return (x >= left || x <= right)
                        && (z >= top && z <= bottom);
            }
            else
            {
                if (sizez > 0)
                    return (x >= left && x <= right)
                        && (z >= top || z <= bottom);
                else
                    return (x >= left && x <= right)
                        && (z >= top && z <= bottom);
            }
        }
        /// <summary>
        /// 计算水平距离
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public float HorizontalDistance(float from2dWrap, float to2dWrap)
        {
            // Both inputs should already be wrapped. A difference above halfWidth is taken the
            // other way round, so 5 and 170 on width 176 are 11 apart.
            float dx = Mathf.Abs(to2dWrap - from2dWrap);
            return (dx > _halfWidth) ? _width - dx : dx;
        }
        /// <summary>
        /// 计算垂直距离
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public float VerticalDistance(float from2dWrap, float to2dWrap)
        {
            // Same as HorizontalDistance on the z axis, folded at halfHeight.
            float dx = Mathf.Abs(to2dWrap - from2dWrap);
            return (dx > _halfHeight) ? _height - dx : dx;
        }
        /// <summary>
        /// 点到射线的距离
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="origin"></param>
        /// <param name="dirN"></param>
        /// <param name="dist"></param>
        /// <returns></returns>
        public float PointToSegment(Vector3 pos, Vector3 origin, Vector3 dirN, float dist)
        {
            // The ray is cut at dist along dirN to form a segment, and the square root is taken of
            // the squared distance to that segment.
            return Mathf.Sqrt(PointToSegmentSquared_SE(pos, origin, origin + dirN * dist));
        }
        /// <summary>
        /// 点到射线的距离
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="origin"></param>
        /// <param name="dirN"></param>
        /// <param name="dist"></param>
        /// <returns></returns>
        public float PointToSegmentSquared(Vector3 pos, Vector3 origin, Vector3 dirN, float dist)
        {
            // Squared form of PointToSegment, which avoids the root.
            return PointToSegmentSquared_SE(pos, origin, origin + dirN * dist);
        }
        /// <summary>
        /// 点到线段的距离
        /// </summary>
        /// <param name="point"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public float PointToSegmentSquared_SE(Vector3 point, Vector3 start, Vector3 end)
        {
            // Return minimum distance between line segment seg and point p
            var l2 = DistanceSquared(start, end); // i.e. |w-v|^2 -  avoid a sqrt

            // When start and end coincide in x and z the segment has no length, so the distance to
            // start is returned and no division by zero occurs.
            if (l2 == 0.0) return DistanceSquared(point, start);   // v == w case

            // t marks where the point projects along the segment, 0 at start and 1 at end. It is
            // built from raw differences on all three axes, divided by l2, which covers x and z
            // only and is folded at the seams.
            var t = ((point.x - start.x) * (end.x - start.x)
                + (point.y - start.y) * (end.y - start.y)
                + (point.z - start.z) * (end.z - start.z))
                / l2;        // Consider the line extending the segment, parameterized as v + t (w - v).

            // Projections before start or past end are clamped to that end point, so t = 1.4 uses
            // end.
            if (t < 0.0) return DistanceSquared(point, start);       // Beyond the 'v' end of the segment

            if (t > 1.0) return DistanceSquared(point, end);  // Beyond the 'w' end of the segment

            return DistanceSquared(point, new Vector3(
                start.x + t * (end.x - start.x),
                start.y + t * (end.y - start.y),
                start.z + t * (end.z - start.z))
                );    // Projection falls on the segment
        }
        /// <summary>
        /// 视线判断
        /// x0,y0起点
        /// x1,y1终点
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="who"></param>
        /// <param name="x0"></param>
        /// <param name="y0"></param>
        /// <param name="x1"></param>
        /// <param name="y1"></param>
        /// <returns></returns>
        public bool LineOfSight(IAgent agent, int x0, int y0, int x1, int y1)
        {
            // Steps from the start toward the end along a Bresenham line in raw coordinates. It
            // tests every cell after the start, including the end, with IsSightBlocked, which
            // wraps them. From (0, 0) to (3, 1) it tests (1, 0), (2, 1) and (3, 1). The line
            // follows the raw coordinates, not the shorter way across a seam.
            int dx = Mathf.Abs(x1 - x0);
            int dy = Mathf.Abs(y1 - y0);
            int sx = -1, sy = -1;

            if (x0 < x1)
                sx = 1;
            if (y0 < y1)
                sy = 1;

            // err tracks how far the line has drifted between x and y steps; both may advance in
            // one iteration, which gives a diagonal step.
            int err = dx - dy;

            while (true)
            {
                // Checked before stepping, so equal start and end points return true without
                // testing any cell.
                if (x0 == x1 && y0 == y1)
                    break;

                int e2 = 2 * err;
                if (e2 > -dy)
                {
                    err -= dy;
                    x0 += sx;
                }
                if (e2 < dx)
                {
                    err += dx;
                    y0 += sy;
                }

                if (IsSightBlocked(agent, x0, y0))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// 获取对于a_Body可见的最近的格子
        /// </summary>
        /// <returns></returns>
        public PlanetCell GetCellByDirect(PlanetCell cell, IAgent agent, int xa, int ya, int depth)
        {
            // Walks from cell in steps of (xa, ya) and returns the first reachable cell. With
            // depth 2 it tests the cell, one step and two steps before returning null. A zero step
            // returns null at once.
            if ((xa == 0 && ya == 0) || depth < 0)
                return null;

            if (IsUnreachable(agent, cell))
                return GetCellByDirect(GetPlanetCell(cell.x + xa, cell.y + ya), agent, xa, ya, depth - 1);
            else
                return cell;
        }
        /// <summary>
        /// 获取指定单位周围能行走的的格子
        /// </summary>
        /// <param name="size"></param>
        /// <param name="pos2d"></param>
        /// <returns></returns>
        public Vector3 GetNearest(Vector3 pos2d, IAgent agent, int space, int expand_cell)
        {
            // The search starts from the cell that holds the position and scans four quadrant
            // squares, with offsets space..expand_cell - 1 in each sign combination. Each
            // reachable cell is priced by Manhattan distance plus cost, and the lowest price wins.
            // Ties keep the first cell found, in +x+y, +x-y, -x+y, -x-y order.
            PlanetCell n0 = GetPlanetCell(pos2d.x, pos2d.z);
            int x = n0.x;
            int y = n0.y;

            float distance = float.MaxValue;
            PlanetCell target = null;
            // Guarantees at least one ring is scanned: with space 2 and expand_cell 1, expand_cell
            // becomes 3.
            if (expand_cell < space)
                expand_cell = space + 1;
            // With space 0 the axis rows and the start cell are scanned by more than one quadrant;
            // the strict comparison keeps the earliest.
            for (int i = space; i < expand_cell; ++i)
            {
                for (int j = space; j < expand_cell; ++j)
                {
                    var cell = GetPlanetCell(x + i, y + j);
                    if (IsUnreachable(agent, cell))
                        continue;
                    int price = _QuickDistance(n0, cell);
                    int cost = GetCost(cell, agent);
                    price += cost;
                    if (price < distance)
                    {
                        distance = price;
                        target = cell;
                    }
                }
            }

            for (int i = space; i < expand_cell; ++i)
            {
                for (int j = space; j < expand_cell; ++j)
                {
                    var cell = GetPlanetCell(x + i, y - j);
                    if (IsUnreachable(agent, cell))
                    {
                        continue;
                    }

                    int price = _QuickDistance(n0, cell);
                    int cost = GetCost(cell, agent);
                    price += cost;
                    if (price < distance)
                    {
                        distance = price;
                        target = cell;
                    }
                }
            }

            for (int i = space; i < expand_cell; ++i)
            {
                for (int j = space; j < expand_cell; ++j)
                {
                    var cell = GetPlanetCell(x - i, y + j);
                    if (IsUnreachable(agent, cell))
                        continue;
                    int price = _QuickDistance(n0, cell);
                    int cost = GetCost(cell, agent);
                    price += cost;
                    if (price < distance)
                    {
                        distance = price;
                        target = cell;
                    }
                }
            }

            for (int i = space; i < expand_cell; ++i)
            {
                for (int j = space; j < expand_cell; ++j)
                {
                    var cell = GetPlanetCell(x - i, y - j);
                    if (IsUnreachable(agent, cell))
                        continue;
                    int price = _QuickDistance(n0, cell);
                    int cost = GetCost(cell, agent);
                    price += cost;
                    if (price < distance)
                    {
                        distance = price;
                        target = cell;
                    }
                }
            }


            // If no reachable cell was found, the start cell is used. Either way, x and z become
            // the cell's integer coordinates and y keeps its value.
            if (target != null)
                n0 = target;
            pos2d.x = n0.x;
            pos2d.z = n0.y;
            return pos2d;
        }
        /// <summary>
        /// 弱绕目标位置
        /// </summary>
        /// <param name="size"></param>
        /// <param name="pos2d_target"></param>
        /// <returns></returns>
        
        public bool WarpPoint(IAgent agent, ref Vector3 pos2d_target)
        {
            // Searches up to MaxBoundWarp cells out, which gives offsets -19..19 around the point.
            return ValidatePoint(agent, ref pos2d_target, MaxBoundWarp);
        }
        /// <summary>
        /// 纠正位置
        /// </summary>
        /// <param name="agent"></param>
        /// <param name="pos2d_target"></param>
        /// <returns></returns>
        
        public bool FixPoint(IAgent agent, ref Vector3 pos2d_target)
        {
            // Searches up to MaxBoundFix cells out, which gives offsets -7..7 around the point.
            return ValidatePoint(agent, ref pos2d_target, MaxBoundFix);
        }

        /// <summary>
        /// Keeps a reachable point as it is; otherwise moves it onto the nearest reachable cell
        /// within expand_cell cells. False when there is none, and the point is left unchanged.
        /// </summary>
        public bool ValidatePoint(IAgent agent, ref Vector3 pos2d_target, int expand_cell)
        {
            if (!IsUnreachable(agent, pos2d_target.x, pos2d_target.z))
                return true;
            // GetNearest returns the original cell when nothing reachable is found, and the second
            // check below catches that case.
            Vector3 nearest = GetNearest(pos2d_target, agent, 0, expand_cell);
            if (IsUnreachable(agent, nearest.x, nearest.z))
                return false;
            // Replaces the point with the cell's integer corner; y keeps its value.
            pos2d_target = nearest;
            return true;
        }
        #endregion

        #region 寻路
        private Path _QuickPath(IAgent who, Vector3 start2d, Vector3 end2d)
        {
            // Passes the end before the start to the searcher, the same order every search call in
            // this region uses. The budget is only FastFailSearchNodes, and a null result sends
            // FindPath on to the full search.
            var path = _search.FindPath(who, end2d, start2d, FastFailSearchNodes);
            if (path != null)
                return path;
            return null;
        }

        private Path _QuickPathCustomized(IAgent who, Vector3 start2d, Vector3 end2d, System.Func<SearchNode, SearchNode, bool> check)
        {
            // Like _QuickPath, but passes check through to the searcher unchanged.
            var path = _search.FindPath(who, end2d, start2d, FastFailSearchNodes, check);
            if (path != null)
                return path;
            return null;
        }

        /// <summary>
        /// 指定起点和终点寻路
        /// </summary>
        public Path FindPath(IAgent who, Vector3 start2d, Vector3 end2d, int expand_nodes)
        {
            // The cheap search runs first. Only when it returns null does the full search run,
            // with expand_nodes as its budget, or the constructor's budget if expand_nodes is 0 or
            // less.
            var path = _QuickPath(who, start2d, end2d);
            if (path == null)
                path = _search.FindPath(who, end2d, start2d, expand_nodes <= 0 ? _max_expand_nodes : expand_nodes);
            return path;
        }
        /// <summary>
        /// 指定起点和终点寻路
        /// </summary>
        public Path FindPath(IAgent who, Vector3 start2d, Vector3 end2d)
        {
            // Same two-stage search, always using the constructor's budget for the second stage.
            return _QuickPath(who, start2d, end2d) ?? _search.FindPath(who, end2d, start2d, _max_expand_nodes);
        }

        /// <summary>
        /// 自定义寻址
        /// </summary>
        public Path FindPathCustomized(IAgent who, Vector3 start2d, Vector3 end2d, int expand_nodes, System.Func<SearchNode, SearchNode, bool> check)
        {
            // The same check is used by both the quick search and the full search.
            var path = _QuickPathCustomized(who, start2d, end2d, check);
            if (path == null)
                path = _search.FindPath(who, end2d, start2d, expand_nodes <= 0 ? _max_expand_nodes : expand_nodes, check);
            return path;
        }
        #endregion

        #region 路障设置（私有）
        /// <summary>
        /// 是否存在路障
        /// </summary>
        /// <param name="id"></param>
        /// <param name="mask"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="size"></param>
        /// <param name="insideCell"></param>
        /// <returns></returns>
        public bool HasBarrier(int agentType, int agentId, int x, int y, int size, int extend)
        {
            // Scans the footprint grown by extend on every side, offsets -extend - r to size - r +
            // extend - 1; size 4 with extend 1 gives -3..2. Cells owned by agentId are skipped,
            // and any other cell that is not empty or is unreachable for the type reports a
            // barrier.
            PlanetCell grid;
            var r = MathUtils.RoundToInt(size * 0.5f);
            var alignMin = -extend - r;
            var alignMax = size - r + extend;
            for (int i = alignMin; i < alignMax; ++i)
            {
                for (int j = alignMin; j < alignMax; ++j)
                {
                    grid = GetPlanetCell(x + i, y + j);
                    // Because of the int.MinValue test, a caller passing int.MinValue as agentId
                    // never skips a cell.
                    if (grid.agentId != int.MinValue && grid.agentId == agentId)
                        continue;
                    if (!grid.isEmpty || IsUnreachable(agentType, agentId, grid))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same square as HasBarrier, but it checks only reachability and ignores whether cells are
        /// empty.
        /// </summary>
        public bool HasBlock(int agentType, int agentId, int x, int y, int size, int extend)
        {
            PlanetCell grid;
            var r = MathUtils.RoundToInt(size * 0.5f);
            var alignMin = -extend - r;
            var alignMax = size - r + extend;
            // Size 0 with extend 0 gives an empty range; widening it by one makes the centre cell
            // the one checked.
            if (alignMin == alignMax)
                alignMax++;
            for (int i = alignMin; i < alignMax; ++i)
            {
                for (int j = alignMin; j < alignMax; ++j)
                {
                    grid = GetPlanetCell(x + i, y + j);
                    if (grid.agentId != int.MinValue && grid.agentId == agentId)
                        continue;
                    if (IsUnreachable(agentType, agentId, grid))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The private write and clear helpers all wrap inline with the Wrap2d rule, then hand the
        /// id to the cell, which applies the change itself.
        /// </summary>
        private void _ClearBlock(int x, int y, int id)
        {
            x = x < 0 ? _width + x % _width : x % _width;
            y = y < 0 ? _height + y % _height : y % _height;
            if (x == _width)
                x = 0;
            if (y == _height)
                y = 0;

            _grid_s[x, y].ClearBlock(id);
        }

        private void _ClearBarrier(int x, int y, int id)
        {
            x = x < 0 ? _width + x % _width : x % _width;
            y = y < 0 ? _height + y % _height : y % _height;
            if (x == _width)
                x = 0;
            if (y == _height)
                y = 0;
            _grid_s[x, y].ClearBarrier(id);
        }

        private void _ClearCrowd(int x, int y, int id)
        {
            x = x < 0 ? _width + x % _width : x % _width;
            y = y < 0 ? _height + y % _height : y % _height;
            if (x == _width)
                x = 0;
            if (y == _height)
                y = 0;
            _grid_s[x, y].ClearCrowd(id);
        }

        /// <summary>
        /// Looks over offsets -6..5 on each axis for unreachable cells and stores, in the centre
        /// cell, the wrapped Euclidean distance to the nearest one; float.MaxValue is stored when
        /// none lies in range.
        /// </summary>
        private void _CalcNBrushfire(int x, int y)
        {
            var distance = float.MaxValue;
            for (int i = -NBrushfireExt; i < NBrushfireExt; i++)
            {
                for (int j = -NBrushfireExt; j < NBrushfireExt; j++)
                {
                    int x1 = x + i;
                    int y1 = y + j;
                    x1 = x1 < 0 ? _width + x1 % _width : x1 % _width;
                    y1 = y1 < 0 ? _height + y1 % _height : y1 % _height;
                    if (x1 == _width)
                        x1 = 0;
                    if (y1 == _height)
                        y1 = 0;
                    var grid = _grid_s[x1, y1];
                    if (grid.unreachable)
                    {
                        // Distance runs from the unwrapped centre to the wrapped neighbour;
                        // _Distance folds differences above half the map, so a centre at -1 and a
                        // neighbour at 175 are 0 apart.
                        var d = _Distance(x, y, x1, y1);
                        if (d < distance)
                            distance = d;
                    }
                }
            }

            // The centre itself is wrapped only for the final write.
            int X = x < 0 ? _width + x % _width : x % _width;
            int Y = y < 0 ? _height + y % _height : y % _height;
            if (X == _width)
                X = 0;
            if (Y == _height)
                Y = 0;
            _grid_s[X, Y].WriteNBrushfireEx(distance);
        }

        /// <summary>
        /// Like _CalcNBrushfire over offsets -4..3, but looks for crowded cells and also stores the
        /// qagentId of the nearest one; float.MaxValue and int.MinValue are written when there is
        /// none.
        /// </summary>
        private void _CalcQBrushfire(int x, int y)
        {
            var distance = float.MaxValue;
            int agentId = int.MinValue;
            for (int i = -QBrushfireExt; i < QBrushfireExt; i++)
            {
                for (int j = -QBrushfireExt; j < QBrushfireExt; j++)
                {
                    int x1 = x + i;
                    int y1 = y + j;
                    x1 = x1 < 0 ? _width + x1 % _width : x1 % _width;
                    y1 = y1 < 0 ? _height + y1 % _height : y1 % _height;
                    if (x1 == _width)
                        x1 = 0;
                    if (y1 == _height)
                        y1 = 0;
                    var grid = _grid_s[x1, y1];
                    if (grid.isCrowded)
                    {
                        var d = _Distance(x, y, x1, y1);
                        // The strict comparison keeps the first cell found at the smallest
                        // distance, in scan order.
                        if (d < distance)
                        {
                            agentId = grid.qagentId;
                            distance = d;
                        }
                    }
                }
            }

            int X = x < 0 ? _width + x % _width : x % _width;
            int Y = y < 0 ? _height + y % _height : y % _height;
            if (X == _width)
                X = 0;
            if (Y == _height)
                Y = 0;
            _grid_s[X, Y].WriteQBrushfireEx(distance, agentId);
        }

        private void _WriteBlock(int x, int y, int id)
        {
            x = x < 0 ? _width + x % _width : x % _width;
            y = y < 0 ? _height + y % _height : y % _height;
            if (x == _width)
                x = 0;
            if (y == _height)
                y = 0;

            _grid_s[x, y].WriteBlock(id);
        }

        private void _WriteBarrier(int x, int y, int id)
        {
            x = x < 0 ? _width + x % _width : x % _width;
            y = y < 0 ? _height + y % _height : y % _height;
            if (x == _width)
                x = 0;
            if (y == _height)
                y = 0;

            _grid_s[x, y].WriteBarrier(id);
        }

        private void _WriteExtension(int x, int y, int id)
        {
            x = x < 0 ? _width + x % _width : x % _width;
            y = y < 0 ? _height + y % _height : y % _height;
            if (x == _width)
                x = 0;
            if (y == _height)
                y = 0;

            _grid_s[x, y].WriteExtension(id);
        }

        private void _WriteCrowd(int x, int y, int id)
        {
            x = x < 0 ? _width + x % _width : x % _width;
            y = y < 0 ? _height + y % _height : y % _height;
            if (x == _width)
                x = 0;
            if (y == _height)
                y = 0;

            _grid_s[x, y].WriteCrowd(id);
        }
        #endregion

        #region 路障设置（公开）
        /// <summary>
        /// 删除障碍
        /// </summary>
        /// <param name="mask"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="size"></param>
        /// <param name="insideCell"></param>
        public void ClearBarrier(int id, int x, int y, int size, int extend)
        {
            if (_isDisposed)
                return;

            // The loop covers offsets -extend - r through size - r + extend - 1, the same square
            // that HasBarrier checks and WriteBarrier writes; here alignMin holds the upper bound
            // and alignMax the lower one.
            var r = MathUtils.RoundToInt(size * 0.5f);
            var alignMin = size - r;
            var alignMax = -extend - r;
            for (int i = alignMax, imax = alignMin + extend; i < imax; ++i)
                for (int j = alignMax, jmax = alignMin + extend; j < jmax; ++j)
                    _ClearBarrier(x + i, y + j, id);
        }

        /// <summary>
        /// 删除堵塞
        /// </summary>
        /// <param name="mask"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="size"></param>
        /// <param name="insideCell"></param>
        public void ClearBlock(int id, int x, int y, int size, int extend)
        {
            if (_isDisposed)
                return;

            // Clears the same square as ClearBarrier.
            var r = MathUtils.RoundToInt(size * 0.5f);
            var alignMin = size - r;
            var alignMax = -extend - r;
            for (int i = alignMax, imax = alignMin + extend; i < imax; ++i)
                for (int j = alignMax, jmax = alignMin + extend; j < jmax; ++j)
                    _ClearBlock(x + i, y + j, id);
            // After clearing, nearest-obstacle distances are recomputed over the footprint widened
            // by NBrushfireExt. Size 4 gives offsets -8..7, a 16-by-16 square, and each of those
            // cells scans its own 12-by-12 neighbourhood.
            for (int i = -r - NBrushfireExt, imax = alignMin + NBrushfireExt; i < imax; ++i)
                for (int j = -r - NBrushfireExt, jmax = alignMin + NBrushfireExt; j < jmax; ++j)
                    _CalcNBrushfire(x + i, y + j);
        }

        /// <summary>
        /// 清除单位防重叠
        /// </summary>
        /// <param name="id"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="size"></param>
        public void ClearCrowd(int id, int x, int y, int size)
        {
            if (_isDisposed)
                return;

            // The crowd footprint is CrowdExt times the size: size 2 becomes 4, r becomes 2, and
            // the offsets are -2..1.
            size *= CrowdExt;
            var r = MathUtils.RoundToInt(size * 0.5f);
            var alignMin = -r;
            var alignMax = size - r;
            for (int i = alignMin; i < alignMax; ++i)
                for (int j = alignMin; j < alignMax; ++j)
                    _ClearCrowd(x + i, y + j, id);
        }

        /// <summary>
        /// 写单位防重叠
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="size"></param>
        public void WriteCrowd(int localId, int x, int y, int size)
        {
            if (_isDisposed)
                return;

            // Uses the same square as ClearCrowd, so a later clear with the same id, position and
            // size removes every mark written here.
            size *= CrowdExt;
            var r = MathUtils.RoundToInt(size * 0.5f);
            var alignMin = -r;
            var alignMax = size - r;
            for (int i = alignMin; i < alignMax; ++i)
                for (int j = alignMin; j < alignMax; ++j)
                    _WriteCrowd(x + i, y + j, localId);
        }

        
        /// <summary>
        /// 写路障
        /// </summary>
        /// <param name="id"></param>
        ///<param name="x"></param>
        ///<param name="y"></param>
        ///<param name="size"></param>
        ///<param name="insideCell"></param>
        public void WriteBarrier(int id, int x, int y, int size, int extend)
        {
            if (_isDisposed)
                return;

            // Writes a square of offsets -extend - r through size - r + extend - 1. The outer
            // ring, extend cells thick, gets extension marks, and the inner size-by-size core gets
            // barrier marks. Size 4 with extend 1 marks -3 and 2 on each axis as extension and
            // -2..1 as barrier. With extend 0 every cell gets a barrier mark.
            var r = MathUtils.RoundToInt(size * 0.5f);
            var alignMin = size - r;
            var alignMax = - extend - r;
            var maxNum = alignMin + extend;
            for (int i = alignMax; i < maxNum; ++i)
            {
                for (int j = alignMax; j < maxNum; ++j)
                {
                    // A cell belongs to the ring when it lies fewer than extend cells from any
                    // side of the square.
                    if ((i - alignMax) < extend || (j - alignMax) < extend || (maxNum - i - 1) < extend || (maxNum - j - 1) < extend)
                        _WriteExtension(x + i, y + j, id);
                    else
                        _WriteBarrier(x + i, y + j, id);
                }
            }

            // Every cell within NBrushfireExt of the footprint then receives its wrapped distance
            // to the centre (x, y); WriteNBrushfire decides what the cell keeps from it.
            for (int i = -r - NBrushfireExt, imax = alignMin + NBrushfireExt; i < imax; ++i)
            {
                for (int j = -r - NBrushfireExt, jmax = alignMin + NBrushfireExt; j < jmax; ++j)
                {
                    int x1 = x + i;
                    int y1 = y + j;
                    x1 = x1 < 0 ? _width + x1 % _width : x1 % _width;
                    y1 = y1 < 0 ? _height + y1 % _height : y1 % _height;
                    if (x1 == _width)
                        x1 = 0;
                    if (y1 == _height)
                        y1 = 0;
                    var grid = _grid_s[x1, y1];
                    grid.WriteNBrushfire(_Distance(x, y, x1, y1));
                }
            }
        }
        /// <summary>
        /// 写堵塞
        /// </summary>
        /// <param name="id"></param>
        ///<param name="x"></param>
        ///<param name="y"></param>
        ///<param name="size"></param>
        ///<param name="insideCell"></param>
        public void WriteBlock(int id, int x, int y, int size, int extend)
        {
            if (_isDisposed)
                return;

            // Same layout as WriteBarrier, with block marks in the core instead of barrier marks,
            // followed by the same brushfire pass.
            var r = MathUtils.RoundToInt(size * 0.5f);
            var alignMin = size - r;
            var alignMax = -extend - r;
            var maxNum = alignMin + extend;
            for (int i = alignMax; i < maxNum; ++i)
            {
                for (int j = alignMax; j < maxNum; ++j)
                {
                    if ((i - alignMax) < extend || (j - alignMax) < extend || (maxNum - i - 1) < extend || (maxNum - j - 1) < extend)
                        _WriteExtension(x + i, y + j, id);
                    else
                        _WriteBlock(x + i, y + j, id);
                }
            }

            for (int i = -r - NBrushfireExt, imax = alignMin + NBrushfireExt; i < imax; ++i)
            {
                for (int j = -r - NBrushfireExt, jmax = alignMin + NBrushfireExt; j < jmax; ++j)
                {
                    int x1 = x + i;
                    int y1 = y + j;
                    x1 = x1 < 0 ? _width + x1 % _width : x1 % _width;
                    y1 = y1 < 0 ? _height + y1 % _height : y1 % _height;
                    if (x1 == _width)
                        x1 = 0;
                    if (y1 == _height)
                        y1 = 0;
                    var grid = _grid_s[x1, y1];
                    grid.WriteNBrushfire(_Distance(x, y, x1, y1));
                }
            }
        }
        
        /// <summary>
        /// 写入可达性破坏引火数据
        /// </summary>
        public void WriteReach()
        {
            // Marks every cell for agent types 0 to 4: -1 where the type's layer cost reaches
            // 300000, 0 elsewhere. This is a full pass of 5 * width * height checks, 154880 on a
            // 176-by-176 grid.
            for (int i = 0; i < 5; ++i)
            {
                for (int j = 0; j < _width; j++)
                {
                    for (int k = 0; k < _height; k++)
                    {
                        bool isBlock = IsUnreachable(i, _grid_s[j, k]);
                        _grid_s[j, k].WriteReachFire(i, isBlock ? -1 : 0);
                    }
                }
            }
        }

        /// <summary>
        /// Flood fill that takes packed indices from the front of _grid_point, stamps id on each
        /// for this agent, and queues wrapped neighbours from Constants.sides_x and sides_y. It
        /// does nothing when the queue starts empty, so the start cells must be queued first.
        /// </summary>
        private void _WriteReach(int agent, int id)
        {
            for (; _grid_point.Count > 0;)
            {
                // The packed value is read back as j*height + k, with j the first array index,
                // matching how neighbours are pushed. This differs from the IndexOf layout, which
                // puts x first.
                int j = _grid_point[0] / _height;
                int k = _grid_point[0] % _height;

                _grid_s[j, k].WriteReachFire(agent, id);
                _grid_point.RemoveAt(0);
                // Neighbour offsets come in matching pairs from the two arrays in Constants.
                for (int l = 0, m = Constants.sides_x.Length; l < m; l++)
                {
                    int i = j + Constants.sides_x[l];
                    int t = k + Constants.sides_y[l];

                    // Any negative index becomes the last row or column, and any index past the
                    // end becomes 0, which wraps single steps across the seam.
                    if (i < 0)
                        i = _width - 1;
                    if (t < 0)
                        t = _height - 1;

                    if (i > _width - 1)
                        i = 0;
                    if (t > _height - 1)
                        t = 0;

                    if (_grid_point.IndexOf(i * _height + t) > 0)
                        continue;
                    // Only cells whose entry for this agent is 0, as WriteReach writes for
                    // passable cells, are queued; cells marked -1 or with no entry stop the fill.
                    if (_grid_s[i, t].reachfire.ContainsKey(agent) && _grid_s[i, t].reachfire[agent] == 0)
                        _grid_point.Add(i * _height + t);
                }
            }
        }
        #endregion

        #region common
        public override string ToString()
        {
            // Identifies the grid by the current scene and session from GameStory rather than by
            // its own sizes.
            return string.Format("{0}:{1}", GameStory.GetScene(), GameStory.GetSession());
        }
        #endregion

        #region FSM API
        public void OnMemorySuppress(EMemoryDrainType type)
        {
            // Every memory-drain type clears the searcher; the grid arrays are left untouched.
            _search.Clear();
        }
        #endregion
    }
}
