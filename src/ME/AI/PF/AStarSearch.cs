/*
 * Finds a grid path for an agent with A*, on a scene whose edges may wrap around. All search
 * storage is static and shared by every instance: a node pool reset for each search, two arrays
 * indexed by cell index holding the best node seen and the expanded node, and one open list. A
 * version number bumped for each search marks which array entries belong to the current search, so
 * the arrays are never cleared. Results come from a shared PathPool: a built path on success, the
 * pool's fault path when an end cell is unreachable or the open list runs dry, and null when the
 * expansion budget is exceeded or the open list rejects a node.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ME.AI.PF
{
    public class AStarSearch : ISearcher
    {
        /// <summary>
        /// Incremented at the start of each search; array entries with an older version count as
        /// absent.
        /// </summary>
        private static int _version;

        private IScene _scene;

        public AStarSearch(IScene scene)
        {
            _scene = scene;
        }

        // memory blocks for reuse
        private static PathPool _pathPool = new PathPool(60);
        /// <summary>
        /// Indexed by cell index, so every cell index must stay below SearchNodeCacheSize (65536).
        /// </summary>
        private static SearchNode[] _cachedNodes = new SearchNode[Constants.SearchNodeCacheSize];

        /// <summary>
        /// Nodes already expanded in the current search, by cell index.
        /// </summary>
        private static SearchNode[] _closedNodes = new SearchNode[Constants.SearchNodeCacheSize];

        /// <summary>
        /// Shared by every instance; FindPath clears it at the start of each search.
        /// </summary>
        private static PriorityQueue _open = new PriorityQueue();

        public void Clear()
        {
            _pathPool.Clear();
        }

        /// <summary>
        /// Manhattan distance on a wrapping grid, where each axis takes the shorter way round.
        /// Example with width 100 and halfWidth 50: x values 5 and 95 give dx 90, which exceeds 50,
        /// so dx becomes 10.
        /// </summary>
        private int CalcNodeHeuristic(SearchNode start, SearchNode end)
        {
            int dx = end.x - start.x;
            int dy = end.y - start.y;

            if (dx < 0)
            {
                dx = -dx;
            }

            if (dy < 0)
            {
                dy = -dy;
            }

            if (dx > _scene.halfWidth)
            {
                dx = _scene.width - dx;
            }

            if (dy > _scene.halfHeight)
            {
                dy = _scene.height - dy;
            }

            return dx + dy;
        }

        /// <summary>
        /// Default goal test: a node is the end when it is on the same cell index.
        /// </summary>
        private static bool _DefaultEndCheckFunc(SearchNode node, SearchNode end)
        {
            return node.index == end.index;
        }

        public Path FindPath(IAgent agent, Vector3 endVec, Vector3 startVec, int maxExpand)
        {
            return this.FindPath(agent, endVec, startVec, maxExpand, _DefaultEndCheckFunc);
        }

        /**
         * 
         * Find a path from one location to another location.
         * If startVec is the same as
         * the endVec, a path will still be found.
         */
        public Path FindPath(IAgent agent, Vector3 endVec, Vector3 startVec, int maxExpand,
            System.Func<SearchNode, SearchNode, bool> endCheckFunc)
        {
            // Both points are wrapped into the scene first; their x and z, truncated to int,
            // become the cell x and y.
            startVec = _scene.Wrap2d(startVec);
            endVec = _scene.Wrap2d(endVec);

            var expanded = 0;
            var startX = (int) startVec.x;
            var startY = (int) startVec.z;
            var endX = (int) endVec.x;
            var endY = (int) endVec.z;

            var localId = agent.localId;
            var agentType = agent.agentType;
            var aura = agent.brushfire;

            // A new version and a pool reset set aside every node of the previous search without
            // touching the arrays.
            _version++;
            SearchNodePool.Clear();

            // prepare the location grid for this search pass
            _open.Clear();

            var startCell = _scene.GetCell(startX, startY);
            var endCell = _scene.GetCell(endX, endY);

            SearchNode start = SearchNodePool.CreateSearchNode(startX, startY, startCell.index, _version);
            SearchNode end = SearchNodePool.CreateSearchNode(endX, endY, endCell.index, _version);

            // If the start or end cell is unreachable, the shared fault path is returned without
            // searching.
            if (agent.IsUnreachable(startCell) || agent.IsUnreachable(endCell))
            {
                return _pathPool.CacheFaultPath(agent, endX, endY, startX, startY);
            }

            _cachedNodes[start.index] = start;
            // The start has g 0 from the pool reset, so its f is the heuristic alone.
            start.f = CalcNodeHeuristic(start, end);
            _open.Enqueue(start);

            while (!_open.IsEmpty())
            {
                SearchNode current = _open.Dequeue();

                // The goal test runs on dequeue, so the node returned has the lowest f in the open
                // list at that moment.
                if (endCheckFunc(current, end))
                {
                    return _pathPool.CacheNewPath(agent, current, endVec, startVec, expanded);
                }

                _closedNodes[current.index] = current;

                // Eight neighbours: indices 0-3 of the side tables are diagonal moves and 4-7
                // straight ones.
                for (var i = 0; i < 8; i++)
                {
                    // calc the next possible move
                    var x = current.x + Constants.sides_x[i];
                    var y = current.y + Constants.sides_y[i];
                    var jump = false;

                    // region out of bounds?
                    if (!agent.Wrap2d(x, y, out x, out y))
                    {
                        continue;
                    }

                    // If the agent's Wrap2d carried the coordinate across an edge, dx or dy is
                    // larger than 1 in size and the step is marked as a jump.
                    var dx = x - current.x;
                    var dy = y - current.y;

                    if (dx > 1 || dx < -1 || dy > 1 || dy < -1)
                    {
                        jump = true;
                    }

                    var nextCell = _scene.GetCellWrapped(x, y);
                    var index = nextCell.index;
                    // A closed entry counts only if it has this cell's index and the current
                    // version; anything else is left over from an earlier search.
                    var closedNode = _closedNodes[index];

                    // already expanded
                    if (closedNode != null && closedNode.index == index && closedNode.version == _version)
                    {
                        continue;
                    }

                    var nextCost = _scene._GetCostEx(nextCell, localId, agentType, aura);

                    // A cost at or above MaxPassCost makes the cell impassable for this agent.
                    if (nextCost >= Constants.MaxPassCost)
                    {
                        continue;
                    }

                    // Diagonal steps (i below 4) cost SQRT2 and straight ones 1, on top of the
                    // cell's own cost.
                    float sqrt = i >= 4 ? 1.0f : Constants.SQRT2;

                    float g = current.g + sqrt + nextCost;

                    SearchNode cacheNode = _cachedNodes[index];

                    // No node of the current search exists for this cell yet, so a new one is made
                    // and opened.
                    if (cacheNode == null || cacheNode.version != _version || cacheNode.index != index)
                    {
                        if (cacheNode != null && !cacheNode._free && cacheNode.version == _version &&
                            cacheNode.index == index)
                        {
                            Debug.LogWarningFormat("dead loop state: used node overwrite!");
                            return _pathPool.CacheNullPath(agent, endX, endY, startX, startY);
                        }

                        // Only newly opened nodes count against maxExpand; going past it ends the
                        // search with a null path.
                        if ((++expanded) > maxExpand)
                        {
                            return _pathPool.CacheNullPath(agent, endX, endY, startX, startY);
                        }

                        cacheNode = SearchNodePool.CreateSearchNode(x, y, index, _version);

                        _cachedNodes[index] = cacheNode;

                        cacheNode.jump = jump;
                        cacheNode.parent = current;
                        cacheNode.g = g;
                        cacheNode.f = cacheNode.g + CalcNodeHeuristic(cacheNode, end);

                        if (!_open.Enqueue(cacheNode))
                        {
                            Debug.LogWarningFormat("dead loop size: {0} SCENE: {1} AGENT: {2} END: {3} START: {4}",
                                _open.size, _scene, agent, endVec, startVec);
                            return _pathPool.CacheNullPath(agent, endX, endY, startX, startY);
                        }
                    }
                    else if (g < cacheNode.g)
                    {
                        // we've found a new best path so update this node to be included in that path
                        var costDelta = cacheNode.f;
                        cacheNode.jump = jump;
                        cacheNode.parent = current;
                        cacheNode.g = g;
                        cacheNode.f = cacheNode.g + CalcNodeHeuristic(cacheNode, end);

                        // Moves the node to its place for the new f by unlinking it and enqueueing
                        // it again; this fails if the node is not queued.
                        if (!_open.Reprioritize(cacheNode, cacheNode.f - costDelta))
                        {
                            Debug.LogWarningFormat("dead loop size: {0} SCENE: {1} AGENT: {2} END: {3} START: {4}",
                                _open.size, _scene, agent, endVec, startVec);
                            return _pathPool.CacheNullPath(agent, endX, endY, startX, startY);
                        }
                    }
                }
            }

            // The open list ran out without meeting the goal test, so the search returns the fault
            // path.
            return _pathPool.CacheFaultPath(agent, endX, endY, startX, startY);
        }
    }
}
