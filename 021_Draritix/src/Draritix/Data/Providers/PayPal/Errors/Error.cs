namespace Draritix.Data.Providers.PayPal.Errors;

using Newtonsoft.Json;
using System.Text.Json.Serialization;

/// <summary>
/// PayPal REST API - error.
/// </summary>
public class Error
{
  /// <summary>
  /// The human readable name of the error. For example: UNSUPPORTED_REQUEST.
  /// </summary>
  [JsonProperty("name")]
  [JsonPropertyName("name")]
  public string name { get; set; }

  /// <summary>
  /// The message describing the error in plain-text.
  /// </summary>
  [JsonProperty("message")]
  [JsonPropertyName("message")]
  public string message { get; set; }

  /// <summary>
  /// The URI to information about this error.
  /// </summary>
  [JsonProperty("information_link")]
  [JsonPropertyName("information_link")]
  public string information_link { get; set; }

  /// <summary>
  /// A unique identifier for the error. For support calls, the identifier may be requested and
  /// can help resolve the error.
  /// </summary>
  [JsonProperty("debug_id")]
  [JsonPropertyName("debug_id")]
  public string debug_id { get; set; }
}
