namespace Draritix.Web.Core.IpValidation.MaxMind;

using System;
using System.Net;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

using Draritix.Basics;

/// <summary>
/// A JSON object containing general traits associated with the IP address.
/// </summary>
[JsonDocumentation("A JSON object containing general traits associated with the IP address.", AvailableSince = "25.0")]
public class Traits
{
  /// <summary>
  /// The autonomous system number associated with the IP address.
  /// </summary>
  [JsonProperty("autonomous_system_number")]
  [JsonPropertyName("autonomous_system_number")]
  [JsonDocumentation("The autonomous system number associated with the IP address.", AvailableSince = "25.0")]
  public int? AutonomousSystemNumber { get; set; }

  /// <summary>
  /// The organization associated with the registered autonomous system number for the IP address.
  /// </summary>
  [JsonProperty("autonomous_system_organization")]
  [JsonPropertyName("autonomous_system_organization")]
  [JsonDocumentation("The organization associated with the registered autonomous system number for the IP address.", AvailableSince = "25.0")]
  public string AutonomousSystemOrganization { get; set; }

  /// <summary>
  /// The second level domain associated with the IP address. This will be something like “example.com” or “example.co.uk”, not “foo.example.com”.
  /// </summary>
  [JsonProperty("domain")]
  [JsonPropertyName("domain")]
  [JsonDocumentation("The second level domain associated with the IP address. This will be something like “example.com” or “example.co.uk”, not “foo.example.com”.", AvailableSince = "25.0")]
  public string Domain { get; set; }

  /// <summary>
  /// The requested IP address.
  /// </summary>
  [JsonProperty("ip_address")]
  [JsonPropertyName("ip_address")]
  [JsonDocumentation("The requested IP address.", AvailableSince = "25.0")]
  public IPAddress IpAddress { get; set; }

  /// <summary>
  /// Deprecated. Consider using one of our anonymizer service outputs, such as is_anonymous and is_anonymous_vpn. These anonymizing service outputs are available in the GeoIP2 Anonymous IP database and the GeoIP2 Precision Insights services.
  /// </summary>
  [JsonProperty("is_anonymous")]
  [JsonPropertyName("is_anonymous")]
  [JsonDocumentation("Deprecated. Consider using one of our anonymizer service outputs, such as is_anonymous and is_anonymous_vpn. These anonymizing service outputs are available in the GeoIP2 Anonymous IP database and the GeoIP2 Precision Insights services.", AvailableSince = "25.0")]
  public bool? IsAnonymous { get; set; }

  /// <summary>
  /// Deprecated. Consider using one of our anonymizer service outputs, such as is_anonymous and is_anonymous_vpn. These anonymizing service outputs are available in the GeoIP2 Anonymous IP database and the GeoIP2 Precision Insights services.
  /// </summary>
  [JsonProperty("is_anonymous_proxy")]
  [JsonPropertyName("is_anonymous_proxy")]
  [JsonDocumentation("Deprecated. Consider using one of our anonymizer service outputs, such as is_anonymous and is_anonymous_vpn. These anonymizing service outputs are available in the GeoIP2 Anonymous IP database and the GeoIP2 Precision Insights services.", AvailableSince = "25.0")]
  [Obsolete]
  public bool? IsAnonymousProxy { get; set; }

  /// <summary>
  /// This is true if the IP address is registered to an anonymous VPN provider. Otherwise, the key is not included in the traits object. If a VPN provider does not register subnets under names associated with them, we will likely only flag their IP ranges using the is_hosting_provider flag.
  /// </summary>
  [JsonProperty("is_anonymous_vpn")]
  [JsonPropertyName("is_anonymous_vpn")]
  [JsonDocumentation("This is true if the IP address is registered to an anonymous VPN provider. Otherwise, the key is not included in the traits object. If a VPN provider does not register subnets under names associated with them, we will likely only flag their IP ranges using the is_hosting_provider flag.", AvailableSince = "25.0")]
  public bool? IsAnonymousVpn { get; set; }

  /// <summary>
  /// This is true if the IP address belongs to a hosting or VPN provider (see description of is_anonymous_vpn flag). Otherwise, the key is not included in the traits object.
  /// </summary>
  [JsonProperty("is_hosting_provider")]
  [JsonPropertyName("is_hosting_provider")]
  [JsonDocumentation("This is true if the IP address belongs to a hosting or VPN provider (see description of is_anonymous_vpn flag). Otherwise, the key is not included in the traits object.", AvailableSince = "25.0")]
  public bool? IsHostingProvider { get; set; }

  /// <summary>
  /// This is true if the IP address belongs to a public proxy. Otherwise, the key is not included in the traits object.
  /// </summary>
  [JsonProperty("is_public_proxy")]
  [JsonPropertyName("is_public_proxy")]
  [JsonDocumentation("This is true if the IP address belongs to a public proxy. Otherwise, the key is not included in the traits object.", AvailableSince = "25.0")]
  public bool? IsPublicProxy { get; set; }

