/*
 * Recycles Path objects for searches. CacheNewPath takes one from the free list, or makes a new
 * one if the list is empty; Release puts it back while the list is below its starting size. A
 * single fault path is shared by all failed searches and never enters the free list, and
 * CacheNullPath hands out null. _traced counts paths handed out by CacheNewPath minus releases.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ME.AI.PF
{
    public class PathPool
    {
        private int _poolSize;
        /// <summary>
        /// Never initialized, so it has no locations and its expanded count stays 0.
        /// </summary>
        private Path _fault;

        private LinkedList<Path> _pool = new LinkedList<Path>();

        private int _traced;

        public PathPool(int poolSize)
        {
            _fault = new Path(this);

            _poolSize = poolSize;
            for (int i = 0; i < poolSize; ++i)
            {
                _pool.AddLast(new Path(this));
            }
        }

        public void Clear()
        {
        }

        public void Release(Path free_path)
        {
            // The shared fault path is never pooled, and a path released to a full pool is
            // dropped.
            if (free_path != _fault &&
                _pool.Count < _poolSize)
            {
                _pool.AddLast(free_path);
            }

            _traced--;
        }

        public Path CacheNewPath(IAgent agent, SearchNode currentNode, Vector3 start, Vector3 end, int expanded)
        {
            Path path;

            var pathNode = _pool.First;

            _traced++;

            if (pathNode != null)
            {
                path = pathNode.Value;
                _pool.RemoveFirst();
            }
            else
            {
                // With the pool empty, the live count is logged and a new Path owned by this pool
                // is made.
                Debug.LogFormat("no pooled path, _traced: {0}", _traced);
                path = new Path(this);
            }

            // Built in plain mode, so every node of the search is kept.
            path.Initialize(agent, currentNode, start, end, false, expanded);
            return path;
        }

        public Path CacheFaultPath(IAgent agent, int x0, int y0, int x1, int y1)
        {
            return _fault;
        }

        public Path CacheNullPath(IAgent agent, int x0, int y0, int x1, int y1)
        {
            return null;
        }

        public bool Find(IAgent agent, int x0, int y0, int x1, int y1, ref Path path)
        {
            return false;
        }
    }
}
