using System.Collections.Generic;
using Newtonsoft.Json;
using JsonPropertyNameAttribute = System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace Draritix.Data.Providers.Brevo.CrmAttributes;

/// <summary>
/// Defines a columnar settings for a CRM entity type.
/// <a href="https://developers.brevo.com/reference/getattributes#response-attributes" />
/// </summary>
public class Attribute
{
    /// <summary>
    /// Internal label to use in https://developers.brevo.com/v3/reference/.
    /// </summary>
    [JsonProperty("internalName")]
    [JsonPropertyName("internalName")]
    public string InternalName { get; set; }

    /// <summary>
    /// Name of the attribute type.
    /// </summary>
    [JsonProperty("attributeTypeName")]
    [JsonPropertyName("attributeTypeName")]
    public string AttributeTypeName { get; set; }

    /// <summary>
    /// Label for usage in user interface.
    /// </summary>
    [JsonProperty("label")]
    [JsonPropertyName("label")]
    public string Label { get; set; }

    /// <summary>
    /// Options in case of an enumeration.
    /// </summary>
    [JsonProperty("attributeOptions")]
    [JsonPropertyName("attributeOptions")]
    public List<AttributeOption> AttributeOptions { get; set; }

    /// <summary>
    /// Is a value required for a new entity?
    /// </summary>
    [JsonProperty("isRequired")]
    [JsonPropertyName("isRequired")]
    public bool? IsRequired { get; set; }

    /// <summary>
    /// Is a value required for a new entity?
    /// </summary>
    [JsonProperty("required")]
    [JsonPropertyName("required")]
    public bool? Required { get; set; }

    /// <summary>
    /// Is the value all the time readonly?
    /// </summary>
    [JsonProperty("isValueReadonly")]
    [JsonPropertyName("isValueReadonly")] 
    public bool? IsValueReadonly { get; set; }

    /// <summary>
    /// Is a new value required? 
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsRequiredEffective => IsRequired ?? Required ?? false;
    
    /// <summary>
    /// Shows the internal name with the type name in parentheses, so internal name "amount" with
    /// type "number" reads "amount (number)". Label, options and the required flags are left out. A
    /// null part becomes empty text, giving "amount ()" when no type name was received.
    /// </summary>
    public override string ToString() =>
        $"{InternalName} ({AttributeTypeName})";
}
