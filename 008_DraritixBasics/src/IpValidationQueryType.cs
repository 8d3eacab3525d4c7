namespace Draritix.Basics;

/// <summary>
/// Contains IP validation result query types.
/// </summary>
public class IpValidationQueryType
{
        /// <summary>
        /// The query is using locally, hard-coded values.
        /// </summary>
        public const string Code = "code";

        /// <summary>
        /// The query is using local configuration files.
        /// </summary>
        public const string Configuration = "configuration";

        /// <summary>
        /// The query is mentioning the Spamhaus data service.
        /// </summary>
        public const string SpamHaus = "spamhaus";

        /// <summary>
        /// Unknown source.
        /// </summary>
        public const string Unknown = "unknown";

        /// <summary>
        /// The query is mentioning the MaxMind Insights data service.
        /// </summary>
        public const string MaxMindInsights = "mmi";

        /// <summary>
        /// The query is mentioning the MaxMind Country website.
        /// </summary>
        public const string MaxMindCountry = "mmc";

        /// <summary>
        /// The query is mentioning the MaxMind Country database.
        /// </summary>
        public const string MaxMindCountryDatabase = "mmd";

        /// <summary>
        /// Constructor.
        /// </summary>
        public IpValidationQueryType()
        {
        }
}
