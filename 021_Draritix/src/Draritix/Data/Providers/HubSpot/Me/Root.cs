/*
 * Models an account-details response holding the portal id, time zone, account type, currency and
 * UTC offset, readable by both Json.NET and System.Text.Json.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

using DateTime = System.DateTime;

namespace Draritix.Data.Providers.HubSpot.Me
{
    public class Root
    {
        [JsonProperty("portalId")]
        [JsonPropertyName("portalId")]
        public int PortalId { get; set; }

        [JsonProperty("timeZone")]
        [JsonPropertyName("timeZone")]
        public string TimeZone { get; set; }

        [JsonProperty("accountType")]
        [JsonPropertyName("accountType")]
        public string AccountType { get; set; }

        [JsonProperty("currency")]
        [JsonPropertyName("currency")]
        public string Currency { get; set; }

        [JsonProperty("utcOffset")]
        [JsonPropertyName("utcOffset")]
        public string UtcOffset { get; set; }

        /// <summary>
        /// Non-nullable, like PortalId: a missing field leaves 0, and a JSON null makes either
        /// serializer throw. An offset of -5 hours would be -18000000 here.
        /// </summary>
        [JsonProperty("utcOffsetMilliseconds")]
        [JsonPropertyName("utcOffsetMilliseconds")]
        public int UtcOffsetMilliseconds { get; set; }
    }
}
