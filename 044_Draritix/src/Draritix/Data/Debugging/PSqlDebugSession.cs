using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using Draritix.Basics;
using Draritix.Sql;
using Draritix.Sql.V1.Debugging;
using CoreFileUtility=Draritix.Basics.FileBasicUtility;

namespace Draritix.Data.Debugging;

/// <summary>
/// One PSQL <i>run</i>: the debugger state of a statement and its workers.
/// </summary>
/// <remarks>
/// <para>
/// Construct it, set breakpoints and <see cref="Attach">attach</see> it to the execution options of
/// the statement. When a breakpoint or step fires a paused event is published and the thread waits
/// until it is told to go on.
/// </para>
/// <para>
/// Every method that controls the run may be called from any thread.
/// </para>
/// </remarks>
public sealed partial class PSqlDebugSession : PSqlDebugContext, IDisposable, IPSqlDebugIoRecorder, IPSqlDebugIoObserver
{
    /// <summary>
    /// Version of the coverage record file.
    /// </summary>
    public const int CoverageVersion= 1;

    private const string CoverageKind= "draritix-psql-debugger-coverage";

    private int coverageWritten;
    private bool collectCoverage;

    private static int runCounter;

    /// <summary>
    /// Gets or sets whether <see cref="PSqlStepPoint"/>s will be counted. Off by default.
    /// </summary>
    public bool CollectCoverage
    {
        get
        {
            return this.collectCoverage;
        }
        set
        {
            lock (this.stateLock)
            {
                this.collectCoverage= value;
                this.UpdateMode();
            }
        }
    }

    /// <summary>
    /// Gets or sets the file the coverage is written to when the run ends, or null when it is not.
    /// </summary>
    /// <remarks>
    /// <para>
    /// When the run covered several sources, each gets its own file, the name of the source added
    /// before the extension. Written once.
    /// </para>
    /// </remarks>
    public string?
        CoveragePath
    {
        get;
        set;
    }

    private void CountCoverage(PSqlStepPoint stepPoint)
    {
        Interlocked.Increment(
            ref this.coverage.GetOrAdd(stepPoint, _ => new StrongBox<long>()).Value);
        // Marks the unit as run so it gets a record even when no other source of known units lists
        // it.
        this.coveredUnits.TryAdd(stepPoint.Unit, true);
    }

    private long GetCoverageCount(PSqlStepPoint stepPoint)
    {
        // A step point never reached has no box yet and counts as 0; Interlocked.Read keeps the
        // 64-bit read whole while other threads increment.
        return
            this.coverage.TryGetValue(stepPoint, out StrongBox<long>? count)
                ? Interlocked.Read(ref count.Value)
                : 0;
    }

    private static string
        CoverageSourceName(PSqlDebugUnit unit)
    {
        // Units without a source are grouped under this fixed name, so all of them share one
        // record and one file.
        return unit.Source?.Name ?? "command line";
    }

