/*
 * Describes one field in a connector's metadata: its ids, data type, label, length, control type
 * and decimal settings, read from JSON into RootObject.Fields.
 */
using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.AfasOnline.GetMetainfo;

[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class Field
{
    [JsonProperty("id")]
    public string Id
    {
        get; set;
    }

    [JsonProperty("fieldId")]
    public string FieldId
    {
        get; set;
    }

    [JsonProperty("dataType")]
    public string DataType
    {
        get; set;
    }

    [JsonProperty("label")]
    public string Label
    {
        get; set;
    }

    /// <summary>
    /// If a numeric key is missing from the JSON, its int property stays at 0.
    /// </summary>
    [JsonProperty("length")]
    public int Length
    {
        get; set;
    }

    /// <summary>
    /// The property name is lowercase, unlike the others here, so code must refer to it as
    /// controlType.
    /// </summary>
    [JsonProperty("controlType")]
    public int controlType
    {
        get; set;
    }

    [JsonProperty("decimals")]
    public int Decimals
    {
        get; set;
    }

    [JsonProperty("decimalsFieldId")]
    public string DecimalsFieldId
    {
        get; set;
    }
}
