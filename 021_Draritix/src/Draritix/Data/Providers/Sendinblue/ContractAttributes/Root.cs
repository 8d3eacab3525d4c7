/*
 * Maps a JSON payload whose "attributes" array becomes a list of Attribute objects, and each
 * Attribute can hold a list of Enumeration label and value pairs. Both classes override ToString
 * to give a short readable label, and every property carries matching Newtonsoft.Json and
 * System.Text.Json names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Sendinblue.ContractAttributes;

/// <summary>
/// Inside this namespace the name resolves to this class, but a file that imports both System and
/// this namespace must qualify Attribute to avoid ambiguity with System.Attribute.
/// </summary>
public class Attribute
{
    private string name;

    private string category;

    private string type;

    private string calculatedValue;

    private string fieldKey;

    private List<Enumeration> enumeration;

    [JsonProperty("name")]
    [System.Text.Json.Serialization.JsonPropertyName("name")]
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    [JsonProperty("category")]
    [System.Text.Json.Serialization.JsonPropertyName("category")]
    public string Category
    {
        get { return category; }
        set { category = value; }
    }

    [JsonProperty("type")]
    [System.Text.Json.Serialization.JsonPropertyName("type")]
    public string Type
    {
        get { return type; }
        set { type = value; }
    }

    [JsonProperty("calculatedValue")]
    [System.Text.Json.Serialization.JsonPropertyName("calculatedValue")]
    public string CalculatedValue
    {
        get { return calculatedValue; }
        set { calculatedValue = value; }
    }

    [JsonProperty("field_key")]
    [System.Text.Json.Serialization.JsonPropertyName("field_key")]
    public string FieldKey
    {
        get { return fieldKey; }
        set { fieldKey = value; }
    }

    [JsonProperty("enumeration")]
    [System.Text.Json.Serialization.JsonPropertyName("enumeration")]
    public List<Enumeration> Enumeration
    {
        get { return enumeration; }
        set { enumeration = value; }
    }

    /// <summary>
    /// Concatenation treats null as empty, so Name "Tier" with Type "text" gives "Tier (text)", and
    /// a null Name gives " (text)".
    /// </summary>
    public override string ToString()
    {
        return Name + " (" + Type + ")";
    }
}

public class Enumeration
{
    private int? enumerationValue;

    private string label;

    [JsonProperty("value")]
    [System.Text.Json.Serialization.JsonPropertyName("value")]
    public int? Value
    {
        get { return enumerationValue; }
        set { enumerationValue = value; }
    }

    [JsonProperty("label")]
    [System.Text.Json.Serialization.JsonPropertyName("label")]
    public string Label
    {
        get { return label; }
        set { label = value; }
    }

    public override string ToString()
    {
        // Interpolation prints null as nothing: Label "Gold" with Value 3 gives "Gold (3)", and a
        // null Value gives "Gold ()".
        return $"{Label} ({Value})";
    }
}

public class Root
{
    private List<Attribute> attributes;

    [JsonProperty("attributes")]
    [System.Text.Json.Serialization.JsonPropertyName("attributes")]
    public List<Attribute> Attributes
    {
        get { return attributes; }
        set { attributes = value; }
    }
}