    /// <summary>
    /// Gets the coverage of this run, one record per source the covered
    /// <see cref="PSqlDebugUnit">Units</see> were compiled from.
    /// </summary>
    /// <remarks>
    /// <para>
    /// A JSON document per source, kind <c>draritix-psql-debugger-coverage</c>, version 1:
    /// </para>
    /// <code>
    /// {
    ///   "kind": "draritix-psql-debugger-coverage",
    ///   "version": 1,
    ///   "run": "&lt;run id&gt;",
    ///   "source": "&lt;source name&gt;",
    ///   "lines": [ { "line": 1, "count": 3 } ],
    ///   "neverRan": [ 5 ],
    ///   "units": [ { "unit": "A", "kind": "program", "statements": 3, "ran": 2 } ],
    ///   "branches": [ { "line": 7, "unit": "A", "statement": "if", "count": 2,
    ///                   "arms": [ { "line": 9, "statement": "leave", "count": 0 } ] } ]
    /// }
    /// </code>
    /// <para>
    /// <c>lines</c> holds per first line of a statement the highest count of the statements
    /// starting there; <c>neverRan</c> the lines whose count is 0; <c>units</c> per unit the number
    /// of statements and how many of them ran; <c>branches</c> the count of every <c>if</c>,
    /// <c>case</c> and <c>loop</c> with its arms, and of every handler.
    /// </para>
    /// </remarks>
    public IReadOnlyDictionary<string, JsonObject>
        GetCoverage()
    {
        // The union of the units that ran and the units known to the session, so units that never
        // ran still show up with zero counts and fill neverRan.
        HashSet<PSqlDebugUnit> units= new HashSet<PSqlDebugUnit>(this.coveredUnits.Keys);

        foreach (PSqlDebugUnit unit in GetKnownUnits())
        {
            units.Add(unit);
        }

        // Source names differing only in case land in one group and one record, matching the
        // case-insensitive grouping order below.
        Dictionary<string, JsonObject> result= new Dictionary<string, JsonObject>(
            StringComparer.OrdinalIgnoreCase);

        // Groups by source name with the default comparer, so names differing only in case form
        // two groups that write to one key; the later group replaces the earlier one.
        foreach (IGrouping<string, PSqlDebugUnit> bySource in units.GroupBy(CoverageSourceName)
            .OrderBy(g
                => g.Key, StringComparer.OrdinalIgnoreCase))
        {
            // Sorted so the lines array comes out in line order without a later sort.
            SortedDictionary<int, long> lines= new SortedDictionary<int, long>();
            JsonArray units2= new JsonArray();
            JsonArray branches= new JsonArray();

            //
            // Per unit of the source, in name order: the line counts, the unit record and its
            // branches.
            //
            foreach (PSqlDebugUnit unit in
                bySource
                    .OrderBy(unit
                        => unit.Name, StringComparer.OrdinalIgnoreCase))
            {
                // Pass step points are left out.
                List<PSqlStepPoint> steps= unit.StepPoints
                    .Where(sp => sp.Kind!= PSqlStepPointKind.Pass).ToList();

                foreach (PSqlStepPoint stepPoint in steps)
                {
                    long count= GetCoverageCount(stepPoint);

                    // Several statements may start on one line; the line keeps the highest count.
                    // For example, counts 3 and 0 on line 7 give 3, so the line is not in
                    // neverRan.
                    lines[stepPoint.SourceFirstLine]
                        =
                        lines.TryGetValue(stepPoint.SourceFirstLine, out long best)
                        ? Math.Max(best, count)
                        : count;
                }

                // "statements" and "ran" count only non-pass step points, the same set the lines
                // are built from.
                units2.Add(
                    new JsonObject
                        { ["unit"]= unit.Name, ["kind"]= unit.Kind.ToString()
                            .ToLowerInvariant(), ["statements"]= steps.Count, ["ran"]
                                =
                                steps.Count(
                                    sp
                                        =>
                                        GetCoverageCount(sp)
                                        >
                                        0)
                        });

                // The arms of a branching statement are the step points whose parent is that exact
                // statement object; nested statements deeper down are not arms.
                foreach (PSqlStepPoint? branching in
                    steps.Where(sp
                            => sp.StatementKind== "if" || sp.StatementKind== "case"
                               ||
                               sp.StatementKind== "loop"))
                {
                    JsonArray arms= new JsonArray();

                    foreach (PSqlStepPoint? arm in
                        steps.Where(sp => ReferenceEquals(sp.Parent, branching))
                            .OrderBy(sp
                                => sp.SourceFirstLine))
                    {
                        arms.Add(
                            new JsonObject
                                { ["line"]= arm.SourceFirstLine, ["statement"]= arm.StatementKind,
                                    ["count"]= GetCoverageCount(arm) });
                    }

                    branches.Add(
                        new JsonObject { ["line"]= branching.SourceFirstLine, ["unit"]= unit.Name,
                            ["statement"]= branching.StatementKind,
                            ["count"]= GetCoverageCount(branching), ["arms"]
                                =
                                arms });
                }

                // Handlers are listed as branches without arms.
                foreach (PSqlStepPoint handler in
                    steps.Where(sp => sp.Kind== PSqlStepPointKind.Handler))
                {
                    // A handler that is also an if, case or loop would be listed twice.
                    branches.Add(
                        new JsonObject
                            { ["line"]= handler.SourceFirstLine, ["unit"]= unit.Name,
                                ["statement"]= handler.StatementKind,
                                ["count"]= GetCoverageCount(handler) });
                }
            }

            // The count per line, in line order.
            JsonArray lineArray= new JsonArray();

            foreach (KeyValuePair<int, long> line in lines)
            {
                lineArray.Add(
                    new JsonObject { ["line"]= line.Key, ["count"]= line.Value });
            }

            // neverRan is taken from the merged line counts, so a line is listed only when every
            // statement starting on it has a count of 0.
            result[bySource.Key]
                =
                new JsonObject { ["kind"]= CoverageKind, ["version"]= CoverageVersion, ["run"]= Run
                    , ["source"]= bySource.Key, ["lines"]= lineArray, ["neverRan"]
                        =
                        new JsonArray(
                            lines.Where(l => l.Value== 0)
                                .Select<KeyValuePair<int, long>, JsonNode?>(l
                                    => JsonValue.Create(l.Key))
                                .ToArray()), ["units"]= units2, ["branches"]= branches };
        }

        return result;
    }

