using System.Collections.Generic;
using ME.AI.PF;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // PlanetGrid does not build yet (it waits on GameStory), so the search runs on a small
    // wrapping grid that gives A* what it takes: IScene, ICell, IAgent and the LayerDataSet costs.
    public class PathFindingTests
    {
        private const string Layers =
            "<pf><agents><agent name=\"walker\"/></agents>" +
            "<set name=\"planet\"><layer aura=\"0\"><agent id=\"0\" cost=\"0\" block=\"max\" speed=\"1\"/></layer></set></pf>";

        private const int Size = 16;

        private class Cell : ICell
        {
            public bool blocked;
            public Cell(int x, int y) { this.x = x; this.y = y; }
            public int x { get; }
            public int y { get; }
            public int index { get { return x + y * Size; } }
            public int extra { get { return 0; } }
            public int agentId { get { return 0; } }
            public int layerId { get { return 0; } }
            public float brushfire { get { return 0f; } }
            public Dictionary<int, int> reachfire { get { return null; } }
            public bool unreachable { get { return blocked; } }
            public int GetExtraCost(int agentId, float brushfire) { return 0; }
            public bool IsUnreachable(IAgent agent) { return blocked; }
            public bool IsUnreachable(float brushfire) { return blocked; }
        }

        private class Grid : IScene, IAgent
        {
            private readonly LayerData _layers;
            private readonly Cell[] _cells = new Cell[Size * Size];

            public Grid(LayerData layers)
            {
                _layers = layers;
                for (var i = 0; i < _cells.Length; ++i) _cells[i] = new Cell(i % Size, i / Size);
            }

            public void Block(int x, int y) { _cells[x + y * Size].blocked = true; }

            public int halfWidth { get { return Size / 2; } }
            public int halfHeight { get { return Size / 2; } }
            public int width { get { return Size; } }
            public int height { get { return Size; } }
            public int GetCost(ICell cell, IAgent agent) { return _GetCostEx(cell, agent.localId, agent.agentType, agent.brushfire); }
            public int _GetCostEx(ICell cell, int agentId, int agentType, float brushfire)
            {
                return cell.IsUnreachable(brushfire) ? _layers.GetBlock(cell.layerId, agentType) : _layers.GetCost(cell.layerId, agentType);
            }
            public ICell GetCell(int index) { return _cells[index]; }
            public ICell GetCell(int x, int y) { Wrap2d(x, y, out x, out y); return _cells[x + y * Size]; }
            public ICell GetCellWrapped(int x, int y) { return _cells[x + y * Size]; }
            public bool IsUnreachable(IAgent agent, int x, int y) { return GetCell(x, y).unreachable; }
            public bool Wrap2d(int x, int y, out int ox, out int oy) { ox = (x % Size + Size) % Size; oy = (y % Size + Size) % Size; return true; }
            public Vector3 Wrap2d(Vector3 p) { return new Vector3((p.x % Size + Size) % Size, p.y, (p.z % Size + Size) % Size); }
            public bool LineOfSight(IAgent agent, int x0, int y0, int x1, int y1) { return true; }

            public bool LineOfSight(int x0, int y0, int x1, int y1) { return true; }
            public bool IsUnreachable(ICell cell) { return cell.unreachable; }
            public bool IsUnreachable(int x, int y) { return GetCell(x, y).unreachable; }
            public int localId { get { return 1; } }
            public float brushfire { get { return 0f; } }
            public int agentType { get { return 0; } }
        }

        private static Grid NewGrid()
        {
            SearchNodePool.Allocate(Size * Size); // as GameInstance does at start-up
            var set = new LayerDataSet(Layers);
            Assert.Equal("walker", set.GetAgentName(0));
            return new Grid(set.GetLayerData("planet"));
        }

        [Fact]
        public void FindsTheWayRoundABlockedWall()
        {
            var grid = NewGrid();
            for (var y = 0; y < Size; ++y) grid.Block(0, y); // no way round the horizontal wrap
            for (var y = 2; y <= 13; ++y) grid.Block(8, y);
            var search = SearcherFactory.Create(grid, SearcherFactory.AStar);

            var path = search.FindPath(grid, new Vector3(12, 0, 8), new Vector3(4, 0, 8), 1000);

            Assert.False(path.isNull);
            var cells = new List<JumpLocation>();
            path.ForEach((i, loc) => cells.Add(loc));
            Assert.Equal((12, 8), (cells[0].x, cells[0].y));
            Assert.Equal((4, 8), (cells[cells.Count - 1].x, cells[cells.Count - 1].y));
            Assert.DoesNotContain(cells, c => grid.IsUnreachable(c.x, c.y));
            Assert.Contains(cells, c => c.x == 8 && (c.y < 2 || c.y > 13));
        }

        [Fact]
        public void ReportsNoPathWhenBoxedIn()
        {
            var grid = NewGrid();
            for (var x = 3; x <= 5; ++x)
                for (var y = 7; y <= 9; ++y)
                    if (x != 4 || y != 8) grid.Block(x, y);
            var search = SearcherFactory.Create(grid, SearcherFactory.AStar);

            var path = search.FindPath(grid, new Vector3(12, 0, 8), new Vector3(4, 0, 8), 1000);

            Assert.True(path.isNull);
        }
    }
}
