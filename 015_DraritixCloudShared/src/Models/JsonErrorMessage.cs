/*
 * Defines a JSON error payload that is internal to its assembly because the class has no access
 * modifier. Its properties are named the same for Newtonsoft.Json and System.Text.Json, and its
 * settable ones default to null or false until set.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Error message in JSON format.
    /// </summary>
    class JsonErrorMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JsonErrorMessage"/> class.
        /// </summary>
        public JsonErrorMessage()
        {
        }

        [JsonProperty("Uid")]
        [JsonPropertyName("Uid")]
        public Guid? Uid { get; set; }

        /// <summary>
        /// A plain bool, so it serializes as false unless a caller sets it, unlike the nullable
        /// fields beside it.
        /// </summary>
        [JsonProperty("Error")]
        [JsonPropertyName("Error")]
        public bool Error { get; set; }

        [JsonProperty("Message")]
        [JsonPropertyName("Message")]
        public string? Message { get; set; }

        [JsonProperty("MessageCode")]
        [JsonPropertyName("MessageCode")]
        public string? MessageCode { get; set; }

        [JsonProperty("KindRequest")]
        [JsonPropertyName("KindRequest")]
        public string? KindRequest { get; set; }

        [JsonProperty("NaturalKey")]
        [JsonPropertyName("NaturalKey")]
        public string? NaturalKey { get; set; }

        [JsonProperty("PartitionCode")]
        [JsonPropertyName("PartitionCode")]
        public string? PartitionCode { get; set; }

        [JsonProperty("RequestId")]
        [JsonPropertyName("RequestId")]
        public string? RequestId { get; set; }

        [JsonProperty("LoggingLevel")]
        [JsonPropertyName("LoggingLevel")]
        public string? LoggingLevel { get; set; }

        /// <summary>
        /// Tips holds JsonErrorTip items, a different type from the OnlineHelpTip list in
        /// ApiErrorResponse.
        /// </summary>
        [JsonProperty("Tips")]
        [JsonPropertyName("Tips")]
        public List<JsonErrorTip>? Tips { get; set; }

        /// <summary>
        /// Get-only and initialized to this class's full name, so it is emitted on write and
        /// ignored on read.
        /// </summary>
        [JsonProperty("MetadataType")]
        [JsonPropertyName("MetadataType")]
        public string? MetadataType { get; } = typeof(JsonErrorMessage).FullName;
    }
}
