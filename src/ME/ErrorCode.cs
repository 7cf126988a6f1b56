namespace ME
{
    /// <summary>
    /// The error_code a MessageResponse carries; 0 is success.
    /// </summary>
    public enum ErrorCode : uint
    {
        OK = 0,
    }
}
