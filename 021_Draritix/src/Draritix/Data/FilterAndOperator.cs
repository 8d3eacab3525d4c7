using Draritix.Basics;
using Draritix.SqlExpression;

using Newtonsoft.Json.Linq;

using static Draritix.Data.FixableXmlPathConstants;

namespace Draritix.Data;

/// <summary>
/// Helper class.
/// </summary>
internal class FilterAndOperator
{
    /// <summary>
    /// No member is initialised, so ColumnNames and AllDefinitions start as null.
    /// </summary>
    public string[] ColumnNames { get; set; }
    public string Operator { get; set; }
    public Dictionary<string, (string[], string, XmlDatabaseColumnDefinition)> AllDefinitions { get; set; }
}
