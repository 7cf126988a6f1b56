/*
 * Holds a fixed 7 by 7 weight table that peaks at 0.15 in the middle and is 0 on the border, and
 * samples it with triangle interpolation. CheckBrush is a separate circular test on integer
 * offsets.
 */
using UnityEngine;

namespace ME.Scene
{
    public class TerrainBrush
    {
        public const int Width = 7;
        public const int Height = 7;
        public const float Single = 6f / 42f;

        float[,] _data;

        public TerrainBrush()
        {
            _data = new float[7, 7]{
                {0f, 0f, 0f, 0f, 0f, 0f, 0f},
                {0f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0f},
                {0f, 0.05f, 0.1f, 0.1f, 0.1f, 0.05f, 0f},
                {0f, 0.05f, 0.1f, 0.15f, 0.1f, 0.05f, 0f},
                {0f, 0.05f, 0.1f, 0.1f, 0.1f, 0.05f, 0f},
                {0f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0f},
                {0f, 0f, 0f, 0f, 0f, 0f, 0f},
            };
        }

        /// <summary>
        /// True when x, y lies on or outside radius size / 2 from the origin. Example: size 4 gives
        /// radius 2, so (1, 1) at 1.41 is false and (2, 0) is true.
        /// </summary>
        public static bool CheckBrush(int x, int y, int size)
        {
            float radius = size * 0.5f;
            float fx = x;
            float fy = y;
            return (Mathf.Sqrt(fx * fx + fy * fy) >= radius);
        }

        /// Tile [0,0]-[1,1]
        public float Sample(float sx, float sy)
        {
            // Clamped input is mapped onto table coordinates 0 to 6, so 0.25 lands at 1.5, between
            // indices 1 and 2. The fractional parts then choose which half of that cell is
            // raycast, and the height of the hit is returned.
            sx = Mathf.Clamp01(sx) * 6f;
            sy = Mathf.Clamp01(sy) * 6f;
            var cx = Mathf.CeilToInt(sx);
            var cy = Mathf.CeilToInt(sy);
            var fx = Mathf.FloorToInt(sx);
            var fy = Mathf.FloorToInt(sy);

            if (sx - fx >= sy - fy)
            {
                // left top triangle
                Vector3 result = Vector3.zero;
                if (MathUtils.RaycastPlane(new Vector3(sx, 100f, sy), Vector3.down, new Vector3(cx, _data[cx, cy], cy), new Vector3(cx, _data[cx, fy], fy), new Vector3(fx, _data[fx, fy], fy), ref result))
                    return result.y;
            }
            else
            {
                // right bottom triangle
                Vector3 result = Vector3.zero;
                if (MathUtils.RaycastPlane(new Vector3(sx, 100f, sy), Vector3.down, new Vector3(cx, _data[cx, cy], cy), new Vector3(fx, _data[fx, fy], fy), new Vector3(fx, _data[fx, cy], cy), ref result))
                    return result.y;
            }
            // fallback
            return (_data[cx, cy] + _data[cx, fy] + _data[fx, cy] + _data[fx, fy]) * 0.25f;
        }
    }
}
