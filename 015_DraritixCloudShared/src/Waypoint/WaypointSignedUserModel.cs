using System;
using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Waypoint;

/// <summary>
/// The signed identity with which a page loads Draritix Waypoint for the signed-in user.
/// The parts returned fit in the data attributes the loader reads.
/// </summary>
[JsonDocumentation(
  "The signed identity with which a page loads Draritix Waypoint for the signed-in user.",
  Title = "Waypoint Signed User",
  AvailableSince = "27.1")]
public sealed class WaypointSignedUserModel
{
  /// <summary>
  /// Whether Draritix Waypoint is switched on; when false the page should load nothing.
  /// </summary>
  [JsonProperty(nameof(Enabled))]
  [JsonPropertyName(nameof(Enabled))]
  [JsonDocumentation("Whether Draritix Waypoint is switched on; when false the page loads nothing.", AvailableSince = "27.1")]
  public bool Enabled { get; set; }

  /// <summary>
  /// Host name of Draritix Waypoint.
  /// </summary>
  [JsonProperty(nameof(Host))]
  [JsonPropertyName(nameof(Host))]
  [JsonDocumentation("Host name of Draritix Waypoint.", Example = "assist.service.example", AvailableSince = "27.1")]
  public string? Host { get; set; }

  /// <summary>
  /// Address of the loader, to load with async.
  /// </summary>
  [JsonProperty(nameof(LoaderUrl))]
  [JsonPropertyName(nameof(LoaderUrl))]
  [JsonDocumentation("Address of the loader, to load with async.", Example = "https://assist.service.example/v1/loader.js", AvailableSince = "27.1")]
  public string? LoaderUrl { get; set; }

  /// <summary>
  /// Public key of the application, for data-key.
  /// </summary>
  [JsonProperty(nameof(ApplicationKey))]
  [JsonPropertyName(nameof(ApplicationKey))]
  [JsonDocumentation("Public key of the application, for data-key.", Example = "wpt_pub_3f9a7d21", AvailableSince = "27.1")]
  public string? ApplicationKey { get; set; }

  /// <summary>
  /// Identifier of the end user, for data-user.
  /// </summary>
  [JsonProperty(nameof(User))]
  [JsonPropertyName(nameof(User))]
  [JsonDocumentation("Id of the end user, for data-user.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "27.1")]
  public string? User { get; set; }

  /// <summary>
  /// Signature, for data-signature: the unix time and the lower-case hexadecimal HMAC-SHA256 of
  /// '&lt;unix time&gt;.&lt;user id&gt;'.
  /// </summary>
  [JsonProperty(nameof(Signature))]
  [JsonPropertyName(nameof(Signature))]
  [JsonDocumentation(
    "Signature, for data-signature: the unix time and the lower-case hexadecimal HMAC-SHA256 of '<unix time>.<user id>'.",
    Example = "t=1763633400;s=9c1e5a07d2f84b6e81c3a9d0f5e2b7c4d6a8e1f3b5c7d9e0a2b4c6d8e0f1b42f",
    AvailableSince = "27.1")]
  public string? Signature { get; set; }

  /// <summary>
  /// Moment of signing, in seconds since 1970-01-01 UTC.
  /// </summary>
  [JsonProperty(nameof(SignedAt))]
  [JsonPropertyName(nameof(SignedAt))]
  [JsonDocumentation("Moment of signing, in seconds since 1970-01-01 UTC.", Example = "1763633400", AvailableSince = "27.1")]
  public long? SignedAt { get; set; }

  /// <summary>
  /// Moment after which Draritix Waypoint refuses the signature; fetch a new one before.
  /// </summary>
  [JsonProperty(nameof(ExpiresUtc))]
  [JsonPropertyName(nameof(ExpiresUtc))]
  [JsonDocumentation("Moment after which Draritix Waypoint refuses the signature; fetch a new one before.", AvailableSince = "27.1")]
  public DateTime? ExpiresUtc { get; set; }
}
