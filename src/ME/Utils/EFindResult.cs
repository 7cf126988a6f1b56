/*
 * Search outcomes; FindAndFinish equals MatchOnce (3), and NotFound equals NotMatch (1).
 */
namespace ME.Utils
{
    public enum EFindResult
    {
        Stop = 0,
        NotMatch,
        Match,
        MatchOnce,
        FindAndFinish = MatchOnce,
        NotFound = NotMatch,
    }
}
