namespace Draritix.Web.Core.IpValidation.MaxMind;

using System.Text.Json.Serialization;

using Newtonsoft.Json;

using Draritix.Basics;

/// <summary>
/// A JSON object containing anonymizer information associated with the IP address.
/// </summary>
[JsonDocumentation("A JSON object containing anonymizer information associated with the IP address.", AvailableSince = "25.0")]
public class Anonymizer
{
  /// <summary>
  /// A score ranging from 1 to 99 that represents our percent confidence that the network is currently part of an actively used VPN service.
  /// </summary>
  [JsonProperty("confidence")]
  [JsonPropertyName("confidence")]
  [JsonDocumentation("A score ranging from 1 to 99 that represents our percent confidence that the network is currently part of an actively used VPN service.", AvailableSince = "25.0")]
  public decimal? Confidence { get; set; }

  /// <summary>
  /// The name of the VPN provider (e.g., NordVPN, SurfShark, etc.) associated with the network.
  /// </summary>
  [JsonProperty("provider_name")]
  [JsonPropertyName("provider_name")]
  [JsonDocumentation("The name of the VPN provider (e.g., NordVPN, SurfShark, etc.) associated with the network.", AvailableSince = "25.0")]
  public string ProviderName { get; set; }

  /// <summary>
  /// The last day that the network was sighted in our analysis of anonymized networks. This is in the ISO 8601 date format (YYYY-MM-DD).
  /// </summary>
  [JsonProperty("network_last_seen")]
  [JsonPropertyName("network_last_seen")]
  [JsonDocumentation("The last day that the network was sighted in our analysis of anonymized networks. This is in the ISO 8601 date format (YYYY-MM-DD).", AvailableSince = "25.0")]
  public string NetworkLastSeenUtc { get; set; }

  /// <summary>
  /// This is true if the IP address belongs to any sort of anonymous network. Otherwise, the key is not included in the anonymizer object.
  /// </summary>
  [JsonProperty("is_anonymous")]
  [JsonPropertyName("is_anonymous")]
  [JsonDocumentation("This is true if the IP address belongs to any sort of anonymous network. Otherwise, the key is not included in the anonymizer object.", AvailableSince = "25.0")]
  public bool? IsAnonymous { get; set; }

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
  /// This is true if the IP address is on a suspected anonymizing network and belongs to a residential ISP (does not include peer-to-peer proxy IPs). Otherwise, the key is not included in the anonymizer object.
  /// </summary>
  [JsonProperty("is_residential_proxy")]
  [JsonPropertyName("is_residential_proxy")]
  [JsonDocumentation("This is true if the IP address is on a suspected anonymizing network and belongs to a residential ISP (does not include peer-to-peer proxy IPs). Otherwise, the key is not included in the anonymizer object.", AvailableSince = "25.0")]
  public bool? IsResidentialProxy { get; set; }

  /// <summary>
  /// This is true if the IP address is a Tor exit node. Otherwise, the key is not included in the traits object.
  /// </summary>
  [JsonProperty("is_tor_exit_node")]
  [JsonPropertyName("is_tor_exit_node")]
  [JsonDocumentation("This is true if the IP address is a Tor exit node. Otherwise, the key is not included in the traits object.", AvailableSince = "25.0")]
  public bool? IsTorExitNode { get; set; }
}
