/*
 * Turns a grid path into a world-space polyline and advances a position along it by distance.
 * BindPath takes ownership of a Path and walks it from its endPoint toward its startPoint,
 * visiting locations from the highest index down. AddPoints expands one location step at a time
 * into a few vertices, adding corner detours and jump take-off and landing points. Move consumes
 * segments, pulls in the next step when the list runs down to one vertex, and deletes the path at
 * the destination. BindPosition replaces all of this with straight movement along a fixed
 * direction.
 */
using System;
using System.Collections.Generic;
using ME.AI.PF;
using UnityEngine;

namespace ME.Entity {

    /// <summary>
    /// 寻路辅助类, 主要功能为:
    /// 1. 封装寻路所生成的PF.Path的二维路网数据. 2. 生成角色实际走路时经过的三维路网数据.
    /// 3. 为角色提供移动辅助接口
    /// </summary>
    public class PathTraveler {
        /// <summary>
        /// True after BindPosition; Move then ignores any path and moves along _dir from _start.
        /// </summary>
        bool _move_without_path;
        Path _path;
        /// <summary>
        /// Index of the location being walked to. _locIndex + 1 is the one already reached, and
        /// Move stops following the path once this drops below zero.
        /// </summary>
        int _locIndex;
        /// <summary>
        /// _length is the length of the current segment, _vertices[0] to _vertices[1], and _move is
        /// the distance covered on it, or from _start when moving without a path.
        /// </summary>
        float _length;
        float _move;
        Vector3 _position;
        Vector3 _start;
        Vector3 _dir;

        /// <summary>
        /// point lies on the XZ plane with y = 0, with grid y mapped to world z. replace marks a
        /// jump landing point, and the segment leading into it is skipped, so the position jumps
        /// straight to it.
        /// </summary>
        public struct Vertex {
            public Vector3 point;
            public bool replace;
            public Vertex(float x, float y) { this.point = new Vector3(x, 0, y); this.replace = false; }
            public Vertex(float x, float y, bool r) { this.point = new Vector3(x, 0, y); this.replace = r; }
            public Vertex(Vector3 p) { this.point = p; this.replace = false; }
            public Vertex(Vector3 p, bool r) { this.point = p; this.replace = r; }
        }

        /// <summary>
        /// None means there is no path to follow or expanding it failed; Jump means the current
        /// segment starts at a landing vertex.
        /// </summary>
        public enum EMoveResult { Move, None, Jump, }

        /// <summary>
        /// Vertices still ahead, with [0] the start of the current segment. Only the vertices of
        /// the current location step exist at any time.
        /// </summary>
        readonly List<Vertex> _vertices = new List<Vertex>();

        public PathTraveler(PlanetSoldier self) {

        }

        public bool move_without_path { get { return _move_without_path; } }

        public float move { get { return _move; } }

        public Vector3 position { get { return _position; } }

        public Path path { get { return _path; } }

        /// <summary>
        /// Visits the remaining polyline in walking order, which covers only the current location
        /// step.
        /// </summary>
        public void ForEachVertex(Action<Vertex> cb) {
            for (int i = 0, c = _vertices.Count; i < c; ++i) {
                cb(_vertices[i]);
            }
        }

