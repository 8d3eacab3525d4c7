/*
 * Maps an event reply with text, color and a data payload kept as a raw JSON string.
 */
using System.Text.Json.Serialization;

using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Crisp.Event;

public class Root
  {
  [JsonProperty("text")]
  [JsonPropertyName("text")]
  public string Text { get; set; }

  /// <summary>
  /// RawJsonStringConverter applies only under Newtonsoft.Json; System.Text.Json maps data by name
  /// alone.
  /// </summary>
  [JsonProperty("data")]
  [Newtonsoft.Json.JsonConverter(typeof(RawJsonStringConverter))]
  [JsonPropertyName("data")]
  public string DataJson { get; set; }

  [JsonProperty("color")]
  [JsonPropertyName("color")]
  public string Color { get; set; }
  }
