/*
 * Tests LoopRoot as a spatial index over a 100 by 100 area whose edges wrap round. Sphere queries
 * near one edge find things lying just over the opposite edge, while a nodeType layer argument and
 * a filter predicate each narrow what comes back.
 */
using System.Collections.Generic;
using ME.AI.QT;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LoopRootTests
    {
        /// <summary>
        /// The smallest IObject: a 0.5-radius sphere box at height 0, with a nodeType that the
        /// layer argument of FindInSphere selects on.
        /// </summary>
        private class Thing : IObject
        {
            public Thing(float x, float z, int type = 1)
            {
                nodeType = type;
                aabb = AABB.FromSphere(new Vector3(x, 0, z), 0.5f);
            }

            public int nodeType { get; }
            public AABB aabb { get; }
        }

        [Fact]
        public void SphereQueryFindsObjectsAcrossTheWrappedEdge()
        {
            var root = new LoopRoot<Thing>();
            root.Initialize(Vector3.zero, new Vector3(100, 0, 100), 10);
            var east = new Thing(98, 50);
            var corner = new Thing(99, 99);
            var middle = new Thing(50, 50);
            root.Insert(east);
            root.Insert(corner);
            root.Insert(middle);

            var results = new List<Thing>();
            // From x 1 the wrapped gap to east at x 98 is 1 + 2 = 3, within the radius, while
            // middle at x 50 lies far off.
            root.FindInSphere(AABB.FromSphere(new Vector3(1, 0, 50), 3), results);
            Assert.Equal(new[] {east}, results);

            results.Clear();
            // Corner at (99, 99) is 2 cells back on each axis from (1, 1), about 2.8 apart, so
            // only it is found.
            root.FindInSphere(AABB.FromSphere(new Vector3(1, 0, 1), 3), results);
            Assert.Equal(new[] {corner}, results);
        }

        [Fact]
        public void LayerAndFilterNarrowTheQuery()
        {
            var root = new LoopRoot<Thing>();
            root.Initialize(Vector3.zero, new Vector3(100, 0, 100), 10);
            var soldier = new Thing(10, 10, 1);
            var shot = new Thing(11, 10, 2);
            root.Insert(soldier);
            root.Insert(shot);

            var results = new List<Thing>();
            // With 2 as the layer, only the thing whose nodeType is 2 comes back.
            root.FindInSphere(AABB.FromSphere(new Vector3(10, 0, 10), 3), results, 2);
            Assert.Equal(new[] {shot}, results);

            results.Clear();
            // With 0 as the layer both things pass the layer check, so here the predicate alone
            // drops the shot.
            root.FindInSphere(AABB.FromSphere(new Vector3(10, 0, 10), 3), results, 0, t => t != shot);
            Assert.Equal(new[] {soldier}, results);
        }
    }
}
