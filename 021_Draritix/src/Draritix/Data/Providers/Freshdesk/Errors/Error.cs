using Newtonsoft.Json;

namespace Draritix.Data.Providers.Freshdesk.Errors;

/// <summary>
/// All messages as per https://developer.freshdesk.com/api/#errors.
/// </summary>
[JsonObject("Error")]
public class Error
{
  /// <summary>
  /// Name of the field which triggered the error.
  /// </summary>
  [JsonProperty("field")]
  public string FieldName { get; set; }
  
  /// <summary>
  /// Message as returned by Freshdesk.
  /// </summary>
  [JsonProperty("message")]
  public string ErrorMessage { get; set; }
  
  /// <summary>
  /// Code of the error as returned by Freshdesk.
  /// </summary>
  [JsonProperty("code")]
  public string ErrorCode { get; set; }
}
