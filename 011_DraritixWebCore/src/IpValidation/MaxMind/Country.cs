namespace Draritix.Web.Core.IpValidation.MaxMind;

using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

/// <summary>
/// MaxMind Geolocation Insight country information.
/// </summary>
[JsonDocumentation(
  "A JSON object containing details about the country where MaxMind believes the end user is located.",
  AvailableSince = "25.0"
)]
public class Country
{
  /// <summary>
  /// Confidence.
  /// </summary>
  [JsonDocumentation(
    "A value from 0-100 representing our confidence that the country is correct.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("confidence")]
  [JsonPropertyName("confidence")]
  public int? Confidence { get; set; }


  /// <summary>
  /// GeoNameId.
  /// </summary>
  [JsonDocumentation(
    "A unique identifier for the country as specified by GeoNames.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("geoname_id")]
  [JsonPropertyName("geoname_id")]
  public int? GeoNameId { get; set; }


  /// <summary>
  /// IsInEuropeanUnion.
  /// </summary>
  [JsonDocumentation(
    "This is true if the country is a member state of the European Union. Otherwise, the key is not included in the country object.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("is_in_european_union")]
  [JsonPropertyName("is_in_european_union")]
  public bool IsInEuropeanUnion { get; set; }


  /// <summary>
  /// IsoCode.
  /// </summary>
  [JsonDocumentation(
    "A two-character ISO 3166-1 country code for the country associated with the IP address.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("iso_code")]
  [JsonPropertyName("iso_code")]
  public string IsoCode { get; set; }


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
