using System.Collections.Generic;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Freshdesk.Errors;

/// <summary>
/// All messages as per https://developer.freshdesk.com/api/#errors.
/// </summary>
[JsonObject("Message")]
public class Message
{
  /// <summary>
  /// Concise description.
  /// </summary>
  [JsonProperty("description")]
  public string Description { get; set; }
  
  /// <summary>
  /// Underlying field errors.
  /// </summary>
  [JsonProperty("errors")]
  public List<Error> Errors { get; set; }
}
