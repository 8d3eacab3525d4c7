using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Web.Core;

/// <summary>
/// Lane of the break-glass operators of Draritix, with capacity of its own that the other lanes
/// cannot take; it skips the country block and the validation by Draritix Customer Service, not
/// the authentication.
/// </summary>
[JsonDocumentation("Lane of the break-glass operators of Draritix, with capacity of its own that the other lanes cannot take; it skips the country block and the validation by Draritix Customer Service, not the authentication.", AvailableSince = "27.1")]
public sealed class BreakGlassLaneLimits
  : LaneLimits
{
  /// <summary>
  /// The employee addresses belong to the lane unless configuration turns them off.
  /// </summary>
  private bool _includeDraritixLanDevices = true;
  /// <summary>
  /// Left false, so servers join the lane only when configured, unlike the employee addresses.
  /// </summary>
  private bool _includeDraritixServers;
  /// <summary>
  /// Null and an empty array both add no further address to the lane.
  /// </summary>
  private string[]? _ipV6Addresses;

  /// <summary>
  /// Whether the external addresses of the employees of Draritix known in the software belong to
  /// the lane.
  /// </summary>
  [JsonDocumentation("Whether the external addresses of the employees of Draritix known in the software belong to the lane.", AvailableSince = "27.1", Default = true)]
  [JsonPropertyName(  "IncludeDraritixLanDevices")]
  [JsonProperty(      "IncludeDraritixLanDevices")]
  [ConfigurationKeyName("IncludeDraritixLanDevices")]
  public bool IncludeDraritixLanDevices
  {
    get => _includeDraritixLanDevices;
    set => _includeDraritixLanDevices = value;
  }

  /// <summary>
  /// Whether the external addresses of the servers of Draritix known in the software belong to
  /// the lane, for a service that the other products of Draritix call; the load balancers do not.
  /// </summary>
  [JsonDocumentation("Whether the external addresses of the servers of Draritix known in the software belong to the lane, for a service that the other products of Draritix call; the load balancers do not.", AvailableSince = "27.1", Default = false)]
  [JsonPropertyName(  "IncludeDraritixServers")]
  [JsonProperty(      "IncludeDraritixServers")]
  [ConfigurationKeyName("IncludeDraritixServers")]
  public bool IncludeDraritixServers
  {
    get => _includeDraritixServers;
    set => _includeDraritixServers = value;
  }

  /// <summary>
  /// Further client IP addresses in IPv6 notation that belong to the lane.
  /// </summary>
  [JsonDocumentation("Further client IP addresses in IPv6 notation that belong to the lane.", AvailableSince = "27.1")]
  [JsonPropertyName(  "IpV6Addresses")]
  [JsonProperty(      "IpV6Addresses")]
  [ConfigurationKeyName("IpV6Addresses")]
  public string[]? IpV6Addresses
  {
    // The array is returned as it stands, so a caller that changes an element changes the setting.
    get => _ipV6Addresses;
    set => _ipV6Addresses = value;
  }
}
