using System.Reflection;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data.Hub;

namespace Draritix.Tests.Hub;

/// <summary>
/// A Data Hub run behind the licence checks (the product's own test licence system installed for the run, see
/// <see cref="Sql.StubLicence"/>), with the steps QueryEngine.Run takes after them, as in
/// DataHubTests.ScriptPrintsTheRowsOfItsStatements: the utility starts, the arguments are read, the log-on to the
/// PostgreSQL test database, the statements of the script (or, without one, of the console) run, with the PSQL debugger
/// when /debug asks for it. The table hub_moons holds 50 rows (id, name; the name of row 2 is NULL).
/// </summary>
internal static class HubRun
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(HubRun));

    internal const string ConnectionString = "Host=127.0.0.1;Port=5432;Database=draritix_test;Username=draritix;Password=draritix;SSL Mode=Disable";

    private static MethodInfo Method(string name) => typeof(QueryEngine).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);

    private static object Field(QueryEngine engine, string name) => typeof(QueryEngine).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(engine);

    /// <summary>
    /// Runs the script (or the console's lines when it is null) with the switches; returns what the run printed on the
    /// standard output and error and the run's exit specification.
    /// </summary>
    internal static (string Output, string Error, ScriptingLanguageNextStepSpecification Exit) Run(string script, string console, params string[] switches) => Run(false, script, console, switches);

    /// <summary>
    /// Runs the script on a database of two data containers on the PostgreSQL test database, whose statements the SQL
    /// engine runs (a database of one PostgreSQL data container passes them to PostgreSQL).
    /// </summary>
    internal static (string Output, string Error, ScriptingLanguageNextStepSpecification Exit) RunOnEngine(string script, params string[] switches) => Run(true, script, null, switches);

    private static (string Output, string Error, ScriptingLanguageNextStepSpecification Exit) Run(bool onEngine, string script, string console, string[] switches)
    {
        ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(HubRun));
        string database = onEngine ? "draritix_engine" : "draritix_test";
        string folder = Directory.CreateTempSubdirectory("draritix-hub").FullName;
        Environment.SetEnvironmentVariable(EnvironmentVariableNames.ENVIRONMENT_VARIABLE_DATABASES_FOLDER, folder);
        // Both databases are defined in each run (the databases read stay defined in the process): the engine's has two
        // data containers.
        const string container = """{"alias": "ALIAS", "provider": "PostgreSql", "connectionString": "Host=127.0.0.1;Port=5432;Database=draritix_test;Username=draritix;Password=draritix;SSL Mode=Disable"}""";
        File.WriteAllText(Path.Combine(folder, "settings.json"), $$"""
            {"version": "5", "default": "Local\\draritix_test", "groups": [{"name": "Local", "databases": [
             {"name": "draritix_test", "dataContainers": [{{container.Replace("ALIAS", "pg")}}]},
             {"name": "draritix_engine", "dataContainers": [{{container.Replace("ALIAS", "pg")}}, {{container.Replace("ALIAS", "pg2")}}]}]}]}
            """);
        using (var connection = new Npgsql.NpgsqlConnection(ConnectionString))
        {
            connection.Open();
            using var command = new Npgsql.NpgsqlCommand("drop table if exists hub_moons; create table hub_moons (id integer primary key, name text); insert into hub_moons select g, case when g <> 2 then 'moon ' || g || ' | far away' end from generate_series(1, 50) g", connection);
            command.ExecuteNonQuery();
        }

        string scriptFile = null;
        if (script != null)
        {
            scriptFile = Path.Combine(folder, "script.sql");
            File.WriteAllText(scriptFile, script);
        }

        TextWriter output = Console.Out, error = Console.Error;
        TextReader input = Console.In;
        using var printed = new StringWriter();
        using var printedError = new StringWriter();
        IUserInteraction userInteraction = GenericUIHelper.UserInteraction;
        Console.SetOut(printed);
        Console.SetError(printedError);
        object[] processed;
        // The run's utility is left out of the process afterwards, as a run in a process of its own leaves it: the next
        // utility starts anew and hands on its user interaction.
        FieldInfo currentUtility = typeof(UtilityBaseCore).GetField("current", BindingFlags.NonPublic | BindingFlags.Static);
        object utilityFound = currentUtility.GetValue(null);
        bool utilityInitializedFound = UtilityBaseCore.CurrentInitialized;

        try
        {
            using (Sql.StubLicence.Install(owner, executionOptions))
            {
                var engine = new QueryEngine();
                GenericUIHelper.UserInteraction = new ConsoleUserInteraction(owner, executionOptions);
                var utility = Utility.GetCurrent(owner, executionOptions);
                object[] parsed = [owner, executionOptions, new[] { @"/d:Local\" + database }.Concat(scriptFile == null ? [] : ["/f:" + scriptFile]).Concat(switches).ToArray(), new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Exit, 6, null, ScriptingLanguageStatementType.Exit), false, utility, null, null, null, false, true, new CredentialsContainer(), new List<string>()];
                Method("ParseArguments").Invoke(engine, parsed);
                // The log-on as CheckConnection takes it after its licence check (LicenseHelper.CheckLicense).
                Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions).ReadSettingsFromFiles(owner, executionOptions, SerializableDefinedDatabases.SearchSettingsFiles(owner, executionOptions), false, true, true, true);
                utility.OpenDatabase(owner, executionOptions, (string)parsed[6], (CredentialsContainer)parsed[11], true, out _);
                typeof(UtilityBaseCore).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Instance, [typeof(GlobalState), typeof(ExecutionOptions)]).Invoke(utility, [owner, executionOptions]);

                object statements = scriptFile == null ? null : Method("ReadStatementsFromFile").Invoke(engine, [owner, executionOptions, scriptFile]);
                ExecutionOptions executionOptionsProcessingStatements = executionOptions.Clone(owner, executionOptions, nameof(HubRun));
                DataHubDebugger debugger = null;
                if (Field(engine, "debugOption") is string { Length: > 0 } debugOption)
                {
                    debugger = DataHubDebugger.Start(owner, executionOptions, debugOption, (string)Field(engine, "debugOutput"), "Draritix Data Hub", (string)Field(engine, "debugJournalPath"), (string)Field(engine, "debugPostMortemPath"));
                    debugger.Attach(executionOptionsProcessingStatements);
                    typeof(QueryEngine).GetField("debugger", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(engine, debugger);
                }

                // After the log-on, as Run settles it: a script on a console that is not interactive runs headless and prints
                // its results; the statements of the console are read when the user interface is not headless (/i).
                GenericUIHelper.UserInteraction.HeadlessUserInterface = script != null;
                typeof(QueryEngine).GetField("printResultsAlthoughHeadless", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(engine, script != null);
                Console.SetIn(new StringReader(console ?? string.Empty));
                UserSettings.NumberOfErrorsIgnored = UserSettings.NumberOfErrorsDefaulted = UserSettings.NumberOfErrorsContinue = 0;
                processed = [owner, executionOptionsProcessingStatements, executionOptionsProcessingStatements.GetSparseArrayObjectPool(), (Action<GlobalState, ExecutionOptions, long>)((_, _, _) => { }), (Action<GlobalState, ExecutionOptions, IProgressNotifier, string, ParameterList, bool, bool, bool, bool>)((_, _, _, _, _, _, _, _, _) => { }), statements, scriptFile, null];
                try
                {
                    Method("ProcessStatements").Invoke(engine, processed);
                }
                finally
                {
                    debugger?.End(null);
                }
            }
        }
        finally
        {
            Console.SetOut(output);
            Console.SetError(error);
            Console.SetIn(input);
            GenericUIHelper.UserInteraction = userInteraction;
            currentUtility.SetValue(null, utilityFound);
            UtilityBaseCore.CurrentInitialized = utilityInitializedFound;
            Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions).Close(owner, executionOptions);
        }

        return (printed.ToString(), printedError.ToString(), (ScriptingLanguageNextStepSpecification)processed[7]);
    }
}
