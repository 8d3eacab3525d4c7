using System;
using System.Collections.Generic;

namespace Draritix.Basics;

/// <summary>
/// One node of a running statement's progress tree.
///
/// The node holds the progress of only its own operator; the tree mirrors the
/// operator tree. A read slot (<see cref="RowsPerSecond" />, <see cref="BytesPerSecond" />)
/// is derived from the rows or bytes that slot delivered, so a slot that received
/// nothing says nothing: it reads <c>0</c>, not a rate diluted over the statement's
/// lifetime.
/// </summary>
public sealed class ProgressNode
{
    #region Identity

    /// <summary>
    /// Unique and stable for the lifetime of this statement.
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Parent node, or <c>null</c> for the root.
    /// </summary>
    public long? ParentId { get; set; }

    /// <summary>
    /// Depth in the tree, root is 0.
    /// </summary>
    public int Depth { get; set; }

    #endregion Identity

    #region What this is

    public ProgressOperatorKind Kind { get; set; }

    public ProgressNodeState State { get; set; }

    /// <summary>
    /// Name in plain language: "SQL execution", "Server request",
    /// "Connections for alias MyAlias", "Calls with alias MyAlias".
    /// </summary>
    public string Title { get; set; } = "";

    /// <summary>
    /// Concrete detail in normal English; refreshed while running where the
    /// detail changes.
    /// </summary>
    public string? Subtitle { get; set; }

    /// <summary>
    /// One sentence what this step is about, relating it to the rest of the
    /// statement; written by the statement / function / operator itself.
    /// May be <c>null</c> when nothing specific was registered.
    /// </summary>
    public string? Description { get; set; }

    /// <summary>
    /// Parameter values in English, written by the step itself (e.g.
    /// "PATIENT_ID = 2207, PATIENT_ID = 501"); <c>null</c> when the step has
    /// no meaningful parameter values.
    /// </summary>
    public string? Parameters { get; set; }

    /// <summary>
    /// One sentence what this step is about, in maximally simple language; for
    /// non-SQL statements and non-SQL calls on an alias this holds the HTTP
    /// method and the path. May be <c>null</c> when nothing specific was
    /// registered.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public string? StepDescription { get; set; }

    /// <summary>
    /// Parameter values of this step in maximally simple language (e.g.
    /// "PATIENT_ID = 2207, PATIENT_ID = 501"); <c>null</c> when the step has
    /// no meaningful parameter values.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public string? StepParameters { get; set; }

    /// <summary>
    /// How far the peeking of the consumer reaches.
    /// </summary>
    public ProgressPace Pace { get; set; }

    /// <summary>
    /// While a read reports as a stop: the value of the row that covered it,
    /// else <c>null</c>.
    /// </summary>
    public string? FreezeOnValue { get; set; }

    /// <summary>
    /// Rows to peek ahead, <c>-1</c> for all.
    /// </summary>
    public long StopAfterRows { get; set; } = -1;

    /// <summary>
    /// Whether a read of this node is peeking.
    /// </summary>
    public bool IsPeeking { get; set; }

    #endregion What this is

    #region Data flow

    public long RowsReceived { get; set; }

    /// <summary>
    /// Nodes folded into this one, <c>0</c> when none.
    /// </summary>
    public int FoldedNodes { get; set; }

    /// <summary>
    /// Count of unique tree nodes represented by the fold-key of this unique node.
    /// </summary>
    public int FoldedStepCount { get; set; }

    /// <summary>
    /// Number of nodes merged into this node, zero or one when not merged.
    /// </summary>
    public int MergedCount { get; set; }

    /// <summary>
    /// The source steps merged into this node, including this node first;
    /// empty when not merged. Carried by every node, so each step of a merged
    /// set can name the merged step and point at its aggregate without
    /// searching the tree.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public List<ProgressNode> MergedNodes { get; private set; } = new();

    /// <summary>
    /// This node's 1-based place within <see cref="MergedNodes" />, ordered by the
    /// step's own start time; <c>0</c> when the node is not merged.
    /// </summary>
    public int MergedOrdinal { get; set; }

    /// <summary>
    /// Folded steps, if applicable.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public ProgressNode? Summarised { get; set; }

    /// <summary>
    /// Busy-time measurements.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public ProgressBusyTime? BusyTime { get; set; }

    /// <summary>
    /// Is this node foldable (is the empty result of the node the same disregarding its parameter values)?
    /// </summary>
    public bool IsFoldable { get; set; }

    #endregion Data flow

    #region Where the work goes

    /// <summary>
    /// Normalised name of the object the step works on (view, table, endpoint); <c>null</c> for steps that address no object.
    /// </summary>
    public string? ObjectName { get; set; }

    /// <summary>
    /// Alias under which the statement brought the object in, if separate from the object name.
    /// </summary>
    public string? TableAlias { get; set; }

