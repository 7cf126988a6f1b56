/*
 * A node for A* search and the static pool that hands nodes out. Each node carries its cell, its
 * costs, a parent link, a jump flag and the queue links used by PriorityQueue, and its version
 * ties it to one search. SearchNodePool reuses nodes through an index that Clear resets to zero,
 * so every node handed out in one search can be reset and handed out again in the next.
 */
using System;

namespace ME.AI.PF
{
    public class SearchNode
    {
        public int version = 0;

        public int x = 0;
        public int y = 0;
        public int index = 0;
        /// <summary>
        /// g is the cost from the search start; f is g plus the heuristic and is the queue's sort
        /// key.
        /// </summary>
        public float g = 0;
        public float f = 0;
        public SearchNode parent { get; set; }

        public bool jump = false;

        public SearchNode _prev = null;
        public SearchNode _next = null;
        /// <summary>
        /// True while the node is outside the open list. The parameterless constructor leaves it
        /// false, so a node made that way must go through Reset before it can be queued.
        /// </summary>
        public bool _free = false;

        public SearchNode()
        {
        }

        public SearchNode(int x, int y, int index, int version)
        {
            this.x = x;
            this.y = y;
            this.index = index;
            _free = true;
            this.version = version;
        }

        /// <summary>
        /// Clears every search field so a reused node carries nothing from its last use, and
        /// returns the node itself.
        /// </summary>
        public SearchNode Reset(int x, int y, int index, int version)
        {
            this.x = x;
            this.y = y;
            this.index = index;
            this.f = this.g = 0;
            this.jump = false;
            this.parent = null;
            this._prev = null;
            this._next = null;
            this._free = true;
            this.version = version;
            return this;
        }

        public string ToSimpleString()
        {
            return string.Format("({0},{1} /{2})", this.x, this.y, this.index);
        }

        public override string ToString()
        {
            return string.Format("[SearchNode<{0}>: parent={1}, prev={2}, next={3} /{4}]", ToSimpleString(),
                parent != null ? parent.index : -1,
                _prev != null ? _prev.index : -1,
                _next != null ? _next.index : -1,
                _free ? "F" : "Q"
            );
        }
    }

    public static class SearchNodePool
    {
        /// <summary>
        /// Null until Allocate runs; CreateSearchNode reads its Count, so Allocate must be called
        /// first.
        /// </summary>
        private static System.Collections.Generic.List<SearchNode> _poolAvailable;

        /// <summary>
        /// Number of nodes handed out since the last Clear; those below this index are in use.
        /// </summary>
        private static int _poolUsedIndex = 0;

        public static void Allocate(int prealloc)
        {
            if (_poolAvailable == null)
            {
                _poolAvailable =
                    new System.Collections.Generic.List<SearchNode>(prealloc);
            }

            while (_poolAvailable.Count < prealloc)
            {
                _poolAvailable.Add(new SearchNode());
            }
        }

        public static SearchNode CreateSearchNode(int x, int y, int index, int version)
        {
            // The pool is exhausted, so a new node is added and the pool grows to the largest
            // count any search has needed.
            if (_poolAvailable.Count <= _poolUsedIndex)
            {
                var newNode = new SearchNode(x, y, index, version);
                _poolUsedIndex++;
                _poolAvailable.Add(newNode);
                return newNode;
            }
            else
            {
                return _poolAvailable[_poolUsedIndex++].Reset(x, y, index, version);
            }
        }

        public static void Clear()
        {
            // Only the index resets; nodes stay in the list and are reset when handed out again.
            _poolUsedIndex = 0;
        }
    }
}
