namespace Draritix.Basics;

/// <summary>
/// How long and how many repetitions of a statement the history of query plans keeps. The list of a statement is trimmed when it holds twice the sum of the two maximum numbers.
/// </summary>
[JsonDocumentation("How long and how many executions of one statement the cache of query plans keeps with their statistics, as shown by the system views of the session. The list of a statement is trimmed when it holds twice the sum of the two maximum numbers.", Title = "Query Plan History Runtime Settings", AvailableSince = "27.1")]
public class QueryPlanHistoryRuntimeSettings
{
    /// <summary>
    /// 8 * 3600 seconds is 28800, eight hours, and matches the documented default.
    /// </summary>
    private int    _maximumExecutionAgeSec      = 8 * 3600;
    /// <summary>
    /// 3600 seconds is one hour; executions older than this fall under the smaller older-execution
    /// limit.
    /// </summary>
    private int    _recentExecutionPeriodSec     = 3600;
    /// <summary>
    /// Per the class summary, a statement's list is trimmed when it reaches twice the sum of the
    /// two maximums: with these defaults, 2 * (1000 + 100) = 2200 entries.
    /// </summary>
    private int    _maximumRecentExecutions     = 1000;
    private int    _maximumOlderExecutions      = 100;
    /// <summary>
    /// The documented example of 50000 differs from this default of 10000; when entries must be
    /// evicted, the cache falls back to 90 per cent of this, 9000 with the default.
    /// </summary>
    private int    _maximumEntries               = 10000;
    /// <summary>
    /// Full audit information is kept only for this many last executions and only while retention
    /// is enabled; older ones keep their numbers alone.
    /// </summary>
    private int    _retainedAuditInformationPerStatement = 10;
    private bool   _auditInformationRetentionEnabled      = true;

    /// <summary>
    /// The maximum number of seconds after its registration at which the statistics of an execution are no longer kept.
    /// </summary>
    [JsonDocumentation("The number of seconds after its registration after which the statistics of an execution are no longer kept.", Example = "28800", Default = 28800, AvailableSince = "27.1")]
    public int MaximumExecutionAgeSec
    {
        get
        {
            return _maximumExecutionAgeSec;
        }
        // The setter stores any value without a range check, so zero or a negative age is passed
        // on to whatever reads these settings.
        set
        {
            _maximumExecutionAgeSec = value;
        }
    }

    /// <summary>
    /// The number of seconds after its registration during which an execution counts as recent; older executions are thinned out harder.
    /// </summary>
    [JsonDocumentation("The number of seconds after its registration during which an execution counts as recent; older executions are thinned out harder.", Example = "3600", Default = 3600, AvailableSince = "27.1")]
    public int RecentExecutionPeriodSec
    {
        get
        {
            return _recentExecutionPeriodSec;
        }
        // No check ties this period to the maximum age; a period longer than the maximum age is
        // stored as given.
        set
        {
            _recentExecutionPeriodSec = value;
        }
    }

    /// <summary>
    /// The maximum number of recent executions of one statement which are kept.
    /// </summary>
    [JsonDocumentation("The number of recent executions of one statement which are kept; the oldest go first.", Example = "1000", Default = 1000, AvailableSince = "27.1")]
    public int MaximumRecentExecutions
    {
        get
        {
            return _maximumRecentExecutions;
        }
        set
        {
            _maximumRecentExecutions = value;
        }
    }

    /// <summary>
    /// The maximum number of executions of one statement which are kept once they are no longer recent; the oldest go first.
    /// </summary>
    [JsonDocumentation("The number of executions of one statement which are kept once they are no longer recent; the oldest go first.", Example = "100", Default = 100, AvailableSince = "27.1")]
    public int MaximumOlderExecutions
    {
        get
        {
            return _maximumOlderExecutions;
        }
        set
        {
            _maximumOlderExecutions = value;
        }
    }

    /// <summary>
    /// The maximum number of statements of one engine whose plan and executions are kept up to at all;
    /// when a new statement must be admitted, the statements which ran once are thrown away first and then
    /// the least recently used until 90% of this maximum remain. A value below 1 means the default.
    /// </summary>
    [JsonDocumentation("The number of statements of one engine whose plan and executions the cache of query plans keeps. When a new statement passes it, the statements which ran once go first and then the least recently used, until 90 per cent remains; what goes is no longer shown by the system views of the session. A value below 1 means the default.", Example = "50000", Default = 10000, AvailableSince = "27.1")]
    public int MaximumEntries
    {
        get
        {
            return _maximumEntries;
        }
        // Values below 1 are stored unchanged here; the documented fallback to the default must be
        // applied by the code that reads this setting.
        set
        {
            _maximumEntries = value;
        }
    }

    /// <summary>
    /// The number of the last executions of one statement which keep their whole audit information —
    /// the tree of execution steps, the options of the execution and the input-output of the session —
    /// once <see cref="AuditInformationRetentionEnabled"/> is on; older executions keep only the numbers
    /// the system views show. A value below 1 means the default.
    /// </summary>
    [JsonDocumentation("The number of the last executions of one statement which keep their whole audit information, with the tree of steps, the execution options and the session I/O; older executions keep only the numbers the system views show, such as rows, times and bytes. Only when AuditInformationRetentionEnabled is on. A value below 1 means the default.", Example = "100", Default = 10, AvailableSince = "27.1")]
    public int RetainedAuditInformationPerStatement
    {
        get
        {
            return _retainedAuditInformationPerStatement;
        }
        // As with the maximum entries, a value below 1 is stored as given and means the default
        // only where the setting is read.
        set
        {
            _retainedAuditInformationPerStatement = value;
        }
    }

    /// <summary>
    /// Whether the last executions of a statement keep their whole audit information once their fetch has
    /// ended. Off keeps only the numbers of every execution, which is what a service running for days wants
    /// when nobody queries its system views. A product can still switch it in code.
    /// </summary>
    [JsonDocumentation("Whether the last executions of a statement keep their whole audit information after their fetch has ended. Off keeps only the numbers of every execution, for a service which runs for days and whose system views nobody queries. A product can still switch it in code.", Example = "false", Default = true, AvailableSince = "27.1")]
    public bool AuditInformationRetentionEnabled
    {
        get
        {
            return _auditInformationRetentionEnabled;
        }
        // This flag gates the audit count above; switching it off leaves that count stored but
        // without effect.
        set
        {
            _auditInformationRetentionEnabled = value;
        }
    }
}
