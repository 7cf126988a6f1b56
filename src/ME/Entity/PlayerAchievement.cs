/*
 * Declares an empty player achievement type with only a default constructor.
 */
namespace ME.Entity
{
    public class PlayerAchievement
    {
        public PlayerAchievement() { }
    }
}
