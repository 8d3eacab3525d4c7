using Newtonsoft.Json;

namespace Draritix.Data.Providers.Chargebee.CustomFields;

/// <summary>
/// From component `schemas`.
/// </summary>
public class CustomFieldList
{
  /// <summary>
  /// From property custom_field_config.
  /// </summary>
  [JsonProperty("custom_field_config")]
  [System.Text.Json.Serialization.JsonPropertyName("custom_field_config")]
  public CustomFieldConfig? CustomFieldConfig { get; set; }

}
