// Stands in for the Facebook SDK's component factory (Facebook.Unity): finds or adds a component on the SDK's own game object.
using UnityEngine;

namespace Facebook.Unity
{
    public static class ComponentFactory
    {
        private const string GameObjectName = "UnityFacebookSDKPlugin";

        private static GameObject _facebookGameObject;

        public enum IfNotExist
        {
            AddNew,
            ReturnNull
        }

        private static GameObject FacebookGameObject
        {
            get
            {
                if (_facebookGameObject == null)
                {
                    _facebookGameObject = new GameObject(GameObjectName);
                }
                return _facebookGameObject;
            }
        }

        public static T GetComponent<T>(IfNotExist ifNotExist = IfNotExist.AddNew) where T : MonoBehaviour
        {
            var go = FacebookGameObject;
            T component = go.GetComponent<T>();
            if (component == null && ifNotExist == IfNotExist.AddNew)
            {
                component = go.AddComponent<T>();
            }
            return component;
        }
    }
}
