/*
 * Distinguishes encrypted from raw files; Encrypted is the default value 0.
 */
namespace ME.Assets
{
    public enum EFileFormat
    {
        Encrypted,
        Raw,
    }
}
