/*
 * Router and socket state enums; a default SocketState value is Closing, because Closing has the
 * value 0.
 */
namespace ME.Net
{
    public enum ERouterType
    {
        Direct = 0,
        Http,
        Tcp,
    }

    public enum SocketState
    {
        Closing = 0,
        Closed,
        Connecting,
        Connected,
        Running,
    }
}