        /// <summary>
        /// Repath之后可以调用, 用于修改目标点, 主要用于一次找到无法寻路的情况下, 后继再发生位移
        /// </summary>
        /// <param name="end2d"></param>
        public bool TryModifyPath(Vector3 end2d) {
            // The destination is the path's startPoint, so the vertices need patching only when
            // the final step (_locIndex 0) is already expanded. Earlier steps pick up the new
            // startPoint when AddPoints reaches index 0.
            if(_path != null && _path.TryModifyPath(end2d)) {
                if(_locIndex == 0) {
                    int c = _vertices.Count;
                    // With two vertices, the current segment itself ends at the destination, so it
                    // restarts from the current position. With more, only the last vertex moves,
                    // and the current segment's _length stays valid.
                    if(c == 2) {
                        _vertices[0] = new Vertex(_position);
                        _vertices[1] = new Vertex(_path.startPoint);
                        _length = (_vertices[0].point - _vertices[1].point).magnitude;
                        _move = 0;
                    }
                    else if(1 < c) {
                        _vertices[c - 1] = new Vertex(_path.startPoint);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 绑定移动起点与方向, move_without_path生效, 清除掉路网, position根据方向向量及移动计算得到
        /// </summary>
        /// <param name="start"></param>
        /// <param name="dir"></param>
        public void BindPosition(Vector3 start, Vector3 dir) {
            // Releases any bound path first. BindPath(null) does not clear _vertices, but Move
            // never reads them while _move_without_path is set.
            BindPath(null);
            _move_without_path = true;
            _position = _start = start;
            _dir = Vector3.Normalize(dir);
            _move = 0;
        }

        /// <summary>
        /// 绑定寻路结果, 确保调用了BindPth之后, position为寻路起点, 无需再次调用Move
        /// </summary>
        /// <param name="value"></param>
        public bool BindPath(Path value) {
            // Rebinding the same path does nothing and returns false. A different one causes the
            // old path to be deleted, since the traveler owns it.
            if(_path != value) {
                if(_path != null)
                    _path.Delete();
                _path = value;
                _move_without_path = false;
                if(_path != null) {
                    _vertices.Clear();
                    _position = _path.endPoint;
                    _move = 0;
                    // With fewer than two locations the whole path is one straight segment from
                    // endPoint to startPoint. _length is then assigned directly, because its
                    // earlier value is not reset in this branch.
                    if(_path.locations < 2) {
                        _locIndex = 0;
                        AddSinglePoint(new Vertex(_path.endPoint));
                        AddSinglePoint(new Vertex(_path.startPoint));
                        _length = (_vertices[0].point - _vertices[1].point).magnitude;
                    }
                    else {
                        _length = 0;
                        // Starts with the step from the last location (locations - 1) to the one
                        // before it.
                        _locIndex = _path.locations-2;
                        AddSinglePoint(new Vertex(_path.endPoint));
                        AddPoints();
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the second vertex completes the current segment, so only then is _length updated;
        /// later vertices belong to segments not yet reached.
        /// </summary>
        void AddSinglePoint(Vertex np) {
            _vertices.Add(np);
            if(_vertices.Count == 2) {
                _length += (_vertices[0].point - np.point).magnitude;
            }
        }

        /// <summary>
        /// Drops the finished segment's start and returns the remaining count; 1 tells Move that
        /// the current location step is used up. An empty list logs a warning and also returns 1.
        /// </summary>
        int RemoveSinglePoint() {
            if(_vertices.Count == 0) {
                Debug.LogWarning("[DEBUG] no vertex");
                return 1;
            }
            _vertices.RemoveAt(0);
            // When the new segment would end at a landing vertex, its start is dropped too. The
            // next segment then begins at the landing point, and the gap is crossed with no
            // movement.
            while(_vertices.Count >= 2 && _vertices[1].replace)
                _vertices.RemoveAt(0);
            if(_vertices.Count >= 2)
                _length = (_vertices[0].point - _vertices[1].point).magnitude;
            else
                _length = 0;
            return _vertices.Count;
        }

        bool AddPoints() {
            // here is the location already reached and next is the one being walked to; x and y
            // are the grid step between them.
            var here = _path.GetLocation(_locIndex + 1);//之前已经处理过来了
            var next = _path.GetLocation(_locIndex);
            var x = next.x - here.x;
            var y = next.y - here.y;

            // Must be called with exactly the current point left, which becomes the start of the
            // new vertices.
            if(_vertices.Count != 1) {
                Debug.LogError("[DEBUG] UNEXPECTED _vertices.Count : " + _vertices.Count);
                return false;
            }

            var last = _vertices[0].point;
            var startLoc = _locIndex == 0;
            JumpRoutine jr = JumpRoutine.None;
            // Only a jump of more than one cell on an axis sets a flag. For example, here (2,5)
            // and next (2,8) give y = 3, which sets Down, while x = 0 sets no horizontal flag. A
            // jump of one cell falls to the default case and is walked.
            if(next.jump) {
                if(y > 1) {
                    jr |= JumpRoutine.Down;
                }
                else if(y < -1) {
                    jr |= JumpRoutine.Up;
                }
                if(x > 1) {
                    jr |= JumpRoutine.Left;
                }
                else if(x < -1) {
                    jr |= JumpRoutine.Right;
                }
            }

            // Jump cases add a take-off vertex beside here's cell and a landing vertex marked
            // replace beside next's cell. On the final step, the exact startPoint follows.
            switch(jr) {
                case JumpRoutine.Up:
                if(x == 0) {
                    AddSinglePoint(new Vertex(last.x, here.y + 1));
                    AddSinglePoint(new Vertex(last.x, next.y, true));
                }
                else if(x > 0) {
                    AddSinglePoint(new Vertex(here.x + 1, here.y + 1));
                    AddSinglePoint(new Vertex(next.x, next.y, true));
                }
                else {
                    AddSinglePoint(new Vertex(here.x, here.y + 1));
                    AddSinglePoint(new Vertex(next.x + 1, next.y, true));
                }
                if(startLoc)
                    AddSinglePoint(new Vertex(_path.startPoint));
                break;
                case JumpRoutine.Down:
                if(x == 0) {
                    AddSinglePoint(new Vertex(last.x, here.y));
                    AddSinglePoint(new Vertex(last.x, next.y + 1, true));
                }
                else if(x > 0) {
                    AddSinglePoint(new Vertex(here.x + 1, here.y));
                    AddSinglePoint(new Vertex(next.x, next.y + 1, true));
                }
                else {
                    AddSinglePoint(new Vertex(here.x, here.y));
                    AddSinglePoint(new Vertex(next.x + 1, next.y + 1, true));
                }
                if(startLoc)
                    AddSinglePoint(new Vertex(_path.startPoint));
                break;
                case JumpRoutine.Left:
                if(y == 0) {
                    AddSinglePoint(new Vertex(here.x, last.z));
                    AddSinglePoint(new Vertex(next.x + 1, last.z, true));
                }
                else if(y > 0) {
                    AddSinglePoint(new Vertex(here.x, here.y + 1));
                    AddSinglePoint(new Vertex(next.x + 1, next.y, true));
                }
                else {
                    AddSinglePoint(new Vertex(here.x, here.y));
                    AddSinglePoint(new Vertex(next.x + 1, next.y + 1, true));
                }
                if(startLoc)
                    AddSinglePoint(new Vertex(_path.startPoint));
                break;
                case JumpRoutine.Right:
                if(y == 0) {
                    AddSinglePoint(new Vertex(here.x + 1, last.z));
                    AddSinglePoint(new Vertex(next.x, last.z, true));
                }
                else if(y > 0) {
                    AddSinglePoint(new Vertex(here.x + 1, here.y + 1));
                    AddSinglePoint(new Vertex(next.x, next.y, true));
                }
                else {
                    AddSinglePoint(new Vertex(here.x + 1, here.y));
                    AddSinglePoint(new Vertex(next.x, next.y + 1, true));
                }
                if(startLoc)
                    AddSinglePoint(new Vertex(_path.startPoint));
                break;
                case JumpRoutine.UpLeft:
                AddSinglePoint(new Vertex(here.x, here.y + 1));
                AddSinglePoint(new Vertex(next.x + 1, next.y, true));
                if(startLoc)
                    AddSinglePoint(new Vertex(_path.startPoint));
                break;
                case JumpRoutine.UpRight:
                AddSinglePoint(new Vertex(here.x + 1, here.y + 1));
                AddSinglePoint(new Vertex(next.x, next.y, true));
                if(startLoc)
                    AddSinglePoint(new Vertex(_path.startPoint));
                break;
                case JumpRoutine.DownLeft:
                AddSinglePoint(new Vertex(here.x, here.y));
                AddSinglePoint(new Vertex(next.x + 1, next.y + 1, true));
                if(startLoc)
                    AddSinglePoint(new Vertex(_path.startPoint));
                break;
                case JumpRoutine.DownRight:
                AddSinglePoint(new Vertex(here.x + 1, here.y));
                AddSinglePoint(new Vertex(next.x, next.y + 1, true));
                if(startLoc)
                    AddSinglePoint(new Vertex(_path.startPoint));
                break;
                // Straight steps keep the current coordinate on the unchanged axis. The final step
                // goes to the exact startPoint instead of a cell point.
                default:
                if(x == 0) {
                    if(startLoc) {
                        AddSinglePoint(new Vertex(_path.startPoint));
                    }
                    else {
                        AddSinglePoint(new Vertex(last.x, next.y));
                    }

                }
                else if(y == 0) {
                    if(startLoc) {
                        AddSinglePoint(new Vertex(_path.startPoint));
                    }
                    else {
                        AddSinglePoint(new Vertex(next.x, last.z));
                    }

                }
                else {
                    // On a diagonal step, a corner vertex is added first if either side cell next
                    // to here is unreachable. For example, with here (3,5) and next (4,6), the
                    // corner (4,6) is added when (3,6) or (4,5) is unreachable.
                    var agent = _path.agent;
                    if(x > 0) {
                        if(y > 0) {
                            if(agent.IsUnreachable(here.x, here.y + 1) || agent.IsUnreachable(here.x + 1, here.y)) {
                                AddSinglePoint(new Vertex(here.x + 1, here.y + 1));
                            }
                            if(startLoc) {
                                AddSinglePoint(new Vertex(_path.startPoint));
                            }
                            else {
                                AddSinglePoint(new Vertex(next.x, next.y));
                            }
                        }
                        else {
                            if(agent.IsUnreachable(here.x, here.y - 1) || agent.IsUnreachable(here.x + 1, here.y)) {
                                AddSinglePoint(new Vertex(here.x + 1, here.y));
                            }
                            if(startLoc) {
                                AddSinglePoint(new Vertex(_path.startPoint));
                            }
                            else {
                                AddSinglePoint(new Vertex(next.x, next.y + 1));
                            }
                        }
                    }
                    else {
                        if(y > 0) {
                            if(agent.IsUnreachable(here.x - 1, here.y) || agent.IsUnreachable(here.x, here.y + 1)) {
                                AddSinglePoint(new Vertex(here.x, here.y + 1));
                            }
                            if(startLoc) {
                                AddSinglePoint(new Vertex(_path.startPoint));
                            }
                            else {
                                AddSinglePoint(new Vertex(next.x + 1, next.y));
                            }
                        }
                        else {
                            if(agent.IsUnreachable(here.x - 1, here.y) || agent.IsUnreachable(here.x, here.y - 1)) {
                                AddSinglePoint(new Vertex(here.x, here.y));
                            }
                            if(startLoc) {
                                AddSinglePoint(new Vertex(_path.startPoint));
                            }
                            else {
                                AddSinglePoint(new Vertex(next.x + 1, next.y + 1));
                            }
                        }
                    }
                }
                break;
            }
            return true;
        }

        /// <summary>
        /// 沿当前直线方向前进deltaDistance, position会变更为该路程所在的世界坐标
        /// 1. dir有效时, 按当前方向直接水平移动
        /// 2. bind路网时, 自动根据映射关系变换方向
        /// 3. jump_edge的情况下, position由直线位移, 移动到另一段
        /// </summary>
        public EMoveResult Move(float deltaDistance) {
            // Without a path, the position is always _start plus _dir times the total distance
            // moved.
            if(_move_without_path) {
                _move += deltaDistance;
                _position = _start + _dir * _move;
                return EMoveResult.Move;
            }
            if(_path == null || _locIndex < 0)
                return EMoveResult.None;
            _move += deltaDistance;

            // Several segments may be consumed in one call. For example, with _length 2, _move 1.5
            // and deltaDistance 1, _move becomes 2.5 and then 0.5 into the next segment.
            while(_move >= _length) {
                _move -= _length;
                if(RemoveSinglePoint() == 1) {
                    // The current location step is exhausted, so the next lower location is
                    // expanded. Below index 0 the destination is reached and the path is deleted.
                    _locIndex--;
                    //此情况下_move==0, 且_position已经落到终点处
                    if(_locIndex < 0) {
                        _position = _path.startPoint;
                        _vertices.Clear();
                        _path.Delete();
                        _path = null;
                        return EMoveResult.Move;
                    }
                    if(!AddPoints()) {
                        _path.Delete();
                        _path = null;
                        return EMoveResult.None;
                    }
                }
            }

            // Jump is returned on each Move while the current segment has non-zero length and
            // starts at a landing vertex.
            if(_length > 0 && _vertices.Count >= 2) {
                _position = Vector3.Lerp(_vertices[0].point, _vertices[1].point, _move / _length);
                if(_vertices[0].replace) {
                    return EMoveResult.Jump;
                }
            }
            return EMoveResult.Move;
        }
    }
}
