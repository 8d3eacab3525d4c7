using Draritix.Basics;
using Draritix.Web.Core.AttackPrevention;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Web.Core.AttackPrevention
{
    /// <summary>
    /// Base attack prevention setting, which answers requests for paths typically probed by vulnerability scanners with
    /// HTTP 404 and blocks a client IP address which keeps probing.
    /// </summary>
    [JsonDocumentation(
        description: "Settings of attack prevention, which answers requests for paths typically probed by vulnerability scanners with HTTP 404 and blocks a client IP address which keeps probing.",
        Title = "Attack Prevention Settings",
        AvailableSince = "24.0"
       )]
    public class AttackPreventionConfig
    {
        /// <summary>
        /// Full name of the .NET type of this object, <see cref="AttackPreventionConfig"/>,
        /// which tells a reader what shape the JSON has.
        /// </summary>
        [JsonDocumentation(
            description: "Full name of the .NET type of this object, Draritix.Web.Core.AttackPrevention.AttackPreventionConfig, which tells a reader what shape the JSON has.",
            Example = "Draritix.Web.Core.AttackPrevention.AttackPreventionConfig",
           AvailableSince = "24.0"
       )]
        [JsonProperty("MetadataType")]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        public string MetadataType => this.typeName;

        /// <summary>
        /// Computed per instance from the type itself, so MetadataType always names this class and
        /// is never read from configuration or JSON.
        /// </summary>
        private readonly string typeName = typeof(AttackPreventionConfig).FullName;

        /// <summary>
        /// Whether attack prevention is active.
        /// </summary>
        [JsonDocumentation(
            description: "Whether attack prevention is active.",
           AvailableSince = "26.0"
       )]
        [JsonProperty("Enabled")]
        [System.Text.Json.Serialization.JsonPropertyName("Enabled")]
        [ConfigurationKeyName("Enabled")]
        public bool Enabled { get; set; }

        /// <summary>
        /// Number of seconds a client IP address stays blocked, counted from its first probing request.
        /// </summary>
        [JsonDocumentation(
            description: "Number of seconds a client IP address stays blocked, counted from its first probing request.",
            Default = 900,
           AvailableSince = "24.0"
       )]
        [JsonProperty("BlockDurationSec")]
        [System.Text.Json.Serialization.JsonPropertyName("BlockDurationSec")]
        [ConfigurationKeyName("BlockDurationSec")]
        public int? BlockDurationSec { get; set; }
        
        /// <summary>
        /// Number of probing requests from one client IP address after which all its requests are refused until
        /// the block expires.
        /// </summary>
        [JsonDocumentation(
            description: "Number of probing requests from one client IP address after which all its requests are refused until the block expires.",
            Default = 10,
           AvailableSince = "24.0"
       )]
        [JsonProperty("MaxHitsBeforeBlock")]
        [System.Text.Json.Serialization.JsonPropertyName("MaxHitsBeforeBlock")]
        [ConfigurationKeyName("MaxHitsBeforeBlock")]
        public int? MaxHitsBeforeBlock { get; set; }

        /// <summary>
        /// Paths, matched in full and regardless of case, which are answered with HTTP 404 and counted as a probe on
        /// top of the built-in list.
        /// </summary>
        [JsonDocumentation(
            description: "Paths, matched in full and regardless of case, which are answered with HTTP 404 and counted as a probe on top of the built-in list.",
           AvailableSince = "27.1"
       )]
        [JsonProperty("AdditionalPaths")]
        [System.Text.Json.Serialization.JsonPropertyName("AdditionalPaths")]
        [ConfigurationKeyName("AdditionalPaths")]
        public string[] AdditionalPaths { get; set; }

        /// <summary>
        /// Path starts, regardless of case, which are answered with HTTP 404 and counted as a probe on top of the
        /// built-in list.
        /// </summary>
        [JsonDocumentation(
            description: "Path starts, regardless of case, which are answered with HTTP 404 and counted as a probe on top of the built-in list.",
           AvailableSince = "27.1"
       )]
        [JsonProperty("AdditionalPathPrefixes")]
        [System.Text.Json.Serialization.JsonPropertyName("AdditionalPathPrefixes")]
        [ConfigurationKeyName("AdditionalPathPrefixes")]
        public string[] AdditionalPathPrefixes { get; set; }

        /// <summary>
        /// Path ends, regardless of case, which are answered with HTTP 404 and counted as a probe on top of the
        /// built-in list.
        /// </summary>
        [JsonDocumentation(
            description: "Path ends, regardless of case, which are answered with HTTP 404 and counted as a probe on top of the built-in list.",
           AvailableSince = "27.1"
       )]
        [JsonProperty("AdditionalPathSuffixes")]
        [System.Text.Json.Serialization.JsonPropertyName("AdditionalPathSuffixes")]
        [ConfigurationKeyName("AdditionalPathSuffixes")]
        public string[] AdditionalPathSuffixes { get; set; }

        /// <summary>
        /// Path fragments, regardless of case, which are answered with HTTP 404 and counted as a probe on top of the
        /// built-in list.
        /// </summary>
        [JsonDocumentation(
            description: "Path fragments, regardless of case, which are answered with HTTP 404 and counted as a probe on top of the built-in list.",
           AvailableSince = "27.1"
       )]
        [JsonProperty("AdditionalPathFragments")]
        [System.Text.Json.Serialization.JsonPropertyName("AdditionalPathFragments")]
        [ConfigurationKeyName("AdditionalPathFragments")]
        public string[] AdditionalPathFragments { get; set; }

        /// <summary>
        /// Number of distinct paths one client IP address may get answered with HTTP 404, or refused with HTTP 451
        /// for its location, within a minute before it is blocked; 0 switches this off.
        /// </summary>
        [JsonDocumentation(
            description: "Number of distinct paths one client IP address may get answered with HTTP 404, or refused with HTTP 451 for its location, within a minute before it is blocked; 0 switches this off.",
            Default = 50,
           AvailableSince = "27.1"
       )]
        [JsonProperty("MaxDistinctNotFoundPathsPerMinute")]
        [System.Text.Json.Serialization.JsonPropertyName("MaxDistinctNotFoundPathsPerMinute")]
        [ConfigurationKeyName("MaxDistinctNotFoundPathsPerMinute")]
        public int? MaxDistinctNotFoundPathsPerMinute { get; set; }

    }
}
