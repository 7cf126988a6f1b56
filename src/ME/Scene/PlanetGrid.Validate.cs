using UnityEngine;
using ME.AI.PF;

namespace ME.Scene
{
    public partial class PlanetGrid
    {
        /// <summary>
        /// 校验位置: wraps the point onto the map and, when its cell is unreachable for the agent,
        /// moves it to the nearest reachable cell within expand_cell; false when none is found.
        /// </summary>
        public bool ValidatePoint(IAgent agent, ref Vector3 pos2d, int expand_cell)
        {
            pos2d = Wrap2d(pos2d);
            if (!IsUnreachable(agent, pos2d.x, pos2d.z))
                return true;
            pos2d = GetNearest(pos2d, agent, 0, expand_cell);
            return !IsUnreachable(agent, pos2d.x, pos2d.z);
        }
    }
}