    /// <summary>
    /// The statement's alias or provider alias the work runs under; <c>null</c> for the root and work without an alias.
    /// </summary>
    public string? Alias { get; set; }

    /// <summary>
    /// Instant the operator was opened, UTC; <c>null</c> while not open.
    /// </summary>
    public DateTime? StartedUtc { get; set; }

    /// <summary>
    /// Instant the operator was closed or the statement failed, UTC; <c>null</c> while it runs.
    /// </summary>
    public DateTime? EndedUtc { get; set; }

    /// <summary>
    /// Milliseconds the operator was open.
    /// </summary>
    public double ElapsedMs { get; set; }

    /// <summary>
    /// Milliseconds of true CPU work by the step's own thread while it ran; <c>null</c> outside Windows.
    /// </summary>
    public double? DurationCpuMs { get; set; }

    /// <summary>
    /// Milliseconds the step spent on I/O; <c>null</c> outside Windows.
    /// </summary>
    public double? DurationIoMs { get; set; }

    /// <summary>
    /// The part of the step's time the step cannot work during.
    /// </summary>
    public double? DurationSleepMs { get; set; }

    /// <summary>
    /// Milliseconds the request waited serving refusals.
    /// </summary>
    public double DurationSleepLimiterMs { get; set; }

    /// <summary>
    /// Milliseconds the request waited on buffer admission.
    /// </summary>
    public double DurationSleepRefusedMs { get; set; }

    /// <summary>
    /// Milliseconds the client's own thread waited on buffer admission.
    /// </summary>
    public double DurationSleepBufferMs { get; set; }

    /// <summary>
    /// Milliseconds the request waited for the consumer to ask for more rows.
    /// </summary>
    public double DurationSleepPacedMs { get; set; }

    /// <summary>
    /// Milliseconds the production waited for a package to be produced.
    /// </summary>
    public double DurationSleepStarvedMs { get; set; }

    /// <summary>
    /// How many garbage collections ran while the step ran, in generation 0; <c>null</c> when the host reported none.
    /// </summary>
    public int? GcCollectionsGeneration0 { get; set; }

    /// <summary>
    /// How many garbage collections ran while the step ran, in generation 1; <c>null</c> when the host reported none.
    /// </summary>
    public int? GcCollectionsGeneration1 { get; set; }

    /// <summary>
    /// How many garbage collections ran while the step ran, in generation 2; <c>null</c> when the host reported none.
    /// </summary>
    public int? GcCollectionsGeneration2 { get; set; }

    /// <summary>
    /// Milliseconds the step's own threads were held by the host's garbage collector while the step ran; <c>null</c> when the host reported none.
    /// </summary>
    public double? GcPauseMs { get; set; }

    /// <summary>
    /// The garbage collections the step's own threads waited out, added to the step's
    /// accrued totals; every argument not given is left alone.
    /// </summary>
    public void AddGarbageCollections(int? generation0, int? generation1, int? generation2, double? pauseMs)
    {
        // A null argument means "not reported" and leaves the total alone, so a total that was
        // never reported stays null. The first reported value counts up from zero. For example, a
        // null total plus 3 gives 3, and that 3 plus another null stays 3.
        GcCollectionsGeneration0 = generation0 is null ? GcCollectionsGeneration0 : (GcCollectionsGeneration0 ?? 0) + generation0.Value;
        // This follows the same rule as generation 0, and each generation accrues on its own.
        // Reporting only generation 2 does not change this total, even from null to zero.
        GcCollectionsGeneration1 = generation1 is null ? GcCollectionsGeneration1 : (GcCollectionsGeneration1 ?? 0) + generation1.Value;
        // This follows the same rule. The addition is unchecked, so a very large running count
        // would wrap around instead of throwing.
        GcCollectionsGeneration2 = generation2 is null ? GcCollectionsGeneration2 : (GcCollectionsGeneration2 ?? 0) + generation2.Value;
        // The pause time accrues as a double in the same way. A null stays null until the first
        // reported pause, for example 1.5 ms plus 2.5 ms gives 4 ms.
        GcPauseMs = pauseMs is null ? GcPauseMs : (GcPauseMs ?? 0D) + pauseMs.Value;
    }

    /// <summary>
    /// Milliseconds the client thread was blocked on fetches during the step's
    /// work; <c>null</c> where not measured.
    /// </summary>
    public double? RowsOutAwaitedMs { get; set; }

    /// <summary>
    /// The part of <see cref="RowsOutAwaitedMs" /> that fell in the node's own
    /// serving windows.
    /// </summary>
    public double? RowsOutAwaitedInWindowMs { get; set; }

    /// <summary>
    /// Milliseconds this step consumed itself, beyond what its children made it wait for.
    /// </summary>
    public double OwnMs { get; set; }

