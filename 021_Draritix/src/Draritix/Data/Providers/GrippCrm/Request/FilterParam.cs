/*
 * Describes one filter condition as a field, an operator string and up to two values, serialized
 * under field, operator, value and value2.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.GrippCrm.Request;

public class FilterParam
{
    [JsonProperty("field")]
    [JsonPropertyName("field")]
    public string Field { get; set; }

    [JsonProperty("operator")]
    [JsonPropertyName("operator")]
    public string Operator { get; set; }

    /// <summary>
    /// Named Value1 in C# but written as value. Both values are object, so each serializes as
    /// whatever runtime type it holds.
    /// </summary>
    [JsonProperty("value")]
    [JsonPropertyName("value")]
    public object Value1 { get; set; }

    [JsonProperty("value2")]
    [JsonPropertyName("value2")]
    public object Value2 { get; set; }

    public FilterParam( string field
                      , string filterOperator
                      , object value1
                      , object value2)
    {
        Field = field;
        Operator = filterOperator;

        Value1 = value1;
        Value2 = value2;
    }
}
