namespace Facebook.Unity
{
    /// <summary>
    /// Provides a container for the results from the login dialog.
    /// </summary>
    public interface ILoginResult : IResult
    {
        /// <summary>
        /// Check Error and Cancelled from IResult before relying on this token.
        /// </summary>
        AccessToken AccessToken { get; }
    }
}
