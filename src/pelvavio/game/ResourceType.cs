namespace pelvavio.game
{
	// Resource ids as PlayerManager's unlock checks and Player.GetResource take them; the
	// stepwise-unlock table's `system` column uses the same numbers.
	public static class ResourceType
	{
		public const int Diamond = (int)AttrType.enmAttrType_Diamonds;
		public const int T = 310;
		public const int Skirmish = 311;
		public const int Snake = 312;
		public const int Elements = 313;
		public const int LitheElement = 314;
		public const int SoulElement = 315;
		public const int IceElement = 316;
		public const int FireElement = 317;
		public const int Duty = 318;
		public const int Resistance = 319;
	}

	// The stepwise-unlock table's `type` column
	public static class StepwiseUnlockType
	{
		public const int SystemBehindStory = 1;
		public const int SystemBehindLevel = 2;
		public const int SystemBehindResource = 3;
	}
}
