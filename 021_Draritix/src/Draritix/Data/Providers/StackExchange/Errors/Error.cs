using System.Text.Json.Serialization;
using Newtonsoft.Json;

#pragma warning disable IDE1006
#pragma warning disable SA1300

namespace Draritix.Data.Providers.StackExchange.Errors;

public class Error
{
  [JsonProperty("backoff")]
  [JsonPropertyName("backoff")]
  public int? backoff
  {
    get;
    set;
  }

  [JsonProperty("quota_max")]
  [JsonPropertyName("quota_max")]
  public int? quota_max
  {
    get;
    set;
  }

  [JsonProperty("quota_remaining")]
  [JsonPropertyName("quota_remaining")]
  public int? quota_remaining
  {
    get;
    set;
  }

  /// <summary>
  /// Unlike the nullable fields, error_id reads as 0 when its key is absent.
  /// </summary>
  [JsonProperty("error_id")]
  [JsonPropertyName("error_id")]
  public int error_id
  {
    get;
    set;
  }

  [JsonProperty("error_message")]
  [JsonPropertyName("error_message")]
  public string error_message
  {
    get;
    set;
  }

  [JsonProperty("error_name")]
  [JsonPropertyName("error_name")]
  public string error_name
  {
    get;
    set;
  }

  [JsonProperty("has_more")]
  [JsonPropertyName("has_more")]
  public bool? has_more
  {
    get;
    set;
  }
}
