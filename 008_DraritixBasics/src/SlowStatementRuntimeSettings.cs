namespace Draritix.Basics
{
  /// <summary>
  /// Settings of the recording of database statements which run long or fail.
  /// </summary>
  [JsonDocumentation (
  "Settings of the recording of database statements which run long or fail.",
  Title          = "Slow Statement Runtime Settings",
  AvailableSince = "27.1")]
  public class SlowStatementRuntimeSettings
  {
    /// <summary>
    /// Whether a database statement which runs for the minimum duration or longer, or which ends in
    /// a timeout, a cancel or a failure, leaves a record in the trace, and whether the statistics
    /// of statements are kept in memory.
    /// </summary>
    [JsonDocumentation (
    "Whether a database statement which runs for the minimum duration or longer, or which ends in " +
    "a timeout, a cancel or a failure, leaves a record in the trace, and whether the statistics " +
    "of statements are kept in memory.",
    Example        = "true",
    Default        = true,
    AvailableSince = "27.1")]
    public bool Enabled { get; set; } = true;

    /// <summary>
    /// The number of seconds a database statement runs from which it is recorded as slow.
    /// </summary>
    [JsonDocumentation (
    "The number of seconds a database statement runs from which it is recorded as slow.",
    Example        = "30",
    Default        = 30,
    AvailableSince = "27.1")]
    public int MinimumDurationSec { get; set; } = 30;

    /// <summary>
    /// The maximum number of records of slow statements which a process writes to the trace per
    /// minute; the rest is counted in one summary record.
    /// </summary>
    [JsonDocumentation (
    "The maximum number of records of slow statements which a process writes to the trace per " +
    "minute; the rest is counted in one summary record.",
    Example        = "20",
    Default        = 20,
    AvailableSince = "27.1")]
    public int MaximumRecordsPerMinute { get; set; } = 20;

    /// <summary>
    /// The maximum number of extra read-only queries which a process sends to a database per minute
    /// to describe slow statements.
    /// </summary>
    [JsonDocumentation (
    "The maximum number of extra read-only queries which a process sends to a database per minute " +
    "to describe slow statements.",
    Example        = "6",
    Default        = 6,
    AvailableSince = "27.1")]
    public int MaximumProbesPerMinute { get; set; } = 6;

    /// <summary>
    /// The maximum size of the text of a statement in the trace, in bytes; a longer text is cut and
    /// says by how much.
    /// </summary>
    [JsonDocumentation (
    "The maximum size of the text of a statement in the trace, in bytes; a longer text is cut and " +
    "says by how much.",
    Example        = "8192",
    Default        = 8192,
    AvailableSince = "27.1")]
    public int MaximumStatementTextBytes { get; set; } = 8192;

    /// <summary>
    /// The maximum size of the text of a plan in the trace, in bytes; a longer text is cut and says
    /// by how much.
    /// </summary>
    [JsonDocumentation (
    "The maximum size of the text of a plan in the trace, in bytes; a longer text is cut and says " +
    "by how much.",
    Example        = "16384",
    Default        = 16384,
    AvailableSince = "27.1")]
    public int MaximumPlanBytes { get; set; } = 16384;

    /// <summary>
    /// The number of seconds an extra query to describe a slow statement may take, as its command
    /// timeout and as its total bound.
    /// </summary>
    [JsonDocumentation (
    "The number of seconds an extra query to describe a slow statement may take, as its command " +
    "timeout and as its total bound.",
    Example        = "5",
    Default        = 5,
    AvailableSince = "27.1")]
    public int ProbeTimeoutSec { get; set; } = 5;

    /// <summary>
    /// The number of milliseconds to wait after a timeout or a cancel before it is checked whether
    /// the database still executes the statement.
    /// </summary>
    [JsonDocumentation (
    "The number of milliseconds to wait after a timeout or a cancel before it is checked whether " +
    "the database still executes the statement.",
    Example        = "1000",
    Default        = 1000,
    AvailableSince = "27.1")]
    public int AfterCancelDelayMs { get; set; } = 1000;

    /// <summary>
    /// The number of seconds after which a probe which failed for lack of a right is tried again;
    /// until then it is not sent.
    /// </summary>
    [JsonDocumentation (
    "The number of seconds after which a probe which failed for lack of a right is tried again; " +
    "until then it is not sent.",
    Example        = "21600",
    Default        = 21600,
    AvailableSince = "27.1")]
    public int PermissionRetryAfterSec { get; set; } = 21600;

    /// <summary>
    /// Settings of the registry which counts the statements a process has seen run long.
    /// </summary>
    [JsonDocumentation (
    "Settings of the registry which counts the statements a process has seen run long.",
    AvailableSince = "27.1")]
    public SlowStatementRegistryRuntimeSettings Registry { get; set; } =
      new SlowStatementRegistryRuntimeSettings ();
  }

  /// <summary>
  /// Settings of the registry which counts the statements a process has seen run long.
  /// </summary>
  [JsonDocumentation (
  "Settings of the registry which counts the statements a process has seen run long.",
  Title          = "Slow Statement Registry Runtime Settings",
  AvailableSince = "27.1")]
  public class SlowStatementRegistryRuntimeSettings
  {
    /// <summary>
    /// The number of statements in the registry above which those with the lowest slowest duration
    /// are removed.
    /// </summary>
    [JsonDocumentation (
    "The number of statements in the registry above which those with the lowest slowest duration " +
    "are removed.",
    Example        = "10000",
    Default        = 10000,
    AvailableSince = "27.1")]
    public int MaximumEntries { get; set; } = 10000;

    /// <summary>
    /// The number of statements which remain in the registry after the fastest were removed.
    /// </summary>
    [JsonDocumentation (
    "The number of statements which remain in the registry after the fastest were removed.",
    Example        = "5000",
    Default        = 5000,
    AvailableSince = "27.1")]
    public int EntriesAfterEviction { get; set; } = 5000;

    /// <summary>
    /// The number of seconds a statement stays in the registry of a client product after it was
    /// last seen.
    /// </summary>
    [JsonDocumentation (
    "The number of seconds a statement stays in the registry of a client product after it was " +
    "last seen.",
    Example        = "300",
    Default        = 300,
    AvailableSince = "27.1")]
    public int ClientLifetimeSec { get; set; } = 300;

    /// <summary>
    /// The number of seconds a statement stays in the registry of a server product after it was
    /// last seen.
    /// </summary>
    [JsonDocumentation (
    "The number of seconds a statement stays in the registry of a server product after it was " +
    "last seen.",
    Example        = "1800",
    Default        = 1800,
    AvailableSince = "27.1")]
    public int ServerLifetimeSec { get; set; } = 1800;
  }
}
