// Stands in for UnityEngine.RectOffset (Unity), which the core stand-in lacks: the padding of a
// layout group. Kept in UnityEngine.UI so it clashes with nothing; drop it once the core has one.
namespace UnityEngine.UI
{
    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;

        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int horizontal
        {
            get { return left + right; }
        }

        public int vertical
        {
            get { return top + bottom; }
        }
    }
}
