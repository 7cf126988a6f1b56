/*
 * A game message for a move between two instance IDs; ToString appends only the new ID.
 */
namespace ME.Messages
{
    public class PassPve:GameMessage
    {
        public int from;        // 参战角色原副本ID
        public int to;          // 参战角色新副本ID

        public PassPve()
            : base()
        {
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", base.ToString(), to);
        }
    }
}
