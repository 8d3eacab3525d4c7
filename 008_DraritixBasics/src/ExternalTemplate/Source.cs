namespace Draritix.Basics.ExternalTemplate;

using Newtonsoft.Json;

using global::System;
using global::System.Text.Json;
using global::System.Text.Json.Serialization;

/// <summary>
/// Origin of an external template notification: the sender's IP address and its geographic
/// location.
/// </summary>
[JsonDocumentation("Origin of an external template notification: the sender's IP address and its geographic location.", AvailableSince = "27.0", Title = "Source")]
public sealed class Source
{
    /// <summary>
    /// IP address the notification originated from.
    /// </summary>
    [JsonDocumentation("IP address the notification originated from.", AvailableSince = "27.0", Format = "ipv6")]
    [JsonProperty(PropertyName = "ipaddress")]
    [JsonPropertyName("ipaddress")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string IpAddress { get; set; }

    /// <summary>
    /// Geographic location the notification originated from.
    /// </summary>
    [JsonDocumentation("Geographic location the notification originated from.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "location")]
    [JsonPropertyName("location")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string Location { get; set; }
}
