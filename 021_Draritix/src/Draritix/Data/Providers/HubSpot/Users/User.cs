/*
 * Maps a user record from snake_case JSON keys, with matching Newtonsoft.Json and System.Text.Json
 * attributes on each property so either serializer binds the same keys. The class is plain data
 * with no logic. Value-typed members take their defaults when a key is absent: 0 for Type,
 * Verified and Pmi, false for UsePmi, and DateTime.MinValue for both timestamps. An absent key
 * therefore looks like a real value.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.HubSpot.Users;

public class User
{
    [JsonProperty("id")]
    [System.Text.Json.Serialization.JsonPropertyName("id")]
    public string Id { get; set; }

    [JsonProperty("first_name")]
    [System.Text.Json.Serialization.JsonPropertyName("first_name")]
    public string FirstName { get; set; }

    [JsonProperty("last_name")]
    [System.Text.Json.Serialization.JsonPropertyName("last_name")]
    public string LastName { get; set; }
    [JsonProperty("email")]
    [System.Text.Json.Serialization.JsonPropertyName("email")]
    public string Email { get; set; }
    [JsonProperty("type")]
    [System.Text.Json.Serialization.JsonPropertyName("type")]
    public int Type { get; set; }
    [JsonProperty("role_name")]
    [System.Text.Json.Serialization.JsonPropertyName("role_name")]
    public string RoleName { get; set; }
    /// <summary>
    /// A long rather than an int, so numbers beyond the int range still fit.
    /// </summary>
    [JsonProperty("pmi")]
    [System.Text.Json.Serialization.JsonPropertyName("pmi")]
    public long Pmi { get; set; }
    [JsonProperty("use_pmi")]
    [System.Text.Json.Serialization.JsonPropertyName("use_pmi")]
    public bool UsePmi { get; set; }

    [JsonProperty("personal_meeting_url")]
    [System.Text.Json.Serialization.JsonPropertyName("personal_meeting_url")]
    public string PersonalMeetingUrl { get; set; }

    [JsonProperty("timezone")]
    [System.Text.Json.Serialization.JsonPropertyName("timezone")]
    public string Timezone { get; set; }
    /// <summary>
    /// An int rather than a bool, so a numeric JSON value binds here, while true or false fails to
    /// convert.
    /// </summary>
    [JsonProperty("verified")]
    [System.Text.Json.Serialization.JsonPropertyName("verified")]
    public int Verified { get; set; }
    [JsonProperty("dept")]
    [System.Text.Json.Serialization.JsonPropertyName("dept")]
    public string Dept { get; set; }
    /// <summary>
    /// Non-nullable, so the serializer parses the JSON date string into a DateTime, and an explicit
    /// null makes deserialization fail. The same applies to LastLoginTime.
    /// </summary>
    [JsonProperty("created_at")]
    [System.Text.Json.Serialization.JsonPropertyName("created_at")]
    public DateTime CreatedAt { get; set; }
    [JsonProperty("last_login_time")]
    [System.Text.Json.Serialization.JsonPropertyName("last_login_time")]
    public DateTime LastLoginTime { get; set; }
    [JsonProperty("host_key")]
    [System.Text.Json.Serialization.JsonPropertyName("host_key")]
    public string HostKey { get; set; }
    [JsonProperty("jid")]
    [System.Text.Json.Serialization.JsonPropertyName("jid")]
    public string Jid { get; set; }

    /// <summary>
    /// Elements are kept untyped: JToken under Newtonsoft.Json and JsonElement under
    /// System.Text.Json. The list is null when the key is absent, and the same applies to
    /// ImGroupIds.
    /// </summary>
    [JsonProperty("group_ids")]
    [System.Text.Json.Serialization.JsonPropertyName("group_ids")]
    public List<object> GroupIds { get; set; }

    [JsonProperty("im_group_ids")]
    [System.Text.Json.Serialization.JsonPropertyName("im_group_ids")]
    public List<object> ImGroupIds { get; set; }

    [JsonProperty("account_id")]
    [System.Text.Json.Serialization.JsonPropertyName("account_id")]
    public string AccountId { get; set; }
    [JsonProperty("language")]
    [System.Text.Json.Serialization.JsonPropertyName("language")]
    public string Language { get; set; }
    [JsonProperty("phone_country")]
    [System.Text.Json.Serialization.JsonPropertyName("phone_country")]
    public string PhoneCountry { get; set; }
    [JsonProperty("phone_number")]
    [System.Text.Json.Serialization.JsonPropertyName("phone_number")]
    public string PhoneNumber { get; set; }
    [JsonProperty("status")]
    [System.Text.Json.Serialization.JsonPropertyName("status")]
    public string Status { get; set; }
}
