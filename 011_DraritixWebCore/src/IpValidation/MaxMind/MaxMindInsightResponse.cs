namespace Draritix.Web.Core.IpValidation.MaxMind;

using System.Collections.Generic;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

using Draritix.Basics;

/// <summary>
/// MaxMind response.
/// </summary>
[JsonDocumentation("MaxMind response.", AvailableSince = "25.0")]
public class MaxMindInsightResponse
{
  /// <summary>
  /// City associated with the IP address.
  /// </summary>
  [JsonProperty("city")]
  [JsonPropertyName("city")]
  [JsonDocumentation("City associated with the IP address.", AvailableSince = "25.0")]
  public City City { get; set; }

  /// <summary>
  /// A JSON object containing information about the continent associated with the IP address.
  /// </summary>
  [JsonProperty("continent")]
  [JsonPropertyName("continent")]
  [JsonDocumentation("A JSON object containing information about the continent associated with the IP address.", AvailableSince = "25.0")]
  public Continent Continent { get; set; }

  /// <summary>
  /// A JSON object containing details about the country where MaxMind believes the end user is located.
  /// </summary>
  [JsonProperty("country")]
  [JsonPropertyName("country")]
  [JsonDocumentation("A JSON object containing details about the country where MaxMind believes the end user is located.", AvailableSince = "25.0")]
  public Country Country { get; set; }

  /// <summary>
  /// A JSON object containing specific details about the location associated with the IP address.
  /// </summary>
  [JsonProperty("location")]
  [JsonPropertyName("location")]
  [JsonDocumentation("A JSON object containing specific details about the location associated with the IP address.", AvailableSince = "25.0")]
  public Location Location { get; set; }

  /// <summary>
  /// A JSON object containing details about the postal code associated with the IP address.
  /// </summary>
  [JsonProperty("postal")]
  [JsonPropertyName("postal")]
  [JsonDocumentation("A JSON object containing details about the postal code associated with the IP address.", AvailableSince = "25.0")]
  public Postal Postal { get; set; }

  /// <summary>
  /// A JSON object containing details about the country in which the ISP has registered the IP address.
  /// </summary>
  [JsonProperty("registered_country")]
  [JsonPropertyName("registered_country")]
  [JsonDocumentation("A JSON object containing details about the country in which the ISP has registered the IP address.", AvailableSince = "25.0")]
  public RegisteredCountry RegisteredCountry { get; set; }

  /// <summary>
  /// A JSON object containing details about the country which is represented by users of the IP address. For instance, the country represented by an overseas military base.
  /// </summary>
  [JsonProperty("represented_country")]
  [JsonPropertyName("represented_country")]
  [JsonDocumentation("A JSON object containing details about the country which is represented by users of the IP address. For instance, the country represented by an overseas military base.", AvailableSince = "25.0")]
  public RepresentedCountry RepresentedCountry { get; set; }

  /// <summary>
  /// A array of JSON objects. Each of these objects contains details about a subdivision of the country in which the IP address resides. Subdivisions are arranged from largest to smallest.
  /// </summary>
  [JsonProperty("subdivisions")]
  [JsonPropertyName("subdivisions")]
  [JsonDocumentation("A array of JSON objects. Each of these objects contains details about a subdivision of the country in which the IP address resides. Subdivisions are arranged from largest to smallest.", AvailableSince = "25.0")]
  public List<Subdivision> Subdivisions { get; set; }

  /// <summary>
  /// A JSON object containing general traits associated with the IP address.
  /// </summary>
  [JsonProperty("traits")]
  [JsonPropertyName("traits")]
  [JsonDocumentation("A JSON object containing general traits associated with the IP address.", AvailableSince = "25.0")]
  public Traits Traits { get; set; }

  /// <summary>
  /// A JSON object containing anonymizer information on the IP address.
  /// </summary>
  [JsonProperty("anonymizer")]
  [JsonPropertyName("anonymizer")]
  [JsonDocumentation("A JSON object containing anonymizer information on the IP address.", AvailableSince = "25.0")]
  public Anonymizer Anonymizer { get; set; }

  /// <summary>
  /// A JSON object containing information related to your MaxMind account.
  /// </summary>
  [JsonProperty("maxmind")]
  [JsonPropertyName("maxmind")]
  [JsonDocumentation("A JSON object containing information related to your MaxMind account.", AvailableSince = "25.0")]
  public Maxmind MaxMind { get; set; }
}
