using System.Linq;
using System.Text.Json.Nodes;
using Draritix.Basics;

namespace Draritix.Data.DataModel;

/// <summary>
/// A table's semantics as an imported data model states them.
/// </summary>
public sealed class DataModelTableSemantics
{
    /// <summary>
    /// Column names match without regard to case, like the table names in the dictionary.
    /// </summary>
    private readonly Dictionary<string, DataModelColumnDictionarySemantics> _byColumn = new(StringComparer.OrdinalIgnoreCase);

    internal DataModelTableSemantics(DataModelObjectMembers members)
    {
        var tableObject = members.Node;

        Label         = DataModelWriter.Text(tableObject["label"]);
        LabelPlural   = DataModelWriter.Text(tableObject["labelPlural"]);
        Description   = DataModelWriter.Text(tableObject["description"]);
        Documentation = DataModelWriter.Text(tableObject["documentation"]);
        SubjectArea   = DataModelWriter.Text(tableObject["subjectArea"]);
        TableRole     = DataModelWriter.Text(tableObject["tableRole"]);
        // The natural key leaves out direction, so a descending entry still shows only its name.
        NaturalKey    = OrderList(tableObject["naturalKey"], withDirection: false);
        DefaultOrder  = OrderList(tableObject["defaultOrder"], withDirection: true);
        CanInsert     = tableObject["canInsert"].Logical();
        CanUpdate     = tableObject["canUpdate"].Logical();
        CanDelete     = tableObject["canDelete"].Logical();

        // A row estimate that is negative or does not fit a long is dropped and leaves
        // EstimatedRows null instead of overflowing the cast; a fraction is truncated, so 12.9
        // becomes 12.
        if (tableObject["estimates"]?["rows"].Number() is { } estimatedRows && estimatedRows is >= 0M and <= long.MaxValue)
        {
            EstimatedRows = (long)estimatedRows;
        }

        // A missing or non-array displayColumns counts as empty, so no column is marked as a
        // display column.
        var displayColumns = (tableObject["displayColumns"] as JsonArray) ?? [];

        // Entries that are not objects or have no textual name are skipped; display column names
        // compare without regard to case, like column lookup.
        var displayColumnNames = new HashSet<string>(
            displayColumns.OfType<JsonObject>()
                .Select(displayColumn => DataModelWriter.Text(displayColumn["name"])).OfType<string>(),
            StringComparer.OrdinalIgnoreCase);

        var columns = members.Columns;

        foreach (var (columnName, columnObject) in columns)
        {
            // Assigning by index lets a later column whose name differs only in case replace an
            // earlier one instead of throwing.
            _byColumn[columnName] = new DataModelColumnDictionarySemantics(columnObject, displayColumnNames.Contains(columnName));
        }
    }

    public string?         Label         { get; }
    public string?         LabelPlural   { get; }
    public string?         Description   { get; }
    public string?         Documentation { get; }
    public string?         SubjectArea   { get; }
    public string?         TableRole     { get; }
    public string?         NaturalKey    { get; }
    public string?         DefaultOrder  { get; }
    public bool?           CanInsert     { get; }
    public bool?           CanUpdate     { get; }
    public bool?           CanDelete     { get; }
    public long?           EstimatedRows { get; }

    /// <summary>
    /// The semantics the imported model gives the column on this table, or
    /// null when the model does not describe it.
    /// </summary>
    public DataModelColumnDictionarySemantics? GetColumn(string? columnName)
    {
        return columnName is not null && _byColumn.TryGetValue(columnName, out var column)
            ? column
            : null;
    }

    /// <summary>
    /// The driver's setting, narrowed to false where the model explicitly
    /// states false. A true or a value the model leaves unstated changes
    /// nothing.
    /// </summary>
    public static bool Narrow(bool driver, bool? model) => driver && model != false;

    /// <summary>
    /// The column names of the list ordered by their position, with " desc"
    /// appended to descending entries when the direction is asked; null
    /// without any.
    /// </summary>
    private static string? OrderList(JsonNode? listNode, bool withDirection)
    {
        var roleEntries = (listNode as JsonArray) ?? [];

        // Positions sort as ordinal text, not as numbers, so a position "10" sorts before "2".
        // Entries that are not objects are skipped, and an entry without a name still adds an
        // empty item or " desc".
        var orderedColumnNames = roleEntries.OfType<JsonObject>().OrderBy(entry => DataModelWriter.Text(entry["position"]), StringComparer.Ordinal)
            .Select(entry => DataModelWriter.Text(entry["name"])
                             + (withDirection && entry["descending"].Logical() == true
                                ? " desc"
                                : string.Empty)).ToList();

        // An empty or missing list yields null, not an empty string.
        return orderedColumnNames.Count > 0
            ? string.Join(", ", orderedColumnNames)
            : null;
    }
}
