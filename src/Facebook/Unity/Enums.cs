namespace Facebook.Unity
{
    /// <summary>
    /// Action types used in OpenGraph
    /// </summary>
    public enum OGActionType
    {
        /// <summary>
        /// Values are implicit (0, 1, 2), so reordering members changes their numbers; add new ones
        /// at the end.
        /// </summary>
        SEND,

        ASKFOR,

        TURN,
    }

    /// <summary>
    /// The mode in which the share dialog will operate.
    /// </summary>
    public enum ShareDialogMode
    {
        /// <summary>
        /// Lets the SDK decide what is the most appropriate mode to show the share dialog.
        /// </summary>
        AUTOMATIC,

        /// <summary>
        /// Opens the native app to handle sharing.
        /// </summary>
        NATIVE,

        /// <summary>
        /// Shares using a webview dialog.
        /// </summary>
        WEB,

        /// <summary>
        /// Shows the Feed dialog.
        /// </summary>
        FEED,
    }

    /// <summary>
    ///  Types of HTTP methods for custom request that developers can make.
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        ///  The HTTP GET Method.
        /// </summary>
        GET,
        
        /// <summary>
        ///  The HTTP POST Method.
        /// </summary>
        POST,
        
        /// <summary>
        ///  The HTTP DELETE Method.
        /// </summary>
        DELETE,
    }

    /// <summary>
    /// Unknown is 0, so an unset field of this type reads as Unknown.
    /// </summary>
    public enum FacebookUnityPlatform
    {
        Unknown = 0,
        /// <summary>
        /// The rest take implicit values 1 to 4 in declaration order.
        /// </summary>
        Android,
        IOS,
        WebGL,
        WebPlayer,
    }
}
