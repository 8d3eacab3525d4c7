/*
 * Carries column names, an operator string and keyed column definitions as plain settable
 * properties, with no logic of its own.
 */
using Draritix.Basics;

using Newtonsoft.Json.Linq;


namespace Draritix.Data;

/// <summary>
/// Helper class.
/// </summary>
internal class FilterAndOperator
{
    public string[] ColumnNames { get; set; }
    public string Operator { get; set; }
    /// <summary>
    /// Each key maps to a string array, a string and an XmlDatabaseColumnDefinition.
    /// </summary>
    public Dictionary<string, (string[], string, XmlDatabaseColumnDefinition)> AllDefinitions { get; set; }
}
