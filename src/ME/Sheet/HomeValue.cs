/*
 * A plain row holding a local id, a colour and a matrix.
 */
namespace ME.Sheet
{
    public class HomeValue
    {
        public int localId;
        public uint color;
        public ushort[] matrix;
    }
}
