/*
 * Maps a Chargebee error response body onto one flat object, binding each property to its
 * snake_case key for both Newtonsoft.Json, through the imported JsonProperty, and
 * System.Text.Json.
 */
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Chargebee.Errors;

public class Error
{
  [JsonProperty("message")]
  [System.Text.Json.Serialization.JsonPropertyName("message")]
  public string Message { get; set; }

  [JsonProperty("type")]
  [System.Text.Json.Serialization.JsonPropertyName("type")]
  public string Type { get; set; }

  [JsonProperty("api_error_code")]
  [System.Text.Json.Serialization.JsonPropertyName("api_error_code")]
  public string ApiErrorCode { get; set; }

  [JsonProperty("param")]
  [System.Text.Json.Serialization.JsonPropertyName("param")]
  public string Param { get; set; }

  [JsonProperty("error_code")]
  [System.Text.Json.Serialization.JsonPropertyName("error_code")]
  public string ErrorCode { get; set; }

  /// <summary>
  /// error_msg and error_param are mapped separately from message and param; nothing copies one
  /// pair into the other, so callers read whichever the body filled.
  /// </summary>
  [JsonProperty("error_msg")]
  [System.Text.Json.Serialization.JsonPropertyName("error_msg")]
  public string ErrorMsg { get; set; }

  [JsonProperty("error_param")]
  [System.Text.Json.Serialization.JsonPropertyName("error_param")]
  public string ErrorParam { get; set; }

  [JsonProperty("http_status_code")]
  [System.Text.Json.Serialization.JsonPropertyName("http_status_code")]
  public int HttpStatusCode { get; set; }
}
