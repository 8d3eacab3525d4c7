/*
 * Upper-case codes for first-use steps in the store: consent, install and two connect steps.
 */
namespace Draritix.Cloud.Shared.Models
{
    public static class StoreFirstUseSteps
    {
        public const string Consent = "CONSENT";
        public const string Install = "INSTALL";
        public const string ConnectExactOnline = "CONNECT_EXACT_ONLINE";
        public const string ConnectPlatform = "CONNECT_PLATFORM";
    }
}
