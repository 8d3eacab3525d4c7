/*
 * Hands out and takes back database connections for the provider and keeps usage statistics about
 * them. AcquirePooledConnection first tries to take a free connection from anr. If none is free,
 * it creates a new one, registered in anq under lock aok, while the maximum allows it. Otherwise
 * it falls back to AcquireConnection, which sleeps with growing delays until a connection appears
 * in anr or the time limit throws. ReleasePooledConnection puts a connection back into anr and
 * lowers the in-use count kept in anx. Each acquire is meant to be followed by one release, and
 * shared counters are changed under lock aol.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Draritix.Basics;
namespace Draritix.Data
{
  /// <summary>
  /// Base class for SQL providers.
  /// </summary>
  public abstract partial class AnsiSqlProviderBase:
    GenericConnectionDataProvider, IDdlProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
  {
    /// <summary>
    /// Keeps track of the total number of times a connection was acquired.
    /// </summary>
    public int AcquireTotalTimesCnt
    {
      get => aoi;
      // Raised only in AcquireConnection, under lock aol, so it counts waits that ended with a
      // connection and not the immediate takes in AcquirePooledConnection.
      private set => aoi = value;
    }

    /// <summary>
    /// Keeps track of the longest sleep time before a connection was available.
    /// </summary>
    public long AcquireMaxTimeSleptMs
    {
      get => aoj;
      // Holds the largest total wait of a single AcquireConnection call, not the longest single
      // sleep; it is raised only under aol, so two waiters finishing together cannot overwrite a
      // larger value with a smaller one.
      private set => aoj = value;
    }
    /// <summary>
    /// Acquires a connection, eventually waiting for one to become available.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions">Immutable execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step or null if not within SQL scope.</param>
    /// <param name="currentContext"></param>
    /// <returns><CODE>Connection</CODE> to use for sending data through.</returns>
    private Connection AcquireConnection(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionContext currentContext)
    {
      // Pooling mode picks the timeout, the log messages and the exception thrown below; the
      // maximum is only passed on for logging and message text here.
      bool isPoolingConnections   = IsPoolingConnections(owner, executionOptions);
      int? maximumNumberOfConnections = GetMaximumNumberOfConnections(owner, executionOptions);

      if (isPoolingConnections)
        owner.WriteLine(executionOptions, $"Maximum number of {maximumNumberOfConnections:N0} pooled connections reached. Acquire one of the existing connections once released.", rawKey:"itgenase138", additional3: maximumNumberOfConnections, additional4: NumberConnectionsDefined, additional5: NumberConnectionsFree, additional6: NumberConnectionsInUse);
      else
        owner.WriteLine(executionOptions, $"Connection pooling is not active; wait till the connection is released.", rawKey:"itgenase273");

      // The first sleep is 10 ms; after every failed try the delay grows, capped at 2500 ms below.
      long sleepTimeMs = 10;

      long maximumSleepAcquireConnectionMs;
      // The pooled and unpooled cases differ only in which maximum sleep setting limits the total
      // wait.
      if (isPoolingConnections)
      {
        maximumSleepAcquireConnectionMs = MaximumSleepAcquirePooledConnectionMs;

        owner.WriteLine(executionOptions, $"Could not acquire a pooled connection. Threshold on maximum number of {maximumNumberOfConnections:N0} acquired database connections reached. Sleep for at most {maximumSleepAcquireConnectionMs:N0} ms till one is released.", rawKey:"itgenase137", parameter: maximumSleepAcquireConnectionMs, additional3: maximumNumberOfConnections, additional4: NumberConnectionsDefined, additional5: NumberConnectionsFree, additional6: NumberConnectionsInUse);
      }
      else
      {
        maximumSleepAcquireConnectionMs = MaximumSleepAcquireUnpooledConnectionMs;

        owner.WriteLine(executionOptions, $"Could not acquire a pooled connection. Only one database connection available since connection pooling is disabled. Sleep for at most {maximumSleepAcquireConnectionMs:N0} ms till another thread releases it.", rawKey:"itgenase139", parameter: maximumSleepAcquireConnectionMs, additional3: maximumNumberOfConnections, additional4: NumberConnectionsDefined, additional5: NumberConnectionsFree, additional6: NumberConnectionsInUse);
      }
      owner.WriteLine(executionOptions, "Context: " + currentContext, rawKey:"itgenase140");

      // These totals cover only this call; they are merged into the shared statistics after a
      // connection is taken.
      long sleptTimeMsTotal    = 0;
      int sleptTimesTotal    = 0;

      bool warningIssued      = false;

      Connection result;
      // Each pass retries taking a released connection from anr; the loop ends only on a
      // successful take or by the exception thrown below.
      while (!anr.TryTake(out result))
      {
        owner.WriteLine(executionOptions, $"Could not acquire a database connection during {sleptTimeMsTotal:N0} ms in {sleptTimesTotal:N0} tries. Sleep for {sleepTimeMs:N0} ms.", rawKey:"itgenase141", parameter: maximumSleepAcquireConnectionMs, additional1: sleptTimeMsTotal, additional2: sleptTimesTotal, additional3: maximumNumberOfConnections, additional4: NumberConnectionsDefined, additional5: NumberConnectionsFree, additional6: NumberConnectionsInUse);

        ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, sleepTimeMs, rawKey:"itgenase442", occasion: sleptTimesTotal);
        sleptTimesTotal++;
        // The budget adds up the requested sleep lengths rather than measuring elapsed clock time.
        sleptTimeMsTotal += sleepTimeMs;
        // The check is strictly greater, so a total exactly equal to the limit still gets one more
        // try.
        if (sleptTimeMsTotal > maximumSleepAcquireConnectionMs)
        {
          Exception exception;
          if (isPoolingConnections)
            exception = new DraritixSqlException(
              owner, executionOptions, "itgenase040",
              StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                           owner, executionOptions, "fenladex_sql_ase040_user_message_par4"),
                                         maximumSleepAcquireConnectionMs, sleptTimeMsTotal,
                                         sleptTimesTotal, maximumNumberOfConnections));
          else
            exception = new DraritixSqlException(
              owner, executionOptions, "itgenase070",
              StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                                owner, executionOptions, "fenladex_sql_ase070_user_message_par2"),
                                              maximumSleepAcquireConnectionMs, sleptTimesTotal));

          owner.WriteLine(executionOptions, "Time slept exceeds maximum. List of all connections:", rawKey:"itgenase142");
          // Before throwing, every entry of anq is logged and its label is attached to
          // exception.Data under a key built from its id, for example id 3 gives
          // draritix-ansi-sql-open-connection-id-3-label.
          foreach (KeyValuePair<int, Connection> connectionEntry in anq)
          {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, @"draritix-ansi-sql-open-connection-id-" + connectionEntry.Key + @"-label", connectionEntry.Value.Label, false);
            owner.WriteLine(executionOptions, connectionEntry.Value.Label, rawKey:"itgenase143");
          }
          throw exception;
        }

        // Logged at most once per call, the first time the summed sleep passes 10 000 ms,
        // independent of the timeout.
        if (!warningIssued && sleptTimeMsTotal > 10000)
        {
          owner.WriteLine(executionOptions, $"Warning, sleep for availability of database connection is taking too long: {sleptTimeMsTotal:N0} ms.", rawKey:"itgenase144");
          warningIssued = true;
        }
        // The delay is multiplied by 2 plus the value aom.Next returns for 50; for example, if it
        // returns 3, 10 ms becomes 50 ms, and a following 0 makes it 100 ms.
        sleepTimeMs *= 2 + aom.Next(owner, executionOptions, 50);
        if (sleepTimeMs > 2500)
        {
          sleepTimeMs = 2500;
        }
      }
      // Totals and the maximum are updated together under aol so they stay consistent across
      // concurrent callers.
      lock (aol)
      {
        AcquireTotalTimesSleptCnt += sleptTimesTotal;
        AcquireTotalTimesCnt++;
        AcquireTotalTimeSleptMs += sleptTimeMsTotal;
        if (sleptTimeMsTotal > AcquireMaxTimeSleptMs)
        {
          AcquireMaxTimeSleptMs = sleptTimeMsTotal;
        }
      }
      return result;
    }
    /// <summary>
    /// Keeps track of the actual connection / logins created.
    /// </summary>
    public long FreshNativeDbConnectionsCreated
    {
      get => aon;
      private set => aon = value;
    }
    /// <summary>
    /// Keeps track of the replacement attempt connection / logins created.
    /// </summary>
    public long ReplacementNativeDbConnectionsCreated
    {
      get => aoo;
      private set => aoo = value;
    }
    /// <summary>
    /// Acquires a database connection from the pool.
    /// </summary>
    /// <remarks>ADO.NET does connection pooling automatically, but for map reduce we need to
    /// take control of the database connections to avoid to hit the limit of the
    /// maximum number of database connections available (typically 10 in case of Oracle Express).</remarks>
    /// <param name="owner"></param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step or null if not within SQL scope.</param>
    /// <param name="currentContext"></param>
    /// <returns>Open connection.</returns>
    protected Connection AcquirePooledConnection(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionContext currentContext)
    {
      // A context is required because every connection handed out gets it assigned as
      // CurrentContext.
      if (currentContext == null)
        throw new DraritixSystemException(owner, executionOptions, "itgenase041", "Missing current context.");

      Connection connection;

      // Fast path: a released connection from anr is reused without any limit check.
      if (!anr.TryTake(out connection))
      {
        // No available connection.
        int? maximumNumberOfConnections = GetMaximumNumberOfConnections(owner, executionOptions);

        // With a maximum of exactly one, the first connection in anq is taken directly, without
        // going through anr; if none is defined yet, it stays null and one is created below.
        if (maximumNumberOfConnections is 1)
        {
          connection = anq.Values.FirstOrDefault();
        }

        // If still nothing, execute normal procedure.
        if (connection == null)
        {
          // Repeats until a connection is obtained, either by waiting when the limit is already
          // reached or by creating one when a slot is free; losing the race for the last slot sets
          // connection to null and goes round again.
          do
          {
            // Is maximum number of connections reached? Then wait till one is available.
            if (NumberConnectionsDefined >= maximumNumberOfConnections)
            {
              // Blocks until a connection is released into anr, or throws once the sleep budget is
              // used up.
              connection = AcquireConnection(owner, executionOptions, sqlExecutionStep, currentContext);
            }

            // If not, create a new one.
            if (connection == null)
            {
              if (IsPoolingConnections(owner, executionOptions))
                owner.WriteLine(executionOptions, $"There is no free connection in pool, but the maximum number of {maximumNumberOfConnections:N0} pooled connections is not yet reached. Create a new database connection and add it to the database connection pool of currently {NumberConnectionsDefined:N0} connections.", rawKey:"itgenase145");
              else
                owner.WriteLine(executionOptions, "There is no database connection. Open a database connection without connection pooling.", rawKey:"itgenase146");

              // -1 means no id was reserved yet, so the catch block removes an entry from anq only
              // once an id exists.
              int connectionId = -1;
              try
              {
                DateTime executionStartUtc = DateTime.UtcNow;

                // The atomic increment gives every new Connection a distinct id across threads; an
                // id whose connection is discarded below is not handed out again.
                connectionId = Interlocked.Increment(ref any);
                connection   = new Connection(connectionId, null);

                // Did number of connections just exceed maximum? Then don't return this one.
                if (NumberConnectionsDefined < maximumNumberOfConnections)
                {
                  lock (aok)
                  {
                    // Double check in the lock, because other threads may wait here and do an acquire too.
                    if (NumberConnectionsDefined < maximumNumberOfConnections)
                    {
                      // Add new connection to pool.
                      anq.AddSafe(owner, executionOptions, connectionId, connection);
                    }
                    else
                      connection = null;
                  }
                }
                else
                  connection = null;

                // Only a connection registered in anq gets a context, a native database connection
                // and a login; it is entered into anq before these steps, so a failure in them is
                // undone by the catch below.
                if (connection != null)
                {
                  connection.CurrentContext = currentContext;
                  CreateNativeDatabaseConnectionAndAttach(owner, executionOptions, sqlExecutionStep, connection);
                  PooledConnectionLogin(owner, executionOptions, sqlExecutionStep, connection, new Credentials(owner, executionOptions, GetUserLogOnCode(owner, executionOptions), Password, null, null, DataContainer?.ProviderName, DataContainerId, Database?.SourceFileLastModifiedUtc));

                  // Counted only after login returned, so failed creations are not included.
                  FreshNativeDbConnectionsCreated++;
                  connection.FreshNativeDbConnectionsCreated++;
                  owner.WriteLine(executionOptions, $"Added new database connection #{connection.Id:N0} to the pool. Currently {NumberConnectionsDefined:N0} database connections in pool. Acquisition took {(DateTime.UtcNow - executionStartUtc).TotalMilliseconds:N0} ms.", rawKey:"itgenase147", reportingSamplePeriodMs: FreshNativeDbConnectionsCreated);

                  // The compare and both assignments happen under aol together, so the previous
                  // high is exactly the value just replaced.
                  lock (aol)
                  {
                    // Check here to allow only one thread to change the all time high.
                    if (NumberConnectionsDefined > NumberConnectionsDefinedAllTimeHigh)
                    {
                      NumberConnectionsDefinedAllTimeHighPrevious = NumberConnectionsDefinedAllTimeHigh;
                      NumberConnectionsDefinedAllTimeHigh         = NumberConnectionsDefined;
                      owner.WriteLine(executionOptions, $"New all-time high for number of defined connections, was {NumberConnectionsDefinedAllTimeHighPrevious:N0}, now {NumberConnectionsDefinedAllTimeHigh:N0}.", rawKey:"itgenase148");
                    }
                  }
                }
              }
              catch (Exception)
              {
                // Remove the defined connection which cannot fully be used.
                if (connectionId != -1)
                  anq.TryRemove(connectionId, out _);

                throw;
              }
            }
          } while (connection == null);
        }
      }
      else
      {
        // Set context because we have acquired another connection.
        connection.CurrentContext = currentContext;

        // Is the connection closed?
        if (GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection) == null)
        {
          // Replace the closed connection.
          if (CreateNativeDatabaseConnectionAndAttach(owner, executionOptions, sqlExecutionStep, connection).State != ConnectionState.Open)
          {
            PooledConnectionLogin(owner, executionOptions, sqlExecutionStep, connection, new Credentials(owner, executionOptions, GetUserLogOnCode(owner, executionOptions), Password, null, null, DataContainer?.ProviderName, DataContainerId, Database?.SourceFileLastModifiedUtc));
          }

          ReplacementNativeDbConnectionsCreated++;
          connection.ReplacementNativeDbConnectionsCreated++;
          owner.WriteLine(executionOptions, $"Created new native database connection for existing connection #{connection.Id:N0} in the pool.", rawKey:"itgenase470", reportingSamplePeriodMs: ReplacementNativeDbConnectionsCreated);
        }
      }

      // Every successful path, fast or slow, reaches this point once, so the in-use count goes up
      // exactly once per handed-out connection; the returned value is what gets logged.
      int numberOfConnectionsInUse = Interlocked.Increment(ref anx);
      if (anx > NumberConnectionsInUseAllTimeHigh)
        NumberConnectionsInUseAllTimeHigh = anx;

      if (LogAcquireConnection)
        owner.WriteLine(executionOptions, $"Acquired database connection #{connection.Id:N0} ({connection.Uid}) bringing the total in use to {numberOfConnectionsInUse:N0}.", rawKey:"itgenase149", reportingOwner: Name, reportingRemark: DataContainerAlias, parameter: numberOfConnectionsInUse);

      // Starts the usage measurement that RegisterUsageEnd in ReleasePooledConnection closes.
      connection.RegisterUsageStart(owner, executionOptions);

      return connection;
    }
    /// <summary>
    /// Release a database connection to the pool.
    /// </summary>
    protected void ReleasePooledConnection(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection)
    {
      // A null argument is rejected before any counter changes, so the in-use count is left
      // untouched.
      if (pooledConnection == null)
        throw new DraritixSystemException(owner, executionOptions, "itgenase053", "Pooled database connection missing.");

      // Reset context.
      pooledConnection.CurrentContext = null;

      // The count drops and usage ends before the connection goes back into anr, so a waiter in
      // AcquireConnection can take it right after Add.
      int numberOfConnectionsInUse = Interlocked.Decrement(ref anx);
      pooledConnection.RegisterUsageEnd(owner, executionOptions);
      anr.Add(pooledConnection);

      if (LogAcquireConnection)
        owner.WriteLine(executionOptions, $"Released database connection #{pooledConnection.Id:N0}, created at {pooledConnection.CreatedUtc} (UTC), used {pooledConnection.NumberOfUsages:N0} times for a total of {pooledConnection.UsageDurationMs:N0} ms ({pooledConnection.UsagePercentage} %). Currently {numberOfConnectionsInUse:N0} in use. Preferred number available is {GetPreferredNumberOfConnections(owner, executionOptions):N0}, defined {NumberConnectionsDefined:N0}, maximum is {GetMaximumNumberOfConnections(owner, executionOptions):N0}.", rawKey:"itgenase150", reportingOwner: Name, reportingRemark: DataContainerAlias, parameter: numberOfConnectionsInUse);

      // Runs after every release, once the connection is already back in anr.
      CheckOnShrinkOfConnectionPool(owner, executionOptions, sqlExecutionStep);
    }
  }
}
