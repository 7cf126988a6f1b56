/*
 * Builds a path searcher for a scene, returning an AStarSearch for any value of algo.
 */
namespace ME.AI.PF
{
    public static class SearcherFactory
    {
        public const string AStar = "a*";
        public const string ThetaStar = "theta*";

        public static ISearcher Create(IScene scene, string algo)
        {
            return new AStarSearch(scene);
        }
    }
}
