/*
 * Describes one source-to-target column pair of a transformation. Newtonsoft.Json and
 * System.Text.Json both serialize it under the same property names, and documentation attributes
 * describe each member.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Producer.Windows.Forms;

[JsonDocumentation("A single column mapping of a transformation: the source column and the target column it is written to.",
    Title = "Column Mapping")]
public class ColumnMapping
{
    public ColumnMapping()
    {
    }

    public ColumnMapping(string from, string to)
    {
        From = from;
        To = to;
    }

    [JsonProperty(PropertyName = "From")]
    [JsonPropertyName("From")]
    [JsonDocumentation("Name of the source column.")]
    public string From { get; set; }

    [JsonProperty(PropertyName = "To")]
    [JsonPropertyName("To")]
    [JsonDocumentation("Name of the target column.")]
    public string To { get; set; }

    /// <inheritdoc />
    public override string ToString()
    {
        // Null parts concatenate as empty text, so From null and To "Id" gives " -> Id".
        return From + " -> " + To;
    }
}