  /// <summary>
  /// Deprecated.
  /// </summary>
  [JsonProperty("is_satellite_provider")]
  [JsonPropertyName("is_satellite_provider")]
  [JsonDocumentation("Deprecated.", AvailableSince = "25.0")]
  [Obsolete]
  public bool? IsSatelliteProvider { get; set; }

  /// <summary>
  /// This is true if the IP address is a Tor exit node. Otherwise, the key is not included in the traits object.
  /// </summary>
  [JsonProperty("is_tor_exit_node")]
  [JsonPropertyName("is_tor_exit_node")]
  [JsonDocumentation("This is true if the IP address is a Tor exit node. Otherwise, the key is not included in the traits object.", AvailableSince = "25.0")]
  public bool? IsTorExitNode { get; set; }

  /// <summary>
  /// The name of the ISP associated with the IP address.
  /// </summary>
  [JsonProperty("isp")]
  [JsonPropertyName("isp")]
  [JsonDocumentation("The name of the ISP associated with the IP address.", AvailableSince = "25.0")]
  public string Isp { get; set; }

  /// <summary>
  /// The connection type, such as "Corporate".
  /// </summary>
  [JsonProperty("connection_type")]
  [JsonPropertyName("connection_type")]
  [JsonDocumentation("The connection type, such as \"Corporate\".", AvailableSince = "25.0")]
  public string ConnectionType { get; set; }

  /// <summary>
  /// The network in CIDR notation associated with the record. In particular, this is the largest network where all of the fields besides ip_address have the same value.
  /// </summary>
  [JsonProperty("network")]
  [JsonPropertyName("network")]
  [JsonDocumentation("The network in CIDR notation associated with the record. In particular, this is the largest network where all of the fields besides ip_address have the same value.", AvailableSince = "25.0")]
  public string Network { get; set; }

  /// <summary>
  /// The name of the organization associated with the IP address.
  /// </summary>
  [JsonProperty("organization")]
  [JsonPropertyName("organization")]
  [JsonDocumentation("The name of the organization associated with the IP address.", AvailableSince = "25.0")]
  public string Organization { get; set; }

  /// <summary>
  /// An indicator of how static or dynamic an IP address is. The value ranges from 0 to 99.99 with higher values meaning a greater static association. For example, many IP addresses with a user_type of cellular have a score under one. Broadband IPs that don’t change very often typically have a score above thirty. This indicator can be useful for deciding whether an IP address represents the same user over time.
  /// </summary>
  [JsonProperty("static_ip_score")]
  [JsonPropertyName("static_ip_score")]
  [JsonDocumentation("An indicator of how static or dynamic an IP address is. The value ranges from 0 to 99.99 with higher values meaning a greater static association. For example, many IP addresses with a user_type of cellular have a score under one. Broadband IPs that don’t change very often typically have a score above thirty. This indicator can be useful for deciding whether an IP address represents the same user over time.", AvailableSince = "25.0")]
  public decimal? StaticIpScore { get; set; }

  /// <summary>
  /// A historical risk value (0.01-99) reflecting the level of risk associated with an IP address observed on the minFraud network over the past 3 days. A higher score indicates a higher risk.
  /// </summary>
  [JsonProperty("ip_risk_snapshot")]
  [JsonPropertyName("ip_risk_snapshot")]
  [JsonDocumentation("A historical risk value (0.01-99) reflecting the level of risk associated with an IP address observed on the minFraud network over the past 3 days. A higher score indicates a higher risk.", AvailableSince = "25.0")]
  public decimal? IpRiskSnapshot { get; set; }

  /// <summary>
  /// The estimated number of users sharing the IP/network during the past 24 hours. For IPv4, the count is for the individual IP. For IPv6, the count is for the /64 network.
  /// </summary>
  [JsonProperty("user_count")]
  [JsonPropertyName("user_count")]
  [JsonDocumentation("The estimated number of users sharing the IP/network during the past 24 hours. For IPv4, the count is for the individual IP. For IPv6, the count is for the /64 network.", AvailableSince = "25.0")]
  public int? UserCount { get; set; }

  /// <summary>
  /// The user type associated with the IP address. This will be one of the following values. business, cafe, cellular, college, content_delivery_network, dialup, government, hosting, library, military, residential, router, school, search_engine_spider, traveler
  /// </summary>
  [JsonProperty("user_type")]
  [JsonPropertyName("user_type")]
  [JsonDocumentation("The user type associated with the IP address. This will be one of the following values. business, cafe, cellular, college, content_delivery_network, dialup, government, hosting, library, military, residential, router, school, search_engine_spider, traveler", AvailableSince = "25.0")]
  public string UserType { get; set; }
}
