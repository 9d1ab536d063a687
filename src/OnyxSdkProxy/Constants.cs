/*
 * Shared limits; MaxSDKMessage is the StringBuilder capacity used for text returned by SDK calls.
 */
namespace OnyxSdkProxy
{
    internal class Constants
    {
        public const int LogItemLimit = 50000;
        public const int LogTimeLimit = 60;
        public const int MaxSDKMessage = 255;
    }
}
