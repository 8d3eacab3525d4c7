/*
 * Keeps data-cache event log entries in an in-memory queue and writes them to the backing database
 * in batches. Each registered entry is traced, queued and announced through the manager, and then
 * a flush is attempted. A flush runs when forced, when the queue has reached its size limit, or
 * when the flush interval has passed. It swaps in an empty queue under the same lock used for
 * enqueuing, so writers never add to a queue being persisted. After persisting, it can purge old
 * rows page by page; a flag and a lock keep one purge running at a time.
 */
using System;
using System.Collections.Concurrent;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
  #region Methods

  private void RegisterEventLogEvent(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    DcEventLog eventLogEntry,
    bool force = false
  )
  {
    if (eventLogEntry == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgendch437",
        $"Missing event log entry."
      );
    }

    // Elapsed time is only traced when the entry carries a start time; otherwise the trace gets
    // null.
    long? elapsedMs = null;

    if (eventLogEntry.DateStartedUtc != null)
    {
      TimeSpan elapsed = DateTime.UtcNow - eventLogEntry.DateStartedUtc;

      elapsedMs = (long)elapsed.TotalMilliseconds;
    }

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Register Data Cache event: {eventLogEntry.ToString()}",
      eventLogEntry.CategoryCode,
      elapsedMilliseconds: elapsedMs,
      parameter1: eventLogEntry.FreeField1,
      parameter2: eventLogEntry.FreeField2,
      parameter3: eventLogEntry.FreeField3,
      parameter4: eventLogEntry.FreeField4,
      parameter5: eventLogEntry.FreeField5
    );

    // Enqueue holds the same lock as the queue swap in the flush, so every entry lands either in
    // the queue being persisted or in its replacement.
    lock (_eventLogQueueLock)
    {
      _eventLogEvents.Enqueue(eventLogEntry);
    }

    var eventContext = new EventContext
    {
      NaturalKey = eventLogEntry.CategoryCode
    };

    // Listeners get the entry itself, with its category code as the natural key.
    Manager.FireEvent(owner, executionOptions, sqlExecutionStep, "itgendch436", EventType.DataCacheEventLogRegistered, eventContext, eventLogEntry);

    // Every registration may trigger a flush and asks for a purge check, which is why the purge
    // below guards against running inside itself.
    EnsureApproachablePersistenceInAcceptableInterval(owner, executionOptions, sqlExecutionStep, force, true);
  }

  /// <summary>
  /// Removes event log entries older than a specified interval.
  /// </summary>
  /// <param name="owner">Owning state.</param>
  /// <param name="executionOptions">Options for the query.></param>
  /// <param name="sqlExecutionStep">Step executing the query.</param>
  private void ProcessOutdatedRecords(
    GlobalState              owner,
    ExecutionOptions         executionOptions,
    SqlExecutionStep         sqlExecutionStep
  )
  {
    // The value is in seconds, since it is passed to AddSeconds; for example 15 becomes 900
    // seconds, and 0 becomes 1 second.
    int minuteRefreshInterval = Math.Max(PurgeIntervalEventLogEntriesMinutes * 60, 1);

    DateTime now = DateTime.UtcNow;

    // A purge is due after the regular interval since the last complete pass, or after the shorter
    // minimum interval since the last pass that filled a whole page; the check is repeated inside
    // the lock so only one waiting caller proceeds.
    if (!_ancientCheckingDataCacheEvents && (_lastAncientDataCheckUtc.AddSeconds(minuteRefreshInterval) < now || _lastAncientDataCheckWithResultUtc.AddSeconds(MinimumAncientCheckRefreshIntervalSeconds) < now))
    {
      lock (_ancientCheck)
      {
        if (!_ancientCheckingDataCacheEvents && (_lastAncientDataCheckUtc.AddSeconds(minuteRefreshInterval) < now || _lastAncientDataCheckWithResultUtc.AddSeconds(MinimumAncientCheckRefreshIntervalSeconds) < now))
        {
          try
          {
            // Events registered during the purge flush the queue again, and this flag makes that
            // nested flush skip a second purge.
            _ancientCheckingDataCacheEvents = true;

            AnsiSqlProviderBase ansiBackingDatabaseProvider = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);

            DraritixTrace.WriteLine(owner, executionOptions, $"Remove event log entries registered more than {RetentionEventLogEntriesDays:N0} days ago.", "itgendci034");

            DateTime deleteStartUtc = DateTime.UtcNow;

            var colDateStarted = new DatabaseColumn(owner, executionOptions, "date_started", "datetime");
            var deleteEntities = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, GetEventLogTableName());
            deleteEntities.Add(owner, executionOptions, colDateStarted);

            // The cutoff is rounded down to a whole day and is at least one day back. For example,
            // with RetentionEventLogEntriesDays at 30, a purge at 15:00 keeps everything from midnight 30 days
            // earlier onward.
            DateTime outdatedDateTime = deleteStartUtc
              .AddDays(-1 * Math.Max(RetentionEventLogEntriesDays, 1))
              .Truncate(TimeSpan.FromDays(1));

            var qo = new QueryObject();
            qo.AddFilter(owner, executionOptions, colDateStarted, CompareOperator.LessThan, outdatedDateTime);
            // One delete removes at most one page, and never fewer than 100 rows; a configured 50
            // becomes 100.
            qo.NumberOfRows = Math.Max(EventLogEntriesDeletePageSizeRows, 100);

            ActionResultStatus actionResultStatus;
            long numberDeleted;

            try
            {
              (actionResultStatus, numberDeleted) = ansiBackingDatabaseProvider.Delete(owner, executionOptions, sqlExecutionStep, deleteEntities, qo);
            }
            catch (Exception)
            {
              // The failure is logged as an event before rethrowing, and the finally block still
              // clears the running flag.
              RegisterEventLogEvent(
                owner,
                executionOptions,
                sqlExecutionStep,
                new DcEventLog(
                  owner,
                  executionOptions,
                  "itgendch521",
                  $"Delete of ancient event log entries failed.",
                  dateStarted: deleteStartUtc),
                false);

              throw;
            }

            IncreaseStatistic(
              owner,
              executionOptions,
              sqlExecutionStep,
              "count-metadata-remove-ancient-event-log-entries",
              1);

            if (!actionResultStatus.IsSuccessState())
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch313",
                $"Result status for table '{deleteEntities.FullQualifiedName}' must be successful, but it was '{actionResultStatus}'."
              );
            }

            // A full page means more old rows likely remain, so only the short-interval timestamp
            // is stamped and the method returns early. The regular timestamp is left unchanged, so
            // another page is deleted after the minimum interval.
            if (numberDeleted == qo.NumberOfRows)
            {
              _lastAncientDataCheckWithResultUtc = DateTime.UtcNow;

              RegisterEventLogEvent(
                owner,
                executionOptions,
                sqlExecutionStep,
                new DcEventLog(
                  owner,
                  executionOptions,
                  "itgendch324",
                  $"Partial purge {numberDeleted:N0} ancient event log entries registered before {outdatedDateTime}.",
                  dateStarted: deleteStartUtc),
                false);

              return;
            }

            // Fewer rows than a page means the backlog is cleared, so the next purge waits for the
            // full regular interval.
            _lastAncientDataCheckUtc = DateTime.UtcNow;;

            // A pass that deletes nothing logs no event, so idle checks add nothing to the queue.
            if (numberDeleted != 0)
            {
              RegisterEventLogEvent(
                owner,
                executionOptions,
                sqlExecutionStep,
                new DcEventLog(
                  owner,
                  executionOptions,
                  "itgendch322",
                  $"Purge {numberDeleted:N0} ancient event log entries registered before {outdatedDateTime}.",
                  dateStarted: deleteStartUtc),
                false);
            }
          }
          finally
          {
            _ancientCheckingDataCacheEvents = false;
          }
        }
      }
    }
  }

  /// <summary>
  /// Persist all event logs to the backing database.
  /// </summary>
  private void EnsureApproachablePersistenceInAcceptableInterval(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    bool              force,
    bool              checkForAncientData
  )
  {
    // The property is read once, so the null check and the later use see the same provider.
    var backingProvider = BackingDatabaseProvider; 

    if (backingProvider == null)
    {
      return;
    }

    // With a flush interval of 60 seconds, a last flush 30 seconds ago and a short queue, nothing
    // happens. A never-flushed cache, with a null timestamp, always proceeds.
    if (!force
        && _eventLogEvents.Count < EventLogMemoryCacheSize
        && _lastEventLogPersistedUtc != null
        && (DateTime.UtcNow - (DateTime)_lastEventLogPersistedUtc).TotalSeconds <=
        EventLogMemoryCacheFlushIntervalSec)
    {
      return;
    }

    var newEventLogQueue = new ConcurrentQueue<DcEventLog>();

    ConcurrentQueue<DcEventLog> oldEventLogQueue;

    lock (_eventLogQueueLock)
    {
      oldEventLogQueue = _eventLogEvents;

      _eventLogEvents = newEventLogQueue;
    }

    // Only the detached queue is passed on, so entries registered meanwhile wait for the next
    // flush.
    RegisterEvents(owner, executionOptions, sqlExecutionStep, backingProvider, oldEventLogQueue);

    if (checkForAncientData)
    {
      ProcessOutdatedRecords(owner, executionOptions, sqlExecutionStep);
    }

    // The flush timestamp is set only after persisting and any purge have returned without
    // throwing.
    _lastEventLogPersistedUtc = DateTime.UtcNow;
  }

  #endregion
}
