/*
 * Describes an organization read from JSON; each property carries both a Newtonsoft and a
 * System.Text.Json name, so either serializer binds the same snake_case keys.
 */
using System;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Calendly.Organization
{
    public class Resource
    {
        /// <summary>
        /// Every property is nullable, so a missing key leaves null rather than a default date or
        /// empty string.
        /// </summary>
        [JsonProperty("created_at"), JsonPropertyName("created_at")]
        public DateTime? CreatedAtUtc { get; set; }
        [JsonProperty("name"), JsonPropertyName("name")]
        public string? Name { get; set; }
        [JsonProperty("plan"), JsonPropertyName("plan")]
        public string? Plan { get; set; }
        [JsonProperty("stage"), JsonPropertyName("stage")]
        public string? Stage { get; set; }
        [JsonProperty("updated_at"), JsonPropertyName("updated_at")]
        public DateTime? UpdatedAtUtc { get; set; }
        [JsonProperty("uri"), JsonPropertyName("uri")]
        public string? Uri { get; set; }
    }
}
