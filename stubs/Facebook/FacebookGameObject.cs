// Stands in for the Facebook SDK's game objects and loader (Facebook.Unity): plain stand-ins.
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// The component that carries the platform's Facebook implementation.
    /// </summary>
    public abstract class FacebookGameObject : MonoBehaviour
    {
        public IFacebookImplementation Facebook
        {
            get; set;
        }
    }

    /// <summary>
    /// Sets up the platform's Facebook game object on Start, then removes itself.
    /// </summary>
    public abstract class CompiledFacebookLoader : MonoBehaviour
    {
        protected abstract FacebookGameObject FBGameObject
        {
            get;
        }

        public void Start()
        {
            var facebookGameObject = this.FBGameObject;
            Object.Destroy(this);
        }
    }
}
