namespace Draritix.Web.Core.IpValidation.MaxMind;

using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

/// <summary>
/// MaxMind Geolocation Insight location.
/// </summary>
[JsonDocumentation(
  "A JSON object containing specific details about the location associated with the IP address.",
  AvailableSince = "25.0"
)]
public class Location
{
  /// <summary>
  /// AccuracyRadius.
  /// </summary>
  [JsonDocumentation(
    "The approximate accuracy radius, in kilometers, around the latitude and longitude for the geographical entity (country, subdivision, city or postal code) associated with the IP address. We have a 67% confidence that the location of the end-user falls within the area defined by the accuracy radius and the latitude and longitude coordinates.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("accuracy_radius")]
  [JsonPropertyName("accuracy_radius")]
  public int? AccuracyRadius { get; set; }


  /// <summary>
  /// AverageIncome.
  /// </summary>
  [JsonDocumentation(
    "The average annual income associated with the IP address in US dollars. This is only available for IP addresses in the US.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("average_income")]
  [JsonPropertyName("average_income")]
  public int? AverageIncome { get; set; }


  /// <summary>
  /// Latitude.
  /// </summary>
  [JsonDocumentation(
    "The approximate latitude of the postal code, city, subdivision or country associated with the IP address.*",
    AvailableSince = "25.0"
  )]
  [JsonProperty("latitude")]
  [JsonPropertyName("latitude")]
  public double? Latitude { get; set; }


  /// <summary>
  /// Longitude.
  /// </summary>
  [JsonDocumentation(
    "The approximate longitude of the postal code, city, subdivision or country associated with the IP address.*",
    AvailableSince = "25.0"
  )]
  [JsonProperty("longitude")]
  [JsonPropertyName("longitude")]
  public double? Longitude { get; set; }


  /// <summary>
  /// MetroCode.
  /// </summary>
  [JsonDocumentation(
    "The metro code associated with the IP address. These are only available for IP addresses in the US.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("metro_code")]
  [JsonPropertyName("metro_code")]
  public int? MetroCode { get; set; }


  /// <summary>
  /// PopulationDensity.
  /// </summary>
  [JsonDocumentation(
    "The estimated number of people per square kilometer. This is only available for IP addresses in the US.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("population_density")]
  [JsonPropertyName("population_density")]
  public int? PopulationDensity { get; set; }


  /// <summary>
  /// TimeZone.
  /// </summary>
  [JsonDocumentation(
    "The time zone associated with location, as specified by the IANA Time Zone Database, e.g., “America/New_York”.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("time_zone")]
  [JsonPropertyName("time_zone")]
  public string TimeZone { get; set; }
}
