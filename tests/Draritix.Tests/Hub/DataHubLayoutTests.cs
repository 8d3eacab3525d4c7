using App.Explain;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Hub;

/// <summary>
/// The Data Hub's printed results, as ProcessStatement prints a result set behind its licence check: the rows go
/// through a ResultSetBuffer with the limits of the result table settings, and TableFormatter lays them out in the box
/// or the compact layout. (The rows of a statement wait on the SQL engine behind its own check: these rows are made
/// here.)
/// </summary>
[TestClass]
public class DataHubLayoutTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(DataHubLayoutTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(DataHubLayoutTests));

    private static string Print(ResultTableSettings settings, int rows)
    {
        ToggleState format = settings.GetTableFormat();
        var columns = new List<DatabaseColumn> { new(owner, executionOptions, 0, "id", "int64", "bigint"), new(owner, executionOptions, 1, "name", "string", "varchar") };
        var buffer = new ResultSetBuffer(owner, executionOptions, columns, format, settings.GetMaxRows(format), settings.GetMaxBytes(format), settings.GetMaxCellWidth(format), settings.GetMaxRows(format) == 0 ? 0 : 100000, true);
        buffer.AddRows(Enumerable.Range(1, rows).Select(id => (ISparseArray)SparseArray.CreateWithPooling(owner, executionOptions, null, new object[] { (long)id, id == 2 ? null : "row " + id + " | long text" })));
        return TableFormatter.FormatTable(buffer, format, ["id", "name"]);
    }

    /// <summary>
    /// The box layout prints every row under the names and types with NULL for a missing value and cuts a value at the
    /// cell width; the compact layout is a Markdown table with the type in each header and the pipe escaped.
    /// </summary>
    [TestMethod]
    public void BoxAndCompactLayouts()
    {
        string box = Print(new ResultTableSettings { SelectedTableFormat = ResultTableSettings.ParseTableFormat(owner, executionOptions, "box"), SelectedMaxRows = 0, SelectedMaxCellWidth = 8 }, 3);
        string compact = Print(new ResultTableSettings { SelectedTableFormat = ResultTableSettings.ParseTableFormat(owner, executionOptions, "compact") }, 3);

        StringAssert.Contains(box, "NULL");
        StringAssert.Contains(box, "row 3");
        Assert.IsFalse(box.Contains("long text"), box);
        StringAssert.StartsWith(compact, "| id:");
        StringAssert.Contains(compact, "|---|---|");
        StringAssert.Contains(compact, @"row 3 \| long text", compact);
        Assert.AreEqual(5, compact.Split('\n', StringSplitOptions.RemoveEmptyEntries).Length, compact);
    }

    /// <summary>
    /// A result longer than /maxrows shows its first and last rows, the number of rows left out and the option that
    /// prints them all.
    /// </summary>
    [TestMethod]
    public void LongResultShowsFirstAndLastRows()
    {
        var settings = new ResultTableSettings { SelectedTableFormat = ToggleState.On, SelectedMaxRows = ResultTableSettings.ParseMaxRows(owner, executionOptions, "maxrows", "6") };
        string printed = Print(settings, 50);

        StringAssert.Contains(printed, "| 3 |");
        StringAssert.Contains(printed, "| 48 |");
        Assert.IsFalse(printed.Contains("| 4 |") || printed.Contains("| 47 |"), printed);
        StringAssert.Contains(printed, "44 rows omitted");
        StringAssert.Contains(printed, "/maxrows:0");
    }
}
