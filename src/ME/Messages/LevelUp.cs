/*
 * A game message for a level change that carries the levels before and after; ToString appends
 * only the new level.
 */
namespace ME.Messages
{
    public class LevelUp : GameMessage
    {
        public int from;        // 参战角色升级前的等级
        public int to;          // 参战角色升级后的等级

        public LevelUp()
            :base()
        {
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", base.ToString(), to);
        }
    }
}
