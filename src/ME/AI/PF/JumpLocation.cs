/*
 * A path point: the cell's x and y plus the jump flag of the search node it was taken from.
 */
namespace ME.AI.PF
{
    public struct JumpLocation
    {
        public int x, y;
        public bool jump;

        public JumpLocation(int x, int y, bool jump)
        {
            this.x = x;
            this.y = y;
            this.jump = jump;
        }

        public JumpLocation(SearchNode node)
        {
            this.x = node.x;
            this.y = node.y;
            this.jump = node.jump;
        }

        public override string ToString()
        {
            // Formats as x,y followed by the flag in angle brackets, for example 3,4 <False>.
            return string.Format("{0},{1} <{2}>", this.x, this.y, this.jump);
        }
    }
}
