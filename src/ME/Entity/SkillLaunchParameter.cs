/*
 * Holds a skill level and consume flag with an optional power value; only the three-argument
 * constructor sets is_power_override, distinguishing a real override from the default zero.
 */
namespace ME.Entity {
	public struct SkillLaunchParameter {
		public bool	is_power_override;
		public float power_override;

		public int  level;
		public bool consume;

		public SkillLaunchParameter(int level, bool consume) {
			this.is_power_override = false;
			this.power_override	   = 0;

			this.level   = level;
			this.consume = consume;
		}

		public SkillLaunchParameter(int level, bool consume, float power_override) {
			this.is_power_override = true;
			this.power_override	   = power_override;

			this.level   = level;
			this.consume = consume;
		}
	}
}
