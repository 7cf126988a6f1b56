/*
 * Turns a pointer stroke into a gesture name. Begin starts a fresh point list and Update appends
 * to it. End appends the last point, reduces the stroke to a sequence of 8-way direction codes,
 * looks that sequence up among the registered patterns and raises Committed with the name, the
 * codes and the path length. AddSimpleGesture is the only call here that registers patterns; until
 * it runs, every stroke commits a null name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ME.Utils
{
    /// <summary>
    /// Samples a stroke between Begin and End, reduces it to 8-way directions (0 right, 2 up, 4 left,
    /// 6 down) and raises Committed with the name of the gesture it matches, or null.
    /// </summary>
    public class GestureHelper
    {
        private List<Vector2> _points = new List<Vector2>();
        private Dictionary<string, int[]> _gestures = new Dictionary<string, int[]>();

        public event EventHandler<GestureCommitEvent> Committed;

        public void AddSimpleGesture()
        {
            _gestures["right"] = new[] {0};
            _gestures["up"] = new[] {2};
            _gestures["left"] = new[] {4};
            _gestures["down"] = new[] {6};
        }

        public void Begin(Vector2 point)
        {
            _points.Clear();
            _points.Add(point);
        }

        public void Update(Vector2 point)
        {
            _points.Add(point);
        }

        public void End(Vector2 point)
        {
            _points.Add(point);

            var input = new List<int>();
            var distance = 0f;
            for (var i = 1; i < _points.Count; ++i)
            {
                var d = _points[i] - _points[i - 1];
                if (d.magnitude <= 0f)
                {
                    continue;
                }

                distance += d.magnitude;
                // Divides the angle in degrees by 45 and rounds to the nearest sector. (1,1) gives
                // 45/45 = 1; (0,-1) gives -90/45 = -2, which the next line wraps to 6. A segment
                // at exactly 22.5 degrees gives 0.5, which Mathf.RoundToInt rounds to the even 0.
                var dir = Mathf.RoundToInt(Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg / 45f);
                dir = (dir + 8) % 8;
                if (input.Count == 0 || input[input.Count - 1] != dir)
                {
                    input.Add(dir);
                }
            }

            string text = null;
            foreach (var pair in _gestures)
            {
                // A pattern matches when the lengths are equal and each input code sits at the
                // pattern index equal to its first index in input; with the one-code simple
                // patterns, input {4} matches left.
                if (pair.Value.Length == input.Count && input.TrueForAll(x => Array.IndexOf(pair.Value, x) == input.IndexOf(x)))
                {
                    text = pair.Key;
                    break;
                }
            }

            _points.Clear();
            if (Committed != null)
            {
                Committed(this, new GestureCommitEvent {text = text, input = input.ToArray(), distance = distance});
            }
        }
    }
}
