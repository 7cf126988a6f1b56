/*
 * Enums for asset requests: source mode, request state and storage lookup order.
 */
namespace ME.Assets
{
    public enum ERequestMode
    {
        FileSystem = 0,
            Local = 1,
            Remote = 2,
            Editor = 3,
            StreamingAssets = 4,
            Downloader = 5,
            Null = 6,
    }

    public enum ERequestState
    {
        /// <summary>
        /// Each state is a distinct bit from 1 to 32, so a mask like Complete | Fail (8 | 16 = 24)
        /// can test several states in one AND; 0 matches no state.
        /// </summary>
        Created = (1 << 0),
            Ready = (1 << 1),
            Loading = (1 << 2),
            Complete = (1 << 3),
            Fail = (1 << 4),
            Dead = (1 << 5),
    }

    public enum EStorageOrder
    {
        ResourcesAndRequest,
            Request,
            RequestAndResources,
    }
}
