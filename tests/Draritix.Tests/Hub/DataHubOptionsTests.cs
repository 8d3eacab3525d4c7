using System.Reflection;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Hub;

/// <summary>
/// The Data Hub's switches behind its licence check: the run reads them with QueryEngine.ParseArguments once the
/// utility (and with it the licence check) has started, so these tests begin there, on a query engine as Program.Main
/// makes it, with the console as the user interaction. /licenseinfo answers before the check and runs whole.
/// </summary>
[TestClass]
public class DataHubOptionsTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(DataHubOptionsTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(DataHubOptionsTests));

    // The parse sets the console as the user interaction of the process (and /l hooks the log file to it): each test
    // leaves the one it found.
    private readonly IUserInteraction userInteraction = GenericUIHelper.UserInteraction;
    private readonly string logFileNamePath = ErrorConstants.LogFileNamePath;

    [TestCleanup]
    public void Restore()
    {
        GenericUIHelper.UserInteraction = userInteraction;
        ErrorConstants.LogFileNamePath = logFileNamePath;
    }

    private static readonly Assembly hub = Assembly.Load("Draritix.Producer.Data.Hub");
    private static readonly Type queryEngine = hub.GetType("Draritix.Producer.Data.Hub.QueryEngine");

    private static object Field(object engine, string name) => queryEngine.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(engine);

    /// <summary>
    /// Reads the arguments as the run does after the utility's start (no utility is handed on: the licence check
    /// stands before it); returns the engine and the values the parse hands back.
    /// </summary>
    private static (object Engine, object[] Values) Parse(params string[] arguments)
    {
        GenericUIHelper.UserInteraction = new ConsoleUserInteraction(owner, executionOptions);
        object engine = Activator.CreateInstance(queryEngine, true);
        var exit = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Exit, 6, null, ScriptingLanguageStatementType.Exit);
        object[] values = [owner, executionOptions, arguments, exit, false, null, null, null, null, false, true, new CredentialsContainer(), new List<string>()];
        queryEngine.GetMethod("ParseArguments", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(engine, values);
        return (engine, values);
    }

    /// <summary>
    /// Runs the Hub's Main in a process of its own (its licence refusal exits the process), with no console input.
    /// </summary>
    private static (int ExitCode, string Output, string Error) Run(params string[] arguments)
    {
        var start = new System.Diagnostics.ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(hub.Location);
        arguments.ToList().ForEach(start.ArgumentList.Add);

        using var process = System.Diagnostics.Process.Start(start);
        process.StandardInput.Close();
        Task<string> output = process.StandardOutput.ReadToEndAsync(), error = process.StandardError.ReadToEndAsync();
        process.WaitForExit();
        return (process.ExitCode, output.Result, error.Result);
    }

    /// <summary>
    /// /licenseinfo prints the licence report, which says that no key is present here, and ends with 0.
    /// </summary>
    [TestMethod]
    public void LicenseInfoReportsNoLicence()
    {
        var (exitCode, output, error) = Run("/licenseinfo");

        Assert.AreEqual(0, exitCode, output + error);
        StringAssert.Contains(output, "\"present\": false");
        StringAssert.Contains(output, "\"contractCode\": null");
    }

    /// <summary>
    /// /silent leaves the title off the standard output; the licence refusal still reaches the standard error.
    /// </summary>
    [TestMethod]
    public void SilentKeepsErrorsOnStandardError()
    {
        string script = Path.Combine(Directory.CreateTempSubdirectory("draritix-hub").FullName, "sample.sql");
        File.WriteAllText(script, "select * from dual\n");

        var loud = Run("/f:" + script);
        var silent = Run("/silent", "/f:" + script);

        StringAssert.Contains(loud.Output, "Draritix Data Hub (");
        Assert.IsFalse(silent.Output.Contains("Draritix Data Hub ("), silent.Output);
        Assert.AreEqual(1, silent.ExitCode);
        StringAssert.Contains(silent.Error, "itgenlic681");
    }

    /// <summary>
    /// /l opens the log file for appending and logs its start in it; with /lo before it the old file is deleted first.
    /// </summary>
    [TestMethod]
    public void LogFileIsAppendedOrOverwritten()
    {
        string path = Path.Combine(Directory.CreateTempSubdirectory("draritix-hub").FullName, "hub.log");

        foreach (var (arguments, oldKept) in new[] { (new[] { "/l:" + path }, true), (new[] { "/lo", "/l:" + path }, false) })
        {
            File.WriteAllText(path, "old line\n");
            var (engine, values) = Parse(arguments);
            ((StreamWriter)Field(engine, "logStreamWriter")).Dispose();

            string log = File.ReadAllText(path);
            Assert.AreEqual(path, values[8]);
            Assert.AreEqual(oldKept, log.Contains("old line"), log);
            StringAssert.Contains(log, "itgendhb028");
            Assert.IsTrue((int)Field(engine, "logMessageCount") >= 3, log);
        }
    }

    /// <summary>
    /// /u and /p reach the log-on's credentials, for all data containers or (with @ALIAS) for one (the code refuses no
    /// plain password here: the refusal with 3 waits on an automatic log-on that nothing sets); an empty one is
    /// refused. /e decrypts with the strong key, which is not part of this installation: it is refused (itgenpuy007).
    /// </summary>
    [TestMethod]
    public void PasswordsReachTheCredentials()
    {
        var (_, values) = Parse("/u:draritix", "/p:draritix", "/p@other:plain");
        var credentials = ((CredentialsContainer)values[11]).ToDictionary(entry => entry.Key ?? "", entry => entry.Value);

        Assert.AreEqual(2, credentials.Count);
        Assert.AreEqual("draritix", credentials.Values.Single(entry => entry.UserLogOnCode != null).Password);
        Assert.AreEqual("plain", credentials["other"].Password);
        Assert.Throws<TargetInvocationException>(() => Parse("/p:"));
        var refused = Assert.Throws<TargetInvocationException>(() => Parse("/e:c2VjcmV0"));
        StringAssert.Contains(refused.InnerException.Message, "itgenpuy007");
    }

    /// <summary>
    /// The switches of the layouts, the statement, the debugger and the step statistics land where the run reads
    /// them; an unknown switch prints the usage and leaves with 1; a bad layout is refused.
    /// </summary>
    [TestMethod]
    public void SwitchesAreRead()
    {
        string steps = Path.Combine(Directory.CreateTempSubdirectory("draritix-hub").FullName, "steps.ndjson");
        var (engine, values) = Parse(@"/d:Local\draritix_test", "/tableformat:compact", "/maxrows:3", "/maxcellwidth:10",
            "/statement", "select 1 from dual", "/debug:interactive", "/debugjournal:j.ndjson", "/steps:" + steps);

        object settings = Field(engine, "resultTableSettings");
        Assert.AreEqual(@"Local\draritix_test", values[6]);
        Assert.AreEqual("On", settings.GetType().GetProperty("SelectedTableFormat").GetValue(settings).ToString(), "compact is the layout that is on");
        Assert.AreEqual(3L, settings.GetType().GetProperty("SelectedMaxRows").GetValue(settings));
        Assert.AreEqual(10, settings.GetType().GetProperty("SelectedMaxCellWidth").GetValue(settings));
        CollectionAssert.AreEqual(new[] { "select 1 from dual" }, (List<string>)values[12]);
        Assert.IsTrue((bool)values[9], "statements of the command line run headless");
        Assert.AreEqual("interactive", Field(engine, "debugOption"));
        Assert.AreEqual("j.ndjson", Field(engine, "debugJournalPath"));
        Assert.IsNotNull(Field(engine, "stepStatistics"));

        var (_, unknown) = Parse("/nosuchswitch");
        Assert.IsTrue((bool)unknown[4]);
        Assert.AreEqual(1, ((ScriptingLanguageNextStepSpecification)unknown[3]).ExitCode);
        Assert.Throws<TargetInvocationException>(() => Parse("/tableformat:round"));
    }

    /// <summary>
    /// /t asks for the timestamp before each line of output; /timestamp:false leaves it off.
    /// </summary>
    [TestMethod]
    public void TimestampSwitchSetsThePrefix()
    {
        Assert.IsTrue((bool)Parse("/t").Values[10]);
        Assert.IsFalse((bool)Parse("/timestamp:false").Values[10]);
    }
}
