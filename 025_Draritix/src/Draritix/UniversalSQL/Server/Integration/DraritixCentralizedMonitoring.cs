/*
 * Records TDS requests, their phases and sessions on this node and forwards the changes over a
 * WebSocket to a central monitoring server. Callers go through GetOrAddMonitoredRequest and
 * GetOrAddMonitoredSession, which cache one creation task per request ID or session UID. They then
 * change the returned object and queue an update into _dictionaryMonitoredRequestUpdates under one
 * key per request, phase or session, so a later write to the same key replaces the earlier one. A
 * long-running sender loop started by the constructor takes that dictionary out each interval,
 * sends its contents and rebuilds the socket when a send fails. The server can send back cancel
 * messages that cancel the source stored for a request ID, and a second loop finalizes sessions
 * whose expiration time has passed.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text.Json;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core;
using Draritix.Web.Core.CentralizedMonitoring;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Each instance owns its own request and session caches, update buffer and two background loops,
/// which run until the shutdownToken given to the constructor is cancelled. The two static
/// semaphores, the JSON options and the per-request cancellation sources are shared by all
/// instances.
/// </summary>
public class DraritixCentralizedMonitoring : IDraritixCentralizedMonitoring
{
  /// <summary>
  /// Upper bound handed to CutOutWithEllipsis for SqlStatement in SetMonitoredRequestSqlData, so a
  /// long statement does not travel in full with every request update.
  /// </summary>
  private const int dictionaryMonitoringMaxSqlLength = 10000;

  /// <summary>
  /// Waited on and released around the GetOrAdd in GetOrAddMonitoredRequest.
  /// ConcurrentDictionary.GetOrAdd may run its value factory more than once when callers race, and
  /// the factory here has side effects: it queues a new-request update and stores a cancellation
  /// source.
  /// </summary>
  private static readonly SemaphoreSlimInstrumented requestsSemaphore;
  /// <summary>
  /// Plays the same role around the GetOrAdd in GetOrAddMonitoredSession, whose factory queues a
  /// new-session update.
  /// </summary>
  private static readonly SemaphoreSlimInstrumented sessionsSemaphore;
  /// <summary>
  /// Obtained once in the static constructor and used for every JSON payload, both the update
  /// batches and the node registration.
  /// </summary>
  private static readonly JsonSerializerOptions defaultJsonSerializerOptions;
  /// <summary>
  /// Static, so one map spans all instances, from request ID to the linked source created in
  /// AddMonitoredRequest. Entries leave through FinalizeMonitoredRequest or through a cancel
  /// message handled in RegisterNodeAndReceive. Storing a source for an ID that is already present
  /// overwrites the old entry.
  /// </summary>
  private static ConcurrentDictionary<string, CancellationTokenSource> _cancellationTokenSources = new ConcurrentDictionary<string, CancellationTokenSource>();

  /// <summary>
  /// Gate in GetLocalFilteredRequests around gathering all request creation tasks.
  /// </summary>
  private readonly SemaphoreSlimInstrumented monitoringSemaphore;
  private readonly DraritixCentralizedMonitoringOptions options;
  /// <summary>
  /// Ends both background loops: it is checked at the top of each pass and passed into their delays
  /// and attempt timeouts.
  /// </summary>
  private readonly CancellationToken shutdownToken;

  /// <summary>
  /// Maps each request ID to the task that builds its MonitoredRequest. Storing the task, not the
  /// result, lets concurrent callers for the same ID await one creation. Entries are removed only
  /// in FinalizeMonitoredRequest, so a task that faulted stays cached and every later lookup for
  /// that ID rethrows its exception until then.
  /// </summary>
  private readonly ConcurrentDictionary<string, Task<MonitoredRequest>> _monitoringRequests = new ConcurrentDictionary<string, Task<MonitoredRequest>>();
  /// <summary>
  /// Same task-caching pattern keyed by session UID; entries are removed in
  /// FinalizeMonitoredSession, which the cleanup loop calls for expired sessions.
  /// </summary>
  private readonly ConcurrentDictionary<Guid, Task<MonitoredSession>> _monitoringSessions = new ConcurrentDictionary<Guid, Task<MonitoredSession>>();
  /// <summary>
  /// Pending outbound updates, keyed "0-REQUEST-{id}", "1-PHASE-{id}-{seq}" or "2-SESSION-{uid}".
  /// Each key keeps only its latest value, so many changes to one request within an interval cost
  /// one update. The field is not readonly because the sender loop replaces the whole dictionary
  /// with Interlocked.Exchange on each pass.
  /// </summary>
  private ConcurrentDictionary<string, MonitoredRequestUpdate> _dictionaryMonitoredRequestUpdates = new ConcurrentDictionary<string, MonitoredRequestUpdate>();
  /// <summary>
  /// Initial capacity for each replacement dictionary. It starts at 32 and is raised in the sender
  /// loop to twice the pending count whenever that is larger.
  /// </summary>
  private int dictionaryAllocationCapacity = 32;

  // What the sender did so far, for ClientSnapshot.
  private long rounds, sentUpdates, droppedUpdates;
  /// <summary>
  /// Set at the end of each sender round that had updates: lastDeliveryUtc when every update of the
  /// round went out, lastFailureUtc otherwise. Both stay null until the first such round.
  /// </summary>
  private DateTime? lastDeliveryUtc, lastFailureUtc;
  /// <summary>
  /// connected follows the outcome of the most recent send attempt. stopped turns true only when
  /// the sender loop ends through shutdown, not when it faults.
  /// </summary>
  private bool connected, stopped;

  DraritixCentralizedMonitoringOptions IDraritixCentralizedMonitoring.Options => options;

  /// <summary>
  /// Runs once per type before first use, creating the shared semaphores and JSON options with a
  /// default owner and execution options.
  /// </summary>
  static DraritixCentralizedMonitoring()
  {
    var owner = GlobalState.ForAuto();
    var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

    requestsSemaphore = new SemaphoreSlimInstrumented(owner, executionOptions, null, "Static", 1, 1, "DraritixCentralizedMonitoring", "itgentsr159");
    sessionsSemaphore = new SemaphoreSlimInstrumented(owner, executionOptions, null, "Static", 1, 1, "DraritixCentralizedMonitoring", "itgentsr160");
    defaultJsonSerializerOptions = AspNetCoreHelper.GetDefaultJsonSerializerOptions(owner, executionOptions);
  }

  /// <summary>
  /// Stores the options and token, logs when sessions will not be reported, and starts both
  /// background loops. The loops begin work at once, so the options must be complete when the
  /// constructor is called.
  /// </summary>
  public DraritixCentralizedMonitoring(
    DraritixCentralizedMonitoringOptions options,
    CancellationToken shutdownToken
  )
  {
    var owner = GlobalState.ForAuto();
    var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

    this.options = options;
    this.shutdownToken = shutdownToken;

    // This only logs. QueueNewSession and QueueSessionUpdate check the same flag and skip session
    // updates, while sessions are still tracked locally in _monitoringSessions.
    if (!options.SessionRegistrationEnabled)
    {
      DraritixTrace.WriteLine(owner, executionOptions, 
        "Sessions are not reported to the central monitoring server, since session registration is disabled in the monitoring settings.",
        "itgentsr240", LoggingLevel.Info,
        tag: LoggingTags.CentralizedMonitoringTags
      );
    }

    monitoringSemaphore = new SemaphoreSlimInstrumented(owner, executionOptions, null, "SQL Statement Execution", 1, 1, "Monitoring.Request", "itgentsr161");

    // Both loops are started inside the scope returned by SessionScope.Detach(), which is disposed
    // once they are started.
    using (SessionScope.Detach())
    {
      // StartNew with an async method yields a Task<Task>, and Unwrap gives the task of the whole
      // loop. Without Unwrap the continuation would watch the outer task, which completes as soon
      // as the loop reaches its first await, so a later fault would go unlogged.
      Task
        .Factory
        .StartNew(
          RunMonitoringSender,
          CancellationToken.None, // required to prevent certain applications (ASP.Net) intercepting (killing) the operation.
          TaskCreationOptions.LongRunning,
          TaskScheduler.Default
        )
        .Unwrap()
        .ContinueWith(
          ObserveBackgroundLoopFault,
          TaskContinuationOptions.OnlyOnFaulted
        );

      // Same setup for the session expiry loop, with the same fault logging.
      Task
        .Factory
        .StartNew(
          CleanUpExpiredSessions,
          CancellationToken.None, // required to prevent certain applications (ASP.Net) intercepting (killing) the operation.
          TaskCreationOptions.LongRunning,
          TaskScheduler.Default
        )
        .Unwrap()
        .ContinueWith(
          ObserveBackgroundLoopFault,
          TaskContinuationOptions.OnlyOnFaulted
        );
    }
  }

  /// <summary>
  /// The state of this client for the central monitoring page of a node: where it sends, whether
  /// the last send worked, what is queued, and the updates sent and dropped so far.
  /// </summary>
  public CentralizedMonitoringClientState ClientSnapshot()
  {
    // If the configured setting does not parse as an absolute URI, uri stays null and the raw
    // setting is shown instead of just its host and port.
    Uri.TryCreate(options.CentralizedMonitoringWebSocketUri, UriKind.Absolute, out var uri);

    // Counters are read with Interlocked.Read to match the Interlocked updates in the sender loop.
    // The flags and timestamps are plain reads, so the fields are not captured together
    // atomically. The queued count is taken from the current buffer, so it falls back to zero
    // right after each swap.
    return new CentralizedMonitoringClientState(
      options.NodeName,
      false,
      uri?.Authority ?? options.CentralizedMonitoringWebSocketUri,
      connected,
      options.RunIntervalMonitoringHandlerMs,
      options.SessionRegistrationEnabled,
      _dictionaryMonitoredRequestUpdates.Count,
      Interlocked.Read(ref rounds),
      Interlocked.Read(ref sentUpdates),
      Interlocked.Read(ref droppedUpdates),
      lastDeliveryUtc,
      lastFailureUtc,
      stopped);
  }

  /// <summary>
  /// Each pass waits RunIntervalMonitoringHandlerMs, takes out the pending updates and sends them
  /// over one socket. The socket is created when first needed, kept across passes, and replaced
  /// when found not open or after a failed send. Updates a pass fails to send are counted as
  /// dropped, not requeued.
  /// </summary>
  private async Task RunMonitoringSender()
  {
    var owner = GlobalState.ForAuto();
    var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);
    SqlExecutionStep? rootExecutionStep = null;

    // This source supplies the token handed to the current socket's RegisterNodeAndReceive.
    // Whenever the socket is replaced, the old source is cancelled first and a fresh one is made,
    // so the previous receive loop is told to stop.
    var cancellationTokenSource = new CancellationTokenSource();
    var cancellationToken = cancellationTokenSource.Token;

    DraritixTrace.WriteLine(owner, executionOptions, "Start monitoring sender.",
      messageCode: "itgentsr173", tag: LoggingTags.CentralizedMonitoringTags);

    ProductToServerSocket? centralizedMonitoringSender  = null;
    var                    centralizedMonitoringUri     = options.CentralizedMonitoringWebSocketUri;

    if (string.IsNullOrEmpty(centralizedMonitoringUri))
    {
      // This throw faults the loop task before any work is done; the continuation from the
      // constructor logs it, and stopped stays false.
      throw new DraritixSystemException(owner, executionOptions, "itgentsr174", 
        "Missing centralized monitoring URI in the config.");
    }

    // Passed into ThreadUtility.Delay on every pass: a nonzero result increments it and a zero
    // result resets it.
    var consecutiveSleeps = 0;
    while (!shutdownToken.IsCancellationRequested)
    {
      double sleptMs;

      try
      {
        sleptMs = await ThreadUtility.Delay(owner, executionOptions, rootExecutionStep,
          options.RunIntervalMonitoringHandlerMs, shutdownToken,
          messageCodeOrigin: "itgentsr175", descriptionOrigin: "monitoring sockets maintenance", partitionCode: null, tableName: null,
          consecutiveSleeps: consecutiveSleeps,
          tags: LoggingTags.CentralizedMonitoringTags).ConfigureAwait(false);
      }
      catch (OperationCanceledException) when (shutdownToken.IsCancellationRequested)
      {
        // Only a cancellation caused by shutdown ends the loop here. Any other exception from
        // Delay is outside the pass's try, so it escapes the loop and faults it.
        break;
      }

      if (sleptMs != 0)
      {
        consecutiveSleeps++;
      }
      else
      {
        consecutiveSleeps = 0;
      }

      try
      {
        // Adjust the capacity appropriately. This part ensures the buffer can grow larger, but since at the end 
        // of each cycle it will be emptied, it does grow smaller again, so it does not stay large for all eternity.
        // Guarantees that in the next round the buffer is large enough for the load at that moment and will not 
        // cause unnecessary GC calls.
        var proposedDictionaryCapacity = _dictionaryMonitoredRequestUpdates.Count * 2;
        // Worked numbers: with the starting 32 and 40 updates pending, 80 > 32, so the next
        // dictionary is created for 80. A later pass with 10 pending proposes 20 and keeps 80,
        // since this value is only ever raised here. The count is read before the exchange, so
        // updates added in between are not in it.
        if (proposedDictionaryCapacity > dictionaryAllocationCapacity)
        {
          dictionaryAllocationCapacity = proposedDictionaryCapacity;
        }

        // Atomic swap without race conditions
        var clonedDictionaryMonitoredRequestUpdates = new ConcurrentDictionary<string, MonitoredRequestUpdate>(-1, dictionaryAllocationCapacity);
        // After the exchange, new updates go into the fresh dictionary while this pass sends the
        // one it took out.
        var swappedDictionaryMonitoredRequestUpdates = Interlocked.Exchange(ref _dictionaryMonitoredRequestUpdates, clonedDictionaryMonitoredRequestUpdates);

        // An empty buffer skips the round entirely: no socket is opened and rounds is not
        // incremented, so an idle node makes no connection.
        if (swappedDictionaryMonitoredRequestUpdates.Any())
        {
          // The values are copied once, and sentThisRound is measured against this array's length
          // to split sent updates from dropped ones.
          var updates = swappedDictionaryMonitoredRequestUpdates.Values.ToArray();
          var sentThisRound = 0;
          Interlocked.Increment(ref rounds);
          
          try
          {
            // SplitIntoMessages groups the updates using the configured per-message maximum, and
            // each group is serialized as one JSON payload and sent as one "RQST" message.
            foreach (var arrayOfUpdates in CentralizedMonitoringSending.SplitIntoMessages(updates,
              options.CentralizedMonitoringMaximumUpdatesPerMessage))
            {
              var serializedMonitoredRequestUpdates = JsonSerializer
                .Serialize(arrayOfUpdates, defaultJsonSerializerOptions);

              var productToServerWebSocketRequest =
                new ProductToServerWebSocketRequest(owner, executionOptions, "RQST",
                  serializedMonitoredRequestUpdates);

              var attemptsMade = 0;
              var success = false;

              // Each group gets at most two attempts. If both fail, the break below abandons this
              // group and every later group of the round, and all of them count as dropped.
              while (!success && attemptsMade < 2)
              {
                // A new timeout per attempt, built from the options and shutdownToken, and
                // disposed at the end of each iteration.
                using var attemptTimeout = CentralizedMonitoringSending.NewAttemptTimeout(options, shutdownToken);

                // Only create once.
                if (centralizedMonitoringSender is null)
                {
                  // On first use the loop connects and starts registration and receiving. The
                  // returned task is discarded, so the loop does not wait for registration, and
                  // faults in it never reach this loop.
                  centralizedMonitoringSender = await ProductToServerSocket.New(owner, executionOptions,
                      centralizedMonitoringUri, attemptTimeout.Token)
                    .ConfigureAwait(false);

                  _ = RegisterNodeAndReceive(owner, executionOptions, centralizedMonitoringSender,
                    cancellationToken);
                }
                else if (centralizedMonitoringSender.State != WebSocketState.Open)
                {
                  // A socket that exists but is no longer open is closed as a best effort and then
                  // replaced before sending; a failing close is only logged.
                  try
                  {
                    await centralizedMonitoringSender
                      .CloseAsync(WebSocketCloseStatus.NormalClosure, null, attemptTimeout.Token)
                      .ConfigureAwait(false);
                  }
                  catch (Exception exception)
                  {
                    DraritixTrace.WriteLine(owner, executionOptions,
                      $"Error closing died web monitoring socket. Exception: {exception}",
                      "itgentsr176", LoggingLevel.Warning, tag: LoggingTags.CentralizedMonitoringTags);
                  }

                  // Cancelling first stops the receive loop bound to the old socket, and the new
                  // source then feeds the new socket's receive loop.
                  cancellationTokenSource.Cancel();
                  cancellationTokenSource = new CancellationTokenSource();
                  cancellationToken = cancellationTokenSource.Token;

                  // If New throws here or on first connect, the exception bypasses the send's own
                  // catch and lands in the round's outer catch, which ends sending for this round.
                  centralizedMonitoringSender = await ProductToServerSocket.New(owner, executionOptions,
                      centralizedMonitoringUri, attemptTimeout.Token)
                    .ConfigureAwait(false);

                  _ = RegisterNodeAndReceive(owner, executionOptions, centralizedMonitoringSender,
                    cancellationToken);
                }

                try
                {
                  await centralizedMonitoringSender.SendAsync(owner, executionOptions,
                      productToServerWebSocketRequest, attemptTimeout.Token)
                    .ConfigureAwait(false);

                  // On success the whole group counts as sent, and connected turns true.
                  success = true;
                  connected = true;
                  sentThisRound += arrayOfUpdates.Length;
                }
                catch (Exception exception)
                {
                  // After a failed send the socket is rebuilt at once: the old receive loop is
                  // cancelled, the loop waits CentralizedMonitoringRestartDelayMs, then connects
                  // again. That delay is not linked to shutdownToken, so it runs its full length
                  // even while the host stops. The same group is then sent again if an attempt is
                  // left.
                  DraritixTrace.WriteLine(owner, executionOptions, 
                    $"Retry after sending request to centralized monitoring failed on run monitoring event: {exception}",
                    "itgentsr177", LoggingLevel.Warning, tag: LoggingTags.CentralizedMonitoringTags);
                  connected = false;

                  cancellationTokenSource.Cancel();

                  await Task.Delay(options.CentralizedMonitoringRestartDelayMs).ConfigureAwait(false);

                  cancellationTokenSource = new CancellationTokenSource();
                  cancellationToken = cancellationTokenSource.Token;

                  // The reconnect gets its own timeout, because the attempt's timeout has been
                  // running since that attempt began.
                  using var reconnectTimeout = CentralizedMonitoringSending.NewAttemptTimeout(options, shutdownToken);

                  centralizedMonitoringSender = await ProductToServerSocket.New(owner, executionOptions,
                      centralizedMonitoringUri, reconnectTimeout.Token)
                    .ConfigureAwait(false);

                  _ = RegisterNodeAndReceive(owner, executionOptions, centralizedMonitoringSender,
                    cancellationToken);

                  success = false;
                }

                // Example: if attempt 1 fails and reconnects and attempt 2 succeeds, the while
                // ends with success. If attempt 2 also fails, attemptsMade is 2, success stays
                // false and the round stops.
                attemptsMade++;
              }

              if (!success)
              {
                break;
              }
            }
          }
          catch (Exception e)
          {
            // Catches failures outside the send's own try, mainly connecting. Groups already added
            // to sentThisRound stay counted as sent.
            DraritixTrace.WriteLine(owner, executionOptions, 
              $"Failed sending request to centralized monitoring on run monitoring event: {e}",
              "itgentsr178", LoggingLevel.Warning, tag: LoggingTags.CentralizedMonitoringTags);
          }

          // Accounting example: 10 updates, a first group of 6 sent, then the second group fails
          // twice. sentUpdates rises by 6, droppedUpdates by 4, and lastFailureUtc is stamped.
          Interlocked.Add(ref sentUpdates, sentThisRound);
          Interlocked.Add(ref droppedUpdates, updates.Length - sentThisRound);
          if (sentThisRound == updates.Length)
          {
            lastDeliveryUtc = DateTime.UtcNow;
          }
          else
          {
            lastFailureUtc = DateTime.UtcNow;
          }
        }
      }
      catch (Exception exception)
      {
        // Any other error in a pass is logged and reported, and the loop carries on with the next
        // interval.
        DraritixTrace.WriteLine(owner, executionOptions, 
          $"Error in handling running web sockets. Exception: {exception}",
          "itgentsr179", LoggingLevel.Warning, tag: LoggingTags.CentralizedMonitoringTags);

        Error.HandleUnexpectedException(owner, executionOptions, null, null, exception);
      }
    }
    // Reached only through shutdown, either by the while condition or by the cancellation break.
    stopped = true;


    DraritixTrace.WriteLine(owner, executionOptions,
      "The monitoring sender has ended since the host is stopping.", 
      messageCode: "itgentsr221", tag: LoggingTags.CentralizedMonitoringTags);
  }

  /// <summary>
  /// Every RunIntervalCleanUpExpiredSessionsSec seconds this loop finalizes sessions whose
  /// ExpirationDateUtc is before now. That removes them from _monitoringSessions and queues a final
  /// session update.
  /// </summary>
  private async Task CleanUpExpiredSessions()
  {
    var owner = GlobalState.ForAuto();
    var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

    DraritixTrace.WriteLine(owner, executionOptions,
      "Start maintenance of expired sessions.", 
      messageCode: "itgentsr180", tag: LoggingTags.CentralizedMonitoringTags);

    var consecutiveSleeps = 0;
    while (!shutdownToken.IsCancellationRequested)
    {
      double sleptMs;

      try
      {
        // The interval is configured in seconds and converted to milliseconds, so 60 becomes
        // 60000.
        sleptMs = await ThreadUtility.Delay(owner, executionOptions, null,
          options.RunIntervalCleanUpExpiredSessionsSec * 1000, shutdownToken,
          messageCodeOrigin: "itgentsr181", descriptionOrigin: "maintenance expired sessions", partitionCode: null, tableName: null,
          consecutiveSleeps: consecutiveSleeps,
          tags: LoggingTags.CentralizedMonitoringTags).ConfigureAwait(false);
      }
      catch (OperationCanceledException) when (shutdownToken.IsCancellationRequested)
      {
        break;
      }

      if (sleptMs != 0)
      {
        consecutiveSleeps++;
      }
      else
      {
        consecutiveSleeps = 0;
      }

      try
      {
        // The cutoff is fixed at the start of the pass, and only sessions with ExpirationDateUtc
        // strictly earlier are finalized.
        var dateTooOldUtc = DateTime.UtcNow;

        if (_monitoringSessions.Any())
        {
          DraritixTrace.WriteLine(owner, executionOptions,
            $"Attempting to finish expired sessions not heart of since {dateTooOldUtc}. Total number of registered monitoring sessions: {_monitoringSessions.Count:N0}.", 
            messageCode: "itgentsr182", tag: LoggingTags.CentralizedMonitoringTags, quantity: _monitoringSessions.Count);

          // Due to simultaneous execution, use a copy of the original list.
          // Unfinished ones will be retried in the next cycle
          foreach (var monitoredSessionTask in _monitoringSessions.Values.ToArray())
          {
            // Only sessions whose creation task completed successfully are examined. Creations
            // still running wait for a later pass, faulted ones are skipped every time, and the
            // await below only reads the result.
            if (monitoredSessionTask.IsCompletedSuccessfully)
            {
              var monitoredSession = await monitoredSessionTask.ConfigureAwait(false);

              // ExtendSessionExpiration moves ExpirationDateUtc forward, which keeps an active
              // session out of this branch.
              if (monitoredSession.ExpirationDateUtc < dateTooOldUtc)
              {
                DraritixTrace.WriteLine(owner, executionOptions,
                  $"Finalizing expired monitoring session which expired at {monitoredSession.ExpirationDateUtc} (UTC) and created at {monitoredSession.StartDateUtc}.",
                  messageCode: "itgentsr183", tag: LoggingTags.CentralizedMonitoringTags);

                // The try is per session, so one failing finalization does not stop the rest of
                // the batch.
                try
                {
                  await FinalizeMonitoredSession(owner, executionOptions, monitoredSession).ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                  DraritixTrace.WriteLine(owner, executionOptions,
                    $"Error finishing expired monitoring session. Exception: {exception}",
                    "itgentsr184", LoggingLevel.Warning, tag: LoggingTags.CentralizedMonitoringTags);
                }
              }
            }
          }
        }
      }
      catch (Exception exception)
      {
        DraritixTrace.WriteLine(owner, executionOptions,
          $"Error in handling expired monitoring sessions. Exception: {exception}",
          "itgentsr185", LoggingLevel.Warning, tag: LoggingTags.CentralizedMonitoringTags);

        Error.HandleUnexpectedException(owner, executionOptions, null, null, exception);
      }
    }

    DraritixTrace.WriteLine(owner, executionOptions,
      "The maintenance of expired monitoring sessions has ended since the host is stopping.", 
      messageCode: "itgentsr222", tag: LoggingTags.CentralizedMonitoringTags);
  }

  /// <summary>
  /// Logs the fault of a background loop, so that the failure does not remain unobserved.
  /// </summary>
  private void ObserveBackgroundLoopFault(Task backgroundLoop)
  {
    // Attached as the OnlyOnFaulted continuation of both loops; backgroundLoop.Exception holds the
    // aggregated fault that is written to the log.
    var owner = GlobalState.ForAuto();
    var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

    DraritixTrace.WriteLine(owner, executionOptions,
      $"A centralized monitoring background loop ended unexpectedly with an unhandled exception and will not restart until the process does: {backgroundLoop.Exception}",
      "itgentsr220", LoggingLevel.Error, tag: LoggingTags.CentralizedMonitoringTags);
  }

  #region Methods IDraritixCentralizedMonitoring

  /// <summary>
  /// Determines whether someone is allowed to see all monitoring requests that occurred on a technical platform.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="forceMultiOrgView">Empty means deduce differently.</param>
  /// <param name="tdsServerRequest"></param>
  /// <param name="cancellationToken"></param>
  /// <returns></returns>
  public Task<bool> CanSeeAllRequests(GlobalState owner, ExecutionOptions executionOptions,
    bool? forceMultiOrgView, TdsServerRequest tdsServerRequest,
    CancellationToken cancellationToken)
  {
    // Returns false for every caller, without looking at its arguments.
    return Task.FromResult(false);
  }

  bool IDraritixCentralizedMonitoring.HasLocalRequest(GlobalState owner, ExecutionOptions executionOptions,
    TdsServerRequest tdsServerRequest)
  {
    // True from the first GetOrAdd for this ID until FinalizeMonitoredRequest removes it; it
    // neither waits for nor checks the creation task.
    return _monitoringRequests.ContainsKey(tdsServerRequest.RequestId);
  }

  /// <summary>
  /// Every request setter goes through this method. The first call for an ID creates and registers
  /// the MonitoredRequest, and later calls return the same object, so all setters change one shared
  /// instance.
  /// </summary>
  public async Task<MonitoredRequest> GetOrAddMonitoredRequest(GlobalState owner, ExecutionOptions executionOptions, 
    TdsServerRequest tdsServerRequest, CancellationToken cancellationToken)
  {
    // The gate covers only GetOrAdd, not the await, so a slow creation does not hold up lookups of
    // other IDs.
    await requestsSemaphore.WaitAsync(owner, executionOptions, messageCode: "itgentsr162").ConfigureAwait(false);

    Task<MonitoredRequest> addOrUpdateTask;

    try
    {
      addOrUpdateTask = _monitoringRequests.GetOrAdd(tdsServerRequest.RequestId,
        _ => AddMonitoredRequest(owner, executionOptions, tdsServerRequest, cancellationToken));
    }
    finally
    {
      requestsSemaphore.Release(owner, executionOptions, messageCode: "itgentsr163");
    }

    // If creation failed, awaiting the stored task rethrows its exception for every caller.
    return await addOrUpdateTask.ConfigureAwait(false);
  }

  /// <summary>
  /// Builds the MonitoredRequest from the TDS request and server helper, wires its cancellation and
  /// queues the "RN" update. As an async method, the missing-session throw surfaces through the
  /// returned task, not at the call.
  /// </summary>
  private async Task<MonitoredRequest> AddMonitoredRequest(GlobalState owner, ExecutionOptions executionOptions, 
    TdsServerRequest tdsServerRequest, CancellationToken cancellationToken)
  {
    if (tdsServerRequest.Session is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentsr191", "Missing session.");
    }

    // When the server helper is not a TdsCloudServerHelper, the cast gives null. User, email,
    // server address and port then stay null, and the host name falls back to a fixed literal.
    var tdsCloudServerHelper = tdsServerRequest.TdsServer.ServerHelper as TdsCloudServerHelper;

    var poolIdentityId = tdsCloudServerHelper?.GetPoolIdentityId(owner, executionOptions, null);
    var userName = tdsCloudServerHelper?.GetUserName(owner, executionOptions, null, true);

    // action and relativePath both come from Action, with "-" for null, so RelativePath and
    // FullPath carry the same text.
    var action = tdsServerRequest.Action ?? "-";
    var relativePath = tdsServerRequest.Action ?? "-";
    var method = "TDS";
    var protocolVersion = tdsServerRequest.Protocol;
    string? routeTemplate = null;
    var startDateUtc = DateTime.UtcNow;

    // The server connection's local address and port go into IpV6Address and IpV6Port, while the
    // external address and port from the execution options go into LocalIpV6Address and
    // LocalIpV6Port.
    var localIPAddress = tdsCloudServerHelper?.ServerConnectionStatistics.LocalIPv6Address;
    var localIPaddressPort = tdsCloudServerHelper?.ServerConnectionStatistics.LocalIpPort;
    var node = options.NodeName;
    var remotePublicIpAddress = executionOptions.GuiExternalIpV6Address;

    // An IPv4 address is turned into its IPv4-mapped IPv6 form, so the V6 field always holds an
    // IPv6 address.
    if (remotePublicIpAddress?.AddressFamily == AddressFamily.InterNetwork)
    {
      remotePublicIpAddress = remotePublicIpAddress.MapToIPv6();
    }

    var remotePublicIpAddressPort = executionOptions.GuiExternalIpV6Port;
    
    var hostName = tdsCloudServerHelper?.ServerHostName ?? "itgentsr219";
    string? remoteIpAddressOwner = null;
    
    // The linked source is cancelled when the original RequestAborted token is, and it can also be
    // cancelled on its own by a server cancel message. Replacing RequestAborted with the linked
    // token lets code that observes RequestAborted see both. The source is stored under the
    // RequestId so RegisterNodeAndReceive can find it.
    var tokenSourceLinked = CancellationTokenSource.CreateLinkedTokenSource(tdsServerRequest.RequestAborted); 
    tdsServerRequest.RequestAborted = tokenSourceLinked.Token;
    _cancellationTokenSources[tdsServerRequest.RequestId] = tokenSourceLinked;
    
    var nodeEngineVersion = AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions)?.GetVersionFourDigits(owner, executionOptions);
    
    var monitoredRequest = new MonitoredRequest
    {
      CancellationTokenSource = tokenSourceLinked,
      CompressedResponseLengthNetwork = 0L,
      DatabaseUid = null,
      DateLastRowReturned = null,
      EndUtc = null,
      Exception = null,
      ExceptionMessageCode = null,
      FromResponseCache = false,
      FullPath = relativePath,
      HeaderAcceptEncoding = null,
      HeaderAcceptLanguage = null,
      HeaderCacheControl = null,
      HeaderDeviceMemoryGb = null,
      HeaderOdataOmitNullValues = null,
      HeaderReferer = null,
      HeaderSecChUa = null,
      HeaderSecChUaMobile = null,
      HeaderSecChUaModel = null,
      HeaderSecChUaPlatform = null,
      HostName = hostName,
      IpV6Address = localIPAddress,
      IpV6Port = localIPaddressPort,
      LocalIpV6Address = remotePublicIpAddress,
      LocalIpV6Port = remotePublicIpAddressPort,
      LoginConsecutiveFailedAttempts = 0,
      LoginConsecutiveFailedDelayMs = 0,
      Method = method,
      Node = node,
      NodeEngineVersion = nodeEngineVersion,
      NumberOfRows = 0L,
      ProtocolVersion = protocolVersion,
      RelativePath = action,
      RemoteIpAddressOwner = remoteIpAddressOwner,
      RequestId = tdsServerRequest.RequestId,
      RouteTemplate = routeTemplate,
      SessionId = tdsServerRequest.Session.SessionId,
      SessionUid = tdsServerRequest.Session.SessionUid,
      SqlParameters = null,
      SqlStatement = null,
      StartUtc = startDateUtc,
      StatusCode = null,
      TableFullQualifiedName = null,
      ThrottleActiveRequestsWaitMs = 0L,
      ThrottleIdenticalRequestsWaitMs = 0L,
      ThrottleLicenseWaitMs = 0L,
      UncompressedResponseLengthNetwork = 0L,
      User = poolIdentityId,
      UserAgent = executionOptions.CallerClientIdentifier,
      UserEmailAddress = userName,
    };

    // The update is queued before the request is returned, so the "RN" entry is already pending
    // before any setter queues an "RU" under the same key.
    await QueueNewRequest(owner, executionOptions, tdsServerRequest, monitoredRequest).ConfigureAwait(false);

    return monitoredRequest;
  }

  /// <summary>
  /// Closes the request's last phase, opens a new one, logs both and queues the new phase. The
  /// request must already be in _monitoringRequests, because unlike the setters this method does
  /// not create it.
  /// </summary>
  async Task<MonitoredRequestPhase> IDraritixCentralizedMonitoring.AddMonitoredRequestPhase(GlobalState owner, ExecutionOptions executionOptions, 
    string messageCode, TdsServerRequest tdsServerRequest, string phase, string description, 
    string resourceCode, 
    object? resourceParameter1, 
    object? resourceParameter2, 
    object? resourceParameter3, 
    object? resourceParameter4, 
    object? resourceParameter5, 
    object? resourceParameter6, 
    object? resourceParameter7, 
    object? resourceParameter8, 
    object? resourceParameter9, 
    object? resourceParameter10, 
    
    object? featureValue1, 
    object? featureValue2, 
    object? featureValue3, 
    object? featureValue4, 
    object? featureValue5, 
    object? featureValue6, 
    object? featureValue7, 
    object? featureValue8, 

    string? traceAdditionalDescription, 
    long? traceQuantity, 
    string? traceTableName, 
    object? traceParameter1, 
    object? traceParameter2, 
    object? traceParameter3, 
    object? traceParameter4, 
    object? traceParameter5, 
    object? traceParameter6, 
    object? traceParameter7, 
    object? traceParameter8, 
    object? traceParameter9, 
    object? traceParameter10
)
  {
    try
    {
      if (_monitoringRequests.TryGetValue(tdsServerRequest.RequestId, out var monitoredRequestTask) &&
          monitoredRequestTask is not null)
      {
        var now = DateTime.UtcNow;
        // Awaiting waits for a creation that is still in progress.
        var monitoredRequest = await monitoredRequestTask.ConfigureAwait(false);

        // The phase that LastOrDefault returns from Phases.Values is treated as the open one. It
        // is null when the request has no phases yet, and then nothing is closed.
        var lastMutatedMonitoredRequestPhase = monitoredRequest.Phases.Values.LastOrDefault();

        var rightDescription = !string.IsNullOrEmpty(traceAdditionalDescription)
          ? $"Add request phase: {description}: {traceAdditionalDescription}"
          : $"Add request phase: {description}";

        if (lastMutatedMonitoredRequestPhase is not null)
        {
          // Example: if the previous phase started at t and this call runs at t + 250 ms,
          // durationMilliSeconds is 250 and EndUtc becomes now. The log line uses the previous
          // phase's message code with the new phase's description.
          var durationMilliSeconds = (now - lastMutatedMonitoredRequestPhase.StartUtc).TotalMilliseconds;
          lastMutatedMonitoredRequestPhase.EndUtc = now;

          DraritixTrace.WriteLine(owner, executionOptions, 
            rightDescription, lastMutatedMonitoredRequestPhase.MessageCode,
            durationMs: durationMilliSeconds,
            quantity: traceQuantity, tags: LoggingTags.CentralizedMonitoringTags,
            tableName: traceTableName,
            parameter1: traceParameter1, parameter2: traceParameter2, parameter3: traceParameter3,
            parameter4: traceParameter4, parameter5: traceParameter5, parameter6: traceParameter6, parameter7: traceParameter7,
            parameter8: traceParameter8, parameter9: traceParameter9, parameter10: traceParameter10
          );
        }

        // The new phase starts at the same now that closed the previous one, so consecutive phases
        // leave no gap.
        var monitoredRequestPhase = new MonitoredRequestPhase
        {
          RequestId = monitoredRequest.RequestId,
          Phase = phase,
          Description = description,
          StartUtc = now,
          EndUtc = null,

          MessageCode = messageCode,
          ResourceCode = resourceCode,
          ResourceParameter1 = resourceParameter1,
          ResourceParameter2 = resourceParameter2,
          ResourceParameter3 = resourceParameter3,
          ResourceParameter4 = resourceParameter4,
          ResourceParameter5 = resourceParameter5,
          ResourceParameter6 = resourceParameter6,
          ResourceParameter7 = resourceParameter7,
          ResourceParameter8 = resourceParameter8,
          ResourceParameter9 = resourceParameter9,
          ResourceParameter10 = resourceParameter10,

          FeatureValue1 = featureValue1,
          FeatureValue2 = featureValue2,
          FeatureValue3 = featureValue3,
          FeatureValue4 = featureValue4,
          FeatureValue5 = featureValue5,
          FeatureValue6 = featureValue6,
          FeatureValue7 = featureValue7,
          FeatureValue8 = featureValue8
        };

        // The log line for the new phase has no duration yet; its duration is logged when the next
        // phase closes it.
        DraritixTrace.WriteLine(owner, executionOptions, 
          rightDescription, messageCode,
          quantity: traceQuantity, tags: LoggingTags.CentralizedMonitoringTags,
          tableName: traceTableName,
          parameter1: traceParameter1, parameter2: traceParameter2, parameter3: traceParameter3,
          parameter4: traceParameter4, parameter5: traceParameter5, parameter6: traceParameter6, parameter7: traceParameter7,
          parameter8: traceParameter8, parameter9: traceParameter9, parameter10: traceParameter10
        );

        // AddPhase runs before QueueRequestPhase, whose key reads monitoredRequestPhase.Seq, so
        // the key is built from the phase as AddPhase leaves it.
        monitoredRequest.AddPhase(owner, executionOptions, monitoredRequestPhase);

        await QueueRequestPhase(owner, executionOptions, tdsServerRequest, monitoredRequest, monitoredRequestPhase)
          .ConfigureAwait(false);

        return monitoredRequestPhase;
      }
      
      // Reached when the ID is unknown or maps to a null task; this exception goes through the
      // catch below like any other.
      throw new DraritixSystemException(owner, executionOptions, "itgentsr164",
        $"No known request with ID '{tdsServerRequest.RequestId}'.", 
        null, null, tdsServerRequest.RequestId);
    }
    catch (Exception rethrow)
    {
      // Every failure, including the unknown ID and faults of the creation task, gets the phase
      // arguments attached to Data, with trace parameters stored as strings. The bare throw keeps
      // the original stack trace.
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-addphase-code", messageCode);
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-addphase-phase", phase);
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-addphase-description", description);
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-addphase-adddescription", traceAdditionalDescription);
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-addphase-tracequantity", traceQuantity);
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-addphase-tracetable", traceTableName);
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-addphase-tracepar1", traceParameter1?.ToString());
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-addphase-tracepar2", traceParameter2?.ToString());
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-addphase-tracepar3", traceParameter3?.ToString());
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-addphase-tracepar4", traceParameter4?.ToString());
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-addphase-tracepar5", traceParameter5?.ToString());
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-addphase-tracepar6", traceParameter6?.ToString());
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-addphase-tracepar7", traceParameter7?.ToString());
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-addphase-tracepar8", traceParameter8?.ToString());
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-addphase-tracepar9", traceParameter9?.ToString());
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-addphase-tracepar10", traceParameter10?.ToString());

      throw;
    }
  }

  /// <summary>
  /// Same task-caching pattern as for requests, keyed by session UID. An empty UID is rejected
  /// before the semaphore is taken.
  /// </summary>
  async Task<MonitoredSession> IDraritixCentralizedMonitoring.GetOrAddMonitoredSession(GlobalState owner, ExecutionOptions executionOptions, 
    TdsServerRequest tdsServerRequest, string sessionId, Guid sessionUid, TdsSessionVariables sessionVariables)
  {
    try
    {
      if (sessionUid == Guid.Empty)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentsr239",
          "The monitored session '" + sessionId + "' has an empty unique ID.",
          null, null, sessionId);
      }

      await sessionsSemaphore.WaitAsync(owner, executionOptions, messageCode: "itgentsr165").ConfigureAwait(false);

      Task<MonitoredSession> addOrUpdateTask;

      try
      {
        addOrUpdateTask = _monitoringSessions.GetOrAdd(sessionUid, _ =>
          AddMonitoredSession(owner, executionOptions, tdsServerRequest, sessionId, sessionUid, sessionVariables));
      }
      finally
      {
        sessionsSemaphore.Release(owner, executionOptions, messageCode: "itgentsr166");
      }

      return await addOrUpdateTask.ConfigureAwait(false);
    }
    catch (Exception rethrow)
    {
      // Session details are attached for every failure, including the empty-UID check and faults
      // of the creation task.
      sessionVariables?.AddSessionDetailsToException(owner, executionOptions, rethrow);

      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-add-session-id", sessionId);
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-add-session-uid", sessionUid);

      throw;
    }
  }

  /// <summary>
  /// Builds a MonitoredSession from the TDS request and queues an "SN" update, which
  /// QueueNewSession skips when session registration is off; the session is tracked locally either
  /// way.
  /// </summary>
  private async Task<MonitoredSession> AddMonitoredSession(GlobalState owner, ExecutionOptions executionOptions, 
    TdsServerRequest tdsServerRequest, string sessionId, Guid sessionUid, TdsSessionVariables sessionVariables)
  {
    try
    {
      var tdsCloudServerHelper = tdsServerRequest.TdsServer.ServerHelper as TdsCloudServerHelper;

      var poolIdentityId = tdsCloudServerHelper?.GetPoolIdentityId(owner, executionOptions, null);
      var userName = tdsCloudServerHelper?.GetUserName(owner, executionOptions, null, true);

      var originRequestId = tdsServerRequest.RequestId;
      var action = tdsServerRequest.Action ?? "-";
      var originMethod = "TDS";
      var originProtocolVersion = tdsServerRequest.Protocol;
      string? originReferer = null;
      
      var originLocalIPAddress = tdsCloudServerHelper?.ServerConnectionStatistics.LocalIPv6Address;
      var originLocalIPaddressPort = tdsCloudServerHelper?.ServerConnectionStatistics.LocalIpPort;
      
      var originStartUtc = DateTime.UtcNow;
      var originHostName = tdsCloudServerHelper?.ServerHostName ?? "-";

      var nodeEngineVersion = AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions)?.GetVersionFourDigits(owner, executionOptions);

      var monitoredSession = new MonitoredSession
      {
        Node = options.NodeName,
        NodeEngineVersion = nodeEngineVersion,

        OriginRequestId = originRequestId,
        OriginHostName = originHostName,
        SessionId = sessionId,
        SessionUid = sessionUid,
        OriginMethod = originMethod,
        OriginRemoteIpV6Address = originLocalIPAddress,
        OriginRemoteIpV6Port = originLocalIPaddressPort,
        OriginProtocolVersion = originProtocolVersion,
        OriginUserAgent = executionOptions.CallerClientIdentifier,
        OriginRelativePath = action,
        OriginReferer = originReferer,
        User = poolIdentityId,
        UserEmailAddress = userName,
        StartDateUtc = originStartUtc,
        ExpirationDateUtc = sessionVariables.ExpirationDateUtc
      };

      await QueueNewSession(owner, executionOptions, tdsServerRequest, monitoredSession).ConfigureAwait(false);

      return monitoredSession;
    }
    catch (Exception rethrow)
    {
      sessionVariables?.AddSessionDetailsToException(owner, executionOptions, rethrow);

      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-add-session-id", sessionId);
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-add-session-uid", sessionUid);

      throw;
    }
  }

  /// <summary>
  /// Fills the user fields of the request on a first-come basis: each is set only when its current
  /// value is empty. For example, if User is already "x" and userName is "y", User stays "x".
  /// </summary>
  async Task IDraritixCentralizedMonitoring.SetUserOnRequest(GlobalState owner, ExecutionOptions executionOptions, 
    TdsServerRequest tdsServerRequest, string? userName, string? userEmailAddress, string? userNameOffered)
  {
    var cancellationToken = GetCancellationToken(owner, executionOptions, tdsServerRequest);

    var monitoredRequest = await GetOrAddMonitoredRequest(owner, executionOptions, tdsServerRequest, cancellationToken)
      .ConfigureAwait(false);

    var changed = false;
    
    if (!string.IsNullOrEmpty(userName) && string.IsNullOrEmpty(monitoredRequest.User))
    {
      monitoredRequest.User = userName;
      changed = true;
    }

    if (!string.IsNullOrEmpty(userEmailAddress) && string.IsNullOrEmpty(monitoredRequest.UserEmailAddress))
    {
      monitoredRequest.UserEmailAddress = userEmailAddress;
      changed = true;
    }

    // The offered name is reduced by GetEmailAddressOfferedShape before it is stored, under the
    // same fill-if-empty rule.
    var userNameOfferedShape = Draritix.Web.Core.AspNetCoreHelper.GetEmailAddressOfferedShape(owner, executionOptions, userNameOffered);
    if (!string.IsNullOrEmpty(userNameOfferedShape) && string.IsNullOrEmpty(monitoredRequest.UserEmailAddressOffered))
    {
      monitoredRequest.UserEmailAddressOffered = userNameOfferedShape;
      changed = true;
    }

    // This only logs; the update below is queued whether or not anything changed.
    if (changed)
    {
      DraritixTrace.WriteLine(owner, executionOptions, 
      $"Update user name '{monitoredRequest.User}' and user email address '{monitoredRequest.UserEmailAddress}' on monitoring request {monitoredRequest}.",
        messageCode: "itgentsr167", tag: LoggingTags.CentralizedMonitoringTags,
        userName: monitoredRequest.UserEmailAddress);
    }

    // Session ID and UID are read from ambient state through Helpers.State and overwrite the
    // values set when the request was created.
    monitoredRequest.SessionId = Helpers.State.GetSessionId(owner, executionOptions);
    monitoredRequest.SessionUid = Helpers.State.GetSessionUid(owner, executionOptions);

    await QueueRequestUpdate(owner, executionOptions, tdsServerRequest, monitoredRequest).ConfigureAwait(false);

    // SessionUid.Value requires the ambient UID just stored to be non-null, since Nullable.Value
    // throws otherwise. The session's user fields change in place under the same fill-if-empty
    // rule, and no session update is queued here, so they travel with the next update queued for
    // that session.
    if (_monitoringSessions.TryGetValue(monitoredRequest.SessionUid.Value, out var monitoredSessionTask))
    {
      var monitoredSession = await monitoredSessionTask.ConfigureAwait(false);

      if (!string.IsNullOrEmpty(userName) && string.IsNullOrEmpty(monitoredSession.User))
      {
        monitoredSession.User = userName;
      }

      if (!string.IsNullOrEmpty(userEmailAddress) && string.IsNullOrEmpty(monitoredSession.UserEmailAddress))
      {
        monitoredSession.UserEmailAddress = userEmailAddress;
      }
    }
  }

  /// <summary>
  /// Queues an "RN" update holding the object CloneWithoutPhases returns, not the live request;
  /// phases travel as their own "PH" updates. Any entry already pending under the key is replaced.
  /// </summary>
  private async Task QueueNewRequest(GlobalState owner, ExecutionOptions executionOptions, 
    TdsServerRequest tdsServerRequest, MonitoredRequest monitoredRequest)
  {
    var monitoredRequestUpdate = new MonitoredRequestUpdate { Type = "RN" };
    monitoredRequestUpdate.Request = await monitoredRequest.CloneWithoutPhases(owner, executionOptions).ConfigureAwait(false);
    monitoredRequestUpdate.RequestId = monitoredRequest.RequestId;

    // QueueRequestUpdate uses the same key, so "RN" and "RU" for one request collapse into one
    // pending entry.
    var idUpdate = $"0-REQUEST-{monitoredRequest.RequestId}";

    _dictionaryMonitoredRequestUpdates.AddOrUpdate(idUpdate, monitoredRequestUpdate,
      (_, _) => monitoredRequestUpdate);
  }
  
  async Task IDraritixCentralizedMonitoring.SetMonitoredRequestException(GlobalState owner, ExecutionOptions executionOptions, 
    TdsServerRequest tdsServerRequest, Exception ex)
  {
    var cancellationToken = GetCancellationToken(owner, executionOptions, tdsServerRequest);

    var monitoredRequest = await GetOrAddMonitoredRequest(owner, executionOptions, tdsServerRequest, cancellationToken)
      .ConfigureAwait(false);

    var exceptionMessageCode = ex.GetMessageCode(owner, executionOptions, "itgentsr168");
    // The translated text is passed to GetExceptionParts, and the four parts it returns overwrite
    // the request's exception fields.
    var exceptionCloud = ((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_system_error");

    var (exception, exceptionKindRequest, exceptionNaturalKey, exceptionPartitionCode) = MonitoredRequest.GetExceptionParts(owner, executionOptions, ex, exceptionCloud);
    
    monitoredRequest.Exception = exception;
    monitoredRequest.ExceptionKindRequest = exceptionKindRequest;
    monitoredRequest.ExceptionNaturalKey = exceptionNaturalKey;
    monitoredRequest.ExceptionPartitionCode = exceptionPartitionCode;
    monitoredRequest.ExceptionMessageCode = exceptionMessageCode;

    await QueueRequestUpdate(owner, executionOptions, tdsServerRequest, monitoredRequest).ConfigureAwait(false);
  }
  
  async Task IDraritixCentralizedMonitoring.SetMonitoredRequestSqlData(GlobalState owner, ExecutionOptions executionOptions, 
    TdsServerRequest tdsServerRequest, string? sqlStatement, string? sqlParameters,
    string? tableFullQualifiedName, int? numberOfPartitionsSelected, Guid? databaseUid, 
    string? billingId, string? productCode, long? maxRowsPerDay, bool databaseCacheOnly)
  {
    var cancellationToken = GetCancellationToken(owner, executionOptions, tdsServerRequest);

    var monitoredRequest = await GetOrAddMonitoredRequest(owner, executionOptions, tdsServerRequest, cancellationToken).ConfigureAwait(false);

    // SqlStatement is limited to dictionaryMonitoringMaxSqlLength and null stays null. Each call
    // overwrites all nine fields, with nulls where arguments are null.
    monitoredRequest.SqlStatement = sqlStatement?.CutOutWithEllipsis(dictionaryMonitoringMaxSqlLength);
    monitoredRequest.SqlParameters = sqlParameters;
    monitoredRequest.TableFullQualifiedName = tableFullQualifiedName;
    monitoredRequest.NumberOfSelectedPartitions = numberOfPartitionsSelected;
    monitoredRequest.DatabaseUid = databaseUid;
    monitoredRequest.BillingId = billingId;
    monitoredRequest.ProductCode = productCode;
    monitoredRequest.MaxNumberOfRowsPerDay = maxRowsPerDay;
    monitoredRequest.DatabaseCacheOnly = databaseCacheOnly;

    await QueueRequestUpdate(owner, executionOptions, tdsServerRequest, monitoredRequest).ConfigureAwait(false);
  }

  async Task IDraritixCentralizedMonitoring.SetMonitoredRequestSqlRows(GlobalState owner, ExecutionOptions executionOptions, 
    TdsServerRequest tdsServerRequest, 
    long? numberOfRowsOut, long? numberOfRowsSqlEngineIn,
    long? numberOfApiCallsActual, long? numberOfApiCallsFromCache, long? numberOfApiRowsActual, long? numberOfApiRowsFromCache, 
    long? networkSizeKbIn)
  {
    var cancellationToken = GetCancellationToken(owner, executionOptions, tdsServerRequest);

    var monitoredRequest = await GetOrAddMonitoredRequest(owner, executionOptions, tdsServerRequest, cancellationToken).ConfigureAwait(false);

    // Each call overwrites all counts, nulls included, and stamps DateLastRowReturned with the
    // time of this call.
    monitoredRequest.NumberOfRows = numberOfRowsOut;
    monitoredRequest.DateLastRowReturned = DateTime.UtcNow;
    monitoredRequest.NumberOfRowsSqlEngineIn = numberOfRowsSqlEngineIn;
    monitoredRequest.NumberOfApiCallsActual = numberOfApiCallsActual;
    monitoredRequest.NumberOfApiCallsFromCache = numberOfApiCallsFromCache;
    monitoredRequest.NumberOfApiRowsActual = numberOfApiRowsActual;
    monitoredRequest.NumberOfApiRowsFromCache = numberOfApiRowsFromCache;
    monitoredRequest.NetworkSizeKbIn = networkSizeKbIn;

    await QueueRequestUpdate(owner, executionOptions, tdsServerRequest, monitoredRequest).ConfigureAwait(false);
  }

  Task IDraritixCentralizedMonitoring.SetMonitoredRequestFromCache(GlobalState owner, ExecutionOptions executionOptions, 
    TdsServerRequest tdsServerRequest, 
    bool fromCache, long? responseLengthCacheHttp, IDictionary<string, string>? additionalProperties)
  {
    // Records nothing and returns a completed task.
    return Task.CompletedTask;
  }

  async Task IDraritixCentralizedMonitoring.SetMonitoredRequestConsecutiveFailedAttempts(GlobalState owner, ExecutionOptions executionOptions, 
     TdsServerRequest tdsServerRequest, int attempt, int delayMs)
  {
    var cancellationToken = GetCancellationToken(owner, executionOptions, tdsServerRequest);

    var monitoredRequest = await GetOrAddMonitoredRequest(owner, executionOptions, tdsServerRequest, cancellationToken).ConfigureAwait(false);

    // Each call overwrites both values with the latest attempt number and delay.
    monitoredRequest.LoginConsecutiveFailedAttempts = attempt;
    monitoredRequest.LoginConsecutiveFailedDelayMs = delayMs;

    await QueueRequestUpdate(owner, executionOptions, tdsServerRequest, monitoredRequest).ConfigureAwait(false);
  }

  async Task IDraritixCentralizedMonitoring.ExtendSessionExpiration(GlobalState owner, ExecutionOptions executionOptions, 
    Guid sessionUid, 
    TdsSessionVariables? sessionVariables, DateTime expirationDateTimeUtc)
  {
    try
    {
      // Unknown UIDs are ignored without error. A known session gets the new expiration and an
      // "SU" update, and an "SN" still pending keeps its type.
      if (_monitoringSessions.TryGetValue(sessionUid, out var monitoredSessionTask))
      {
        var monitoredSession = await monitoredSessionTask.ConfigureAwait(false);

        monitoredSession.ExpirationDateUtc = expirationDateTimeUtc;
        await QueueSessionUpdate(owner, executionOptions, monitoredSession).ConfigureAwait(false);
      }
    }
    catch (Exception rethrow)
    {
      sessionVariables?.AddSessionDetailsToException(owner, executionOptions, rethrow);

      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-extend-session-uid", sessionUid);
      rethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-monitoring-extend-expiry-date", expirationDateTimeUtc);

      throw;
    }
  }

  async Task IDraritixCentralizedMonitoring.FinalizeMonitoredRequest(GlobalState owner, ExecutionOptions executionOptions, 
    TdsServerRequest tdsServerRequest, MonitoredRequest monitoredRequest, long bytesSent)
  {
    // Drops the request from both maps, sets sizes, status and end time, and queues a last "RU".
    if (monitoredRequest is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentsr169", "Missing request to finalize.");
    }

    _cancellationTokenSources.TryRemove(tdsServerRequest.RequestId, out var _);

    // After removal HasLocalRequest returns false, a later cancel message for this ID finds
    // nothing, and a later GetOrAddMonitoredRequest for the same ID creates a new request.
    _monitoringRequests.TryRemove(tdsServerRequest.RequestId, out var _);

    var endUtc = DateTime.UtcNow;

    // The same byte count is written to both the uncompressed and the compressed length.
    monitoredRequest.UncompressedResponseLengthNetwork = bytesSent;
    monitoredRequest.CompressedResponseLengthNetwork = bytesSent;

    if (monitoredRequest.StatusCode is null)
    {
      // A status set elsewhere is kept. Otherwise it is 200 without an exception, or 500 when one
      // was recorded through SetMonitoredRequestException.
      monitoredRequest.StatusCode = monitoredRequest.Exception is null ? 200 : 500;
    }
    monitoredRequest.EndUtc = endUtc;

    await QueueRequestUpdate(owner, executionOptions, tdsServerRequest, monitoredRequest).ConfigureAwait(false);
  }

  Task IDraritixCentralizedMonitoring.FinalizeMonitoredSession(GlobalState owner, ExecutionOptions executionOptions, 
    MonitoredSession monitoredSession)
  {
    // Forwards to the private overload, which the cleanup loop also calls directly.
    return FinalizeMonitoredSession(owner, executionOptions, monitoredSession);
  }

  private async Task FinalizeMonitoredSession(GlobalState owner, ExecutionOptions executionOptions, 
    MonitoredSession monitoredSession)
  {
    if (monitoredSession is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentsr170", "Missing session to finalize.");
    }

    // A session without a UID cannot be in the cache, so only its final update is queued.
    if (monitoredSession.SessionUid is not null)
    {
      _monitoringSessions.TryRemove(monitoredSession.SessionUid.Value, out var _);
    }

    var endUtc = DateTime.UtcNow;

    monitoredSession.EndDateUtc = endUtc;

    await QueueSessionUpdate(owner, executionOptions, monitoredSession).ConfigureAwait(false);
  }

  private async Task QueueRequestUpdate(GlobalState owner, ExecutionOptions executionOptions, 
    TdsServerRequest tdsServerRequest, MonitoredRequest monitoredRequest)
  {
    // Queues an "RU" update. Merge example: "RN" for request A is pending, then an "RU" for A
    // arrives before the next swap, so one entry remains with type "RN" and the later snapshot,
    // and the server still sees it as new. If the "RN" already went out in an earlier pass, the
    // key is absent and "RU" is stored as is.
    var monitoredRequestUpdate = new MonitoredRequestUpdate { Type = "RU" };
    monitoredRequestUpdate.Request = await monitoredRequest.CloneWithoutPhases(owner, executionOptions).ConfigureAwait(false);
    monitoredRequestUpdate.RequestId = monitoredRequest.RequestId;

    var idUpdate = $"0-REQUEST-{monitoredRequest.RequestId}";

    _dictionaryMonitoredRequestUpdates.AddOrUpdate(idUpdate, monitoredRequestUpdate,
      (_, existing) =>
      {
        // Prevent an incomplete last update from messing up.
        if (existing.Type == "RN")
        {
          monitoredRequestUpdate.Type = existing.Type;
        }

        return monitoredRequestUpdate;
      });
  }

  private Task QueueRequestPhase(GlobalState owner, ExecutionOptions executionOptions, 
    TdsServerRequest tdsServerRequest, MonitoredRequest monitoredRequest,
    MonitoredRequestPhase monitoredRequestPhase)
  {
    var monitoredRequestUpdate = new MonitoredRequestUpdate { Type = "PH", RequestPhase = monitoredRequestPhase };
    monitoredRequestUpdate.RequestId = monitoredRequest.RequestId;

    // The key includes Seq, so several phases of one request within a pass stay separate, while
    // re-queuing the same phase replaces it.
    var idUpdate = $"1-PHASE-{monitoredRequest.RequestId}-{monitoredRequestPhase.Seq}";

    _dictionaryMonitoredRequestUpdates.AddOrUpdate(idUpdate, monitoredRequestUpdate,
      (_, _) => monitoredRequestUpdate);

    // The work is synchronous, so a completed task is returned.
    return Task.CompletedTask;
  }

  private async Task QueueNewSession(GlobalState owner, ExecutionOptions executionOptions, 
    TdsServerRequest tdsServerRequest, MonitoredSession monitoredSession)
  {
    // Stores the MonitoredSession object itself rather than a copy, so what is serialized at send
    // time is its state at that moment. The method has no await, so it runs synchronously.
    if (options.SessionRegistrationEnabled)
    {
      var monitoredSessionUpdate = new MonitoredRequestUpdate { Type = "SN", Session = monitoredSession };

      var id = $"2-SESSION-{monitoredSession.SessionUid}";

      _dictionaryMonitoredRequestUpdates.AddOrUpdate(id, monitoredSessionUpdate,
        (_, _) => monitoredSessionUpdate);
    }
  }

  private async Task QueueSessionUpdate(GlobalState owner, ExecutionOptions executionOptions, 
    MonitoredSession monitoredSession)
  {
    // Queues "SU" under the same key as "SN"; a pending "SN" keeps its type, matching the rule for
    // requests.
    if (options.SessionRegistrationEnabled)
    {
      var monitoredSessionUpdate = new MonitoredRequestUpdate { Type = "SU", Session = monitoredSession };

      var id = $"2-SESSION-{monitoredSession.SessionUid}";

      _dictionaryMonitoredRequestUpdates.AddOrUpdate(id, monitoredSessionUpdate,
        (_, existing) =>
        {
          // Prevent an incomplete last update from messing up.
          if (existing.Type == "SN")
          {
            monitoredSessionUpdate.Type = existing.Type;
          }

          return monitoredSessionUpdate;
        }
      );
    }
  }
  #endregion

  /// <summary>
  /// Returns this node's monitored requests, limited to one session ID when one is given, through
  /// GetLocalFilteredRequests.
  /// </summary>
  private async Task<MonitoredRequest[]> GetLocalMonitoredRequests(GlobalState owner, ExecutionOptions executionOptions, 
    TdsServerRequest tdsServerRequest, bool? forceMultiOrgView, string? sessionIdFilter, CancellationToken cancellationToken)
  {
    await CanSeeAllRequests(owner, executionOptions, default(bool?), tdsServerRequest, cancellationToken).ConfigureAwait(false);

    ((tdsServerRequest.TdsServer.ServerHelper as TdsCloudServerHelper))?.GetPoolIdentityId(owner, executionOptions, null);

    var monitoredRequests = await GetLocalFilteredRequests(owner, executionOptions, sessionIdFilter, forceMultiOrgView, cancellationToken).ConfigureAwait(false);

    return monitoredRequests;
  }

  /// <summary>
  /// Interface form, with the same steps as the private overload.
  /// </summary>
  async Task<MonitoredRequest[]> IDraritixCentralizedMonitoring.GetLocalMonitoredRequests(GlobalState owner, ExecutionOptions executionOptions, 
    TdsServerRequest tdsServerRequest, bool? forceMultiOrgView, string? sessionIdFilter, CancellationToken cancellationToken)
  {
    await CanSeeAllRequests(owner, executionOptions, default(bool?), tdsServerRequest, cancellationToken).ConfigureAwait(false);

    ((tdsServerRequest.TdsServer.ServerHelper as TdsCloudServerHelper))?.GetPoolIdentityId(owner, executionOptions, null);

    var monitoredRequests = await GetLocalFilteredRequests(owner, executionOptions, sessionIdFilter, forceMultiOrgView, cancellationToken).ConfigureAwait(false);

    return monitoredRequests;
  }

  /// <summary>
  /// Waits for every cached creation task while holding monitoringSemaphore, whose wait honours
  /// cancellationToken. A null or empty filter returns everything; otherwise SessionId must match
  /// exactly.
  /// </summary>
  private async Task<MonitoredRequest[]> GetLocalFilteredRequests(GlobalState owner, ExecutionOptions executionOptions, 
    string? sessionIdFilter, bool? forceMultiOrgView, CancellationToken  cancellationToken)
  {
    await monitoringSemaphore.WaitAsync(owner, executionOptions, cancellationToken, messageCode: "itgentsr171").ConfigureAwait(false);

    MonitoredRequest[] allMonitoredRequests;

    try
    {
      // Values is a snapshot of the tasks at that moment, so requests added later are not
      // included. If any creation task faulted, WhenAll rethrows and no list is returned.
      allMonitoredRequests = (await Task.WhenAll(_monitoringRequests.Values).ConfigureAwait(false)).ToArray();
    }
    finally
    {
      monitoringSemaphore.Release(owner, executionOptions, messageCode: "itgentsr172");
    }

    if (!string.IsNullOrEmpty(sessionIdFilter))
    {
      allMonitoredRequests = allMonitoredRequests.Where(request => request.SessionId == sessionIdFilter).ToArray();
    }

    return allMonitoredRequests;
  }

  /// <summary>
  /// Runs once per socket: it registers this node with an "RSR" message, then handles incoming
  /// messages until the sequence ends or cancellationToken is cancelled. Only "CRQ" is handled, and
  /// its payload is a request ID whose source is removed and cancelled. Any other type throws and
  /// ends receiving on this socket; the sender discards this task, so nothing else sees the error.
  /// </summary>
  private async Task RegisterNodeAndReceive(GlobalState owner, ExecutionOptions executionOptions,
    ProductToServerSocket productToServerSocket, CancellationToken cancellationToken)
  {
    // The host name comes from the machine, while the node name comes from the options.
    var hostName = Environment.MachineName;
    var nodeName = options.NodeName;

    if (string.IsNullOrEmpty(nodeName))
    {
      // A missing node name throws before anything is sent, leaving the socket without a receive
      // loop.
      throw new DraritixSystemException(owner, executionOptions, "itgentsr186", "Node name not set.");
    }

    var nodeEngineName = Application.GetApplicationName(owner, executionOptions, true);
    var nodeEngineVersion = Application.GetApplicationVersion(owner, executionOptions, true);

    var serializedRegisterNodeRequest = JsonSerializer.Serialize(new RegisterNodeRequest
    {
      NodeName = nodeName,
      NodeEngineName = nodeEngineName,
      NodeEngineVersion = nodeEngineVersion,
      HostName = hostName
    }, defaultJsonSerializerOptions);

    var registerNodeWebSocketRequest = new ProductToServerWebSocketRequest(owner, executionOptions, "RSR",
      serializedRegisterNodeRequest);

    await productToServerSocket.SendAsync(owner, executionOptions, registerNodeWebSocketRequest, cancellationToken)
      .ConfigureAwait(false);

    await foreach (var response in productToServerSocket.ReceiveAsync(owner, executionOptions, cancellationToken)
      .ConfigureAwait(false))
    {
      var payload = response.Payload;

      if (response.Type == "CRQ")
      {
        var requestIdToCancel = payload;

        // TryRemove comes before Cancel, so a repeated cancel for the same ID, or one for an ID
        // already finalized or never seen, does nothing.
        if (!string.IsNullOrEmpty(requestIdToCancel) &&
            _cancellationTokenSources.TryRemove(requestIdToCancel, out var requestCancellationTokenSource))
        {
          requestCancellationTokenSource.Cancel();
        }
      }
      else
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentsr187",
          $"Unexpected message response type '{response.Type}'.");
      }
    }
  }

  private CancellationToken GetCancellationToken(GlobalState owner, ExecutionOptions executionOptions, TdsServerRequest tdsServerRequest)
  {
    // Returns CancellationToken.None for every request, so the setters run their lookup and
    // creation without cancellation.
    return CancellationToken.None;
  }
}