    /// <summary>
    /// One record per line of every <see cref="GetCoverage"/> record.
    /// </summary>
    public List<PSqlDebugCoverageLine> GetCoverageLines()
    {
        List<PSqlDebugCoverageLine> result= new List<PSqlDebugCoverageLine>();

        // Built from the JSON records, so each line keeps the merged highest count per line and
        // not the count of each statement.
        foreach (KeyValuePair<string, JsonObject> record in GetCoverage())
        {
            if (record.Value["lines"] is JsonArray lines)
            {
                foreach (JsonNode? line in lines)
                {
                    if (line is JsonObject
                        {
                        }
                        entry)
                    {
                        result.Add(
                            new PSqlDebugCoverageLine
                                { Source= record.Key, Line= (int?)(entry["line"]) ?? 0, Count= (long?)(entry["count"]) ?? 0 });
                    }
                }
            }
        }

        return result;
    }

    private void CoverageEnd()
    {
        string? path= this.CoveragePath;

        // Interlocked.Exchange lets only the first caller write, even when the end is reached on
        // several threads; the flag is set only after the other checks pass, so ending without a
        // path or without collection does not use up the single write.
        if (!this.collectCoverage || string.IsNullOrEmpty(path) || Interlocked.Exchange(ref this.coverageWritten, 1)== 1)
        {
            return;
        }

        // The coverage is read once, after the counts stop changing for this write; counts added
        // later are not in the files.
        IReadOnlyDictionary<string, JsonObject> coverage= GetCoverage();

        //
        // One file per source: the path as it is when there is only one source, else the name of
        // the source, made safe for a file name, added before the extension.
        //
        string basePath= path;

        foreach (KeyValuePair<string, JsonObject> record in coverage)
        {
            string next= coverage.Count == 1
                ? basePath
                : Path.Combine(
                    Path.GetDirectoryName(basePath) ?? string.Empty,
                    Path.GetFileNameWithoutExtension(basePath)
                    + "." + new string(
                            Path.GetFileNameWithoutExtension(record.Key)
                                .Select(c => CoreFileUtility.GetPortableInvalidFileNameChars().Contains(c) || c == ' ' ? '_' : c)
                                .ToArray())
                        + Path.GetExtension(basePath));

            // UTF-8 without a byte order mark; an existing file is overwritten. An I/O exception
            // here stops the loop, and the flag above keeps the write from being tried again.
            File.WriteAllText(
                next,
                record.Value.ToJsonString(new JsonSerializerOptions { WriteIndented = true }), new UTF8Encoding(false));

            // Added only after the file was written, so the list holds just the files that exist.
            this.CoverageFiles.Add(next);
        }
    }

