using System.Reflection;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Hub;

/// <summary>
/// The Data Hub: its start with the arguments of its command line (as far as it runs behind the licence check), the
/// interpreter line of its scripts, and the discovery record: discovery writes the databases it found with a record of
/// the application and discovery version, and the next start reads that record to decide whether discovery must run
/// again. The first run of the Data Hub in a process takes minutes (the first missing translation's lookup).
/// </summary>
[TestClass]
public class DataHubTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(DataHubTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(DataHubTests));

    private static readonly Assembly hub = Assembly.Load("Draritix.Producer.Data.Hub");

    /// <summary>
    /// A script of the sample's form against the PostgreSQL database of the settings runs up to the licence check,
    /// which refuses: no key passes it, and the console (not interactive here) can take none, so the Hub ends the
    /// process. The Hub's Main runs in a process of its own, as its licence refusal exits the process.
    /// </summary>
    [TestMethod]
    public void ScriptStopsAtTheLicenceCheck()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-hub").FullName;
        Environment.SetEnvironmentVariable(EnvironmentVariableNames.ENVIRONMENT_VARIABLE_DATABASES_FOLDER, folder);
        File.WriteAllText(Path.Combine(folder, "settings.json"), """
            {"version": "5", "default": "Local\\draritix_test", "groups": [{"name": "Local", "databases": [{"name": "draritix_test", "dataContainers": [
             {"alias": "pg", "provider": "PostgreSql", "connectionString": "Host=127.0.0.1;Port=5432;Database=draritix_test;Username=draritix;Password=draritix;SSL Mode=Disable"}]}]}]}
            """);
        string script = Path.Combine(folder, "sample.sql");
        File.WriteAllText(script, "#!/usr/bin/env Draritix.Producer.Data.Hub\nselect * from dual\n");

        var start = new System.Diagnostics.ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (string argument in new[] { hub.Location, @"/d:Local\draritix_test", "/f:" + script })
        {
            start.ArgumentList.Add(argument);
        }

        using var process = System.Diagnostics.Process.Start(start);
        process.StandardInput.Close();
        Task<string> output = process.StandardOutput.ReadToEndAsync(), error = process.StandardError.ReadToEndAsync();
        process.WaitForExit();

        Assert.AreEqual(1, process.ExitCode, output.Result + error.Result);
        StringAssert.Contains(error.Result, "itgenlic681");
    }

    /// <summary>
    /// SIGTERM stops a run through the signal handler that the Hub's start installs: the stop message is written and,
    /// as the run does not stop in time (in a terminal it waits at the licence refusal's question), the process ends
    /// with 143 within the stop budget. The Hub runs in a terminal of its own (script), its pid echoed before the exec.
    /// </summary>
    [TestMethod]
    public void SigtermEndsTheRunWith143()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-hub").FullName;
        File.WriteAllText(Path.Combine(folder, "sample.sql"), "select * from dual\n");
        var start = new System.Diagnostics.ProcessStartInfo("script") { RedirectStandardInput = true, RedirectStandardOutput = true };
        foreach (string argument in new[] { "-qfec", $"echo pid $$; exec dotnet '{hub.Location}' /f:{folder}/sample.sql", "/dev/null" })
        {
            start.ArgumentList.Add(argument);
        }

        using var process = System.Diagnostics.Process.Start(start);
        var printed = new System.Text.StringBuilder();
        string pid = null;
        for (string line; !printed.ToString().Contains("itgencun046") && (line = process.StandardOutput.ReadLine()) != null;)
        {
            printed.AppendLine(line);
            pid ??= line.StartsWith("pid ") ? line[4..].Trim() : null;
        }

        var stopWatch = System.Diagnostics.Stopwatch.StartNew();
        System.Diagnostics.Process.Start("kill", ["-TERM", pid]).WaitForExit();
        printed.Append(process.StandardOutput.ReadToEnd());
        process.WaitForExit();

        Assert.AreEqual(143, process.ExitCode, printed.ToString());
        StringAssert.Contains(printed.ToString(), "itgensig012");
        Assert.IsTrue(stopWatch.ElapsedMilliseconds < 3 * ConsoleSignalHandler.STOP_BUDGET_MS, printed.ToString());
    }

    /// <summary>
    /// Behind the licence checks (the product's own test licence system installed for the test, see
    /// <see cref="Sql.StubLicence"/>), the Hub takes the steps its run takes: its utility starts and reads the arguments;
    /// it logs on to the PostgreSQL database of the settings with the steps after the log-on's own licence check
    /// (LicenseHelper.CheckLicense reads the key stored for the licence system in use and knows none for this one,
    /// itgenusg017); it reads the script of two statements and runs them, printing their rows. (The run's report of its
    /// settings in between is left out: its texts are the hidden strings of 059's Translations.)
    /// </summary>
    [TestMethod]
    public void ScriptPrintsTheRowsOfItsStatements()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-hub").FullName;
        Environment.SetEnvironmentVariable(EnvironmentVariableNames.ENVIRONMENT_VARIABLE_DATABASES_FOLDER, folder);
        File.WriteAllText(Path.Combine(folder, "settings.json"), """
            {"version": "5", "default": "Local\\draritix_test", "groups": [{"name": "Local", "databases": [{"name": "draritix_test", "dataContainers": [
             {"alias": "pg", "provider": "PostgreSql", "connectionString": "Host=127.0.0.1;Port=5432;Database=draritix_test;Username=draritix;Password=draritix;SSL Mode=Disable"}]}]}]}
            """);
        using (var connection = new Npgsql.NpgsqlConnection("Host=127.0.0.1;Port=5432;Database=draritix_test;Username=draritix;Password=draritix;SSL Mode=Disable"))
        {
            connection.Open();
            using var command = new Npgsql.NpgsqlCommand("drop table if exists hub_planets; create table hub_planets (id integer primary key, name text not null); insert into hub_planets values (1, 'Mercury'), (2, 'Venus'), (3, 'Earth')", connection);
            command.ExecuteNonQuery();
        }
        string script = Path.Combine(folder, "planets.sql");
        File.WriteAllText(script, "select name from hub_planets where id >= 2 order by id\n\nselect count(*) as planets from hub_planets\n");

        TextWriter output = Console.Out;
        using var printed = new StringWriter();
        IUserInteraction userInteraction = GenericUIHelper.UserInteraction;
        Console.SetOut(printed);

        try
        {
            using (Sql.StubLicence.Install(owner, executionOptions))
            {
                Type queryEngineType = hub.GetType("Draritix.Producer.Data.Hub.QueryEngine");
                object engine = Activator.CreateInstance(queryEngineType, true);
                MethodInfo Method(string name) => queryEngineType.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);

                GenericUIHelper.UserInteraction = new ConsoleUserInteraction(owner, executionOptions);
                var utility = Draritix.Producer.Data.Hub.Utility.GetCurrent(owner, executionOptions);
                object[] parsed = [owner, executionOptions, new[] { @"/d:Local\draritix_test", "/f:" + script }, new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Exit, 6, null, ScriptingLanguageStatementType.Exit), false, utility, null, null, null, false, true, new CredentialsContainer(), new List<string>()];
                Method("ParseArguments").Invoke(engine, parsed);

                // The log-on as CheckConnection takes it after its licence check (LicenseHelper.CheckLicense): the settings
                // read, the database opened, the utility initialized.
                Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions).ReadSettingsFromFiles(owner, executionOptions, SerializableDefinedDatabases.SearchSettingsFiles(owner, executionOptions), false, true, true, true);
                utility.OpenDatabase(owner, executionOptions, (string)parsed[6], (CredentialsContainer)parsed[11], true, out _);
                typeof(UtilityBaseCore).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Instance, [typeof(GlobalState), typeof(ExecutionOptions)]).Invoke(utility, [owner, executionOptions]);
                object statements = Method("ReadStatementsFromFile").Invoke(engine, [owner, executionOptions, script]);
                object[] processed = [owner, executionOptions, executionOptions.GetSparseArrayObjectPool(), (Action<GlobalState, ExecutionOptions, long>)((_, _, _) => { }), (Action<GlobalState, ExecutionOptions, IProgressNotifier, string, ParameterList, bool, bool, bool, bool>)((_, _, _, _, _, _, _, _, _) => { }), statements, script, null];
                Method("ProcessStatements").Invoke(engine, processed);
            }
        }
        finally
        {
            Console.SetOut(output);
            GenericUIHelper.UserInteraction = userInteraction;
            Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions).Close(owner, executionOptions);
        }

        StringAssert.Contains(printed.ToString(), "│ Venus │\n│ Earth │\n└", printed.ToString());
        Assert.IsFalse(printed.ToString().Contains("Mercury"), printed.ToString());
        StringAssert.Contains(printed.ToString(), "│ planets │", printed.ToString());
        StringAssert.Contains(printed.ToString(), "│       3 │", printed.ToString());
    }

    /// <summary>
    /// The Hub's log-on handler, which its run subscribes (ConfigureDelayedLogOnEvent) before it connects, runs when the
    /// connection manager opens the database with the credentials of the command line (/u and /p): behind the licence
    /// checks of the open (see <see cref="Sql.StubLicence"/>) the handler takes its steps in order (log on, compatibility,
    /// licence) and ends at the refusal of the Hub's licence check (USE PRODUCER DATA HUB, which no provider grants:
    /// itgenapb001), before the user is set.
    /// </summary>
    [TestMethod]
    public void LogOnHandlerRunsWithTheCredentialsAndEndsAtTheLicenceRefusal()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-hub").FullName;
        Environment.SetEnvironmentVariable(EnvironmentVariableNames.ENVIRONMENT_VARIABLE_DATABASES_FOLDER, folder);
        File.WriteAllText(Path.Combine(folder, "settings.json"), """
            {"version": "5", "default": "Local\\draritix_test", "groups": [{"name": "Local", "databases": [{"name": "draritix_test", "dataContainers": [
             {"alias": "pg", "provider": "PostgreSql", "connectionString": "Host=127.0.0.1;Port=5432;Database=draritix_test;Username=draritix;Password=draritix;SSL Mode=Disable"}]}]}]}
            """);

        ConnectionManager connectionManager = Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions);
        FieldInfo delayedLogOn = typeof(ConnectionManager).GetField(nameof(ConnectionManager.DelayedLogOn), BindingFlags.NonPublic | BindingFlags.Instance);
        object handlersFound = delayedLogOn.GetValue(connectionManager);
        var events = new List<StatusChangeEventArgs>();
        StatusChangeEventHandler listener = (_, e) => { events.Add(e); return true; };
        TextWriter output = Console.Out, error = Console.Error;
        using var printed = new StringWriter();
        IUserInteraction userInteraction = GenericUIHelper.UserInteraction;
        Console.SetOut(printed);
        Console.SetError(printed);
        connectionManager.StatusChange += listener;

        try
        {
            using (Sql.StubLicence.Install(owner, executionOptions))
            {
                Type queryEngineType = hub.GetType("Draritix.Producer.Data.Hub.QueryEngine");
                object engine = Activator.CreateInstance(queryEngineType, true);
                GenericUIHelper.UserInteraction = new ConsoleUserInteraction(owner, executionOptions);
                var utility = Draritix.Producer.Data.Hub.Utility.GetCurrent(owner, executionOptions);
                object[] parsed = [owner, executionOptions, new[] { @"/d:Local\draritix_test", "/u:ann", "/p:secret" }, new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Exit, 6, null, ScriptingLanguageStatementType.Exit), false, utility, null, null, null, false, true, new CredentialsContainer(), new List<string>()];
                queryEngineType.GetMethod("ParseArguments", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(engine, parsed);

                // The run's steps before its connection check: the handlers subscribed, the settings read; then the open.
                queryEngineType.GetMethod("ConfigureDelayedLogOnEvent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(engine, [owner, executionOptions]);
                connectionManager.ReadSettingsFromFiles(owner, executionOptions, SerializableDefinedDatabases.SearchSettingsFiles(owner, executionOptions), false, true, true, true);
                utility.OpenDatabase(owner, executionOptions, (string)parsed[6], (CredentialsContainer)parsed[11], true, out _);
            }
        }
        finally
        {
            connectionManager.StatusChange -= listener;
            delayedLogOn.SetValue(connectionManager, handlersFound);
            Console.SetOut(output);
            Console.SetError(error);
            GenericUIHelper.UserInteraction = userInteraction;
            connectionManager.Close(owner, executionOptions);
        }

        // The handler's steps up to the licence check; the refusal's warning (itgenuty649) reads its text from 059's hidden
        // strings, which are not decoded, so the handler ends there and reports that error; the user is not set.
        string[] codes = events.Select(e => e.MessageCode).ToArray();
        CollectionAssert.AreEqual(new[] { "itgendhb205", "itgendhb206", "itgendhb207" }, codes.Where(c => c.StartsWith("itgendhb")).ToArray(), string.Join(", ", codes));
        Assert.IsTrue(Array.IndexOf(codes, "itgendhb207") < Array.IndexOf(codes, "itgencmr037"), string.Join(", ", codes));
        StringAssert.Contains(printed.ToString(), "The embedded resource with the hidden strings", printed.ToString());
    }

    /// <summary>
    /// /? prints the usage and ends with 0 before any licence or settings work. (Every other start meets the licence
    /// check first, in the utility's start-up, before its arguments are read.)
    /// </summary>
    [TestMethod]
    public void UsageEndsWithZero()
    {
        TextWriter output = Console.Out;
        using var printed = new StringWriter();
        Console.SetOut(printed);

        try
        {
            Assert.AreEqual(0, (int)hub.EntryPoint.Invoke(null, [new[] { "/?" }]), printed.ToString());
        }
        finally
        {
            Console.SetOut(output);
        }

        StringAssert.Contains(printed.ToString(), "/[f|file]");
    }

    /// <summary>
    /// The #! line of an executable script is dropped up to its line break, also after a byte order mark, so the
    /// statements keep their line numbers; a script that is only that line is empty; other text stays as it is.
    /// </summary>
    [TestMethod]
    public void InterpreterLineIsSkipped()
    {
        MethodInfo removeInterpreterLine = hub.GetType("Draritix.Producer.Data.Hub.QueryEngine").GetMethod("RemoveInterpreterLine", BindingFlags.NonPublic | BindingFlags.Static);
        string Remove(string contents) => (string)removeInterpreterLine.Invoke(null, [owner, executionOptions, contents, "script.sql"]);

        Assert.AreEqual("\nselect 1\n", Remove("#!/usr/bin/env Draritix.Producer.Data.Hub\nselect 1\n"));
        Assert.AreEqual("\r\nselect 1", Remove("\uFEFF#!hub\r\nselect 1"));
        Assert.AreEqual(string.Empty, Remove("#!hub"));
        Assert.AreEqual("select 1 #!", Remove("select 1 #!"));
    }

    private static string NewSettingsFile() => Path.Combine(Directory.CreateTempSubdirectory("draritix-hub").FullName, SerializableDefinedDatabases.DiscoverySettingsFileNamePrefix + SerializableDefinedDatabases.JsonFileExtension);

    private static DiscoveryGroupToWrite[] OneGroup() =>
    [
        new DiscoveryGroupToWrite(Guid.NewGuid(), "Found", 1, null, null,
            [new SerializableDatabase(owner, executionOptions, Guid.NewGuid(), "pg", null, null, 1, default, default, null, false, null)])
    ];

    /// <summary>
    /// A settings file written without discovery, or no file at all, holds no record: discovery is required.
    /// </summary>
    [TestMethod]
    public void FileWithoutRecordIsUnrecorded()
    {
        string path = NewSettingsFile();

        Assert.IsNull(SerializableDefinedDatabases.ReadDiscoveryRecord(owner, executionOptions, path));

        DiscoveryMerger.WriteGroups(owner, executionOptions, path, OneGroup());

        SettingsFileDiscovery record = SerializableDefinedDatabases.ReadDiscoveryRecord(owner, executionOptions, path);

        Assert.IsNull(record);
        Assert.AreEqual(DiscoveryRecordVerdict.Unrecorded, SerializableDefinedDatabases.GetDiscoveryRecordVerdict(record, "27.1.0.0", 4));
    }

    /// <summary>
    /// An older discovery protocol, a newer application and an application version that is no version number each
    /// require discovery; an older application running against a newer record does not.
    /// </summary>
    [TestMethod]
    public void VersionChangesDecideTheVerdict()
    {
        static SettingsFileDiscovery Record(string applicationVersion, int discoveryVersion) => new() { ApplicationVersion = applicationVersion, DiscoveryVersion = discoveryVersion, DiscoveredOnUtc = DateTime.UtcNow };

        Assert.AreEqual(DiscoveryRecordVerdict.ProtocolOlder, SerializableDefinedDatabases.GetDiscoveryRecordVerdict(Record("27.1.0.0", 3), "27.1.0.0", 4));
        Assert.AreEqual(DiscoveryRecordVerdict.ApplicationNewer, SerializableDefinedDatabases.GetDiscoveryRecordVerdict(Record("27.1.0.0", 4), "27.2.0.0", 4));
        Assert.AreEqual(DiscoveryRecordVerdict.ApplicationUnparsable, SerializableDefinedDatabases.GetDiscoveryRecordVerdict(Record("next", 4), "27.2.0.0", 4));
        Assert.AreEqual(DiscoveryRecordVerdict.Current, SerializableDefinedDatabases.GetDiscoveryRecordVerdict(Record("27.2.0.0", 4), "27.1.0.0", 4));
    }
}
