using System.Globalization;
using System.Text.Json.Nodes;

namespace Draritix.Data.DataModel;

/// <summary>
/// One difference between the data model of a product and the model that is stated in a product specification.
/// </summary>
public sealed class DataModelDifference
{
    /// <summary>
    /// The identification of the object.
    /// </summary>
    public string Object { get; set; } = "";

    /// <summary>
    /// The kind of object such as '(T)able', '(C)olumn', '(I)ndex' or '(E)numeration'.
    /// </summary>
    public string ObjectKind { get; set; } = "";

    /// <summary>
    /// The difference, such as 'missing' or 'superfluous'.
    /// </summary>
    public string Difference { get; set; } = "";

    /// <summary>
    /// The eagerness class (see <see cref="DataModelCompare.GetCorrectedAt" />).
    /// </summary>
    public string Class { get; set; } = "";

    /// <summary>
    /// The text of the object in the source (the data model as it is described in the product specification).
    /// </summary>
    public string? Source { get; set; }

    /// <summary>
    /// The text of the object in the target (the product).
    /// </summary>
    public string? Target { get; set; }

    /// <summary>
    /// Optionally, the code of the change set which was last applied to the object.
    /// </summary>
    public string? ChangeSet { get; set; }

    /// <summary>
    /// The name of the table which is checked for conflicting data, where applicable.
    /// </summary>
    public string? TableName { get; set; }

    /// <summary>
    /// The metadata object of the source (for synchronisation).
    /// </summary>
    public object? SourceObject { get; set; }

    /// <summary>
    /// The metadata object of the target (for synchronisation).
    /// </summary>
    public object? TargetObject { get; set; }

    /// <summary>
    /// The statements to correct the difference, filled during synchronisation (M-21).
    /// </summary>
    public List<DataModelStatement> Statements { get; } = [];

    /// <summary>
    /// A query which counts the rows which would violate a restoring constraint, if applicable.
    /// </summary>
    public string? RowsViolatingQuery { get; set; }

    /// <summary>
    /// The number of rows which violate a restoring constraint, determined during synchronisation.
    /// </summary>
    public long? RowsViolating { get; set; }

    /// <summary>
    /// Derived from Class on every read, so it stays in step when Class changes.
    /// </summary>
    public string CorrectedAt =>
        DataModelCompare.GetCorrectedAt(Class);

    public JsonObject ToJson()
    {
        JsonObject o = new ()
                       {
                           ["object"]     = Object,
                           ["objectKind"] = ObjectKind,
                           ["difference"] = Difference,
                           ["class"]      = Class,
                           ["correctedAt"]= CorrectedAt
                       };

        // Optional properties are left out of the JSON when null, not written as null.
        if (Source != null)
        {
            o["source"] = Source;
        }

        if (Target != null)
        {
            o["target"] = Target;
        }

        if (ChangeSet != null)
        {
            o["changeSet"] = ChangeSet;
        }

        if (RowsViolating != null)
        {
            o["rowsViolating"] = RowsViolating.Value;
        }

        JsonArray statements = [];
        // Positions are numbered per platform in steps of 10, four digits: the first two
        // statements for one platform get '0010' and '0020', regardless of other platforms in
        // between.
        Dictionary<string, int> positions = new (StringComparer.Ordinal);

        foreach (DataModelStatement statement in Statements)
        {
            positions.TryGetValue(statement.Platform, out int p);
            p += 10;
            positions[statement.Platform] = p;

            JsonObject os = new ()
                            {
                                ["platform"] = statement.Platform,
                                ["position"] = p.ToString("0000", CultureInfo.InvariantCulture),
                                ["text"]     = statement.Text
                            };

            if (statement.UnlessRowsViolate)
            {
                // Written only when true, so readers must treat a missing value as false.
                os["unlessRowsViolate"] = true;
            }

            statements.Add(os);
        }

        // The statements array is always present, empty when there are no statements.
        o["statements"] = statements;

        return o;
    } // ToJson.

    public override string ToString()
    {
        return $"{Object} ({ObjectKind}): {Difference}, {Class}, source {(Source ?? "-")}, target {(Target ?? "-")}";
    } // ToString.
} // DataModelDifference.
