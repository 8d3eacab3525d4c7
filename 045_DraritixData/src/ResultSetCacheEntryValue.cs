using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data;

/// <summary>
/// One cached result set, keyed by its unique identifier.
/// </summary>
[JsonDocumentation("One cached result set, keyed by its unique identifier.", Title = "Result Set Cache Entry", AvailableSince = "17.32")]
public class ResultSetCacheEntryValue
{
  /// <summary>
  /// Creates a new identifier value.
  /// </summary>
  /// <param name="id">Identifier of the cached result set.</param>
  /// <param name="resultSet">The cached result set.</param>
  public ResultSetCacheEntryValue(string? id, YieldedResultSet? resultSet)
  {
    // Both values may be null, for instance when created before the result set is known.
    Id = id;
    ResultSet = resultSet;
  }

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Data.ResultSetCacheEntryValue,
  /// which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Data.ResultSetCacheEntryValue, which tells a reader what shape the JSON has.", Example = "Draritix.Data.ResultSetCacheEntryValue", AvailableSince = "24.0")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(ResultSetCacheEntryValue).FullName!;

  /// <summary>
  /// Unique identifier of the cached result set.
  /// </summary>
  [JsonDocumentation("Unique identifier of the cached result set.", AvailableSince = "17.32")]
  [JsonProperty(PropertyName = "e")]
  [JsonPropertyName("e")]
  public string? Id { get; set; }

  /// <summary>
  /// The cached result set.
  /// </summary>
  [JsonDocumentation("The cached result set.", AvailableSince = "17.32")]
  [JsonProperty(PropertyName = "rs")]
  [JsonPropertyName("rs")]
  public YieldedResultSet? ResultSet { get; set; }
}
