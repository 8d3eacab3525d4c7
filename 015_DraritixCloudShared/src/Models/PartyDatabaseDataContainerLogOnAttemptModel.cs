/*
 * Records one attempt to open a data container: its outcome code, the properties the driver
 * reported, the failure code and message, and whether the user started the attempt. Outcome is a
 * plain string whose intended values are the constants in the nested Outcomes class, but nothing
 * here checks it against them. The paired Newtonsoft.Json and System.Text.Json attributes give
 * identical JSON names, and MetadataType always reports this class's full name.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    [JsonDocumentation(
        "A single attempt to open a data container, its outcome, the driver's reported properties and, on failure, the exception raised."
      , AvailableSince = "27.0"
      , Title = "Party Database Data Container Log-On Attempt"
        )]
    public class PartyDatabaseDataContainerLogOnAttemptModel
    {
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyDatabaseDataContainerLogOnAttemptModel, which tells a reader what shape the JSON has."
          , AvailableSince = "27.0"
          , Example = "Draritix.Cloud.Shared.Models.PartyDatabaseDataContainerLogOnAttemptModel"
            )]
        [JsonProperty("MetadataType")]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        public string MetadataType
        {
            // Getter-only, filled by the initializer; deserialization cannot replace it.
            get;
        } = typeof(PartyDatabaseDataContainerLogOnAttemptModel).FullName;

        /// <summary>
        /// Expected to hold one of the Outcomes constants, such as "S" for a success; any other
        /// string, including null, is still accepted, so readers should compare against the
        /// constants.
        /// </summary>
        [JsonDocumentation("Outcome of this log-on attempt: succeeded, failed on this data container, or failed elsewhere in the database."
          , AvailableSince = "27.0"
          , Example = "S"
            )]
        [JsonProperty("Outcome")]
        [System.Text.Json.Serialization.JsonPropertyName("Outcome")]
        public string Outcome { get; set; }

        /// <summary>
        /// Null when no open driver was available; callers must check for null before reading it.
        /// </summary>
        [JsonDocumentation("Properties the driver reported when it opened this data container, or null when no open driver was available."
          , AvailableSince = "27.0"
            )]
        [JsonProperty("ProviderProperties")]
        [System.Text.Json.Serialization.JsonPropertyName("ProviderProperties")]
        public PartyDatabaseDataContainerProviderPropertiesModel ProviderProperties { get; set; }

        /// <summary>
        /// Paired with ExceptionMessage; both are meant to be set on failed outcomes and left null
        /// on success.
        /// </summary>
        [JsonDocumentation("Message code of the failure on this data container, present when the attempt failed."
          , AvailableSince = "27.0"
          , Example = "itgencld123"
            )]
        [JsonProperty("ExceptionCode")]
        [System.Text.Json.Serialization.JsonPropertyName("ExceptionCode")]
        public string ExceptionCode { get; set; }

        [JsonDocumentation("Message text of the failure on this data container, present when the attempt failed."
          , AvailableSince = "27.0"
            )]
        [JsonProperty("ExceptionMessage")]
        [System.Text.Json.Serialization.JsonPropertyName("ExceptionMessage")]
        public string ExceptionMessage { get; set; }

        /// <summary>
        /// Defaults to false, so an attempt that never sets it is recorded as automatic.
        /// </summary>
        [JsonDocumentation("Whether this attempt was a reauthentication explicitly started by the user, rather than an automatic log-on."
          , AvailableSince = "27.0"
            )]
        [JsonProperty("ManualReauthentication")]
        [System.Text.Json.Serialization.JsonPropertyName("ManualReauthentication")]
        public bool ManualReauthentication { get; set; }

        /// <summary>
        /// One-letter codes keep the Outcome value short in JSON; Failed marks a failure on this
        /// data container, and FailedElsewhere marks a failure elsewhere in the database.
        /// </summary>
        public static class Outcomes
        {
            public const string Succeeded = "S";
            public const string Failed = "F";
            public const string FailedElsewhere = "E";
        }
    }
}