    // The count per step point, incremented without the lock.
    private readonly ConcurrentDictionary<PSqlStepPoint, StrongBox<long>> coverage= new ConcurrentDictionary<PSqlStepPoint, StrongBox<long>>();

    // The units that ran.
    private readonly ConcurrentDictionary<PSqlDebugUnit, bool> coveredUnits= new ConcurrentDictionary<PSqlDebugUnit, bool>();

    /// <summary>
    /// Gets the files the coverage has been written to.
    /// </summary>
    public List<string>
        CoverageFiles
    {
        get;
    } = new List<string>();

    private readonly object stateLock= new object();
    private readonly Dictionary<int, BreakpointState> breakpoints= new Dictionary<int, BreakpointState>();
    private readonly Dictionary<PSqlStepPoint, List<BreakpointState>> breakpointsByStepPoint= new Dictionary<PSqlStepPoint, List<BreakpointState>>();
    private readonly BlockingCollection<PSqlDebugEvent> events= new BlockingCollection<PSqlDebugEvent>();
    private readonly Dictionary<int, PausedState> pausedThreads= new Dictionary<int, PausedState>();
    private readonly Dictionary<long, PSqlDebugFrame> workers= new Dictionary<long, PSqlDebugFrame>();
    private readonly CancellationTokenSource stopSource= new CancellationTokenSource();

    private PSqlExceptionSettings exceptionSettings= new PSqlExceptionSettings();

    private PSqlStepFilter[] stepFilters= Array.Empty<PSqlStepFilter>();

    private readonly Dictionary<long, (PSqlStepPoint? Statement, Dictionary<string, string> Touched)> journalWrites= new Dictionary<long, (PSqlStepPoint? Statement, Dictionary<string, string> Touched)>();

    private readonly List<PSqlDebugLoopTable> loopTables= new List<PSqlDebugLoopTable>();
    private readonly Dictionary<(long FrameId, int Kind), OpenPass> openPasses= new Dictionary<(long FrameId, int Kind), OpenPass>();
    private readonly Dictionary<int, WorkerLane> lanes= new Dictionary<int, WorkerLane>();

    private readonly HashSet<string> postMortemKeys= new HashSet<string>(StringComparer.Ordinal);

    private int selectedThreadId;
    private bool allStop;
    private long pausedSinceTimestamp;
    private long pausedTotalTicks;
    private int nextBreakpointId;
    private long eventSequence;
    private StepKind stepKind;
    private int stepThreadId;
    private PSqlDebugFrame stepFrame = null!;
    private PSqlStepPoint stepLoop = null!;
    private bool pauseRequested;
    private bool pauseAtStartPending;
    private bool stopRequested;

    private int ended;

    private const string StopExceptionKey= "draritix-psql-debugger-stop";

    private const int MaximumPassesPerLane= 500;

    private double? parallelOriginMs;

    private GlobalState? lastWorkerOwner;
    private Draritix.Basics.ExecutionOptions? lastWorkerOptions;
    private IProviderManager? lastWorkerManager;

    private int postMortemCount;
    private int nextIoBreakpointId;

    /// <summary>
    /// Kind of the snapshot document.
    /// </summary>
    public const string SnapshotKind= "draritix-psql-debugger-snapshot";

    /// <summary>
    /// Version of the snapshot document.
    /// </summary>
    public const int SnapshotVersion= 1;

    private const int MaxConsoleLines= 50;

    private PSqlDebugPauseReason? lastPauseReason;
    private string? lastPauseMessage;

