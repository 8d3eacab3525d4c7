/*
 * Holds the deserialized shape of a Stack Exchange network response that lists a user's accounts
 * across sites: a wrapper with paging and quota fields around a list of per-site account records.
 * Each property carries both a Newtonsoft.Json and a System.Text.Json name attribute, so either
 * serializer maps the same snake_case keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.StackExchange.Network
{
    /// <summary>
    /// One account record per site. Numeric fields stay at zero when their key is absent from the
    /// JSON, and badge_counts stays null.
    /// </summary>
    public class AssociatedAccount
    {
        [JsonProperty("badge_counts")]
        [System.Text.Json.Serialization.JsonPropertyName("badge_counts")]
        public BadgeCounts badge_counts { get; set; }
        [JsonProperty("question_count")]
        [System.Text.Json.Serialization.JsonPropertyName("question_count")]
        public int question_count { get; set; }
        [JsonProperty("answer_count")]
        [System.Text.Json.Serialization.JsonPropertyName("answer_count")]
        public int answer_count { get; set; }
        /// <summary>
        /// Both dates are kept as plain int values rather than DateTime, so any conversion to a
        /// calendar time is left to the caller.
        /// </summary>
        [JsonProperty("last_access_date")]
        [System.Text.Json.Serialization.JsonPropertyName("last_access_date")]
        public int last_access_date { get; set; }
        [JsonProperty("creation_date")]
        [System.Text.Json.Serialization.JsonPropertyName("creation_date")]
        public int creation_date { get; set; }
        [JsonProperty("account_id")]
        [System.Text.Json.Serialization.JsonPropertyName("account_id")]
        public int account_id { get; set; }
        [JsonProperty("reputation")]
        [System.Text.Json.Serialization.JsonPropertyName("reputation")]
        public int reputation { get; set; }
        [JsonProperty("user_id")]
        [System.Text.Json.Serialization.JsonPropertyName("user_id")]
        public int user_id { get; set; }
        [JsonProperty("site_url")]
        [System.Text.Json.Serialization.JsonPropertyName("site_url")]
        public string site_url { get; set; }
        [JsonProperty("site_name")]
        [System.Text.Json.Serialization.JsonPropertyName("site_name")]
        public string site_name { get; set; }
    }

    public class AssociatedAccounts
    {
        /// <summary>
        /// Stays null, not empty, when the JSON has no items key, so check it before iterating.
        /// </summary>
        [JsonProperty("items")]
        [System.Text.Json.Serialization.JsonPropertyName("items")]
        public List<AssociatedAccount> items { get; set; }
        [JsonProperty("has_more")]
        [System.Text.Json.Serialization.JsonPropertyName("has_more")]
        public bool has_more { get; set; }
        /// <summary>
        /// quota_max and quota_remaining are copied straight from the response, and nothing here
        /// checks or enforces them.
        /// </summary>
        [JsonProperty("quota_max")]
        [System.Text.Json.Serialization.JsonPropertyName("quota_max")]
        public int quota_max { get; set; }
        [JsonProperty("quota_remaining")]
        [System.Text.Json.Serialization.JsonPropertyName("quota_remaining")]
        public int quota_remaining { get; set; }
    }
}
