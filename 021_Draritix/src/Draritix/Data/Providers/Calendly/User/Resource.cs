/*
 * Describes a user read from JSON, with the same dual serializer names, so Newtonsoft and
 * System.Text.Json bind identical snake_case keys to these nullable properties.
 */
using System;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Calendly.User;

public class Resource
{
    [JsonProperty("uri"), JsonPropertyName("uri")]
    public string? Uri { get; set; }
    [JsonProperty("name"), JsonPropertyName("name")]
    public string? Name { get; set; }
    [JsonProperty("slug"), JsonPropertyName("slug")]
    public string? Slug { get; set; }
    [JsonProperty("email"), JsonPropertyName("email")]
    public string? Email { get; set; }
    [JsonProperty("scheduling_url"), JsonPropertyName("scheduling_url")]
    public string? SchedulingUrl { get; set; }
    [JsonProperty("timezone"), JsonPropertyName("timezone")]
    public string? Timezone { get; set; }
    [JsonProperty("avatar_url"), JsonPropertyName("avatar_url")]
    public string? AvatarUrl { get; set; }
    /// <summary>
    /// The Utc suffix is only in the name; turning the created_at and updated_at values into
    /// DateTime is left to whichever serializer reads them.
    /// </summary>
    [JsonProperty("created_at"), JsonPropertyName("created_at")]
    public DateTime? CreatedAtUtc { get; set; }
    [JsonProperty("updated_at"), JsonPropertyName("updated_at")]
    public DateTime? UpdatedAtUtc { get; set; }
    /// <summary>
    /// Holds the organization as a plain string, not as an Organization.Resource object.
    /// </summary>
    [JsonProperty("current_organization"), JsonPropertyName("current_organization")]
    public string? CurrentOrganization { get; set; }
    [JsonProperty("resource_type"), JsonPropertyName("resource_type")]
    public string? ResourceType { get; set; }
}
