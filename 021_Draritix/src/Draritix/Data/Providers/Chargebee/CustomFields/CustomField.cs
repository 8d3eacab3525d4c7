/*
 * Maps JSON that describes a custom field's configuration onto typed properties, each filled from
 * the snake_case key given in its JsonProperty attribute. List holds one configuration under the
 * custom_field_config key, so a payload that wraps each configuration object in such a key is read
 * through List and then through its CustomFieldConfig property.
 */
using System;

using Microsoft.SqlServer.Server;
using DRABEDEX;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Chargebee.CustomFields
{
  /// <summary>
  /// Data for a custom field.
  /// </summary>
  [DRABEDEX.QVX(0)]
  [DRABEDEX.HVX(1)]
  public class CustomFieldConfig

 {
  [JsonProperty("entity_type")]
  public string EntityType
	{ get; set; } 
  
  [JsonProperty("api_name")]
  public string ApiName
	{ get; set; } 
  
  [JsonProperty("display_name")]
  public string DisplayName
	{ get; set; } 

  [JsonProperty("field_datatype")]
  public string FieldDatatype
	{ get; set; } 

  [JsonProperty("edit_ui")]
  public string EditUi
	{ get; set; } 

  /// <summary>
  /// If the required key is missing, this keeps the bool default of false, so a missing key reads
  /// as not required.
  /// </summary>
  [JsonProperty("required")]
  public bool Required
	{ get; set; } 

  [JsonProperty("props")]
  public string Props
	{ get; set; } 

  /// <summary>
  /// A missing field_order leaves 0, which cannot be told apart from an explicit 0.
  /// </summary>
  [JsonProperty("field_order")]
  public int FieldOrder
	{ get; set; } 

  [JsonProperty("status")]
  public string Status
	{ get; set; } 

  [JsonProperty("published_status")]
  public string PublishedStatus
	{ get; set; } 

  [JsonProperty("created_at")]
  public int CreatedAt
	{ get; set; } 

  [JsonProperty("modified_at")]
  public int ModifiedAt
	{ get; set; } 

  [JsonProperty("object")]
  public string Object
	{ get; set; } 
 }

  [DRABEDEX.QVX(0)]
  [DRABEDEX.HVX(1)]
  public class List

 {
  /// <summary>
  /// Stays null when the wrapper has no custom_field_config key.
  /// </summary>
  [JsonProperty("custom_field_config")]
  public CustomFieldConfig CustomFieldConfig
	{ get; set; } 

 }
}
