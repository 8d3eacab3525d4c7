using Draritix.Basics;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Draritix.Data;


/// <summary>
/// Base class for all providers, containing the generic part of all providers.
/// </summary>
public abstract partial class GenericProvider : IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, IPreemptiveLoadSource
{
  // ReSharper disable UnusedParameter.Global
  /// <summary>
  /// Calculates the time between requests based on the global access right limitations.
  /// </summary>
  /// <param name="owner">Global state, for example for common logging.</param>
  /// <param name="executionOptions">Defines limitations and choices.</param>
  /// <param name="partitionCode">Partition in which this request is made, usually for storage on disk.</param>
  /// <param name="headers">Headers which may be used to deal differently with the limitations.</param>
  /// <param name="objectDefinition">The object definition on which this request is made.</param>
  /// <param name="remoteCorrelationIds">The remote correlation ids to use as additional info logging.</param>
  /// <returns>Throttling duration.</returns>
  protected virtual RateLimitInfo GetRateLimitInfo(GlobalState? owner, ExecutionOptions executionOptions, string partitionCode, Dictionary<string, string> headers, ObjectDefinition objectDefinition, string remoteCorrelationIds)
  {
    return new RateLimitInfo(owner, executionOptions);
  }
  // ReSharper restore UnusedParameter.Global

