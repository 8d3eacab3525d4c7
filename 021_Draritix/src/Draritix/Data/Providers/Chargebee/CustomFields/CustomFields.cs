/*
 * Describes the JSON shape of a Chargebee custom-field list response: Root holds the list array,
 * each element wraps one CustomFieldConfig under custom_field_config, and the config carries that
 * field's definition. Every property has both a Newtonsoft.Json and a System.Text.Json name
 * attribute, so the same snake_case keys bind whichever serializer reads the response. Timestamps
 * are kept as integer epoch values and become DateTime only when a caller asks, through
 * DataUtility with the caller's GlobalState and ExecutionOptions.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data.Providers.Chargebee.CustomFields;

/// <summary>
/// Source: https://apidocs.chargebee.com/docs/api/custom_fields?full_customer_schema=true&full_customer_schema=true&prod_cat_ver=2#List_Custom_Fields
/// </summary>
public class CustomFieldList
{
  [Newtonsoft.Json.JsonProperty("custom_field_config")]
  [System.Text.Json.Serialization.JsonPropertyName("custom_field_config")]
  public CustomFieldConfig CustomFieldConfig { get; set; }
}

/// <summary>
/// Source: https://apidocs.chargebee.com/docs/api/custom_fields?full_customer_schema=true&full_customer_schema=true&prod_cat_ver=2#List_Custom_Fields
/// </summary>
public class CustomFieldConfig
{
  [Newtonsoft.Json.JsonProperty("entity_type")]
  [System.Text.Json.Serialization.JsonPropertyName("entity_type")]
  public string EntityType { get; set; }

  [Newtonsoft.Json.JsonProperty("api_name")]
  [System.Text.Json.Serialization.JsonPropertyName("api_name")]
  public string ApiName { get; set; }

  [Newtonsoft.Json.JsonProperty("display_name")]
  [System.Text.Json.Serialization.JsonPropertyName("display_name")]
  public string DisplayName { get; set; }

  [Newtonsoft.Json.JsonProperty("field_datatype")]
  [System.Text.Json.Serialization.JsonPropertyName("field_datatype")]
  public string FieldDatatype { get; set; }

  [Newtonsoft.Json.JsonProperty("edit_ui")]
  [System.Text.Json.Serialization.JsonPropertyName("edit_ui")]
  public string EditUi { get; set; }

  /// <summary>
  /// A missing required key leaves this at the bool default, false, under either serializer, so
  /// absence reads the same as not required.
  /// </summary>
  [Newtonsoft.Json.JsonProperty("required")]
  [System.Text.Json.Serialization.JsonPropertyName("required")]
  public bool Required { get; set; }

  [Newtonsoft.Json.JsonProperty("props")]
  [System.Text.Json.Serialization.JsonPropertyName("props")]
  public string Props { get; set; }

  /// <summary>
  /// As with Required, an absent field_order leaves the int default, 0.
  /// </summary>
  [Newtonsoft.Json.JsonProperty("field_order")]
  [System.Text.Json.Serialization.JsonPropertyName("field_order")]
  public int FieldOrder { get; set; }

  [Newtonsoft.Json.JsonProperty("status")]
  [System.Text.Json.Serialization.JsonPropertyName("status")]
  public string Status { get; set; }

  [Newtonsoft.Json.JsonProperty("published_status")]
  [System.Text.Json.Serialization.JsonPropertyName("published_status")]
  public string PublishedStatus { get; set; }

  /// <summary>
  /// Holds created_at exactly as sent, an integer count from the Unix epoch; use GetCreatedAtUtc
  /// for a DateTime.
  /// </summary>
  [Newtonsoft.Json.JsonProperty("created_at")]
  [System.Text.Json.Serialization.JsonPropertyName("created_at")]
  public int CreatedAtUtcUnixEpoch { get; set; }

  /// <summary>
  /// Passes the raw value with the caller's owner and options to
  /// DataUtility.ConvertUnixEpochToDateTime and returns its Value, so no conversion happens while
  /// deserializing.
  /// </summary>
  public DateTime GetCreatedAtUtc(GlobalState owner, ExecutionOptions executionOptions)
  {
    return DataUtility.ConvertUnixEpochToDateTime(owner, executionOptions, CreatedAtUtcUnixEpoch).Value;
  }

  [Newtonsoft.Json.JsonProperty("modified_at")]
  [System.Text.Json.Serialization.JsonPropertyName("modified_at")]
  public int ModifiedAtUtcUnixEpoch { get; set; }

  public DateTime ModifiedAtUtc(GlobalState owner, ExecutionOptions executionOptions)
  {
    return DataUtility.ConvertUnixEpochToDateTime(owner, executionOptions, ModifiedAtUtcUnixEpoch).Value;
  }

  [Newtonsoft.Json.JsonProperty("object")]
  [System.Text.Json.Serialization.JsonPropertyName("object")]
  public string Object { get; set; }
}

public class Root
{
  [Newtonsoft.Json.JsonProperty("list")]
  [System.Text.Json.Serialization.JsonPropertyName("list")]
  public List<CustomFieldList> List { get; set; }
}
