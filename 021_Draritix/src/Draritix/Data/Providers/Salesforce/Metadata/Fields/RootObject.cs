/*
 * Maps a JSON document that describes one object and its fields onto plain classes, so either
 * Newtonsoft.Json or System.Text.Json can deserialize it into the same shape. RootObject holds the
 * object-wide flags, labels and lists, and the deserializer builds one Field per element of its
 * "fields" array, a SupportedScope per element of "supportedScopes", and one Urls from the "urls"
 * object. No method runs during loading: each class has a parameterless constructor and public
 * setters, which both serializers fill key by key. Keys the JSON lacks keep their defaults, and
 * keys the classes lack are ignored by both libraries' default settings.
 */
using Draritix.Data.Providers.Salesforce.Metadata.Fields;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using JsonPropertyAttribute = Newtonsoft.Json.JsonPropertyAttribute;

namespace Draritix.Data.Providers.Salesforce.Metadata.Fields;

/// <summary>
/// One element of the "fields" array, holding flags, sizes, names and untyped extras for a single
/// field. Absent bool keys read as false, absent int keys as 0, and absent string or list keys as
/// null, so a missing "nillable" cannot be told apart from an explicit false.
/// </summary>
public class Field
{
    /// <summary>
    /// Each property carries two attributes with the same key. Newtonsoft.Json reads the first and
    /// System.Text.Json reads the second, so both map "aggregatable" here. JsonPropertyName also
    /// overrides any naming policy set in JsonSerializerOptions, which keeps the exact camel-case
    /// key. When renaming a key, change both attributes together, or the two serializers will
    /// disagree.
    /// </summary>
    [JsonPropertyAttribute("aggregatable")]
    [System.Text.Json.Serialization.JsonPropertyName("aggregatable")]
    public bool aggregatable { get; set; }
    [JsonPropertyAttribute("autoNumber")]
    [System.Text.Json.Serialization.JsonPropertyName("autoNumber")]
    public bool autoNumber { get; set; }
    [JsonPropertyAttribute("byteLength")]
    [System.Text.Json.Serialization.JsonPropertyName("byteLength")]
    public int byteLength { get; set; }
    [JsonPropertyAttribute("calculated")]
    [System.Text.Json.Serialization.JsonPropertyName("calculated")]
    public bool calculated { get; set; }
    [JsonPropertyAttribute("calculatedFormula")]
    [System.Text.Json.Serialization.JsonPropertyName("calculatedFormula")]
    public object calculatedFormula { get; set; }
    [JsonPropertyAttribute("cascadeDelete")]
    [System.Text.Json.Serialization.JsonPropertyName("cascadeDelete")]
    public bool cascadeDelete { get; set; }
    [JsonPropertyAttribute("caseSensitive")]
    [System.Text.Json.Serialization.JsonPropertyName("caseSensitive")]
    public bool caseSensitive { get; set; }
    [JsonPropertyAttribute("controllerName")]
    [System.Text.Json.Serialization.JsonPropertyName("controllerName")]
    public object controllerName { get; set; }
    [JsonPropertyAttribute("createable")]
    [System.Text.Json.Serialization.JsonPropertyName("createable")]
    public bool createable { get; set; }
    [JsonPropertyAttribute("custom")]
    [System.Text.Json.Serialization.JsonPropertyName("custom")]
    public bool custom { get; set; }
    [JsonPropertyAttribute("defaultValue")]
    [System.Text.Json.Serialization.JsonPropertyName("defaultValue")]
    public object defaultValue { get; set; }
    [JsonPropertyAttribute("defaultValueFormula")]
    [System.Text.Json.Serialization.JsonPropertyName("defaultValueFormula")]
    public object defaultValueFormula { get; set; }
    [JsonPropertyAttribute("defaultedOnCreate")]
    [System.Text.Json.Serialization.JsonPropertyName("defaultedOnCreate")]
    public bool defaultedOnCreate { get; set; }
    [JsonPropertyAttribute("dependentPicklist")]
    [System.Text.Json.Serialization.JsonPropertyName("dependentPicklist")]
    public bool dependentPicklist { get; set; }
    [JsonPropertyAttribute("deprecatedAndHidden")]
    [System.Text.Json.Serialization.JsonPropertyName("deprecatedAndHidden")]
    public bool deprecatedAndHidden { get; set; }
    [JsonPropertyAttribute("digits")]
    [System.Text.Json.Serialization.JsonPropertyName("digits")]
    public int digits { get; set; }
    [JsonPropertyAttribute("displayLocationInDecimal")]
    [System.Text.Json.Serialization.JsonPropertyName("displayLocationInDecimal")]
    public bool displayLocationInDecimal { get; set; }
    [JsonPropertyAttribute("encrypted")]
    [System.Text.Json.Serialization.JsonPropertyName("encrypted")]
    public bool encrypted { get; set; }
    [JsonPropertyAttribute("externalId")]
    [System.Text.Json.Serialization.JsonPropertyName("externalId")]
    public bool externalId { get; set; }
    [JsonPropertyAttribute("extraTypeInfo")]
    [System.Text.Json.Serialization.JsonPropertyName("extraTypeInfo")]
    public object extraTypeInfo { get; set; }
    [JsonPropertyAttribute("filterable")]
    [System.Text.Json.Serialization.JsonPropertyName("filterable")]
    public bool filterable { get; set; }
    [JsonPropertyAttribute("filteredLookupInfo")]
    [System.Text.Json.Serialization.JsonPropertyName("filteredLookupInfo")]
    public object filteredLookupInfo { get; set; }
    [JsonPropertyAttribute("groupable")]
    [System.Text.Json.Serialization.JsonPropertyName("groupable")]
    public bool groupable { get; set; }
    [JsonPropertyAttribute("highScaleNumber")]
    [System.Text.Json.Serialization.JsonPropertyName("highScaleNumber")]
    public bool highScaleNumber { get; set; }
    [JsonPropertyAttribute("htmlFormatted")]
    [System.Text.Json.Serialization.JsonPropertyName("htmlFormatted")]
    public bool htmlFormatted { get; set; }
    [JsonPropertyAttribute("idLookup")]
    [System.Text.Json.Serialization.JsonPropertyName("idLookup")]
    public bool idLookup { get; set; }
    [JsonPropertyAttribute("inlineHelpText")]
    [System.Text.Json.Serialization.JsonPropertyName("inlineHelpText")]
    public object inlineHelpText { get; set; }
    [JsonPropertyAttribute("label")]
    [System.Text.Json.Serialization.JsonPropertyName("label")]
    public string label { get; set; }
    [JsonPropertyAttribute("length")]
    [System.Text.Json.Serialization.JsonPropertyName("length")]
    public int length { get; set; }
    [JsonPropertyAttribute("mask")]
    [System.Text.Json.Serialization.JsonPropertyName("mask")]
    public object mask { get; set; }
    [JsonPropertyAttribute("maskType")]
    [System.Text.Json.Serialization.JsonPropertyName("maskType")]
    public object maskType { get; set; }
    [JsonPropertyAttribute("name")]
    [System.Text.Json.Serialization.JsonPropertyName("name")]
    public string name { get; set; }
    [JsonPropertyAttribute("nameField")]
    [System.Text.Json.Serialization.JsonPropertyName("nameField")]
    public bool nameField { get; set; }
    [JsonPropertyAttribute("namePointing")]
    [System.Text.Json.Serialization.JsonPropertyName("namePointing")]
    public bool namePointing { get; set; }
    [JsonPropertyAttribute("nillable")]
    [System.Text.Json.Serialization.JsonPropertyName("nillable")]
    public bool nillable { get; set; }
    [JsonPropertyAttribute("permissionable")]
    [System.Text.Json.Serialization.JsonPropertyName("permissionable")]
    public bool permissionable { get; set; }
    [JsonPropertyAttribute("picklistValues")]
    [System.Text.Json.Serialization.JsonPropertyName("picklistValues")]
    public List<object> picklistValues { get; set; }
    [JsonPropertyAttribute("precision")]
    [System.Text.Json.Serialization.JsonPropertyName("precision")]
    public int precision { get; set; }
    [JsonPropertyAttribute("queryByDistance")]
    [System.Text.Json.Serialization.JsonPropertyName("queryByDistance")]
    public bool queryByDistance { get; set; }
    [JsonPropertyAttribute("referenceTargetField")]
    [System.Text.Json.Serialization.JsonPropertyName("referenceTargetField")]
    public object referenceTargetField { get; set; }
    /// <summary>
    /// For example, "referenceTo": ["Account"] gives a one-element list. Under Newtonsoft.Json that
    /// element is the string "Account". Under System.Text.Json it is a JsonElement of kind String
    /// that must be read with GetString().
    /// </summary>
    [JsonPropertyAttribute("referenceTo")]
    [System.Text.Json.Serialization.JsonPropertyName("referenceTo")]
    public List<object> referenceTo { get; set; }
    [JsonPropertyAttribute("relationshipName")]
    [System.Text.Json.Serialization.JsonPropertyName("relationshipName")]
    public string relationshipName { get; set; }
    /// <summary>
    /// For example, "relationshipOrder": 1 arrives as a boxed long under Newtonsoft.Json and as a
    /// JsonElement of kind Number under System.Text.Json. A plain cast to int fails in both cases.
    /// </summary>
    [JsonPropertyAttribute("relationshipOrder")]
    [System.Text.Json.Serialization.JsonPropertyName("relationshipOrder")]
    public object relationshipOrder { get; set; }
    [JsonPropertyAttribute("restrictedDelete")]
    [System.Text.Json.Serialization.JsonPropertyName("restrictedDelete")]
    public bool restrictedDelete { get; set; }
    [JsonPropertyAttribute("restrictedPicklist")]
    [System.Text.Json.Serialization.JsonPropertyName("restrictedPicklist")]
    public bool restrictedPicklist { get; set; }
    [JsonPropertyAttribute("scale")]
    [System.Text.Json.Serialization.JsonPropertyName("scale")]
    public int scale { get; set; }
    [JsonPropertyAttribute("soapType")]
    [System.Text.Json.Serialization.JsonPropertyName("soapType")]
    public string soapType { get; set; }
    [JsonPropertyAttribute("sortable")]
    [System.Text.Json.Serialization.JsonPropertyName("sortable")]
    public bool sortable { get; set; }
    /// <summary>
    /// Kept as a raw string with no enum mapping, so any value the JSON sends is accepted and
    /// comparisons are case-sensitive unless the caller says otherwise.
    /// </summary>
    [JsonPropertyAttribute("type")]
    [System.Text.Json.Serialization.JsonPropertyName("type")]
    public string type { get; set; }
    [JsonPropertyAttribute("unique")]
    [System.Text.Json.Serialization.JsonPropertyName("unique")]
    public bool unique { get; set; }
    [JsonPropertyAttribute("updateable")]
    [System.Text.Json.Serialization.JsonPropertyName("updateable")]
    public bool updateable { get; set; }
    [JsonPropertyAttribute("writeRequiresMasterRead")]
    [System.Text.Json.Serialization.JsonPropertyName("writeRequiresMasterRead")]
    public bool writeRequiresMasterRead { get; set; }
}

