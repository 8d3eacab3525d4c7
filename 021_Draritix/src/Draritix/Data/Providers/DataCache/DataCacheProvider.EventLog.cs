namespace Draritix.Data.Providers.DataCache
{
  // Standard.
  //
  using System;
  using System.Collections.Concurrent;
  using System.Linq;

  // Draritix platform.
  //
  using Draritix.Basics;

  /// <summary>
  /// Provider for the Data Cache, including registration of Data Cache events.
  /// </summary>
  public partial class DataCacheProvider : GenericServiceDataProvider
  {
    /// <summary>
    /// Semaphore to protect the queue of events to be added.
    /// </summary>
    private readonly object _semaphoreAddToEventLogQueue = new object();

    /// <summary>
    /// A queue holding Data Cache events.
    /// </summary>
    private ConcurrentQueue<DcEventLog> pendingEventLogs = new ConcurrentQueue<DcEventLog>();

    /// <summary>
    /// Last poll date on which the Data Cache events have been persisted.
    /// </summary>
    private DateTime? lastRegisterUtc;

    /// <summary>
    /// Last date on which ancient events have been purged completely.
    /// </summary>
    private DateTime lastPurgeUtc;

    /// <summary>
    /// Last date on which ancient events have been purged partially.
    /// </summary>
    private DateTime lastPartialPurgeUtc;

    /// <summary>
    /// Whether event purging is currently active.
    /// </summary>
    private Boolean purgeRunning;

    /// <summary>
    /// Semaphore to guard Purging of ancient events.
    /// </summary>
    private readonly object purgeLock = new object();

    /// <summary>
    /// Retrieves the current version from the database, which is <c>0</c> when the repository
    /// doesn't exist yet.
    /// </summary>
    /// <param name="pGlobalState">Administration of global state.</param>
    /// <param name="pOptions">Define run options.</param>
    /// <param name='sqlExecutionStep'>Execution Step.</param>
    /// <param name="provider">Accessible provider.</param>
    private void ReadInstalledDataModelVersion(
      GlobalState pGlobalState,
      ExecutionOptions pOptions,
      SqlExecutionStep sqlExecutionStep,
      AnsiSqlProviderBase provider
      )
    {
      DraritixTrace.WriteLine(pGlobalState, pOptions, "Get version from database.", "itgendci029", LoggingLevel.Warning);

      ObjectDefinition objectDefinition = DC4DB61B_GetDcVersionsTableSpecification(pGlobalState, pOptions, sqlExecutionStep, provider).GetObjectDefinition(pGlobalState, pOptions, true);

      EntityFieldCollection fields            = CreateEntityFieldCollection(pGlobalState,
                                                                                 pOptions,
                                                                                 sqlExecutionStep,
                                                                                 objectDefinition.TableName,
                                                                                 objectDefinition.GetFields(pGlobalState, pOptions, sqlExecutionStep),
                                                                                 CC_METADATA_PRIMARY_KEY_FIELD_NAME);

      // An empty filter fetches every row, so the row count check below also catches duplicate
      // settings rows.
      QueryObject          filter             = new QueryObject();

      var                  result             = provider.Fetch(pGlobalState, pOptions, sqlExecutionStep, fields, filter, null, true, false, 0, false);

      IncreaseStatistic(pGlobalState, pOptions, sqlExecutionStep, "count-metadata-get-version", 1);

      if (!result.Item1.IsSuccessState() || result.Item2 == null)
      {
        throw new DraritixSystemException(pGlobalState, pOptions, "itgendci395", "Could not determine current version.");
      }

      int numberDataModelVersionInstalled;

      // Exactly one row is expected. No rows means the repository is not installed (version 0),
      // and more than one row is an error.
      if (result.Item2.Data.Count == 1)
      {
        ISparseArray row        = result.Item2.Data[0];

        // A null version value in the row is treated as 0.
        numberDataModelVersionInstalled = DataUtility.ConvertToInt32(pGlobalState, pOptions, row[result.Item2.Fields.GetPositionByColumnNameSafe(pGlobalState, pOptions, "data_model_version")]) ?? 0;

        DraritixTrace.WriteLine(pGlobalState, pOptions, $"Data Replicator repository data model version {numberDataModelVersionInstalled:N0} is currently installed.", "itgendci030", LoggingLevel.Warning);
      }
      else if (result.Item2.Data.Count > 1)
      {
        throw new DraritixSystemException(pGlobalState, pOptions, "itgendch662", $"There must be exactly one row in the Data Cache settings table instead of {result.Item2.Data.Count:N0} rows.");
      }
      else
      {
        numberDataModelVersionInstalled = 0;

        DraritixTrace.WriteLine(pGlobalState, pOptions, $"Data Replicator repository is currently NOT installed.", "itgendci031", LoggingLevel.Warning);
      }

      DataModelVersionInstalled = numberDataModelVersionInstalled;
    }

    /// <summary>
    /// Provides a value for a field.
    /// 
    /// When needed, truncates the value to the maximum field length in Characters.
    /// 
    /// It would be better when the error propagates and is visible to the end user. But since
    /// sometimes some versions of some extensions will have slightly longer texts than others,
    /// trunction is practical for the time being.
    /// </summary>
    /// <param name="pGlobalState">Administration of global state.</param>
    /// <param name="pOptions">Define run options.</param>
    /// <param name='sqlExecutionStep'>Execution Step.</param>
    /// <param name="pStringBuilder">Builder for eventual string.</param>
    /// <param name="pDatabaseColumnDefinitions">Data structure definitions.</param>
    /// <param name="pColumnName">Column name.</param>
    /// <param name="pValue">Generic value to convert to database specific string.</param>
    private void AddTruncatedParameter(
      GlobalState pGlobalState,
      ExecutionOptions pOptions,
      SqlExecutionStep sqlExecutionStep,
      ParameterList pStringBuilder,
      DatabaseColumnDefinitionCollection pDatabaseColumnDefinitions,
      String pColumnName,
      Object pValue)
    {
      DatabaseColumn definition = pDatabaseColumnDefinitions.GetDatabaseColumnDefinitionByColumnNameUnsafe(pGlobalState, pOptions, pColumnName, true);

      if (definition == null)
      {
        throw new DraritixSystemException(pGlobalState, pOptions, "itgendch041", $"Didn't find field '{pColumnName}' in data set.");
      }

      // Columns without a positive maximum length are passed through unchanged.
      if (definition.MaximumLengthCharacters > 0)
      {
        var stringValue = DataBasicUtility.ConvertToString(pGlobalState, pOptions, pValue);

        // A null value counts as length 0 and is never truncated.
        if ((stringValue?.Length ?? 0) > definition.MaximumLengthCharacters)
        {
          pValue = stringValue.Truncate(definition.MaximumLengthCharacters ?? 0, " (fitted)");

           // Do not throw to prevent Event Hook to Data Cache Event log failures.
           //
          DraritixTrace.WriteLine(pGlobalState, pOptions, $"Truncated value '{stringValue}' of field '{pColumnName}' to '{pValue}'.", "itgendci032", LoggingLevel.Warning);
        }
      }

      pStringBuilder.Add(pGlobalState, pOptions, pColumnName, definition.DotnetDataType, pValue);
    }

    /// <summary>
    /// Signals an event which has occurred.
    /// </summary>
    /// <param name="pGlobalState">Administration of global state.</param>
    /// <param name="pOptions">Define run options.</param>
    /// <param name='sqlExecutionStep'>Execution Step.</param>
    /// <param name="pDcEventLog">Event.</param>
    /// <param name="pForceEvaluation">Whether to immediately process event queue.</param>
    private void RegisterEventLog(GlobalState pGlobalState, ExecutionOptions pOptions, SqlExecutionStep sqlExecutionStep, DcEventLog pDcEventLog, Boolean pForceEvaluation = false)
    {
      if (pDcEventLog == null)
      {
        throw new DraritixSystemException(pGlobalState, pOptions, "itgendch437", $"Missing event log entry.");
      }

      // Elapsed milliseconds since the event started, or null when no start time is known.
      Double? diffMilliseconds = pDcEventLog.DateStartedUtc != null
           ? (DateTime.UtcNow - pDcEventLog.DateStartedUtc).TotalMilliseconds
           : (Double?)null;

      DraritixTrace.WriteLine(pGlobalState, pOptions, $"Register Data Cache event: {pDcEventLog}", pDcEventLog.CategoryCode, LoggingLevel.Warning, durationMs: diffMilliseconds, parameter1: pDcEventLog.FreeField1, parameter2: pDcEventLog.FreeField2, parameter3: pDcEventLog.FreeField3, parameter4: pDcEventLog.FreeField4, parameter5: pDcEventLog.FreeField5);

      // FlushEvents swaps the queue reference under the same lock. Without it, an event could be
      // enqueued into a queue that has already been handed over for writing and would never be
      // stored.
      lock (_semaphoreAddToEventLogQueue)
      {
        pendingEventLogs.Enqueue(pDcEventLog);
      }

      EventContext eventContext = new EventContext { NaturalKey = pDcEventLog.CategoryCode };

      Manager.FireEvent(pGlobalState, pOptions, sqlExecutionStep, "itgendci455", EventType.DataCacheEventLogRegistered, eventContext, pDcEventLog);

      // Each registration may write the queue and purge old entries, depending on the thresholds.
      FlushEvents(pGlobalState, pOptions, sqlExecutionStep, pForceEvaluation, true);
    }

    /// <summary>
    /// Purges events which are too old.
    /// </summary>
    /// <param name="pGlobalState">Administration of global state.</param>
    /// <param name="pOptions">Define run options.</param>
    /// <param name='sqlExecutionStep'>Execution Step.</param>
    private void PurgeAncientEventLogs(
      GlobalState pGlobalState,
      ExecutionOptions pOptions,
      SqlExecutionStep sqlExecutionStep
      )
    {
      // Minutes are converted to seconds with a floor of 1. For example, 5 minutes gives 300
      // seconds and 0 minutes gives 1 second.
      Int32 minimumSeconds = Math.Max(this.PurgeIntervalEventLogEntriesMinutes * 60, 1);

      DateTime now = DateTime.UtcNow;

      if (purgeRunning)
        return;

      // Returns only while both the complete and the partial interval are still running; either
      // one elapsing triggers a purge. This unlocked check is a fast path.
      if (lastPurgeUtc.AddSeconds(minimumSeconds) >= now &&
          lastPartialPurgeUtc.AddSeconds(MinimumAncientCheckRefreshIntervalSeconds) >= now)
        return;

      lock (purgeLock)
      {
        if (purgeRunning)
          return;

        // Checked again inside the lock because another thread may have purged while this one
        // waited.
        if (lastPurgeUtc.AddSeconds(minimumSeconds) >= now &&
            lastPartialPurgeUtc.AddSeconds(MinimumAncientCheckRefreshIntervalSeconds) >= now)
          return;

        // RegisterEventLog below calls FlushEvents with purging enabled, which re-enters this
        // method on the same thread. The lock is re-entrant, so this flag is what stops the nested
        // purge.
        purgeRunning = true;

        try
        {
          var provider = RequireBackingProvider(pGlobalState, pOptions, sqlExecutionStep);

          DraritixTrace.WriteLine(pGlobalState, pOptions, $"Remove event log entries registered more than {RetentionEventLogEntriesDays:N0} days ago.", "itgendci034", LoggingLevel.Warning);

          // Taken after the lock is acquired, so the start time of the events logged below covers
          // only the delete.
          DateTime now2 = DateTime.UtcNow;

          DatabaseColumn     dateStarted     = new DatabaseColumn(pGlobalState, pOptions, "date_started", "datetime");
          EntityFieldCollection fields       = CreateEntityFieldCollection(pGlobalState, pOptions, sqlExecutionStep, GetEventLogTableName());

          // date_started must be in the field set, since the filter and the threshold refer to it.
          fields.Add(pGlobalState, pOptions, dateStarted);

          // At least one day is always kept: a setting of 0 or less is treated as 1.
          DateTime threshold                 = now2.AddDays(-1 * Math.Max(RetentionEventLogEntriesDays, 1)).Truncate(TimeSpan.FromDays(1));

          QueryObject query = new QueryObject();
          query.AddFilter(pGlobalState, pOptions, dateStarted, CompareOperator.LessThanOrEqual, threshold);
          // Deletes in chunks of at least 100 rows; a setting of 20 still deletes 100 per call.
          query.NumberOfRows = Math.Max(EventLogEntriesDeletePageSizeRows, 100);

          ActionResultStatus result;
          Int64              rowsDelete;

          try
          {
            var deleteResult = provider.Delete(pGlobalState, pOptions, sqlExecutionStep, fields, query);

            result     = deleteResult.Item1;
            rowsDelete = deleteResult.Item2;
          }
          catch (Exception)
          {
            // The failure is recorded as an event and then rethrown. Because purgeRunning is still
            // set, this registration does not start a nested purge.
            RegisterEventLog(pGlobalState, pOptions, sqlExecutionStep, new DcEventLog(
               pGlobalState
              ,pOptions
              ,"itgendch521"
              ,"Delete of ancient event log entries failed."
              ,dateStarted: now2
              )
            );

            throw;
          }

          IncreaseStatistic(pGlobalState, pOptions, sqlExecutionStep, "count-metadata-remove-ancient-event-log-entries", 1);

          if (!result.IsSuccessState())
          {
            throw new DraritixSystemException(pGlobalState, pOptions, "itgendch313", $"Result status for table '{fields.GetFullQualifiedName(pGlobalState, pOptions)}' must be successful, but it was '{result}'.");
          }

          // A full chunk means more old rows may remain, so only the partial-purge time is set.
          // That lets the next purge come after EventLogCompletePurgeIntervalSeconds instead of
          // the full interval.
          if (rowsDelete == query.NumberOfRows)
          {
            lastPartialPurgeUtc = DateTime.UtcNow;

            RegisterEventLog(pGlobalState, pOptions, sqlExecutionStep, new DcEventLog(
              pGlobalState
             ,pOptions
             ,"itgendch324"
             ,$"Partial purge {rowsDelete:N0} ancient event log entries registered before {threshold}."
             ,dateStarted: now2
             )
            );
          }
          else
          {
            lastPurgeUtc = DateTime.UtcNow;

            // A purge that found nothing to delete is not logged, so idle periods add no events.
            if (rowsDelete != 0)
            {
              RegisterEventLog(pGlobalState, pOptions, sqlExecutionStep, new DcEventLog(
                pGlobalState
               ,pOptions
               ,"itgendch322"
               ,$"Purge {rowsDelete:N0} ancient event log entries registered before {threshold}."
               ,dateStarted: now2
               )
              );
            }
          }
        }
        finally
        {
          // Reset in finally so a failing delete does not block all later purges.
          purgeRunning = false;
        }
      }
    }

    /// <summary>
    /// Persists the queued events when forced, when enough events are queued or when
    /// the maximum wait time has passed.
    /// </summary>
    /// <param name="pGlobalState">Administration of global state.</param>
    /// <param name="pOptions">Define run options.</param>
    /// <param name='sqlExecutionStep'>Execution Step.</param>
    /// <param name="pForceEvaluation">Whether to immediately process event queue.</param>
    /// <param name="pPurgeAncientEvents">Whether to immediately purge ancient events.</param>
    private void FlushEvents(GlobalState pGlobalState, ExecutionOptions pOptions, SqlExecutionStep sqlExecutionStep, Boolean pForceEvaluation, Boolean pPurgeAncientEvents)
    {
      AnsiSqlProviderBase provider = LookupBackingDatabaseProvider(pGlobalState, pOptions, null);

      // No meta data connection yet; cannot log.
      //
      if (provider == null)
        return;

      // Optimistic locking to check whether it is the right time to log.
      //
      if (!pForceEvaluation && pendingEventLogs.Count < EventLogMemoryCacheSize && lastRegisterUtc != null && (DateTime.UtcNow - lastRegisterUtc.Value).TotalSeconds <= EventLogMemoryCacheFlushIntervalSec)

      {
        return;
      }

      // Enough events buffered or timer exceeded.
      //
      ConcurrentQueue<DcEventLog> dcEventLogQueue;

      // Created before taking the lock to keep the lock held as briefly as possible.
      ConcurrentQueue<DcEventLog> newDcEventLogQueue = new ConcurrentQueue<DcEventLog>();

      // Swap queues with lock; so while we are storing the old queue reader can track the new.
      //
      lock (_semaphoreAddToEventLogQueue)
      {
        // Swapping under the lock means each enqueue lands wholly in either the old or the new
        // queue. Writing then happens outside the lock, so new events are not blocked meanwhile.
        dcEventLogQueue    = pendingEventLogs;
        pendingEventLogs   = newDcEventLogQueue;
      }

      RegisterEvents(pGlobalState, pOptions, sqlExecutionStep, provider, dcEventLogQueue);

      if (pPurgeAncientEvents)
      {
        PurgeAncientEventLogs(pGlobalState, pOptions, sqlExecutionStep);
      }

      // Set after writing and purging, so the time spent on them does not count toward the next
      // wait.
      lastRegisterUtc = DateTime.UtcNow;
    }
  }
}
