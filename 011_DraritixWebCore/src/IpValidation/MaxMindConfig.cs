namespace Draritix.Web.Core.IpValidation;

using Draritix.Basics;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

/// <summary>
/// MaxMind Geolocation settings.
/// </summary>
[JsonDocumentation(
  "Settings of the look-up of client IP addresses at the MaxMind GeoIP2 web services, by which an address is accepted or rejected on its country, network and anonymity, and of the reuse of earlier look-ups kept in the database.",
  Title          = "MaxMind Geolocation Settings",
  AvailableSince = "25.0"
)]
public sealed class MaxMindConfig
{
  /// <summary>
  /// MaxMind User.
  /// </summary>
  [JsonDocumentation(
    "MaxMind account ID with which the MaxMind web services are accessed. Required when a look-up is made.",
    Format         = "password",
    AvailableSince = "25.0"
  )]
  [JsonProperty("maxMindUserName")]
  [JsonPropertyName("maxMindUserName")]
  [ConfigurationKeyName("maxMindUserName")]
  public string MaxMindUserName { get; set; }


  /// <summary>
  /// MaxMind Password.
  /// </summary>
  [JsonDocumentation(
    "MaxMind licence key belonging to the account ID. Required when a look-up is made.",
    Format         = "password",
    AvailableSince = "25.0"
  )]
  [JsonProperty("maxMindPassword")]
  [JsonPropertyName("maxMindPassword")]
  [ConfigurationKeyName("maxMindPassword")]
  public string MaxMindPassword { get; set; }


  /// <summary>
  /// MaxMind Geolocation Insights Web Service URL.
  /// </summary>
  [JsonDocumentation(
    "URL of the MaxMind GeoIP2 Insights web service to which the IP address is appended, so it ends with a slash. Required when a look-up is made.",
    Format         = "uri",
    Example        = "https://example.com/geoip/v2.1/insights/",
    AvailableSince = "25.0"
  )]
  [JsonProperty("maxMindInsightsUrl")]
  [JsonPropertyName("maxMindInsightsUrl")]
  [ConfigurationKeyName("maxMindInsightsUrl")]
  public string MaxMindInsightsUrl { get; set; }


  /// <summary>
  /// MaxMind Geolocation Country Web Service URL.
  /// </summary>
  [JsonDocumentation(
    "URL of the MaxMind GeoIP2 Country web service to which the IP address is appended, so it ends with a slash. Every look-up queries the country as well as the insights.",
    Format         = "uri",
    Example        = "https://example.com/geoip/v2.1/country/",
    AvailableSince = "26.0"
  )]
  [JsonProperty("maxMindCountryUrl")]
  [JsonPropertyName("maxMindCountryUrl")]
  [ConfigurationKeyName("maxMindCountryUrl")]
  public string MaxMindCountryUrl { get; set; }


  /// <summary>
  /// MaxMind Geolocation Database Cache Days Preferred.
  /// </summary>
  [JsonDocumentation(
    "Number of days a look-up kept in the database remains current; an address whose look-up is older is looked up again.",
    Default        = 365,
    AvailableSince = "26.0"
  )]
  [JsonProperty("maxMindCacheDays")]
  [JsonPropertyName("maxMindCacheDays")]
  [ConfigurationKeyName("maxMindCacheDays")]
  public int? MaxMindCacheDaysPreferred { get; set; }


  /// <summary>
  /// MaxMind Geolocation Database Cache Days Insufficient Funds.
  /// </summary>
  [JsonDocumentation(
    "Maximum age in days of a look-up kept in the database which is still read; it must be at least the number of days of maxMindCacheDays.",
    Default        = 455,
    AvailableSince = "26.0"
  )]
  [JsonProperty("maxMindCacheDaysInsufficientFunds")]
  [JsonPropertyName("maxMindCacheDaysInsufficientFunds")]
  [ConfigurationKeyName("maxMindCacheDaysInsufficientFunds")]
  public int? MaxMindCacheDaysInsufficientFunds { get; set; }


  /// <summary>
  /// Enable MaxMind usage?
  /// </summary>
  [JsonDocumentation(
    "Whether MaxMind is consulted for a client IP address without a current look-up in the database. When false, such an address is accepted or rejected as maxMindDisabledIsAccepted says.",
    AvailableSince = "26.0"
  )]
  [JsonProperty("maxMindEnable")]
  [JsonPropertyName("maxMindEnable")]
  [ConfigurationKeyName("maxMindEnable")]
  public bool MaxMindEnable { get; set; }


