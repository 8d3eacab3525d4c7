/*
 * Maps a JSON document that lists many objects into classes readable by both Newtonsoft.Json and
 * System.Text.Json. RootObject carries an encoding string, a batch size and the "sobjects" array.
 * The deserializer turns each element of that array into a Sobject with its own nested Urls.
 * Loading involves only construction and property setters, so missing keys keep their type
 * defaults and unknown keys are ignored.
 */
using Draritix.Data.Providers.Salesforce.Metadata.Objects;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using JsonPropertyAttribute = Newtonsoft.Json.JsonPropertyAttribute;

namespace Draritix.Data.Providers.Salesforce.Metadata.Objects;

/// <summary>
/// A wider Urls than the one in the Fields namespace, with layout, list view, quick action and
/// other link keys besides the shared four. Any key absent from a given object's JSON leaves its
/// property null, so callers must check each link before using it.
/// </summary>
public class Urls
{
    [JsonPropertyAttribute("rowTemplate")]
    [System.Text.Json.Serialization.JsonPropertyName("rowTemplate")]
    public string rowTemplate { get; set; }
    [JsonPropertyAttribute("defaultValues")]
    [System.Text.Json.Serialization.JsonPropertyName("defaultValues")]
    public string defaultValues { get; set; }
    [JsonPropertyAttribute("describe")]
    [System.Text.Json.Serialization.JsonPropertyName("describe")]
    public string describe { get; set; }
    [JsonPropertyAttribute("sobject")]
    [System.Text.Json.Serialization.JsonPropertyName("sobject")]
    public string sobject { get; set; }
    [JsonPropertyAttribute("compactLayouts")]
    [System.Text.Json.Serialization.JsonPropertyName("compactLayouts")]
    public string compactLayouts { get; set; }
    [JsonPropertyAttribute("approvalLayouts")]
    [System.Text.Json.Serialization.JsonPropertyName("approvalLayouts")]
    public string approvalLayouts { get; set; }
    [JsonPropertyAttribute("listviews")]
    [System.Text.Json.Serialization.JsonPropertyName("listviews")]
    public string listviews { get; set; }
    [JsonPropertyAttribute("quickActions")]
    [System.Text.Json.Serialization.JsonPropertyName("quickActions")]
    public string quickActions { get; set; }
    [JsonPropertyAttribute("layouts")]
    [System.Text.Json.Serialization.JsonPropertyName("layouts")]
    public string layouts { get; set; }
    [JsonPropertyAttribute("caseArticleSuggestions")]
    [System.Text.Json.Serialization.JsonPropertyName("caseArticleSuggestions")]
    public string caseArticleSuggestions { get; set; }
    [JsonPropertyAttribute("caseRowArticleSuggestions")]
    [System.Text.Json.Serialization.JsonPropertyName("caseRowArticleSuggestions")]
    public string caseRowArticleSuggestions { get; set; }
    [JsonPropertyAttribute("push")]
    [System.Text.Json.Serialization.JsonPropertyName("push")]
    public string push { get; set; }
    [JsonPropertyAttribute("namedLayouts")]
    [System.Text.Json.Serialization.JsonPropertyName("namedLayouts")]
    public string namedLayouts { get; set; }
    [JsonPropertyAttribute("passwordUtilities")]
    [System.Text.Json.Serialization.JsonPropertyName("passwordUtilities")]
    public string passwordUtilities { get; set; }
}

