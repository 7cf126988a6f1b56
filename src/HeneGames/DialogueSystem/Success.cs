namespace HeneGames.DialogueSystem
{
    /// <summary>
    /// Guide steps whose passing the main screen checks (GameGuide.IsGuideIDPassed).
    /// </summary>
    public static class Success
    {
        public enum ID
        {
            StartNewbieTask = 1,
        }
    }
}
