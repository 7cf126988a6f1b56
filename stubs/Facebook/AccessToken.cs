// Stands in for the Facebook SDK's access token (Facebook.Unity): a plain stand-in, no sign-in.
namespace Facebook.Unity
{
    public class AccessToken
    {
        public AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        public string TokenString
        {
            get; private set;
        }

        public string UserId
        {
            get; private set;
        }
    }
}
