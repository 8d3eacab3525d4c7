namespace Draritix.Web.Core.IpValidation.MaxMind;

using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

/// <summary>
/// MaxMind Geolocation Insight postal information.
/// </summary>
[JsonDocumentation(
  "A JSON object containing details about the postal code associated with the IP address.",
  AvailableSince = "25.0"
)]
public class Postal
{
  /// <summary>
  /// Code.
  /// </summary>
  [JsonDocumentation(
    "A postal code close to the user’s location. For the following countries, we return partial postal codes with the number of characters indicated below: United States: 5, Canada: 3, United Kingdom: 2-4 Brazil: 5, Ireland: 3, Japan: 7 (specified for the first 6. The last digit defaults to 1) Netherlands: 4, Portugal: 7 (accurate for the first 4. The last 3 often defaults to -001) Singapore: 2",
    AvailableSince = "25.0"
  )]
  [JsonProperty("code")]
  [JsonPropertyName("code")]
  public string Code { get; set; }


  /// <summary>
  /// Confidence.
  /// </summary>
  [JsonDocumentation(
    "A value from 0-100 representing our confidence that the postal code is correct.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("confidence")]
  [JsonPropertyName("confidence")]
  public int? Confidence { get; set; }
}
