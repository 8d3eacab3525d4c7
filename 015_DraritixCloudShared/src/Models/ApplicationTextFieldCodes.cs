namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Application translation field codes that are reserved by Cloud contracts.
    /// </summary>
    public static class ApplicationTextFieldCodes
    {
        /// <summary>Display name translation field.</summary>
        public const string Name = "NAME";

        /// <summary>Short catalogue marketing text.</summary>
        public const string Tagline = "TAGLINE";

        /// <summary>Long catalogue marketing description.</summary>
        public const string Description = "DESCRIPTION";

        /// <summary>Free text pricing model description aligned with Licensing.</summary>
        public const string PricingModel = "PRICING_MODEL";

        /// <summary>Data usage note shown in the store.</summary>
        public const string DataUsageDescription = "DATA_USAGE_DESCRIPTION";

        /// <summary>Hosting region shown in the store.</summary>
        public const string DataLocation = "DATA_LOCATION";

        /// <summary>Media caption field.</summary>
        public const string Caption = "CAPTION";
    }
}
