/*
 * Shared pathfinding constants: the eight neighbour offsets, the cost limits and the node cache
 * size.
 */
namespace ME.AI.PF
{
    public static class Constants
    {
        public static int[] sides_x = new[] {1, -1, -1, 1, 0, 0, 1, -1};
        public static int[] sides_y = new[] {-1, -1, 1, 1, 1, -1, 0, 0};

        public const int CrowdCost = 5;
        /// <summary>
        /// Any cost at or above this makes a cell impassable in AStarSearch.
        /// </summary>
        public const int MaxPassCost = 300000;
        public const float SQRT2 = 1.4142135f;

        public const int SearchNodeCacheSize = 65536; // => 256 * 256
    }
}
