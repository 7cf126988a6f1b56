/*
 * Emit categories; Healing is 0 and the rest follow as 1 to 4.
 */
namespace ME.Media.UI
{
    public enum EEmitType
    {
        Healing = 0,
        Strike,
        Striken,
        Energy,
        Pean,
    }
}