    private const int MaxIoPerStatement= 20;
    private const int MaxFramesWithIo= 1024;

    private (Exception Exception, PSqlDebugHandler Handler, PSqlStepPoint StepPoint)? pausingException;

    /// <summary>
    /// Default length of a piece.
    /// </summary>
    public const long DefaultPieceLength= 65536L;

    /// <summary>Gets or sets whether only the first post-mortem of each code and
    /// <see cref="PSqlDebugLocation">location</see> is written (on by default).</summary>
    public bool
        PostMortemFirstPerCodeAndLocation
    {
        get;
        set;
    } = true;

    /// <summary>Gets or sets whether a post-mortem is written for a caught exception (on by default).</summary>
    public bool
        PostMortemSwallowed
    {
        get;
        set;
    } = true;

    /// <summary>Gets the files the post-mortems have been written to.</summary>
    public List<string>
        PostMortemFiles
    {
        get;
    } = new List<string>();

    private readonly System.Collections.Concurrent.ConcurrentDictionary<PSqlDebugUnit,
        PSqlDebugUnitCounters> counters= new System.Collections.Concurrent.ConcurrentDictionary<PSqlDebugUnit,
        PSqlDebugUnitCounters>();

    /// <summary>Gets or sets whether the <see cref="PSqlDebugUnitCounters">counters</see> are kept
    /// (on by default).</summary>
    public bool
        CollectResourceUse
    {
        get;
        set;
    } = true;

    private readonly Dictionary<int, PSqlIoBreakpoint> ioBreakpoints= new Dictionary<int, PSqlIoBreakpoint>();
    private readonly LinkedList<string> console= new LinkedList<string>();

    /// <summary>
    /// Gets or sets the name of the product.
    /// </summary>
    public string
        ProductName
    {
        get;
        set;
    }= "Draritix UniversalSQL " + typeof(PSqlDebugSession).Assembly.GetName()
        .Version?.ToString(2);

    /// <summary>
    /// Gets or sets whether statement text and variable values shown in
    /// <see cref="PSqlDebugEvent"/>s are masked (on by default).
    /// </summary>
    public bool
        MaskPersonalData
    {
        get;
        set;
    }= true;

    private readonly Dictionary<long, (PSqlStepPoint Statement, JsonArray Rows)> statementIo= new Dictionary<long, (PSqlStepPoint Statement, JsonArray Rows)>();
    private readonly Dictionary<int, PSqlDebugWatch> watches= new Dictionary<int, PSqlDebugWatch>();
    private readonly List<(PSqlDebugFrame Frame, PSqlVariable Variable, string Value)> dataBreakpoints= new List<(PSqlDebugFrame Frame, PSqlVariable Variable, string Value)>();
    private Dictionary<string, string> previousValues= new Dictionary<string, string>();
    private Dictionary<string, string> currentValues= new Dictionary<string, string>();

    private int nextWatchId;
    private int changedByHand;
    private int evaluatingThreadId;
    private int evaluationIoOperations;

    /// <summary>
    /// Gets or sets the I/O budget of an evaluation (10 by default).
    /// </summary>
    public int
        EvaluationIoBudget
    {
        get;
        set;
    }= 10;

    /// <summary>
    /// Creates a session.
    /// </summary>
    /// <param name="pauseAtStart">
    /// If true, the run pauses at the first statement before it does anything.
    /// </param>
    public PSqlDebugSession(bool pauseAtStart= false)
    {
        // Numbers the runs within the process and adds four random hex digits, so runs from
        // different processes are unlikely to share an id; x4 pads to at least four digits and
        // grows past 0xffff.
        this.Run= "r-" + Interlocked.Increment(ref runCounter).ToString("x4", CultureInfo.InvariantCulture) + "-"
            + Guid.NewGuid().ToString("N").Substring(0, 4);
        // The flag is set here, before UpdateMode, so the first mode already accounts for the
        // pause at the start.
        this.pauseAtStartPending= pauseAtStart;
        this.NotifyExceptions= true;
        this.UpdateMode();
    }

