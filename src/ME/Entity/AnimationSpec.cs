namespace ME.Entity
{
    /// <summary>
    /// An animation clip name, as AnimationHelper picks it and PlanetSoldier.PlayAnim plays it.
    /// </summary>
    public struct AnimationSpec
    {
        private readonly string _clipName;

        public AnimationSpec(string clipName)
        {
            _clipName = clipName;
        }

        public static implicit operator AnimationSpec(string clipName)
        {
            return new AnimationSpec(clipName);
        }

        public static implicit operator string(AnimationSpec spec)
        {
            return spec._clipName;
        }

        public override string ToString()
        {
            return _clipName;
        }
    }
}