    /// <summary>
    /// The part of <see cref="OwnMs" /> that fell in the node's serving window.
    /// </summary>
    public double OwnInWindowMs { get; set; }

    /// <summary>
    /// Rows this step's operator consumed from its source; <c>null</c> for steps that have no source.
    /// </summary>
    public long? RowsIn { get; set; }

    /// <summary>
    /// Rows this step's operator delivered to its own consumer; for a table this is the number of rows read.
    /// </summary>
    public long? RowsOut { get; set; }

    /// <summary>
    /// Columns the step consumed per row; <c>null</c> where not measured.
    /// </summary>
    public int? ColumnsIn { get; set; }

    /// <summary>
    /// Columns the step delivered per row; <c>null</c> where not measured, like <see cref="ColumnsIn" />.
    /// </summary>
    public int? ColumnsOut { get; set; }

    #endregion Where the work goes

    #region Work and errors

    /// <summary>
    /// Calls issued, including aborted ones.
    /// </summary>
    public int Calls { get; set; }

    /// <summary>
    /// Calls currently in flight.
    /// </summary>
    public int CallsInFlight { get; set; }

    public int CallsFailed { get; set; }

    public string? FailedMessageCode { get; set; }

    #endregion Work and errors

    #region Network (aliases)

    /// <summary>
    /// Uncompressed request bytes sent to the endpoint, summed across all calls; <c>0</c> for steps that move no network data.
    /// </summary>
    public long BytesSent { get; set; }

    /// <summary>
    /// Uncompressed response bytes received from the endpoint, summed across all calls.
    /// </summary>
    public long BytesReceived { get; set; }

    /// <summary>
    /// Calls made to the endpoint; <c>0</c> for steps that move no network data.
    /// </summary>
    public long RoundTrips { get; set; }

    /// <summary>
    /// Bytes moved per second.
    /// </summary>
    public double BytesPerSecond { get; set; }

    /// <summary>
    /// Rows moved per second.
    /// </summary>
    public double RowsPerSecond { get; set; }

    /// <summary>
    /// calls answered from the alias cache, not over the wire; <c>0</c> for non-alias steps.
    /// </summary>
    public int CallsFromCache { get; set; }

    #endregion Network (aliases)

    #region Connections

    /// <summary>
    /// Alias of the data container the operator works on.
    /// </summary>
    public string? DataContainerAlias { get; set; }

    /// <summary>
    /// Name of the provider library the data container's alias resolves to; <c>null</c> where the operator relies on no provider.
    /// </summary>
    public string? ProviderName { get; set; }

    /// <summary>
    /// <see cref="ProviderName" /> when it adds information over <see cref="DataContainerAlias" />, else <c>null</c> rather than restating it.
    /// </summary>
    public string? ProviderNameUnlessSameAsAlias
    {
        get
        {
            // ProviderName is shown only when it differs from the alias, ignoring case. With alias
            // "Sales" and provider "sales" this returns null, and with provider "Http" it returns
            // "Http".
            if (ProviderName != null
                && !string.Equals(ProviderName, DataContainerAlias, StringComparison.OrdinalIgnoreCase))
            {
                // This is also reached when DataContainerAlias is null, because string.Equals then
                // returns false for any provider name that is not null.
                return ProviderName;
            }

            // This returns null both when no provider is set and when the provider repeats the
            // alias, so a caller cannot tell the two cases apart.
            return null;
        }
    }

    /// <summary>
    /// Partitions the fact range is split into; <c>0</c> for steps that take no data from the file operations.
    /// </summary>
    public long PartitionsTotal { get; set; }

    /// <summary>
    /// Partitions waiting their turn on the reader slots.
    /// </summary>
    public long PartitionsQueued { get; set; }

    /// <summary>
    /// Partitions currently being fetched or decoded.
    /// </summary>
    public long PartitionsActive { get; set; }

    /// <summary>
    /// Partitions fully delivered.
    /// </summary>
    public long PartitionsDone { get; set; }

    /// <summary>
    /// Partitions that raised an error, delivered or not; <c>0</c> for steps with <see cref="PartitionsTotal" /> <c>0</c>.
    /// </summary>
    public long PartitionsFailed { get; set; }

    public long ReadersMax { get; set; }

    /// <summary>
    /// Decoded rows held by the step, waiting for the consumer or for an ordered delivery to pass them.
    /// </summary>
    public long RowsBuffered { get; set; }

    /// <summary>
    /// High-water mark of <see cref="RowsBuffered" />; <c>0</c> where nothing of the kind is wired up.
    /// </summary>
    public long RowsBufferedMax { get; set; }

    /// <summary>
    /// The work unit the step's operator turns its work into; files produce partitions, a data container does not.
    /// </summary>
    public SqlExecutionWorkUnit WorkUnit { get; set; }

