namespace Draritix.Web.Core.IpValidation.MaxMind;

using System.Text.Json.Serialization;

using Newtonsoft.Json;

using Draritix.Basics;

/// <summary>
/// A JSON object containing information related to your MaxMind account.
/// </summary>
[JsonDocumentation("A JSON object containing information related to your MaxMind account.", AvailableSince = "25.0")]
public class Maxmind
{
  /// <summary>
  /// The approximate number of remaining queries available for the end point which is being called.
  /// </summary>
  [JsonProperty("queries_remaining")]
  [JsonPropertyName("queries_remaining")]
  [JsonDocumentation("The approximate number of remaining queries available for the end point which is being called.", AvailableSince = "25.0")]
  public int? QueriesRemaining { get; set; }
}