    /// <summary>
    /// Gets the identifier of this run, given to each of its events and coverage records.
    /// </summary>
    public string
        Run
    {
        get;
    }

    /// <summary>Occurs for every <see cref="PSqlDebugEvent"/>, on the thread that raised it.</summary>
    public event Action<PSqlDebugEvent>?
        EventRaised;

    /// <summary>Gets a value indicating whether a thread is paused.</summary>
    public bool
        IsPaused
    {
        get
        {
            lock (this.stateLock)
            {
                return this.pausedThreads.Count > 0;
            }
        }
    }

    /// <summary>
    /// Gets the <see cref="PSqlDebugLocation">location</see> the selected worker is paused at, or null.
    /// </summary>
    public PSqlDebugLocation?
        PausedAt
    {
        get
        {
            lock (this.stateLock)
            {
                return
                    this.pausedThreads.TryGetValue(this.selectedThreadId, out PausedState? paused)
                    ? paused.Location
                    : null;
            }
        }
    }

    /// <summary>
    /// Gets the <see cref="PSqlDebugFrame.Worker">worker</see> that is selected, or 0 when the
    /// selected thread is not paused.
    /// </summary>
    public int
        SelectedWorker
    {
        get
        {
            lock (this.stateLock)
            {
                return
                    this.pausedThreads.TryGetValue(this.selectedThreadId, out PausedState? paused)
                    ? paused.Frame.
                        Worker
                    : 0;
            }
        }
    }

