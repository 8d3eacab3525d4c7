using System;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data
{
    /// <summary>
    /// Message of an OData 3 error, in a language.
    /// </summary>
    [JsonDocumentation("Message of an OData 3 error, in a language.", Title = "OData 3 Error Message", AvailableSince = "22.0")]
    public class OData3ErrorMessage
    {
        /// <summary>
        /// Language of the message, as a language tag.
        /// </summary>
        [JsonDocumentation("Language of 'Value', as a language code.", Example = "en", AvailableSince = "22.0")]
        [JsonProperty("lang")]
        [System.Text.Json.Serialization.JsonPropertyName("lang")]
        public string Lang { get; set; }

        /// <summary>
        /// Text of the error message.
        /// </summary>
        [JsonDocumentation("Text of the error message.", AvailableSince = "22.0")]
        [JsonProperty("value")]
        [System.Text.Json.Serialization.JsonPropertyName("value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// Body of an OData 3 error: its code and message, and the moment, documentation and natural key
    /// Draritix adds when it raises one.
    /// </summary>
    [JsonDocumentation("Body of an OData 3 error: its code and message, and the moment, documentation and natural key Draritix adds when it raises one.", Title = "OData 3 Error Body", AvailableSince = "22.0")]
    public class OData3ErrorBody
    {
        /// <summary>
        /// Moment the error was raised, in UTC.
        /// </summary>
        [JsonDocumentation("Moment this error was raised, in UTC, added by Draritix. Excluded from JSON: not part of the OData error, an Draritix addition read back separately.", AvailableSince = "22.0")]
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public DateTime? OccuredUtc { get; set; }

        /// <summary>
        /// Code of the error, as the platform names it.
        /// </summary>
        [JsonDocumentation("Code of the error, as the platform names it.", AvailableSince = "22.0")]
        [JsonProperty("code")]
        [System.Text.Json.Serialization.JsonPropertyName("code")]
        public string Code { get; set; }

        /// <summary>
        /// Message of the error.
        /// </summary>
        [JsonDocumentation("Message of the error.", AvailableSince = "22.0")]
        [JsonProperty("message")]
        [System.Text.Json.Serialization.JsonPropertyName("message")]
        public OData3ErrorMessage Message { get; set; }

        /// <summary>
        /// Further documentation of the error.
        /// </summary>
        [JsonDocumentation("Further documentation of the error, added by Draritix. Absent when there is none.", AvailableSince = "22.0")]
        [JsonProperty("documentation")]
        [System.Text.Json.Serialization.JsonPropertyName("documentation")]
        public string Documentation { get; set; }

        /// <summary>
        /// Key identifying what the error is about.
        /// </summary>
        [JsonDocumentation("Key identifying what the error is about, added by Draritix. Excluded from JSON: not part of the OData error, an Draritix addition read back separately.", AvailableSince = "22.0")]
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string NaturalKey { get; set; }
    }
}
