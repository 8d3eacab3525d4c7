namespace Draritix.Data.Providers.ExactOnline;

using Newtonsoft.Json;

using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Incremental data in Exact Online. 
/// </summary>
[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
class ExactOnlineIncrementalData
{
    /// <summary>
    /// Textual presentation of the data.
    /// </summary>
    /// <returns>Textual presentation of the data.</returns>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public override string ToString()
    {
        // This shows only the row count. With Data set to null, nothing is rendered before " rows"
        // rather than 0.
        return $"{Data?.Count:N0} rows";
    }

    /// <summary>
    /// Schema version of this meta-data metadata.
    /// </summary>
    [JsonProperty(PropertyName = "MetadataType")]
    public string MetadataType { get; } = typeof(ExactOnlineIncrementalData).FullName;

    /// <summary>
    /// Incremental data to store in the cache.
    /// </summary>
    [JsonProperty(PropertyName = "Data", Order = 5000)]
    public  List<NamedArray>?
      Data { get; set; } = new List<NamedArray>();

}
