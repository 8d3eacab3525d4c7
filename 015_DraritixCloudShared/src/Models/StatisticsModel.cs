/*
 * Carries one statistic value both as a database row and as JSON, with each property given the
 * same JSON name under Newtonsoft and System.Text.Json so that either serializer produces the same
 * shape.
 */
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

[JsonDocumentation("A single named statistic value, grouped under a group and key, used to build dashboards.",
  Title = "Statistics",
  AvailableSince = "20.0"
  )]
public class StatisticsModel
{
  [JsonDocumentation("Group this statistic belongs to.",
    Example = "Usage",
    AvailableSince = "20.0"
    )]
  [ObtaRelbaseColumnName("group_name")]
  [JsonProperty("Group")]
  [JsonPropertyName("Group")]
  public string Group { get; set; }

  [JsonDocumentation("Key identifying this statistic within its group.",
    Example = "RequestCount",
    AvailableSince = "20.0"
    )]
  [ObtaRelbaseColumnName("key_name")]
  [JsonProperty("Key")]
  [JsonPropertyName("Key")]
  public string Key { get; set; }

  /// <summary>
  /// Value is a non-nullable decimal, so a JSON document without it leaves the value at 0.
  /// </summary>
  [JsonDocumentation("Value of this statistic.",
    Example = "42",
    AvailableSince = "20.0"
    )]
  [ObtaRelbaseColumnName("val")]
  [JsonProperty("Value")]
  [JsonPropertyName("Value")]
  public decimal Value { get; set; }

  /// <summary>
  /// MetadataType is get-only and has no column attribute, so it is written out on serialization
  /// but is not read from input or mapped to a column.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StatisticsModel, which tells a reader what shape the JSON has.",
     Example = "Draritix.Cloud.Shared.Models.StatisticsModel",
     AvailableSince = "24.0"
  )]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(Draritix.Cloud.Shared.Models.StatisticsModel).FullName;
}
