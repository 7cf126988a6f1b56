/*
 * A path result built from the node that ended a search, following parent links, so its locations
 * run from that node (startLoc, index 0) to the root of the search (endLoc). Initialize fills it
 * in one of two modes: smoothing drops middle points the agent can see past, and plain mode keeps
 * every node. Both sum straight-line lengths between the kept points. Instances belong to a
 * PathPool, and Delete empties one and hands it back. isNull reports an expansion count of 0, as
 * on the pool's fault path, which is never initialized.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ME.AI.PF
{
    public class Path
    {
        private PathPool __owner;
        private int __expanded;

        private float _length;
        private Vector3 _startPoint_raw;
        private Vector3 _startPoint;
        private Vector3 _endPoint;
        private IAgent _agent;

        /// <summary>
        /// Cell index of every node walked, including nodes that smoothing drops from the
        /// locations.
        /// </summary>
        private List<int> _idHash = new List<int>();
        private List<JumpLocation> _indexesEx = new List<JumpLocation>();

        public Path(PathPool owner)
        {
            __owner = owner;
        }

        public int locations
        {
            get { return _indexesEx.Count; }
        }

        public JumpLocation startLoc
        {
            get { return this._indexesEx[0]; }
        }

        public JumpLocation endLoc
        {
            get { return this._indexesEx[_indexesEx.Count - 1]; }
        }

        public Vector3 startPoint
        {
            get { return _startPoint; }
        }


        public Vector3 endPoint
        {
            get { return _endPoint; }
        }

        public IAgent agent
        {
            get { return _agent; }
        }

        public bool isNull
        {
            get { return __expanded == 0; }
        }


        public int expanded
        {
            get { return __expanded; }
        }

        public float length
        {
            get { return _length; }
        }

        public JumpLocation GetLocation(int index)
        {
            return this._indexesEx[index];
        }

        public void ForEach(System.Action<int, JumpLocation> fn)
        {
            for (int i = 0; i < this._indexesEx.Count; ++i)
            {
                fn(i, this._indexesEx[i]);
            }
        }

        public bool TryModifyPath(Vector3 target2d)
        {
            // Accepts a new raw start only within 2 whole cells of the old one on both x and z; a
            // move of 2.9 truncates to 2 and passes, while 3.0 fails.
            var xx = (int) (Mathf.Abs(_startPoint_raw.x - target2d.x));
            var zz = (int) (Mathf.Abs(_startPoint_raw.z - target2d.z));
            if (xx <= 2 && zz <= 2)
            {
                _startPoint_raw = target2d;
                return true;
            }

            return false;
        }

        public void FixPoint(Vector3 real2d)
        {
            // Replaces only the end point; the locations and the length stay as they were.
            this._endPoint = real2d;
        }

        public void Delete()
        {
            this._idHash.Clear();
            this._indexesEx.Clear();
            _agent = null;
            // Hands the path back to its owning pool, which may keep it or drop it.
            __owner.Release(this);
        }

        /// <summary>
        /// The lists are not cleared here, so a reused path must have gone through Delete first or
        /// the new points are appended to the old ones.
        /// </summary>
        public void Initialize(IAgent agent, SearchNode current, Vector3 start, Vector3 end, bool smooth,
            int expanded)
        {
            __expanded = expanded;
            _agent = agent;
            _startPoint_raw = start;
            _endPoint = end;
            _length = 0;

            // A null node leaves the path with no locations, so startLoc and endLoc would throw.
            if (current == null)
            {
                return;
            }

            // If the node's cell differs from the truncated raw start, the start point snaps to
            // that cell and keeps the raw height; raw (4.5, 1, 7.2) on node (5, 7) gives (5, 1,
            // 7).
            if (current.x != (int) _startPoint_raw.x || current.y != (int) _startPoint_raw.z)
            {
                _startPoint = new Vector3(current.x, _startPoint_raw.y, current.y);
            }
            else
            {
                _startPoint = _startPoint_raw;
            }

            // A single-node path has one location, and its length is the straight distance between
            // the start and end points.
            if (current.parent == null)
            {
                this._idHash.Add(current.index);
                this._indexesEx.Add(new JumpLocation(current.x, current.y, false));
                _length = (this._startPoint - _endPoint).magnitude;
                return;
            }

            if (smooth)
            {
                for (; current != null; current = current.parent)
                {
                    // Before each node is added, the last point is dropped while it and the one
                    // before it are not jumps and the agent has line of sight from the new node to
                    // that earlier point; with points A and B, then C in sight of A, B is removed.
                    while (this._indexesEx.Count >= 2 && !this._indexesEx[this._indexesEx.Count - 1].jump)
                    {
                        var prev = this._indexesEx[this._indexesEx.Count - 2];

                        if (!prev.jump && agent.LineOfSight(current.x, current.y, prev.x, prev.y))
                        {
                            this._indexesEx.RemoveAt(this._indexesEx.Count - 1);
                        }
                        else
                        {
                            break;
                        }
                    }

                    this._idHash.Add(current.index);
                    var curr = new JumpLocation(current);

                    this._indexesEx.Add(curr);
                }

                // update length
                var count = _indexesEx.Count;
                // Length is the sum of straight segments between the kept points; (0,0) to (3,4)
                // adds 5.
                for (var i = 1; i < count; ++i)
                {
                    var prev = _indexesEx[i - 1];
                    var curr = _indexesEx[i];

                    var dx = prev.x - curr.x;
                    var dy = prev.y - curr.y;

                    _length += Mathf.Sqrt(dx * dx + dy * dy);
                }
            }
            else
            {
                // Plain mode keeps every node and adds each step's length as it goes, 1 for a
                // straight step and about 1.414 for a diagonal one.
                this._idHash.Add(current.index);
                this._indexesEx.Add(new JumpLocation(current));

                for (;;)
                {
                    var last = current;
                    current = current.parent;

                    if (current == null)
                    {
                        break;
                    }

                    var curr = new JumpLocation(current);

                    this._idHash.Add(current.index);
                    this._indexesEx.Add(curr);

                    var dx = last.x - current.x;
                    var dy = last.y - current.y;

                    this._length += Mathf.Sqrt(dx * dx + dy * dy);
                }
            }
        }
    }
}
