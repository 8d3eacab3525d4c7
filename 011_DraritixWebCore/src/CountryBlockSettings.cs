using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Web.Core;

/// <summary>
/// Block of client IP addresses on their country, decided from the local copy of GeoIP2 Country
/// before anything else is asked; an address of the published ranges of search engines and AI
/// parties, an address in the United States and an address without a known country are never
/// blocked here.
/// </summary>
[JsonDocumentation("Block of client IP addresses on their country, decided from the local copy of GeoIP2 Country before anything else is asked; an address of the published ranges of search engines and AI parties, an address in the United States and an address without a known country are never blocked here.", AvailableSince = "27.1")]
public sealed class CountryBlockSettings
{
  /// <summary>
  /// Kept as text, so a value other than the three named modes is not refused by this class.
  /// </summary>
  private string _mode = "Off";
  /// <summary>
  /// Only read in mode 'List'; null there leaves no country to block.
  /// </summary>
  private string[]? _blockedCountryIsoCodes;

  /// <summary>
  /// 'Off' blocks nothing; 'OutsideServiceArea' blocks what the country rules of Draritix Customer
  /// Service refuse; 'List' blocks only the countries of BlockedCountryIsoCodes.
  /// </summary>
  [JsonDocumentation("'Off' blocks nothing; 'OutsideServiceArea' blocks what the country rules of Draritix Customer Service refuse; 'List' blocks only the countries of BlockedCountryIsoCodes.", AvailableSince = "27.1", Default = "Off")]
  [JsonPropertyName(  "Mode")]
  [JsonProperty(      "Mode")]
  [ConfigurationKeyName("Mode")]
  public string Mode
  {
    // The default 'Off' means the country block stays out of the way until configured.
    get => _mode;
    set => _mode = value;
  }

  /// <summary>
  /// ISO 3166-1 alpha-2 codes of the countries blocked in mode 'List'.
  /// </summary>
  [JsonDocumentation("ISO 3166-1 alpha-2 codes of the countries blocked in mode 'List'.", AvailableSince = "27.1", Example = "CN")]
  [JsonPropertyName(  "BlockedCountryIsoCodes")]
  [JsonProperty(      "BlockedCountryIsoCodes")]
  [ConfigurationKeyName("BlockedCountryIsoCodes")]
  public string[]? BlockedCountryIsoCodes
  {
    // Codes are held as given; nothing here checks their case or length.
    get => _blockedCountryIsoCodes;
    set => _blockedCountryIsoCodes = value;
  }
}
