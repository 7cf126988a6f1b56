namespace ME.UI
{
    /// <summary>
    /// The side a scenario speaker stands on (ScenarioData.side).
    /// </summary>
    public enum Wing
    {
        Left = 0,
        Right = 1,
    }
}
