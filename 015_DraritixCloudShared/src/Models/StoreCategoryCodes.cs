namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Catalogue category codes for the App Store.
    /// </summary>
    public static class StoreCategoryCodes
    {
        /// <summary>Finance software category code.</summary>
        public const string Finance = "finance";

        /// <summary>Reporting and analytics software category code.</summary>
        public const string Reporting = "reporting";

        /// <summary>Integration software category code.</summary>
        public const string Integration = "integration";

        /// <summary>Sales software category code.</summary>
        public const string Sales = "sales";

        /// <summary>Purchasing software category code.</summary>
        public const string Purchasing = "purchasing";

        /// <summary>Human resources software category code.</summary>
        public const string HumanResources = "hr";

        /// <summary>Productivity software category code.</summary>
        public const string Productivity = "productivity";

        /// <summary>Compliance software category code.</summary>
        public const string Compliance = "compliance";
    }
}
