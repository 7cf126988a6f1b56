/*
 * Supplies the Canvas Facebook game object to the compiled loader, requesting the component with
 * the AddNew option and attaching a CanvasFacebook only when none is set yet.
 */
namespace Facebook.Unity.Canvas
{
    using FB = Facebook.Unity;

    internal class CanvasFacebookLoader : FB.CompiledFacebookLoader
    {
        protected override FB.FacebookGameObject FBGameObject
        {
            get
            {
                var go = ComponentFactory.GetComponent<CanvasFacebookGameObject>(
                    ComponentFactory.IfNotExist.AddNew);
                if (go.Facebook == null)
                {
                    go.Facebook = new CanvasFacebook();
                }

                return go;
            }
        }
    }
}
