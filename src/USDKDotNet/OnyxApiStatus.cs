namespace USDKDotNet
{
    /// <summary>
    /// status for run sdk function
    /// </summary>
    public enum OnyxApiStatus
    {
        /// <summary>
        /// Minus one means no call result has been set yet.
        /// </summary>
        STATUS_UNKNOWN = -1,
        /// <summary>
        /// Zero means success; every positive value is a kind of failure, so callers check equality
        /// with STATUS_SUCCESS.
        /// </summary>
        STATUS_SUCCESS = 0,                //! success
        STATUS_FAILED = 1,                 //! function failure
        STATUS_PRODUCT_NOT_SUPPORT = 2,    //! not support the product
        STATUS_FUNCTION_NOT_SUPPORT = 3,   //! not support the function
        STATUS_LIBRARY_UNINITIALIZED = 4,  //! library uninitialized
    }
}
