namespace ME.Entity
{
    /// <summary>
    /// A mission's progress: not yet accepted, accepted, done and waiting to be handed in.
    /// </summary>
    public enum EMissionState
    {
        Init,
        Processing,
        Finished,
    }
}
