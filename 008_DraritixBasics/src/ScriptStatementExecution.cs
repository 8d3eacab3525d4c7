using Draritix.Basics;

namespace Draritix.Basics;

/// <summary>
/// An execution of a (sub) statement in a script file.
/// </summary>
public sealed class ScriptStatementExecution
  {
  /// <summary>
  /// Id of this execution.
  /// </summary>
  public long Id => _executionId;

  /// <summary>
  /// Id of run (invocation at customer level) for which this (sub) statement was executed.
  /// </summary>
  public long RunId => _executionRunId;

  /// <summary>
  /// Id of execution of a containing (sub) statement, aka parent. A top level statement has no parent and will therefore be null.
  /// </summary>
  public long? ParentStatementId => _parentExecutionId;

  /// <summary>
  /// Depth in (sub) statement structure. Will be zero for top level statements.
  /// </summary>
  public int NestingLevel => _nestingLevel;

  /// <summary>
  /// File name of script.
  /// </summary>
  public string SourceFileName => _sourceFileName;

  /// <summary>
  /// Order number in script/source.
  /// </summary>
  public int SequenceInSource => _sequenceInSource;

  /// <summary>
  /// Statement type metadata name or null for internal sub statements.
  /// </summary>
  public string StatementType { get; set; }

  /// <summary>
  /// Local script statement type metadata name or null for external operations.
  /// </summary>
  public string LocalStatementType { get; set; }

  /// <summary>
  /// SQL operation name if recognized, like "SELECT", "UPDATE", ... or null.
  /// </summary>
  public string SqlOperation { get; set; }

  /// <summary>
  /// Statement text or null for internal sub statements.
  /// </summary>
  /// <remarks>
  /// Unanonimized!
  /// </remarks>
  public string StatementText { get; set; }

  /// <summary>
  /// Masked statement text or null for internal sub statements.
  /// </summary>
  /// <remarks>
  /// Anonimized.
  /// </remarks>
  public string StatementTextRaw { get; set; }

  /// <summary>
  /// Hash of the statement text with password values removed.
  /// </summary>
  public string StatementHash { get; set; }

  /// <summary>
  /// Whether parameters are anonimized.
  /// </summary>
  public bool IsAnonymized { get; set; }

  /// <summary>
  /// Start time at execution.
  /// </summary>
  public DateTime StartedUtc => _startedUtc;

  /// <summary>
  /// End time.
  /// </summary>
  public DateTime? EndedUtc { get; set; }

  /// <summary>
  /// Execution duration in milliseconds.
  /// </summary>
  public double? DurationMs { get; set; }

  /// <summary>
  /// Actual CPU consumption of client thread.
  /// </summary>
  public double? CpuMs { get; set; }

  /// <summary>
  /// Duration in input/output (clock, ms) at execution.
  /// </summary>
  public double? IoMs { get; set; }

  /// <summary>
  /// Duration in sleep (clock, ms) at execution.
  /// </summary>
  public double? SleepMs { get; set; }

  /// <summary>
  /// Rows affected in I/O.
  /// </summary>
  public long? RowsAffected { get; set; }

  /// <summary>
  /// Steps in I/O.
  /// </summary>
  public int? ExecutionSteps { get; set; }

  /// <summary>
  /// Input/output execution count.
  /// </summary>
  public int? SessionGalvodor { get; set; }

  /// <summary>
  /// Roundtrips made to send or receive at least one byte.
  /// </summary>
  public long? RoundTrips { get; set; }

  /// <summary>
  /// Input/output execution bytes received.
  /// </summary>
  public long? BytesReceived { get; set; }

  /// <summary>
  /// Input/output execution bytes sent.
  /// </summary>
  public long? BytesSent { get; set; }

  /// <summary>
  /// Bytes allocated in the CLR heap (thread-level approximation).
  /// </summary>
  public long? HeapBytesAllocated { get; set; }

  /// <summary>
  /// CPU time of the thread spent in the (sub) statement in nanoseconds.
  /// </summary>
  public long? ThreadCpuTimeNs { get; set; }

  /// <summary>
  /// Gen-0 GC collections in window.
  /// </summary>
  public int? GcCollectionsGeneration0 { get; set; }

  /// <summary>
  /// Gen-1 GC collections in window.
  /// </summary>
  public int? GcCollectionsGeneration1 { get; set; }

  /// <summary>
  /// Gen-2 GC collections in window.
  /// </summary>
  public int? GcCollectionsGeneration2 { get; set; }

  /// <summary>
  /// Total GC pause duration in window (ms).
  /// </summary>
  public double? GcPauseMs { get; set; }

  /// <summary>
  /// Completed or error.
  /// </summary>
  public bool? Successful { get; set; }

  /// <summary>
  /// Error code if any.
  /// </summary>
  public string ErrorMessageCode { get; set; }

  /// <summary>
  /// Error text if any.
  /// </summary>
  public string ErrorMessage { get; set; }

  /// <summary>
  /// How to deal with potential errors:
  /// 'ABORT'    Take default action on error (stop the script execution)
  /// 'CONTINUE' Suppress error messages from the server and continue the execution.
  /// </summary>
  public string OnErrorMode { get; set; }

  /// <summary>
  /// Full name of database (alias) executed against, null if local database.
  /// </summary>
  public string DatabaseFullName { get; set; }

  /// <summary>
  /// Name of provider.
  /// </summary>
  public string ProviderName { get; set; }

  /// <summary>
  /// Unique ID of audit, if any.
  /// </summary>
  public Guid? AuditId { get; set; }

  /// <summary>
  /// Fingerprint to distinguish between different executions.
  /// </summary>
  public string FingerPrint { get; set; }

  /// <summary>
  /// Identifier of the request in which this execution was made.
  /// </summary>
  /// <remarks>
  /// Typically an Amazon Lambda Request Id.
  /// </remarks>
  public string RequestId { get; set; }

  /// <summary>
  /// Managed thread identifier (may be reused once the thread completes).
  /// </summary>
  public int? ManagedThreadId { get; private set; }

  /// <summary>
  /// Task id (if executed in a task).
  /// </summary>
  public int? TaskId { get; set; }

  /* --------------------------------- Internals --------------------------------- */

  private static long _globalscriptstatementexecutionid;

  private readonly long _executionId;
  private readonly long _executionRunId;
  private readonly long? _parentExecutionId;
  private readonly int _nestingLevel;
  private readonly string _sourceFileName;
  private readonly int _sequenceInSource;
  private readonly DateTime _startedUtc;

  private long _measurementthreadallocatedbytesstart;
  private long? _measurementthreadcputimestartns;
  private bool _threadfinalised;
  private int _measurementthreadgarbagecollectioncountgeneration0;
  private int _measurementthreadgarbagecollectioncountgeneration1;
  private int _measurementthreadgarbagecollectioncountgeneration2;
  private long _measurementthreadgarbagecollectionpauseduration;

  internal void FinaliseThreadMeasurements(GlobalState owner, ExecutionOptions executionOptions)
    {
    // A close done earlier on the starting thread sets the flag, so finalising never measures the
    // same execution twice. A close skipped for the wrong thread leaves the flag false.
    if (_threadfinalised)
      return;

    CloseThreadMeasurementsAudit(owner, executionOptions);
    }

  /// <summary>
  /// Completes the statistics at the end of the execution: the thread measurements are finalised
  /// and the CPU time of the thread becomes <see cref="CpuMs"/>.
  /// </summary>
  internal void UpdateStatisticsFromMessageStatistics(GlobalState owner, ExecutionOptions executionOptions)
    {
    FinaliseThreadMeasurements(owner, executionOptions);

    if (ThreadCpuTimeNs.HasValue)
      CpuMs = ThreadCpuTimeNs.Value / 1_000_000d;
    }

  /// <summary>
  /// Constructs an execution of a (sub) statement.
  /// </summary>
  /// <param name="runId">Id of run (invocation of database processor) for which this (sub) statement was executed.</param>
  /// <param name="parentStatementId">Id of execution of a containing (sub) statement, aka parent. A top level statement has no parent and will therefore be null.</param>
  /// <param name="nestingLevel">Depth in (sub) statement structure. Will be zero for top level statements.</param>
  /// <param name="sourceFileName">File name of script.</param>
  /// <param name="sequenceInSource">Order number in script/source.</param>
  public ScriptStatementExecution(GlobalState owner, ExecutionOptions executionOptions, long runId, long? parentStatementId,
                                          int nestingLevel, string sourceFileName, int sequenceInSource, DateTime startedUtc)
    {
    // Interlocked keeps ids unique when statements start on several threads at once. The counter
    // is process-wide and shared by all runs, so ids start at 1 and are never reused within the
    // process.
    _executionId = Interlocked.Increment(ref _globalscriptstatementexecutionid);

    _executionRunId = runId;
    _parentExecutionId = parentStatementId;
    _nestingLevel = nestingLevel;
    _sourceFileName = sourceFileName;
    _sequenceInSource = sequenceInSource;

    _startedUtc = startedUtc;

    // The baselines below are per thread: allocated bytes and thread CPU only make sense when read
    // again on this same thread, which is why ManagedThreadId is recorded with them.
    ManagedThreadId = Environment.CurrentManagedThreadId;
    _measurementthreadallocatedbytesstart = GC.GetAllocatedBytesForCurrentThread();
    // Can be null when thread CPU time is unavailable. ThreadCpuTimeNs then stays unset at close.
    _measurementthreadcputimestartns = (long?)BaseSystemHelper.GetCurrentThreadCpuTimeNs(owner, executionOptions);
    // Collection counts and pause time are process-wide, so the window also includes collections
    // caused by other threads.
    TakeGarbageCollectionSnapshot();
    }

  /// <summary>
  /// Restarts the thread measurements taken for the current thread at this moment.
  /// </summary>
  public void RestartThreadMeasurements(GlobalState owner, ExecutionOptions executionOptions)
    {
    // Moves the baselines to the current thread, e.g. after the statement continues on another
    // thread. Values already stored are kept and are only raised by a later close.
    ManagedThreadId = Environment.CurrentManagedThreadId;
    _measurementthreadallocatedbytesstart = GC.GetAllocatedBytesForCurrentThread();
    _measurementthreadcputimestartns = (long?)BaseSystemHelper.GetCurrentThreadCpuTimeNs(owner, executionOptions);
    TakeGarbageCollectionSnapshot();
    }

  /// <summary>
  /// Closes the thread measurements early.
  /// </summary>
  public void CloseThreadMeasurementsEarly(GlobalState owner, ExecutionOptions executionOptions)
    {
    // Early closing does not check the finalised flag. A later close measures again, and the max
    // rules below keep the larger heap and CPU figures, while the garbage collection fields are
    // overwritten.
    CloseThreadMeasurementsAudit(owner, executionOptions);
    }

  /// <summary>
  /// Close thread measurements.
  /// </summary>
  private void CloseThreadMeasurementsAudit(GlobalState owner, ExecutionOptions executionOptions)
    {
    // Only the thread that started the measurements can close them.

    if (Environment.CurrentManagedThreadId != ManagedThreadId)
      return;

    // Set before measuring, so a return on missing CPU time below still counts as finalised.
    _threadfinalised = true;

    (int gcCollectionsGeneration0, int gcCollectionsGeneration1, int gcCollectionsGeneration2,
     double? gcPauseMs) = CalculateGarbageCollectionsAndPauseWindow();

    GcCollectionsGeneration0 = gcCollectionsGeneration0;
    GcCollectionsGeneration1 = gcCollectionsGeneration1;
    GcCollectionsGeneration2 = gcCollectionsGeneration2;
    GcPauseMs = gcPauseMs;

    // Allocation counters only grow on a thread, so the difference is never negative on the
    // starting thread.
    long allocatedbytes = GC.GetAllocatedBytesForCurrentThread() - _measurementthreadallocatedbytesstart;
    // Keeps the largest value over repeated closes. A later close with a smaller window never
    // lowers what is already stored.
    if (!HeapBytesAllocated.HasValue || HeapBytesAllocated.Value < allocatedbytes)
      HeapBytesAllocated = allocatedbytes;

    long? measurements_thread_cputime_end_ns = (long?)BaseSystemHelper.GetCurrentThreadCpuTimeNs(owner, executionOptions);
    // Without both readings no difference can be formed, so ThreadCpuTimeNs keeps its earlier
    // value or stays null.
    if (_measurementthreadcputimestartns == null || measurements_thread_cputime_end_ns == null)
      {
      return;
      }

    long measurements_thread_cputime_ns = measurements_thread_cputime_end_ns.Value - _measurementthreadcputimestartns.Value;

    // It seems GetCurrentThreadCpuTimeNs can return smaller values then the previous call.
    if (!ThreadCpuTimeNs.HasValue || ThreadCpuTimeNs.Value < measurements_thread_cputime_ns)
      ThreadCpuTimeNs = measurements_thread_cputime_ns;
    }

  /// <summary>
  /// Take a snapshot of garbage collection statistics at this moment.
  /// </summary>
  /// <remarks>
  /// To take the difference after this statement has ended.
  /// </remarks>
  private void TakeGarbageCollectionSnapshot()
    {
    // Baseline only. The counters are cumulative since process start, and
    // CalculateGarbageCollectionsAndPauseWindow subtracts them.
    _measurementthreadgarbagecollectioncountgeneration0 = GC.CollectionCount(0);
    _measurementthreadgarbagecollectioncountgeneration1 = GC.CollectionCount(1);
    _measurementthreadgarbagecollectioncountgeneration2 = GC.CollectionCount(2);
    // Stored in ticks of 100 ns to keep full precision until the difference is taken.
    _measurementthreadgarbagecollectionpauseduration = GC.GetTotalPauseDuration().Ticks;
    }

  /// <summary>
  /// Compare these garbage collection statistics with the earlier snapshot taken.
  /// </summary>
  /// <returns>
  /// Tuple of diff in generation 0, 1 and 2 plus total pause time in clock milliseconds.
  /// </returns>
  private (int gcCollectionsGeneration0, int gcCollectionsGeneration1, int gcCollectionsGeneration2,
    double? gcPauseMs) CalculateGarbageCollectionsAndPauseWindow()
    {
    // Counts are inclusive: a gen2 collection also counts as gen1 and gen0, and a gen1 as gen0.
    // The subtraction below splits them out.
    int gen2 = GC.CollectionCount(2) - _measurementthreadgarbagecollectioncountgeneration2;
    int gen1 = GC.CollectionCount(1) - _measurementthreadgarbagecollectioncountgeneration1;
    int gen0 = GC.CollectionCount(0) - _measurementthreadgarbagecollectioncountgeneration0;
    // 10000 ticks make one millisecond, e.g. a pause growth of 25000 ticks gives 2.5 ms.
    double? pausems = (GC.GetTotalPauseDuration().Ticks - _measurementthreadgarbagecollectionpauseduration) / /* TimeSpan.TicksPerMillisecond */ 10000.0;

    // Example: window diffs gen0 10, gen1 3, gen2 1 give pure gen0 7, pure gen1 2, gen2 1.
    // Math.Max guards against a negative result when counters are read at slightly different
    // moments.
    return (Math.Max(0, gen0 - gen1), // Pure gen0
      Math.Max(0, gen1 - gen2), // Pure gen1
      gen2, // All gen2 collections include higher levels also
      pausems);
    }

  public override string ToString()
    {
    // Null parts render as empty text. SqlOperation is preferred over the local statement type.
    return Id + ": " + StatementType + " " + (SqlOperation ?? LocalStatementType) + ", " + DurationMs?.ToString("N0") + " ms";
    }
  }
