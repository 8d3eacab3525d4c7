/*
 * Keeps an ordered, lock-guarded history of logged session I/Os for one context, oldest first, and
 * reports on it. Adds go through HistoryAddAndIncrement, which takes a lazily created per-instance
 * semaphore and then the list lock, appends the item, and bumps the change counter. On every
 * thousandth add it also purges completed items and bundles the strings of old items.
 * RegisterUpcoming validates an item and adds it to the history. RegisterCompleted validates it
 * and feeds the running totals without touching the list, and Register calls the two in that
 * order. Readers enumerate snapshot copies, so no lock is held while a caller iterates.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Draritix.Basics
{
  /// <summary>
  /// The live collection of logged session I/Os for a context: the history entries,
  /// a change counter for readers watching it, and the running count.
  /// </summary>
  [JsonDocumentation(
    "The live collection of logged session I/Os for a context: the history entries, a change counter for readers watching it, and the running count.",
    Title = "Logged Session I/Os", AvailableSince = "17.32")]
  public sealed class LoggedSessionGalvoDor : IEnumerable<LoggedSessionIO>
  {
    /// <summary>
    /// Incremented once per HistoryAddAndIncrement under the list lock. It counts adds, not current
    /// size: Withdraw, Remove, Clear and the purge leave it as it is, and items seeded through the
    /// constructor are not counted.
    /// </summary>
    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "17.32")]
    [XmlIgnore]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public long LastUsedSessionIOId { get; private set; }

    [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "27.0")]
    [XmlIgnore]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public long Changes => Interlocked.Read(ref _changes);
    /// <summary>
    /// Read and incremented through Interlocked so a 64-bit value is never torn. Adds, Withdraw and
    /// RegisterCompleted bump it; Clear and Remove do not.
    /// </summary>
    private long _changes;
    internal void BumpChanges() => Interlocked.Increment(ref _changes);

    /// <summary>
    /// Insertion order is relied on: the purge and BundleOldest treat index 0 as the oldest item.
    /// All access goes through _lockObject.
    /// </summary>
    private readonly List<LoggedSessionIO> _sessionGalvoDor = new List<LoggedSessionIO>();
    private readonly SessionIOTotals _totals = new SessionIOTotals();

    public LoggedSessionGalvoDor()
    {
    }

    public LoggedSessionGalvoDor(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      string? context)
      : this(owner, executionOptions, context, null)
    {
    }

    /// <summary>
    /// Seed items are appended directly. They get no validation, no RegisteredIn back-reference, no
    /// change bump and no purge.
    /// </summary>
    public LoggedSessionGalvoDor(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      string? context,
      IEnumerable<LoggedSessionIO>? sessionGalvoDor)
    {
      Context = context;

      if (sessionGalvoDor != null)
      {
        foreach (LoggedSessionIO lsio in sessionGalvoDor)
        {
          _sessionGalvoDor.Add(lsio);
        }
      }
    }

    public SessionIOTotals Totals => _totals;

    private readonly object _lockObject = new object();
    /// <summary>
    /// Constant per type but stored per instance; it is what MetadataType serializes.
    /// </summary>
    private readonly string _createType = typeof(LoggedSessionGalvoDor).FullName!;

    /// <summary>
    /// Static, so one cap applies to every instance. It is enforced only in the periodic purge, so
    /// a list can exceed it by up to 999 adds in between. A value of 0 or below disables the cap.
    /// </summary>
    public static int MaximumHistoryItems
    {
      get => _maximumHistoryItems;
      set => _maximumHistoryItems = value;
    }

    private static int _maximumHistoryItems = 100000;

    /// <summary>
    /// Used by the one-argument Add. The cached options field is passed by ref to the
    /// default-options lookup.
    /// </summary>
    private static readonly GlobalState _ownerForAdd = GlobalState.ForAuto();
    private static ExecutionOptions? _executionOptionsForAdd;

    private static ExecutionOptions EOForAdd => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(
      _ownerForAdd, ref _executionOptionsForAdd);

    public void Add(LoggedSessionIO sessionIO)
    {
      HistoryAddAndIncrement(_ownerForAdd, EOForAdd, null, sessionIO);
    }

    public void Add(GlobalState? owner, ExecutionOptions? executionOptions, LoggedSessionIO sessionIO)
    {
      HistoryAddAndIncrement(owner, executionOptions, null, sessionIO);
    }

    public void AddRange(GlobalState? owner, ExecutionOptions? executionOptions, IEnumerable<LoggedSessionIO> sessionGalvoDor)
    {
      foreach (LoggedSessionIO lsio in sessionGalvoDor)
      {
        HistoryAddAndIncrement(owner, executionOptions, null, lsio);
      }
    }

    /// <summary>
    /// Snapshot of the current history.
    /// </summary>
    public IReadOnlyList<LoggedSessionIO> GetHistory()
    {
      // ToArray returns a copy, so callers iterate without the lock and are not affected by later
      // adds or purges.
      lock (_lockObject)
        return _sessionGalvoDor.ToArray();
    }

    /// <summary>Whether the history holds a completed session I/O that failed.</summary>
    internal bool HadCompletedFailure()
    {
      lock (_lockObject)
        foreach (var sio in _sessionGalvoDor)
          if (sio.IsCompleted && !sio.Successful)
            return true;
      return false;
    }

    /// <summary>The data container of the oldest session I/O still in the history that has one, or null if there is none.</summary>
    public string? GetFirstDataContainerAlias()
    {
      // Because the list is oldest first, the first non-null alias found is the oldest one.
      lock (_lockObject)
        foreach (var sio in _sessionGalvoDor)
          if (sio.DataContainerAlias != null)
            return sio.DataContainerAlias;
      return null;
    }

    [JsonDocumentation(
      "Full name of the .NET type of this object, Draritix.Basics.LoggedSessionGalvoDor, which tells a reader what shape the JSON has.",
      Example = "Draritix.Basics.LoggedSessionGalvoDor",
      AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    public string MetadataType => _createType;

    [JsonDocumentation(
      "Context this collection of session I/Os was logged for.",
      AvailableSince = "24.0")]
    [JsonProperty("Context", Order = 10)]
    [System.Text.Json.Serialization.JsonPropertyName("Context")]
    [System.Text.Json.Serialization.JsonPropertyOrder(10)]
    public string? Context { get; set; }

    [JsonDocumentation(
      "Number of session I/Os currently in the history.",
      AvailableSince = "17.32")]

    [JsonProperty("Count", Order = 20)]
    [System.Text.Json.Serialization.JsonPropertyName("Count")]
    [System.Text.Json.Serialization.JsonPropertyOrder(20)]
    public int Count
    {
      get
      {
        lock (_lockObject)
          return _sessionGalvoDor.Count;
      }

      // Assigned values are ignored, so a deserialized Count has no effect on the list.
      set
      {
      }
    }

    public bool IsReadOnly => false;

    /// <summary>
    /// Only a zero execution count is checked; the other values are not used beyond that guard.
    /// </summary>
    public static int? ThroughputRowsPerMinute(int executions, long rowsProcessed, double processingTimeMs)
    {
      // Strange case where the caller forgot to check for the number of executions.
      if (executions == 0)
      {
        return null;
      }

      if (rowsProcessed == 0)
      {
        return 0;
      }

      // Normalizes to 1ms to prevent divide by zero.
      if (processingTimeMs == 0)
      {
        processingTimeMs = 1;
      }

      // The product 60000L * rows is a long and the division by a double yields a double,
      // truncated by the cast. Example: 500 rows in 2000 ms gives 60000 * 500 / 2000 = 15000 rows
      // per minute.
      return (int)(60000L * rowsProcessed / processingTimeMs);
    }

    private SemaphoreSlimInstrumented? _semaphore;
    private object _semaphoreLock = new object();

    private SemaphoreSlimInstrumented _assertSemaphore(
      GlobalState? c,
      ExecutionOptions? d,
      SqlExecutionStep? sqlExecutionStep,
      string tableName,
      string? sqlStatement)
    {
      // Double-checked creation builds one semaphore per instance. Its count and maximum of 1
      // serialize adds and withdrawals. The arguments of the first caller, including that call's
      // table name, are kept for the instance's lifetime.
      if (_semaphore == null)
        lock (_semaphoreLock)
          if (_semaphore == null)
            _semaphore = new SemaphoreSlimInstrumented(
              c,
              d,
              sqlExecutionStep,
              "User Session",
              1,
              1,
              "SessionIO.Logger." + Context,
              "itgenlso022",
              currentRendererKey: null,
              inputPipeKey: null,
              callSafeName: null,
              userName: null,
              tableName: tableName,
              sqlStatement: sqlStatement);

      return _semaphore;
    }

    /// <summary>
    /// Purges the history of completed items that are older than the given time (UTC), and then of completed items
    /// beyond the maximum number of items. Incomplete items are kept! Returns the number of items removed.
    /// </summary>
    private int _purgeHistoryOlderThan(DateTime olderThanUtc, int maximumItems)
    {
      // The caller must hold _lockObject. Pass one compacts the list in place with a write index,
      // keeping every item that is incomplete, forwarded, or not older than the cutoff.
      List<LoggedSessionIO> list = _sessionGalvoDor;
      int n = list.Count;
      int write = 0;
      for (int i = 0; i < n; i++)
      {
        var item = list[i];
        // Incomplete items are kept, also if very old — abandonment is the caller's decision, not the history's.
        // Items still forwarded to Customer Service are likewise kept, also if very old.
        if (item.IsCompleted && !item.ForwardedToCustomerService && item.ExecutionDateUtc < olderThanUtc)
          continue; // Purge.
        list[write++] = item;
      }
      // Trimming the tail once after compaction keeps the pass linear, rather than calling
      // RemoveAt for each purged item.
      list.RemoveRange(write, n - write);

      // Example: an old completed item A, an old incomplete item B and a new completed item C with
      // a cap of 1. Pass one keeps B and C, so over = 1. Pass two keeps B and drops C, and the
      // method returns 3 - 1 = 2.
      var over = maximumItems > 0 ? list.Count - maximumItems : 0;

      if (over > 0)
      {
        int m = list.Count; int w = 0;
        for (int i = 0; i < m; i++)
        {
          var it = list[i];
          // Scanning from index 0 sheds the oldest eligible items first. Incomplete or forwarded
          // items are kept even when that leaves the list above the cap.
          if (over > 0 && it.IsCompleted && !it.ForwardedToCustomerService)
            over--; // Cap shedding: the oldest completed items go first.
          else
            list[w++] = it;
        }
        list.RemoveRange(w, m - w);
      }

      return n - list.Count;
    }

    public void HistoryAddAndIncrement(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      LoggedSessionIO loggedSessionIo)
    {
      var semaphore = _assertSemaphore(
        owner,
        executionOptions,
        sqlExecutionStep,
        loggedSessionIo.CallSafeName!,
        null);
      // The semaphore is taken before the lock and released after it in the finally block;
      // Withdraw follows the same order.
      semaphore.Wait(owner, executionOptions, "itgenlso020");

      Monitor.Enter(_lockObject);

      try
      {
        _sessionGalvoDor.Add(loggedSessionIo);
        LastUsedSessionIOId++;
        // The back-reference tells the item which collection holds it.
        loggedSessionIo.RegisteredIn = this;
        // The counter is bumped before any purge, so watchers see the add even if the purge fails.
        BumpChanges();

        try
        {
          // The counter is changed only under the lock, so exactly every thousandth add resets it
          // to 0 and runs the purge.
          if (++_addCounter >= 1000)
          {
            _addCounter = 0;
            // Completed items more than one hour old are eligible for removal.
            var oldest = DateTime.UtcNow.AddSeconds(-3600);
            var removed = _purgeHistoryOlderThan(oldest, MaximumHistoryItems);

            // Bundle the oldest items that survived so they share their string instances.
            LoggedSessionIOStrings.BundleOldest(_sessionGalvoDor);

            // Logged at debug level with the removed count and the remaining count.
            DraritixTrace.WriteLine(owner, executionOptions, $"Purged {removed:N0} session I/O history items older than {oldest} (UTC) or beyond the maximum. {_sessionGalvoDor.Count:N0} items left in history.", "itgenlso014", LoggingLevel.Debug);
          }

          return;
        }
        catch (Exception e)
        {
          // Purge and bundling errors are logged as a warning and swallowed. The item added above
          // stays in the list and the add still succeeds.
          DraritixTrace.WriteLine(owner, executionOptions, $"Error when removing history: {e}", "itgenlso015", LoggingLevel.Warning);
          return;
        }
      }
      finally
      {
        Monitor.Exit(_lockObject);

        semaphore.Release(owner, executionOptions, "itgenlso021");
      }
    }

    private int _addCounter;

    public void Register(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      IBasicProviderManager? manager,
      LoggedSessionIO newSessionIO,
      bool? delaySend)
    {
      // Order matters: the item is in the history before totals and the customer service client
      // see it.
      RegisterUpcoming(owner, executionOptions, sqlExecutionStep, newSessionIO);
      RegisterCompleted(owner, executionOptions, manager, newSessionIO, delaySend);
    }

    public void RegisterUpcoming(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      LoggedSessionIO? newSessionIO)
    {
      if (newSessionIO == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenlso012", "Missing session I/O.");
      }

      newSessionIO.Validate(owner, executionOptions);

      // A null item throws before validation runs; Validate runs before anything is added.
      HistoryAddAndIncrement(owner, executionOptions, sqlExecutionStep, newSessionIO);
    }

    public void Withdraw(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      LoggedSessionIO sessionIO)
    {
      if (sessionIO == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenlso025", "Missing session I/O.");
      }

      var semaphore = _assertSemaphore(owner, executionOptions, sqlExecutionStep, sessionIO.CallSafeName!, null);
      semaphore.Wait(owner, executionOptions, "itgenlso028");

      try
      {
        // Only the list removal needs the lock. The change bump is atomic on its own.
        lock (_lockObject)
          _remove(sessionIO);

        BumpChanges();
      }
      finally
      {
        semaphore.Release(owner, executionOptions, "itgenlso029");
      }
    }

    /// <summary>
    /// Does not touch the list or its lock. Calling it twice for the same item counts that item
    /// twice in all totals.
    /// </summary>
    public void RegisterCompleted(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      IBasicProviderManager? manager,
      LoggedSessionIO newSessionIO,
      bool? delaySend)
    {
      if (newSessionIO == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenlso026", "Missing session I/O.");
      }

      if (manager == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenlso013", "Missing manager.");
      }

      newSessionIO.Validate(owner, executionOptions);

      IOMeter.RegisterSessionIO(newSessionIO);

      // The item is added to this collection's totals and to the process-wide per-provider totals.
      Totals.Add(newSessionIO);
      ProcessBackendIOTotals.Add(newSessionIO);
      BumpChanges();
      CustomerServiceClientUtility.RegisterSessionIO(owner, executionOptions, manager, newSessionIO, delaySend);
    }

    /// <summary>
    /// Whether one of the logged inputs and outputs failed.
    /// </summary>
    public bool ContainsFailure()
    {
      // Counts any unsuccessful item, incomplete ones included. HadCompletedFailure looks at
      // completed items only.
      return GetHistory().Any(_sessionIO => !_sessionIO.Successful);
    }

    public IEnumerator<LoggedSessionIO> GetEnumerator() {
      return GetHistory().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }

    /// <summary>
    /// Leaves LastUsedSessionIOId and Changes as they are.
    /// </summary>
    public void Clear()
    {
      lock (_lockObject)
        _sessionGalvoDor.Clear();
    }

    public bool Contains(LoggedSessionIO item)
    {
      lock (_lockObject)
        return _sessionGalvoDor.Contains(item);
    }

    public void CopyTo(LoggedSessionIO[] array, int arrayIndex)
    {
      lock (_lockObject)
        _sessionGalvoDor.CopyTo(array, arrayIndex);
    }

    private bool _remove(LoggedSessionIO item)
    {
      // LastIndexOf removes the newest occurrence if the same item was added more than once.
      int index = _sessionGalvoDor.LastIndexOf(item);
      if (index < 0)
        return false;

      _sessionGalvoDor.RemoveAt(index);
      return true;
    }

    public bool Remove(LoggedSessionIO item)
    {
      lock (_lockObject)
        return _remove(item);
    }

    public override string ToString()
    {
      int count;
      double ms = 0, ms_sleep = 0, ms_cpu = 0;
      // Sums are taken under the lock; formatting happens after it is released. A missing duration
      // counts as 0.
      lock (_lockObject)
      {
        count = _sessionGalvoDor.Count;
        if (count == 0)
          return "none";

        for (int i = 0; i < count; i++)
        {
          var e = _sessionGalvoDor[i];
          ms += e.DurationOnIoMs ?? 0;
          ms_sleep += e.DurationOnSleepMs ?? 0;
          ms_cpu += e.DurationOnCpuMs ?? 0;
        }
      }

      // Example output: "3: I/O 12.5 ms, sleep 0 ms, CPU 4 ms."
      var sb = new System.Text.StringBuilder(128);
      sb.Append(count);
      sb.Append(": I/O "); sb.Append(ms);
      sb.Append(" ms, sleep "); sb.Append(ms_sleep);
      sb.Append(" ms, CPU "); sb.Append(ms_cpu);
      sb.Append(" ms.");
      return sb.ToString();
    }
  }
}