  /// <summary>
  /// Query the country service before the insights service, and skip the insights for an address whose country the rules already reject?
  /// </summary>
  [JsonDocumentation(
    "Whether the MaxMind country web service is queried before the insights web service, and the insights are skipped for an address whose country the rules already reject. The country service costs a twentieth of the insights service. When false, every look-up queries both services.",
    Default        = true,
    AvailableSince = "27.1"
  )]
  [JsonProperty("maxMindCountryFirst")]
  [JsonPropertyName("maxMindCountryFirst")]
  [ConfigurationKeyName("maxMindCountryFirst")]
  public bool CountryFirst { get; set; } = true;


  /// <summary>
  /// Query only the country service and never the insights. An address is then accepted unless its country is rejected, so the network, provider and anonymity of the address are not checked.
  /// </summary>
  [JsonDocumentation(
    "Whether only the MaxMind country web service is queried and never the insights. An address is then accepted unless its country is rejected, so the network, provider and anonymity of the address are not checked. Meant for test environments.",
    Default        = false,
    AvailableSince = "27.1"
  )]
  [JsonProperty("maxMindCountryOnly")]
  [JsonPropertyName("maxMindCountryOnly")]
  [ConfigurationKeyName("maxMindCountryOnly")]
  public bool CountryOnly { get; set; }


  /// <summary>
  /// MaxMind Disabled Accept?
  /// </summary>
  [JsonDocumentation(
    "Whether a client IP address without a current look-up is accepted while MaxMind look-ups are disabled. When the whole section is absent, such an address is accepted.",
    AvailableSince = "26.0"
  )]
  [JsonProperty("maxMindDisabledIsAccepted")]
  [JsonPropertyName("maxMindDisabledIsAccepted")]
  [ConfigurationKeyName("maxMindDisabledIsAccepted")]
  public bool MaxMindDisabledIsAccepted { get; set; }


  /// <summary>
  /// MaxMind Disabled Rejection Reason Code.
  /// </summary>
  [JsonDocumentation(
    "Code reported as rejection reason for a client IP address which is rejected because MaxMind look-ups are disabled.",
    Default        = "itgenivn141",
    AvailableSince = "26.0"
  )]
  [JsonProperty("maxMindDisabledRejectionReasonCode")]
  [JsonPropertyName("maxMindDisabledRejectionReasonCode")]
  [ConfigurationKeyName("maxMindDisabledRejectionReasonCode")]
  public string MaxMindDisabledRejectionReasonCode { get; set; }


  /// <summary>
  /// MaxMind Disabled Rejection Reason Label.
  /// </summary>
  [JsonDocumentation(
    "Text reported as rejection reason for a client IP address which is rejected because MaxMind look-ups are disabled.",
    Default        = "MaxMind disabled",
    AvailableSince = "26.0"
  )]
  [JsonProperty("maxMindDisabledRejectionReasonLabel")]
  [JsonPropertyName("maxMindDisabledRejectionReasonLabel")]
  [ConfigurationKeyName("maxMindDisabledRejectionReasonLabel")]
  public string MaxMindDisabledRejectionReasonLabel { get; set; }


  /// <summary>
  /// MaxMind Database Cache enabled?
  /// </summary>
  [JsonDocumentation(
    "Whether look-ups kept in the database are used, which is also the way MaxMind is consulted when none is current. When false, neither the database nor MaxMind is consulted.",
    Default        = true,
    AvailableSince = "26.0"
  )]
  [JsonProperty("useDatabaseCache")]
  [JsonPropertyName("useDatabaseCache")]
  [ConfigurationKeyName("useDatabaseCache")]
  public bool UseDatabaseCache { get; set; } = true;


  /// <summary>
  /// MaxMind Interval Insufficient Funds Secs.
  /// </summary>
  [JsonDocumentation(
    "Number of seconds after MaxMind answered that the account has insufficient funds during which no new look-up is made; meanwhile a client IP address which needs a look-up is rejected.",
    Default        = 900,
    AvailableSince = "26.0"
  )]
  [JsonProperty("maxMindIntervalInsufficientFundsSec")]
  [JsonPropertyName("maxMindIntervalInsufficientFundsSec")]
  [ConfigurationKeyName("maxMindIntervalInsufficientFundsSec")]
  public int? MaxMindIntervalInsufficientFundsSec { get; set; }
}
