/*
 * Holds one field-metadata record from a JSON result. Each property is bound to its snake_case key
 * through both Newtonsoft and System.Text.Json attributes, so either serializer produces the same
 * mapping. Value types are nullable, so an absent or null key leaves null instead of a default.
 * Properties typed object or object[] accept any JSON kind, and the caller has to inspect what
 * arrives.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Response.SearchRead;

public class IrModelField
{
  /// <summary>
  /// Nullable, so a record without an id yields null rather than 0.
  /// </summary>
  [JsonProperty("id")]
  [JsonPropertyName("id")]
  public int? Id
  {
    get;
    set;
  }

  [JsonProperty("name")]
  [JsonPropertyName("name")]
  public string Name
  {
    get;
    set;
  }

  [JsonProperty("complete_name")]
  [JsonPropertyName("complete_name")]
  public string CompleteName
  {
    get;
    set;
  }

  [JsonProperty("model")]
  [JsonPropertyName("model")]
  public string Model
  {
    get;
    set;
  }

  /// <summary>
  /// Typed object, so the JSON kind is kept as is: Newtonsoft gives a primitive or a JToken, and
  /// System.Text.Json gives a JsonElement. Code reading it must handle whichever form the
  /// serializer in use produces.
  /// </summary>
  [JsonProperty("relation")]
  [JsonPropertyName("relation")]
  public object Relation
  {
    get;
    set;
  }

  [JsonProperty("relation_field")]
  [JsonPropertyName("relation_field")]
  public object RelationField
  {
    get;
    set;
  }

  /// <summary>
  /// Bound as a JSON array of untyped items, so the JSON value has to be an array. Each element
  /// follows the same serializer-specific rules as the object properties.
  /// </summary>
  [JsonProperty("relation_field_id")]
  [JsonPropertyName("relation_field_id")]
  public object[] RelationFieldId
  {
    get;
    set;
  }

  [JsonProperty("model_id")]
  [JsonPropertyName("model_id")]
  public object[] ModelId
  {
    get;
    set;
  }

  [JsonProperty("field_description")]
  [JsonPropertyName("field_description")]
  public string FieldDescription
  {
    get;
    set;
  }

  [JsonProperty("help")]
  [JsonPropertyName("help")]
  public string Help
  {
    get;
    set;
  }

  [JsonProperty("ttype")]
  [JsonPropertyName("ttype")]
  public string Ttype
  {
    get;
    set;
  }

  [JsonProperty("selection")]
  [JsonPropertyName("selection")]
  public object Selection
  {
    get;
    set;
  }

  /// <summary>
  /// Elements are nullable, so null entries in the array are kept as null.
  /// </summary>
  [JsonProperty("selection_ids")]
  [JsonPropertyName("selection_ids")]
  public List<int?> SelectionIds
  {
    get;
    set;
  }

  [JsonProperty("copied")]
  [JsonPropertyName("copied")]
  public bool? Copied
  {
    get;
    set;
  }

  [JsonProperty("related")]
  [JsonPropertyName("related")]
  public object Related
  {
    get;
    set;
  }

  [JsonProperty("related_field_id")]
  [JsonPropertyName("related_field_id")]
  public object RelatedFieldId
  {
    get;
    set;
  }

  [JsonProperty("required")]
  [JsonPropertyName("required")]
  public bool? Required
  {
    get;
    set;
  }

  [JsonProperty("readonly")]
  [JsonPropertyName("readonly")]
  public bool? Readonly
  {
    get;
    set;
  }

  [JsonProperty("index")]
  [JsonPropertyName("index")]
  public bool? Index
  {
    get;
    set;
  }

  [JsonProperty("translate")]
  [JsonPropertyName("translate")]
  public bool? Translate
  {
    get;
    set;
  }

  [JsonProperty("size")]
  [JsonPropertyName("size")]
  public int? Size
  {
    get;
    set;
  }

  [JsonProperty("state")]
  [JsonPropertyName("state")]
  public string State
  {
    get;
    set;
  }

  [JsonProperty("on_delete")]
  [JsonPropertyName("on_delete")]
  public string OnDelete
  {
    get;
    set;
  }

  [JsonProperty("domain")]
  [JsonPropertyName("domain")]
  public object Domain
  {
    get;
    set;
  }

  /// <summary>
  /// Has no initializer, so an absent key leaves this list null, not empty.
  /// </summary>
  [JsonProperty("groups")]
  [JsonPropertyName("groups")]
  public List<object> Groups
  {
    get;
    set;
  }

  [JsonProperty("group_expand")]
  [JsonPropertyName("group_expand")]
  public object GroupExpand
  {
    get;
    set;
  }

  [JsonProperty("selectable")]
  [JsonPropertyName("selectable")]
  public bool? Selectable
  {
    get;
    set;
  }

  /// <summary>
  /// Read as one string, not as a list.
  /// </summary>
  [JsonProperty("modules")]
  [JsonPropertyName("modules")]
  public string Modules
  {
    get;
    set;
  }

  [JsonProperty("relation_table")]
  [JsonPropertyName("relation_table")]
  public object RelationTable
  {
    get;
    set;
  }

  [JsonProperty("column1")]
  [JsonPropertyName("column1")]
  public object Column1
  {
    get;
    set;
  }

  [JsonProperty("column2")]
  [JsonPropertyName("column2")]
  public object Column2
  {
    get;
    set;
  }

  [JsonProperty("compute")]
  [JsonPropertyName("compute")]
  public object Compute
  {
    get;
    set;
  }

  [JsonProperty("depends")]
  [JsonPropertyName("depends")]
  public object Depends
  {
    get;
    set;
  }

  /// <summary>
  /// Typed object rather than bool? like Required or Readonly, so any JSON kind is accepted here.
  /// </summary>
  [JsonProperty("store")]
  [JsonPropertyName("store")]
  public object Store
  {
    get;
    set;
  }

  [JsonProperty("display_name")]
  [JsonPropertyName("display_name")]
  public string DisplayName
  {
    get;
    set;
  }

  /// <summary>
  /// Kept untyped here, while the language record binds the same key to a list.
  /// </summary>
  [JsonProperty("create_uid")]
  [JsonPropertyName("create_uid")]
  public object CreateUid
  {
    get;
    set;
  }

  /// <summary>
  /// Left as object, so no date parsing happens during deserialization.
  /// </summary>
  [JsonProperty("create_date")]
  [JsonPropertyName("create_date")]
  public object CreateDate
  {
    get;
    set;
  }

  [JsonProperty("write_uid")]
  [JsonPropertyName("write_uid")]
  public object WriteUid
  {
    get;
    set;
  }

  [JsonProperty("write_date")]
  [JsonPropertyName("write_date")]
  public object WriteDate
  {
    get;
    set;
  }

  /// <summary>
  /// Nullable integer; an absent or null value gives null.
  /// </summary>
  [JsonProperty("tracking")]
  [JsonPropertyName("tracking")]
  public int? Tracking
  {
    get;
    set;
  }

  [JsonProperty("website_form_blacklisted")]
  [JsonPropertyName("website_form_blacklisted")]
  public bool? WebsiteFormBlacklisted
  {
    get;
    set;
  }
}
