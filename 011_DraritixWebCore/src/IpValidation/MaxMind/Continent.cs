namespace Draritix.Web.Core.IpValidation.MaxMind;

using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

/// <summary>
/// MaxMind Geolocation Insight continent information.
/// </summary>
[JsonDocumentation(
  "A JSON object containing information about the continent associated with the IP address.",
  AvailableSince = "25.0"
)]
public class Continent
{
  /// <summary>
  /// Code.
  /// </summary>
  [JsonDocumentation(
    "A two-character code for the continent associated with the IP address. The possible codes are: AF – Africa, AN – Antarctica, AS – Asia, EU – Europe, NA – North America, OC – Oceania SA – South America",
    AvailableSince = "25.0"
  )]
  [JsonProperty("code")]
  [JsonPropertyName("code")]
  public string Code { get; set; }


  /// <summary>
  /// GeoNameId.
  /// </summary>
  [JsonDocumentation(
    "A unique identifier for the continent as specified by GeoNames.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("geoname_id")]
  [JsonPropertyName("geoname_id")]
  public int? GeoNameId { get; set; }


  /// <summary>
  /// Names.
  /// </summary>
  [JsonDocumentation(
    "A map from locale codes, such as en, to the localized names for the feature.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("names")]
  [JsonPropertyName("names")]
  public Names Names { get; set; }
}