/// <summary>
/// One element of the "sobjects" array, holding mostly capability flags plus names, labels and
/// links. Because the flags are non-nullable bools, an absent key reads as false and a JSON null
/// makes either serializer throw.
/// </summary>
public class Sobject
{
    [JsonPropertyAttribute("activateable")]
    [System.Text.Json.Serialization.JsonPropertyName("activateable")]
    public bool activateable { get; set; }
    [JsonPropertyAttribute("createable")]
    [System.Text.Json.Serialization.JsonPropertyName("createable")]
    public bool createable { get; set; }
    [JsonPropertyAttribute("custom")]
    [System.Text.Json.Serialization.JsonPropertyName("custom")]
    public bool custom { get; set; }
    [JsonPropertyAttribute("customSetting")]
    [System.Text.Json.Serialization.JsonPropertyName("customSetting")]
    public bool customSetting { get; set; }
    [JsonPropertyAttribute("deletable")]
    [System.Text.Json.Serialization.JsonPropertyName("deletable")]
    public bool deletable { get; set; }
    [JsonPropertyAttribute("deprecatedAndHidden")]
    [System.Text.Json.Serialization.JsonPropertyName("deprecatedAndHidden")]
    public bool deprecatedAndHidden { get; set; }
    [JsonPropertyAttribute("feedEnabled")]
    [System.Text.Json.Serialization.JsonPropertyName("feedEnabled")]
    public bool feedEnabled { get; set; }
    /// <summary>
    /// Typed string here, unlike the object-typed keyPrefix in the Fields RootObject, so a JSON
    /// null gives null and a string is stored directly, with no JsonElement wrapping.
    /// </summary>
    [JsonPropertyAttribute("keyPrefix")]
    [System.Text.Json.Serialization.JsonPropertyName("keyPrefix")]
    public string keyPrefix { get; set; }
    [JsonPropertyAttribute("label")]
    [System.Text.Json.Serialization.JsonPropertyName("label")]
    public string label { get; set; }
    [JsonPropertyAttribute("labelPlural")]
    [System.Text.Json.Serialization.JsonPropertyName("labelPlural")]
    public string labelPlural { get; set; }
    [JsonPropertyAttribute("layoutable")]
    [System.Text.Json.Serialization.JsonPropertyName("layoutable")]
    public bool layoutable { get; set; }
    [JsonPropertyAttribute("mergeable")]
    [System.Text.Json.Serialization.JsonPropertyName("mergeable")]
    public bool mergeable { get; set; }
    [JsonPropertyAttribute("mruEnabled")]
    [System.Text.Json.Serialization.JsonPropertyName("mruEnabled")]
    public bool mruEnabled { get; set; }
    [JsonPropertyAttribute("name")]
    [System.Text.Json.Serialization.JsonPropertyName("name")]
    public string name { get; set; }
    [JsonPropertyAttribute("queryable")]
    [System.Text.Json.Serialization.JsonPropertyName("queryable")]
    public bool queryable { get; set; }
    [JsonPropertyAttribute("replicateable")]
    [System.Text.Json.Serialization.JsonPropertyName("replicateable")]
    public bool replicateable { get; set; }
    [JsonPropertyAttribute("retrieveable")]
    [System.Text.Json.Serialization.JsonPropertyName("retrieveable")]
    public bool retrieveable { get; set; }
    [JsonPropertyAttribute("searchable")]
    [System.Text.Json.Serialization.JsonPropertyName("searchable")]
    public bool searchable { get; set; }
    [JsonPropertyAttribute("triggerable")]
    [System.Text.Json.Serialization.JsonPropertyName("triggerable")]
    public bool triggerable { get; set; }
    [JsonPropertyAttribute("undeletable")]
    [System.Text.Json.Serialization.JsonPropertyName("undeletable")]
    public bool undeletable { get; set; }
    [JsonPropertyAttribute("updateable")]
    [System.Text.Json.Serialization.JsonPropertyName("updateable")]
    public bool updateable { get; set; }
    /// <summary>
    /// Resolves to the Urls class of this namespace, so all fourteen link keys are mapped.
    /// </summary>
    [JsonPropertyAttribute("urls")]
    [System.Text.Json.Serialization.JsonPropertyName("urls")]
    public Urls urls { get; set; }
}

/// <summary>
/// Root of the object-list document, passed to the deserializer as the target type. It holds no
/// logic and does not link to the Fields RootObject; the two are filled from separate JSON
/// documents.
/// </summary>
public class RootObject
{
    [JsonPropertyAttribute("encoding")]
    [System.Text.Json.Serialization.JsonPropertyName("encoding")]
    public string encoding { get; set; }
    /// <summary>
    /// Stored as read; nothing here limits or uses it. An absent key leaves 0, so a caller that
    /// divides work by this value must guard against zero.
    /// </summary>
    [JsonPropertyAttribute("maxBatchSize")]
    [System.Text.Json.Serialization.JsonPropertyName("maxBatchSize")]
    public int maxBatchSize { get; set; }
    /// <summary>
    /// A new Sobject is created per array element, in JSON order. A missing key leaves null rather
    /// than an empty list.
    /// </summary>
    [JsonPropertyAttribute("sobjects")]
    [System.Text.Json.Serialization.JsonPropertyName("sobjects")]
    public List<Sobject> sobjects { get; set; }
}
