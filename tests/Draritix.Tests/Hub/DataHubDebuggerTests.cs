using System.Reflection;
using Draritix.Basics;
using Draritix.Producer.Data.Hub;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Hub;

/// <summary>
/// The Data Hub's PSQL debugger as the run starts it behind its licence check (/debug with a plan, /debugjournal):
/// the script's statements step through the debug session, which journals them, and /debugcompare compares two
/// journals; within a PSQL block run on the PostgreSQL test database behind the licence checks (<see cref="HubRun"/>),
/// the debugger steps through its statements, and /postmortem writes the dump of a block that fails.
/// </summary>
[TestClass]
public class DataHubDebuggerTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(DataHubDebuggerTests));

    /// <summary>
    /// Each statement of a script is a step of the journal, at its line; the journal compared with itself is identical
    /// (exit code 0) and with another run's that stopped early is not (1).
    /// </summary>
    [TestMethod]
    public void ScriptStepsAreJournalled()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-hub").FullName;
        string script = Path.Combine(folder, "block.sql"), plan = Path.Combine(folder, "plan.json");
        File.WriteAllText(script, "local remark Debugged.\n\nbegin\n  null;\nend;\n\nselect * from dual\n");
        File.WriteAllText(plan, """{"journal": {"level": "statements"}}""");

        string Journal(string name, int steps)
        {
            ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(DataHubDebuggerTests));
            var engine = new QueryEngine();
            var statements = (List<string>)typeof(QueryEngine).GetMethod("ReadStatementsFromFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(engine, [owner, executionOptions, script]);
            var lines = Enumerable.Range(0, statements.Count).Select(index => statements.Take(index).Sum(text => text.Count(c => c == '\n') + 2) + 1).ToList();
            string journal = Path.Combine(folder, name);

            using (DataHubDebugger debugger = DataHubDebugger.Start(owner, executionOptions, plan, "text", "Draritix Data Hub", journal, null))
            {
                debugger.Attach(executionOptions);
                var host = debugger.CreateScriptHost(script, lines, statements);
                host.Begin(owner, executionOptions);
                for (int index = 0; index < steps; index++)
                {
                    host.BeforeStatement(owner, executionOptions, index);
                }
                host.End(owner);
            }

            return journal;
        }

        string whole = Journal("whole.journal", 3), again = Journal("again.journal", 3), early = Journal("early.journal", 1);

        Assert.IsTrue(new FileInfo(whole).Length > 0);
        StringAssert.Contains(File.ReadAllText(whole), "block.sql");
        ExecutionOptions compareOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(DataHubDebuggerTests));
        Assert.AreEqual(0, DataHubDebugger.Compare(owner, compareOptions, whole + "," + again, "text"));
        Assert.AreEqual(1, DataHubDebugger.Compare(owner, compareOptions, whole + "," + early, "text"));
    }

    /// <summary>
    /// /debug with a plan and /debugjournal journal each statement that runs within the block, each pass of its loop;
    /// /postmortem writes a dump of a block that fails (a division by zero nobody handles), with its error, unit and
    /// variables.
    /// </summary>
    [TestMethod]
    public void BlockIsSteppedAndItsFailureDumped()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-hub").FullName;
        string plan = Path.Combine(folder, "plan.json"), journal = Path.Combine(folder, "block.journal"), dump = Path.Combine(folder, "failure.json");
        File.WriteAllText(plan, """{"journal": {"level": "statements"}}""");

        HubRun.RunOnEngine("declare n int := 0; begin for i in 1..3 loop n := n + i; end loop; end;\n", "/debug:" + plan, "/debugjournal:" + journal);
        HubRun.RunOnEngine("declare n int := 0; begin n := 5 / n; end;\n", "/debug:" + plan, "/postmortem:" + dump);

        string journalled = File.ReadAllText(journal);
        StringAssert.Contains(journalled, "\"unit\":\"anonymous block\",\"unitKind\":\"anonymousblock\"", journalled);
        Assert.AreEqual(3, journalled.Split("\"statement\":\"assignment\"").Length - 1, journalled);
        StringAssert.Contains(journalled, "\"pass\":3", journalled);
        string dumped = File.ReadAllText(Directory.GetFiles(folder, "failure*").Single());
        StringAssert.Contains(dumped, "anonymous block", dumped);
        StringAssert.Contains(dumped, "\"reason\": \"exception\"", dumped);
        StringAssert.Contains(dumped, "\"messageCode\": \"itgenttn082\"", dumped);
    }
}
