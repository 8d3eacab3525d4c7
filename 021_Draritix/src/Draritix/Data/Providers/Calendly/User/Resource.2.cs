/*
 * Holds a user resource from Calendly JSON, which User.Root wraps under the 'resource' key. Each
 * property is named for both Newtonsoft.Json and System.Text.Json, so either serializer fills the
 * same properties from the snake_case keys, and properties whose key is absent keep their
 * defaults.
 */
using System;
using Newtonsoft.Json;

// ReSharper disable InconsistentNaming
// ReSharper disable RedundantUsingDirective

namespace Draritix.Data.Providers.Calendly.User;

/// <summary>
/// Class for the JSON structure returned by the Calendly API.
/// 
/// </summary>
public class Resource
{
    /// <summary>
    /// Read as a plain string rather than System.Uri, so no URI parsing happens during
    /// deserialization.
    /// </summary>
    [JsonProperty("uri")]
    [System.Text.Json.Serialization.JsonPropertyName("uri")]
    public string Uri { get; set; }

    [JsonProperty("name")]
    [System.Text.Json.Serialization.JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonProperty("slug")]
    [System.Text.Json.Serialization.JsonPropertyName("slug")]
    public string Slug { get; set; }

    [JsonProperty("email")]
    [System.Text.Json.Serialization.JsonPropertyName("email")]
    public string Email { get; set; }

    [JsonProperty("scheduling_url")]
    [System.Text.Json.Serialization.JsonPropertyName("scheduling_url")]
    public string SchedulingUrl { get; set; }

    [JsonProperty("timezone")]
    [System.Text.Json.Serialization.JsonPropertyName("timezone")]
    public string Timezone { get; set; }

    [JsonProperty("avatar_url")]
    [System.Text.Json.Serialization.JsonPropertyName("avatar_url")]
    public string AvatarUrl { get; set; }

    /// <summary>
    /// Nullable, so an absent or null timestamp stays null rather than DateTime.MinValue; the same
    /// holds for updated_at.
    /// </summary>
    [JsonProperty("created_at")]
    [System.Text.Json.Serialization.JsonPropertyName("created_at")]
    public DateTime? CreatedAtUtc { get; set; }

    [JsonProperty("updated_at")]
    [System.Text.Json.Serialization.JsonPropertyName("updated_at")]
    public DateTime? UpdatedAtUtc { get; set; }

    /// <summary>
    /// Kept as a plain string rather than as an Organization.Resource object.
    /// </summary>
    [JsonProperty("current_organization")]
    [System.Text.Json.Serialization.JsonPropertyName("current_organization")]
    public string CurrentOrganization { get; set; }

    [JsonProperty("resource_type")]
    [System.Text.Json.Serialization.JsonPropertyName("resource_type")]
    public string ResourceType { get; set; }
}
