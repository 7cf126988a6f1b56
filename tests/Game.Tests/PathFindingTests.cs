using System.Collections.Generic;
using ME.AI.PF;
using ME.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PathFindingTests
    {
        private const string Layers =
            "<pf><agents><agent name=\"walker\"/></agents>" +
            "<set name=\"planet\"><layer aura=\"0\"><agent id=\"0\" cost=\"0\" block=\"max\" speed=\"1\"/></layer></set></pf>";

        // The soldier's side of a search: wrapping and reachability come from the grid.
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
            var set = new LayerDataSet(Layers);
            Assert.Equal("walker", set.GetAgentName(0));
            return new PlanetGrid(SearcherFactory.AStar, 32, 32, set.GetLayerData("planet"));
        }

        [Fact]
        public void FindsTheWayRoundABlockedWall()
        {
            var grid = NewGrid();
            var blocked = new HashSet<(int, int)>();
            for (var y = 5; y <= 15; ++y)
            {
                grid.GetPlanetCell(10, y).WriteBlock(99);
                blocked.Add((10, y));
            }

            var path = grid.FindPath(new Walker(grid), new Vector3(5, 0, 10), new Vector3(15, 0, 10));

            Assert.False(path.isNull);
            var cells = new List<JumpLocation>();
            path.ForEach((i, loc) => cells.Add(loc));
            Assert.Equal((15, 10), (cells[0].x, cells[0].y));
            Assert.Equal((5, 10), (cells[cells.Count - 1].x, cells[cells.Count - 1].y));
            Assert.DoesNotContain(cells, c => blocked.Contains((c.x, c.y)));
            Assert.Contains(cells, c => c.x == 10 && (c.y < 5 || c.y > 15));
        }

        [Fact]
        public void ReportsNoPathWhenBoxedIn()
        {
            var grid = NewGrid();
            for (var x = 39; x <= 41; ++x)
                for (var y = 39; y <= 41; ++y)
                    if (x != 40 || y != 40) grid.GetPlanetCell(x, y).WriteBlock(99);

            var path = grid.FindPath(new Walker(grid), new Vector3(40, 0, 40), new Vector3(60, 0, 40));

            Assert.True(path.isNull);
        }
    }
}
