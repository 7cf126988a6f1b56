/*
 * Contract for parsing text into a StringBundle table that the caller supplies.
 */
namespace ME.Localization
{
    public interface IParser
    {
        void Parse(StringBundle table, string text);
    }
}
