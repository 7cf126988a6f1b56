// Stands in for the Facebook SDK's callback handler and implementation interfaces (Facebook.Unity).
namespace Facebook.Unity
{
    public interface IFacebookCallbackHandler
    {
    }

    public interface IFacebookImplementation
    {
    }
}
