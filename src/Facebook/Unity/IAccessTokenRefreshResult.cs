/*
 * Extends the base result with the AccessToken produced by a token refresh.
 */
using Facebook.Unity;

namespace Facebook.Unity
{
    public interface IAccessTokenRefreshResult : IResult
    {
        AccessToken AccessToken { get; }
    }
}
