/*
 * Serializable description of a transformation, made of a label plus its column mappings, with the
 * same names for Newtonsoft.Json and System.Text.Json.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Producer.Windows.Forms;

[JsonDocumentation("A transformation applied to the rows of a data load: its label and the column mappings it applies.",
    Title = "Transformation Info")]
public class TransformationInfo
{
    [JsonProperty(PropertyName = "Label")]
    [JsonPropertyName("Label")]
    [JsonDocumentation("Label shown for the transformation.")]
    public string Label { get; set; }

    /// <summary>
    /// There is no initializer, so Columns stays null unless it is set or present in the JSON.
    /// </summary>
    [JsonProperty(PropertyName = "Columns")]
    [JsonPropertyName("Columns")]
    [JsonDocumentation("Column mappings applied by the transformation.")]
    public List<ColumnMapping> Columns { get; set; }
}
