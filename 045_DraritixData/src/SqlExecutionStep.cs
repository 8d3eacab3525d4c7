using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data;

/// <summary>
///     Description of a step in a SQL query.
/// </summary>
public class SqlExecutionStep
{
    /// <summary>
    ///     No execution step available.
    /// </summary>
    public const SqlExecutionStep None = null;

    /// <summary>
    ///     Next step ID.
    /// </summary>
    private static long _nextStepId;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="SqlExecutionStep"/> class.
    /// For deserialization only.
    /// </summary>
    public SqlExecutionStep()
        : this(
            GlobalState.ForConstructor(nameof(SqlExecutionStep)),
            null,
            None,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SqlExecutionStep"/> class.
    /// </summary>
    /// <param name="owner">Owner for audits.</param>
    /// <param name="executionOptions">Options influencing execution.</param>
    public SqlExecutionStep(GlobalState owner, ExecutionOptions executionOptions)
        : this(
            owner,
            executionOptions,
            None,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SqlExecutionStep"/> class.
    /// </summary>
    /// <param name="owner">Owner for audits.</param>
    /// <param name="executionOptions">Options influencing execution.</param>
    /// <param name="description">Step description.</param>
    /// <param name="parameters">Parameters in execution.</param>
    public SqlExecutionStep(GlobalState owner, ExecutionOptions executionOptions, String description, String parameters)
        : this(
            owner,
            executionOptions,
            None,
            description,
            parameters,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null)
    {
    }

    /// <summary>
    ///     Type of metadata.
    /// </summary>
    private readonly String _metadataType = typeof(SqlExecutionStep).FullName;

    /// <summary>
    ///     Child executions.
    /// </summary>
    private readonly List<SqlExecutionStep> _children = new List<SqlExecutionStep>();

    /// <summary>
    /// Initializes a new instance of the <see cref="SqlExecutionStep"/> class.
    /// </summary>
    /// <param name="owner">Owner for audits.</param>
    /// <param name="executionOptions">Options influencing execution.</param>
    /// <param name="parentStep">Parent step.</param>
    /// <param name="description">Description of this step in user-friendly format.</param>
    /// <param name="parameters">Parameters of this step in user-friendly format.</param>
    /// <param name="alias">Code reference.</param>
    /// <param name="rowsIn">Incoming rows.</param>
    /// <param name="rowsOut">Outgoing rows.</param>
    /// <param name="startedUtc">Start of step execution.</param>
    /// <param name="endedUtc">End of step execution.</param>
    /// <param name="columnsIn">Incoming columns.</param>
    /// <param name="columnsOut">Outgoing columns.</param>
    /// <param name="bytesIn">Raw bytes in.</param>
    /// <param name="bytesOut">Raw bytes out.</param>
    public SqlExecutionStep(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep parentStep,
        String description,
        String parameters,
        String alias,
        Int64? rowsIn,
        Int64? rowsOut,
        DateTime? startedUtc,
        DateTime? endedUtc,
        Int32? columnsIn,
        Int32? columnsOut,
        Int64? bytesIn,
        Int64? bytesOut)
    {
        // Ids come from a process-wide counter and are incremented atomically, so steps created on
        // parallel threads still get unique, increasing ids. The parameterless constructor used
        // for deserialization also consumes an id; a deserializer that sets Id afterwards
        // overrides it.
        Id = Interlocked.Increment(ref _nextStepId);

        // A root step has depth 1, and each child's depth is its parent's plus one.
        if (parentStep == null)
        {
            ParentId = null;
            Depth    = 1;
        }
        else
        {
            ParentId = parentStep.Id;
            Depth    = parentStep.Depth + 1;

            // Constructing a step with a parent attaches it to that parent's children, which is a
            // side effect on the parent. Any code that creates a step from an existing parent adds
            // a sibling there.
            parentStep.Children.Add(this);
        }

        // With a null alias, the concatenation yields "SQL." and no exception is thrown.
        LoggedSessionGalvoDor = new(owner, executionOptions, "SQL."+alias);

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

        // The execution options may be null, as the deserialization constructor passes; in that
        // case the request id and options id stay null.
        RequestId = executionOptions?.RequestId;
        // This captures the thread and task running the constructor, not whichever one later calls
        // End.
        ManagedThreadId = Environment.CurrentManagedThreadId;
        // Task.CurrentId is null when no task is executing.
        TaskId = Task.CurrentId;
        ExecutionOptionsId = executionOptions?.Id;
    }

    /// <summary>
    ///     Parent.
    /// </summary>
    [Newtonsoft.Json.JsonIgnoreAttribute]
    [System.Text.Json.Serialization.JsonIgnore]
    [System.Xml.Serialization.XmlIgnoreAttribute]
    public SqlExecutionStep Parent { get; set; }

    /// <summary>
    ///     Type of metadata.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(MetadataType))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(MetadataType))]
    public String MetadataType => _metadataType;

    /// <summary>
    ///     Child(ren).
    /// </summary>
    [System.Xml.Serialization.XmlElement(ElementName = "Children")]
    [Newtonsoft.Json.JsonProperty(nameof(Children), Order = 10000)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Children))]
    [System.Text.Json.Serialization.JsonPropertyOrder(10000)]
    public List<SqlExecutionStep> Children => _children;
    
