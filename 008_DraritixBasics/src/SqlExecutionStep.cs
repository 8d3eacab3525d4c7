using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;

// From Draritix Producer or C#, an SQL command generates in more or less serial
// manner a tree of resources/queries in the API for the FROM resources and derived
// products thereof such as JOINs, WHERE filtering with a.o. sub-queries, GROUP BY,
// DISTINCT and so on.
//
// This tree might be helpful to better understand the execution plan of the API calls
// in the UniversalSQL statement's execution. For example, which parts are at what
// moments, what is cached or actual, were there memory or disk bottlenecks and so on.
//
// A step knows when it starts and ends, how many rows it ingested/produced and
// its bytes in/out. Additionally, it contains the childs and a logged session IO
// which was created. A session IO with technical urls, responses, headers,
// HTTP methods and so on.

namespace Draritix.Basics;

/// <summary>
/// A node in the tree of resources/queries the SQL command generates over time.
/// </summary>
[JsonDocumentation(
    "A single step of a SQL statement's execution tree: its timing, rows/bytes/columns in and out, API-call and shared-object cache counters, and the child steps and logged session I/Os it produced.",
    AvailableSince = "25.0",
    Title = "Sql Execution Step"
)]
public class SqlExecutionStep
{
    private static readonly GlobalState GlobalStateInstance = GlobalState.ForConstructor(nameof(SqlExecutionStep));

    private static ExecutionOptions ExecutionOptionsInstance => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(GlobalStateInstance, ref _executionOptionsInstance, "executionOptionsConstructor");

    /// <summary>
    /// No or none.
    /// </summary>
    public const SqlExecutionStep None = null;

    /// <summary>
    /// A root step has this description.
    /// </summary>
    public const string RootStepDescription = "Root";

    /// <summary>
    /// An endless sequence.
    /// </summary>
    public const string EndlessStepDescription = "Endless";

    private readonly string _typeName = typeof(SqlExecutionStep).FullName;

    private static ExecutionOptions _executionOptionsInstance;

    /// <summary>
    /// Shared by all instances and raised atomically in the Id initializer, so Ids are unique
    /// within the process.
    /// </summary>
    private static long IdGeneratorStep;

    /// <summary>
    /// Static: turning folding on or off affects every tree in the process.
    /// </summary>
    private static bool _foldIdenticalSiblings = true;

    private SqlExecutionStep _parent;

    private readonly SqlExecutionSteps _children = new SqlExecutionSteps();

    private readonly LoggedSessionGalvoDor _loggedSessionGalvoDor;

    private SqlExecutionSleeps _sleeps = new SqlExecutionSleeps();

    private SqlExecutionGauges _gauges;

    private SqlExecutionFileReads _fileReads;

    private SqlExecutionCounters _counters;

    private long _countRowsOutSoFar;

    private long _rowsOutAwaitedStopwatchTicks;

    private bool _rowsOutAwaitedMeasured;

    private RowsOutAwaitedDetails _rowsOutAwaitedDetails;

    private long _apiCallsActual;

    private long _apiCallsFromMemoryCache;

    private long _apiCallsFromDiskCache;

    private long _apiRowsActual;

    private long _apiRowsFromMemoryCache;

    private long _apiRowsFromDiskCache;

    private int _measuredManagedThreadId;

    private long _allocatedBytesAtStart;

    private long? _threadCpuTimeNsAtStart;

    private long _workerHeapBytesAllocated;

    private long _workerThreadCpuTimeNs;

    private int _gcCollectionsGeneration0AtStart;

    private int _gcCollectionsGeneration1AtStart;

    private int _gcCollectionsGeneration2AtStart;

    private long _gcPauseTicksAtStart;

    private int? _gcCollectionsGeneration0;

    private int? _gcCollectionsGeneration1;

    private int? _gcCollectionsGeneration2;

    private double? _gcPauseMs;

    private int _countFoldedSiblings;

    private long _foldedStepDurationsTicks;

    private bool _isFoldRegistered;

    private Dictionary<(string, string), FoldedSiblings> _foldedSiblingsByKey;

    private long _totalRowsIn;

    private long _totalRowsOut;

    private long _totalBytesIn;

    private long _totalBytesOut;

    private long _totalApiCallsActual;

    private long _totalApiCallsFromMemoryCache;

    private long _totalApiCallsFromDiskCache;

    private long _totalApiRowsActual;

    private long _totalApiRowsFromMemoryCache;

    private long _totalApiRowsFromDiskCache;

    private long _countSharedObjectsStringAlreadyShared;

    private long _lengthSharedObjectsStringAlreadyShared;

    private long _countSharedObjectsStringReuse;

    private long _lengthSharedObjectsStringReuse;

    private long _countSharedObjectsStringAdd;

    private long _lengthSharedObjectsStringAdd;

    private long _countSharedObjectsBytesAlreadyShared;

    private long _lengthSharedObjectsBytesAlreadyShared;

    private long _countSharedObjectsBytesReuse;

    private long _lengthSharedObjectsBytesReuse;

    private long _countSharedObjectsBytesAdd;

    private long _lengthSharedObjectsBytesAdd;

    private long _totalCountSharedObjectsStringAlreadyShared;

    private long _totalLengthSharedObjectsStringAlreadyShared;

    private long _totalCountSharedObjectsStringReuse;

    private long _totalLengthSharedObjectsStringReuse;

    private long _totalCountSharedObjectsStringAdd;

    private long _totalLengthSharedObjectsStringAdd;

    private long _totalCountSharedObjectsBytesAlreadyShared;

    private long _totalLengthSharedObjectsBytesAlreadyShared;

    private long _totalCountSharedObjectsBytesReuse;

    private long _totalLengthSharedObjectsBytesReuse;

    private long _totalCountSharedObjectsBytesAdd;

    private long _totalLengthSharedObjectsBytesAdd;

    public SqlExecutionStep()
        : this(GlobalStateInstance, ExecutionOptionsInstance, null, null, null, null, null, null, null, null, null, null, null, null)
    {
    }

    public SqlExecutionStep(GlobalState owner, ExecutionOptions executionOptions)
        : this(owner, executionOptions, null, null, null, null, null, null, null, null, null, null, null, null)
    {
    }

    public SqlExecutionStep(GlobalState owner, ExecutionOptions executionOptions, string description, string parameters)
        : this(owner, executionOptions, null, description, parameters, null, null, null, null, null, null, null, null, null)
    {
    }

    public SqlExecutionStep(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentStep, string description, string parameters, string alias, Int64? rowsIn, Int64? rowsOut, DateTime? startedUtc, DateTime? endedUtc, Int32? columnsIn, Int32? columnsOut, Int64? bytesIn, Int64? bytesOut)
        : this(owner, executionOptions, parentStep, description, parameters, alias, rowsIn, rowsOut, startedUtc, endedUtc, columnsIn, columnsOut, bytesIn, bytesOut, SqlExecutionStepKind.Unspecified)
    {
    }

    public SqlExecutionStep(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parentStep, string description, string parameters, string alias, Int64? rowsIn, Int64? rowsOut, DateTime? startedUtc, DateTime? endedUtc, Int32? columnsIn, Int32? columnsOut, Int64? bytesIn, Int64? bytesOut, SqlExecutionStepKind kind)
    {
        Kind = kind;

        // A step without a parent is a root at depth 1. A step with a parent adds itself to the
        // parent's children under the same lock that End and FoldChild take on the parent's
        // Children.
        if (parentStep == null)
        {
            ParentId = null;
            Depth = 1;
        }
        else
        {
            ParentId = parentStep.Id;
            Depth = parentStep.Depth + 1;

            lock (parentStep.Children)
            {
                parentStep.Children.Add(this);
            }
        }

        // The logged I/O list is named after the alias; a null alias simply gives "SQL." followed
        // by nothing.
        _loggedSessionGalvoDor = new LoggedSessionGalvoDor(owner, executionOptions, "SQL." + alias);

        Parent = parentStep;
        Description = description;
        Parameters = parameters;
        Alias = alias;
        RowsIn = rowsIn;
        RowsOut = rowsOut;
        StartedUtc = startedUtc;
        EndedUtc = endedUtc;
        ColumnsIn = columnsIn;
        ColumnsOut = columnsOut;
        BytesIn = bytesIn;
        BytesOut = bytesOut;
        RequestId = executionOptions.RequestId;
        TraceId = TraceActivity.GetTraceId();
        InboundCorrelationIds = executionOptions.InboundCorrelationIds;
        ManagedThreadId = Environment.CurrentManagedThreadId;
        TaskId = Task.CurrentId;
        ExecutionOptionsId = executionOptions.Id;

        // The thread id, heap count and CPU time start are recorded together;
        // EndThreadMeasurements compares the thread id before it uses the other two.
        _measuredManagedThreadId = Environment.CurrentManagedThreadId;
        _allocatedBytesAtStart = GC.GetAllocatedBytesForCurrentThread();
        _threadCpuTimeNsAtStart = (long?)BaseSystemHelper.GetCurrentThreadCpuTimeNs(owner, executionOptions);

        StartGarbageCollectionMeasurements(owner, executionOptions);
    }

    /// <summary>
    /// Parent step.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "25.0")]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public SqlExecutionStep Parent
    {
        get => _parent;
        set => _parent = value;
    }

