namespace Ixnelix {
    /// <summary>
    /// Fp errors arrive as a IxnelixError, Fb errors as a plain string; success data has the same
    /// shape in both.
    /// </summary>
    public delegate void FpRequestError(IxnelixError error);
    public delegate void FpRequestSuccess(System.Collections.Generic.Dictionary<string, object> data);

    public delegate void FbRequestError(string error);
    public delegate void FbRequestSuccess(System.Collections.Generic.Dictionary<string, object> data);
}
