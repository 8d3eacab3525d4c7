/*
 * Describes one filter condition with a field id, an operator code and a value, using keys where @
 * marks an XML attribute and #text marks element text.
 */
using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.AfasOnline.Filtering;

[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class Field
{
    [JsonProperty("@FieldId")]
    public string FieldId
    {
        get; set;
    }

    [JsonProperty("@OperatorType")]
    public int OperatorType
    {
        get; set;
    }

    /// <summary>
    /// Typed as object, so the value keeps its own JSON type when written.
    /// </summary>
    [JsonProperty("#text")]
    public object Text
    {
        get; set;
    }
}
