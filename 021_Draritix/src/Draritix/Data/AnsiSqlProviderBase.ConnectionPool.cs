/*
 * Manages a pool of Connection objects for the provider. Acquiring takes a free connection from
 * the pool or, while the configured maximum is not reached, creates one, registers it, opens its
 * native connection and logs in; releasing hands it back once its per-thread nesting depth reaches
 * the outermost level. Nested acquisition on one managed thread raises AcquisitionDepth, and each
 * release lowers it, until the last release clears context and owner and calls ReturnToPool. A
 * taken connection gets a native connection if it has none, is repaired if Closed or Broken, and
 * replays the on-open statement when its generation is outdated. Shared counters and the
 * churn-adjusted grace period are guarded by Interlocked or by connectionPoolLock,
 * acquireStatsLock and graceLock.
 */
namespace Draritix.Data;

using Basics;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;

public abstract partial class AnsiSqlProviderBase
    : GenericConnectionDataProvider,
        IDdlProvider,
        IDmlProvider,
        IDdlLockProvider,
        IDdlStreamingProvider,
        ISlowStatementProbes {
  /// <summary>
  /// Number of replacement native database connections created for an existing pooled connection.
  /// </summary>
  public long ReplacementNativeDbConnectionsCreated {
    // Backed by the bytesReceived field; only the private setter changes it, raised once for each
    // taken connection that had no native connection yet.
    get => bytesReceived;
    private set => bytesReceived = value;
  }

  #region Acquisition

  /// <summary>
  /// Returns a connection which can be controlled.
  /// </summary>
  protected Connection AcquirePooledConnection(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ConnectionContext currentContext
  ) {
    // Passing mustBeAvailable false lets the call create a connection when none is free, so the
    // null check below is a guard that turns a null result into an exception instead of handing
    // null to callers.
    var resultPooledConnection = AcquireConnection(
      owner, executionOptions, sqlExecutionStep, currentContext, mustBeAvailable: false
    );

    if (resultPooledConnection == null) {
      throw new DraritixSystemException(
        owner, executionOptions, "itgenase645",
        "No pooled connection could be acquired.");
    }

    return resultPooledConnection;
  }

  private Connection AcquireConnection(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ConnectionContext currentContext,
    bool mustBeAvailable
     ) {
    // The context is checked before anything is taken from the pool, so a failure here never
    // leaves a connection taken and unreleased.
    if (currentContext == null) {
      throw new DraritixSystemException(
        owner, executionOptions, "itgenase041",
        "Missing current context.");
    }

    Connection pooledConnection = null;

    // On success the else branch further down reuses the taken connection; on failure this branch
    // either gives up (mustBeAvailable) or looks for or creates one.
    if (!TryTakeFromPool(out pooledConnection)) {
      // No pooled connection free.
      if (mustBeAvailable) {
        // We only need an available connection, do not create one.
        return null;
      }

      var maximumNumberOfConnections = GetMaximumNumberOfConnections(owner, executionOptions);

      // With a limit of one, the single existing connection is shared with the current thread if
      // that thread already holds it, which RegisterAcquisition then records as a deeper nesting
      // level; held by another thread, it is requested through the four-argument overload instead.
      if (maximumNumberOfConnections == 1) {
        Connection pooledConnectionAlreadyThere = this.connectionsById.Values.FirstOrDefault();

        if (pooledConnectionAlreadyThere != null) {
          var currentlyAcquiredByManagedThreadIdAlreadyThere = pooledConnectionAlreadyThere.AcquiredByManagedThreadId;

          if (currentlyAcquiredByManagedThreadIdAlreadyThere == Environment.CurrentManagedThreadId) {
            pooledConnection = pooledConnectionAlreadyThere;
          } else {
            pooledConnection = AcquireConnection(owner, executionOptions, sqlExecutionStep, currentContext);
          }
        }
      }

      if (pooledConnection == null) {
        // While is needed for retry.
        do {
          // At or above the maximum no new connection may be created, so the overload is asked; if
          // it yields null, the creation block below also refuses (its count check fails),
          // pooledConnection stays null and the loop tries again.
          if (NumberConnectionsDefined >= maximumNumberOfConnections) {
            pooledConnection = AcquireConnection(owner, executionOptions, sqlExecutionStep, currentContext);
          }

          if (pooledConnection == null) {
            // Create a new connection and add to pool.

            if (IsPoolingConnections(owner, executionOptions)) {
              DraritixTrace.WriteLine(owner, executionOptions,
                $"There is no free connection in pool, but the maximum number of {maximumNumberOfConnections:N0} pooled connections is not yet reached. Create a new database connection and add it to the database connection pool of currently {NumberConnectionsDefined:N0} connections.",
                "itgenase145", LoggingLevel.Debug);
            } else {
              DraritixTrace.WriteLine(owner, executionOptions,
                $"There is no database connection. Open a database connection without connection pooling.",
                "itgenase146", LoggingLevel.Debug);
            }

            // Churn check: if lastActivityUtc lies within twice the effective grace, the grace
            // period in connectTimeoutSeconds is recomputed from the current and default values.
            // Example: grace 30 s, last activity 45 s ago, 45 < 60, so the period is recomputed.
            // Clearing lastActivityUtc afterwards makes one recorded activity count only once.
            lock (graceLock) {
              // Adapt the grace period based on recent close-then-create ping-pong.
              if (this.lastActivityUtc.HasValue
                && (DateTime.UtcNow - this.lastActivityUtc.Value).TotalSeconds
                  < GetEffectiveIdleGraceSec(owner, executionOptions) * 2
              ) {
                // Recently shut one down; about to create a new one; raise the period so the next closure waits longer.
                var oldConnectionIdleGracefulShortPeriodMs = GetEffectiveIdleGraceSec(owner, executionOptions);

                this.connectTimeoutSeconds = ComputeSleepCeiling(
                  oldConnectionIdleGracefulShortPeriodMs,
                  GetDefaultIdleGraceSec(owner, executionOptions));

                var newConnectionIdleGracefulShortPeriodMs = this.connectTimeoutSeconds.Value;

                if (newConnectionIdleGracefulShortPeriodMs != oldConnectionIdleGracefulShortPeriodMs) {
                  DraritixTrace.WriteLine(owner, executionOptions,
                    $"Connection pool churn detected: a connection was closed and a new one is already needed again. Raising the idle grace period from {oldConnectionIdleGracefulShortPeriodMs:N0} s to {newConnectionIdleGracefulShortPeriodMs:N0} s to reduce future ping-pong.",
                    "itgenase530", LoggingLevel.Warning,
                    providerName: this.Name,
                    dataContainerAlias: this.DataContainerAlias
                  );
                }

                this.lastActivityUtc = null;
              }
            }

            int connectionId = -1;

            try {
              DateTime startUtcTest = DateTime.UtcNow;

              // Interlocked.Increment gives each new Connection a distinct id even when threads
              // create connections at the same time.
              connectionId = Interlocked.Increment(ref idleConnectionCount);

              pooledConnection = new Connection(owner, executionOptions, sqlExecutionStep, connectionId, null);

              // Checked once without the lock to skip it cheaply, then again inside
              // connectionPoolLock so two threads cannot both add past the maximum; the thread
              // that loses drops its new Connection object and loops.
              if (NumberConnectionsDefined < maximumNumberOfConnections) {
                lock (this.connectionPoolLock) {
                  if (NumberConnectionsDefined < maximumNumberOfConnections) {
                    this.connectionsById.AddSafe(owner, executionOptions, connectionId, pooledConnection);
                  } else {
                    pooledConnection = null;
                  }
                }
              } else {
                pooledConnection = null;
              }

              // Only a connection that was added to connectionsById gets a native connection and a
              // login; the context is set first so both steps see it.
              if (pooledConnection != null) {
                pooledConnection.CurrentContext = currentContext;

                // Create actual low level open connnection.
                CreateNativeDatabaseConnectionAndAttach(owner, executionOptions, sqlExecutionStep, pooledConnection);
                PooledConnectionLogin(owner, executionOptions, sqlExecutionStep, pooledConnection,
                  new Credentials(owner, executionOptions, GetUserLogOnCode(owner, executionOptions), Password, null, null, DataContainer?.ProviderName, DataContainerId, Database?.SourceFileLastModifiedUtc));

                FreshNativeDbConnectionsCreated++;

                pooledConnection.FreshNativeDbConnectionsCreated++;

                DraritixTrace.WriteLine(owner, executionOptions,
                  $"Added new database connection #{pooledConnection.Id:N0} to the pool. Currently {NumberConnectionsDefined:N0} database connections in pool. Acquisition took {(DateTime.UtcNow - startUtcTest).TotalMilliseconds:N0} ms.",
                  "itgenase147", LoggingLevel.Debug, null, null, null, FreshNativeDbConnectionsCreated
                );

                // The all-time high and its previous value are updated together under
                // acquireStatsLock, so a concurrent thread cannot log or overwrite a half-updated
                // pair.
                lock (this.acquireStatsLock) {
                  if (NumberConnectionsDefined > NumberConnectionsDefinedAllTimeHigh) {
                    NumberConnectionsDefinedAllTimeHighPrevious = NumberConnectionsDefinedAllTimeHigh;

                    NumberConnectionsDefinedAllTimeHigh = NumberConnectionsDefined;

                    DraritixTrace.WriteLine(owner, executionOptions,
                      $"New all-time high for number of defined connections, was {NumberConnectionsDefinedAllTimeHighPrevious:N0}, now {NumberConnectionsDefinedAllTimeHigh:N0}.",
                      "itgenase148", LoggingLevel.Debug, null, null, null, NumberConnectionsDefinedAllTimeHigh
                    );
                  }
                }
              }
            } catch (Exception) {
              // A failure after the id was assigned removes the entry, so a half-built connection
              // does not count towards the maximum; throw keeps the original stack.
              if (connectionId != -1) {
                connectionsById.TryRemove(connectionId, out _);
              }

              throw;
            }
          }
        } while (pooledConnection == null);
      }
    } else {
      // A free connection taken from the pool: the native connection is checked before handing it
      // out, since it may never have been created or may have been closed.
      pooledConnection.CurrentContext = currentContext;

      DbConnection dbConnection
        = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);

      // A null native connection is created here; the login runs only when the new native
      // connection is not already Open, and the replacement counters on provider and connection
      // both rise.
      if (dbConnection == null) {
        // Connection has not yet been physically created.
        dbConnection = CreateNativeDatabaseConnectionAndAttach(owner, executionOptions, sqlExecutionStep,
          pooledConnection);

        if (dbConnection.State is not ConnectionState.Open) {
          PooledConnectionLogin(owner, executionOptions, sqlExecutionStep, pooledConnection,
            new Credentials(owner, executionOptions, GetUserLogOnCode(owner, executionOptions), Password, null,
              null, DataContainer?.ProviderName, DataContainerId, Database?.SourceFileLastModifiedUtc));
        }

        ReplacementNativeDbConnectionsCreated++;

        pooledConnection.ReplacementNativeDbConnectionsCreated++;

        DraritixTrace.WriteLine(owner, executionOptions,
          $"Created new native database connection for existing connection #{pooledConnection.Id:N0} in the pool.",
          "itgenase470", LoggingLevel.Debug, null, null, null, ReplacementNativeDbConnectionsCreated
        );
      } else if (dbConnection.State is ConnectionState.Closed or ConnectionState.Broken) {
        // Closed or Broken native connections, including those shut by CloseFreeNativeConnections,
        // are repaired; other states pass through unchanged.
        RepairPooledConnection(owner, executionOptions, sqlExecutionStep, pooledConnection, dbConnection.State);
      }
    }

    // The on-open statement is replayed when the connection's OnOpenSqlGeneration differs from the
    // provider's retryDelayMs value, except while Manager.IsRecoveringLogOn is set; this covers
    // both newly created and reused connections.
    if (!string.IsNullOrEmpty(OnOpenSqlStatement)) {
      if (pooledConnection.OnOpenSqlGeneration != retryDelayMs && !Manager.IsRecoveringLogOn) {
        DraritixTrace.WriteLine(owner, executionOptions,
          $"Database connection ID #{pooledConnection.Id:N0} carries on-open statement generation {pooledConnection.OnOpenSqlGeneration:N0} while the provider is at generation {retryDelayMs:N0}; running the on-open statement on it before handing it out.",
          "itgenase536", LoggingLevel.Debug, null, null, null, pooledConnection.Id
        );

        ExecuteOnOpenSqlStatement(owner, executionOptions, sqlExecutionStep, pooledConnection);
      }
    }

    // Runs for every connection handed out, including nested acquisitions on the same thread, so
    // each must be matched by a ReleasePooledConnection call.
    this.RegisterAcquisition(owner, executionOptions, pooledConnection);

    // The backend identity is cached only on the path that may create connections, not for callers
    // asking only for an available one.
    if (!mustBeAvailable) {
      CacheBackendIdentity(owner, executionOptions, pooledConnection);
    }

    // In case of async flow, set in value.
    currentConnection.Value = pooledConnection;

    return pooledConnection;
  }

  private void RegisterAcquisition(
    GlobalState owner,
    ExecutionOptions executionOptions,
    Connection connection) {
    // The value returned by Increment is used for logging; the all-time high comparison reads the
    // field again.
    int numberOfConnectionsInUse = Interlocked.Increment(ref activeConnectionCount);

    if (activeConnectionCount > NumberConnectionsInUseAllTimeHigh) {
      NumberConnectionsInUseAllTimeHigh = activeConnectionCount;
    }

    if (LogAcquireConnection) {
      {
        DraritixTrace.WriteLine(owner, executionOptions,
          $"Acquired database connection #{connection.Id:N0} ({connection.Uid}) bringing the total in use to {numberOfConnectionsInUse:N0}.",
          "itgenase149", LoggingLevel.Debug, null, null, null, numberOfConnectionsInUse,
          providerName: this.Name,
          dataContainerAlias: this.DataContainerAlias,
          parameter1: numberOfConnectionsInUse);
      }
    }

    // Usage numbers.

    var currentlyAcquiredByManagedThreadId = connection.AcquiredByManagedThreadId;

    // Depth example: thread 7 acquires, depth 1; thread 7 acquires again, depth 2; a thread that
    // is not the recorded owner takes over and resets the depth to 1.
    if (currentlyAcquiredByManagedThreadId == Environment.CurrentManagedThreadId) {
      connection.AcquisitionDepth++;
    } else {
      connection.AcquiredByManagedThreadId = Environment.CurrentManagedThreadId;
      connection.AcquisitionDepth = 1;
    }

    connection.RegisterUsageStart(owner, executionOptions);
  }

  /// <summary>
  /// Finds a specific connection among the free ones by taking from the pool until it appears;
  /// every other connection taken on the way is put back. If it is not free, the whole pool is
  /// drained and refilled and false is returned.
  /// </summary>
  private bool TryReattachConnection(
    GlobalState owner,
    ExecutionOptions executionOptions,
    Connection pooledConnection,
    ConnectionContext currentContext
  ) {
    List<Connection> removedPooledConnections = null;
    bool found = false;

    while (TryTakeFromPool(out var currentPooledConnection)) {
      if (ReferenceEquals(currentPooledConnection, pooledConnection)) {
        found = true;
        break;
      }

      removedPooledConnections ??= new List<Connection>();
      removedPooledConnections.Add(currentPooledConnection);
    }

    // Other connections are returned only after the scan, so TryTakeFromPool cannot yield them
    // again during the same scan.
    if (removedPooledConnections != null) {
      foreach (var removedPooledConnection in removedPooledConnections) {
        ReturnToPool(removedPooledConnection);
      }
    }

    if (found) {
      pooledConnection.CurrentContext = currentContext;
      // The found connection is not put back; it is registered as acquired like any other
      // handed-out connection.
      RegisterAcquisition(owner, executionOptions, pooledConnection);
    }

    return found;
  }

  #endregion

  #region Release of connection to client

  /// <summary>
  /// Closes the native connections of the free pooled connections.
  /// </summary>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <returns>Number of connections closed.</returns>
  protected int CloseFreeNativeConnections(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep) {
    // All free connections are drained first, so no other thread can take one while its native
    // connection is being closed.
    var connections = new List<Connection>();

    while (true) {
      if (!pooledConnections.TryTake(out var result)) {
        break;
      }

      connections.Add(result);
    }

    var numberConnectionsClosed = 0;

    try {
      foreach (var connection in connections) {
        try {
          var nativeConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);

          // Only Open native connections are closed and counted; a failure on one is logged at
          // Debug and the loop goes on with the rest.
          if (nativeConnection != null && nativeConnection.State == ConnectionState.Open) {
            nativeConnection.Close();

            numberConnectionsClosed++;
          }
        } catch (Exception e) {
          DraritixTrace.WriteLine(owner, executionOptions,
            $"Closing the free native connection #{connection.Id:N0} failed with: {e.Message}",
            "itgenase658", LoggingLevel.Debug, null, null, null, null, LoggingTags.ExceptionHandlingTags);
        }
      }
    } finally {
      // The finally block returns every drained connection to the pool even if the loop throws, so
      // none is lost; their native connections reopen when next taken.
      foreach (var connection in connections) {
        pooledConnections.Add(connection);
      }
    }

    DraritixTrace.WriteLine(owner, executionOptions,
      $"Closed {numberConnectionsClosed:N0} of {connections.Count:N0} free native connections, which are opened again when next taken.",
      "itgenase659", LoggingLevel.Debug, null, null, null, numberConnectionsClosed
    );

    return numberConnectionsClosed;
  }

  /// <summary>
  /// Releases a connection made available for taking again.
  /// </summary>
  protected void ReleasePooledConnection(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    Connection pooledConnection) {
    if (pooledConnection == null) {
      throw new DraritixSystemException(
        owner, executionOptions, "itgenase053",
        "Pooled database connection missing.");
    }

    // The current marker is cleared only at the outermost release. Example: depth 2, marker kept
    // and depth lowered to 1; the next release at depth 1 clears it.
    if (pooledConnection.AcquisitionDepth <= 1 && ReferenceEquals(currentConnection.Value, pooledConnection)) {
      currentConnection.Value = null;
    }

    // A nested release by the owning thread only lowers depth, the active count and the usage
    // record; the connection stays with that thread and is not returned.
    if (pooledConnection.AcquiredByManagedThreadId == Environment.CurrentManagedThreadId
      && pooledConnection.AcquisitionDepth > 1) {
      pooledConnection.AcquisitionDepth--;

      Interlocked.Decrement(ref activeConnectionCount);

      pooledConnection.RegisterUsageEnd(owner, executionOptions);

      return;
    }

    // Ownership is reset before ReturnToPool, so the next thread that takes the connection starts
    // at depth 1 in RegisterAcquisition.
    pooledConnection.CurrentContext = null;
    pooledConnection.AcquiredByManagedThreadId = null;
    pooledConnection.AcquisitionDepth = 0;

    int numberOfConnectionsInUse = Interlocked.Decrement(ref activeConnectionCount);

    pooledConnection.RegisterUsageEnd(owner, executionOptions);
    ReturnToPool(pooledConnection);

    if (LogAcquireConnection) {
      {
        DraritixTrace.WriteLine(owner, executionOptions,
          $"Released database connection #{pooledConnection.Id:N0}, created at {pooledConnection.CreatedUtc} (UTC), used {pooledConnection.NumberOfUsages:N0} times for a total of {pooledConnection.UsageDurationMs:N0} ms ({pooledConnection.UsagePercentage} %). Currently {numberOfConnectionsInUse:N0} in use. Preferred number available is {GetPreferredNumberOfConnections(owner, executionOptions):N0}, defined {NumberConnectionsDefined:N0}, maximum is {GetMaximumNumberOfConnections(owner, executionOptions):N0}.",
          "itgenase150", LoggingLevel.Debug,
          durationMs: pooledConnection.UsageDurationMs,
          providerName: Name,
          dataContainerAlias: DataContainerAlias,
          parameter1: numberOfConnectionsInUse);
      }
    }

    // Pool monitoring runs after every full release, once the connection is back in the pool.
    ApplyPooledConnectionMonitoring(owner, executionOptions, sqlExecutionStep);
  }

  #endregion
}