    /// <summary>
    /// Known total of <see cref="BytesDone" />; <c>0</c> where the step does not measure its progress in bytes.
    /// </summary>
    public long BytesTotal { get; set; }

    /// <summary>
    /// Bytes of <see cref="BytesTotal" /> already through.
    /// </summary>
    public long BytesDone { get; set; }

    /// <summary>
    /// Bytes through per second over the step's life.
    /// </summary>
    public double BytesDonePerSecond { get; set; }

    /// <summary>
    /// Seconds left at the current <see cref="BytesDonePerSecond" />.
    /// </summary>
    public double? SecondsLeft { get; set; }

    /// <summary>
    /// The step's own file reads.
    /// </summary>
    public SqlExecutionFileReads? FileReads { get; set; }

    /// <summary>
    /// Milliseconds spent enumerating the folder's files, dataset or bucket; <c>null</c> where not applicable.
    /// </summary>
    public double? ListingMs { get; set; }

    /// <summary>
    /// Milliseconds spent choosing and sizing the files to read; <c>null</c> as for <see cref="ListingMs" />.
    /// </summary>
    public double? ChoosingMs { get; set; }

    /// <summary>
    /// Share of the statement's time taken by this step.
    /// </summary>
    public double ShareOfStatement { get; set; }

    #endregion Connections

    #region Relationships

    /// <summary>
    /// Children is left out of both JSON serialisers, so a serialised node is flat. The tree has to
    /// be rebuilt from Id and ParentId.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public List<ProgressNode> Children { get; private set; } = new();

    /// <summary>
    /// A copy of this node with its own <see cref="Children" /> list, reusing all else: the copy's tree can gain nodes and lose them without
    /// the copy's siblings or parents knowing.
    /// </summary>
    public ProgressNode CloneWithOwnChildren()
    {
        // MemberwiseClone copies only references, so the clone and this node share every list and
        // reference-typed member until the lines below replace one. A list left shared means that
        // adding or removing on the clone changes this node as well.
        var clone = (ProgressNode)MemberwiseClone();
        // The clone gets its own child list but holds the same child instances. Adding or removing
        // a child on either side leaves the other's tree as it was, but changing a child's own
        // fields shows through both.
        clone.Children = new List<ProgressNode>(Children);
        // MergedNodes is copied here too, so this clone can change its merged set without changing
        // the set of the node it came from. The entries are still the same node objects, so the
        // clone's list still includes this original node.
        clone.MergedNodes = new List<ProgressNode>(MergedNodes);
        return clone;
    }

    /// <summary>
    /// A copy of this node with its own <see cref="ServedNodeIds" /> list, reusing all else: each step of a
    /// merge folds its own server requests into its own list, without touching the shared list of any sibling.
    /// </summary>
    public ProgressNode CloneWithOwnServedNodeIds()
    {
        // This clone replaces only ServedNodeIds. It keeps the same Children and MergedNodes lists
        // as the source, so a change to either one on the clone also changes the source.
        var clone = (ProgressNode)MemberwiseClone();
        // The ids are long values, so the new list is fully independent of the source. Each step
        // of a merge can then add its own served ids without the other steps seeing them.
        clone.ServedNodeIds = new List<long>(ServedNodeIds);
        return clone;
    }

    /// <summary>
    /// The node's own limiters.
    /// </summary>
    public List<ProgressLimiter> Limiters { get; } = new();

    /// <summary>
    /// Calls the call budget refused.
    /// </summary>
    public int Refusals { get; set; }

    /// <summary>
    /// Ids of the nodes served by this node.
    /// </summary>
    public List<long> ServedNodeIds { get; private set; } = new();

    #endregion Relationships

    #region Derived

    /// <summary>
    /// BytesMoved is excluded only from System.Text.Json. Newtonsoft.Json still writes it, and
    /// because it has no setter it cannot be read back in.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public long BytesMoved => BytesReceived + BytesSent;

    /// <summary>
    /// The fact range reads more than one partition.
    /// </summary>
    public bool IsOverPartitions => PartitionsTotal > 1;

    /// <summary>
    /// Whether the operator held buffered rows at any point.
    /// </summary>
    public bool HasBuffer => RowsBufferedMax > 0;

    /// <summary>
    /// The step's data access runs over the source system's file operations.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsOverFiles => WorkUnit == SqlExecutionWorkUnit.Files;

    #endregion Derived

    /// <summary>
    /// The N0 format gives grouped whole numbers, for example 1234567 becomes "1,234,567" under an
    /// English culture. A null RowsOut prints as an empty string, leaving "#7 Scan [] Running:
    /// rows". The output depends on the current culture.
    /// </summary>
    public override string ToString() =>
        $"#{Id:N0} {Title} [{Alias}] {State}: {RowsOut:N0} rows, " +
        $"{ElapsedMs:N0} ms, {Calls:N0} calls, {BytesReceived:N0} bytes received";
}
