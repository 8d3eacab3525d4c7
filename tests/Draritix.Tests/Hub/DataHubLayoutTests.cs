using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Hub;

/// <summary>
/// The Data Hub's printed results, as ProcessStatement prints the rows of a select on the PostgreSQL test database
/// behind the licence checks (<see cref="HubRun"/>): the rows go through a ResultSetBuffer with the limits of the
/// result table settings, and TableFormatter lays them out in the box or the compact layout.
/// </summary>
[TestClass]
public class DataHubLayoutTests
{
    /// <summary>
    /// The box layout prints every row under the names and types with NULL for a missing value and cuts a value at the
    /// cell width; the compact layout is a Markdown table with the type in each header and the pipe escaped.
    /// </summary>
    [TestMethod]
    public void BoxAndCompactLayouts()
    {
        const string script = "select id, name from hub_moons where id <= 3 order by id\n";
        string box = HubRun.Run(script, null, "/tableformat:box", "/maxrows:0", "/maxcellwidth:8").Output;
        string compact = HubRun.Run(script, null, "/tableformat:compact").Output;

        StringAssert.Contains(box, "NULL", box);
        StringAssert.Contains(box, "moon 3", box);
        Assert.IsFalse(box.Contains("far away"), box);
        StringAssert.Contains(compact, "| id:", compact);
        StringAssert.Contains(compact, "|---|---|", compact);
        StringAssert.Contains(compact, @"moon 3 \| far away", compact);
        Assert.IsFalse(compact.Contains("moon 4"), compact);
    }

    /// <summary>
    /// A result longer than /maxrows shows its first and last rows, the number of rows left out and the option that
    /// prints them all.
    /// </summary>
    [TestMethod]
    public void LongResultShowsFirstAndLastRows()
    {
        string printed = HubRun.Run("select id from hub_moons order by id\n", null, "/tableformat:compact", "/maxrows:6").Output;

        StringAssert.Contains(printed, "| 3 |", printed);
        StringAssert.Contains(printed, "| 48 |", printed);
        Assert.IsFalse(printed.Contains("| 4 |") || printed.Contains("| 47 |"), printed);
        StringAssert.Contains(printed, "44 rows omitted", printed);
        StringAssert.Contains(printed, "/maxrows:0", printed);
    }
}