/// <summary>
/// One element of RootObject.supportedScopes, pairing a display label with a name; both stay null
/// when their keys are absent.
/// </summary>
public class SupportedScope
{
    [JsonPropertyAttribute("label")]
    [System.Text.Json.Serialization.JsonPropertyName("label")]
    public string label { get; set; }
    [JsonPropertyAttribute("name")]
    [System.Text.Json.Serialization.JsonPropertyName("name")]
    public string name { get; set; }
}

/// <summary>
/// Holds the "urls" object as four plain strings, with no Uri parsing or checks on format. It is a
/// separate type from the Urls class in the Objects namespace, which has more members. A JSON
/// object for this key fills only these four; any extra keys are ignored.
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
}

/// <summary>
/// Top of the deserialized graph, and the type to pass to the deserializer for the whole document.
/// Only fields, supportedScopes and urls are strongly typed children. The other lists hold untyped
/// elements whose contents must be read as JsonElement or JToken.
/// </summary>
public class RootObject
{
    [JsonPropertyAttribute("actionOverrides")]
    [System.Text.Json.Serialization.JsonPropertyName("actionOverrides")]
    public List<object> actionOverrides { get; set; }
    [JsonPropertyAttribute("activateable")]
    [System.Text.Json.Serialization.JsonPropertyName("activateable")]
    public bool activateable { get; set; }
    [JsonPropertyAttribute("childRelationships")]
    [System.Text.Json.Serialization.JsonPropertyName("childRelationships")]
    public List<object> childRelationships { get; set; }
    [JsonPropertyAttribute("compactLayoutable")]
    [System.Text.Json.Serialization.JsonPropertyName("compactLayoutable")]
    public bool compactLayoutable { get; set; }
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
    /// Each array element becomes a new Field built by the deserializer. An empty array gives an
    /// empty list and a missing key gives null, so iterating without a null check can throw.
    /// </summary>
    [JsonPropertyAttribute("fields")]
    [System.Text.Json.Serialization.JsonPropertyName("fields")]
    public List<Field> fields { get; set; }
    /// <summary>
    /// Declared as object, so both a null and a string value load; a string arrives as a
    /// JsonElement or a string depending on the serializer.
    /// </summary>
    [JsonPropertyAttribute("keyPrefix")]
    [System.Text.Json.Serialization.JsonPropertyName("keyPrefix")]
    public object keyPrefix { get; set; }
    [JsonPropertyAttribute("label")]
    [System.Text.Json.Serialization.JsonPropertyName("label")]
    public string label { get; set; }
    [JsonPropertyAttribute("labelPlural")]
    [System.Text.Json.Serialization.JsonPropertyName("labelPlural")]
    public string labelPlural { get; set; }
    [JsonPropertyAttribute("layoutable")]
    [System.Text.Json.Serialization.JsonPropertyName("layoutable")]
    public bool layoutable { get; set; }
    /// <summary>
    /// Unlike the neighbouring bool flags, this and lookupLayoutable are object, so a JSON null is
    /// accepted here where a bool property would throw.
    /// </summary>
    [JsonPropertyAttribute("listviewable")]
    [System.Text.Json.Serialization.JsonPropertyName("listviewable")]
    public object listviewable { get; set; }
    [JsonPropertyAttribute("lookupLayoutable")]
    [System.Text.Json.Serialization.JsonPropertyName("lookupLayoutable")]
    public object lookupLayoutable { get; set; }
    [JsonPropertyAttribute("mergeable")]
    [System.Text.Json.Serialization.JsonPropertyName("mergeable")]
    public bool mergeable { get; set; }
    [JsonPropertyAttribute("mruEnabled")]
    [System.Text.Json.Serialization.JsonPropertyName("mruEnabled")]
    public bool mruEnabled { get; set; }
    [JsonPropertyAttribute("name")]
    [System.Text.Json.Serialization.JsonPropertyName("name")]
    public string name { get; set; }
    [JsonPropertyAttribute("namedLayoutInfos")]
    [System.Text.Json.Serialization.JsonPropertyName("namedLayoutInfos")]
    public List<object> namedLayoutInfos { get; set; }
    [JsonPropertyAttribute("networkScopeFieldName")]
    [System.Text.Json.Serialization.JsonPropertyName("networkScopeFieldName")]
    public object networkScopeFieldName { get; set; }
    [JsonPropertyAttribute("queryable")]
    [System.Text.Json.Serialization.JsonPropertyName("queryable")]
    public bool queryable { get; set; }
    [JsonPropertyAttribute("recordTypeInfos")]
    [System.Text.Json.Serialization.JsonPropertyName("recordTypeInfos")]
    public List<object> recordTypeInfos { get; set; }
    [JsonPropertyAttribute("replicateable")]
    [System.Text.Json.Serialization.JsonPropertyName("replicateable")]
    public bool replicateable { get; set; }
    [JsonPropertyAttribute("retrieveable")]
    [System.Text.Json.Serialization.JsonPropertyName("retrieveable")]
    public bool retrieveable { get; set; }
    [JsonPropertyAttribute("searchLayoutable")]
    [System.Text.Json.Serialization.JsonPropertyName("searchLayoutable")]
    public bool searchLayoutable { get; set; }
    [JsonPropertyAttribute("searchable")]
    [System.Text.Json.Serialization.JsonPropertyName("searchable")]
    public bool searchable { get; set; }
    /// <summary>
    /// Each element becomes a SupportedScope with only label and name; any other keys inside an
    /// element are dropped.
    /// </summary>
    [JsonPropertyAttribute("supportedScopes")]
    [System.Text.Json.Serialization.JsonPropertyName("supportedScopes")]
    public List<SupportedScope> supportedScopes { get; set; }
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
    /// Resolves to the Urls class of this namespace, so only rowTemplate, defaultValues, describe
    /// and sobject are kept from the JSON object.
    /// </summary>
    [JsonPropertyAttribute("urls")]
    [System.Text.Json.Serialization.JsonPropertyName("urls")]
    public Urls urls { get; set; }
}
