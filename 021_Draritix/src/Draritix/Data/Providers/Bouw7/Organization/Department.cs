/*
 * Maps a department record from JSON, nesting its Branch, which in turn nests a Division, plus its
 * work-in-progress settings.
 */
namespace Draritix.Data.Providers.Bouw7.Organization;

using Newtonsoft.Json;
using Text = System.Text.Json.Serialization;

public class Department
{
    [JsonProperty("id")]
    [Text.JsonPropertyName("id")]
    public int Id { get; set; }

    [JsonProperty("name")]
    [Text.JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonProperty("color")]
    [Text.JsonPropertyName("color")]
    public string Color { get; set; }

    /// <summary>
    /// A missing isActive key leaves false, which reads the same as an inactive department.
    /// </summary>
    [JsonProperty("isActive")]
    [Text.JsonPropertyName("isActive")]
    public bool IsActive { get; set; }

    [JsonProperty("branch")]
    [Text.JsonPropertyName("branch")]
    public Branch Branch { get; set; }

    [JsonProperty("workInProgressSettings")]
    [Text.JsonPropertyName("workInProgressSettings")]
    public WorkInProgressSettings WorkInProgressSettings { get; set; }

    /// <summary>
    /// Timestamps and users are kept as raw strings, not parsed into DateTime or ActingUser, so no
    /// date parsing happens here and callers get the text exactly as sent.
    /// </summary>
    [JsonProperty("createdAt")]
    [Text.JsonPropertyName("createdAt")]
    public string CreatedAt { get; set; }

    [JsonProperty("createdBy")]
    [Text.JsonPropertyName("createdBy")]
    public string CreatedBy { get; set; }

    [JsonProperty("updatedAt")]
    [Text.JsonPropertyName("updatedAt")]
    public string UpdatedAt { get; set; }

    [JsonProperty("updatedBy")]
    [Text.JsonPropertyName("updatedBy")]
    public string UpdatedBy { get; set; }
} // Department
