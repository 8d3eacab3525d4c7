/*
 * Describes the JSON shape of a list of property definitions and of each definition's selectable
 * options, as plain mutable classes that a response body can be read into. Every property carries
 * both a Newtonsoft.Json and a System.Text.Json name attribute with the same key, so either
 * serializer binds the same camelCase JSON names. When a key changes, both attributes must change
 * together. Root is the entry type for a top-level JSON array: each element becomes an Item, and
 * each Item's "options" array fills a list of Option. No member holds logic, so all behavior on
 * missing or mistyped keys comes from the serializer in use.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.HubSpot.ObjectProperties;

/// <summary>
/// One element of an Item's "options" array.
/// </summary>
public class Option
{
    [JsonProperty("value")]
    [System.Text.Json.Serialization.JsonPropertyName("value")]
    public string Value { get; set; }

    /// <summary>
    /// Nullable, so an absent or null "readOnly" key stays null. Hidden below is a plain bool: it
    /// reads as false when its key is absent, and an explicit JSON null makes either serializer
    /// throw instead.
    /// </summary>
    [JsonProperty("readOnly")]
    [System.Text.Json.Serialization.JsonPropertyName("readOnly")]
    public bool? ReadOnly { get; set; }

    [JsonProperty("hidden")]
    [System.Text.Json.Serialization.JsonPropertyName("hidden")]
    public bool Hidden { get; set; }
    [JsonProperty("label")]
    [System.Text.Json.Serialization.JsonPropertyName("label")]
    public string Label { get; set; }

    /// <summary>
    /// An absent key leaves 0, so a missing order cannot be told apart from a real order of 0.
    /// </summary>
    [JsonProperty("displayOrder")]
    [System.Text.Json.Serialization.JsonPropertyName("displayOrder")]
    public int DisplayOrder { get; set; }

    /// <summary>
    /// Null when the key is absent or null; any JSON number, whole or fractional, fits.
    /// </summary>
    [JsonProperty("doubleData")]
    [System.Text.Json.Serialization.JsonPropertyName("doubleData")]
    public double? DoubleData { get; set; }
    [JsonProperty("description")]
    [System.Text.Json.Serialization.JsonPropertyName("description")]
    public string Description { get; set; }
}

/// <summary>
/// Deriving from List&lt;Item&gt; lets a top-level JSON array deserialize straight into Root. For
/// example, "[{...},{...}]" gives a Root with Count 2, and "[]" gives an empty Root rather than
/// null.
/// </summary>
public class Root : List<Item>
{
}

/// <summary>
/// One property definition from the array read into Root.
/// </summary>
public class Item
{
    [JsonProperty("name")]
    [System.Text.Json.Serialization.JsonPropertyName("name")]
    public string Name { get; set; }
    [JsonProperty("label")]
    [System.Text.Json.Serialization.JsonPropertyName("label")]
    public string Label { get; set; }
    [JsonProperty("description")]
    [System.Text.Json.Serialization.JsonPropertyName("description")]
    public string Description { get; set; }
    [JsonProperty("groupName")]
    [System.Text.Json.Serialization.JsonPropertyName("groupName")]
    public string GroupName { get; set; }
    [JsonProperty("type")]
    [System.Text.Json.Serialization.JsonPropertyName("type")]
    public string Type { get; set; }
    [JsonProperty("fieldType")]
    [System.Text.Json.Serialization.JsonPropertyName("fieldType")]
    public string FieldType { get; set; }

    /// <summary>
    /// Typed as object, so whatever JSON value arrives is kept raw. Newtonsoft.Json fills it with a
    /// JToken, while System.Text.Json fills it with a JsonElement, so code reading it depends on
    /// which serializer ran. The same holds for CreatedAt, OptionSortStrategy, CurrencyPropertyName
    /// and UpdatedAt.
    /// </summary>
    [JsonProperty("fieldLevelPermission")]
    [System.Text.Json.Serialization.JsonPropertyName("fieldLevelPermission")]
    public object FieldLevelPermission { get; set; }

    /// <summary>
    /// Plain bools such as this one read as false when their key is absent, so false also stands
    /// for "not sent".
    /// </summary>
    [JsonProperty("hidden")]
    [System.Text.Json.Serialization.JsonPropertyName("hidden")]
    public bool Hidden { get; set; }

    [JsonProperty("createdAt")]
    [System.Text.Json.Serialization.JsonPropertyName("createdAt")]
    public object CreatedAt { get; set; }

    [JsonProperty("formField")]
    [System.Text.Json.Serialization.JsonPropertyName("formField")]
    public bool FormField { get; set; }

    [JsonProperty("displayOrder")]
    [System.Text.Json.Serialization.JsonPropertyName("displayOrder")]
    public int DisplayOrder { get; set; }

    [JsonProperty("readOnlyValue")]
    [System.Text.Json.Serialization.JsonPropertyName("readOnlyValue")]
    public bool ReadOnlyValue { get; set; }

    [JsonProperty("mutableDefinitionNotDeletable")]
    [System.Text.Json.Serialization.JsonPropertyName("mutableDefinitionNotDeletable")]
    public bool MutableDefinitionNotDeletable { get; set; }

    [JsonProperty("favorited")]
    [System.Text.Json.Serialization.JsonPropertyName("favorited")]
    public bool Favorited { get; set; }

    [JsonProperty("favoritedOrder")]
    [System.Text.Json.Serialization.JsonPropertyName("favoritedOrder")]
    public int FavoritedOrder { get; set; }

    [JsonProperty("calculated")]
    [System.Text.Json.Serialization.JsonPropertyName("calculated")]
    public bool Calculated { get; set; }

    [JsonProperty("externalOptions")]
    [System.Text.Json.Serialization.JsonPropertyName("externalOptions")]
    public bool ExternalOptions { get; set; }
    [JsonProperty("displayMode")]
    [System.Text.Json.Serialization.JsonPropertyName("displayMode")]
    public string DisplayMode { get; set; }

    /// <summary>
    /// This and the next two properties are nullable, so an absent key stays null and is
    /// distinguishable from an explicit false.
    /// </summary>
    [JsonProperty("showCurrencySymbol")]
    [System.Text.Json.Serialization.JsonPropertyName("showCurrencySymbol")]
    public bool? ShowCurrencySymbol { get; set; }

    [JsonProperty("hubspotDefined")]
    [System.Text.Json.Serialization.JsonPropertyName("hubspotDefined")]
    public bool? HubSpotDefined { get; set; }

    [JsonProperty("deleted")]
    [System.Text.Json.Serialization.JsonPropertyName("deleted")]
    public bool? Deleted { get; set; }

    [JsonProperty("readOnlyDefinition")]
    [System.Text.Json.Serialization.JsonPropertyName("readOnlyDefinition")]
    public bool ReadOnlyDefinition { get; set; }

    [JsonProperty("searchableInGlobalSearch")]
    [System.Text.Json.Serialization.JsonPropertyName("searchableInGlobalSearch")]
    public bool SearchableInGlobalSearch { get; set; }

    [JsonProperty("hasUniqueValue")]
    [System.Text.Json.Serialization.JsonPropertyName("hasUniqueValue")]
    public bool HasUniqueValue { get; set; }

    /// <summary>
    /// Null when the key is absent or null, unlike the int properties above, which fall back to 0.
    /// </summary>
    [JsonProperty("createdUserId")]
    [System.Text.Json.Serialization.JsonPropertyName("createdUserId")]
    public int? CreatedUserId { get; set; }
    [JsonProperty("externalOptionsReferenceType")]
    [System.Text.Json.Serialization.JsonPropertyName("externalOptionsReferenceType")]
    public string ExternalOptionsReferenceType { get; set; }
    [JsonProperty("textDisplayHint")]
    [System.Text.Json.Serialization.JsonPropertyName("textDisplayHint")]
    public string TextDisplayHint { get; set; }

    [JsonProperty("referencedObjectType")]
    [System.Text.Json.Serialization.JsonPropertyName("referencedObjectType")]
    public string ReferencedObjectType { get; set; }

    [JsonProperty("isCustomizedDefault")]
    [System.Text.Json.Serialization.JsonPropertyName("isCustomizedDefault")]
    public bool IsCustomizedDefault { get; set; }

    [JsonProperty("optionsAreMutable")]
    [System.Text.Json.Serialization.JsonPropertyName("optionsAreMutable")]
    public bool? OptionsAreMutable { get; set; }

    [JsonProperty("searchTextAnalysisMode")]
    [System.Text.Json.Serialization.JsonPropertyName("searchTextAnalysisMode")]
    public string SearchTextAnalysisMode { get; set; }

    [JsonProperty("optionSortStrategy")]
    [System.Text.Json.Serialization.JsonPropertyName("optionSortStrategy")]
    public object OptionSortStrategy { get; set; }

    [JsonProperty("currencyPropertyName")]
    [System.Text.Json.Serialization.JsonPropertyName("currencyPropertyName")]
    public object CurrencyPropertyName { get; set; }

    [JsonProperty("updatedUserId")]
    [System.Text.Json.Serialization.JsonPropertyName("updatedUserId")]
    public int? UpdatedUserId { get; set; }

    /// <summary>
    /// Left null, not empty, when the "options" key is absent, so callers must check for null
    /// before iterating. An empty JSON array gives an empty list.
    /// </summary>
    [JsonProperty("options")]
    [System.Text.Json.Serialization.JsonPropertyName("options")]
    public List<Option> Options { get; set; }
    [JsonProperty("numberDisplayHint")]
    [System.Text.Json.Serialization.JsonPropertyName("numberDisplayHint")]
    public string NumberDisplayHint { get; set; }

    [JsonProperty("updatedAt")]
    [System.Text.Json.Serialization.JsonPropertyName("updatedAt")]
    public object UpdatedAt { get; set; }
}
