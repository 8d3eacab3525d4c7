/*
 * Holds an organization resource from Calendly JSON, which Root wraps under the 'resource' key.
 * Each property carries both Newtonsoft.Json and System.Text.Json names, so either serializer maps
 * the same snake_case keys.
 */
using System;
using Newtonsoft.Json;

// ReSharper disable InconsistentNaming
// ReSharper disable RedundantUsingDirective

namespace Draritix.Data.Providers.Calendly.Organization;

/// <summary>
/// Class for the JSON structure returned by the Calendly API.
/// 
/// </summary>
public class Resource
{
    /// <summary>
    /// Nullable, so a missing or null created_at stays null rather than DateTime.MinValue.
    /// </summary>
    [JsonProperty("created_at")]
    [System.Text.Json.Serialization.JsonPropertyName("created_at")]
    public DateTime? CreatedAtUtc { get; set; }

    [JsonProperty("name")]
    [System.Text.Json.Serialization.JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonProperty("plan")]
    [System.Text.Json.Serialization.JsonPropertyName("plan")]
    public string Plan { get; set; }

    [JsonProperty("stage")]
    [System.Text.Json.Serialization.JsonPropertyName("stage")]
    public string Stage { get; set; }

    [JsonProperty("updated_at")]
    [System.Text.Json.Serialization.JsonPropertyName("updated_at")]
    public DateTime? UpdatedAtUtc { get; set; }

    [JsonProperty("uri")]
    [System.Text.Json.Serialization.JsonPropertyName("uri")]
    public string Uri { get; set; }
}
