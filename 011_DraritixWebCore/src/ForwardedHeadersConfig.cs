using System.Collections.Generic;
using System.Text.Json.Serialization;

using Draritix.Basics;

using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;


namespace Draritix.Web.Core;

/// <summary>
/// Which forwarded headers are resolved to the client.
///
/// A forwarded header is a header set by a load balancer or proxy in front of the web application,
/// such as 'X-Forwarded-Host' or 'X-Forwarded-Proto'. A request which passed such a proxy arrived
/// under the IP address and the connection of the proxy; processing the forwarded headers gives
/// the IP address, host and scheme of the original request.
///
/// Headers forwarded by an address which is not trusted are ignored, which prevents a client from
/// spoofing its IP address by setting the headers itself.
/// </summary>
[JsonDocumentation(
  "Which forwarded headers, as set by a load balancer or proxy in front of the web application, are trusted"
  + " to establish the client IP address, scheme and host of a request; that client IP address is what access control"
  + ", attack prevention and IP validation decide on.",
  Title = "Forwarded Headers Settings",
  AvailableSince = "27.0"
  )]
public class ForwardedHeadersConfig
{
  /// <summary>
  /// The type name is exposed read-only, so it is written out with the settings but never read back
  /// in.
  /// </summary>
  private readonly string _thisType = typeof(ForwardedHeadersConfig).FullName;

  [JsonDocumentation(
    "Full name of the .NET type of this object, Draritix.Web.Core.ForwardedHeadersConfig, which"
      + " tells a reader what shape the JSON has.",
    Example = "Draritix.Web.Core.ForwardedHeadersConfig",
    AvailableSince = "27.0"
      )]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType
  {
    get => _thisType;
  }

  [JsonDocumentation(
    "Whether the forwarded headers are processed by ASP.NET Core with the settings of this section"
      + ", so that the client IP address, scheme and host are taken from the headers set by the proxy. When false"
      + ", the other settings of this section are ignored.",
    AvailableSince = "27.0"
      )]
  [JsonProperty("UseKestrelHeaderForwarding")]
  [JsonPropertyName("UseKestrelHeaderForwarding")]
  [ConfigurationKeyName("UseKestrelHeaderForwarding")]
  public bool UseKestrelHeaderForwarding { get; set; }

  [JsonDocumentation(
    "Whether the forwarded headers are resolved by the Draritix-specific handling"
      + " instead of by ASP.NET Core.",
    AvailableSince = "27.0"
      )]
  [JsonProperty("UseDraritixHeaderForwarding")]
  [JsonPropertyName("UseDraritixHeaderForwarding")]
  [ConfigurationKeyName("UseDraritixHeaderForwarding")]
  public bool UseDraritixHeaderForwarding { get; set; }

  /// <summary>
  /// Null means the setting was not given; the documented default is None, so no forwarded header
  /// is processed.
  /// </summary>
  [JsonDocumentation(
    "Which forwarded headers are processed, as a comma-separated combination of None, XForwardedFor, XForwardedHost"
      + ", XForwardedProto, XForwardedPrefix and All. Default None, which processes no forwarded header. XForwardedPrefix is never"
      + " applied to the base path of the application; a module reads the prefix itself, through"
      + " cloud_http.get_public_module_url.",
    Example = "XForwardedFor, XForwardedProto",
    AvailableSince = "27.0"
      )]
  [JsonProperty("ForwardedHeaders")]
  [JsonPropertyName("ForwardedHeaders")]
  [ConfigurationKeyName("ForwardedHeaders")]
  public ForwardedHeaders? ForwardedHeaders { get; set; }

  [JsonDocumentation(
    "Maximum number of entries processed per forwarded header, counted from the last one appended"
      + "; normally the number of proxies in front of the web application.",
    Default = 1,
    AvailableSince = "27.0"
      )]
  [JsonProperty("ForwardLimit")]
  [JsonPropertyName("ForwardLimit")]
  [ConfigurationKeyName("ForwardLimit")]
  public int? ForwardLimit { get; set; }

  [JsonDocumentation(
    "IP addresses of the proxies whose forwarded headers are trusted, in addition to the local host"
      + ", each one complete IPv4 or IPv6 address rather than a network. An entry which is not a complete IP address"
      + " stops the start-up; empty entries are ignored. Forwarded headers received from any other address are ignored.",
    Example = "192.0.2.10",
    AvailableSince = "27.0"
      )]
  [JsonProperty("KnownProxies")]
  [JsonPropertyName("KnownProxies")]
  [ConfigurationKeyName("KnownProxies")]
  public List<string> KnownProxies { get; set; }

  [JsonDocumentation(
    "Host names accepted in the X-Forwarded-Host header; a leading wildcard as in *.example.com"
      + " is allowed and empty entries are ignored. When empty, every host is accepted.",
    AvailableSince = "27.0"
      )]
  [JsonProperty("AllowedHosts")]
  [JsonPropertyName("AllowedHosts")]
  [ConfigurationKeyName("AllowedHosts")]
  public List<string> AllowedHosts { get; set; }
}
