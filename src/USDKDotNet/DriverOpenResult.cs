/*
 * Numeric outcome codes for opening the driver, with Success as zero.
 */
namespace USDKDotNet
{
    public enum DriverOpenResult
    {
        Unknown = -1,
        Success = 0,
        Fail = 1,
        ManufacturerFail = 2,
        InvalidProduct = 3
    }
}
