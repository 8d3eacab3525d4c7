using Draritix.Basics;
using System.Text.Json.Nodes;

namespace Draritix.Data.DataModel;

/// <summary>
/// The target of a data model run, with the callbacks into the running query
/// and the settings recorded with the run.
/// </summary>
public sealed class DataModelRunContext
{
    /// <summary>
    /// The target and the callbacks are fixed at construction; the settings below may be changed
    /// before the run.
    /// </summary>
    private readonly string _platform;
    private readonly string _dataContainerId;
    private readonly Func<string, IEnumerable<string>> _query;
    private readonly Func<string, long?> _execute;
    /// <summary>
    /// The two strings passed are not named here; the result is null when nothing is exported.
    /// </summary>
    private readonly Func<string, string, JsonObject?> _export;

    public DataModelRunContext(
        string platform,
        string dataContainerId,
        Func<string, IEnumerable<string>> query,
        Func<string, long?> execute,
        Func<string, string, JsonObject?> export)
    {
        _platform = platform;
        _dataContainerId = dataContainerId;
        _query = query;
        _execute = execute;
        _export = export;
    }

    public string Platform { get => _platform; }

    public string DataContainerId { get => _dataContainerId; }

    /// <summary>
    /// The alias of the data container in the query.
    /// </summary>
    public string? DataContainerAlias { get; set; }

    /// <summary>
    /// Runs a statement on the target and returns the lines of its result.
    /// </summary>
    public Func<string, IEnumerable<string>> Query { get => _query; }

    /// <summary>
    /// Executes a statement which changes the target and returns the number of affected rows, or null.
    /// </summary>
    public Func<string, long?> Execute { get => _execute; }

    /// <summary>
    /// Exports the target with its data model as JSON.
    /// </summary>
    public Func<string, string, JsonObject?> Export { get => _export; }

    /// <summary>
    /// Executes a psql script on the target and returns a number, or null.
    /// Null when no script can be executed.
    /// </summary>
    public Func<string, long?>? ExecutePsql { get; set; }

    /// <summary>
    /// Executes a seed on the target and returns the rows it wrote, or null.
    /// </summary>
    public Func<DataModelSeed, long?>? ExecuteSeed { get; set; }

    /// <summary>
    /// Takes a lock in the target and returns it, and the lock found when this is not granted within the wait.
    /// </summary>
    public Func<string, TimeSpan, (IDisposable? Lock, string? Holder)>? AcquireLock { get; set; }

    /// <summary>
    /// Report what would be done, and change nothing.
    /// </summary>
    public bool InspectOnly { get; set; }

    /// <summary>
    /// The machine the run is done from, by default this machine.
    /// </summary>
    public string MachineName { get; set; } = Environment.MachineName;

    /// <summary>
    /// The operating system user doing the run, by default the user of this machine.
    /// </summary>
    public string OsUser { get; set; } = Environment.UserName;

    /// <summary>
    /// The name of the one doing the run, recorded with the run.
    /// </summary>
    public string? ExecutedBy { get; set; }

    /// <summary>
    /// The network address of the client, recorded with the run.
    /// </summary>
    public string? ClientAddress { get; set; }

    /// <summary>
    /// The name of the session, recorded with the run.
    /// </summary>
    public string? SessionName { get; set; }

    /// <summary>
    /// The version of the engine recorded with the history. By default the version of this assembly.
    /// </summary>
    public string EngineVersion { get; set; } = typeof(DataModelRunContext).Assembly.GetName().Version?.ToString() ?? "0";

    /// <summary>
    /// How long to wait for a lock in the target, by default one minute.
    /// </summary>
    public TimeSpan LockWait { get; set; } = TimeSpan.FromSeconds(60);

    /// <summary>
    /// The wait between the attempts to acquire a lock which was not yet granted.
    /// </summary>
    public Action<TimeSpan> Sleep { get; set; } = Thread.Sleep;

    /// <summary>
    /// The current time in UTC, used for the times recorded in the target.
    /// </summary>
    public Func<DateTime> UtcNow { get; set; } = () => DateTime.UtcNow;
}
