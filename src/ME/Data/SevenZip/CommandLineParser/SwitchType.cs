/*
 * Lists the kinds of command-line switch forms the parser distinguishes.
 */
namespace ME.Data.SevenZip.CommandLineParser
{
    public enum SwitchType
    {
        Simple,
        PostMinus,
        LimitedPostString,
        UnLimitedPostString,
        PostChar,
    }
}
