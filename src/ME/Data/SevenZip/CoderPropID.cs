namespace ME.Data.SevenZip
{
    /// <summary>
    /// Ids of the coder settings passed to ISetCoderProperties; no caller names one yet.
    /// </summary>
    public enum CoderPropID
    {
    }
}
