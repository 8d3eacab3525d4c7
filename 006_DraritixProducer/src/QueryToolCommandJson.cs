/*
 * Holds the settings of one query tool command read from JSON, each property bound to a camelCase
 * key such as "needsConnection"; keys missing from the JSON leave null strings and false flags.
 */
using System.Text.Json.Serialization;

namespace Draritix.Producer
{
  /// <summary>
  /// Configuration of a query tool command.
  /// Parsed with System.Text.Json.
  /// </summary>
  public sealed class QueryToolCommandJson
  {
    [JsonPropertyName("id")]
    public string Id { get; set; }

    [JsonPropertyName("functionRight")]
    public string FunctionRight { get; set; }

    [JsonPropertyName("needsConnection")]
    public bool NeedsConnection { get; set; }

    [JsonPropertyName("changesEditorText")]
    public bool ChangesEditorText { get; set; }

    [JsonPropertyName("automationId")]
    public string AutomationId { get; set; }

    [JsonPropertyName("description")]
    public string Description { get; set; }
  }
}
