namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Reserved catalogue labels for App Store browse placement.
    /// </summary>
    public static class AppStoreLabels
    {
        /// <summary>Featured storefront placement label.</summary>
        public const string Storefront = "STOREFRONT";
    }
}
