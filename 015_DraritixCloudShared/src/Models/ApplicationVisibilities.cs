namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Distribution visibility codes for Draritix Cloud applications.
    /// </summary>
    public static class ApplicationVisibilities
    {
        /// <summary>The application is visible only to its owner organisation.</summary>
        public const string Private = "PRIVATE";

        /// <summary>The application is visible only to its owner and explicitly connected organisations.</summary>
        public const string Customers = "CUSTOMERS";

        /// <summary>The application is visible in the Cloud App Store.</summary>
        public const string Public = "PUBLIC";
    }
}
