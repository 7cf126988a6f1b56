/*
 * Barrier mask values, where Block and Barrier are negative, plus a choice of write mode.
 */
namespace ME.Scene
{
    public enum EBarrierMask
    {
        Block = -2,
        Barrier = -1,

        None = 0,
        Extension = 1,
        Crowd = 2,
    }

    public enum EBarrierWriteMode
    {
        Write,
        Clear,
        Versa,
    }
}
