using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Crisp.Errors;

/// <summary>
/// Detail part of an error reply. Each property carries both a Newtonsoft and a System.Text.Json
/// name, so either serializer maps the same key.
/// </summary>
public class Data
  {

  /// <summary>
  /// Namespace including version date (YYYY-MM-DD)
  /// </summary>
  [JsonProperty("namespace")]
  [JsonPropertyName("namespace")]
  public string Namespace  { get; set; }

  /// <summary>
  /// Individual error classifier
  /// </summary>
  [JsonProperty("classifier")]
  [JsonPropertyName("classifier")]
  public string Classifier  { get; set; }

  /// <summary>
  /// Stays null when the reply has no message key.
  /// </summary>
  [JsonProperty("message")]
  [JsonPropertyName("message")]
  public string Message   { get; set; }
  }
