namespace ME.Scene
{
    /// <summary>
    /// Kind of a player record in a scene file; only Self records carry units.
    /// </summary>
    public enum PlayerType
    {
        Self = 0,
        Enemy = 1,
    }
}