    /// <summary>
    /// Full name of the type of this JSON-serialized object, i.e., Draritix.Basics.SqlExecutionStep.
    /// </summary>
    [JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Basics.SqlExecutionStep, which tells a reader what shape the JSON has.",
        Example = "Draritix.Basics.SqlExecutionStep",
        AvailableSince = "25.0"
    )]
    public string MetadataType => _typeName;

    /// <summary>
    /// Children.
    /// </summary>
    [System.Xml.Serialization.XmlElement(ElementName = "Children")]
    [JsonProperty("Children", Order = 720)]
    [System.Text.Json.Serialization.JsonPropertyName("Children")]
    [System.Text.Json.Serialization.JsonPropertyOrder(720)]
    [JsonDocumentation(
        "Child steps nested under this step.",
        AvailableSince = "25.0"
    )]
    public SqlExecutionSteps Children => _children;

    /// <summary>
    /// Logged session GalvoDor.
    /// </summary>
    [System.Xml.Serialization.XmlElement(ElementName = "LoggedSessionGalvoDor")]
    [JsonProperty("LoggedSessionGalvoDor", Order = 670)]
    [System.Text.Json.Serialization.JsonPropertyName("LoggedSessionGalvoDor")]
    [System.Text.Json.Serialization.JsonPropertyOrder(670)]
    [JsonDocumentation(
        "Session I/O operations logged for this step.",
        AvailableSince = "25.0"
    )]
    public LoggedSessionGalvoDor LoggedSessionGalvoDor => _loggedSessionGalvoDor;

    /// <summary>
    /// Identifier of this step in the logged steps.
    /// </summary>
    [JsonProperty("Id", Order = 10)]
    [System.Text.Json.Serialization.JsonPropertyName("Id")]
    [System.Text.Json.Serialization.JsonPropertyOrder(10)]
    [JsonDocumentation(
        "Identifier of this step, unique within the process.",
        Example = "12345",
        AvailableSince = "25.0"
    )]
    public Int64 Id { get; set; } = Interlocked.Increment(ref IdGeneratorStep);

    /// <summary>
    /// Parent identifier.
    /// </summary>
    [JsonProperty("ParentId", Order = 20)]
    [System.Text.Json.Serialization.JsonPropertyName("ParentId")]
    [System.Text.Json.Serialization.JsonPropertyOrder(20)]
    [JsonDocumentation(
        "Identifier of the parent step, absent on the root step.",
        Example = "12344",
        AvailableSince = "25.0"
    )]
    public Int64? ParentId { get; set; } = null;

    /// <summary>
    /// Depth.
    /// </summary>
    [JsonProperty("Depth", Order = 40)]
    [System.Text.Json.Serialization.JsonPropertyName("Depth")]
    [System.Text.Json.Serialization.JsonPropertyOrder(40)]
    [JsonDocumentation(
        "Depth of this step in the execution tree, 1 for the root.",
        Example = "2",
        AvailableSince = "25.0"
    )]
    public Int32 Depth { get; set; } = 1;

    /// <summary>
    /// Alias e.g. in a join of which the step produces the data.
    /// </summary>
    [JsonProperty("Alias", Order = 30)]
    [System.Text.Json.Serialization.JsonPropertyName("Alias")]
    [System.Text.Json.Serialization.JsonPropertyOrder(30)]
    [JsonDocumentation(
        "Alias of the result set this step produces.",
        Example = "r_sli",
        AvailableSince = "25.0"
    )]
    public string Alias { get; set; }

    /// <summary>
    /// Parameters.
    /// </summary>
    [JsonProperty("Parameters", Order = 660)]
    [System.Text.Json.Serialization.JsonPropertyName("Parameters")]
    [System.Text.Json.Serialization.JsonPropertyOrder(660)]
    [JsonDocumentation(
        "Parameters of this step.",
        AvailableSince = "25.0"
    )]
    public string Parameters { get; set; }

    /// <summary>
    /// Description.
    /// </summary>
    [JsonProperty("Description", Order = 100)]
    [System.Text.Json.Serialization.JsonPropertyName("Description")]
    [System.Text.Json.Serialization.JsonPropertyOrder(100)]
    [JsonDocumentation(
        "Description of this step.",
        AvailableSince = "25.0"
    )]
    public string Description { get; set; }

    /// <summary>
    /// What the engine does in this step, as stated by the code which created it.
    /// </summary>
    [JsonProperty("Kind", Order = 110)]
    [System.Text.Json.Serialization.JsonPropertyName("Kind")]
    [System.Text.Json.Serialization.JsonPropertyOrder(110)]
    [JsonDocumentation(
        "What the engine does in this step, as stated by the code which created it.",
        Example = "DataContainerRead",
        AvailableSince = "27.1"
    )]
    public SqlExecutionStepKind Kind { get; set; } = SqlExecutionStepKind.Unspecified;

    /// <summary>
    /// Name of the table or table function the step reads, for a read of a data container, i.e. the steps Draritix Data Hub's step statistics grouping counts the @Reads of, and absent on any other step.
    /// </summary>
    [JsonProperty("ObjectName", Order = 120)]
    [System.Text.Json.Serialization.JsonPropertyName("ObjectName")]
    [System.Text.Json.Serialization.JsonPropertyOrder(120)]
    [JsonDocumentation(
        "Name of the table or table function a read of a data container reads, absent for any other step.",
        Example = "ExactOnlineREST.Incremental.TransactionLinesIncremental",
        AvailableSince = "27.1"
    )]
    public string ObjectName { get; set; } = null;

    /// <summary>
    /// End of the step.
    /// </summary>
    [JsonProperty("EndedUtc", Order = 140)]
    [System.Text.Json.Serialization.JsonPropertyName("EndedUtc")]
    [System.Text.Json.Serialization.JsonPropertyOrder(140)]
    [JsonDocumentation(
        "Date and time in UTC at which this step ended.",
        Example = "2026-09-26T10:00:03Z",
        AvailableSince = "25.0"
    )]
    public DateTime? EndedUtc { get; set; } = null;

    /// <summary>
    /// Rows in.
    /// </summary>
    [JsonProperty("RowsIn", Order = 150)]
    [System.Text.Json.Serialization.JsonPropertyName("RowsIn")]
    [System.Text.Json.Serialization.JsonPropertyOrder(150)]
    [JsonDocumentation(
        "Number of rows this step received as input.",
        Example = "1000",
        AvailableSince = "25.0"
    )]
    public Int64? RowsIn { get; set; }

    /// <summary>
    /// Rows out.
    /// </summary>
    [JsonProperty("RowsOut", Order = 160)]
    [System.Text.Json.Serialization.JsonPropertyName("RowsOut")]
    [System.Text.Json.Serialization.JsonPropertyOrder(160)]
    [JsonDocumentation(
        "Number of rows this step sent to output.",
        Example = "1000",
        AvailableSince = "25.0"
    )]
    public Int64? RowsOut { get; set; }

    /// <summary>
    /// Rows sent to the consumer yet; counted as rows are requested, so it rises steadily while a step whose children wait on I/O as their row iterators run.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "27.0"
    )]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Int64 RowsOutSoFar => Interlocked.Read(ref _countRowsOutSoFar);

    /// <summary>
    /// Accounts one more row sent to the consumer.
    /// </summary>
    public Int64 RegisterRowOut(GlobalState owner, ExecutionOptions executionOptions) => Interlocked.Increment(ref _countRowsOutSoFar);

    /// <summary>
    /// Milliseconds the consumer spent waiting on this step and its children for their rows, requests and all; stays on zero where the measurement is turned off.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "27.1"
    )]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public double RowsOutAwaitedMs => Interlocked.Read(ref _rowsOutAwaitedStopwatchTicks) * 1000.0 / System.Diagnostics.Stopwatch.Frequency;

    /// <summary>
    /// Whether a wait for a row has been registered on this step.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "27.1"
    )]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsRowsOutAwaitedMeasured => Volatile.Read(ref _rowsOutAwaitedMeasured);

    /// <summary>
    /// Accounts a wait for a row, or for knowing there is none, measured in Stopwatch ticks.
    /// </summary>
    public void RegisterRowsOutAwaited(GlobalState owner, ExecutionOptions executionOptions, long stopwatchTicks)
    {
        Interlocked.Add(ref _rowsOutAwaitedStopwatchTicks, stopwatchTicks);
        Volatile.Write(ref _rowsOutAwaitedMeasured, true);
    }

    /// <summary>
    /// Accounts a wait for a row together with the processor time and heap bytes of the waiting thread; a wait without both figures counts as a thread switch.
    /// </summary>
    public void RegisterRowsOutAwaited(GlobalState owner, ExecutionOptions executionOptions, long stopwatchTicks, long? threadCpuTimeNs, long? heapBytesAllocated)
    {
        RegisterRowsOutAwaited(owner, executionOptions, stopwatchTicks);

        RowsOutAwaitedDetails details = GetOrCreateRowsOutAwaitedDetails();

        // A missing processor or heap figure means the wait was split across threads; it is
        // counted as a switch instead of adding partial numbers.
        if (!threadCpuTimeNs.HasValue || !heapBytesAllocated.HasValue)
        {
            Interlocked.Increment(ref details.ThreadSwitches);
        }
        else
        {
            Interlocked.Add(ref details.ThreadCpuTimeNs, threadCpuTimeNs.Value);
            Interlocked.Add(ref details.HeapBytes, heapBytesAllocated.Value);
        }

        // This is set to true after every call, whether the figures were complete or a switch was
        // counted, so on its own it says only that such a registration took place.
        // ComputeExclusiveMeasurements checks ThreadSwitches as well before it trusts the figures.
        Volatile.Write(ref details.IsAllFullyMeasured, true);
    }

    /// <summary>
    /// Processor time in nanoseconds of the waiting thread while the consumer waited on this step.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "27.1"
    )]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public long RowsOutAwaitedThreadCpuTimeNs
    {
        get
        {
            RowsOutAwaitedDetails details = Volatile.Read(ref _rowsOutAwaitedDetails);

            if (details == null)
            {
                return 0L;
            }

            return Interlocked.Read(ref details.ThreadCpuTimeNs);
        }
    }

    /// <summary>
    /// Heap bytes allocated by the waiting thread while the consumer waited on this step.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "27.1"
    )]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public long RowsOutAwaitedHeapBytes
    {
        get
        {
            RowsOutAwaitedDetails details = Volatile.Read(ref _rowsOutAwaitedDetails);

            if (details == null)
            {
                return 0L;
            }

            return Interlocked.Read(ref details.HeapBytes);
        }
    }

    /// <summary>
    /// Number of waits on this step which could not be measured on a single thread.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "27.1"
    )]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public long RowsOutAwaitedThreadSwitches
    {
        get
        {
            RowsOutAwaitedDetails details = Volatile.Read(ref _rowsOutAwaitedDetails);

            if (details == null)
            {
                return 0L;
            }

            return Interlocked.Read(ref details.ThreadSwitches);
        }
    }

    /// <summary>
    /// Whether the waits on this step were registered with processor time and heap bytes.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "27.1"
    )]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsRowsOutAwaitedFullyMeasured
    {
        get
        {
            RowsOutAwaitedDetails details = Volatile.Read(ref _rowsOutAwaitedDetails);

            return details != null && Volatile.Read(ref details.IsAllFullyMeasured);
        }
    }

    private RowsOutAwaitedDetails GetOrCreateRowsOutAwaitedDetails()
    {
        RowsOutAwaitedDetails details = Volatile.Read(ref _rowsOutAwaitedDetails);

        if (details == null)
        {
            RowsOutAwaitedDetails created = new RowsOutAwaitedDetails();
            // If two threads race to create the object, CompareExchange keeps the first one and
            // the loser's object is thrown away. Every caller then works on the same instance.
            details = Interlocked.CompareExchange(ref _rowsOutAwaitedDetails, created, null) ?? created;
        }

        return details;
    }

    /// <summary>
    /// Bookkeeping of what the processor and the heap did on the waiting thread while the consumer waited on this step, siblings aside.
    /// </summary>
    private sealed class RowsOutAwaitedDetails
    {
        public long ThreadCpuTimeNs;

        public long HeapBytes;

        public long ThreadSwitches;

        public bool IsAllFullyMeasured;

        public double? ExclusiveDurationMs;

        public double? ExclusiveCpuMs;

        public long? ExclusiveHeapBytes;

        public RowsOutAwaitedDetails Clone() => (RowsOutAwaitedDetails)MemberwiseClone();
    }

    /// <summary>
    /// Bookkeeping of the folding of identical siblings with the same description and parameters.
    /// </summary>
    private sealed class FoldedSiblings
    {
        /// <summary>
        /// The first siblings of a run of identical steps, kept in full.
        /// </summary>
        public readonly System.Collections.Generic.List<SqlExecutionStep> Kept = new System.Collections.Generic.List<SqlExecutionStep>(FoldedSiblingsPartsCount);

        /// <summary>
        /// The last siblings of a run of identical steps, kept in full.
        /// </summary>
        public readonly System.Collections.Generic.Queue<SqlExecutionStep> Recent = new System.Collections.Generic.Queue<SqlExecutionStep>();

        /// <summary>
        /// Number of failed siblings kept in full.
        /// </summary>
        public int FailedKept;

        /// <summary>
        /// The step into which the folded siblings flow.
        /// </summary>
        public SqlExecutionStep Anchor;
    }

    /// <summary>
    /// The siblings a folded spine keeps in full at each end before it turns the rest into an anchor.
    /// </summary>
    private const int FoldedSiblingsPartsCount = 10;

    /// <summary>
    /// Bytes in.
    /// </summary>
    [JsonProperty("BytesIn", Order = 170)]
    [System.Text.Json.Serialization.JsonPropertyName("BytesIn")]
    [System.Text.Json.Serialization.JsonPropertyOrder(170)]
    [JsonDocumentation(
        "Number of bytes this step received as input.",
        Example = "104857600",
        AvailableSince = "25.0"
    )]
    public Int64? BytesIn { get; set; }

    /// <summary>
    /// Bytes out.
    /// </summary>
    [JsonProperty("BytesOut", Order = 180)]
    [System.Text.Json.Serialization.JsonPropertyName("BytesOut")]
    [System.Text.Json.Serialization.JsonPropertyOrder(180)]
    [JsonDocumentation(
        "Number of bytes this step sent to output.",
        Example = "20971520",
        AvailableSince = "25.0"
    )]
    public Int64? BytesOut { get; set; }

    /// <summary>
    /// Columns in.
    /// </summary>
    [JsonProperty("ColumnsIn", Order = 190)]
    [System.Text.Json.Serialization.JsonPropertyName("ColumnsIn")]
    [System.Text.Json.Serialization.JsonPropertyOrder(190)]
    [JsonDocumentation(
        "Number of columns this step received as input.",
        Example = "12",
        AvailableSince = "25.0"
    )]
    public Int32? ColumnsIn { get; set; }

    /// <summary>
    /// Names of the columns a step sent to output, for a step which produces columns such as a read of a data container, null elsewhere.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "27.0"
    )]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string[] ColumnNames { get; set; }

    /// <summary>
    /// Columns out.
    /// </summary>
    [JsonProperty("ColumnsOut", Order = 200)]
    [System.Text.Json.Serialization.JsonPropertyName("ColumnsOut")]
    [System.Text.Json.Serialization.JsonPropertyOrder(200)]
    [JsonDocumentation(
        "Number of columns this step sent to output.",
        Example = "12",
        AvailableSince = "25.0"
    )]
    public Int32? ColumnsOut { get; set; }

    /// <summary>
    /// API calls actual.
    /// </summary>
    [JsonProperty("ApiCallsActual", Order = 220)]
    [System.Text.Json.Serialization.JsonPropertyName("ApiCallsActual")]
    [System.Text.Json.Serialization.JsonPropertyOrder(220)]
    [JsonDocumentation(
        "Number of API calls this step actually made, bypassing the cache.",
        Example = "3",
        AvailableSince = "25.0"
    )]
    public Int64 ApiCallsActual {
        get => _apiCallsActual;
        set => _apiCallsActual = value;
    }

    /// <summary>
    /// API calls from memory cache.
    /// </summary>
    [JsonProperty("ApiCallsMemoryCache", Order = 230)]
    [System.Text.Json.Serialization.JsonPropertyName("ApiCallsMemoryCache")]
    [System.Text.Json.Serialization.JsonPropertyOrder(230)]
    [JsonDocumentation(
        "Number of API calls this step avoided by serving from the memory cache.",
        Example = "1",
        AvailableSince = "25.0"
    )]
    public Int64 ApiCallsFromMemoryCache {
        get => _apiCallsFromMemoryCache;
        set => _apiCallsFromMemoryCache = value;
    }

    /// <summary>
    /// API calls from disk cache.
    /// </summary>
    [JsonProperty("ApiCallsDiskCache", Order = 240)]
    [System.Text.Json.Serialization.JsonPropertyName("ApiCallsDiskCache")]
    [System.Text.Json.Serialization.JsonPropertyOrder(240)]
    [JsonDocumentation(
        "Number of API calls this step avoided by serving from the disk cache.",
        Example = "1",
        AvailableSince = "25.0"
    )]
    public Int64 ApiCallsFromDiskCache {
        get => _apiCallsFromDiskCache;
        set => _apiCallsFromDiskCache = value;
    }

    /// <summary>
    /// API rows actual.
    /// </summary>
    [JsonProperty("ApiRowsActual", Order = 250)]
    [System.Text.Json.Serialization.JsonPropertyName("ApiRowsActual")]
    [System.Text.Json.Serialization.JsonPropertyOrder(250)]
    [JsonDocumentation(
        "Number of API rows this step actually retrieved, bypassing the cache.",
        Example = "1000",
        AvailableSince = "25.0"
    )]
    public Int64 ApiRowsActual {
        get => _apiRowsActual;
        set => _apiRowsActual = value;
    }

    /// <summary>
    /// API rows from cache.
    /// </summary>
    [JsonProperty("ApiRowsFromMemoryCache", Order = 270)]
    [System.Text.Json.Serialization.JsonPropertyName("ApiRowsFromMemoryCache")]
    [System.Text.Json.Serialization.JsonPropertyOrder(270)]
    [JsonDocumentation(
        "Number of API rows this step avoided retrieving by serving from the memory cache.",
        Example = "500",
        AvailableSince = "25.0"
    )]
    public Int64 ApiRowsFromMemoryCache {
        get => _apiRowsFromMemoryCache;
        set => _apiRowsFromMemoryCache = value;
    }

    /// <summary>
    /// API rows from cache.
    /// </summary>
    [JsonProperty("ApiRowsFromDiskCache", Order = 260)]
    [System.Text.Json.Serialization.JsonPropertyName("ApiRowsFromDiskCache")]
    [System.Text.Json.Serialization.JsonPropertyOrder(260)]
    [JsonDocumentation(
        "Number of API rows this step avoided retrieving by serving from the disk cache.",
        Example = "500",
        AvailableSince = "25.0"
    )]
    public Int64 ApiRowsFromDiskCache {
        get => _apiRowsFromDiskCache;
        set => _apiRowsFromDiskCache = value;
    }

    /// <summary>
    /// The timestamp at which the request was done.
    /// </summary>
    [JsonProperty("StartedUtc", Order = 130)]
    [System.Text.Json.Serialization.JsonPropertyName("StartedUtc")]
    [System.Text.Json.Serialization.JsonPropertyOrder(130)]
    [JsonDocumentation(
        "Date and time in UTC at which this step started.",
        Example = "2026-09-26T10:00:00Z",
        AvailableSince = "25.0"
    )]
    public DateTime? StartedUtc { get; set; }

    /// <summary>
    /// The managed thread in which the request was done.
    /// </summary>
    [JsonProperty("ManagedThreadId", Order = 50)]
    [System.Text.Json.Serialization.JsonPropertyName("ManagedThreadId")]
    [System.Text.Json.Serialization.JsonPropertyOrder(50)]
    [JsonDocumentation(
        "Managed thread identifier this step started on.",
        AvailableSince = "25.0"
    )]
    public int? ManagedThreadId { get; set; }

    /// <summary>
    /// The asynchronous task in which the request was done.
    /// </summary>
    [JsonProperty("TaskId", Order = 60)]
    [System.Text.Json.Serialization.JsonPropertyName("TaskId")]
    [System.Text.Json.Serialization.JsonPropertyOrder(60)]
    [JsonDocumentation(
        "Identifier of the asynchronous task this step ran under.",
        AvailableSince = "25.0"
    )]
    public int? TaskId { get; set; }

    /// <summary>
    /// The identification of the execution options in which the request was done.
    /// </summary>
    [JsonProperty("ExecutionOptionsId", Order = 70)]
    [System.Text.Json.Serialization.JsonPropertyName("ExecutionOptionsId")]
    [System.Text.Json.Serialization.JsonPropertyOrder(70)]
    [JsonDocumentation(
        "Identifier of the execution options this step ran under.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "25.0"
    )]
    public Guid? ExecutionOptionsId { get; set; }

    /// <summary>
    /// The identification of the request.
    /// </summary>
    [JsonProperty("RequestId", Order = 80)]
    [System.Text.Json.Serialization.JsonPropertyName("RequestId")]
    [System.Text.Json.Serialization.JsonPropertyOrder(80)]
    [JsonDocumentation(
        "Identifier of the request this step was created for.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "25.0"
    )]
    public string RequestId { get; set; } = null;

    /// <summary>
    /// The identification of the distributed trace this step's work was created under, null for a step created before release 28.0.
    /// </summary>
    [JsonProperty("TraceId", Order = 85)]
    [System.Text.Json.Serialization.JsonPropertyName("TraceId")]
    [System.Text.Json.Serialization.JsonPropertyOrder(85)]
    [JsonDocumentation(
        "W3C trace id of the work this step was created for; absent before release 28.0.",
        Example = "0af7651916cd43dd8448eb211c80319c",
        AvailableSince = "28.0"
    )]
    public string TraceId { get; set; } = null;

    /// <summary>
    /// The identification of the UniversalSQL statement the step's work was created for, attached by the server to the steps of the statement it runs; so every step it creates, on and below that thread, starts out standing for that statement, which Draritix Data Hub follows in the step overview; a statement running on a worker thread, such as an interactive query in Draritix Data Hub, is counted where it stands after the statements before it ended.
    /// </summary>
    [JsonProperty("SqlStatementId", Order = 700)]
    [System.Text.Json.Serialization.JsonPropertyName("SqlStatementId")]
    [System.Text.Json.Serialization.JsonPropertyOrder(700)]
    [JsonDocumentation(
        "Identity of the UniversalSQL statement this step belongs to, so a logged session I/O can be traced back to the tree it was made from.",
        Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
        AvailableSince = "27.0"
    )]
    public Guid? SqlStatementId { get; set; } = null;

    /// <summary>
    /// The identification of the correlation from the inbound request in which the request was done.
    /// </summary>
    [JsonProperty("InboundCorrelationIds", Order = 90)]
    [System.Text.Json.Serialization.JsonPropertyName("InboundCorrelationIds")]
    [System.Text.Json.Serialization.JsonPropertyOrder(90)]
    [JsonDocumentation(
        "Correlation identifiers of the inbound request this step was created for, for tracing across services.",
        AvailableSince = "26.0"
    )]
    public string InboundCorrelationIds { get; set; } = null;

    /// <summary>
    /// Duration in ticks.
    /// </summary>
    [JsonProperty("DurationTicks", Order = 280)]
    [System.Text.Json.Serialization.JsonPropertyName("DurationTicks")]
    [System.Text.Json.Serialization.JsonPropertyOrder(280)]
    [JsonDocumentation(
        "Duration of this step's execution in ticks (100-nanosecond units).",
        Example = "35000000",
        AvailableSince = "25.0"
    )]
    public Int64? DurationTicks
    {
        get
        {
            // A step that stands for folded siblings reports their summed ticks, not the span from
            // earliest start to latest end.
            if (_countFoldedSiblings > 0) {

                return _foldedStepDurationsTicks;
            }

            return EndedUtc is not null
                           ? StartedUtc is not null
                                  ? (EndedUtc.Value - StartedUtc.Value).Ticks
                                  : null
                           : null;
        }
    }

    /// <summary>
    /// Duration in milliseconds.
    /// </summary>
    [JsonProperty("DurationMs", Order = 210)]
    [System.Text.Json.Serialization.JsonPropertyName("DurationMs")]
    [System.Text.Json.Serialization.JsonPropertyOrder(210)]
    [JsonDocumentation(
        "Duration of this step's execution in milliseconds, wall clock.",
        Example = "3.5",
        AvailableSince = "25.0"
    )]
    public double? DurationMs
    {
        get
        {
            if (_countFoldedSiblings > 0) {

                return System.TimeSpan.FromTicks(_foldedStepDurationsTicks).TotalMilliseconds;
            }

            return EndedUtc is not null
                           ? StartedUtc is not null
                                  ? (EndedUtc.Value - StartedUtc.Value).TotalMilliseconds
                                  : null
                           : null;
        }
    }

    /// <summary>
    /// Wall-clock time which was not spent waiting on I/O or sleeping by this step and by any step below it, which avoids overlapping calls side by side weighing each tick of a period in which they all run just once; the calls themselves and the tasks behind them give the same picture of their combined behaviour.
    /// </summary>
    [JsonProperty("DurationCpuMs", Order = 290)]
    [System.Text.Json.Serialization.JsonPropertyName("DurationCpuMs")]
    [System.Text.Json.Serialization.JsonPropertyOrder(290)]
    [JsonDocumentation(
        "Wall-clock time in milliseconds of this step in which neither it nor any step below it waited on I/O or slept, an estimate of CPU time which is never below zero.",
        Example = "2.1",
        AvailableSince = "25.0"
    )]
    public double? DurationCpuMs { get; set; }

    /// <summary>
    /// Wall-clock time spent waiting on I/O by this step and by any step below it, which avoids overlapping calls side by side weighing each tick of a period in which they all run just once; the recorded activities themselves and the tasks behind them give the same picture of their combined behaviour.
    /// </summary>
    [JsonProperty("DurationIoMs", Order = 300)]
    [System.Text.Json.Serialization.JsonPropertyName("DurationIoMs")]
    [System.Text.Json.Serialization.JsonPropertyOrder(300)]
    [JsonDocumentation(
        "Wall-clock time in milliseconds in which a call of this step or of a step below it waited on the data source, counting calls which overlap in time once.",
        Example = "1.0",
        AvailableSince = "25.0"
    )]
    public double? DurationIoMs { get; set; }

    /// <summary>
    /// Wall-clock time during which this step or any step below it slept along the way, for example to space out API calls against their rate limits, while none of their calls waited on the data source, which avoids overlapping sleeps side by side weighing each tick of a period in which they all run just once; the recorded activities themselves and the tasks behind them give the same picture of their combined behaviour.
    /// </summary>
    [JsonProperty("DurationSleepMs", Order = 310)]
    [System.Text.Json.Serialization.JsonPropertyName("DurationSleepMs")]
    [System.Text.Json.Serialization.JsonPropertyOrder(310)]
    [JsonDocumentation(
        "Wall-clock time in milliseconds in which this step or a step below it slept, for example on rate limiting, while none of their calls waited on the data source.",
        Example = "0.4",
        AvailableSince = "25.0"
    )]
    public double? DurationSleepMs { get; set; }

    /// <summary>
    /// Wall-clock duration of this step.
    /// </summary>
    [JsonProperty("StepDurationClockMs", Order = 320)]
    [System.Text.Json.Serialization.JsonPropertyName("StepDurationClockMs")]
    [System.Text.Json.Serialization.JsonPropertyOrder(320)]
    [JsonDocumentation(
        "Duration of this step's own wall-clock time in milliseconds, excluding children.",
        Example = "1.0",
        AvailableSince = "25.0"
    )]
    public double? StepDurationClockMs { get; set; }

    /// <summary>
    /// Wall-clock time which was not spent waiting on I/O or sleeping by this step, which avoids overlapping calls side by side weighing each tick of a period in which they all run just once; the calls themselves and the tasks behind them give the same picture of their combined behaviour.
    /// </summary>
    [JsonProperty("StepDurationCpuMs", Order = 330)]
    [System.Text.Json.Serialization.JsonPropertyName("StepDurationCpuMs")]
    [System.Text.Json.Serialization.JsonPropertyOrder(330)]
    [JsonDocumentation(
        "Wall-clock time in milliseconds of this step in which it neither waited on I/O, slept nor ran a step below it, an estimate of its own CPU time which is never below zero.",
        Example = "0.6",
        AvailableSince = "25.0"
    )]
    public double? StepDurationCpuMs { get; set; }

    /// <summary>
    /// Wall-clock time spent waiting on I/O by this step, which avoids overlapping calls side by side weighing each tick of a period in which they all run just once; the recorded activities themselves and the tasks behind them give the same picture of their combined behaviour.
    /// </summary>
    [JsonProperty("StepDurationIoMs", Order = 340)]
    [System.Text.Json.Serialization.JsonPropertyName("StepDurationIoMs")]
    [System.Text.Json.Serialization.JsonPropertyOrder(340)]
    [JsonDocumentation(
        "Wall-clock time in milliseconds in which a call of this step itself waited on the data source, counting calls which overlap in time once.",
        Example = "0.3",
        AvailableSince = "25.0"
    )]
    public double? StepDurationIoMs { get; set; }

    /// <summary>
    /// Wall-clock time during which this step slept along the way, for example to space out API calls against their rate limits, while none of its calls waited on the data source, leaving out what its parallel readers slept during, which avoids overlapping sleeps side by side weighing each tick of a period in which they all run just once; the recorded activities themselves and the tasks behind them give the same picture of their combined behaviour.
    /// </summary>
    [JsonProperty("StepDurationSleepMs", Order = 350)]
    [System.Text.Json.Serialization.JsonPropertyName("StepDurationSleepMs")]
    [System.Text.Json.Serialization.JsonPropertyOrder(350)]
    [JsonDocumentation(
        "Wall-clock time in milliseconds in which this step itself slept while none of its calls waited on the data source, leaving out the waits for its own parallel readers.",
        Example = "0.1",
        AvailableSince = "25.0"
    )]
    public double? StepDurationSleepMs { get; set; }

    /// <summary>
    /// Bytes allocated on the managed heap while this step's own code ran, including work done on joined sibling worker threads; null where the platform offers no measurement.
    /// </summary>
    [JsonProperty("HeapBytesAllocated", Order = 360)]
    [System.Text.Json.Serialization.JsonPropertyName("HeapBytesAllocated")]
    [System.Text.Json.Serialization.JsonPropertyOrder(360)]
    [JsonDocumentation(
        "Number of bytes allocated on the managed heap while this step ran, measured per thread including joined worker threads.",
        Example = "1048576",
        AvailableSince = "27.0"
    )]
    public long? HeapBytesAllocated { get; set; }

    /// <summary>
    /// CPU time the operating system charged to this step's own thread while its code ran, in nanoseconds, including work done on joined sibling worker threads; null where the platform offers no cheap way to read it.
    /// </summary>
    [JsonProperty("ThreadCpuTimeNs", Order = 370)]
    [System.Text.Json.Serialization.JsonPropertyName("ThreadCpuTimeNs")]
    [System.Text.Json.Serialization.JsonPropertyOrder(370)]
    [JsonDocumentation(
        "CPU time in nanoseconds the operating system charged to this step's thread while it ran, null where the platform offers no cheap way to read it.",
        Example = "2100000",
        AvailableSince = "27.0"
    )]
    public long? ThreadCpuTimeNs { get; set; }

    /// <summary>
    /// Collections of generation 0 in the process while this step ran; counted for the whole process.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("GcCollectionsGeneration0")]
    [System.Text.Json.Serialization.JsonPropertyOrder(380)]
    [JsonDocumentation(
        "Number of garbage collections of generation 0 in the process while this step ran, not counting those of generation 1 and 2. Counted for the whole process, so it includes collections caused by other statements running at the same time, and a step and its parent count the same collections.",
        Example = "41",
        AvailableSince = "27.1"
    )]
    public int? GcCollectionsGeneration0
    {
        get => _gcCollectionsGeneration0;

        set => _gcCollectionsGeneration0 = value;
    }

    /// <summary>
    /// Collections of generation 1 in the process while this step ran; counted for the whole process.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("GcCollectionsGeneration1")]
    [System.Text.Json.Serialization.JsonPropertyOrder(390)]
    [JsonDocumentation(
        "Number of garbage collections of generation 1 in the process while this step ran, not counting those of generation 2. Counted for the whole process, so it includes collections caused by other statements running at the same time, and a step and its parent count the same collections.",
        Example = "3",
        AvailableSince = "27.1"
    )]
    public int? GcCollectionsGeneration1
    {
        get => _gcCollectionsGeneration1;

        set => _gcCollectionsGeneration1 = value;
    }

    /// <summary>
    /// Collections of generation 2 in the process while this step ran; counted for the whole process.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("GcCollectionsGeneration2")]
    [System.Text.Json.Serialization.JsonPropertyOrder(400)]
    [JsonDocumentation(
        "Number of full garbage collections, of generation 2, in the process while this step ran. Counted for the whole process, so it includes collections caused by other statements running at the same time, and a step and its parent count the same collections.",
        Example = "0",
        AvailableSince = "27.1"
    )]
    public int? GcCollectionsGeneration2
    {
        get => _gcCollectionsGeneration2;

        set => _gcCollectionsGeneration2 = value;
    }

    /// <summary>
    /// Milliseconds in which the collector paused the whole process while this step's own code ran, counted for the process, so null on .NET Framework; a step and its parent count the same pauses, and time lost from a step holds a conclusion about the step only with an empty garbage collection pause next to it.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("GcPauseMs")]
    [System.Text.Json.Serialization.JsonPropertyOrder(410)]
    [JsonDocumentation(
        "Milliseconds in which the garbage collector paused the whole process while this step ran, so time lost by every statement running at that moment rather than by this step alone; a step and its parent count the same pauses. Null on .NET Framework, which does not measure it.",
        Example = "12.4",
        AvailableSince = "27.1"
    )]
    public double? GcPauseMs
    {
        get => _gcPauseMs;

        set => _gcPauseMs = value;
    }

    /// <summary>
    /// Sleeps recorded for this step.
    /// </summary>
    [JsonProperty("Sleeps", Order = 680)]
    [System.Text.Json.Serialization.JsonPropertyName("Sleeps")]
    [System.Text.Json.Serialization.JsonPropertyOrder(680)]
    [JsonDocumentation(
        "Sleeps recorded for this step, for example rate-limiting waits.",
        AvailableSince = "25.0"
    )]
    public SqlExecutionSleeps Sleeps
    {
        get => _sleeps;
        set => _sleeps = value;
    }

    /// <summary>
    /// Gauges of this step, created on first use.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "27.0"
    )]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public SqlExecutionGauges Gauges
    {
        get
        {
            SqlExecutionGauges gauges = Volatile.Read(ref _gauges);

            if (gauges == null)
            {
                SqlExecutionGauges created = new SqlExecutionGauges();
                // Same lazy creation as the wait details: creation is safe across threads and the
                // first object wins. GaugesOrNull reads it without creating it, so a step with
                // nothing registered serialises none.
                gauges = Interlocked.CompareExchange(ref _gauges, created, null) ?? created;
            }

            return gauges;
        }
    }

    /// <summary>
    /// Gauges of this step, null when none were ever registered.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    [JsonProperty("Gauges", Order = 690)]
    [System.Text.Json.Serialization.JsonPropertyName("Gauges")]
    [System.Text.Json.Serialization.JsonPropertyOrder(690)]
    [JsonDocumentation(
        "What this step is working through at this moment, absent when nothing has ever been registered on it.",
        AvailableSince = "27.0"
    )]
    public SqlExecutionGauges GaugesOrNull => Volatile.Read(ref _gauges);

    /// <summary>
    /// File reads of this step, created on first use.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "27.1"
    )]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public SqlExecutionFileReads FileReads
    {
        get
        {
            SqlExecutionFileReads fileReads = Volatile.Read(ref _fileReads);

            if (fileReads == null)
            {
                SqlExecutionFileReads created = new SqlExecutionFileReads();
                fileReads = Interlocked.CompareExchange(ref _fileReads, created, null) ?? created;
            }

            return fileReads;
        }
    }

    /// <summary>
    /// File reads of this step, null when the step reads no files.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    [JsonProperty("FileReads", Order = 710)]
    [System.Text.Json.Serialization.JsonPropertyName("FileReads")]
    [System.Text.Json.Serialization.JsonPropertyOrder(710)]
    [JsonDocumentation(
        "What a read over files did with its files, absent when the step reads no files.",
        AvailableSince = "27.1"
    )]
    public SqlExecutionFileReads FileReadsOrNull => Volatile.Read(ref _fileReads);

    /// <summary>
    /// Counters of this step, created on first use.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "27.1"
    )]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public SqlExecutionCounters Counters
    {
        get
        {
            SqlExecutionCounters counters = Volatile.Read(ref _counters);

            if (counters == null)
            {
                SqlExecutionCounters created = new SqlExecutionCounters();
                counters = Interlocked.CompareExchange(ref _counters, created, null) ?? created;
            }

            return counters;
        }
    }

    /// <summary>
    /// Counters of this step, null when the step counted nothing.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    [JsonProperty("Counters", Order = 720)]
    [System.Text.Json.Serialization.JsonPropertyName("Counters")]
    [System.Text.Json.Serialization.JsonPropertyOrder(720)]
    [JsonDocumentation(
        "What this step did, counted: pairs a join evaluated, plans built, expressions found in the expression cache, rows sorted; absent when the step counted nothing.",
        AvailableSince = "27.1"
    )]
    public SqlExecutionCounters CountersOrNull => Volatile.Read(ref _counters);

    /// <summary>
    /// How the step went about its work where it had a choice.
    /// </summary>
    [JsonProperty("Algorithm", Order = 730)]
    [System.Text.Json.Serialization.JsonPropertyName("Algorithm")]
    [System.Text.Json.Serialization.JsonPropertyOrder(730)]
    [JsonDocumentation(
        "How the step went about its work where it had a choice, such as what a join chose and why it did not take an index; absent where it had no choice.",
        Example = "index join on columns",
        AvailableSince = "27.1"
    )]
    public string Algorithm { get; set; }

    /// <summary>
    /// Number of rows the step was expected to answer.
    /// </summary>
    [JsonProperty("EstimatedRows", Order = 740)]
    [System.Text.Json.Serialization.JsonPropertyName("EstimatedRows")]
    [System.Text.Json.Serialization.JsonPropertyOrder(740)]
    [JsonDocumentation(
        "Number of rows the step was expected to answer where the data container declares one: for a read of a table the rows of the whole table, before any filter.",
        AvailableSince = "27.1"
    )]
    public Int64? EstimatedRows { get; set; }

    /// <summary>
    /// Milliseconds of wall clock spent in this step's own code, exclusive of the steps below it.
    /// </summary>
    [JsonProperty("ExclusiveDurationMs", Order = 750)]
    [System.Text.Json.Serialization.JsonPropertyName("ExclusiveDurationMs")]
    [System.Text.Json.Serialization.JsonPropertyOrder(750)]
    [JsonDocumentation(
        "Milliseconds of wall clock spent in this step's own code between the requests of its consumer, exclusive of the steps below it; only after a statement measured for explain analyze or the step statistics of Draritix Data Hub.",
        Example = "1.25",
        AvailableSince = "27.1"
    )]
    public double? ExclusiveDurationMs
    {
        get => Volatile.Read(ref _rowsOutAwaitedDetails)?.ExclusiveDurationMs;
        set
        {
            // Setting null on a step with no details does not create the details object, so a step
            // that was never measured stays without one.
            if (value.HasValue || Volatile.Read(ref _rowsOutAwaitedDetails) != null)
            {
                GetOrCreateRowsOutAwaitedDetails().ExclusiveDurationMs = value;
            }
        }
    }

    /// <summary>
    /// Milliseconds of processor time spent in this step's own code, exclusive of the steps below it.
    /// </summary>
    [JsonProperty("ExclusiveCpuMs", Order = 760)]
    [System.Text.Json.Serialization.JsonPropertyName("ExclusiveCpuMs")]
    [System.Text.Json.Serialization.JsonPropertyOrder(760)]
    [JsonDocumentation(
        "Milliseconds of processor time spent in this step's own code, exclusive of the steps below it; only after a statement measured for explain analyze or the step statistics of Draritix Data Hub.",
        Example = "1.1",
        AvailableSince = "27.1"
    )]
    public double? ExclusiveCpuMs
    {
        get => Volatile.Read(ref _rowsOutAwaitedDetails)?.ExclusiveCpuMs;
        set
        {
            if (value.HasValue || Volatile.Read(ref _rowsOutAwaitedDetails) != null)
            {
                GetOrCreateRowsOutAwaitedDetails().ExclusiveCpuMs = value;
            }
        }
    }

    /// <summary>
    /// Bytes allocated on the heap by this step's own code, exclusive of the steps below it.
    /// </summary>
    [JsonProperty("ExclusiveHeapBytes", Order = 770)]
    [System.Text.Json.Serialization.JsonPropertyName("ExclusiveHeapBytes")]
    [System.Text.Json.Serialization.JsonPropertyOrder(770)]
    [JsonDocumentation(
        "Bytes allocated on the heap by this step's own code, exclusive of the steps below it; only after a statement measured for explain analyze or the step statistics of Draritix Data Hub.",
        Example = "524288",
        AvailableSince = "27.1"
    )]
    public long? ExclusiveHeapBytes
    {
        get => Volatile.Read(ref _rowsOutAwaitedDetails)?.ExclusiveHeapBytes;
        set
        {
            if (value.HasValue || Volatile.Read(ref _rowsOutAwaitedDetails) != null)
            {
                GetOrCreateRowsOutAwaitedDetails().ExclusiveHeapBytes = value;
            }
        }
    }

    /// <summary>
    /// Number of ended identical steps this step stands for; 0 for a step which stands for itself.
    /// </summary>
    [JsonProperty("FoldedCount", Order = 780)]
    [System.Text.Json.Serialization.JsonPropertyName("FoldedCount")]
    [System.Text.Json.Serialization.JsonPropertyOrder(780)]
    [JsonDocumentation(
        "Number of ended identical steps this step stands for, with their figures summed and their steps below folded the same way; 0 for a step which stands for itself. A run of steps with the same description and parameters under one step, such as the executions of a statement in a PSQL loop, keeps its first ten, its last ten and up to ten failed ones in full and folds the others. The duration is then the sum of the durations of the folded steps.",
        Example = "1980",
        AvailableSince = "27.1"
    )]
    public int FoldedCount => Volatile.Read(ref _countFoldedSiblings);

    /// <summary>
    /// Whether runs of identical sibling steps are folded.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "27.1"
    )]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public static bool FoldIdenticalSiblings
    {
        get => _foldIdenticalSiblings;
        set => _foldIdenticalSiblings = value;
    }

    /// <summary>
    /// Derives the exclusive duration, processor time and heap bytes of this step and the measured steps below it.
    /// </summary>
    public void ComputeExclusiveMeasurements(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Walks the whole subtree. The top step uses its full duration, processor time and heap; a
        // step below uses only the time its consumer waited on it. In both cases the measured
        // waits of the nearest measured descendants are subtracted.
        Stack<SqlExecutionStep> pending = new Stack<SqlExecutionStep>();
        pending.Push(this);

        while (pending.Count > 0)
        {
            SqlExecutionStep step = pending.Pop();
            bool isTop = ReferenceEquals(step, this);
            IReadOnlyList<SqlExecutionStep> children = step.Children.GetList();

            // Steps below the top whose waits were never measured get no exclusive figures, but
            // their children are still visited.
            if (isTop || step.IsRowsOutAwaitedMeasured)
            {
                double? durationMs;
                double? cpuMs;
                long? heapBytes;

                if (isTop)
                {
                    durationMs = step.DurationMs;
                    cpuMs = step.ThreadCpuTimeNs.HasValue ? step.ThreadCpuTimeNs.Value / 1e6 : null;
                    heapBytes = step.HeapBytesAllocated;
                }
                else
                {
                    // Processor time and heap are trusted only if every wait was registered with
                    // both figures and none switched threads; otherwise they stay null while the
                    // wall-clock figure remains.
                    bool isFullyMeasured = step.IsRowsOutAwaitedFullyMeasured && step.RowsOutAwaitedThreadSwitches == 0L;
                    durationMs = step.RowsOutAwaitedMs;
                    cpuMs = isFullyMeasured ? step.RowsOutAwaitedThreadCpuTimeNs / 1e6 : null;
                    heapBytes = isFullyMeasured ? step.RowsOutAwaitedHeapBytes : null;
                }

                (double childrenDurationMs, double childrenCpuMs, long childrenHeapBytes) = SumMeasuredRowsOutAwaited(children);

                // Clamped at zero because a child's waits can overlap or exceed the parent's
                // measured time. For example, 12 ms minus 15 ms from children gives 0, not -3.
                step.ExclusiveDurationMs = durationMs.HasValue ? Math.Max(0d, durationMs.Value - childrenDurationMs) : null;
                step.ExclusiveCpuMs = cpuMs.HasValue ? Math.Max(0d, cpuMs.Value - childrenCpuMs) : null;
                step.ExclusiveHeapBytes = heapBytes.HasValue ? Math.Max(0L, heapBytes.Value - childrenHeapBytes) : null;
            }

            foreach (SqlExecutionStep child in children)
            {
                pending.Push(child);
            }
        }
    }

    /// <summary>
    /// Sums the measured waits of the nearest measured steps at or below the given steps.
    /// </summary>
    private static (double durationMs, double cpuMs, long heapBytes) SumMeasuredRowsOutAwaited(IReadOnlyList<SqlExecutionStep> steps)
    {
        double durationMs = 0d;
        double cpuMs = 0d;
        long heapBytes = 0L;

        Stack<SqlExecutionStep> pending = new Stack<SqlExecutionStep>(steps);

        while (pending.Count > 0)
        {
            SqlExecutionStep step = pending.Pop();

            // Summing stops at the first measured step on each path, because its waits already
            // include those of everything below it; counting further down would count them twice.
            if (step.IsRowsOutAwaitedMeasured)
            {
                durationMs += step.RowsOutAwaitedMs;
                cpuMs += step.RowsOutAwaitedThreadCpuTimeNs / 1e6;
                heapBytes += step.RowsOutAwaitedHeapBytes;
            }
            else
            {
                foreach (SqlExecutionStep child in step.Children.GetList())
                {
                    pending.Push(child);
                }
            }
        }

        return (durationMs, cpuMs, heapBytes);
    }

    /// <summary>
    /// Sums the counters of this step and all steps below it.
    /// </summary>
    public SqlExecutionCounters GetCountersOfTree(GlobalState owner, ExecutionOptions executionOptions)
    {
        SqlExecutionCounters result = new SqlExecutionCounters();
        Stack<SqlExecutionStep> pending = new Stack<SqlExecutionStep>();
        pending.Push(this);

        while (pending.Count > 0)
        {
            SqlExecutionStep step = pending.Pop();
            result.AddAll(step.CountersOrNull);

            foreach (SqlExecutionStep child in step.Children.GetList())
            {
                pending.Push(child);
            }
        }

        return result;
    }

    /// <summary>
    /// Row tap attached to this step.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "27.0"
    )]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public DrabeDexExecutionRowTap RowTap { get; set; }

    /// <summary>
    /// Row tap of this step or of the nearest step above it which has one.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "27.0"
    )]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public DrabeDexExecutionRowTap EffectiveRowTap
    {
        get
        {
            // The nearest row tap wins; a tap on a child overrides one above it.
            for (SqlExecutionStep step = this; step != null; step = step.Parent)
            {
                DrabeDexExecutionRowTap rowTap = step.RowTap;

                if (rowTap != null)
                {
                    return rowTap;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Ends the children which have not ended yet.
    /// </summary>
    private void EndOpenChildren(GlobalState owner, ExecutionOptions executionOptions)
    {
        List<SqlExecutionStep> openChildren = null;

        // Open children are collected under the lock but ended outside it, because ending a child
        // calls back into this step's FoldChild, which takes the lock again.
        lock (Children)
        {
            foreach (SqlExecutionStep child in Children)
            {
                if (!child.EndedUtc.HasValue)
                {
                    if (openChildren == null)
                    {
                        openChildren = new List<SqlExecutionStep>();
                    }

                    openChildren.Add(child);
                }
            }
        }

        if (openChildren == null)
        {
            return;
        }

        foreach (SqlExecutionStep child in openChildren)
        {
            child.End(owner, executionOptions, null, null, null, null, null, null);
        }
    }

    /// <summary>
    /// Ends the step, registers its figures and derives the totals and durations.
    /// </summary>
    public void End(GlobalState owner, ExecutionOptions executionOptions, Int64? rowsIn, Int64? rowsOut, Int32? columnsIn, Int32? columnsOut, Int64? bytesIn, Int64? bytesOut)
    {
        // Open children are ended first, so their totals and intervals exist before this step sums
        // them; otherwise a child still running would add nothing to the totals.
        EndOpenChildren(owner, executionOptions);

        if (rowsIn.HasValue)
        {
            RowsIn = rowsIn;
        }

        if (rowsOut.HasValue)
        {
            RowsOut = rowsOut;
        }

        if (bytesIn.HasValue)
        {
            BytesIn = bytesIn;
        }

        if (bytesOut.HasValue)
        {
            BytesOut = bytesOut;
        }

        if (columnsIn.HasValue)
        {
            ColumnsIn = columnsIn;
        }

        if (columnsOut.HasValue)
        {
            ColumnsOut = columnsOut;
        }

        // EndedUtc has to be set before DurationMs is read, and before the parent's FoldChild
        // runs, because the fold logic treats a sibling without an end as still running.
        EndedUtc = DateTime.UtcNow;

        // Heap and processor time are taken right after the end time so the aggregation below is
        // not charged to the step; they are measured only when End runs on the thread that started
        // the measurement.
        EndThreadMeasurements(owner, executionOptions);

        long childrenApiCallsActual = 0L;
        long childrenApiCallsFromMemoryCache = 0L;
        long childrenApiCallsFromDiskCache = 0L;
        long childrenApiRowsActual = 0L;
        long childrenApiRowsFromMemoryCache = 0L;
        long childrenApiRowsFromDiskCache = 0L;
        long childrenStringAlreadySharedCount = 0L;
        long childrenStringAlreadySharedLength = 0L;
        long childrenStringReuseCount = 0L;
        long childrenStringReuseLength = 0L;
        long childrenStringAddCount = 0L;
        long childrenStringAddLength = 0L;
        long childrenBytesAlreadySharedCount = 0L;
        long childrenBytesAlreadySharedLength = 0L;
        long childrenBytesReuseCount = 0L;
        long childrenBytesReuseLength = 0L;
        long childrenBytesAddCount = 0L;
        long childrenBytesAddLength = 0L;

        // Totals are read under the lock so that a fold replacing or removing children cannot
        // change the list while it is summed.
        lock (Children)
        {
            foreach (SqlExecutionStep child in Children)
            {
                childrenApiCallsActual += child.TotalApiCallsActual;
                childrenApiCallsFromMemoryCache += child.TotalApiCallsFromMemoryCache;
                childrenApiCallsFromDiskCache += child.TotalApiCallsFromDiskCache;
                childrenApiRowsActual += child.TotalApiRowsActual;
                childrenApiRowsFromMemoryCache += child.TotalApiRowsFromMemoryCache;
                childrenApiRowsFromDiskCache += child.TotalApiRowsFromDiskCache;
                childrenStringAlreadySharedCount += child.TotalSharedObjectsStringAlreadySharedCount;
                childrenStringAlreadySharedLength += child.TotalSharedObjectsStringAlreadySharedLength;
                childrenStringReuseCount += child.TotalSharedObjectsStringReuseCount;
                childrenStringReuseLength += child.TotalSharedObjectsStringReuseLength;
                childrenStringAddCount += child.TotalSharedObjectsStringAddCount;
                childrenStringAddLength += child.TotalSharedObjectsStringAddLength;
                childrenBytesAlreadySharedCount += child.TotalSharedObjectsBytesAlreadySharedCount;
                childrenBytesAlreadySharedLength += child.TotalSharedObjectsBytesAlreadySharedLength;
                childrenBytesReuseCount += child.TotalSharedObjectsBytesReuseCount;
                childrenBytesReuseLength += child.TotalSharedObjectsBytesReuseLength;
                childrenBytesAddCount += child.TotalSharedObjectsBytesAddCount;
                childrenBytesAddLength += child.TotalSharedObjectsBytesAddLength;
            }
        }

        double? durationMs = DurationMs;

        WallClockIntervals intervals = new WallClockIntervals();

        RegisterIntervals(owner, executionOptions, intervals, WallClockIntervalKinds.None);

        IReadOnlyList<SqlExecutionStep> children = Children.GetList();

        for (int childIndex = 0; childIndex < children.Count; childIndex++)
        {
            SqlExecutionStep child = children[childIndex];

            if (child.StartedUtc.HasValue)
            {
                // A child that is still open is treated as ending when this step ends.
                // EndOpenChildren has already ended the children present at that point, so this
                // only covers a child added since.
                DateTime childEndedUtc = child.EndedUtc ?? EndedUtc.Value;

                // A folded child's start and end span its first to its last folded sibling, gaps
                // included, so its weight is the summed durations of those siblings instead of the
                // end minus the start.
                double childDurationMs = child.FoldedCount <= 0
                                         ? (childEndedUtc - child.StartedUtc.Value).TotalMilliseconds
                                         : child.DurationMs.GetValueOrDefault();

                // The interval carries its own weight in milliseconds besides its start and end;
                // for a folded child that weight is the sum of the folded durations, not the span.
                intervals.Add(child.StartedUtc.Value, childEndedUtc, childDurationMs, WallClockIntervalKinds.ChildStep);
            }

            // The child's own I/O and sleeps, and those of everything below it, are registered as
            // Descendant so that the step-level unions can leave them out.
            child.RegisterIntervalsOfTree(owner, executionOptions, intervals);
        }

        // The second argument names the kind to leave out: Descendant excludes I/O registered by
        // steps below, giving this step's own I/O, while None keeps the whole tree. For example,
        // own I/O from 0 to 40 ms and a child's I/O from 30 to 70 ms give 40 ms for the step and
        // 70 ms for the tree.
        double stepIoMs = intervals.GetUnionMs(WallClockIntervalKinds.Io, WallClockIntervalKinds.Descendant);
        double treeIoMs = intervals.GetUnionMs(WallClockIntervalKinds.Io, WallClockIntervalKinds.None);
        double treeIoAndSleepMs = intervals.GetUnionMs(WallClockIntervalKinds.Io | WallClockIntervalKinds.Sleep, WallClockIntervalKinds.None);

        StepDurationClockMs = durationMs;
        StepDurationIoMs = stepIoMs;
        // Own sleep is the union of own I/O and own sleep minus own I/O, so a sleep that overlaps
        // an I/O call counts only once, as I/O; Math.Max keeps rounding in the union from giving a
        // negative figure.
        StepDurationSleepMs = Math.Max(0d, intervals.GetUnionMs(WallClockIntervalKinds.Io | WallClockIntervalKinds.Sleep, WallClockIntervalKinds.Descendant) - stepIoMs);

        // Everything that keeps the step from running its own code: its own I/O and sleeps plus
        // the wall-clock spans of its children, united so that children running side by side count
        // once. Descendant entries are left out because a child's span already covers them.
        double stepBusyMs = intervals.GetUnionMs(WallClockIntervalKinds.Io | WallClockIntervalKinds.Sleep | WallClockIntervalKinds.ChildStep, WallClockIntervalKinds.Descendant);

        StepDurationCpuMs = ClampAtZero(durationMs - stepBusyMs);
        DurationIoMs = treeIoMs;
        DurationSleepMs = Math.Max(0d, treeIoAndSleepMs - treeIoMs);
        // CPU estimate is wall clock minus the united I/O and sleep of the whole tree; a null
        // duration stays null, and a union longer than the duration is clamped to zero.
        DurationCpuMs = ClampAtZero(durationMs - treeIoAndSleepMs);

        _totalApiCallsActual = childrenApiCallsActual + ApiCallsActual;
        _totalApiCallsFromMemoryCache = childrenApiCallsFromMemoryCache + ApiCallsFromMemoryCache;
        _totalApiCallsFromDiskCache = childrenApiCallsFromDiskCache + ApiCallsFromDiskCache;
        _totalApiRowsActual = childrenApiRowsActual + ApiRowsActual;
        _totalApiRowsFromMemoryCache = childrenApiRowsFromMemoryCache + ApiRowsFromMemoryCache;
        _totalApiRowsFromDiskCache = childrenApiRowsFromDiskCache + ApiRowsFromDiskCache;

        _totalCountSharedObjectsStringAlreadyShared = childrenStringAlreadySharedCount + SharedObjectsStringAlreadySharedCount;
        _totalLengthSharedObjectsStringAlreadyShared = childrenStringAlreadySharedLength + SharedObjectsStringAlreadySharedLength;
        _totalCountSharedObjectsStringReuse = childrenStringReuseCount + SharedObjectsStringReuseCount;
        _totalLengthSharedObjectsStringReuse = childrenStringReuseLength + SharedObjectsStringReuseLength;
        _totalCountSharedObjectsStringAdd = childrenStringAddCount + SharedObjectsStringAddCount;
        _totalLengthSharedObjectsStringAdd = childrenStringAddLength + SharedObjectsStringAddLength;
        _totalCountSharedObjectsBytesAlreadyShared = childrenBytesAlreadySharedCount + SharedObjectsBytesAlreadySharedCount;
        _totalLengthSharedObjectsBytesAlreadyShared = childrenBytesAlreadySharedLength + SharedObjectsBytesAlreadySharedLength;
        _totalCountSharedObjectsBytesReuse = childrenBytesReuseCount + SharedObjectsBytesReuseCount;
        _totalLengthSharedObjectsBytesReuse = childrenBytesReuseLength + SharedObjectsBytesReuseLength;
        _totalCountSharedObjectsBytesAdd = childrenBytesAddCount + SharedObjectsBytesAddCount;
        _totalLengthSharedObjectsBytesAdd = childrenBytesAddLength + SharedObjectsBytesAddLength;

        // Rows and bytes move up the whole chain at once through AddToTotals, while the API and
        // shared-object totals move up only as each parent ends and sums its children. A parent
        // that ends before a child has therefore missed that child's API totals.
        if (Parent != null)
        {
            Parent.AddToTotals(owner, executionOptions, rowsIn, rowsOut, bytesIn, bytesOut);
            // Folding runs last, after this step has finished its own figures, because the parent
            // may replace or remove this step and copy its figures into an anchor.
            Parent.FoldChild(owner, executionOptions, this);
        }
    }

    /// <summary>
    /// Folds an ended child into a run of identical siblings when there are many.
    /// </summary>
    private void FoldChild(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep child)
    {
        // Steps that already stand for folded siblings are never folded again as siblings; they
        // take in steps only through AddFolded.
        if (!FoldIdenticalSiblings || child._countFoldedSiblings > 0)
        {
            return;
        }

        lock (Children)
        {
            // Checked under the lock: once a sibling has been handed to FoldSibling it is never
            // counted again, even if End runs on it a second time.
            if (child._isFoldRegistered)
            {
                return;
            }

            if (_foldedSiblingsByKey == null)
            {
                // Folding starts only once there are more than 21 children, ten kept at each end
                // plus one to fold; smaller families are left as they are.
                if (Children.Count <= 2 * FoldedSiblingsPartsCount + 1)
                {
                    return;
                }

                // On the first real fold, every present sibling is grouped by description and
                // parameters. The first ten of each group are kept and later ended ones are
                // folded; open ones wait for their own End.
                IReadOnlyList<SqlExecutionStep> siblings = Children.GetList();

                _foldedSiblingsByKey = new Dictionary<(string, string), FoldedSiblings>();

                for (int siblingIndex = 0; siblingIndex < siblings.Count; siblingIndex++)
                {
                    SqlExecutionStep sibling = siblings[siblingIndex];

                    if (sibling._countFoldedSiblings <= 0)
                    {
                        FoldedSiblings foldedSiblings = GetFoldedSiblings(sibling);

                        if (foldedSiblings.Kept.Count < FoldedSiblingsPartsCount)
                        {
                            foldedSiblings.Kept.Add(sibling);
                        }
                        else if (sibling.EndedUtc.HasValue)
                        {
                            FoldSibling(owner, executionOptions, foldedSiblings, sibling);
                        }
                    }
                }

                // The child that triggered setup was handled in the loop above if it was present,
                // so it is not processed a second time.
                return;
            }

            FoldedSiblings childFoldedSiblings = GetFoldedSiblings(child);

            // A sibling already among the first ten kept stays whole; an End repeated on it must
            // not push it into the fold.
            if (childFoldedSiblings.Kept.Contains(child))
            {
                return;
            }

            if (childFoldedSiblings.Kept.Count < FoldedSiblingsPartsCount)
            {
                childFoldedSiblings.Kept.Add(child);
                return;
            }

            FoldSibling(owner, executionOptions, childFoldedSiblings, child);
        }
    }

    private FoldedSiblings GetFoldedSiblings(SqlExecutionStep step)
    {
        (string, string) key = (step.Description, step.Parameters);

        if (!_foldedSiblingsByKey.TryGetValue(key, out FoldedSiblings foldedSiblings))
        {
            foldedSiblings = new FoldedSiblings();
            _foldedSiblingsByKey.Add(key, foldedSiblings);
        }

        return foldedSiblings;
    }

    private void FoldSibling(GlobalState owner, ExecutionOptions executionOptions, FoldedSiblings foldedSiblings, SqlExecutionStep sibling)
    {
        sibling._isFoldRegistered = true;

        // Up to ten failed siblings per group are kept in full and never enter Recent. The
        // eleventh failure and later ones fold like any other sibling.
        if (foldedSiblings.FailedKept < FoldedSiblingsPartsCount && HasFailure(sibling))
        {
            foldedSiblings.FailedKept++;
            return;
        }

        // Recent holds the last ten ended siblings. Each one that gets pushed out as the oldest
        // goes into the anchor, so the ten most recent always stay visible in full.
        foldedSiblings.Recent.Enqueue(sibling);

        while (foldedSiblings.Recent.Count > FoldedSiblingsPartsCount)
        {
            SqlExecutionStep oldest = foldedSiblings.Recent.Dequeue();

            if (foldedSiblings.Anchor == null)
            {
                // The first sibling pushed out is replaced in place by a new anchor, which keeps
                // the anchor at that sibling's position among the children. If the replace fails
                // because the sibling is no longer a child, the sibling is skipped and the anchor
                // is tried again with the next one pushed out.
                SqlExecutionStep anchor = oldest.CreateAnchor(owner, executionOptions, this);

                if (!Children.TryReplace(oldest, anchor))
                {
                    continue;
                }

                foldedSiblings.Anchor = anchor;
            }
            else if (!Children.Remove(oldest))
            {
                continue;
            }

            foldedSiblings.Anchor.AddFolded(owner, executionOptions, oldest);
        }
    }

    private SqlExecutionStep CreateAnchor(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep parent)
    {
        // The anchor is built with a null parent so the constructor does not add it to Children.
        // The caller puts it in place with Replace or Add, and parent, id and depth are set here
        // by hand.
        return new SqlExecutionStep(owner, executionOptions, null, Description, Parameters, Alias, null, null, null, null, null, null, null, null, Kind)
        {
            Parent = parent,
            ParentId = parent.Id,
            Depth = parent.Depth + 1,
            ObjectName = ObjectName,
            Algorithm = Algorithm,
            EstimatedRows = EstimatedRows,
            SqlStatementId = SqlStatementId,
            RequestId = RequestId,
            TraceId = TraceId,
            InboundCorrelationIds = InboundCorrelationIds,
            ExecutionOptionsId = ExecutionOptionsId,
            ManagedThreadId = ManagedThreadId,
            TaskId = TaskId,
            _isFoldRegistered = true
        };
    }

    /// <summary>
    /// Adds the figures of a folded step, and folds its children into the children of this step.
    /// </summary>
    private void AddFolded(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // A step that already stands for N folds adds N, and a plain step adds 1. For example, an
        // anchor with 5 that takes in a nested anchor of 3 ends at 8.
        _countFoldedSiblings += step._countFoldedSiblings > 0 ? step._countFoldedSiblings : 1;
        // DurationTicks on an anchor returns this sum instead of EndedUtc minus StartedUtc, so the
        // duration is the summed work, not the wall-clock span from first to last.
        _foldedStepDurationsTicks += step.DurationTicks.GetValueOrDefault();

        if (step.StartedUtc.HasValue && (!StartedUtc.HasValue || step.StartedUtc < StartedUtc))
        {
            StartedUtc = step.StartedUtc;
        }

        if (step.EndedUtc.HasValue && (!EndedUtc.HasValue || step.EndedUtc > EndedUtc))
        {
            EndedUtc = step.EndedUtc;
        }

        // A null is not counted as zero: if only one side has a value, that value is kept, and if
        // both are null the result stays null.
        RowsIn = SumOrSingle(RowsIn, step.RowsIn);
        RowsOut = SumOrSingle(RowsOut, step.RowsOut);
        BytesIn = SumOrSingle(BytesIn, step.BytesIn);
        BytesOut = SumOrSingle(BytesOut, step.BytesOut);
        // Columns are not summed; the most recent non-null count wins because identical steps are
        // expected to share a shape.
        ColumnsIn = step.ColumnsIn ?? ColumnsIn;
        ColumnsOut = step.ColumnsOut ?? ColumnsOut;
        ColumnNames = step.ColumnNames ?? ColumnNames;

        // These writes are plain, not interlocked, as the anchor is reached only under the
        // parent's Children lock inside FoldSibling or AddFolded.
        _countRowsOutSoFar += step.RowsOutSoFar;
        _rowsOutAwaitedStopwatchTicks += Interlocked.Read(ref step._rowsOutAwaitedStopwatchTicks);

        if (step.IsRowsOutAwaitedMeasured)
        {
            bool isFirstMeasured = !_rowsOutAwaitedMeasured;
            _rowsOutAwaitedMeasured = true;

            RowsOutAwaitedDetails details = GetOrCreateRowsOutAwaitedDetails();
            details.ThreadCpuTimeNs += step.RowsOutAwaitedThreadCpuTimeNs;
            details.HeapBytes += step.RowsOutAwaitedHeapBytes;
            details.ThreadSwitches += step.RowsOutAwaitedThreadSwitches;
            // The anchor counts as fully measured only if every measured step folded into it was;
            // the first measured step sets the flag on its own, since there is nothing earlier to
            // combine with.
            details.IsAllFullyMeasured = step.IsRowsOutAwaitedFullyMeasured && (isFirstMeasured || details.IsAllFullyMeasured);
        }

        _apiCallsActual += step.ApiCallsActual;
        _apiCallsFromMemoryCache += step.ApiCallsFromMemoryCache;
        _apiCallsFromDiskCache += step.ApiCallsFromDiskCache;
        _apiRowsActual += step.ApiRowsActual;
        _apiRowsFromMemoryCache += step.ApiRowsFromMemoryCache;
        _apiRowsFromDiskCache += step.ApiRowsFromDiskCache;

        _totalRowsIn += step.TotalRowsIn;
        _totalRowsOut += step.TotalRowsOut;
        _totalBytesIn += step.TotalBytesIn;
        _totalBytesOut += step.TotalBytesOut;
        _totalApiCallsActual += step.TotalApiCallsActual;
        _totalApiCallsFromMemoryCache += step.TotalApiCallsFromMemoryCache;
        _totalApiCallsFromDiskCache += step.TotalApiCallsFromDiskCache;
        _totalApiRowsActual += step.TotalApiRowsActual;
        _totalApiRowsFromMemoryCache += step.TotalApiRowsFromMemoryCache;
        _totalApiRowsFromDiskCache += step.TotalApiRowsFromDiskCache;

        _countSharedObjectsStringAlreadyShared += step.SharedObjectsStringAlreadySharedCount;
        _lengthSharedObjectsStringAlreadyShared += step.SharedObjectsStringAlreadySharedLength;
        _countSharedObjectsStringReuse += step.SharedObjectsStringReuseCount;
        _lengthSharedObjectsStringReuse += step.SharedObjectsStringReuseLength;
        _countSharedObjectsStringAdd += step.SharedObjectsStringAddCount;
        _lengthSharedObjectsStringAdd += step.SharedObjectsStringAddLength;
        _countSharedObjectsBytesAlreadyShared += step.SharedObjectsBytesAlreadySharedCount;
        _lengthSharedObjectsBytesAlreadyShared += step.SharedObjectsBytesAlreadySharedLength;
        _countSharedObjectsBytesReuse += step.SharedObjectsBytesReuseCount;
        _lengthSharedObjectsBytesReuse += step.SharedObjectsBytesReuseLength;
        _countSharedObjectsBytesAdd += step.SharedObjectsBytesAddCount;
        _lengthSharedObjectsBytesAdd += step.SharedObjectsBytesAddLength;

        _totalCountSharedObjectsStringAlreadyShared += step.TotalSharedObjectsStringAlreadySharedCount;
        _totalLengthSharedObjectsStringAlreadyShared += step.TotalSharedObjectsStringAlreadySharedLength;
        _totalCountSharedObjectsStringReuse += step.TotalSharedObjectsStringReuseCount;
        _totalLengthSharedObjectsStringReuse += step.TotalSharedObjectsStringReuseLength;
        _totalCountSharedObjectsStringAdd += step.TotalSharedObjectsStringAddCount;
        _totalLengthSharedObjectsStringAdd += step.TotalSharedObjectsStringAddLength;
        _totalCountSharedObjectsBytesAlreadyShared += step.TotalSharedObjectsBytesAlreadySharedCount;
        _totalLengthSharedObjectsBytesAlreadyShared += step.TotalSharedObjectsBytesAlreadySharedLength;
        _totalCountSharedObjectsBytesReuse += step.TotalSharedObjectsBytesReuseCount;
        _totalLengthSharedObjectsBytesReuse += step.TotalSharedObjectsBytesReuseLength;
        _totalCountSharedObjectsBytesAdd += step.TotalSharedObjectsBytesAddCount;
        _totalLengthSharedObjectsBytesAdd += step.TotalSharedObjectsBytesAddLength;

        DurationCpuMs = SumOrSingle(DurationCpuMs, step.DurationCpuMs);
        DurationIoMs = SumOrSingle(DurationIoMs, step.DurationIoMs);
        DurationSleepMs = SumOrSingle(DurationSleepMs, step.DurationSleepMs);
        StepDurationClockMs = SumOrSingle(StepDurationClockMs, step.StepDurationClockMs);
        StepDurationCpuMs = SumOrSingle(StepDurationCpuMs, step.StepDurationCpuMs);
        StepDurationIoMs = SumOrSingle(StepDurationIoMs, step.StepDurationIoMs);
        StepDurationSleepMs = SumOrSingle(StepDurationSleepMs, step.StepDurationSleepMs);
        HeapBytesAllocated = SumOrSingle(HeapBytesAllocated, step.HeapBytesAllocated);
        ThreadCpuTimeNs = SumOrSingle(ThreadCpuTimeNs, step.ThreadCpuTimeNs);
        GcCollectionsGeneration0 = SumOrSingle(GcCollectionsGeneration0, step.GcCollectionsGeneration0);
        GcCollectionsGeneration1 = SumOrSingle(GcCollectionsGeneration1, step.GcCollectionsGeneration1);
        GcCollectionsGeneration2 = SumOrSingle(GcCollectionsGeneration2, step.GcCollectionsGeneration2);
        GcPauseMs = SumOrSingle(GcPauseMs, step.GcPauseMs);

        SqlExecutionCounters stepCounters = step.CountersOrNull;

        if (stepCounters != null)
        {
            Counters.AddAll(stepCounters);
        }

        SqlExecutionFileReads stepFileReads = step.FileReadsOrNull;

        if (stepFileReads != null)
        {
            FileReads.Add(owner, executionOptions, stepFileReads);
        }

        SqlExecutionGauges stepGauges = step.GaugesOrNull;

        if (stepGauges != null)
        {
            SqlExecutionGauges gauges = Gauges;
            gauges.PartitionsTotal += stepGauges.PartitionsTotal;
            gauges.PartitionsDone += stepGauges.PartitionsDone;
            gauges.PartitionsFailed += stepGauges.PartitionsFailed;
            gauges.BytesTotal += stepGauges.BytesTotal;
            gauges.BytesDone += stepGauges.BytesDone;
            gauges.ReadersMax = Math.Max(gauges.ReadersMax, stepGauges.ReadersMax);
            gauges.RowsBufferedMax = Math.Max(gauges.RowsBufferedMax, stepGauges.RowsBufferedMax);
            // The work unit is a label, not a number, so the last folded step's value replaces it.
            gauges.WorkUnit = stepGauges.WorkUnit;
        }

        if (step.Sleeps.Count > 0)
        {
            IReadOnlyList<SqlExecutionSleep> stepSleeps = step.Sleeps.GetList();

            lock (Sleeps)
            {
                Sleeps.AddRange(stepSleeps);
            }
        }

        if (step.LoggedSessionGalvoDor.Count > 0)
        {
            IReadOnlyList<LoggedSessionIO> stepLoggedSessionGalvoDor = step.LoggedSessionGalvoDor.GetHistory();

            lock (LoggedSessionGalvoDor)
            {
                LoggedSessionGalvoDor.AddRange(owner, executionOptions, stepLoggedSessionGalvoDor);
            }
        }

        // A folded step's children are merged into this anchor's children by description and
        // parameters, recursively. For example, 2000 loop runs each with an identical child leave
        // one anchor child holding 2000 folds.
        if (step.Children.Count == 0)
        {
            return;
        }

        IReadOnlyList<SqlExecutionStep> stepChildren;

        lock (step.Children)
        {
            stepChildren = step.Children.GetList();
        }

        lock (Children)
        {
            foreach (SqlExecutionStep stepChild in stepChildren)
            {
                SqlExecutionStep target = Children.FindExistingSibling(stepChild.Description, stepChild.Parameters);

                if (target == null)
                {
                    target = stepChild.CreateAnchor(owner, executionOptions, this);
                    Children.Add(target);
                }

                // Find and the AddFolded call both run under the Children lock, so two nested
                // steps with equal keys flow into the same target.
                target.AddFolded(owner, executionOptions, stepChild);
            }
        }
    }

    private static bool HasFailure(SqlExecutionStep step)
    {
        // A step counts as failed if it or anything below it had a failed partition or a logged
        // I/O failure; the search stops at the first hit.
        if ((step.GaugesOrNull?.PartitionsFailed ?? 0L) > 0L || step.LoggedSessionGalvoDor.ContainsFailure())
        {
            return true;
        }

        if (step.Children.Count == 0)
        {
            return false;
        }

        foreach (SqlExecutionStep child in step.Children.GetList())
        {
            if (HasFailure(child))
            {
                return true;
            }
        }

        return false;
    }

    private static long? SumOrSingle(long? left, long? right)
    {
        if (left.HasValue)
        {
            if (right.HasValue)
            {
                return left + right;
            }

            return left;
        }

        return right;
    }

    private static int? SumOrSingle(int? left, int? right)
    {
        if (left.HasValue)
        {
            if (right.HasValue)
            {
                return left + right;
            }

            return left;
        }

        return right;
    }

    private static double? SumOrSingle(double? left, double? right)
    {
        if (left.HasValue)
        {
            if (right.HasValue)
            {
                return left + right;
            }

            return left;
        }

        return right;
    }

    /// <summary>
    /// Starts the measurements of heap, processor time and garbage collections anew on the current thread.
    /// </summary>
    public void RestartThreadMeasurements(GlobalState owner, ExecutionOptions executionOptions)
    {
        _measuredManagedThreadId = Environment.CurrentManagedThreadId;
        _allocatedBytesAtStart = GC.GetAllocatedBytesForCurrentThread();
        _threadCpuTimeNsAtStart = (long?)BaseSystemHelper.GetCurrentThreadCpuTimeNs(owner, executionOptions);

        StartGarbageCollectionMeasurements(owner, executionOptions);
    }

    private void StartGarbageCollectionMeasurements(GlobalState owner, ExecutionOptions executionOptions)
    {
        _gcCollectionsGeneration0AtStart = GC.CollectionCount(0);
        _gcCollectionsGeneration1AtStart = GC.CollectionCount(1);
        _gcCollectionsGeneration2AtStart = GC.CollectionCount(2);
        _gcPauseTicksAtStart = GC.GetTotalPauseDuration().Ticks;
    }

    private (int generation0, int generation1, int generation2, double? pauseMs) GetGarbageCollectionsSinceStart(GlobalState owner, ExecutionOptions executionOptions)
    {
        // GC.CollectionCount(n) counts collections of generation n or higher, so each generation's
        // own count is the difference with the next. For example, 10, 4 and 1 give 6, 3 and 1.
        int generation2 = GC.CollectionCount(2) - _gcCollectionsGeneration2AtStart;
        int generation1AndUp = GC.CollectionCount(1) - _gcCollectionsGeneration1AtStart;
        int generation0AndUp = GC.CollectionCount(0) - _gcCollectionsGeneration0AtStart;
        // TimeSpan ticks are 100 ns, so dividing by 10000 gives milliseconds.
        double? pauseMs = (GC.GetTotalPauseDuration().Ticks - _gcPauseTicksAtStart) / 10000d;

        // Math.Max guards against a negative count when the counters are read one after another
        // and a collection happens in between.
        return (Math.Max(0, generation0AndUp - generation1AndUp), Math.Max(0, generation1AndUp - generation2), generation2, pauseMs);
    }

    /// <summary>
    /// Garbage collections while the step ran, up to now when it has not ended yet.
    /// </summary>
    public (int? stepCollectionsGeneration0, int? stepCollectionsGeneration1, int? stepCollectionsGeneration2, double? stepGcPauseMilliSeconds) GetGarbageCollectionsSoFar(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Once the step has ended, or the figures were set, the stored values are returned;
        // otherwise they are live figures from the start counters up to now.
        if (EndedUtc.HasValue || GcCollectionsGeneration0.HasValue)
        {
            return (GcCollectionsGeneration0, GcCollectionsGeneration1, GcCollectionsGeneration2, GcPauseMs);
        }

        (int generation0, int generation1, int generation2, double? pauseMs) = GetGarbageCollectionsSinceStart(owner, executionOptions);

        return (generation0, generation1, generation2, pauseMs);
    }

    /// <summary>
    /// Ends the measurements of heap, processor time and garbage collections, and returns the heap bytes and processor time of the measuring thread itself.
    /// </summary>
    public (long?, long?) EndThreadMeasurements(GlobalState owner, ExecutionOptions executionOptions)
    {
        long workerHeapBytesAllocated = Interlocked.Read(ref _workerHeapBytesAllocated);
        long workerThreadCpuTimeNs = Interlocked.Read(ref _workerThreadCpuTimeNs);

        long? heapBytesAllocated;
        long? threadCpuTimeNs;

        // Per-thread counters read on another thread would measure the wrong thread, so such an
        // end reports only what workers added. The values returned leave out the worker share.
        if (Environment.CurrentManagedThreadId == _measuredManagedThreadId)
        {
            heapBytesAllocated = GC.GetAllocatedBytesForCurrentThread() - _allocatedBytesAtStart;

            long? threadCpuTimeNsNow = (long?)BaseSystemHelper.GetCurrentThreadCpuTimeNs(owner, executionOptions);

            // CPU time needs a reading at both start and end; if either was unavailable it is
            // null.
            threadCpuTimeNs = _threadCpuTimeNsAtStart.HasValue && threadCpuTimeNsNow.HasValue
                              ? threadCpuTimeNsNow.Value - _threadCpuTimeNsAtStart.Value
                              : null;
        }
        else
        {
            heapBytesAllocated = null;
            threadCpuTimeNs = null;
        }

        HeapBytesAllocated = AddWorkerMeasurement(heapBytesAllocated, workerHeapBytesAllocated);
        ThreadCpuTimeNs = AddWorkerMeasurement(threadCpuTimeNs, workerThreadCpuTimeNs);

        (int generation0, int generation1, int generation2, double? pauseMs) = GetGarbageCollectionsSinceStart(owner, executionOptions);

        GcCollectionsGeneration0 = generation0;
        GcCollectionsGeneration1 = generation1;
        GcCollectionsGeneration2 = generation2;
        GcPauseMs = pauseMs;

        return (heapBytesAllocated, threadCpuTimeNs);
    }

    /// <summary>
    /// Worker figures are added to the step's own measurement. With no own measurement they stand
    /// alone, and a zero worker figure gives null rather than a false zero.
    /// </summary>
    private static long? AddWorkerMeasurement(long? measured, long worker)
    {
        if (measured.HasValue)
        {
            return measured.Value + worker;
        }

        if (worker != 0L)
        {
            return worker;
        }

        return null;
    }

    /// <summary>
    /// Adds the heap bytes and processor time of a joined worker thread to this step and all steps above it.
    /// </summary>
    public void AddThreadMeasurementsOfWorker(GlobalState owner, ExecutionOptions executionOptions, long heapBytesAllocated, long threadCpuTimeNs)
    {
        // Worker figures are added to every step up to the root, atomically, because workers may
        // end on several threads at the same time.
        for (SqlExecutionStep step = this; step != null; step = step.Parent)
        {
            Interlocked.Add(ref step._workerHeapBytesAllocated, heapBytesAllocated);
            Interlocked.Add(ref step._workerThreadCpuTimeNs, threadCpuTimeNs);
        }
    }

    public long TotalRowsIn => _totalRowsIn;

    public long TotalRowsOut => _totalRowsOut;

    public long TotalBytesIn => _totalBytesIn;

    public long TotalBytesOut => _totalBytesOut;

    public long TotalApiCallsActual => _totalApiCallsActual;

    public long TotalApiCallsFromMemoryCache => _totalApiCallsFromMemoryCache;

    public long TotalApiCallsFromDiskCache => _totalApiCallsFromDiskCache;

    public long TotalApiCallsFromCache => _totalApiCallsFromMemoryCache + _totalApiCallsFromDiskCache;

    public long TotalApiRowsActual => _totalApiRowsActual;

    public long TotalApiRowsFromMemoryCache => _totalApiRowsFromMemoryCache;

    public long TotalApiRowsFromDiskCache => _totalApiRowsFromDiskCache;

    public long TotalApiRowsFromCache => _totalApiRowsFromMemoryCache + _totalApiRowsFromDiskCache;

    /// <summary>
    /// Adds rows and bytes of an ended child to the totals of this step and all steps above it.
    /// </summary>
    private void AddToTotals(GlobalState owner, ExecutionOptions executionOptions, Int64? rowsIn, Int64? rowsOut, Int64? bytesIn, Int64? bytesOut)
    {
        // Only the values passed in are added, not the step's fields; an End that passes nulls
        // adds nothing here, even when the constructor set RowsIn.
        if (rowsIn.HasValue)
        {
            Interlocked.Add(ref _totalRowsIn, rowsIn.Value);
        }

        if (rowsOut.HasValue)
        {
            Interlocked.Add(ref _totalRowsOut, rowsOut.Value);
        }

        if (bytesIn.HasValue)
        {
            Interlocked.Add(ref _totalBytesIn, bytesIn.Value);
        }

        if (bytesOut.HasValue)
        {
            Interlocked.Add(ref _totalBytesOut, bytesOut.Value);
        }

        if (Parent != null)
        {
            Parent.AddToTotals(owner, executionOptions, rowsIn, rowsOut, bytesIn, bytesOut);
        }
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder(128);

        sb.Append(Id);
        sb.Append(": ");
        sb.Append(Alias);
        sb.Append(" - ");
        sb.Append(Description);
        sb.Append(" (depth ");
        sb.Append(Depth);

        if (Parent != null)
        {
            sb.Append(", parent ID ");
            sb.Append((object)ParentId);
            sb.Append(", ");
            sb.Append(Parent.Alias);
            sb.Append(" - ");
            sb.Append(Parent.Description);
        }

        sb.Append(")");
        sb.Append(", in ");
        sb.Append((object)RowsIn);
        sb.Append(", out ");
        sb.Append((object)RowsOut);
        sb.Append(".");

        return sb.ToString();
    }

    public SqlExecutionStep Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        return CloneCore(owner, executionOptions, true);
    }

    internal SqlExecutionStep CloneWithoutChildren(GlobalState owner, ExecutionOptions executionOptions)
    {
        return CloneCore(owner, executionOptions, false);
    }

    private SqlExecutionStep CloneCore(GlobalState owner, ExecutionOptions executionOptions, bool includeChildren)
    {
        // The clone gets a new Id from the generator but copies ParentId and Parent. It is not
        // added to the parent's children, because the parent argument passed to the constructor is
        // null.
        SqlExecutionStep clone = new SqlExecutionStep(owner, executionOptions, null, Description, Parameters, Alias, RowsIn, RowsOut, StartedUtc, EndedUtc, ColumnsIn, ColumnsOut, BytesIn, BytesOut, Kind);

        clone.Parent = Parent;
        clone.ObjectName = ObjectName;
        clone.Depth = Depth;
        clone.DurationCpuMs = DurationCpuMs;
        clone.DurationIoMs = DurationIoMs;
        clone.DurationSleepMs = DurationSleepMs;
        clone.ExecutionOptionsId = ExecutionOptionsId;
        clone.HeapBytesAllocated = HeapBytesAllocated;
        clone.ThreadCpuTimeNs = ThreadCpuTimeNs;
        clone.GcCollectionsGeneration0 = GcCollectionsGeneration0;
        clone.GcCollectionsGeneration1 = GcCollectionsGeneration1;
        clone.GcCollectionsGeneration2 = GcCollectionsGeneration2;
        clone.GcPauseMs = GcPauseMs;
        clone.ManagedThreadId = ManagedThreadId;
        clone.ParentId = ParentId;
        clone.RequestId = RequestId;
        clone.TraceId = TraceId;
        clone.StepDurationClockMs = StepDurationClockMs;
        clone.StepDurationCpuMs = StepDurationCpuMs;
        clone.StepDurationIoMs = StepDurationIoMs;
        clone.StepDurationSleepMs = StepDurationSleepMs;
        clone.TaskId = TaskId;
        clone.SqlStatementId = SqlStatementId;
        // Wait details are copied with MemberwiseClone so that later waits on the original do not
        // change the clone.
        clone._countRowsOutSoFar = RowsOutSoFar;
        clone._rowsOutAwaitedStopwatchTicks = Interlocked.Read(ref _rowsOutAwaitedStopwatchTicks);
        clone._rowsOutAwaitedMeasured = IsRowsOutAwaitedMeasured;
        clone._rowsOutAwaitedDetails = Volatile.Read(ref _rowsOutAwaitedDetails)?.Clone();
        clone._countFoldedSiblings = _countFoldedSiblings;
        clone._foldedStepDurationsTicks = _foldedStepDurationsTicks;
        clone._gcCollectionsGeneration0AtStart = _gcCollectionsGeneration0AtStart;
        clone._gcCollectionsGeneration1AtStart = _gcCollectionsGeneration1AtStart;
        clone._gcCollectionsGeneration2AtStart = _gcCollectionsGeneration2AtStart;
        clone._gcPauseTicksAtStart = _gcPauseTicksAtStart;
        clone._apiCallsActual = Interlocked.Read(ref _apiCallsActual);
        clone._apiCallsFromMemoryCache = Interlocked.Read(ref _apiCallsFromMemoryCache);
        clone._apiCallsFromDiskCache = Interlocked.Read(ref _apiCallsFromDiskCache);
        clone._apiRowsActual = Interlocked.Read(ref _apiRowsActual);
        clone._apiRowsFromMemoryCache = Interlocked.Read(ref _apiRowsFromMemoryCache);
        clone._apiRowsFromDiskCache = Interlocked.Read(ref _apiRowsFromDiskCache);
        clone._totalRowsIn = Interlocked.Read(ref _totalRowsIn);
        clone._totalRowsOut = Interlocked.Read(ref _totalRowsOut);
        clone._totalBytesIn = Interlocked.Read(ref _totalBytesIn);
        clone._totalBytesOut = Interlocked.Read(ref _totalBytesOut);
        clone._totalApiCallsActual = _totalApiCallsActual;
        clone._totalApiCallsFromMemoryCache = _totalApiCallsFromMemoryCache;
        clone._totalApiCallsFromDiskCache = _totalApiCallsFromDiskCache;
        clone._totalApiRowsActual = _totalApiRowsActual;
        clone._totalApiRowsFromMemoryCache = _totalApiRowsFromMemoryCache;
        clone._totalApiRowsFromDiskCache = _totalApiRowsFromDiskCache;
        clone._countSharedObjectsStringAlreadyShared = Interlocked.Read(ref _countSharedObjectsStringAlreadyShared);
        clone._lengthSharedObjectsStringAlreadyShared = Interlocked.Read(ref _lengthSharedObjectsStringAlreadyShared);
        clone._countSharedObjectsStringReuse = Interlocked.Read(ref _countSharedObjectsStringReuse);
        clone._lengthSharedObjectsStringReuse = Interlocked.Read(ref _lengthSharedObjectsStringReuse);
        clone._countSharedObjectsStringAdd = Interlocked.Read(ref _countSharedObjectsStringAdd);
        clone._lengthSharedObjectsStringAdd = Interlocked.Read(ref _lengthSharedObjectsStringAdd);
        clone._countSharedObjectsBytesAlreadyShared = Interlocked.Read(ref _countSharedObjectsBytesAlreadyShared);
        clone._lengthSharedObjectsBytesAlreadyShared = Interlocked.Read(ref _lengthSharedObjectsBytesAlreadyShared);
        clone._countSharedObjectsBytesReuse = Interlocked.Read(ref _countSharedObjectsBytesReuse);
        clone._lengthSharedObjectsBytesReuse = Interlocked.Read(ref _lengthSharedObjectsBytesReuse);
        clone._countSharedObjectsBytesAdd = Interlocked.Read(ref _countSharedObjectsBytesAdd);
        clone._lengthSharedObjectsBytesAdd = Interlocked.Read(ref _lengthSharedObjectsBytesAdd);
        clone._totalCountSharedObjectsStringAlreadyShared = _totalCountSharedObjectsStringAlreadyShared;
        clone._totalLengthSharedObjectsStringAlreadyShared = _totalLengthSharedObjectsStringAlreadyShared;
        clone._totalCountSharedObjectsStringReuse = _totalCountSharedObjectsStringReuse;
        clone._totalLengthSharedObjectsStringReuse = _totalLengthSharedObjectsStringReuse;
        clone._totalCountSharedObjectsStringAdd = _totalCountSharedObjectsStringAdd;
        clone._totalLengthSharedObjectsStringAdd = _totalLengthSharedObjectsStringAdd;
        clone._totalCountSharedObjectsBytesAlreadyShared = _totalCountSharedObjectsBytesAlreadyShared;
        clone._totalLengthSharedObjectsBytesAlreadyShared = _totalLengthSharedObjectsBytesAlreadyShared;
        clone._totalCountSharedObjectsBytesReuse = _totalCountSharedObjectsBytesReuse;
        clone._totalLengthSharedObjectsBytesReuse = _totalLengthSharedObjectsBytesReuse;
        clone._totalCountSharedObjectsBytesAdd = _totalCountSharedObjectsBytesAdd;
        clone._totalLengthSharedObjectsBytesAdd = _totalLengthSharedObjectsBytesAdd;

        SqlExecutionGauges gauges = GaugesOrNull;

        if (gauges != null)
        {
            SqlExecutionGauges gaugesClone = gauges.Clone(owner, executionOptions);

            clone.Gauges.PartitionsTotal = gaugesClone.PartitionsTotal;
            clone.Gauges.PartitionsQueued = gaugesClone.PartitionsQueued;
            clone.Gauges.PartitionsActive = gaugesClone.PartitionsActive;
            clone.Gauges.PartitionsDone = gaugesClone.PartitionsDone;
            clone.Gauges.PartitionsFailed = gaugesClone.PartitionsFailed;
            clone.Gauges.ReadersMax = gaugesClone.ReadersMax;
            clone.Gauges.RowsBuffered = gaugesClone.RowsBuffered;
            clone.Gauges.RowsBufferedMax = gaugesClone.RowsBufferedMax;
            clone.Gauges.WorkUnit = gaugesClone.WorkUnit;
            clone.Gauges.BytesTotal = gaugesClone.BytesTotal;
            clone.Gauges.BytesDone = gaugesClone.BytesDone;
        }

        SqlExecutionFileReads fileReads = FileReadsOrNull;

        if (fileReads != null)
        {
            clone._fileReads = fileReads.Clone(owner, executionOptions);
        }

        SqlExecutionCounters counters = CountersOrNull;

        if (counters != null)
        {
            clone._counters = counters.Clone(owner, executionOptions);
        }

        clone.Algorithm = Algorithm;
        clone.EstimatedRows = EstimatedRows;

        if (includeChildren)
        {
            SqlExecutionSteps childrenClone;

            lock (Children)
            {
                // Children are cloned under the source lock and added under the clone's own lock,
                // one at a time, so the two locks are never held together.
                childrenClone = Children.Clone(owner, executionOptions);
            }

            lock (clone.Children)
            {
                clone.Children.AddRange(childrenClone);
            }
        }

        SqlExecutionSleeps sleepsClone;

        lock (Sleeps)
        {
            sleepsClone = new SqlExecutionSleeps(owner, executionOptions, Sleeps.Select(sleep => sleep.Clone(owner, executionOptions)));
        }

        lock (clone.Sleeps)
        {
            clone.Sleeps.AddRange(sleepsClone);
        }

        LoggedSessionGalvoDor loggedSessionGalvoDorClone;

        lock (LoggedSessionGalvoDor)
        {
            loggedSessionGalvoDorClone = new LoggedSessionGalvoDor(owner, executionOptions, "itgensep001", LoggedSessionGalvoDor.Select(loggedSessionIO => loggedSessionIO.Clone(owner, executionOptions)));
        }

        lock (clone.LoggedSessionGalvoDor)
        {
            clone.LoggedSessionGalvoDor.AddRange(owner, executionOptions, loggedSessionGalvoDorClone);
        }

        return clone;
    }

    /// <summary>
    /// Registers a sleep of this step.
    /// </summary>
    public void RegisterSleepTime(GlobalState owner, ExecutionOptions executionOptions, double expectedDurationMs, double actualDurationMs, string messageCodeOrigin, string descriptionOrigin, string partitionCode, string tableName, DateTime startUtc, DateTime endUtc)
    {
        lock (Sleeps)
        {
            Sleeps.Add(owner, executionOptions, expectedDurationMs, actualDurationMs, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, startUtc, endUtc);
        }
    }

    /// <summary>
    /// Registers the I/O and sleep intervals of this step.
    /// </summary>
    private void RegisterIntervals(GlobalState owner, ExecutionOptions executionOptions, WallClockIntervals intervals, WallClockIntervalKinds scope)
    {
        IReadOnlyList<LoggedSessionIO> history = LoggedSessionGalvoDor.GetHistory();

        for (int ioIndex = 0; ioIndex < history.Count; ioIndex++)
        {
            LoggedSessionIO loggedSessionIO = history[ioIndex];

            double sleepMs = loggedSessionIO.DurationOnSleepMs.GetValueOrDefault();
            // A call served from the memory or disk cache counts as no I/O time, though any sleep
            // before it still counts.
            double ioMs = loggedSessionIO.FromDiskCache || loggedSessionIO.FromMemoryCache ? 0d : loggedSessionIO.DurationOnIoMs.GetValueOrDefault();

            // Each logged call is modelled as a sleep followed by its I/O, starting at the
            // execution time. An unset execution time leaves the end unset as well.
            DateTime sleepEndUtc = loggedSessionIO.ExecutionDateUtc != default(DateTime)
                                   ? loggedSessionIO.ExecutionDateUtc.AddMilliseconds(sleepMs)
                                   : default(DateTime);

            intervals.Add(loggedSessionIO.ExecutionDateUtc, sleepEndUtc, sleepMs, WallClockIntervalKinds.Sleep | scope);

            DateTime ioEndUtc = sleepEndUtc != default(DateTime)
                                ? sleepEndUtc.AddMilliseconds(ioMs)
                                : default(DateTime);

            intervals.Add(sleepEndUtc, ioEndUtc, ioMs, WallClockIntervalKinds.Io | scope);
        }

        IReadOnlyList<SqlExecutionSleep> sleeps = Sleeps.GetList();

        for (int sleepIndex = 0; sleepIndex < sleeps.Count; sleepIndex++)
        {
            SqlExecutionSleep sleep = sleeps[sleepIndex];

            // Sleeps classed as Starved are left out of the busy time, so that such waiting counts
            // toward the CPU estimate.
            if (ProgressSleepClassifier.GetCause(owner, executionOptions, sleep.MessageCodeOrigin) != ProgressSleepCause.Starved)
            {
                intervals.Add(sleep.StartUtc, sleep.EndUtc, sleep.ActualDurationMs, WallClockIntervalKinds.Sleep | scope);
            }
        }
    }

    /// <summary>
    /// Registers the I/O and sleep intervals of this step and all steps below it as descendants.
    /// </summary>
    private void RegisterIntervalsOfTree(GlobalState owner, ExecutionOptions executionOptions, WallClockIntervals intervals)
    {
        RegisterIntervals(owner, executionOptions, intervals, WallClockIntervalKinds.Descendant);

        IReadOnlyList<SqlExecutionStep> children = Children.GetList();

        for (int childIndex = 0; childIndex < children.Count; childIndex++)
        {
            children[childIndex].RegisterIntervalsOfTree(owner, executionOptions, intervals);
        }
    }

    private static double? ClampAtZero(double? value)
    {
        if (value < 0d)
        {
            return 0d;
        }

        return value;
    }

    public void IncrementApiCallsActual(GlobalState owner, ExecutionOptions executionOptions)
    {
        _ = Interlocked.Increment(ref _apiCallsActual);
    }

    public void IncrementApiCallsMemoryCache(GlobalState owner, ExecutionOptions executionOptions)
    {
        _ = Interlocked.Increment(ref _apiCallsFromMemoryCache);
    }

    public void IncrementApiCallsDiskCache(GlobalState owner, ExecutionOptions executionOptions)
    {
        _ = Interlocked.Increment(ref _apiCallsFromDiskCache);
    }

    public void IncrementApiRowsActual(GlobalState owner, ExecutionOptions executionOptions, long count)
    {
        _ = Interlocked.Add(ref _apiRowsActual, count);
    }

    public void IncrementApiRowsFromMemoryCache(GlobalState owner, ExecutionOptions executionOptions, long count)
    {
        _ = Interlocked.Add(ref _apiRowsFromMemoryCache, count);
    }

    public void IncrementApiRowsFromDiskCache(GlobalState owner, ExecutionOptions executionOptions, long count)
    {
        _ = Interlocked.Add(ref _apiRowsFromDiskCache, count);
    }

    /// <summary>
    /// This step and all steps below it, depth first.
    /// </summary>
    public IEnumerable<SqlExecutionStep> GetSqlExecutionStepsInTree(GlobalState owner, ExecutionOptions executionOptions)
    {
        yield return this;

        foreach (SqlExecutionStep child in Children)
        {
            foreach (SqlExecutionStep descendant in child.GetSqlExecutionStepsInTree(owner, executionOptions))
            {
                yield return descendant;
            }
        }
    }

    /// <summary>
    /// Label of this step and all steps above it.
    /// </summary>
    public string GetLabelPathToTop(GlobalState owner, ExecutionOptions executionOptions)
    {
        StringBuilder sb = new StringBuilder(128);
        SqlExecutionStep step = this;

        do
        {
            ExtensionMethods.AppendSeparated(sb, step.Id, " -> ");
            sb.Append(" ");
            sb.Append(step.Alias);
            sb.Append(": ");
            sb.Append(step.Description);

            step = step.Parent;
        }
        while (step != null);

        return sb.ToString();
    }

    /// <summary>
    /// Attaches the SQL execution to the logged session GalvoDor in the tree and collects the data containers used.
    /// </summary>
    public void MaintainDerivedInformation(GlobalState owner, ExecutionOptions executionOptions, Guid? sqlExecutionid, HashSet<string> dataContainerIdsUsed)
    {
        // ToList takes the tree before anything is changed, so the walk does not run over Children
        // while it is being modified.
        foreach (LoggedSessionIO loggedSessionIO in GetSqlExecutionStepsInTree(owner, executionOptions).ToList().SelectMany(step => (IEnumerable<LoggedSessionIO>)step.LoggedSessionGalvoDor))
        {
            loggedSessionIO.SqlExecutionId = sqlExecutionid;

            if (!string.IsNullOrEmpty(loggedSessionIO.DataContainerId))
            {
                dataContainerIdsUsed.Add(loggedSessionIO.DataContainerId);
            }
        }
    }

    /// <summary>
    /// Number of string objects this step found already shared before.
    /// </summary>
    [JsonProperty("SharedObjectsStringAlreadySharedCount", Order = 420)]
    [System.Text.Json.Serialization.JsonPropertyName("SharedObjectsStringAlreadySharedCount")]
    [System.Text.Json.Serialization.JsonPropertyOrder(420)]
    [JsonDocumentation(
        "Number of string objects that were already shared before this step.",
        Example = "50",
        AvailableSince = "26.0"
    )]
    public Int64 SharedObjectsStringAlreadySharedCount {
        get => _countSharedObjectsStringAlreadyShared;
        set => _countSharedObjectsStringAlreadyShared = value;
    }


    /// <summary>
    /// Total length in chars of this step string objects already shared before.
    /// </summary>
    [JsonProperty("SharedObjectsStringAlreadySharedLength", Order = 430)]
    [System.Text.Json.Serialization.JsonPropertyName("SharedObjectsStringAlreadySharedLength")]
    [System.Text.Json.Serialization.JsonPropertyOrder(430)]
    [JsonDocumentation(
        "Total length in characters of string objects that were already shared before this step.",
        Example = "1200",
        AvailableSince = "26.0"
    )]
    public Int64 SharedObjectsStringAlreadySharedLength {
        get => _lengthSharedObjectsStringAlreadyShared;
        set => _lengthSharedObjectsStringAlreadyShared = value;
    }


    /// <summary>
    /// Number of string objects this step reused instead of creating new ones.
    /// </summary>
    [JsonProperty("SharedObjectsStringReuseCount", Order = 440)]
    [System.Text.Json.Serialization.JsonPropertyName("SharedObjectsStringReuseCount")]
    [System.Text.Json.Serialization.JsonPropertyOrder(440)]
    [JsonDocumentation(
        "Number of string objects this step replaced by a cached object instead of allocating a new one.",
        Example = "30",
        AvailableSince = "26.0"
    )]
    public Int64 SharedObjectsStringReuseCount {
        get => _countSharedObjectsStringReuse;
        set => _countSharedObjectsStringReuse = value;
    }


    /// <summary>
    /// Total length in chars of this step string objects reused instead of creating new ones.
    /// </summary>
    [JsonProperty("SharedObjectsStringReuseLength", Order = 450)]
    [System.Text.Json.Serialization.JsonPropertyName("SharedObjectsStringReuseLength")]
    [System.Text.Json.Serialization.JsonPropertyOrder(450)]
    [JsonDocumentation(
        "Total length in characters of string objects this step replaced by a cached object instead of allocating a new one.",
        Example = "900",
        AvailableSince = "26.0"
    )]
    public Int64 SharedObjectsStringReuseLength {
        get => _lengthSharedObjectsStringReuse;
        set => _lengthSharedObjectsStringReuse = value;
    }


    /// <summary>
    /// Number of string objects this step added to the shared cache.
    /// </summary>
    [JsonProperty("SharedObjectsStringAddCount", Order = 460)]
    [System.Text.Json.Serialization.JsonPropertyName("SharedObjectsStringAddCount")]
    [System.Text.Json.Serialization.JsonPropertyOrder(460)]
    [JsonDocumentation(
        "Number of new string objects this step added to the shared object cache.",
        Example = "10",
        AvailableSince = "26.0"
    )]
    public Int64 SharedObjectsStringAddCount {
        get => _countSharedObjectsStringAdd;
        set => _countSharedObjectsStringAdd = value;
    }


    /// <summary>
    /// Total length in chars of this step string objects added to the shared cache.
    /// </summary>
    [JsonProperty("SharedObjectsStringAddLength", Order = 470)]
    [System.Text.Json.Serialization.JsonPropertyName("SharedObjectsStringAddLength")]
    [System.Text.Json.Serialization.JsonPropertyOrder(470)]
    [JsonDocumentation(
        "Total length in characters of new string objects this step added to the shared object cache.",
        Example = "300",
        AvailableSince = "26.0"
    )]
    public Int64 SharedObjectsStringAddLength {
        get => _lengthSharedObjectsStringAdd;
        set => _lengthSharedObjectsStringAdd = value;
    }


    /// <summary>
    /// Number of of this step byte array objects already shared before.
    /// </summary>
    [JsonProperty("SharedObjectsBytesAlreadySharedCount", Order = 480)]
    [System.Text.Json.Serialization.JsonPropertyName("SharedObjectsBytesAlreadySharedCount")]
    [System.Text.Json.Serialization.JsonPropertyOrder(480)]
    [JsonDocumentation(
        "Number of byte array objects that were already shared before this step.",
        Example = "20",
        AvailableSince = "26.0"
    )]
    public Int64 SharedObjectsBytesAlreadySharedCount {
        get => _countSharedObjectsBytesAlreadyShared;
        set => _countSharedObjectsBytesAlreadyShared = value;
    }


    /// <summary>
    /// Total length in bytes of this step byte array objects already shared before.
    /// </summary>
    [JsonProperty("SharedObjectsBytesAlreadySharedLength", Order = 490)]
    [System.Text.Json.Serialization.JsonPropertyName("SharedObjectsBytesAlreadySharedLength")]
    [System.Text.Json.Serialization.JsonPropertyOrder(490)]
    [JsonDocumentation(
        "Total length in bytes of byte array objects that were already shared before this step.",
        Example = "4096",
        AvailableSince = "26.0"
    )]
    public Int64 SharedObjectsBytesAlreadySharedLength {
        get => _lengthSharedObjectsBytesAlreadyShared;
        set => _lengthSharedObjectsBytesAlreadyShared = value;
    }


    /// <summary>
    /// Number of byte array objects this step reused instead of creating new ones.
    /// </summary>
    [JsonProperty("SharedObjectsBytesReuseCount", Order = 500)]
    [System.Text.Json.Serialization.JsonPropertyName("SharedObjectsBytesReuseCount")]
    [System.Text.Json.Serialization.JsonPropertyOrder(500)]
    [JsonDocumentation(
        "Number of byte array objects this step replaced by a cached object instead of allocating a new one.",
        Example = "15",
        AvailableSince = "26.0"
    )]
    public Int64 SharedObjectsBytesReuseCount {
        get => _countSharedObjectsBytesReuse;
        set => _countSharedObjectsBytesReuse = value;
    }


    /// <summary>
    /// Total length in bytes of byte array objects this step reused instead of creating new ones.
    /// </summary>
    [JsonProperty("SharedObjectsBytesReuseLength", Order = 510)]
    [System.Text.Json.Serialization.JsonPropertyName("SharedObjectsBytesReuseLength")]
    [System.Text.Json.Serialization.JsonPropertyOrder(510)]
    [JsonDocumentation(
        "Total length in bytes of byte array objects this step replaced by a cached object instead of allocating a new one.",
        Example = "3072",
        AvailableSince = "26.0"
    )]
    public Int64 SharedObjectsBytesReuseLength {
        get => _lengthSharedObjectsBytesReuse;
        set => _lengthSharedObjectsBytesReuse = value;
    }


    /// <summary>
    /// Number of byte array objects this step added to the shared cache.
    /// </summary>
    [JsonProperty("SharedObjectsBytesAddCount", Order = 520)]
    [System.Text.Json.Serialization.JsonPropertyName("SharedObjectsBytesAddCount")]
    [System.Text.Json.Serialization.JsonPropertyOrder(520)]
    [JsonDocumentation(
        "Number of new byte array objects this step added to the shared object cache.",
        Example = "5",
        AvailableSince = "26.0"
    )]
    public Int64 SharedObjectsBytesAddCount {
        get => _countSharedObjectsBytesAdd;
        set => _countSharedObjectsBytesAdd = value;
    }


    /// <summary>
    /// Total length in bytes of byte array objects this step added to the shared cache.
    /// </summary>
    [JsonProperty("SharedObjectsBytesAddLength", Order = 530)]
    [System.Text.Json.Serialization.JsonPropertyName("SharedObjectsBytesAddLength")]
    [System.Text.Json.Serialization.JsonPropertyOrder(530)]
    [JsonDocumentation(
        "Total length in bytes of new byte array objects this step added to the shared object cache.",
        Example = "1024",
        AvailableSince = "26.0"
    )]
    public Int64 SharedObjectsBytesAddLength {
        get => _lengthSharedObjectsBytesAdd;
        set => _lengthSharedObjectsBytesAdd = value;
    }

    /// <summary>
    /// Number of string objects this step and its children already shared before.
    /// </summary>
    [JsonProperty("TotalSharedObjectsStringAlreadySharedCount", Order = 540)]
    [System.Text.Json.Serialization.JsonPropertyName("TotalSharedObjectsStringAlreadySharedCount")]
    [System.Text.Json.Serialization.JsonPropertyOrder(540)]
    [JsonDocumentation(
        "Number of string objects that were already shared before this step, summed with its children.",
        Example = "80",
        AvailableSince = "26.0"
    )]
    public Int64 TotalSharedObjectsStringAlreadySharedCount => _totalCountSharedObjectsStringAlreadyShared;

    /// <summary>
    /// Total length in chars of this step and its children string objects already shared before.
    /// </summary>
    [JsonProperty("TotalSharedObjectsStringAlreadySharedLength", Order = 550)]
    [System.Text.Json.Serialization.JsonPropertyName("TotalSharedObjectsStringAlreadySharedLength")]
    [System.Text.Json.Serialization.JsonPropertyOrder(550)]
    [JsonDocumentation(
        "Total length in characters of string objects that were already shared before this step, summed with its children.",
        Example = "2000",
        AvailableSince = "26.0"
    )]
    public Int64 TotalSharedObjectsStringAlreadySharedLength => _totalLengthSharedObjectsStringAlreadyShared;

    /// <summary>
    /// Number of string objects this step and its children reused instead of creating new ones.
    /// </summary>
    [JsonProperty("TotalSharedObjectsStringReuseCount", Order = 560)]
    [System.Text.Json.Serialization.JsonPropertyName("TotalSharedObjectsStringReuseCount")]
    [System.Text.Json.Serialization.JsonPropertyOrder(560)]
    [JsonDocumentation(
        "Number of string objects replaced by a cached object instead of allocating a new one, summed for this step and its children.",
        Example = "50",
        AvailableSince = "26.0"
    )]
    public Int64 TotalSharedObjectsStringReuseCount => _totalCountSharedObjectsStringReuse;

    /// <summary>
    /// Total length in chars of this step and its children string objects reused instead of creating new ones.
    /// </summary>
    [JsonProperty("TotalSharedObjectsStringReuseLength", Order = 570)]
    [System.Text.Json.Serialization.JsonPropertyName("TotalSharedObjectsStringReuseLength")]
    [System.Text.Json.Serialization.JsonPropertyOrder(570)]
    [JsonDocumentation(
        "Total length in characters of string objects replaced by a cached object instead of allocating a new one, summed for this step and its children.",
        Example = "1500",
        AvailableSince = "26.0"
    )]
    public Int64 TotalSharedObjectsStringReuseLength => _totalLengthSharedObjectsStringReuse;

    /// <summary>
    /// Number of string objects this step and its children added to the shared cache.
    /// </summary>
    [JsonProperty("TotalSharedObjectsStringAddCount", Order = 580)]
    [System.Text.Json.Serialization.JsonPropertyName("TotalSharedObjectsStringAddCount")]
    [System.Text.Json.Serialization.JsonPropertyOrder(580)]
    [JsonDocumentation(
        "Number of new string objects added to the shared object cache, summed for this step and its children.",
        Example = "20",
        AvailableSince = "26.0"
    )]
    public Int64 TotalSharedObjectsStringAddCount => _totalCountSharedObjectsStringAdd;

    /// <summary>
    /// Total length in chars of this step and its children string objects added to the shared cache.
    /// </summary>
    [JsonProperty("TotalSharedObjectsStringAddLength", Order = 590)]
    [System.Text.Json.Serialization.JsonPropertyName("TotalSharedObjectsStringAddLength")]
    [System.Text.Json.Serialization.JsonPropertyOrder(590)]
    [JsonDocumentation(
        "Total length in characters of new string objects added to the shared object cache, summed for this step and its children.",
        Example = "600",
        AvailableSince = "26.0"
    )]
    public Int64 TotalSharedObjectsStringAddLength => _totalLengthSharedObjectsStringAdd;

    /// <summary>
    /// Number of byte array objects this step and its children already shared before.
    /// </summary>
    [JsonProperty("TotalSharedObjectsBytesAlreadySharedCount", Order = 600)]
    [System.Text.Json.Serialization.JsonPropertyName("TotalSharedObjectsBytesAlreadySharedCount")]
    [System.Text.Json.Serialization.JsonPropertyOrder(600)]
    [JsonDocumentation(
        "Number of byte array objects that were already shared before this step, summed with its children.",
        Example = "40",
        AvailableSince = "26.0"
    )]
    public Int64 TotalSharedObjectsBytesAlreadySharedCount => _totalCountSharedObjectsBytesAlreadyShared;

    /// <summary>
    /// Total length in bytes of this step and its children byte array objects already shared before.
    /// </summary>
    [JsonProperty("TotalSharedObjectsBytesAlreadySharedLength", Order = 610)]
    [System.Text.Json.Serialization.JsonPropertyName("TotalSharedObjectsBytesAlreadySharedLength")]
    [System.Text.Json.Serialization.JsonPropertyOrder(610)]
    [JsonDocumentation(
        "Total length in bytes of byte array objects that were already shared before this step, summed with its children.",
        Example = "8192",
        AvailableSince = "26.0"
    )]
    public Int64 TotalSharedObjectsBytesAlreadySharedLength => _totalLengthSharedObjectsBytesAlreadyShared;

    /// <summary>
    /// Number of byte array objects this step and its children reused instead of creating new ones.
    /// </summary>
    [JsonProperty("TotalSharedObjectsBytesReuseCount", Order = 620)]
    [System.Text.Json.Serialization.JsonPropertyName("TotalSharedObjectsBytesReuseCount")]
    [System.Text.Json.Serialization.JsonPropertyOrder(620)]
    [JsonDocumentation(
        "Number of byte array objects replaced by a cached object instead of allocating a new one, summed for this step and its children.",
        Example = "30",
        AvailableSince = "26.0"
    )]
    public Int64 TotalSharedObjectsBytesReuseCount => _totalCountSharedObjectsBytesReuse;

    /// <summary>
    /// Total length in bytes of this step and its children  byte array objects reused instead of creating new ones.
    /// </summary>
    [JsonProperty("TotalSharedObjectsBytesReuseLength", Order = 630)]
    [System.Text.Json.Serialization.JsonPropertyName("TotalSharedObjectsBytesReuseLength")]
    [System.Text.Json.Serialization.JsonPropertyOrder(630)]
    [JsonDocumentation(
        "Total length in bytes of byte array objects replaced by a cached object instead of allocating a new one, summed for this step and its children.",
        Example = "6144",
        AvailableSince = "26.0"
    )]
    public Int64 TotalSharedObjectsBytesReuseLength => _totalLengthSharedObjectsBytesReuse;

    /// <summary>
    /// Number of byte array objects this step and its children added to the shared cache.
    /// </summary>
    [JsonProperty("TotalSharedObjectsBytesAddCount", Order = 640)]
    [System.Text.Json.Serialization.JsonPropertyName("TotalSharedObjectsBytesAddCount")]
    [System.Text.Json.Serialization.JsonPropertyOrder(640)]
    [JsonDocumentation(
        "Number of new byte array objects added to the shared object cache, summed for this step and its children.",
        Example = "10",
        AvailableSince = "26.0"
    )]
    public Int64 TotalSharedObjectsBytesAddCount => _totalCountSharedObjectsBytesAdd;

    /// <summary>
    /// Total length in bytes of this step and its children byte array objects added to the shared cache.
    /// </summary>
    [JsonProperty("TotalSharedObjectsBytesAddLength", Order = 650)]
    [System.Text.Json.Serialization.JsonPropertyName("TotalSharedObjectsBytesAddLength")]
    [System.Text.Json.Serialization.JsonPropertyOrder(650)]
    [JsonDocumentation(
        "Total length in bytes of new byte array objects added to the shared object cache, summed for this step and its children.",
        Example = "2048",
        AvailableSince = "26.0"
    )]
    public Int64 TotalSharedObjectsBytesAddLength => _totalLengthSharedObjectsBytesAdd;

    public void IncrementSharedObjectsStringAlreadyShared(GlobalState owner, ExecutionOptions executionOptions, int length)
    {
        _ = Interlocked.Increment(ref _countSharedObjectsStringAlreadyShared);
        _ = Interlocked.Add(ref _lengthSharedObjectsStringAlreadyShared, length);
    }

    public void IncrementSharedObjectsStringReuse(GlobalState owner, ExecutionOptions executionOptions, int length)
    {
        _ = Interlocked.Increment(ref _countSharedObjectsStringReuse);
        _ = Interlocked.Add(ref _lengthSharedObjectsStringReuse, length);
    }

    public void IncrementSharedObjectsStringAdd(GlobalState owner, ExecutionOptions executionOptions, int length)
    {
        _ = Interlocked.Increment(ref _countSharedObjectsStringAdd);
        _ = Interlocked.Add(ref _lengthSharedObjectsStringAdd, length);
    }

    public void IncrementSharedObjectsBytesAlreadyShared(GlobalState owner, ExecutionOptions executionOptions, int length)
    {
        _ = Interlocked.Increment(ref _countSharedObjectsBytesAlreadyShared);
        _ = Interlocked.Add(ref _lengthSharedObjectsBytesAlreadyShared, length);
    }

    public void IncrementSharedObjectsBytesReuse(GlobalState owner, ExecutionOptions executionOptions, int length)
    {
        _ = Interlocked.Increment(ref _countSharedObjectsBytesReuse);
        _ = Interlocked.Add(ref _lengthSharedObjectsBytesReuse, length);
    }

    public void IncrementSharedObjectsBytesAdd(GlobalState owner, ExecutionOptions executionOptions, int length)
    {
        _ = Interlocked.Increment(ref _countSharedObjectsBytesAdd);
        _ = Interlocked.Add(ref _lengthSharedObjectsBytesAdd, length);
    }
}
