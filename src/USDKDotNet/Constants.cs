/*
 * Holds MaxSDKMessage, a shared integer constant set to 255.
 */
namespace USDKDotNet
{
    public static class Constants
    {
        public const int MaxSDKMessage = 255;
    }
}