    /// <summary>
    ///     Logged session GalvoDor.
    /// </summary>
    [System.Xml.Serialization.XmlElement(ElementName = "LoggedSessionGalvoDor")]
    [Newtonsoft.Json.JsonProperty(nameof(LoggedSessionGalvoDor), Order = 1000)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(LoggedSessionGalvoDor))]
    [System.Text.Json.Serialization.JsonPropertyOrder(1000)]
    public LoggedSessionGalvoDor LoggedSessionGalvoDor { get; }
    
    /// <summary>
    ///     ID global per execute.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(Id), Order = 10)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Id))]
    [System.Text.Json.Serialization.JsonPropertyOrder(10)]
    public Int64 Id { get; set; }

    /// <summary>
    ///     Parent ID global per execute.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(ParentId), Order = 20)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ParentId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(20)]
    public Int64? ParentId { get; set; }

    /// <summary>
    ///     Depth starting from root level - 1.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(Depth), Order = 50)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Depth))]
    [System.Text.Json.Serialization.JsonPropertyOrder(50)]
    public Int32 Depth { get; set; }

    /// <summary>
    ///     Code reference within.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(Alias), Order = 30)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Alias))]
    [System.Text.Json.Serialization.JsonPropertyOrder(30)]
    public String Alias { get; set; }

    /// <summary>
    ///     Step parameters.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(Parameters), Order = 750)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Parameters))]
    [System.Text.Json.Serialization.JsonPropertyOrder(750)]
    public String Parameters { get; set; }

    /// <summary>
    ///     Step description.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(Description), Order = 100)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Description))]
    [System.Text.Json.Serialization.JsonPropertyOrder(100)]
    public String Description { get; set; }
    
    /// <summary>
    ///     Ended at time under DBMS.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(EndedUtc), Order = 510)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(EndedUtc))]
    [System.Text.Json.Serialization.JsonPropertyOrder(510)]
    public DateTime? EndedUtc { get; set; }
    
    /// <summary>
    ///     Rows in.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(RowsIn), Order = 520)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(RowsIn))]
    [System.Text.Json.Serialization.JsonPropertyOrder(520)]
    public Int64? RowsIn { get; set; }

    /// <summary>
    ///     Rows out.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(RowsOut), Order = 530)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(RowsOut))]
    [System.Text.Json.Serialization.JsonPropertyOrder(530)]
    public Int64? RowsOut { get; set; }

    /// <summary>
    ///     Bytes in.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(BytesIn), Order = 532)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(BytesIn))]
    [System.Text.Json.Serialization.JsonPropertyOrder(532)]
    public Int64? BytesIn { get; set; }

    /// <summary>
    ///     Bytes out.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(BytesOut), Order = 534)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(BytesOut))]
    [System.Text.Json.Serialization.JsonPropertyOrder(534)]
    public Int64? BytesOut { get; set; }

    /// <summary>
    ///     Columns in.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(ColumnsIn), Order = 540)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ColumnsIn))]
    [System.Text.Json.Serialization.JsonPropertyOrder(540)]
    public Int32? ColumnsIn { get; set; }

    /// <summary>
    ///     Columns out.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(ColumnsOut), Order = 550)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ColumnsOut))]
    [System.Text.Json.Serialization.JsonPropertyOrder(550)]
    public Int32? ColumnsOut { get; set; }

    /// <summary>
    ///     Started at time.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(StartedUtc), Order = 500)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(StartedUtc))]
    [System.Text.Json.Serialization.JsonPropertyOrder(500)]
    public DateTime? StartedUtc { get; set; }

    /// <summary>
    ///     Managed Thread ID which ran the step.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(ManagedThreadId), Order = 60)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ManagedThreadId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(60)]
    public Int32? ManagedThreadId { get; set; }

    /// <summary>
    ///     Task ID which ran the step.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(TaskId), Order = 70)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(TaskId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(70)]
    public Int32? TaskId { get; set; }

    /// <summary>
    ///     Execution options ID which ran the step.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(ExecutionOptionsId), Order = 80)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ExecutionOptionsId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(80)]
    public Guid? ExecutionOptionsId { get; set; }

    /// <summary>
    ///     Query ID which ran the step.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(RequestId), Order = 90)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(RequestId))]
    [System.Text.Json.Serialization.JsonPropertyOrder(90)]
    public String RequestId { get; set; }

    /// <summary>
    ///     Time spent under the step in ticks.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(DurationTicks), Order = 560)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(DurationTicks))]
    [System.Text.Json.Serialization.JsonPropertyOrder(560)]
    public Int64? DurationTicks
    {
        get
        {
            // Duration is reported only when both ends are known, never as a partial figure.
            if (!EndedUtc.HasValue)
            {
                return null;
            }

            if (!StartedUtc.HasValue)
            {
                return null;
            }

            return (EndedUtc.Value - StartedUtc.Value).Ticks;
        }
    }
    
    /// <summary>
    ///     Time spent under the step in milliseconds.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(DurationMs), Order = 550)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(DurationMs))]
    [System.Text.Json.Serialization.JsonPropertyOrder(550)]
    public Int64? DurationMs
    {
        get
        {
            if (!EndedUtc.HasValue)
            {
                return null;
            }

            if (!StartedUtc.HasValue)
            {
                return null;
            }

            // The cast truncates toward zero, so 1.9 ms becomes 1. It can be negative if EndedUtc
            // precedes StartedUtc.
            return (Int64)(EndedUtc.Value - StartedUtc.Value).TotalMilliseconds;
        }
    }

    /// <summary>
    ///     Time spent under the step in milliseconds on CPU.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(DurationCpuMs), Order = 570)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(DurationCpuMs))]
    [System.Text.Json.Serialization.JsonPropertyOrder(570)]
    public Int64? DurationCpuMs { get; set; }

    /// <summary>
    ///     Time spent under the step in milliseconds on I/O.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(DurationIoMs), Order = 570)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(DurationIoMs))]
    [System.Text.Json.Serialization.JsonPropertyOrder(571)]
    public Int64? DurationIoMs { get; set; }

    /// <summary>
    ///     Time spent under the step in milliseconds on sleep.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(DurationSleepMs), Order = 570)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(DurationSleepMs))]
    [System.Text.Json.Serialization.JsonPropertyOrder(572)]
    public Int64? DurationSleepMs { get; set; }
    
    /// <summary>
    ///     Time spent in this step in milliseconds on clock.
    ///     Will include I/Os and sleeps from children steps.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(StepDurationClockMs), Order = 580)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(StepDurationClockMs))]
    [System.Text.Json.Serialization.JsonPropertyOrder(580)]
    public Int64? StepDurationClockMs { get; set; }

    /// <summary>
    ///     Time spent in this step in milliseconds on CPU.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(StepDurationCpuMs), Order = 581)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(StepDurationCpuMs))]
    [System.Text.Json.Serialization.JsonPropertyOrder(581)]
    public Int64? StepDurationCpuMs { get; set; }
    
    /// <summary>
    ///     Time spent in this step in milliseconds on IO.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(StepDurationIoMs), Order = 582)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(StepDurationIoMs))]
    [System.Text.Json.Serialization.JsonPropertyOrder(582)]
    public Int64? StepDurationIoMs { get; set; }

    /// <summary>
    ///     Time spent in this step in milliseconds on sleep.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(StepDurationSleepMs), Order = 583)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(StepDurationSleepMs))]
    [System.Text.Json.Serialization.JsonPropertyOrder(583)]
    public Int64? StepDurationSleepMs { get; set; }

    /// <summary>
    ///    Sleeps.
    /// </summary>
    private SqlExecutionSleeps _sleeps = new SqlExecutionSleeps();
    
    /// <summary>
    ///     Sleeps.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(nameof(Sleeps), Order = 1100)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Sleeps))]
    [System.Text.Json.Serialization.JsonPropertyOrder(1100)]
    public SqlExecutionSleeps Sleeps 
    { 
        get => _sleeps;
        set => _sleeps = value;
    }

    

    /// <summary>
    ///     End current step.
    /// </summary>
    /// <param name="owner">Owner for audits.</param>
    /// <param name="executionOptions">Options influencing execution.</param>
    /// <param name="rowsIn">Incoming rows.</param>
    /// <param name="rowsOut">Outgoing rows.</param>
    /// <param name="columnsIn">Incoming columns.</param>
    /// <param name="columnsOut">Outgoing columns.</param>
    /// <param name="bytesIn">Raw bytes in.</param>
    /// <param name="bytesOut">Raw bytes out.</param>
    public void End(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Int64? rowsIn,
        Int64? rowsOut,
        Int32? columnsIn,
        Int32? columnsOut,
        Int64? bytesIn,
        Int64? bytesOut)
    {
        // Null arguments leave the figures given at construction in place. End can therefore be
        // called with only the values that are known at that point.
        if (rowsIn != null)
        {
            RowsIn = rowsIn;
        }

        if (rowsOut != null)
        {
            RowsOut = rowsOut;
        }

        if (bytesIn != null)
        {
            BytesIn = bytesIn;
        }

        if (bytesOut != null)
        {
            BytesOut = bytesOut;
        }

        if (columnsIn != null)
        {
            ColumnsIn = columnsIn;
        }

        if (columnsOut != null)
        {
            ColumnsOut = columnsOut;
        }

        // The end time is stamped before the rollup because DurationMs is derived from EndedUtc.
        // If this assignment moved below the rollup, the clock time would be null on the first End
        // call.
        EndedUtc = DateTime.UtcNow;

        {
            // Propagate child sleep times to parent so step(s) have an accurate idea of where time was spent.
            // Steps pass up time spent sleeping from children who slept to the level of the step.

            Int64? cpuMsRollup = 0;
            // The rollups start at zero rather than null, so a step with no children still gets
            // numeric totals. A single child with a null duration makes the rollup null, because
            // lifted arithmetic on Int64? yields null; that null then carries through to cpuMs and
            // the other results.
            Int64? ioMsRollup = 0;
            Int64? sleepMsRollup = 0;

            // This reads the children's Duration* values as they stand now. Each child must
            // already have been ended, or its contribution is whatever those properties held
            // before, null by default.
            foreach (var child in Children)
            {
                cpuMsRollup = cpuMsRollup + child.DurationCpuMs;
                ioMsRollup = ioMsRollup + child.DurationIoMs;
                sleepMsRollup = sleepMsRollup + child.DurationSleepMs;
            }

            // DurationMs is null unless both StartedUtc and EndedUtc are set. Because EndedUtc is
            // assigned just above, a null StartedUtc is the only way this ends up null, and in
            // that case every CPU figure below is null too.
            var stepDurationMs = DurationMs;
            
            // Only I/Os served by neither the disk cache nor the memory cache count as I/O time.
            // Cached reads fall into the CPU remainder instead.
            var ioMs = LoggedSessionGalvoDor
                .Where(g => !g.FromDiskCache && !g.FromMemoryCache)
                .Sum(g => g.DurationOnIoMs);

            // Sleep covers both the explicit sleeps recorded on this step and the sleep portions
            // logged against its session I/Os.
            var sleepMs = Sleeps!.Sum(g => (Int64)g.ActualDurationMs) + LoggedSessionGalvoDor.Sum(g => g.DurationOnSleepMs);

            // The rollup fields now hold subtree totals, while ioMs and sleepMs keep only this
            // step's own share. The assignments below depend on that split.
            ioMsRollup += ioMs;
            sleepMsRollup += sleepMs;

            // Total CPU time is whatever clock time is left after I/O and sleep for the whole
            // subtree are taken out. Example: with DurationMs 100, ioMsRollup 30 and sleepMsRollup
            // 20, cpuMs is 50. The result can be negative if the measured I/O and sleep exceed the
            // clock time.
            var cpuMs = stepDurationMs - ioMsRollup - sleepMsRollup;

            // The children's CPU time is subtracted so that only the CPU time of this level
            // remains. Example: with cpuMs 50 and children reporting 35 between them, stepCpuMs is
            // 15.
            var stepCpuMs = cpuMs - cpuMsRollup;

            // StepDuration* values describe this level alone, except for clock time, which
            // necessarily includes the children. Duration* values are subtree totals that a
            // parent's End reads back.
            StepDurationClockMs = stepDurationMs;
            StepDurationCpuMs = stepCpuMs;
            StepDurationIoMs = ioMs;
            StepDurationSleepMs = sleepMs;

            DurationCpuMs = cpuMs;
            DurationIoMs = ioMsRollup;
            DurationSleepMs = sleepMsRollup;
        }
    }

    /// <summary>
    ///     Gets the string representation.
    /// </summary>
    /// <returns>String representation.</returns>
    public override String ToString()
    {
        var result = new StringBuilder(128);

        result.Append(Id);

        result.Append(": ");
        result.Append(Alias);

        result.Append(" - ");
        result.Append(Description);

        result.Append(" (depth ");
        result.Append(Depth);

        // The parent section is shown only when the Parent reference is set, so it is skipped for
        // deserialized steps even when ParentId has a value.
        if (Parent != null)
        {
            result.Append(", parent ID ");
            result.Append(ParentId);
            result.Append(", ");
            result.Append(Parent.Alias);
            result.Append(" - ");
            result.Append(Parent.Description);
        }

        result.Append(")");

        result.Append(", in ");
        result.Append(RowsIn);

        result.Append(", out ");
        result.Append(RowsOut);

        result.Append(".");

        return result.ToString();
    }

    /// <summary>
    /// This makes a deep copy of the subtree, with children, sleeps and session I/Os cloned
    /// recursively. The copy keeps the original Parent reference without being registered in
    /// its children, and is assigned a new id.
    /// </summary>
    public SqlExecutionStep Clone(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        var result = new SqlExecutionStep(
            owner,
            executionOptions,
            None,
            Description,
            Parameters,
            Alias,
            RowsIn,
            RowsOut,
            StartedUtc,
            EndedUtc,
            ColumnsIn,
            ColumnsOut,
            BytesIn,
            BytesOut)
        {
            Parent = Parent,
            Depth = Depth,
            DurationCpuMs = DurationCpuMs,
            DurationIoMs = DurationIoMs,
            DurationSleepMs = DurationSleepMs,
            ExecutionOptionsId = ExecutionOptionsId,
            ManagedThreadId = ManagedThreadId,
            ParentId = ParentId,
            RequestId = RequestId,
            StepDurationClockMs = StepDurationClockMs,
            StepDurationCpuMs = StepDurationCpuMs,
            StepDurationIoMs = StepDurationIoMs,
            StepDurationSleepMs = StepDurationSleepMs,
            TaskId = TaskId
        };
        
        // Each cloned child is re-pointed at the copy and added to result.Children here, leaving
        // the original step's children untouched.
        result.Children.AddRange(Children.Select(g=>
        {
            var childClone = g.Clone(owner, executionOptions);
            childClone.Parent = result;
            childClone.ParentId = result.Id;
            return childClone;
        }));
        result.Sleeps.AddRange(Sleeps.Select(g=>g.Clone(owner, executionOptions)));
        result.LoggedSessionGalvoDor.AddRange(LoggedSessionGalvoDor.Select(g=>g.Clone(owner, executionOptions)));

        return result;
    }

    /// <summary>
    /// Sleep records are kept per step. End sums their actual durations into this step's sleep
    /// time.
    /// </summary>
    public void IncrementSleepTime(GlobalState owner, ExecutionOptions executionOptions, Int64 expectedDurationMs, Int64 actualDurationMs, String messageCodeOrigin, String descriptionOrigin, String partitionCode, String tableName, DateTime startUtc, DateTime endUtc)
    {
        Sleeps.Add(owner, executionOptions, expectedDurationMs, actualDurationMs, messageCodeOrigin, descriptionOrigin, partitionCode, tableName, startUtc, endUtc);
    }

    /// <summary>
    ///     Gets all steps within the current tree for the current session.
    /// </summary>
    /// <param name="owner">Owner for audits.</param>
    /// <param name="executionOptions">Options influencing execution.</param>
    /// <returns>All steps in tree.</returns>
    public IEnumerable<SqlExecutionStep> GetSqlExecutionStepsInTree(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // This is a pre-order walk: the step itself, then each child subtree in insertion order.
        // It is lazy, so changes to Children during enumeration affect what is yielded.
        yield return this;

        foreach (var child in Children)
        {
            // Recursion depth equals tree depth, and each nested iterator adds overhead for deep
            // trees.
            foreach (var innerChild in child.GetSqlExecutionStepsInTree(owner, executionOptions))
            {
                yield return innerChild;
            }
        }
    }

    /// <summary>
    ///     Gets the path to the top via labels separated by 'x &gt; y &gt; z'.
    /// </summary>
    /// <param name="owner">Owner for audits.</param>
    /// <param name="executionOptions">Options influencing execution.</param>
    /// <returns>Path to top via labels.</returns>
    public String GetLabelPathToTop(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // The path runs from this step upward to the root, so the leaf appears first.
        var result = new StringBuilder(128);

        var current = this;

        do
        {
            // AppendSeparated is expected to add the separator only between entries.
            result.AppendSeparated(current.Id, " -> ");

            result.Append(" ");
            result.Append(current.Alias);
            result.Append(": ");
            result.Append(current.Description);

            // The walk follows Parent references, not ParentId. A deserialized step, whose Parent
            // is ignored by the serializers, only ever shows itself.
            current = current.Parent;
        }
        while (current != null);

        return result.ToString();
    }
}
