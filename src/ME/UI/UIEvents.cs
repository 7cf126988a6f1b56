/*
 * UI lifecycle, click and guide event names, each equal to its identifier.
 */
namespace ME.UI
{
    public static class UIEvents
    {
        public const string OnAwake = "OnAwake";
        public const string OnDestroy = "OnDestroy";
        public const string OnReady = "OnReady";
        public const string OnEnable = "OnEnable";
        public const string OnDisable = "OnDisable";
        public const string OnOpen = "OnOpen";
        public const string OnClose = "OnClose";
        public const string OnClick = "OnClick";

        public const string OnGuideClick = "OnGuideClick";

        /// <summary>
        /// AtlasChanged is the only name here without the On prefix.
        /// </summary>
        public const string AtlasChanged = "AtlasChanged";
    }
}