    /// <summary>Selects the <see cref="PSqlDebugFrame.Worker">worker</see>. False when no thread of
    /// that worker is paused.</summary>
    public bool
        SelectWorker(int worker)
    {
        lock (this.stateLock)
        {
            foreach (PausedState paused in this.pausedThreads.Values)
            {
                if (paused.Frame.
                        Worker== worker)
                {
                    this.selectedThreadId= paused.ThreadId;
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>Gets the paused and the running workers, ordered by worker.</summary>
    public PSqlDebugFrameInfo[]
        GetWorkers()
    {
        lock (this.stateLock)
        {
            List<PSqlDebugFrameInfo> result= new List<PSqlDebugFrameInfo>();

            foreach (PausedState paused in this.pausedThreads.Values)
            {
                result.Add(
                    new PSqlDebugFrameInfo {FrameId= paused.Frame.
                                                Id, Depth= paused.Frame.
                                                    Depth, Worker= paused.Frame.
                                                        Worker, Location= paused.Location, State= "paused"});
            }

            foreach (PSqlDebugFrame frame in this.workers.Values)
            {
                if (!this.pausedThreads.ContainsKey(frame.ManagedThreadId))
                {
                    result.Add(
                        new PSqlDebugFrameInfo {FrameId= frame.Id, Depth= frame.Depth, Worker= frame.Worker, Location= frame.Current== null
                            ? null
                                : GetLocation(frame, frame.Current), State= "running"});
                }
            }

            return result.OrderBy(f => f.Worker).ToArray();
        }
    }

    /// <summary>
    /// Registers an entered <see cref="PSqlDebugFrame"/>; a frame of a worker is tracked as such.
    /// </summary>
    public override void OnFrameEntered(GlobalState owner, PSqlDebugFrame frame)
    {
        this.JournalFrame(frame, true);

        if (frame.Worker != 0)
        {
            lock (this.stateLock)
            {
                this.workers[frame.Id]= frame;

                if (frame.SessionManager!= null)
                {
                    this.NoteWorkerSession(owner, frame);
                }
            }
        }
    }

    /// <summary>
    /// Registers a left <see cref="PSqlDebugFrame"/>; a frame of a worker is no longer tracked.
    /// </summary>
    public override void OnFrameLeft(GlobalState owner, PSqlDebugFrame frame)
    {
        // The loop and parallel state of the frame is settled before the frame leaves the journal
        // and the worker table.
        this.LoopFrameLeft(frame);
        this.JournalFrame(frame, false);

        if (frame.Worker != 0)
        {
            this.ParallelFrameLeft(frame);

            lock (this.stateLock)
            {
                this.workers.Remove(frame.Id);
            }
        }
    }

    /// <summary>Gets the time the run has spent paused.</summary>
    public override TimeSpan GetPausedTime()
    {
        lock (this.stateLock)
        {
            long ticks= this.pausedTotalTicks;

            // While any thread is paused, the time since the pause began is counted too, so the
            // result grows during a pause without waiting for a resume.
            if (this.pausedThreads.Count > 0)
            {
                ticks += Stopwatch.GetTimestamp() - this.pausedSinceTimestamp;
            }

            // Converts Stopwatch ticks to TimeSpan ticks, since Stopwatch.Frequency need not be 10
            // MHz. For example, at a frequency of 1,000,000 one Stopwatch tick is 10 TimeSpan
            // ticks.
            return TimeSpan.FromTicks((long)(ticks* (TimeSpan.TicksPerSecond / (double)Stopwatch.Frequency)));
        }
    }

    /// <summary>
    /// Gets whether the run has ended.
    /// </summary>
    public bool HasEnded
    {
        get
        {
            return System.Threading.Volatile.Read(ref this.ended)!= 0;
        }
    }

    /// <summary>Hooks the statement up to the session.</summary>
    /// <remarks>
    /// <para>
    /// The execution options are cloned, the original is not changed; the clone is the one to execute.
    /// </para>
    /// </remarks>
    /// <param name="owner">
    /// The owner of the execution.
    /// </param>
    /// <param name="executionOptions">
    /// The execution options to clone.
    /// </param>
    /// <param name="source">
    /// The file the statement comes from, if it comes from one.
    /// </param>
    /// <returns>The execution options of the statement to execute.</returns>
    public Draritix.Basics.ExecutionOptions Attach(GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, PSqlStatementSource? source= null)
    {
        // The caller's options stay untouched, so they can be used again without the debugger
        // hooked up.
        Draritix.Basics.ExecutionOptions attached= executionOptions.Clone(owner, executionOptions, "Attach");

        attached.PSqlDebugContext= this;
        attached.StatementSource= source;

        return attached;
    }

    /// <summary>Takes the next <see cref="PSqlDebugEvent"/>, waiting up to the timeout.</summary>
    /// <returns>True if an event came; false on the timeout.</returns>
    public bool TryTakeEvent(out PSqlDebugEvent debugEvent, TimeSpan timeout)
    {
        if (this.events.TryTake(out PSqlDebugEvent? next, timeout))
        {
            debugEvent= next;
            return true;
        }

        // On the timeout the out value is an empty event, not null, so callers must check the
        // return value.
        debugEvent= new PSqlDebugEvent();

        return false;
    }

    /// <summary>Waits for the next <see cref="PSqlDebugEvent"/> of that
    /// <paramref name="kind"/>. Other events are consumed on the way.</summary>
    /// <returns>The event, or null on the timeout.</returns>
    public PSqlDebugEvent? WaitForEvent(PSqlDebugEventKind kind, TimeSpan timeout)
    {
        DateTime expireUtc= DateTime.UtcNow+ timeout;

        while (true)
        {
            // The remaining time is worked out again each turn, so events of other kinds do not
            // stretch the overall wait past the timeout.
            TimeSpan residual= expireUtc- DateTime.UtcNow;

            if (residual <= TimeSpan.Zero)
            {
                return null;
            }

            // Events of other kinds are taken off the queue and dropped; they are not put back.
            if (this.events.TryTake(out PSqlDebugEvent? debugEvent, residual)&& debugEvent.Kind== kind)
            {
                return debugEvent;
            }
        }
    }

    private PSqlDebugEvent RaiseEvent(PSqlDebugEventKind kind, PSqlDebugLocation? location= null, PSqlDebugPauseReason? reason= null, string? message= null, Action<PSqlDebugEvent>?
        fill= null)
    {
        // The sequence number comes from Interlocked, so it rises over all threads, but events may
        // still reach the queue out of sequence order.
        PSqlDebugEvent debugEvent= new PSqlDebugEvent
            {Sequence= Interlocked.Increment(ref this.eventSequence), TakenUtc= DateTime.UtcNow, Run= this.Run, Kind= kind, Reason= reason, Location= location, Message= message}
        ;

        fill?.Invoke(debugEvent);

        // The event reaches the console, the journal and the subscribers before it is queued; a
        // subscriber that throws keeps it out of the queue.
        this.AppendConsole(debugEvent);
        this.JournalEvent(debugEvent);

        this.EventRaised?.Invoke(debugEvent);

        // Once adding is completed, events still reach the subscribers but are no longer queued.
        // The check and the Add are not one atomic step.
        if (!this.events.IsAddingCompleted)
        {
            this.events.Add(debugEvent);
        }

        return debugEvent;
    }

    internal static PSqlDebugLocation GetLocation(PSqlDebugFrame frame, PSqlStepPoint stepPoint)
    {
        return
            new PSqlDebugLocation
            {
                UnitId= stepPoint.Unit.Id, Unit= stepPoint.Unit.Name, UnitKind= stepPoint.Unit.
                    Kind.ToString(), Source= stepPoint.Unit.Source?.Name, Line= stepPoint.
                        SourceFirstLine, Column= stepPoint.FirstColumn, LastLine= stepPoint.
                            SourceLastLine, StepPoint= stepPoint.Number, Kind= stepPoint.
                                Kind.ToString(), StatementKind= stepPoint.StatementKind, Text= stepPoint.
                                    Text, FrameId= frame.Id, Depth= frame.Depth, Pass= frame.
                                        CurrentPass, Worker= frame.Worker
            }
            ;
    }

    // ------------------------------------------------------------------ breakpoints

    /// <summary>Sets a breakpoint, binds it to the known units and returns a copy with its id and
    /// <see cref="PSqlBreakpoint.BoundLines"/>.</summary>
    public PSqlBreakpoint SetBreakpoint(GlobalState owner, PSqlBreakpoint breakpoint)
    {
        // The caller's breakpoint is cloned and its id, hit count and binding are reset, so state
        // passed in does not carry over; the id is taken before the lock.
        BreakpointState state= new BreakpointState(breakpoint.Clone());
        state.Breakpoint.Id= Interlocked.Increment(ref this.nextBreakpointId);
        state.Breakpoint.Hits= 0;
        state.Breakpoint.Bound= false;
        state.Breakpoint.BoundLines.Clear();

        lock (this.stateLock)
        {
            this.breakpoints.Add(state.Breakpoint.Id, state);

            // Binds to the units known now; units loaded later bind elsewhere.
            foreach (PSqlDebugUnit unit in this.GetKnownUnits())
            {
                this.Bind(state, unit);
            }

            this.UpdatePendingReason(state);

            // A copy is returned, so the caller cannot change the live state without the lock.
            return state.Breakpoint.Clone();
        }
    }

    /// <summary>Clears one breakpoint by its id - true if there was one.</summary>
    public bool RemoveBreakpoint(int id)
    {
        lock (this.stateLock)
        {
            if (!this.breakpoints.TryGetValue(id, out BreakpointState? state))
            {
                return false;
            }

            // Unbound before it is removed, so the step point index never points to a breakpoint
            // that is gone.
            this.Unbind(state);
            this.breakpoints.Remove(id);

            return true;
        }
    }
}
