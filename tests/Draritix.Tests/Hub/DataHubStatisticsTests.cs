using System.Reflection;
using App.Explain;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Hub;

/// <summary>
/// What the Data Hub prints about a statement behind its licence check: the explain tree of an explain result, the step
/// statistics file of /steps and the progress lines of /progress, on a query engine that read these switches as the
/// run reads them; the statements of /steps, /progress and the explain run on the PostgreSQL test database behind the
/// licence checks (<see cref="HubRun"/>). (The engine's own plan rows for the explain tree are made here: a statement on the
/// database of one PostgreSQL data container is passed to PostgreSQL.)
/// </summary>
[TestClass]
public class DataHubStatisticsTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(DataHubStatisticsTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(DataHubStatisticsTests));

    // The parse sets the console as the user interaction of the process: each test
    // leaves the one it found.
    private readonly IUserInteraction userInteraction = GenericUIHelper.UserInteraction;

    [TestCleanup]
    public void Restore()
    {
        GenericUIHelper.UserInteraction = userInteraction;
    }

    private static Draritix.Producer.Data.Hub.QueryEngine Parse(params string[] arguments)
    {
        GenericUIHelper.UserInteraction = new ConsoleUserInteraction(owner, executionOptions);
        var engine = new Draritix.Producer.Data.Hub.QueryEngine();
        object[] values = [owner, executionOptions, arguments, new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Exit, 6, null, ScriptingLanguageStatementType.Exit), false, null, null, null, null, false, true, new CredentialsContainer(), new List<string>()];
        typeof(Draritix.Producer.Data.Hub.QueryEngine).GetMethod("ParseArguments", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(engine, values);
        return engine;
    }

    /// <summary>
    /// An explain result of the engine (its plan rows) prints as a tree of its steps with their rows, in the box and the
    /// compact layout; a result of another statement is not an explain. The explain of a select on the database of one
    /// PostgreSQL data container is passed to PostgreSQL, whose plan prints as the rows of a result.
    /// </summary>
    [TestMethod]
    public void ExplainPrintsTheStepTree()
    {
        string[] names = ["STEP_ID", "PARENT_STEP_ID", "DEPTH", "KIND", "OPERATION", "ROWS_IN", "ROWS_OUT"];
        var fields = new DatabaseColumnDefinitionCollection();
        for (int i = 0; i < names.Length; i++)
        {
            fields.Add(new DatabaseColumn(owner, executionOptions, i, names[i], i < 3 || i > 4 ? "int64" : "string", null));
        }

        var rows = new List<ISparseArray>
        {
            SparseArray.CreateWithPooling(owner, executionOptions, null, new object[] { 1L, null, 0L, "Statement", "SELECT", 1L, 1L }),
            SparseArray.CreateWithPooling(owner, executionOptions, null, new object[] { 2L, 1L, 1L, "TableRead", "DUAL", 0L, 1L }),
        };
        var result = new ResultSet(owner, executionOptions, null, fields, rows);

        string box = ExplainFormatter.FormatExplain(owner, executionOptions, "explain select * from dual", result, ToggleState.Off);
        string compact = ExplainFormatter.FormatExplain(owner, executionOptions, "explain select * from dual", result, ToggleState.On);

        StringAssert.Contains(box, "DUAL");
        StringAssert.Contains(compact, "DUAL");
        Assert.IsTrue(box.IndexOf("SELECT") < box.IndexOf("DUAL"), box);
        Assert.AreNotEqual(box, compact);
        Assert.IsNull(ExplainFormatter.FormatExplain(owner, executionOptions, "select * from dual", result, ToggleState.Off));
        string passed = HubRun.Run("explain select name from hub_moons where id <= 3\n", null, "/tableformat:box").Output;
        StringAssert.Contains(passed, "QUERY PLAN", passed);
        StringAssert.Contains(passed, "on hub_moons", passed);
    }

    /// <summary>
    /// /steps writes one line of JSON a step of each statement of a script to its file, with its statement and rows;
    /// an empty /steps is refused.
    /// </summary>
    [TestMethod]
    public void StepsAreWrittenPerStatement()
    {
        string path = Path.Combine(Directory.CreateTempSubdirectory("draritix-hub").FullName, "steps.ndjson");
        HubRun.Run("select id from hub_moons where id <= 1\n\nselect id from hub_moons where id <= 3\n", null, "/steps:" + path);

        string[] lines = File.ReadAllLines(path);
        Assert.AreEqual(2, lines.Length, string.Join("\n", lines));
        StringAssert.Contains(lines[1], "\"Statement\":2");
        StringAssert.Contains(lines[1], "select id from hub_moons where id \\u003C= 3");
        StringAssert.Contains(lines[1], "\"RowsOut\":3");
        Assert.Throws<TargetInvocationException>(() => Parse("/steps:"));
    }

    /// <summary>
    /// /progress:1 prints a progress line on the standard error each second while a statement on the PostgreSQL test
    /// database runs, and a last one with its rows when it is done; /progress:0 prints none.
    /// </summary>
    [TestMethod]
    public void ProgressLinesGoToStandardError()
    {
        const string script = "select id from hub_moons where id <= 7 and (select pg_sleep(1.5)) is not null\n";
        string printed = HubRun.Run(script, null, "/progress:1").Error;

        StringAssert.Contains(printed, "progress: elapsed", printed);
        StringAssert.Contains(printed, "progress: done", printed);
        StringAssert.Contains(printed, "rows returned 7", printed);
        Assert.IsFalse(HubRun.Run(script, null, "/progress:0").Error.Contains("progress:"));
    }
}
