/*
 * Wraps incremental rows as a list of named arrays, with attributes for both Newtonsoft.Json and
 * System.Text.Json so they use the same property names.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Holds incremental synchronization data of Exact Online.
/// </summary>
internal class ExactOnlineIncrementalData {
    /// <summary>
    /// If Data is null, the count comes out empty.
    /// </summary>
    public override string ToString() => $"{this.Data?.Count:N0} rows";

    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(ExactOnlineIncrementalData).FullName;

    [JsonProperty("Data", Order = 10)]
    [JsonPropertyName("Data")]
    [JsonPropertyOrder(10)]
    public List<NamedArray> Data { get; set; } = new();
}
