/*
 * Generic edit modes: None is 0, Add is 1 and Select is 2.
 */
namespace ME.Scene
{
    public enum EGenericEditMode
    {
        None = 0,
        Add,
        Select,
    }
}
