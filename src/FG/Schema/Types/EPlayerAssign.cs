namespace FG.Schema.Types
{
    /// <summary>
    /// Which player an edited entity belongs to: the player's own side (0) or the other (1).
    /// </summary>
    public enum EPlayerAssign
    {
        Self = 0,
        Other = 1,
    }
}
