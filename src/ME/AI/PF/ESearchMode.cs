namespace PF
{
    /// <summary>
    /// Search settings passed where the path finders take an expand count; Fast adds none, as the
    /// plain calls pass 0.
    /// </summary>
    public static class ESearchMode
    {
        public const int Fast = 0;
    }
}
