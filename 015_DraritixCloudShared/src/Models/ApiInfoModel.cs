/*
 * Carries service metadata: product and build details, timing, requester address and port, and a
 * session count, with both Newtonsoft.Json and System.Text.Json attributes giving each property
 * the same name. Every member is a plain settable property except UptimeSec and MetadataType,
 * which are computed or fixed and have no setters.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// API metadata information.
    /// </summary>
    public class ApiInfoModel
    {
        [JsonProperty("MessageCode")]
        [JsonPropertyName("MessageCode")]
        public string? MessageCode { get; set; }

        [JsonProperty("MessageText")]
        [JsonPropertyName("MessageText")]
        public string? MessageText { get; set; }

        [JsonProperty("Successful")]
        [JsonPropertyName("Successful")]
        public bool? Successful { get; set; }

        [JsonProperty("IncludesSensitiveData")]
        [JsonPropertyName("IncludesSensitiveData")]
        public bool? IncludesSensitiveData { get; set; }

        /// <summary>
        /// Non-nullable, so if a caller never sets it, the instance serializes DateTime.MinValue
        /// instead of omitting the value.
        /// </summary>
        [JsonProperty("NowUtc")]
        [JsonPropertyName("NowUtc")]
        public DateTime NowUtc { get; set; }

        [JsonProperty("InstanceIdentification")]
        [JsonPropertyName("InstanceIdentification")]
        public string? InstanceIdentification { get; set; }

        [JsonProperty("RequestId")]
        [JsonPropertyName("RequestId")]
        public string? RequestId { get; set; }

        [JsonProperty("NumberOfSessions")]
        [JsonPropertyName("NumberOfSessions")]
        public int? NumberOfSessions { get; set; }

        [JsonProperty("EventUid")]
        [JsonPropertyName("EventUid")]
        public Guid EventUid { get; set; }

        [JsonProperty("IPAddressRequester")]
        [JsonPropertyName("IPAddressRequester")]
        public IPAddress? IPAddressRequester { get; set; }

        [JsonProperty("IPPortRequester")]
        [JsonPropertyName("IPPortRequester")]
        public ushort? IPPortRequester { get; set; }

        [JsonProperty("ProductVersion")]
        [JsonPropertyName("ProductVersion")]
        public string? ProductVersion { get; set; }

        [JsonProperty("ProductName")]
        [JsonPropertyName("ProductName")]
        public string? ProductName { get; set; }

        [JsonProperty("Source")]
        [JsonPropertyName("Source")]
        public string? Source { get; set; }

        [JsonProperty("Company")]
        [JsonPropertyName("Company")]
        public string? Company { get; set; }

        [JsonProperty("BuildDateUtc")]
        [JsonPropertyName("BuildDateUtc")]
        public DateTime? BuildDateUtc { get; set; }

        [JsonProperty("LastChangeDateUtc")]
        [JsonPropertyName("LastChangeDateUtc")]
        public DateTime? LastChangeDateUtc { get; set; }

        [JsonProperty("ProcessStartUtc")]
        [JsonPropertyName("ProcessStartUtc")]
        public DateTime? ProcessStartUtc { get; set; }

        /// <summary>
        /// Computed from the current clock on every read, so each serialization gives a fresh
        /// value; it has no setter and is not read back from JSON.
        /// </summary>
        [JsonProperty("UptimeSec")]
        [JsonPropertyName("UptimeSec")]
        public long? UptimeSec
        {
            get
            {
                // Without a recorded start time the uptime is unknown and is reported as null, not
                // zero.
                if (!ProcessStartUtc.HasValue)
                {
                    return null;
                }

                // The cast truncates fractional seconds toward zero: a process started 90.7
                // seconds ago reports 90.
                return (long)(DateTime.UtcNow - ProcessStartUtc.Value).TotalSeconds;
            }
        }

        /// <summary>
        /// Fixed to this class's full name by its initializer; because it is get-only, it is only
        /// written out.
        /// </summary>
        [JsonProperty("MetadataType")]
        [JsonPropertyName("MetadataType")]
        public string? MetadataType { get; } = typeof(ApiInfoModel).FullName;
    }
}
