using System.Collections.Generic;
using ME.AI.PF;
using ME.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // A* through the game's own PlanetGrid, built as PlanetScene builds it, on the smallest map
    // (32x32 tiles, 128x128 cells). Blocks are written as buildings write them.
    public class PathFindingTests
    {
        private const string Layers =
            "<pf><agents><agent name=\"walker\"/></agents>" +
            "<set name=\"planet\"><layer aura=\"0\"><agent id=\"0\" cost=\"0\" block=\"max\" speed=\"1\"/></layer></set></pf>";

        // The walker asks the grid, as PlanetSoldier does.
        private class Walker : IAgent
        {
            private readonly PlanetGrid _grid;
            public Walker(PlanetGrid grid) { _grid = grid; }
            public bool Wrap2d(int x, int y, out int ox, out int oy) { return _grid.Wrap2d(x, y, out ox, out oy); }
            public bool LineOfSight(int x0, int y0, int x1, int y1) { return _grid.LineOfSight(this, x0, y0, x1, y1); }
            public bool IsUnreachable(ICell cell) { return _grid.IsUnreachable(this, cell); }
            public bool IsUnreachable(int x, int y) { return _grid.IsUnreachable(this, x, y); }
            public int localId { get { return 1; } }
            public float brushfire { get { return 0f; } }
            public int agentType { get { return 0; } }
        }

        private static PlanetGrid NewGrid()
        {
            // as GameInstance does at start-up
            SearchNodePool.Allocate(65536);
            PlanetCellPool.Allocate(65536);
            PlanetTilePool.Allocate(4096);
            var layerData = new LayerDataSet(Layers).GetLayerData("planet");
            return new PlanetGrid(SearcherFactory.AStar, 1, 1, layerData);
        }

        [Fact]
        public void FindsTheWayRoundABlock()
        {
            var grid = NewGrid();
            grid.WriteBlock(2, 8, 8, 12, 0); // cells 2..13 on both axes
            var walker = new Walker(grid);

            var path = grid.FindPath(walker, new Vector3(15, 0, 8), new Vector3(1, 0, 8));

            Assert.False(path.isNull);
            var cells = new List<JumpLocation>();
            path.ForEach((i, loc) => cells.Add(loc));
            // listed from the target back to the walker, the order PathTraveler walks it in
            Assert.Equal((1, 8), (cells[0].x, cells[0].y));
            Assert.Equal((15, 8), (cells[cells.Count - 1].x, cells[cells.Count - 1].y));
            Assert.DoesNotContain(cells, c => walker.IsUnreachable(c.x, c.y));
            Assert.Contains(cells, c => c.x == 8 && (c.y < 2 || c.y > 13));
        }

        [Fact]
        public void ReportsNoPathWhenBoxedIn()
        {
            var grid = NewGrid();
            grid.WriteBlock(2, 5, 9, 3, 0); // cells 3..5 x 7..9
            grid.ClearBlock(2, 5, 9, 1, 0); // frees (4, 8) inside
            var walker = new Walker(grid);

            var path = grid.FindPath(walker, new Vector3(4, 0, 8), new Vector3(12, 0, 8));

            Assert.False(walker.IsUnreachable(4, 8));
            Assert.True(path.isNull);
        }
    }
}
