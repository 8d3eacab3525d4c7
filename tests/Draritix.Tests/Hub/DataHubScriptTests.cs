using Draritix.Basics;
using Draritix.Producer;
using Draritix.Producer.DraritixScriptLanguage;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Hub;

/// <summary>
/// A Data Hub script as the run reads it behind its licence check: ReadStatementsFromFile splits it into statements at
/// the empty lines, and LocalQueryProcessor takes the client-side statements of DraritixScript before the engine.
/// (Running them needs the utility, which starts with the licence check: these tests end at the parsed statement.)
/// </summary>
[TestClass]
public class DataHubScriptTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(DataHubScriptTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(DataHubScriptTests));

    /// <summary>
    /// The sample's form: the #! line, a remark, a variable, the on-error behaviour and a select, each its own
    /// statement with its line; the local ones are the client's and parse to their statements, the select is the
    /// engine's; a local statement out of the grammar is a syntax error.
    /// </summary>
    [TestMethod]
    public void ScriptStatementsAreSplitAndParsed()
    {
        string script = Path.Combine(Directory.CreateTempSubdirectory("draritix-hub").FullName, "sample.sql");
        File.WriteAllText(script, "#!/usr/bin/env Draritix.Producer.Data.Hub\nlocal remark Sample script.\n\nlocal define greeting \"hello\"\n\nlocal on error continue\n\nselect * from dual\n");

        var engine = new Draritix.Producer.Data.Hub.QueryEngine();
        var statements = ((IEnumerable<string>)typeof(Draritix.Producer.Data.Hub.QueryEngine)
            .GetMethod("ReadStatementsFromFile", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(engine, [owner, executionOptions, script])).ToList();

        Assert.AreEqual(4, statements.Count, string.Join("|", statements));
        CollectionAssert.AreEqual(new[] { true, true, true, false }, statements.Select(LocalQueryProcessor.Current.IsLocalStatement).ToArray());

        Assert.IsTrue(DraritixScriptParser.TryParse(statements[0].Trim(), out var remark, out _));
        Assert.IsInstanceOfType<RemarkStatement>(remark);
        Assert.IsTrue(DraritixScriptParser.TryParse(statements[1].Trim(), out var define, out _));
        Assert.AreEqual("greeting", ((DefineVariableStatement)define).Name);
        Assert.IsTrue(DraritixScriptParser.TryParse(statements[2].Trim(), out var onError, out _));
        Assert.AreEqual(OnErrorApproach.Continue, ((OnErrorStatement)onError).Approach);
        Assert.IsFalse(DraritixScriptParser.TryParse("local on error sometimes", out _, out var error));
        Assert.IsNotNull(error);
    }

    /// <summary>
    /// The local statements act in a script run: a variable defined by local define is expanded in the next select,
    /// and after local on error continue a failing select is reported and the script goes on with the next statement,
    /// ending with exit code 3.
    /// </summary>
    [TestMethod]
    public void LocalStatementsActInTheScript()
    {
        var (output, _, exit) = HubRun.Run("local remark Sample script.\n\nlocal define moon \"7\"\n\nselect name from hub_moons where id = ${moon}\n\nlocal on error continue\n\nselect * from hub_no_such_table\n\nselect count(*) as moons from hub_moons\n", null, "/tableformat:compact");

        StringAssert.Contains(output, @"moon 7 \| far away", output);
        Assert.IsFalse(output.Contains("moon 8"), output);
        StringAssert.Contains(output, "| 50 |", output);
        Assert.AreEqual(3, exit.ExitCode, output);
        Assert.IsTrue(exit.ErrorOccurred);
    }

    /// <summary>
    /// Without a script, the statements typed on the console (standard input) run until its end: a statement ends at
    /// an empty line, a local statement at its own line.
    /// </summary>
    [TestMethod]
    public void ConsoleStatementsRunUntilItsEnd()
    {
        var (output, _, exit) = HubRun.Run(null, "select name from hub_moons\nwhere id = 5\n\nlocal define moon \"9\"\nselect name from hub_moons where id = ${moon}\n", "/i", "/tableformat:compact");

        StringAssert.Contains(output, @"moon 5 \| far away", output);
        StringAssert.Contains(output, @"moon 9 \| far away", output);
        Assert.AreEqual(0, exit.ExitCode, output);
    }
}
