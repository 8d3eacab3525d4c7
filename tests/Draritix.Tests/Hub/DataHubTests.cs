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
    /// Runs the Data Hub's Main with the arguments and gives its exit code and what it printed.
    /// </summary>
    private static (int ExitCode, string Output) RunHub(params string[] arguments)
    {
        TextWriter output = Console.Out, error = Console.Error;
        using var printed = new StringWriter();
        Console.SetOut(printed);
        Console.SetError(printed);

        try
        {
            return ((int)hub.EntryPoint.Invoke(null, [arguments]), printed.ToString());
        }
        finally
        {
            Console.SetOut(output);
            Console.SetError(error);
        }
    }

    /// <summary>
    /// A script of the sample's form against the PostgreSQL database of the settings runs up to the licence check,
    /// which refuses: no key passes it.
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

        var (exitCode, output) = RunHub(@"/d:Local\draritix_test", "/f:" + script);

        Assert.AreEqual(5, exitCode, output);
        StringAssert.Contains(output, "itgenlic545");
    }

    /// <summary>
    /// /? prints the usage and ends with 0 before any licence or settings work; an unknown switch prints the usage
    /// too and ends with 1; a script file that does not exist ends the run as a failed start.
    /// </summary>
    [TestMethod]
    public void ArgumentsDecideTheExitCode()
    {
        var (exitCode, output) = RunHub("/?");
        Assert.AreEqual(0, exitCode, output);
        StringAssert.Contains(output, "/[f|file]");

        (exitCode, output) = RunHub("/nosuchswitch:1");
        Assert.AreEqual(1, exitCode, output);
        StringAssert.Contains(output, "/[f|file]");

        (exitCode, output) = RunHub("/f:" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sql"));
        Assert.AreEqual(5, exitCode, output);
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
    /// Databases written by discovery carry the running application and discovery version, so the next start finds
    /// the record current and does not ask for discovery again.
    /// </summary>
    [TestMethod]
    public void DiscoveryWrittenIsCurrentForTheRunningVersion()
    {
        string path = NewSettingsFile();

        Assert.AreEqual(1, DiscoveryMerger.WriteGroups(owner, executionOptions, path, OneGroup(), markDiscovered: true));

        SettingsFileDiscovery record = SerializableDefinedDatabases.ReadDiscoveryRecord(owner, executionOptions, path);

        Assert.IsNotNull(record);
        Assert.AreEqual(UtilityBaseCore.Current.DiscoveryVersion, record.DiscoveryVersion);
        Assert.AreEqual(DiscoveryRecordVerdict.Current, SerializableDefinedDatabases.GetDiscoveryRecordVerdict(record, Application.GetApplicationVersionShort(owner, executionOptions), UtilityBaseCore.Current.DiscoveryVersion));
    }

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
