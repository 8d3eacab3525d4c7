/*
 * Carries optional ordering, paging, field-selection and context settings for a request, each
 * serialized under a lower-case key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Request
{
    public class SortAndLimit
    {
        /// <summary>
        /// Under Newtonsoft.Json a null property is left out, so unset settings are absent rather
        /// than sent as null. The System.Text.Json attributes only rename, and that serializer
        /// keeps nulls unless its options drop them.
        /// </summary>
        [JsonProperty("order", NullValueHandling = NullValueHandling.Ignore)]
        [JsonPropertyName("order")]
        public string? Order { get; set; }

        [JsonProperty("limit", NullValueHandling = NullValueHandling.Ignore)]
        [JsonPropertyName("limit")]
        public int? Limit { get; set; }

        [JsonProperty("offset", NullValueHandling = NullValueHandling.Ignore)]
        [JsonPropertyName("offset")]
        public int? Offset { get; set; }

        [JsonProperty("fields", NullValueHandling = NullValueHandling.Ignore)]
        [JsonPropertyName("fields")]
        public string[]? Fields { get; set; }

        [JsonProperty("context", NullValueHandling = NullValueHandling.Ignore)]
        [JsonPropertyName("context")]
        public Dictionary<string, object?>? Context { get; set; }
    }
}
