/*
 * Maps the metadata of a stored logo file from JSON: its name, extension, size, link and audit
 * fields.
 */
namespace Draritix.Data.Providers.Bouw7.Organization;

using Newtonsoft.Json;
using Text = System.Text.Json.Serialization;

public class Logo
{
    [JsonProperty("id")]
    [Text.JsonPropertyName("id")]
    public int Id { get; set; }

    [JsonProperty("modelType")]
    [Text.JsonPropertyName("modelType")]
    public string ModelType { get; set; }

    /// <summary>
    /// ModelType and ModelId are plain values; nothing here resolves them to another object.
    /// </summary>
    [JsonProperty("modelId")]
    [Text.JsonPropertyName("modelId")]
    public int ModelId { get; set; }

    [JsonProperty("name")]
    [Text.JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonProperty("size")]
    [Text.JsonPropertyName("size")]
    public int Size { get; set; }

    [JsonProperty("extension")]
    [Text.JsonPropertyName("extension")]
    public string Extension { get; set; }

    /// <summary>
    /// Kept as a string, so an invalid address is not caught during deserialization.
    /// </summary>
    [JsonProperty("uri")]
    [Text.JsonPropertyName("uri")]
    public string Uri { get; set; }

    /// <summary>
    /// Non-nullable DateTime: a missing createdAt or updatedAt leaves DateTime.MinValue, and a JSON
    /// null fails deserialization.
    /// </summary>
    [JsonProperty("createdAt")]
    [Text.JsonPropertyName("createdAt")]
    public System.DateTime CreatedAt { get; set; }

    [JsonProperty("createdBy")]
    [Text.JsonPropertyName("createdBy")]
    public string CreatedBy { get; set; }

    [JsonProperty("updatedAt")]
    [Text.JsonPropertyName("updatedAt")]
    public System.DateTime UpdatedAt { get; set; }

    [JsonProperty("updatedBy")]
    [Text.JsonPropertyName("updatedBy")]
    public string UpdatedBy { get; set; }
} // Logo
