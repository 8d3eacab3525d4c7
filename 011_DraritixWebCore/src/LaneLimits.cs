using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Web.Core;

/// <summary>
/// Capacity of one admission lane, apart from the other lanes.
/// </summary>
[JsonDocumentation("Capacity of one admission lane, apart from the other lanes.", AvailableSince = "27.1")]
public class LaneLimits
{
  /// <summary>
  /// Number of requests of the lane the process works on at the same time; a request above it waits
  /// in the queue of the lane.
  ///
  /// Zero or less switches the limit off.
  /// </summary>
  [JsonDocumentation("Number of requests of the lane the process works on at the same time; a request above it waits in the queue of the lane. Zero or less switches the limit off.", AvailableSince = "27.1", Default = 64)]
  [JsonPropertyName(  "MaxConcurrentRequests")]
  [JsonProperty(      "MaxConcurrentRequests")]
  [ConfigurationKeyName("MaxConcurrentRequests")]
  public int MaxConcurrentRequests { get; set; } = 64;
  /// <summary>
  /// Number of requests of the lane that wait for a place; a request above it is refused at once
  /// with HTTP 429 itgenwea006.
  /// </summary>
  [JsonDocumentation("Number of requests of the lane that wait for a place; a request above it is refused at once with HTTP 429 itgenwea006.", AvailableSince = "27.1", Default = 256)]
  [JsonPropertyName(  "MaxQueuedRequests")]
  [JsonProperty(      "MaxQueuedRequests")]
  [ConfigurationKeyName("MaxQueuedRequests")]
  public int MaxQueuedRequests { get; set; } = 256;
  /// <summary>
  /// Number of requests of the lane the process admits a second; a request above it is refused at
  /// once with HTTP 429 itgenwea006.
  ///
  /// Zero or less switches the limit off.
  /// </summary>
  [JsonDocumentation("Number of requests of the lane the process admits a second; a request above it is refused at once with HTTP 429 itgenwea006. Zero or less switches the limit off.", AvailableSince = "27.1", Default = 500)]
  [JsonPropertyName(  "MaxRequestsPerSecond")]
  [JsonProperty(      "MaxRequestsPerSecond")]
  [ConfigurationKeyName("MaxRequestsPerSecond")]
  public int MaxRequestsPerSecond { get; set; } = 500;
}
