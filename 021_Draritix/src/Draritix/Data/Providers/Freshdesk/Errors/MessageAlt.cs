using Newtonsoft.Json;

namespace Draritix.Data.Providers.Freshdesk.Errors;

/// <summary>
/// Alternative message JSON format.
/// </summary>
public class MessageAlt
{
  /// <summary>
  /// Flat variant of Message: one code and one text instead of a description with a list of field
  /// errors.
  /// </summary>
  [JsonProperty("code")]
  public string Code { get; set; }
  
  [JsonProperty("message")]
  public string Message { get; set; }
}
