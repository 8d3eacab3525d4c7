using System.Reflection;
using Draritix.Basics;
using Draritix.Producer.Data.Hub;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Hub;

/// <summary>
/// The Data Hub's PSQL debugger as the run starts it behind its licence check (/debug with a plan, /debugjournal):
/// the script's statements step through the debug session, which journals them, and /debugcompare compares two
/// journals. (Stepping within a PSQL block waits on the SQL engine behind its own check.)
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
}
