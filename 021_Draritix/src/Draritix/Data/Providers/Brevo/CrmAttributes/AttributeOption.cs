using Newtonsoft.Json;
using JsonPropertyNameAttribute = System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace Draritix.Data.Providers.Brevo.CrmAttributes;

/// <summary>
/// Attribute option 
/// </summary>
public class AttributeOption
{
    /// <summary>
    /// Key of the option.
    /// </summary>
    [JsonProperty("key")]
    [JsonPropertyName("key")]
    public string Key { get; set; }

    /// <summary>
    /// Value of the option.
    /// </summary>
    [JsonProperty("value")]
    [JsonPropertyName("value")]
    public string Value { get; set; }

    /// <summary>
    /// Value comes first and key second, so key "1" with value "Open" reads "Open (1)".
    /// </summary>
    public override string ToString() =>
        $"{Value} ({Key})";
}
