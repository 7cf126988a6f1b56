namespace ME.UI
{
    /// <summary>
    /// Game systems opened by hero level: the value is the system id of the open table, the name
    /// the preference key of the level it opens at.
    /// </summary>
    public enum ESystemType
    {
        PVPSystem = 90000001,
    }
}
