using System;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Web.Core.Lists;

/// <summary>
/// A single filter condition of a paged list request: the field, comparison operator and value,
/// combined with the previous condition by a logical operator.
/// </summary>
[JsonDocumentation("A single filter condition of a paged list request: the field, comparison operator and value, combined with the previous condition by a logical operator.", Title = "Paging Filter", AvailableSince = "27.0")]
public class PagingFilter
{
    public PagingFilter()
    {
    }

    /// <summary>
    /// Value is stored as given and not checked against the operator list; the logical operator
    /// defaults to "and".
    /// </summary>
    public PagingFilter(string name, string op, string value, string logicalOperator = "and")
    {
        Name = name;
        Operator = op;
        Value = value;
        LogicalOperator = logicalOperator;
    }

    /// <summary>Field the condition applies to.</summary>
    [JsonDocumentation("Name of the field the condition applies to.", AvailableSince = "27.0")]
    [JsonProperty("Name")]
    [JsonPropertyName("Name")]
    public string Name { get; set; }

    /// <summary>Comparison operator, one of eq, neq, gt, ge, lt, le, sw, ct and nct.</summary>
    [JsonDocumentation("Comparison operator applied to the field.", AvailableSince = "27.0")]
    [JsonProperty("Operator")]
    [JsonPropertyName("Operator")]
    public string Operator { get; set; }

    /// <summary>Value the field is compared against.</summary>
    [JsonDocumentation("Value the field is compared against.", AvailableSince = "27.0")]
    [JsonProperty("Value")]
    [JsonPropertyName("Value")]
    public object Value { get; set; }

    /// <summary>Logical operation combining this condition with the result of the conditions before it, "and" by default.</summary>
    [JsonDocumentation("Logical operator combining this condition with the result of the conditions before it, such as \"and\" or \"or\". The conditions are combined from left to right, without \"and\" taking precedence: a, b with \"or\" and c with \"and\" select (a or b) and c.", Example = "and", AvailableSince = "27.0")]
    [JsonProperty("LogicalOperator")]
    [JsonPropertyName("LogicalOperator")]
    public string LogicalOperator { get; set; }
}

/// <summary>
/// The available comparison operators of a paged list condition.
/// </summary>
public static class PagingFilterOperators
{
    public const string EqualTo = "eq";
    public const string NotEqualTo = "neq";
    public const string GreaterThan = "gt";
    public const string GreaterThanOrEqualTo = "ge";
    public const string LessThan = "lt";
    public const string LessThanOrEqualTo = "le";
    public const string StartsWith = "sw";
    public const string Contains = "ct";
    public const string NotContains = "nct";

    /// <summary>Operators selectable for a column in the list interface.</summary>
    public static readonly string[] ColumnFilterOperators = new[]
    {
        EqualTo, NotEqualTo, GreaterThan, GreaterThanOrEqualTo, LessThan, LessThanOrEqualTo, StartsWith, Contains, NotContains
    };

    /// <summary>
    /// Comparison is exact and case sensitive, so "EQ" is rejected; null returns false instead of
    /// throwing.
    /// </summary>
    public static bool IsColumnFilterOperator(string op)
    {
        return op != null && Array.IndexOf(ColumnFilterOperators, op) >= 0;
    }
}
