// Stands in for the Facebook SDK's web canvas implementation (Facebook.Unity.Canvas): a plain stand-in that signs nobody in.
namespace Facebook.Unity.Canvas
{
    public class CanvasFacebook : IFacebookImplementation, IFacebookCallbackHandler
    {
    }

    public class CanvasFacebookGameObject : FacebookGameObject
    {
    }
}
