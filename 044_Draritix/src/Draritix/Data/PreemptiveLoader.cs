/*
 * Fetches data ahead of time on a connection while its user is idle, so that later questions can
 * be answered from the caches. Start launches a background loop that wakes every second, skips the
 * round while the user is busy or has been away too long, and refreshes candidates when needed. A
 * refresh asks every data container for candidates, scores them from priors, hints and the
 * journal, and turns them into per-partition work items. The loop then takes the best eligible
 * work items up to the parallel limit and runs each in its own task against a GenericProvider.
 * Candidates, work items and hints are shared under syncRoot; the running set is a volatile array
 * replaced on every change so that event handlers can read it without the lock. A process-wide
 * semaphore caps concurrent loads across all loaders.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Data;

public sealed class PreemptiveLoader : IDisposable
{
  private const int PollIntervalMs = 1000;
  /// <summary>
  /// Failed fetches a work item may have before it is abandoned; both ExecuteWorkItemAsync and
  /// TakeNextWorkItem enforce this count.
  /// </summary>
  private const int MaxFailureCount = 3;
  /// <summary>
  /// Base of the exponential wait in Defer: 2 s on the first deferral, doubling each time.
  /// </summary>
  private const double DeferBaseSec = 2;
  /// <summary>
  /// Upper bound for the wait in Defer. For example, DeferCount 8 gives 2 × 2^7 = 256 s, and
  /// DeferCount 9 would give 512 s, which is held at 300 s.
  /// </summary>
  private const double DeferMaxSec = 300;
  /// <summary>
  /// Shared by every loader in the process. It is created once, with the NodeMaxParallel of
  /// whichever loader first asks for it, and keeps that size afterwards.
  /// </summary>
  private static SemaphoreSlim nodeConcurrency;
  private static readonly object nodeConcurrencyLock = new object();
  private readonly ConnectionManager connectionManager;
  /// <summary>
  /// Guards candidates, workItems and hints, the refresh bookkeeping, and every swap of
  /// runningWorkItems.
  /// </summary>
  private readonly object syncRoot = new object();
  private readonly List<PreemptiveLoadCandidate> candidates = new List<PreemptiveLoadCandidate>();
  private readonly List<PreemptiveLoadWorkItem> workItems = new List<PreemptiveLoadWorkItem>();
  private readonly List<PreemptiveLoadHint> hints = new List<PreemptiveLoadHint>();
  /// <summary>
  /// Fed by OnExternalRequest from the connection's events. IsQuietEnough and ShouldContinue read
  /// its in-flight count and busy ratio.
  /// </summary>
  private readonly Draritix.Basics.ConnectionActivityMonitor activityMonitor = new Draritix.Basics.ConnectionActivityMonitor();
  private readonly PreemptiveLoadJournal journal = new PreemptiveLoadJournal();
  private CancellationTokenSource cancellationTokenSource;
  private Task taskLoader;
  /// <summary>
  /// Incremented under syncRoot, so candidate ids start at 1 and are unique per loader; hints and
  /// work items refer to candidates by this id.
  /// </summary>
  private long lastCandidateId;
  /// <summary>
  /// Total bytes written to the disk cache by this loader's runs. It is only added to through
  /// Interlocked, because load tasks add to it outside syncRoot. Nothing resets it, so once it
  /// reaches the budget no further work is taken.
  /// </summary>
  private long bytesWrittenToDisk;
  /// <summary>
  /// Makes sure the disk budget message is traced only once.
  /// </summary>
  private bool diskBudgetExceededReported;
  /// <summary>
  /// Start of the current one-minute window for blob fetches. Null until the first blob work item
  /// is checked.
  /// </summary>
  private DateTime? blobWindowStartUtc;
  private int blobsInWindow;
  private readonly Draritix.Basics.GlobalState owner;
  private readonly Draritix.Basics.ExecutionOptions executionOptions;
  /// <summary>
  /// Set by Start when its context is the opening of the database. Hint only starts the loader by
  /// itself once this is true.
  /// </summary>
  private volatile bool databaseOpened;
  /// <summary>
  /// Initialised at construction, so idle and unattended times are measured from then until the
  /// first user call is seen.
  /// </summary>
  private DateTime lastUserActivityUtc = DateTime.UtcNow;
  /// <summary>
  /// Never changed in place. A new array is assigned under syncRoot, so readers without the lock
  /// always see a complete snapshot.
  /// </summary>
  private volatile PreemptiveLoadWorkItem[] runningWorkItems = Array.Empty<PreemptiveLoadWorkItem>();
  /// <summary>
  /// Null until the first refresh, which forces CandidatesNeedRefresh to return true.
  /// </summary>
  private DateTime? candidatesRefreshedUtc;
  /// <summary>
  /// True until journal rows arrive. While true, GetRowCap may fall back to FirstUseRows, and
  /// IsEligible only admits candidates included on first use or hinted.
  /// </summary>
  private bool isFirstUse = true;
  /// <summary>
  /// Starts true so that the first round refreshes. Set by hints, journal rows and partition
  /// changes; cleared at the end of RefreshCandidates.
  /// </summary>
  private volatile bool candidatesStale = true;

  /// <summary>
  /// The owner and options given here are kept for the starts that Hint triggers and for
  /// WantsToContinueAfterLeave, which have no caller options of their own.
  /// </summary>
  public PreemptiveLoader(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, ConnectionManager manager)
  {
    if (manager == null)
    {
      throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgenple005", "A pre-emptive loader without a connection has nothing to fetch on.");
    }

    this.connectionManager = manager;
    this.owner = owner;
    this.executionOptions = executionOptions;
  }

  /// <summary>
  /// Read from the SQL engine on every access rather than cached, so a changed setting is seen on
  /// the next read.
  /// </summary>
  public PreemptiveLoadSettings Settings
  {
    get
    {
      return this.connectionManager.SqlEngine.PreemptiveLoadSettings;
    }
  }

  /// <summary>
  /// False before the first Start and immediately after Stop, which clears taskLoader before it
  /// waits for the loop.
  /// </summary>
  public bool IsRunning
  {
    get
    {
      return this.taskLoader != null && !this.taskLoader.IsCompleted;
    }
  }

  /// <summary>
  /// Copied under the lock, so callers can enumerate while the loader changes its list. The
  /// elements are the same live objects.
  /// </summary>
  public IReadOnlyList<PreemptiveLoadCandidate> Candidates
  {
    get
    {
      lock (this.syncRoot)
      {
        return Array.AsReadOnly(this.candidates.ToArray());
      } // lock.
    }
  }

  public IReadOnlyList<PreemptiveLoadWorkItem> WorkItems
  {
    get
    {
      lock (this.syncRoot)
      {
        return Array.AsReadOnly(this.workItems.ToArray());
      } // lock.
    }
  }

  public IReadOnlyList<PreemptiveLoadHint> Hints
  {
    get
    {
      lock (this.syncRoot)
      {
        return Array.AsReadOnly(this.hints.ToArray());
      } // lock.
    }
  }

  public Draritix.Basics.ConnectionActivityMonitor Monitor
  {
    get
    {
      return this.activityMonitor;
    }
  }

  public bool IsFirstUse
  {
    get
    {
      return this.isFirstUse;
    }
  }

  public PreemptiveLoadJournal Journal
  {
    get
    {
      return this.journal;
    }
  }

  /// <summary>
  /// With the journal switched off the entries are dropped. Otherwise only the count that the
  /// journal reports as added is passed on, so an offer that adds nothing changes no state.
  /// </summary>
  public void AddJournalEntries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, IEnumerable<PreemptiveLoadJournalEntry> entries)
  {
    if (this.Settings.UseJournal == false)
    {
      Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "A history of earlier questions was offered and is not used, because reading it is switched off for this session.", "itgenple025", Draritix.Basics.LoggingLevel.Debug);
      return;
    }

    var added = this.journal.Add(owner, executionOptions, entries);
    this.NoticeJournalAvailable(owner, executionOptions, added);
  }

  /// <summary>
  /// A positive count ends first use for good, since nothing sets isFirstUse back to true, and
  /// forces the next round to rescore. A zero or negative count does nothing.
  /// </summary>
  public void NoticeJournalAvailable(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, int rowCnt)
  {
    if (rowCnt <= 0)
    {
      return;
    }

    this.isFirstUse = false;
    this.candidatesStale = true;

    Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Pre-emptive loading follows the {rowCnt:N0} rows of history of this session rather than fetching a first look at every table.", "itgenple018", Draritix.Basics.LoggingLevel.Debug, parameter2: rowCnt);
  }

  /// <summary>
  /// The stale flag is volatile and is set without the lock. Clearing the backoff changes work
  /// items, so it is done under syncRoot.
  /// </summary>
  public void NoticePartitionsChanged(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {
    this.candidatesStale = true;

    lock (this.syncRoot)
    {
      this.ResetBackoff();
    } // lock.

    Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Pre-emptive loading asks for the offers again on the next round, since the selected partitions changed.", "itgenple044", Draritix.Basics.LoggingLevel.Debug);
  }

  /// <summary>
  /// Returns the number of rows a candidate should be fetched to, or null for no cap. For example,
  /// a candidate maximum of 5,000 and a hinted maximum of 200 gives 200. With neither set,
  /// FirstUseRows applies only on first use and when no hint asked for the whole set. Candidates
  /// kept only when read whole are never capped.
  /// </summary>
  private long? GetRowCap(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, PreemptiveLoadCandidate candidate)
  {
    if (candidate.IsKeptOnlyWhenReadWhole)
    {
      return null;
    }

    var effective = candidate.MaximumNumberOfRows;
    if (candidate.HintedMaximumNumberOfRows.HasValue)
    {
      effective = effective.HasValue
        ? Math.Min(effective.Value, candidate.HintedMaximumNumberOfRows.Value)
        : candidate.HintedMaximumNumberOfRows;
    }

    if (effective.HasValue)
    {
      return effective;
    }

    if (!this.isFirstUse || candidate.HintedWholeSet)
    {
      return null;
    }

    return this.Settings.FirstUseRows;
  }

  /// <summary>
  /// The database-opened flag is set before the Enabled check, so hints that arrive later can still
  /// start the loader once loading is switched on.
  /// </summary>
  public void Start(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string context)
  {
    if (string.Equals(context, "open of the database", StringComparison.Ordinal))
    {
      this.databaseOpened = true;
    }

    lock (this.syncRoot)
    {
      if (this.Settings.Enabled == false)
      {
        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Pre-emptive loading is switched off for this session; not started from '" + context + "'.", "itgenple006", Draritix.Basics.LoggingLevel.Debug);
        return;
      }

      if (this.IsRunning)
      {
        return;
      }

      // A previous run's token source is disposed only here. Stop cancels it but keeps it.
      this.cancellationTokenSource?.Dispose();

      // The loop stops when the caller's token, the process shutdown token or Stop cancels it.
      this.cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(executionOptions.CancellationToken, Draritix.Basics.BaseSystemHelper.ShutdownToken);

      // The loop runs on its own copy of the options. The preemptive origin lets OnExternalRequest
      // recognise the loader's own calls, both disk cache flags are switched on, and the caller's
      // SQL execution id is dropped.
      var executionOptionsLoader = executionOptions.Clone(owner, executionOptions, "Start");
      executionOptionsLoader.CancellationToken = this.cancellationTokenSource.Token;
      executionOptionsLoader.SessionIOOrigin = Draritix.Basics.SessionIOOrigin.Preemptive;
      executionOptionsLoader.RetrieveFromDiskCache = true;
      executionOptionsLoader.StoreInDiskCache = true;
      executionOptionsLoader.SqlExecutionId = null;

      // Removing the handler before adding it keeps a single subscription when Start runs again
      // after Stop.
      this.connectionManager.ExternalRequest -= this.OnExternalRequest;
      this.connectionManager.ExternalRequest += this.OnExternalRequest;

      var token = this.cancellationTokenSource.Token;
      // StartNew with an async lambda yields a task of a task. Unwrap gives the task of the whole
      // loop, which IsRunning and Stop use.
      this.taskLoader = Task.Factory.StartNew(() => this.RunLoopAsync(owner, executionOptionsLoader, token), token, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();

      Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Pre-emptive loading started from '{context}'; idle after {this.Settings.IdleSec:N0} s, at most {this.Settings.RateFraction:P0} of the minutely request rate, keeping {this.Settings.DailyReserveFraction:P0} of the daily allowance for the user.", "itgenple007", Draritix.Basics.LoggingLevel.Debug);
    } // lock.
  }

  /// <summary>
  /// Stop returns after at most about two seconds, whether or not the loop has ended.
  /// </summary>
  public void Stop(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string context)
  {
    Task taskLoader;

    lock (this.syncRoot)
    {
      this.connectionManager.ExternalRequest -= this.OnExternalRequest;

      try
      {
        // The source may already have been disposed by Dispose.
        this.cancellationTokenSource?.Cancel();
      }
      catch (ObjectDisposedException)
      {
        // Not important.
      }

      // The task is detached under the lock so that IsRunning is false at once and a concurrent
      // Start may begin a new loop.
      taskLoader = this.taskLoader;
      this.taskLoader = null;

      // Work that is running, scheduled or offered is marked paused so that observers see it
      // stopped. Items that are deferred or done keep their state.
      foreach (var workItem in this.workItems)
      {
        if (workItem.State == PreemptiveLoadState.Running || workItem.State == PreemptiveLoadState.Scheduled || workItem.State == PreemptiveLoadState.Offered)
        {
          workItem.State = PreemptiveLoadState.Paused;
          workItem.LastReason = "Loading ahead was stopped.";
        }
      }
    } // lock.

    // The wait happens outside syncRoot, because the loop takes that lock during its rounds and
    // could not reach its end while Stop held it.
    if (taskLoader != null)
    {
      try
      {
        taskLoader.Wait(TimeSpan.FromSeconds(2));
      }
      catch (AggregateException)
      {
        // Preemptively loading being shut down cancels the running requests; surfacing that is not the point.
      }
    }

    Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, "Pre-emptive loading stopped from '" + context + "'.", "itgenple008", Draritix.Basics.LoggingLevel.Debug);
  }

  /// <summary>
  /// A hint is kept even while loading is switched off, and it clears every backoff so that
  /// deferred work is tried on the next round.
  /// </summary>
  public void Hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, PreemptiveLoadHint hint)
  {
    if (hint == null)
    {
      return;
    }

    lock (this.syncRoot)
    {
      this.hints.Add(hint);
      this.candidatesStale = true;
      this.ResetBackoff();
    } // lock.

    if (this.Settings.Enabled == false)
    {
      hint.NoticeAction(owner, executionOptions, "itgenple033", "Recorded. Nothing will come of it while pre-emptive loading is switched off for this session. Set preemptive-loading to true to switch it on.");
      Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Pre-emptive loading was told that '{hint}' will be needed, and is switched off for this session, so nothing will be fetched.", "itgenple033", Draritix.Basics.LoggingLevel.Debug);
      return;
    }

    hint.NoticeAction(owner, executionOptions, "itgenple009", "Recorded. Waiting for the object it names to be offered by a data container.");

    // A hint starts the loader only after the database was opened. It uses the owner and options
    // stored at construction rather than the caller's.
    if (this.IsRunning == false && this.databaseOpened)
    {
      this.Start(this.owner, this.executionOptions, "an announcement");
    }

    Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Pre-emptive loading was told that '{hint}' will be needed.", "itgenple042", Draritix.Basics.LoggingLevel.Debug);
  }

  /// <summary>
  /// Cancels the loop without waiting for it and leaves taskLoader set, unlike Stop.
  /// </summary>
  public void Dispose()
  {
    this.connectionManager.ExternalRequest -= this.OnExternalRequest;
    this.cancellationTokenSource?.Cancel();
    this.cancellationTokenSource?.Dispose();
    this.cancellationTokenSource = null;
  }

  /// <summary>
  /// Turns the connection's request events into user activity and call accounting. Exceptions are
  /// traced and swallowed so that a failure here never reaches the code raising the event.
  /// </summary>
  private void OnExternalRequest(object sender, StatusChangeEventArgs e)
  {
    try
    {
      if (e.EventType == EventType.ExternalRequestStarted)
      {
        // The event may carry the call's start time; otherwise the time of notice is used.
        var started = e.Data is DateTime dt ? dt : DateTime.UtcNow;
        this.activityMonitor.NoticeCallStarted(e.Owner, e.ExecutionOptions, started);

        // A start event is not checked for origin, so it counts as user activity only while no
        // loader work is running.
        if (this.runningWorkItems.Length == 0)
        {
          this.lastUserActivityUtc = DateTime.UtcNow;
        }
      }
      else if (e.EventType == EventType.ExternalRequestEnded)
      {
        this.activityMonitor.NoticeCallNoLongerInFlight(e.Owner, e.ExecutionOptions);
        if (e.Data is Draritix.Basics.LoggedSessionIO sessionIO)
        {
          if (sessionIO.Origin != Draritix.Basics.SessionIOOrigin.Preemptive)
          {
            // Only calls that did not come from the loader feed the completed-call statistics, so
            // the busy ratio reflects the user's calls.
            this.activityMonitor.NoticeCallCompleted(e.Owner, e.ExecutionOptions, sessionIO.ExecutionDateUtc, sessionIO.DurationOnClockMs ?? 0);
          }

          if (sessionIO.Origin == Draritix.Basics.SessionIOOrigin.Preemptive)
          {
            var workItem = this.FindRunningWorkItem(sessionIO.Partition);
            // A loader call counts against its work item only when it reached the platform, that
            // is, when it was answered from none of the three caches.
            if (workItem != null && sessionIO.FromDiskCache == false && sessionIO.FromMemoryCache == false && sessionIO.FromApplicationCache == false)
            {
              workItem.CallsSpent++;
            }
          }
          else
          {
            this.lastUserActivityUtc = DateTime.UtcNow;
          }
        }
      }
    }
    catch (Exception ex)
    {
      Draritix.Basics.DraritixTrace.WriteLine(e.Owner, e.ExecutionOptions, $"Pre-emptive loading could not process a change of state of the connection: {ex}", "itgenple010", Draritix.Basics.LoggingLevel.Debug);
    }
  }

  /// <summary>
  /// With exactly one item running it is returned whatever its partition. Otherwise the partition
  /// is matched case-insensitively, with null treated as empty.
  /// </summary>
  private PreemptiveLoadWorkItem FindRunningWorkItem(string partitionCode)
  {
    var items = this.runningWorkItems;
    if (items.Length == 1)
    {
      return items[0];
    }

    return items.FirstOrDefault(item => string.Equals(item.PartitionCode ?? string.Empty, partitionCode ?? string.Empty, StringComparison.OrdinalIgnoreCase));
  }

  /// <summary>
  /// The main loop. Each round waits a second, and then: sweep finished tasks, check attendance and
  /// quiet, refresh candidates if needed, and fill free slots with work. On exit it waits for every
  /// load it started, so the unwrapped start task ends only after them.
  /// </summary>
  private async Task RunLoopAsync(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, CancellationToken cancellationToken)
  {
    var tasks = new List<Task>();

    try
    {
      while (cancellationToken.IsCancellationRequested == false)
      {
        try
        {
          // A cancelled delay ends the loop at once rather than after a last round.
          await Task.Delay(1000, cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
          break;
        }

        if (cancellationToken.IsCancellationRequested || this.Settings.Enabled == false)
        {
          break;
        }

        // Sweep the loading tasks which have finished.
        tasks.RemoveAll(task => task.IsCompleted);

        // While nobody has used the connection for longer than MaxUnattendedSec, rounds are
        // skipped but the loop keeps running; it picks up again once the user returns.
        if (this.IsUnattendedTooLong(owner, executionOptions))
        {
          // Nobody used the connection for too long.
          continue;
        }

        // Passing whether loads are running lets the in-flight calls of the loader's own tasks not
        // count as the user being busy.
        if (this.IsQuietEnough(owner, executionOptions, tasks.Count > 0) == false)
        {
          // Not quiet enough yet.
          continue;
        }

        if (this.CandidatesNeedRefresh(owner, executionOptions))
        {
          // Candidates have to be found again; recompute their scores with the current partitions of the data containers.
          this.RefreshCandidates(owner, executionOptions);
        }

        // A MaxParallel of zero or less still allows one load at a time.
        var maxParallel = Math.Max(1, this.Settings.MaxParallel);

        // A work item is taken at most once a round.
        var preparedThisRound = new HashSet<PreemptiveLoadWorkItem>();
        // Tasks returning null do not fill a slot, so the loop keeps taking work until the slots
        // are full or no work item qualifies.
        while (tasks.Count < maxParallel)
        {
          var workItem = this.TakeNextWorkItem(owner, executionOptions, preparedThisRound);
          if (workItem == null)
          {
            break;
          }

          preparedThisRound.Add(workItem);

          var task = this.StartWorkItem(owner, executionOptions, workItem, cancellationToken);
          if (task != null)
          {
            tasks.Add(task);
          }
        }
      }
    }
    catch (OperationCanceledException)
    {
      // Stopped.
    }
    catch (Exception ex)
    {
      Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Pre-emptive loading stopped on an unexpected error: {ex}", "itgenple011", Draritix.Basics.LoggingLevel.Warning);
    }
    finally
    {
      try
      {
        // Each task catches its own exceptions; this catch only keeps the loop's task from
        // faulting.
        await Task.WhenAll(tasks).ConfigureAwait(false);
      }
      catch (Exception)
      {
        // The work items report their own failures.
      }
    }
  }

  /// <summary>
  /// Example: with MaxUnattendedSec 600 and the last user call 601 s ago, this returns true.
  /// </summary>
  private bool IsUnattendedTooLong(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {
    return (DateTime.UtcNow - this.lastUserActivityUtc).TotalSeconds > this.Settings.MaxUnattendedSec;
  }

  /// <summary>
  /// Three conditions must all hold. If no load of its own is running, there must be no call in
  /// flight. The monitor's busy ratio must not exceed its idle bound. And at least IdleSec must
  /// have passed since the user's last activity; for example, with IdleSec 30 and the last activity
  /// 20 s ago, this returns false.
  /// </summary>
  private bool IsQuietEnough(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, bool hasLoadingTasks)
  {
    if (hasLoadingTasks == false && this.activityMonitor.InFlightCount > 0)
    {
      return false;
    }

    if (this.activityMonitor.GetBusyRatio(owner, executionOptions, DateTime.UtcNow) > this.activityMonitor.IdleUpperBound)
    {
      return false;
    }

    var now = DateTime.UtcNow;
    var quietSec = (now - this.lastUserActivityUtc).TotalSeconds;
    return quietSec >= this.Settings.IdleSec;
  }

  /// <summary>
  /// A stale or never-refreshed list always forces a refresh. Otherwise refreshing waits until no
  /// work item is open and then happens at most every 60 seconds.
  /// </summary>
  private bool CandidatesNeedRefresh(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {
    if (this.candidatesStale || this.candidatesRefreshedUtc == null)
    {
      return true;
    }

    lock (this.syncRoot)
    {
      if (this.workItems.Any(item => item.IsOpen))
      {
        // Work already found is worked off before candidates are compared again.
        return false;
      }
    } // lock.

    return (DateTime.UtcNow - this.candidatesRefreshedUtc.Value).TotalSeconds >= 60;
  }

  /// <summary>
  /// Asks every data container for what it could fetch ahead of time, adds the new candidates and their work, and weighs all candidates again.
  /// </summary>
  private void RefreshCandidates(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {
    var offered = new List<PreemptiveLoadCandidate>();

    foreach (var dataContainer in this.connectionManager.GetActiveDataProvidersSortedByPreference(owner, executionOptions))
    {
      if (dataContainer is not IPreemptiveLoadSource source)
      {
        continue;
      }

      IEnumerable<PreemptiveLoadCandidate> offeredCandidates;
      try
      {
        offeredCandidates = source.GetPreemptiveLoadCandidates(owner, executionOptions, null);
      }
      catch (Exception ex)
      {
        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Data container '{dataContainer.DataContainerAlias}' could not offer candidates for pre-emptive loading: {ex}", "itgenple012", Draritix.Basics.LoggingLevel.Warning, providerName: dataContainer.Name);
        continue;
      }

      if (offeredCandidates == null)
      {
        continue;
      }

      foreach (var candidate in offeredCandidates)
      {
        // Each candidate is tagged with the alias of the container that offered it. Provider is
        // filled only when the source left it empty.
        candidate.DataContainerAlias = dataContainer.DataContainerAlias;
        candidate.Provider ??= dataContainer;
        offered.Add(candidate);
      }
    }

    lock (this.syncRoot)
    {
      foreach (var candidate in offered)
      {
        // Candidates are the same when alias, table name and kind match case-insensitively. An
        // existing one keeps its id and state and the new offer is discarded, but work is still
        // added in case new partitions appeared.
        var existing = this.candidates.FirstOrDefault(m =>
          string.Equals(m.DataContainerAlias, candidate.DataContainerAlias, StringComparison.OrdinalIgnoreCase)
          && string.Equals(m.ObjectDefinition.TableName, candidate.ObjectDefinition.TableName, StringComparison.OrdinalIgnoreCase)
          && m.Kind == candidate.Kind);

        if (existing != null)
        {
          this.AddWorkItemsForCandidate(owner, executionOptions, existing);
          continue;
        }

        candidate.Id = ++this.lastCandidateId;
        this.candidates.Add(candidate);
        this.AddWorkItemsForCandidate(owner, executionOptions, candidate);
      }

      // Weigh every candidate.
      this.ComputeScores(owner, executionOptions);

      // Work for announcements matched to a candidate.
      this.AddWorkItemsForHints(owner, executionOptions);

      // Reads of this session taken into the journal.
      this.DrainDemandLog(owner, executionOptions);

      // Tables answered from an image already held are loaded again.
      this.ReopenStaleImages(owner, executionOptions);

      this.candidatesRefreshedUtc = DateTime.UtcNow;
      this.candidatesStale = false;
    } // lock.
  }

  /// <summary>
  /// Creates the work for a candidate per data container partition it has to be loaded for.
  /// </summary>
  private void AddWorkItemsForCandidate(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, PreemptiveLoadCandidate candidate)
  {
    foreach (var partitionCode in this.GetPartitionCodes(owner, executionOptions, candidate))
    {
      if (this.workItems.Any(item => item.Candidate.Id == candidate.Id && string.Equals(item.PartitionCode ?? string.Empty, partitionCode ?? string.Empty, StringComparison.OrdinalIgnoreCase)))
      {
        continue;
      }

      this.workItems.Add(new PreemptiveLoadWorkItem(owner, executionOptions, candidate, partitionCode));
    }
  }

  /// <summary>
  /// While the journal is switched off the demand log is not drained and keeps its entries.
  /// </summary>
  private void DrainDemandLog(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {
    if (this.Settings.UseJournal == false)
    {
      return;
    }

    var announcements = this.connectionManager.SqlEngine.PreemptiveLoadDemandLog.Drain(owner, executionOptions);
    if (announcements.Count == 0)
    {
      return;
    }

    var added = this.journal.Add(owner, executionOptions, announcements);
    Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Took {added:N0} of {announcements.Count:N0} reads of this session into the journal of what is worth fetching ahead.", "itgenple041", Draritix.Basics.LoggingLevel.Debug, parameter2: added);
  }

  /// <summary>
  /// Each drained entry is a table name and a partition code. Tables are matched by name only. A
  /// missing work item is created, a closed one is rescheduled, and an open one is left waiting.
  /// ReopenedUtc stops FindEquivalentCompletedWorkItem from accepting fetches that finished before
  /// the reopening.
  /// </summary>
  private void ReopenStaleImages(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {
    // Each provider is drained once, so every candidate of that provider sees all its entries.
    var drained = this.candidates.Select(c => c.Provider).OfType<GenericProvider>().Distinct().ToDictionary(p => p, p => p.DrainStaleImagesServed(owner, executionOptions).ToList());

    foreach (var candidate in this.candidates)
    {
      if (candidate.Provider is not GenericProvider genericProvider)
      {
        continue;
      }

      foreach (var staleImageServed in drained[genericProvider])
      {
        if (string.Equals(staleImageServed.Item1.TableName, candidate.ObjectDefinition.TableName, StringComparison.OrdinalIgnoreCase) == false)
        {
          continue;
        }

        var workItem = this.workItems.FirstOrDefault(item => item.Candidate.Id == candidate.Id && string.Equals(item.PartitionCode ?? string.Empty, staleImageServed.Item2 ?? string.Empty, StringComparison.OrdinalIgnoreCase));
        if (workItem == null)
        {
          this.workItems.Add(new PreemptiveLoadWorkItem(owner, executionOptions, candidate, staleImageServed.Item2)
          {
            ReopenedUtc = DateTime.UtcNow
          });

          continue;
        }

        if (workItem.IsOpen)
        {
          // Already waiting to be loaded.
          continue;
        }

        workItem.State = PreemptiveLoadState.Scheduled;
        workItem.ReopenedUtc = DateTime.UtcNow;
        workItem.FinishedUtc = null;
        workItem.LastReason = "A question was answered from the image already held, so it is brought up to date.";
      }
    }
  }

  /// <summary>
  /// Only hints already matched to a candidate by ComputeScores add work; expired hints are
  /// skipped. A named partition that the container does not know is reported on the hint and
  /// nothing is added for it, so the report is made again on each refresh.
  /// </summary>
  private void AddWorkItemsForHints(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {
    var now = DateTime.UtcNow;

    foreach (var hint in this.hints)
    {
      if (hint.ExpiredUtc < now)
      {
        continue;
      }

      // An announcement matched to a candidate adds the work for the partitions it names.
      if (hint.CandidateId != null)
      {
        var observed = this.candidates.FirstOrDefault(candidate => candidate.Id == hint.CandidateId.Value);
        if (observed != null)
        {
          foreach (var partitionCode in this.GetPartitionCodes(owner, executionOptions, observed, hint.PartitionScope, hint.PartitionCode))
          {
            if (this.workItems.Any(item => item.Candidate.Id == observed.Id && string.Equals(item.PartitionCode ?? string.Empty, partitionCode ?? string.Empty, StringComparison.OrdinalIgnoreCase)))
            {
              continue;
            }

            if (hint.PartitionScope == Draritix.Data.PreemptiveLoadPartitionScope.One && this.IsKnownPartition(owner, executionOptions, observed, partitionCode) == false)
            {
              hint.NoticeAction(owner, executionOptions, "itgenple037", Draritix.Basics.StringifyFormat.FormatSafe("The partition '{0}' it names is not one of the partitions of data container '{1}', so nothing was fetched for it.", partitionCode, observed.DataContainerAlias));
              continue;
            }

            this.workItems.Add(new PreemptiveLoadWorkItem(owner, executionOptions, observed, partitionCode));

            hint.NoticeAction(owner, executionOptions, "itgenple038", Draritix.Basics.StringifyFormat.FormatSafe("Matched candidate {0:N0} and added the work for partition '{1}'.", observed.Id, partitionCode));
          }
        }
      }
    }
  }

  /// <summary>
  /// Whether the named partition is one the data container has.
  /// </summary>
  private bool IsKnownPartition(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, PreemptiveLoadCandidate candidate, string partitionCode)
  {
    if (string.IsNullOrEmpty(partitionCode) || candidate.Provider is not GenericProvider genericProvider)
    {
      return true;
    }

    var partitionInfo = genericProvider.GetPartitionInfo(owner, executionOptions, null, false);
    if (partitionInfo?.Partitions == null)
    {
      return true;
    }

    return partitionInfo.PartitionCodes.Any(code => string.Equals(code, partitionCode, StringComparison.OrdinalIgnoreCase));
  }

  /// <summary>
  /// The partitions a candidate is to be fetched for.
  /// </summary>
  private IEnumerable<string> GetPartitionCodes(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, PreemptiveLoadCandidate candidate, Draritix.Data.PreemptiveLoadPartitionScope scope, string partitionCode)
  {
    if (scope == PreemptiveLoadPartitionScope.One)
    {
      return new[] { partitionCode };
    }

    if (candidate.Provider is not GenericProvider genericProvider)
    {
      return new string[] { null };
    }

    var partitionInfo = genericProvider.GetPartitionInfo(owner, executionOptions, null, false);
    if (partitionInfo?.Partitions == null)
    {
      return new string[] { null };
    }

    var allPartitionsEligible = scope == PreemptiveLoadPartitionScope.All
      && candidate.ObjectDefinition.IsPartitionSpecific;

    // Objects not specific to a partition are requested for the partitions to query.
    if (candidate.ObjectDefinition.IsPartitionSpecific == false)
    {
      var remainingDefaultPartitions = genericProvider.GetPartitionsToQuery(owner, executionOptions, null, candidate.ObjectDefinition)
        .Where(code => !string.IsNullOrEmpty(code))
        .Cast<string>()
        .ToList();

      return remainingDefaultPartitions.Count == 0 ? new string[] { null } : remainingDefaultPartitions;
    }

    var codesNext = (allPartitionsEligible ? partitionInfo.PartitionCodes : partitionInfo.SelectedPartitionCodes)
        .Where(code => !string.IsNullOrEmpty(code))
        .Cast<string>()
        .ToList();

    // The Partitions setting filters only this partition-specific path, and only when it is not
    // blank. If it rejects every code the result is empty and no work is created, unlike the
    // single null entry returned when no codes are known.
    if (codesNext.Count != 0 && !string.IsNullOrWhiteSpace(this.Settings.Partitions))
    {
      return codesNext.Where(this.IsPartitionAllowed).ToList();
    }

    return codesNext.Count == 0 ? new string[] { null } : codesNext;
  }

  /// <summary>
  /// Uses the scope and partition code the candidate itself carries.
  /// </summary>
  private IEnumerable<string> GetPartitionCodes(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, PreemptiveLoadCandidate candidate)
  {
    return this.GetPartitionCodes(owner, executionOptions, candidate, candidate.PartitionScope, candidate.PartitionCode);
  }

  /// <summary>
  /// Works out the weight of every candidate: the highest probability and urgency of the things it could be for, divided by what fetching it costs.
  /// </summary>
  private void ComputeScores(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {
    var now = DateTime.UtcNow;

    foreach (var candidate in this.candidates)
    {
      candidate.ScoreFromPrior = candidate.Prior;
      candidate.ScoreFromHint = 0;
      candidate.HintedMaximumNumberOfRows = null;
      candidate.HintedWholeSet = false;
      candidate.ScoreFromJournal = this.Settings.UseJournal
        ? this.journal.GetProbability(owner, executionOptions, candidate.ObjectDefinition, candidate.PartitionCode, now, this.Settings.HorizonMin)
        : 0;

      foreach (var hint in this.hints)
      {
        if (hint.ExpiredUtc < now)
        {
          continue;
        }

        if (hint.Matches(owner, executionOptions, candidate.ObjectDefinition, candidate.DataContainerAlias) == false)
        {
          continue;
        }

        // Honoured is never cleared, so once a hint matched any candidate it is left out of the
        // unmatched reports below.
        hint.Honoured = true;
        hint.CandidateId = candidate.Id;

        hint.NoticeAction(owner, executionOptions, "itgenple034", Draritix.Basics.StringifyFormat.FormatSafe("Matched candidate {0:N0}, which is now weighed as certain to be needed.", candidate.Id));

        var sinceSec = (now - hint.ReceivedUtc).TotalSeconds;
        var urgency = sinceSec <= hint.WithinSec
          ? 1
          : Math.Max(0, 1 - ((sinceSec - hint.WithinSec) / hint.WithinSec));

        candidate.ScoreFromHint = Math.Max(candidate.ScoreFromHint, urgency);

        // A hint only replaces the default advisor and leaves one set by another source.
        if (candidate.Advisor == PreemptiveLoadAdvisor.DriverDefault)
        {
          candidate.Advisor = PreemptiveLoadAdvisor.Hint;
          candidate.AdvisorContext = hint.Context;
        }

        // Several hints combine to the smallest row maximum. A hint without a maximum marks the
        // whole set as wanted, which keeps GetRowCap from applying FirstUseRows.
        if (hint.MaximumNumberOfRows.HasValue)
        {
          candidate.HintedMaximumNumberOfRows = candidate.HintedMaximumNumberOfRows.HasValue
            ? Math.Min(candidate.HintedMaximumNumberOfRows.Value, hint.MaximumNumberOfRows.Value)
            : hint.MaximumNumberOfRows;
        }
        else
        {
          candidate.HintedWholeSet = true;
        }

        // An announcement for a partition keeps the interest until it expires.
        if (hint.PartitionCode != null)
        {
          candidate.InterestUntilUtc = hint.ExpiredUtc;
        }
      }

      var score = Math.Max(candidate.ScoreFromPrior, Math.Max(candidate.ScoreFromHint, candidate.ScoreFromJournal));

      // The journal is the advisor when it weighs most.
      if (candidate.ScoreFromJournal >= candidate.ScoreFromPrior && candidate.ScoreFromJournal >= candidate.ScoreFromHint && candidate.ScoreFromJournal > 0)
      {
        candidate.Advisor = PreemptiveLoadAdvisor.Journal;
        candidate.AdvisorContext = null;
      }

      // Larger tables weigh more and costlier fetches less. For example, a weight of 0.5 with
      // 20,000 estimated rows gives a factor of 20, and with 4 calls the score is 0.5 × 20 / 4 =
      // 2.5. An unknown row count, or 1,000 rows or fewer, gives a factor of 1. A missing or
      // non-positive call count divides by 1.
      var sizeExponent = candidate.EstimatedRowCount == null ? 1 : Math.Max(1, candidate.EstimatedRowCount.Value / 1000.0);
      var costExponent = candidate.EstimatedCallCount > 0 ? candidate.EstimatedCallCount.Value : 1;

      candidate.Score = (score * sizeExponent) / costExponent;
    } // foreach candidate.

    foreach (var hint in this.hints)
    {
      if (hint.Honoured)
      {
        continue;
      }

      if (hint.ExpiredUtc < now)
      {
        // The message code is compared so that each state of an unmatched hint is noticed only
        // once across refreshes.
        if (hint.LastActionMessageCode != "itgenple035")
        {
          hint.NoticeAction(owner, executionOptions, "itgenple035", "Expired without any data container offering the object it names, so nothing was fetched for it.");
          Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"The announcement '{hint}' expired without any data container offering the object it names.", "itgenple035", Draritix.Basics.LoggingLevel.Debug);
        }
      }
      else if (hint.LastActionMessageCode != "itgenple036")
      {
        hint.NoticeAction(owner, executionOptions, "itgenple036", Draritix.Basics.StringifyFormat.FormatSafe("No data container offers this object yet. The {0:N0} candidate(s) known so far do not match it; the metadata of a data container may still be loading.", this.candidates.Count));
      }
    }
  }

  /// <summary>
  /// Takes the open work item to fetch next, if any.
  /// </summary>
  private PreemptiveLoadWorkItem TakeNextWorkItem(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, ISet<PreemptiveLoadWorkItem> preparedThisRound)
  {
    // Interlocked.Read is used even under the lock, because load tasks add to the byte count
    // without holding syncRoot.
    lock (this.syncRoot)
    {
      // The disk budget counts what the loader wrote to the disk cache.
      if (Interlocked.Read(ref this.bytesWrittenToDisk) >= this.Settings.DiskBudgetBytes)
      {
        if (this.diskBudgetExceededReported == false)
        {
          this.diskBudgetExceededReported = true;
          Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Pre-emptive loading stops for the rest of this session, since it wrote {Interlocked.Read(ref this.bytesWrittenToDisk):N0} bytes of the {this.Settings.DiskBudgetBytes:N0} which preemptive-loading-disk-budget-mb allows.", "itgenple045", Draritix.Basics.LoggingLevel.Debug);
        }

        return null;
      }

      // Partitions to query, cached per object for the length of this call. It is shared between
      // HasWorkAboveIdle and IsEligible so that each object is asked only once.
      var preparedForDataContainerPartition = new Dictionary<Draritix.Data.ObjectDefinition, HashSet<string>>();

      var partitionRestrictionsActive = this.HasWorkAboveIdle(owner, executionOptions, preparedForDataContainerPartition);

      // Done items whose candidate has priority Always become scheduled again once older than
      // FreshnessAgeSec.
      foreach (var workItem in this.workItems.Where(item => item.State == PreemptiveLoadState.Done && item.Candidate.Priority == PreemptiveLoadPriority.Always))
      {
        if (workItem.FinishedUtc.HasValue && (DateTime.UtcNow - workItem.FinishedUtc.Value).TotalSeconds >= workItem.Candidate.FreshnessAgeSec)
        {
          workItem.State = PreemptiveLoadState.Scheduled;
          workItem.FinishedUtc = null;
        }
      }

      // Lowest priority value is highest priority; within a priority the highest score, so the remaining requests go towards the most probable data first.
      foreach (var workItem in this.workItems.Where(item => item.IsOpen).OrderBy(item => (int)item.Candidate.Priority).ThenByDescending(item => item.Candidate.Score).ThenBy(item => Guid.NewGuid()))
      {
        if (workItem.State == PreemptiveLoadState.Running)
        {
          continue;
        }

        if (preparedThisRound.Contains(workItem))
        {
          continue;
        }

        if (workItem.NextAttemptUtc.HasValue && workItem.NextAttemptUtc.Value > DateTime.UtcNow)
        {
          continue;
        }

        if (this.IsEligible(owner, executionOptions, workItem, partitionRestrictionsActive, preparedForDataContainerPartition) == false)
        {
          // Not to be taken up now.
          continue;
        }

        // Finding an equivalent fetch closes this item as done without calling the platform, and
        // the search moves on to the next item.
        var older = this.FindEquivalentCompletedWorkItem(owner, executionOptions, workItem);
        if (older != null)
        {
          // A rebuilt data container is the same data into the same database; fetching it again is not earned just because its name differs.
          this.MarkCoveredBy(owner, executionOptions, workItem, older);
          continue;
        }

        if (this.IsSameTargetRunning(workItem))
        {
          // The same data container and partition is being loaded already.
          continue;
        }

        // This only catches items that reached the limit while still open; ExecuteWorkItemAsync
        // also abandons on the third failure.
        if (workItem.FailureCount >= MaxFailureCount)
        {
          workItem.State = PreemptiveLoadState.Abandoned;
          workItem.FinishedUtc = DateTime.UtcNow;
          workItem.LastReason = "Fetching it failed repeatedly.";
          continue;
        }

        return workItem;
      }

      return null;
    } // lock.
  }

  /// <summary>
  /// Whether the work item may be taken up now.
  /// </summary>
  private bool IsEligible(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, PreemptiveLoadWorkItem workItem, bool partitionRestrictionsActive, IDictionary<Draritix.Data.ObjectDefinition, HashSet<string>> selectedPartitions)
  {
    if (this.IsPartitionToQuery(owner, executionOptions, workItem, selectedPartitions) == false)
    {
      return false;
    }

    // On first use only what is included on first use or announced is fetched.
    if (this.isFirstUse && workItem.Candidate.IncludeOnFirstUse == false && workItem.Candidate.ScoreFromHint <= 0)
    {
      return false;
    }

    // Once data has been read, only what is known to follow that is fetched ahead: from the journal or an announcement.
    if (this.isFirstUse == false && workItem.Candidate.IncludeOnFirstUse == false && workItem.Candidate.ScoreFromJournal <= 0 && workItem.Candidate.ScoreFromHint <= 0)
    {
      return false;
    }

    // Work for idle moments waits while other work is open.
    if (workItem.Candidate.Priority == PreemptiveLoadPriority.Spare && partitionRestrictionsActive)
    {
      return false;
    }

    return true;
  }

  /// <summary>Whether the work item is one of the partitions this execution may request.</summary>
  private bool IsPartitionToQuery(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, PreemptiveLoadWorkItem workItem, IDictionary<Draritix.Data.ObjectDefinition, HashSet<string>> selectedPartitions)
  {
    if (string.IsNullOrEmpty(workItem.PartitionCode) || workItem.Candidate.Provider is not GenericProvider genericProvider)
    {
      return true;
    }

    if (selectedPartitions.TryGetValue(workItem.Candidate.ObjectDefinition, out var preparedForObject) == false)
    {
      HashSet<string> gathered;
      try
      {
        gathered = new HashSet<string>(genericProvider.GetPartitionsToQuery(owner, executionOptions, null, workItem.Candidate.ObjectDefinition), StringComparer.OrdinalIgnoreCase);
      }
      catch (Draritix.Basics.DraritixSystemException)
      {
        // Partitions to query unknown; no restriction.
        gathered = null;
      }

      selectedPartitions[workItem.Candidate.ObjectDefinition] = gathered;
      preparedForObject = gathered;
    }

    // The lookup ignores case.
    return preparedForObject == null || preparedForObject.Contains(workItem.PartitionCode);
  }

  /// <summary>Whether open work other than for idle moments remains.</summary>
  private bool HasWorkAboveIdle(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, IDictionary<Draritix.Data.ObjectDefinition, HashSet<string>> selectedPartitions)
  {
    return this.workItems.Any(item => item.IsOpen && item.Candidate.Priority != PreemptiveLoadPriority.Spare && item.FailureCount < MaxFailureCount && this.IsEligible(owner, executionOptions, item, false, selectedPartitions));
  }

  /// <summary>
  /// Reads the lock-free snapshot. Two loads clash when they have the same provider instance, or a
  /// rebuild of it, and the same partition, with null treated as empty.
  /// </summary>
  private bool IsSameTargetRunning(PreemptiveLoadWorkItem workItem)
  {
    return this.runningWorkItems.Any(running =>
      (ReferenceEquals(running.Candidate.Provider, workItem.Candidate.Provider) || IsRebuildOfSameDataContainer(running.Candidate.Provider, workItem.Candidate.Provider))
      && string.Equals(running.PartitionCode ?? string.Empty, workItem.PartitionCode ?? string.Empty, StringComparison.OrdinalIgnoreCase));
  }

  /// <summary>
  /// Two providers are the same data container when both are GenericProviders, both have a
  /// non-empty container id set, and their names and ids match exactly. Any other pair, including
  /// two null providers, does not match.
  /// </summary>
  private static bool IsRebuildOfSameDataContainer(IDataProvider first, IDataProvider second)
  {
    if (first is not GenericProvider firstGenericProvider || second is not GenericProvider secondGenericProvider)
    {
      return false;
    }

    return firstGenericProvider.IsDataContainerIdSet
      && secondGenericProvider.IsDataContainerIdSet
      && !string.IsNullOrEmpty(firstGenericProvider.DataContainerId)
      && string.Equals(firstGenericProvider.Name, secondGenericProvider.Name, StringComparison.Ordinal)
      && string.Equals(firstGenericProvider.DataContainerId, secondGenericProvider.DataContainerId, StringComparison.Ordinal);
  }

  /// <summary>
  /// Looks for a finished fetch by another candidate of the same kind, table, schema and partition
  /// on a rebuild of the same container, that is still fresh for Always candidates and finished
  /// after any reopening.
  /// </summary>
  private PreemptiveLoadWorkItem FindEquivalentCompletedWorkItem(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, PreemptiveLoadWorkItem workItem)
  {
    var candidate = workItem.Candidate;

    // Computed work only happens if there is an equivalent in the first place.
    long? needed = null;
    var neededKnown = false;

    foreach (var other in this.workItems)
    {
      if (other.State != PreemptiveLoadState.Done)
      {
        continue;
      }

      if (other.FinishedUtc == null || ReferenceEquals(other, workItem) || ReferenceEquals(other.Candidate, candidate) || other.Candidate.Kind != candidate.Kind)
      {
        continue;
      }

      if (string.Equals(other.PartitionCode ?? string.Empty, workItem.PartitionCode ?? string.Empty, StringComparison.OrdinalIgnoreCase) == false
        || string.Equals(other.Candidate.ObjectDefinition.TableName, candidate.ObjectDefinition.TableName, StringComparison.OrdinalIgnoreCase) == false
        || string.Equals(other.Candidate.ObjectDefinition.SchemaName, candidate.ObjectDefinition.SchemaName, StringComparison.OrdinalIgnoreCase) == false
        || IsRebuildOfSameDataContainer(other.Candidate.Provider, candidate.Provider) == false)
      {
        continue;
      }

      if (candidate.Priority == Draritix.Data.PreemptiveLoadPriority.Always && (DateTime.UtcNow - other.FinishedUtc.Value).TotalSeconds >= candidate.FreshnessAgeSec)
      {
        // A complete set that is no longer fresh covers nothing.
        continue;
      }

      if (workItem.ReopenedUtc != null && other.FinishedUtc.Value <= workItem.ReopenedUtc.Value)
      {
        // The other fetch read the image before the question which reopened this table ended; its predicate is part of what made the image incomplete.
        continue;
      }

      // A fetch for an equivalent target without limit covers what this candidate is allowed to take.
      if (other.FinishedRowCap != null)
      {
        if (neededKnown == false)
        {
          needed = this.GetRowCap(owner, executionOptions, candidate);
          neededKnown = true;
        }

        // Unknown need; never declare an older fetch equal to an unlimited determination.
        if (needed == null)
        {
          continue;
        }

        if (other.FinishedRowCap.Value < needed.Value)
        {
          continue;
        }
      }

      return other;
    }

    return null;
  }

  /// <summary>
  /// Copies the finish time and cap so that this item ages, and covers others, exactly like the
  /// fetch it relies on.
  /// </summary>
  private void MarkCoveredBy(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, PreemptiveLoadWorkItem workItem, PreemptiveLoadWorkItem older)
  {
    workItem.State = PreemptiveLoadState.Done;
    workItem.FinishedUtc = older.FinishedUtc;
    workItem.FinishedRowCap = older.FinishedRowCap;
    workItem.LastReason = Draritix.Basics.StringifyFormat.FormatSafe("Data container '{0}' holds the same data and fetched it already.", older.Candidate.DataContainerAlias);

    Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Pre-emptive loading of '{workItem}' is not needed: {workItem.LastReason}", "itgenple046", Draritix.Basics.LoggingLevel.Debug, providerName: workItem.Candidate.Provider?.Name, partition: workItem.PartitionCode);
  }

  /// <summary>
  /// Whether loading ahead still has work worth continuing for, shortly after the user left.
  /// </summary>
  public bool WantsToContinueAfterLeave(DateTime leftUtc)
  {
    if (this.IsRunning == false || this.Settings.Enabled == false)
    {
      return false;
    }

    if ((DateTime.UtcNow - leftUtc).TotalSeconds >= this.Settings.LingerSec)
    {
      // Left longer ago than the lingering period.
      return false;
    }

    lock (this.syncRoot)
    {
      var selectedPartitions = new Dictionary<Draritix.Data.ObjectDefinition, HashSet<string>>();
      var partitionRestrictionsActive = this.HasWorkAboveIdle(this.owner, this.executionOptions, selectedPartitions);

      return this.workItems.Any(item => item.IsOpen && item.FailureCount < MaxFailureCount && this.IsEligible(this.owner, this.executionOptions, item, partitionRestrictionsActive, selectedPartitions));
    }
  }

  /// <summary>Leaves work which was deferred to a later round for later, rather than waiting for it in the loader.</summary>
  private void Defer(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, PreemptiveLoadWorkItem workItem, GenericProvider genericProvider, string reason)
  {
    // The count grows on every deferral, and StartWorkItem clears it when the item actually
    // starts.
    workItem.DeferCount++;

    // The exponent is capped at 16 as well as the result, which keeps Math.Pow small.
    var waitSec = Math.Min(DeferMaxSec, DeferBaseSec * Math.Pow(2, Math.Min(workItem.DeferCount - 1, 16)));

    workItem.State = PreemptiveLoadState.Deferred;
    workItem.LastReason = reason;
    workItem.NextAttemptUtc = DateTime.UtcNow.AddSeconds(waitSec);

    Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Pre-emptive loading of '{workItem}' waits {waitSec:N0} s: {reason}", "itgenple013", Draritix.Basics.LoggingLevel.Debug, providerName: genericProvider.Name, partition: workItem.PartitionCode, parameter2: workItem.DeferCount);
  }

  /// <summary>
  /// Caller holds syncRoot. Only the wait is cleared; a deferred item keeps its state until it is
  /// taken again.
  /// </summary>
  private void ResetBackoff()
  {
    // Work deferred before is tried again at once.
    foreach (var workItem in this.workItems)
    {
      workItem.DeferCount = 0;
      workItem.NextAttemptUtc = null;
    }
  }

  /// <summary>
  /// Returns null when the item did not start, either because it was abandoned or deferred. The
  /// node semaphore slot taken here is released in the finally of ExecuteWorkItemAsync.
  /// </summary>
  private Task StartWorkItem(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, PreemptiveLoadWorkItem workItem, CancellationToken cancellationToken)
  {
    if (workItem.Candidate.Provider is not GenericProvider genericProvider)
    {
      workItem.State = PreemptiveLoadState.Abandoned;
      workItem.FinishedUtc = DateTime.UtcNow;
      workItem.LastReason = "The data container is no longer part of this connection.";
      return null;
    }

    // Deferred when the allowances of the platform or of loading ahead ask for it.
    var deferredReason = this.GetDeferReason(owner, executionOptions, genericProvider, workItem);
    if (deferredReason != null)
    {
      this.Defer(owner, executionOptions, workItem, genericProvider, deferredReason);
      return null;
    }

    var nodeConcurrencyLocal = GetNodeConcurrency(this.Settings.NodeMaxParallel);
    // The slot is tried without waiting. A refusal sets no next attempt time, so the item may be
    // tried again in the next round.
    if (nodeConcurrencyLocal.Wait(0) == false)
    {
      // Every slot of this installation is busy.
      workItem.State = PreemptiveLoadState.Deferred;
      workItem.LastReason = "This installation is already loading as much ahead as it may at once.";
      return null;
    }

    lock (this.syncRoot)
    {
      // StartedUtc keeps the first start; RunStartedUtc is the start of this run.
      workItem.RunStartedUtc = DateTime.UtcNow;

      workItem.State = PreemptiveLoadState.Running;
      workItem.StartedUtc ??= DateTime.UtcNow;
      workItem.DeferCount = 0;
      workItem.NextAttemptUtc = null;

      // Added as a new array, so OnExternalRequest and ShouldContinue never see a partly changed
      // list.
      this.runningWorkItems = this.runningWorkItems.Concat(new[] { workItem }).ToArray();
    } // lock.

    // Every exception is caught inside the task, so the tasks the loop collects do not fault.
    return Task.Run(async () =>
    {
      try
      {
        await this.ExecuteWorkItemAsync(owner, executionOptions, workItem, genericProvider, nodeConcurrencyLocal, cancellationToken).ConfigureAwait(false);
      }
      catch (OperationCanceledException)
      {
        // Stopped.
      }
      catch (Exception ex)
      {
        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Pre-emptive loading of '{workItem}' ended on an unexpected error: {ex}", "itgenple011", Draritix.Basics.LoggingLevel.Warning);
      }
    });
  }

  /// <summary>Adds the bytes written to the disk cache since the last reading to the disk budget.</summary>
  private void AccountBytesWritten(PreemptiveLoadWorkItem workItem, Draritix.Basics.IOMeterScope ioMeterScope, long bytesWrittenBeforeRun)
  {
    var ioCurrent = ioMeterScope.Read();

    var written = bytesWrittenBeforeRun + ioCurrent.FileBytesWritten;
    // The lock on the work item keeps the read, compare and write of BytesWritten together.
    lock (workItem)
    {
      var deltaWritten = written - workItem.BytesWritten;
      if (deltaWritten <= 0)
      {
        return;
      }

      workItem.BytesWritten = written;
      Interlocked.Add(ref this.bytesWrittenToDisk, deltaWritten);
    } // lock.
  }

  private async Task ExecuteWorkItemAsync(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, PreemptiveLoadWorkItem workItem, GenericProvider genericProvider, SemaphoreSlim nodeConcurrencyLocal, CancellationToken cancellationToken)
  {
    // What was begun is released, also when the fetch fails.
    using (var ioMeterScope = Draritix.Basics.IOMeter.Begin())
    {
      // Taken before the run, so that the meter's count for this run is added to the earlier
      // total.
      var bytesWrittenBeforeRun = workItem.BytesWritten;

      try
      {
        var executionOptionsLoader = executionOptions.Clone(owner, executionOptions, "ExecuteWorkItemAsync");

        // Private session: not part of the statistics the user sees, and recognised as the loader's own when the connection reports activity.
        executionOptionsLoader.SessionIOOrigin = Draritix.Basics.SessionIOOrigin.Preemptive;
        executionOptionsLoader.CancellationToken = cancellationToken;

        if (string.IsNullOrEmpty(workItem.PartitionCode) == false)
        {
          // Restricts this run to the work item's single partition; without a code the options'
          // own partitions stay.
          executionOptionsLoader.Partitions = new[] { workItem.PartitionCode };
        }

        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Pre-emptive loading of '{workItem}' starts.", "itgenple014", Draritix.Basics.LoggingLevel.Debug, providerName: genericProvider.Name, partition: workItem.PartitionCode);

        bool complete;
        try
        {
          try
          {
            complete = await genericProvider.ExecutePreemptiveLoadAsync(owner, executionOptionsLoader, null, workItem, () =>
            {
              // The bytes written are counted every so many rows.
              if (workItem.RowsLoaded % 1000 == 0)
              {
                this.AccountBytesWritten(workItem, ioMeterScope, bytesWrittenBeforeRun);
              }

              return this.ShouldContinue(owner, executionOptions, genericProvider, workItem);
            }, cancellationToken).ConfigureAwait(false);
          }
          catch (OperationCanceledException)
          {
            // Cancellation is rethrown so that it is not counted as a failure; the wrapper in
            // StartWorkItem catches it.
            throw;
          }
          catch (Exception ex)
          {
            workItem.FailureCount++;
            // The third failure abandons the item; earlier ones defer it without a next attempt
            // time. Bytes are still accounted by the finally below.
            workItem.State = workItem.FailureCount >= MaxFailureCount ? PreemptiveLoadState.Abandoned : PreemptiveLoadState.Deferred;
            workItem.LastReason = ex.Message;

            Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Pre-emptive loading of '{workItem}' failed ({workItem.FailureCount} of {MaxFailureCount}): {ex}", "itgenple015", Draritix.Basics.LoggingLevel.Debug, providerName: genericProvider.Name, partition: workItem.PartitionCode);
            return;
          }
        }
        finally
        {
          this.AccountBytesWritten(workItem, ioMeterScope, bytesWrittenBeforeRun);
        }

        // The cap is looked up only when the run stopped early, so the capped case below can be
        // told from a pause.
        var rowCap = complete ? null : this.GetRowCap(owner, executionOptions, workItem.Candidate);

        if (complete)
        {
          workItem.State = PreemptiveLoadState.Done;
          workItem.FinishedUtc = DateTime.UtcNow;
          workItem.FinishedRowCap = this.GetRowCap(owner, executionOptions, workItem.Candidate);
          workItem.LastReason = null;

          // Registered as a complete set only when fetched without a cap.
          if (this.GetRowCap(owner, executionOptions, workItem.Candidate) == null)
          {
            if (string.IsNullOrEmpty(workItem.PartitionCode) == false)
            {
              this.connectionManager.SqlEngine.PreemptiveLoadCompleteSets.Register(owner, executionOptions, genericProvider.DataContainerId, workItem.Candidate.ObjectDefinition, workItem.PartitionCode, workItem.RowsLoaded);
            }
            else
            {
              // Without a partition code, it counts for every partition to query.
              foreach (var partitionCode in genericProvider.GetPartitionsToQuery(owner, executionOptions, null, workItem.Candidate.ObjectDefinition))
              {
                this.connectionManager.SqlEngine.PreemptiveLoadCompleteSets.Register(owner, executionOptions, genericProvider.DataContainerId, workItem.Candidate.ObjectDefinition, partitionCode, workItem.RowsLoaded);
              }
            }
          }

          Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Pre-emptive loading of '{workItem}' is done: {workItem.RowsLoaded:N0} rows in {workItem.CallsSpent:N0} calls.", "itgenple016", Draritix.Basics.LoggingLevel.Debug, providerName: genericProvider.Name, partition: workItem.PartitionCode, parameter2: workItem.RowsLoaded);
        }
        else if (rowCap != null && workItem.RowsLoaded >= rowCap.Value)
        {
          // A candidate with a cap fetched up to it.
          workItem.State = PreemptiveLoadState.Done;
          workItem.FinishedUtc = DateTime.UtcNow;
          workItem.FinishedRowCap = rowCap.Value;
          workItem.LastReason = Draritix.Basics.StringifyFormat.FormatSafe("Fetched the first {0:N0} rows, which is what was asked for.", rowCap.Value);

          Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Pre-emptive loading of '{workItem}' is done at its cap of {rowCap.Value:N0} rows: {workItem.RowsLoaded:N0} rows in {workItem.CallsSpent:N0} calls.", "itgenple016", Draritix.Basics.LoggingLevel.Debug, providerName: genericProvider.Name, partition: workItem.PartitionCode);
        }
        else
        {
          // Stopping for any other reason leaves a paused item whose fetched rows stay cached, to
          // be resumed in a later round.
          workItem.State = PreemptiveLoadState.Paused;
          workItem.PauseCount++;
          workItem.LastReason = "Stopped to leave the connection to the user.";

          Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Pre-emptive loading of '{workItem}' stopped after {workItem.RowsLoaded:N0} rows to leave the connection to the user; what was fetched is cached.", "itgenple017", Draritix.Basics.LoggingLevel.Debug, providerName: genericProvider.Name, partition: workItem.PartitionCode, parameter2: workItem.RowsLoaded);
        }
      } // try
      finally
      {
        // Always removes the item from the running set and frees its node slot, whether the run
        // succeeded, failed or was cancelled.
        lock (this.syncRoot)
        {
          this.runningWorkItems = this.runningWorkItems.Where(running => !ReferenceEquals(running, workItem)).ToArray();
        } // lock.

        nodeConcurrencyLocal.Release();
      } // finally
    }
  }

  /// <summary>
  /// Returns why the item must wait, or null if it may start. For example, with a daily limit of
  /// 10,000 and a reserve fraction of 0.2, the reserve is 2,000: at 1,500 remaining everything
  /// waits, and Spare work already waits at 4,000 or fewer.
  /// </summary>
  private string GetDeferReason(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, GenericProvider genericProvider, PreemptiveLoadWorkItem workItem)
  {
    // The daily allowance is kept for the user first.
    var rateLimitInfo = this.GetRateLimitInfo(owner, executionOptions, genericProvider, workItem.PartitionCode);

    if (rateLimitInfo?.DailyLimit != null && rateLimitInfo.DailyLastRemaining != null)
    {
      var dailyReserve = rateLimitInfo.DailyLimit.Value * this.Settings.DailyReserveFraction;

      if (rateLimitInfo.DailyLastRemaining.Value <= dailyReserve)
      {
        return Draritix.Basics.StringifyFormat.FormatSafe("Only {0:N0} of the {1:N0} calls a day are left, which is the part kept for your own questions.", rateLimitInfo.DailyLastRemaining.Value, rateLimitInfo.DailyLimit.Value);
      }

      if (workItem.Candidate.Priority == PreemptiveLoadPriority.Spare && rateLimitInfo.DailyLastRemaining.Value <= 2 * dailyReserve)
      {
        return "Not enough of the daily allowance is left over for work of the lowest priority.";
      }
    }

    // The minutely part held back for loading ahead; the user's requests spend the rest first.
    SlotbasedRateLimit partitionSlotbasedRateLimit = null;
    // A partition's own slot limit takes precedence over the provider-wide one.
    if (workItem.PartitionCode != null && genericProvider.PartitionSlotbasedRateLimits != null)
    {
      genericProvider.PartitionSlotbasedRateLimits.TryGetValue(workItem.PartitionCode, out partitionSlotbasedRateLimit);
    }

    var slotbasedRateLimit = partitionSlotbasedRateLimit ?? genericProvider.SlotbasedRateLimit;

    if (slotbasedRateLimit != null && slotbasedRateLimit.NumberOfSlotsInPeriod != null && slotbasedRateLimit.NumberOfSlotsInPeriod > 0)
    {
      var sleepNeededMs = slotbasedRateLimit.GetSleepNeededMs(owner, executionOptions);

      if (sleepNeededMs > 0)
      {
        return "A call now would have to wait for the platform, and waiting is what a user's question may do rather than this.";
      }

      // Spare work gets half the share. For example, with 60 slots and a RateFraction of 0.25,
      // normal work may use floor(15) = 15 slots and Spare work floor(7.5) = 7.
      var rateFraction = workItem.Candidate.Priority == PreemptiveLoadPriority.Spare ? this.Settings.RateFraction / 2 : this.Settings.RateFraction;

      var slotsAllowedInPeriod = (long)Math.Floor(slotbasedRateLimit.NumberOfSlotsInPeriod.Value * rateFraction);

      if (slotbasedRateLimit.GetSlotsUsedInPeriod(owner, executionOptions) >= slotsAllowedInPeriod)
      {
        return Draritix.Basics.StringifyFormat.FormatSafe("The part of the request rate reserved for loading ahead, {0:N0} of {1:N0} calls, has been used in this minute.", slotsAllowedInPeriod, slotbasedRateLimit.NumberOfSlotsInPeriod.Value);
      }
    }

    // File contents are fetched up to a number a minute.
    if (workItem.Candidate.Kind == PreemptiveLoadKind.Blobs)
    {
      var nowBlob = DateTime.UtcNow;
      // The window restarts once a minute has passed since its start, not on fixed minute
      // boundaries.
      if (this.blobWindowStartUtc == null || (nowBlob - this.blobWindowStartUtc.Value).TotalMinutes >= 1)
      {
        this.blobWindowStartUtc = nowBlob;
        this.blobsInWindow = 0;
      }

      if (this.blobsInWindow >= this.Settings.BlobsPerMinute)
      {
        return "As many file contents as are allowed in a minute have been fetched.";
      }

      // A blob is counted when it passes this check, before the node semaphore is tried, so a
      // later refusal still uses up a place in the window.
      this.blobsInWindow++;
    }

    return null;
  }

  /// <summary>
  /// Without a partition code the provider's default partition supplies the limits. A partition
  /// that cannot be found, or has no limits, also falls back to that default.
  /// </summary>
  private RateLimitInfo GetRateLimitInfo(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, GenericProvider genericProvider, string partitionCode)
  {
    if (partitionCode == null)
    {
      return genericProvider.DefaultPartitionForRateLimits?.Statistics?.RateLimitInfo;
    }

    var partitions = genericProvider.GetPartitionInfo(owner, executionOptions, null, false)?.Partitions;
    var partition = partitions?.FirstOrDefault(item => string.Equals(item.Code, partitionCode, StringComparison.OrdinalIgnoreCase));

    return partition?.Statistics?.RateLimitInfo ?? genericProvider.DefaultPartitionForRateLimits?.Statistics?.RateLimitInfo;
  }

  /// <summary>
  /// Asked during a fetch. It stops when the user became active after this run started, when more
  /// calls are in flight than the loader's own (for example, 3 in flight with 2 loads running), or
  /// when the row cap is reached.
  /// </summary>
  private bool ShouldContinue(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, GenericProvider genericProvider, PreemptiveLoadWorkItem workItem)
  {
    if (this.lastUserActivityUtc > workItem.RunStartedUtc)
    {
      return false;
    }

    // More requests in flight than the loader's own: the user is active.
    if (this.activityMonitor.InFlightCount > Math.Max(1, this.runningWorkItems.Length))
    {
      return false;
    }

    // Once the cap is reached, fetching on is of no use.
    var neededFetchCount = this.GetRowCap(owner, executionOptions, workItem.Candidate);
    if (neededFetchCount != null && workItem.RowsLoaded >= neededFetchCount.Value)
    {
      return false;
    }

    return true;
  }

  /// <summary>
  /// Double-checked creation: the quick read avoids the lock once the semaphore exists. A
  /// non-positive size becomes 1.
  /// </summary>
  private static SemaphoreSlim GetNodeConcurrency(int maxParallel)
  {
    if (nodeConcurrency != null)
    {
      return nodeConcurrency;
    }

    lock (nodeConcurrencyLock)
    {
      nodeConcurrency ??= new SemaphoreSlim(Math.Max(1, maxParallel), Math.Max(1, maxParallel));

      return nodeConcurrency;
    } // lock.
  }

  /// <summary>
  /// Used as a method group when filtering partition codes in GetPartitionCodes.
  /// </summary>
  private bool IsPartitionAllowed(string partitionCode)
  {
    return this.Settings.IsPartitionAllowed(partitionCode);
  }
}