  /// <summary>
  /// Add provider-specific information to the exception so additional information can be passed to the end-user, even when pass-through of packages is not allowed.
  ///
  /// Must be cost-efficient.
  /// </summary>
  /// <param name="owner">Global state, for example for common logging.</param>
  /// <param name="executionOptions">Defines limitations and choices.</param>
  /// <param name="executionStatistics">The execution statistics.</param>
  /// <param name="sqlExecutionStep">Expensive or cheap execution request when enabled.</param>
  /// <param name="ex">The exception occurred.</param>
  // ReSharper disable UnusedParameter.Global
  protected virtual void AddProviderPropertiesToException(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExecutionStatistics? executionStatistics, Exception ex)
  {
    // ReSharper restore UnusedParameter.Global

    string prefix = DataContainerAliasNotNull;

    // AddOrKeepUntyped is used throughout so a value already on the exception, for example from an
    // earlier enrichment, is kept. Keys carry the data container alias, so several providers can
    // add to one exception without clashing.
    ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-alias", DataContainerAlias);
    ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-short-name", ShortName);

    // Each enrichment step sits in its own try block, so a failure in one adds an
    // "add-properties-exception-N" entry and the remaining steps still run. The numbers 0 to 5
    // tell which block failed.
    try
    {
      // Manager and the RLS settings are only read on an opened connection.
      if (IsOpened)
      {
        RlsConfiguration? rlsConfiguration = Manager.RlsConfiguration;

        if (rlsConfiguration is not null)
        {
          ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-rls-acl-column-name", rlsConfiguration.AclColumnName);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-rls-table-prefix", rlsConfiguration.RlsRequiredTablePrefix);
        }

        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-rls-active-roles", executionOptions.ActiveRoles);
      }
    }
    catch (Exception exSwallowed)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Silently ignored exception during enriching exception: {exSwallowed}", "itgengpr327", LoggingLevel.Error, provider: this.Name);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-add-properties-exception-0", exSwallowed.ToString());
    }

    try
    {
      if (IsOpened)
      {
        if (!string.IsNullOrEmpty(DataContainerId))
        {
          ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-exception-over-web-data-container-id", DataContainerId);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-id", DataContainerId);

          string? billingId = Manager.GetBillingId(owner, executionOptions);

          // When the manager has no billing id, the license contract code is used; if both are
          // missing, an empty string is passed on.
          if (string.IsNullOrEmpty(billingId))
          {
            billingId = LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode;
          }

          string? clientId = null;
          string? redirectUri = null;

          // Client id and redirect URL are fetched in separate try blocks, so a failure in one
          // still lets the other and the partition limit be reported.
          if (this is ISupportsOAuth provider)
          {
            try
            {
              clientId = provider.GetClientId(owner, executionOptions, sqlExecutionStep);
            }
            catch (Exception exSwallowed)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring exception when trying to get the client ID from an exception: {exSwallowed}", "itgengpr295", LoggingLevel.Error, provider: this.Name);
            }

            try
            {
              redirectUri = provider.GetRedirectUrl(owner, executionOptions, sqlExecutionStep);
            }
            catch (Exception exSwallowed)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring exception when trying to get the redirect URL from an exception: {exSwallowed}", "itgengpr296", LoggingLevel.Error, provider: this.Name);
            }
          }

          int? maximumNumberOfUsablePartitions = GetMaximumNumberOfUsablePartitions(owner, executionOptions, sqlExecutionStep, DefaultPartitionCode, billingId ?? string.Empty, DataContainerId, Manager, default, clientId, redirectUri);

          ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-partitions-max-usable", maximumNumberOfUsablePartitions);
        }

        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-opened-at-utc", ConnectionOpenedAtUtc?.ToString("yyyyMMddHHmmssfff"));
      }
    }
    catch (Exception exSwallowed)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Silently ignored exception during enriching exception: {exSwallowed}", "itgengpr193", LoggingLevel.Error, provider: this.Name);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-add-properties-exception-1", exSwallowed.ToString());
    }

    try
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-over-web-provider-name", Name);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-over-web-provider-object-id", ObjectId);

      ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-provider", GetType().Name);

      var userInformation = GetUserInformation(owner, executionOptions);
      if (userInformation is not null)
      {
        userInformation.AddExceptionProperties(owner, executionOptions, ex, $"draritix-{prefix}-user-");

        // A null partition list is stored as null, so a missing list can be told apart from an
        // empty one.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-connection-user-initial-partitions", UserInitialPartitions == null ? null : StringifyFormat.JoinNull(", ", UserInitialPartitions));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-now-utc", DateTime.UtcNow.ToString("yyyyMMddHHmmssfff"));
        if (GetPartitionInfo(owner, executionOptions, sqlExecutionStep, false) is { } partitionInfo)
        {
          ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-connection-user-partitions-count", GetNumberOfAvailablePartitions(owner, executionOptions, partitionInfo));
        }

        // The open, remote and ordering flags are only added when they differ from the usual case,
        // which keeps the report short.
        if (!IsOpened)
        {
          ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-connection-is-open", IsOpened);
        }

        if (IsRemote)
        {
          ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-connection-is-remote", IsRemote);
        }

        if (!SupportsOrdering)
        {
          ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-connection-can-order", SupportsOrdering);
        }
      }
    }
    catch (Exception exSwallowed)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Silently ignored exception during enriching exception: {exSwallowed}", "itgengpr194", LoggingLevel.Error, provider: this.Name);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-add-properties-exception-2", exSwallowed.ToString());
    }

    try
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-session-startutc", ConnectionOpenedAtUtc?.ToString("yyyyMMddHHmmssfff"));

      ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-password-set", !string.IsNullOrEmpty(Password));

      // The version is read twice, once for the check and once for the value, so it must stay
      // cheap and give the same answer each time.
      if (!string.IsNullOrEmpty(GetDatabaseVersion(owner, executionOptions)))
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-database-version", GetDatabaseVersion(owner, executionOptions));
      }

      if (!string.IsNullOrEmpty(DatabaseServiceTier))
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-database-service-tier", DatabaseServiceTier);
      }

      if (!string.IsNullOrEmpty(DatabasePricingTier))
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-database-pricing-tier", DatabasePricingTier);
      }

      if (!string.IsNullOrEmpty(DatabasePoolDescription))
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-database-pool-description", DatabasePoolDescription);
      }

      if (!string.IsNullOrEmpty(GetDatabaseVersionNumber(owner, executionOptions)))
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-database-version-number", GetDatabaseVersionNumber(owner, executionOptions));
      }
    }
    catch (Exception exSwallowed)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Silently ignored exception during enriching exception: {exSwallowed}", "itgengpr195", LoggingLevel.Error, provider: this.Name);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-add-properties-exception-3", exSwallowed.ToString());
    }

    // This call has no try block here, so any exception from it reaches the caller of this method.
    AddFeaturesToException(owner, executionOptions, ex, prefix, this);

    try
    {
      ProviderAttributes.AddProviderAttributesToException(owner, executionOptions, sqlExecutionStep, ex);
    }
    catch (Exception exSwallowed)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Silently ignored exception during enriching exception: {exSwallowed}", "itgengpr196", LoggingLevel.Error, provider: this.Name);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-add-properties-exception-4", exSwallowed.ToString());
    }

    // Without statistics this step is skipped and nothing is recorded for it.
    if (executionStatistics is not null)
    {
      try
      {
        executionStatistics.AddExecutionStatisticsToException(owner, executionOptions, ex);
      }
      catch (Exception exSwallowed)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Silently ignored exception during enriching exception: {exSwallowed}", "itgengpr332", LoggingLevel.Error, provider: this.Name);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-{prefix}-add-properties-exception-5", exSwallowed.ToString());
      }
    }
  }

  /// <summary>
  /// Returns the list of all database messages on this connection.
  /// </summary>
  /// <param name="owner">Global state, for example for common logging.</param>
  /// <param name="executionOptions">Defines limitations and choices.</param>
  public List<DatabaseMessage> GetDatabaseMessages(GlobalState? owner, ExecutionOptions executionOptions)
  {
    lock (databaseMessages)
    {
      // A copy is returned under the lock, so callers can iterate it while new messages keep being
      // registered.
      return new List<DatabaseMessage>(databaseMessages);
    }
  }

  /// <summary>
  /// Registers a @message at the global state.
  /// </summary>
  /// <param name="owner">Global state, for example for common logging.</param>
  /// <param name="executionOptions">Defines limitations and choices.</param>
  /// <param name="databaseMessage">The message as received from the provider.</param>
  protected void RegisterDatabaseMessage(GlobalState? owner, ExecutionOptions executionOptions, DatabaseMessage databaseMessage)
  {
    DraritixTrace.WriteLine(owner, executionOptions, $"Register database message: {databaseMessage}", "itgengpr197", LoggingLevel.Debug, provider: Name);

    // Registration can happen on other threads, so appends use the same lock as
    // GetDatabaseMessages.
    lock (databaseMessages)
    {
      databaseMessages.Add(databaseMessage);
    }

    string? userId = null;

    string message = databaseMessage.DatabaseMessageType switch
    {
      DatabaseMessageType.Notification => $"itgengpr307 NOTIFICATION {databaseMessage.Payload}",
      DatabaseMessageType.Print => $"itgengpr308 PRINT {databaseMessage.Payload}",
      DatabaseMessageType.Error => $"itgengpr309 ERROR {databaseMessage.Payload}",
      _ => $"itgengpr310 UNKNOWN {databaseMessage.Payload}"
    };

    // The header names the data container alias when one is set, and only the translated provider
    // display name otherwise.
    string source = ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, DisplayName);

    string dataDomainPart = string.IsNullOrEmpty(DataContainerAlias)
      ? StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_gpr307_par1")!, source)
      : StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_gpr307_par2")!, DataContainerAlias, source);

    string fullMessage = $"*** {dataDomainPart} ***";

    // The header line goes first, then the message itself, both stamped with the time the message
    // was registered.
    Manager.WriteLineToDbmsOutput(owner, executionOptions, userId, fullMessage, databaseMessage.RegistrationUtc);
    Manager.WriteLineToDbmsOutput(owner, executionOptions, userId, message, databaseMessage.RegistrationUtc);
  }

  /// <summary>
  /// Gets whether a provider retrieves partitions in the background (true) or inline (false).
  /// </summary>
  public virtual bool RetrievePartitionsInBackground { get; } = true;

  /// <summary>
  /// Gets whether a provider retrieves metadata in the background (true) or inline (false).
  /// </summary>
  public virtual bool RetrieveMetadataInBackground { get; } = true;

  /// <summary>
  /// Initializes the opened connection.
  ///
  /// Must be very efficient.
  /// </summary>
  /// <param name="owner">Global state, for example for common logging.</param>
  /// <param name="executionOptions">Defines limitations and choices.</param>
  /// <param name="sqlExecutionStep">Containing the foreground SQL.</param>
  /// <param name="context">The context, for example the calling Connection Code.</param>
  public void OnAfterOpen(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
  {
    // This is set before OnAfterOpenInternal runs, so exception enrichment during
    // provider-specific setup already reports the opened-at time.
    ConnectionOpenedAtUtc = DateTime.UtcNow;

    DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve generic post login info on '{Name}', provider connection opened at {ConnectionOpenedAtUtc} (UTC).", "itgengpr198", LoggingLevel.Debug, provider: Name);

    OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

    // Linking both tokens means background loading stops when either the opening request is
    // canceled or the process shuts down.
    var backgroundCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(executionOptions.CancellationToken, BaseSystemHelper.ShutdownToken);

    // The background work gets its own cloned options carrying the linked token, so it can be
    // canceled without touching the caller's options or token.
    ExecutionOptions executionOptionsBackground = executionOptions.Clone(owner, executionOptions, nameof(OnAfterOpen));
    executionOptionsBackground.CancellationToken = backgroundCancellationTokenSource.Token;

    var backgroundTask = Task.Factory.StartNew(
      () =>
      {
      },
      backgroundCancellationTokenSource.Token,
      TaskCreationOptions.LongRunning,
      TaskScheduler.Default);

    // The continuation runs whether the task finishes, faults or is canceled, so the linked source
    // is always disposed once the work ends; ObjectDisposedException is ignored in case it is
    // already gone.
    backgroundTask.ContinueWith(_ =>
      {
        try
        {
          backgroundCancellationTokenSource.Dispose();
        }
        catch (ObjectDisposedException)
        {
          // Ignore.
        }
      },
      CancellationToken.None,
      TaskContinuationOptions.ExecuteSynchronously,
      TaskScheduler.Default);

    // The source and the task are published together under one lock, so CancelBackgroundWork and
    // WaitForBackgroundWork always read a matching pair from the latest open.
    lock (backgroundWorkLock)
    {
      backgroundWorkCancellation = backgroundCancellationTokenSource;
      backgroundWork = backgroundTask;
    }
  }

  /// <summary>
  /// Cancels background loading work on the current connection.
  ///
  /// Safe to call concurrently with execution.
  /// </summary>
  /// <param name="owner">Global state, for example for common logging.</param>
  /// <param name="executionOptions">Defines limitations and choices.</param>
  public void CancelBackgroundWork(GlobalState? owner, ExecutionOptions executionOptions)
  {
    CancellationTokenSource? cancellationTokenSource;

    // The reference is copied under the lock and canceled outside it, so a slow cancellation
    // callback never holds up OnAfterOpen publishing a new source.
    lock (backgroundWorkLock)
    {
      cancellationTokenSource = backgroundWorkCancellation;
    }

    if (cancellationTokenSource is null)
    {
      return;
    }

    // The source may already have been disposed by the task's continuation; canceling work that
    // has finished is then a no-op.
    try
    {
      cancellationTokenSource.Cancel();
    }
    catch (ObjectDisposedException)
    {
      // Ignore.
    }
  }

  /// <summary>
  /// Waits for background loading work to finish on the current connection.
  ///
  /// Safe to call concurrently with execution.
  /// </summary>
  /// <param name="owner">Global state, for example for common logging.</param>
  /// <param name="executionOptions">Defines limitations and choices.</param>
  /// <param name="timeoutMs">Timeout in ms; using Timeout.Infinite if no timeout.</param>
  public bool WaitForBackgroundWork(GlobalState owner, ExecutionOptions executionOptions, int timeoutMs)
  {
    Task? backgroundTask;

    lock (backgroundWorkLock)
    {
      backgroundTask = backgroundWork;
    }

    // No background work ever started counts as finished, so callers can wait without checking
    // whether a connection was opened.
    if (backgroundTask is null || backgroundTask.IsCompleted)
    {
      return true;
    }

    // A zero or negative timeout only polls: unfinished work returns false at once instead of
    // blocking. Timeout.Infinite is -1 and is excluded here, so it waits until the work is no
    // longer running.
    if (timeoutMs <= 0 && timeoutMs != Timeout.Infinite)
    {
      return false;
    }

    // Wait throws AggregateException when the task was canceled or faulted; both are reported as
    // finished, because the work is no longer running.
    try
    {
      return backgroundTask.Wait(timeoutMs);
    }
    catch (AggregateException)
    {
      // If canceled, throwing is expected or acceptable.
      return true;
    }
  }

  /// <summary>
  /// Performs the OnAfterOpen but captured.
  /// </summary>
  /// <param name="owner">Global state, for example for common logging.</param>
  /// <param name="executionOptions">Defines limitations and choices.</param>
  /// <param name="sqlExecutionStep">Containing the foreground SQL.</param>
  /// <param name="context">The context, for example the calling Connection Code.</param>
  protected virtual void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string? context)
  {
  }

  /// <summary>
  /// Records that a `LoadedFromDiskStale` response was served for @objectDefinition/@partitionCode during the current SELECT.
  /// Drained after the SELECT completes via <see cref="DrainStaleImagesServed"/>; the SqlParser uses this to force a foreground refresh
  /// if one or more stale reads were served. Thread-safe via a ConcurrentQueue&lt;T&gt; — the put site can be parallel.
  /// </summary>
  /// <param name="owner">Global state, for example for common logging.</param>
  /// <param name="executionOptions">Defines limitations and choices.</param>
  /// <param name="objectDefinition">The (source) object definition that was served stale. Views are expected to pass the underlying base table.</param>
  /// <param name="partitionCode">Partition for which stale data was served.</param>
  protected void NoticeStaleImageServed(GlobalState? owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, string partitionCode)
  {
    // A null definition is silently dropped, so callers need not check before reporting a stale
    // read.
    if (objectDefinition == null)
    {
      return;
    }

    // The queue takes parallel writers without a lock; the order follows the order of enqueueing,
    // and duplicates are kept.
    staleImagesServed.Enqueue((objectDefinition, partitionCode));
  }

  /// <summary>
  /// Atomically drains the `(object, partition)` stale-served queue and returns the entries for the parser's sync refresh.
  /// </summary>
  /// <param name="owner">Global state, for example for common logging.</param>
  /// <param name="executionOptions">Defines limitations and choices.</param>
  public IEnumerable<(ObjectDefinition ObjectDefinition, string PartitionCode)> DrainStaleImagesServed(GlobalState? owner, ExecutionOptions executionOptions)
  {
    var result = new List<(ObjectDefinition, string)>();

    // Each dequeue is atomic, so an entry added during draining is either returned now or left for
    // the next drain, never lost or returned twice.
    while (staleImagesServed.TryDequeue(out var item))
    {
      result.Add(item);
    }

    return result;
  }

  /// <summary>
  /// Returns the per-table maximum age in seconds before a `LoadedFromDisk` read is treated as
  /// stale in serve-stale mode, or `null` when the connection has no per-table cap.
  ///
  /// Set via the `invsqlapplyconfig preemptiveloadservestalemaxagesec &lt;table-glob&gt; &lt;secs&gt;` path.
  /// </summary>
  /// <param name="owner">Global state, for example for common logging.</param>
  /// <param name="executionOptions">Defines limitations and choices.</param>
  /// <param name="sqlExecutionStep">Containing the foreground SQL.</param>
  protected int? GetServeStaleMaxAgeSec(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // Without the attribute the connection has no per-table cap and null is returned. With it, the
    // value is converted to an int for the current step.
    if (!ProviderAttributes.TryGetAttributeByCode("preemptive-loading-serve-stale-max-age-sec", out var attribute))
    {
      return null;
    }

    return DataUtility.ConvertToInt32(owner, executionOptions, attribute.GetValue(owner, executionOptions, sqlExecutionStep));
  }

  /// <summary>
  /// Returns the preemptive-load candidate set for this connection, or `null` if the provider hasn't implemented candidate
  /// discovery yet and the consumer should fall back to its previous behaviour.
  ///
  /// Returns an empty collection (not null) once the provider HAS implemented discovery but no OD declares any preemptive-load intent —
  /// consumers can rely on null to mean "fall back" and empty to mean "no work".
  /// </summary>
  /// <param name="owner">Global state, for example for common logging.</param>
  /// <param name="executionOptions">Defines limitations and choices.</param>
  /// <param name="sqlExecutionStep">Containing the foreground SQL.</param>
  public virtual IEnumerable<PreemptiveLoadCandidate>? GetPreemptiveLoadCandidates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // Null tells the consumer to use its previous behaviour; metadata is never loaded here just to
    // answer this call.
    if (!IsDataContainerMetadataLoaded)
    {
      return null;
    }

    // The list exists before the loop, so it stays empty when no definition declares preemptive
    // loading.
    List<PreemptiveLoadCandidate> result = new List<PreemptiveLoadCandidate>();
    var metadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

    // Only object definitions that declare preemptive loading become candidates; all others are
    // skipped.
    foreach (var od in metadata.ObjectDefinitions!)
    {
      var ple = od.PreemptiveLoad;

      if (ple is null)
      {
        continue;
      }

      // Partition-specific definitions are loaded for all partitions, all others for a single
      // partition. Row estimate, row cap, priority and freshness come straight from the definition
      // and its settings.
      result.Add(new PreemptiveLoadCandidate(
          owner
        , executionOptions
        , od
        , ple.Kind
        , od.IsPartitionSpecific
            ? PreemptiveLoadPartitionScope.All
            : PreemptiveLoadPartitionScope.One
        , default
        , ple.Priority
        , default
        , od.EstimatedNumberOfRows
        , ple.MaximumNumberOfRows
        , ple.IncludeOnFirstUse
        , ple.FreshnessAgeSec
        , ple.Prior
      ));
    }

    return result;
  }

}
