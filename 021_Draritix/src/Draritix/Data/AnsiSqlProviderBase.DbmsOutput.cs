/*
 * Sets up a freshly opened data container session, collects database errors reported against a
 * connection or command until they can be raised, and throttles draining of dbms_output.
 * OnAfterOpenInternal borrows a pooled connection to read client, partition and session details,
 * then writes them to the trace. RegisterReportedError stores messages keyed by sender, and
 * TakeReportedErrors or ThrowOnReportedError later remove the messages for a command and its
 * connection. ScheduleDbmsOutputDrain drains at once unless the managed connection was drained
 * within DbmsOutputDrainIntervalMs; otherwise it marks the connection pending and arms a one-shot
 * timer whose callback calls FlushDbmsOutput and re-arms itself while output stays pending.
 */
using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;
using System.Reflection;

using Draritix.Basics;
using Draritix.Data;

using System.Runtime.CompilerServices;

// ReSharper disable once CheckNamespace
namespace Draritix.Data;

public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider
{
  /// <summary>
  /// After the base open logic, borrows a pooled connection to load client and partition details
  /// into this provider, then writes the session facts to the trace. The connection is released in
  /// the finally block even when a step throws.
  /// </summary>
  protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
  {
    base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

    Connection pooledConnection = null;

    try
    {
      // Assigned inside the try so the finally block can tell whether acquisition succeeded; if
      // this call throws, pooledConnection stays null and nothing is released.
      pooledConnection = AcquirePooledConnection(
        owner
      , executionOptions
      , sqlExecutionStep
      , new ConnectionContext(GetUserLogOnCode(
          owner
        , executionOptions
        )
      , DataContainerAlias
      , nameof(OnAfterOpenInternal)
      , 2259
      ));

      var userInformation = GetClientInfo(owner, executionOptions, sqlExecutionStep, pooledConnection);

      SetUserInformation(owner, executionOptions, userInformation);

      var partitionInfo = GetPartitionsFromConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);

      // Startup cannot go on without a partition list, so a null result stops the open with a
      // system exception naming the data container alias.
      if (partitionInfo == null)
      {
        throw new DraritixSystemException(
          owner
        , executionOptions
        , "itgenase356"
        , "Can't determine partitions on startup."
        , parameter2: DataContainerAlias
        );
      }

      // Stores the partition info before the current partition is merged into it, so the additions
      // below change the stored object itself.
      SetPartitionInfo(owner, executionOptions, partitionInfo);

      var partitionCode = GetCurrentPartition(owner, executionOptions, sqlExecutionStep, pooledConnection);
      
      // Assigned even when the code is null or empty; the merging below only runs for a non-empty
      // code.
      CurrentPartition = partitionCode;

      if (!String.IsNullOrEmpty(partitionCode))
      {
        if (partitionInfo == null)
        {
          throw new DraritixSystemException(
            owner
          , executionOptions
          , "itgenase351"
          , "Missing partition information."
          );
        }

        // The current partition might not be in the partition list at introspection time; we fix this here.

        if (!partitionInfo.ContainsPartitionCode(owner, executionOptions, partitionCode))
        {
          // Registers a Partition built from the current code alone, so later
          // ContainsPartitionCode checks for this code succeed.
          partitionInfo.Partitions.Add(
            owner
          , executionOptions
          , new Partition(
              owner
            , executionOptions
            , partitionCode
            , null
            , partitionCode
            , null
            , false
            , true
            , true
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , true
            , false
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            )
          );
        }

        // Add the current partition to the default partitions.
        
        if (partitionInfo.DefaultPartitions == null)
        {
          // With no defaults yet, the current partition becomes the only default; otherwise it is
          // appended once. For example, defaults ["A"] with current "B" become ["A", "B"], while
          // current "A" leaves them unchanged.
          partitionInfo.DefaultPartitions = [partitionCode];
        }
        else if (!partitionInfo.DefaultPartitions.Contains(partitionCode))
        {
          partitionInfo.DefaultPartitions = partitionInfo.DefaultPartitions.Append(partitionCode).ToArray();
        }
      }

      // The lines below only write to the trace; each optional value is skipped when empty or
      // null.
      DraritixTrace.WriteLine(
        owner
      , executionOptions
      , $"Database version: {GetDatabaseVersion(owner, executionOptions)}"
      , "itgenase158"
      );
      
      DraritixTrace.WriteLine(owner
        , executionOptions
        , $"Database version number: {GetDatabaseVersionNumber(owner, executionOptions)}"
        , "itgenase159"
      );
      
      if (!string.IsNullOrEmpty(DatabaseServiceTier))
      {
        DraritixTrace.WriteLine(owner
          , executionOptions
          , $"Database service tier: {DatabaseServiceTier}"
          , "itgenase160"
        );
      }

      if (!string.IsNullOrEmpty(DatabasePricingTier))
      {
        DraritixTrace.WriteLine(owner
          , executionOptions
          , $"Database pricing tier: {DatabasePricingTier}"
          , "itgenase161"
        );
      }

      if (!string.IsNullOrEmpty(DatabasePoolDescription))
      {
        DraritixTrace.WriteLine(owner
          , executionOptions
          , $"Database pool description: {DatabasePoolDescription}"
          , "itgenase162"
        );
      }

      DraritixTrace.WriteLine(owner
        , executionOptions
        , $"Data container ID: {DataContainerId}"
        , "itgenase163"
      );

      // Logs the defaults after the current partition has been merged in.
      string partitionsAsString = DataUtility.StringJoinSafe(owner, executionOptions, ", ", partitionInfo.DefaultPartitions);

      DraritixTrace.WriteLine(owner
        , executionOptions
        , $"Default partitions: {partitionsAsString}"
        , "itgenase164"
      );

      // Sorts a copied array, so the order of the stored partition codes is not changed by this
      // logging step.
      string[] partitionCodesAsArray = partitionInfo.PartitionCodes.ToArray();

      Array.Sort(partitionCodesAsArray);

      var partitionsAsStringAlphabetically = DataUtility.StringJoinSafe(owner, executionOptions, ", ", partitionCodesAsArray);

      DraritixTrace.WriteLine(owner
        , executionOptions
        , $"{partitionCodesAsArray.Length:N0} partitions: {partitionsAsStringAlphabetically}"
        , "itgenase165"
        , traceTypes: LoggingLevel.Info
        , quantity: partitionCodesAsArray.Length
      );

      if (!string.IsNullOrEmpty(DbHostName))
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Database Server Host Name: {DbHostName}"
        , "itgenase166"
        );
      }

      if (ClientIpV6Address != null)
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Client IP Address: {ClientIpV6Address}"
        , "itgenase167"
        );
      }

      if (!string.IsNullOrEmpty(DbUniqueName))
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Database Unique Name: {DbUniqueName}"
        , "itgenase168"
        );
      }

      if (!string.IsNullOrEmpty(DbSessionId))
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Database Session ID: {DbSessionId}"
        , "itgenase169"
        );
      }

      if (!string.IsNullOrEmpty(ClientHostName))
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Client Host: {ClientHostName}"
        , "itgenase170"
        );
      }

      if (!string.IsNullOrEmpty(DbVolatileSessionId))
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Database Volatile Session ID: {DbVolatileSessionId}"
        , "itgenase171"
        );
      }

      if (!string.IsNullOrEmpty(ClientOsUser))
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Client OS User: {ClientOsUser}"
        , "itgenase172"
        );
      }

      if (!string.IsNullOrEmpty(DbSessionUser))
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Database Session User: {DbSessionUser}"
        , "itgenase173"
        );
      }
    }
    finally
    {
      // Returns the connection only if AcquirePooledConnection completed and assigned it.
      if (pooledConnection != null)
      {
        ReleasePooledConnection(
          owner
        , executionOptions
        , sqlExecutionStep
        , pooledConnection
        );
      }
    }
  }

  /// <see cref="IDataProvider.OnAfterCommand"/>
  /// 
  /// <param name="owner">Owner code of the current call stack, e.g. for cancel checking.</param>
  /// <param name="executionOptions">Execution options</param>
  /// <param name="command">Generic database command.</param>
  public virtual void OnAfterCommand(
          GlobalState              owner
  ,       ExecutionOptions         executionOptions
  ,       IDbCommand               command
  )
  {
    // The collected messages are taken and dropped without throwing. This clears what was
    // registered for the command and its connection, so those messages cannot surface in a later
    // ThrowOnReportedError.
    TakeReportedErrors(command);
  }

  /// <summary>
  /// Register database error during execution for detailed reporting after execution.
  /// </summary>
  /// <param name="sender">Object which is origin of the sender, typically connection or command.</param>
  /// <param name="messageCode">Database error code.</param>
  /// <param name="message">Message.</param>
  /// <param name="appliesToCommandText">Optional filter if an command is applicable to share.</param>
  protected void RegisterReportedError(object sender,
    string                                  messageCode,
    string                                  message,
    Func<string, bool>                      appliesToCommandText = null)
  {
    // The dictionary is locked because errors may be reported from other threads while commands
    // complete. When a sender is seen for the first time, its ObjectState is built from that
    // call's messageCode; later calls for the same sender only append messages and their codes are
    // not used.
    lock (objectStates) {
      if (!objectStates.TryGetValue(sender, out var databaseMessages)) {
        databaseMessages = new ObjectState(messageCode);

        objectStates.Add(sender, databaseMessages);

        // Counts senders that have pending messages, so TakeReportedErrors can skip the lock while
        // the count is zero.
        Interlocked.Increment(ref flushCounter);
      }

      databaseMessages.MessagesForCommandPredicates.Add((message, appliesToCommandText));
    }
  }

  private ObjectState TakeReportedErrors(IDbCommand command) {
    // The counter is read without the lock. A sender registered just after this read is picked up
    // on a later call.
    if (Volatile.Read(in flushCounter) == 0) // No database errors at all, don't check everything every command.
    {
      return null;
    }

    ObjectState databaseMessage   = null;

    lock (objectStates) {

      // Can be connection or command.
      foreach (object sender in new object[] { command, command.Connection }) {
        // Looks up the command first and then its connection. Every match is removed and the
        // counter is decremented, so each message is returned at most once.
        if (sender != null && objectStates.TryGetValue(sender, out var databaseMessages)) {
          objectStates.Remove(sender);
          Interlocked.Decrement(ref flushCounter);

          if (databaseMessage == null) {
            databaseMessage = databaseMessages;
          }
          else {
            // When both the command and its connection have messages, the connection's messages
            // are appended to the command's ObjectState, which is the one returned together with
            // its hint code.
            databaseMessage.MessagesForCommandPredicates.AddRange(databaseMessages.MessagesForCommandPredicates);
          }
        }
      }
    }

    return databaseMessage;
  }

  /// <summary>
  /// Throw an exception if the database connection reported an error in the past.
  /// </summary>
  protected void ThrowOnReportedError(GlobalState owner, ExecutionOptions executionOptions, IDbCommand command)
  {
    var databaseError   = TakeReportedErrors(command);

    if (databaseError == null) {
      return;
    }

    // A message with no predicate applies to every command. Otherwise its predicate decides, given
    // this command's CommandText. Messages that are filtered out are still gone, because
    // TakeReportedErrors has already removed them.
    var messages = databaseError
      .MessagesForCommandPredicates
      .Where(
        _message =>
          _message.Item2 is null || _message.Item2(command.CommandText)
      )
      .Select(
        _message => _message.Item1
      )
      .ToList();

    if (messages.Count > 0)
    {
      // Joins at most ten messages. For example, 13 matching messages give ten lines followed by
      // "And 3 more."
      var        messagesAsOne = String.Join(Environment.NewLine, messages.Take(10));

      if (messages.Count > 10)
      {
        messagesAsOne = messagesAsOne + Environment.NewLine + $"And {messages.Count - 10} more.";
      }

      // Raised only when at least one message applies; the hint code comes from the first
      // ObjectState that was taken.
      throw new ValidationException(
        owner
      , executionOptions
      , databaseError.AsCommandValidationHintCode
      , messagesAsOne
      );
    }
  }

  /// <summary>
  /// Interval in ms at which dbms_output is drained from cached idle connections.
  /// </summary>
  public int DbmsOutputDrainIntervalMs
  {
    get {
      return drainIntervalMilliseconds;
    }
    set {
      drainIntervalMilliseconds = value;
    }
  }

  /// <summary>
  /// Static and lazily built through the ref field, so timer callbacks that have no caller's
  /// options all use one shared set of options.
  /// </summary>
  private static ExecutionOptions DefaultDrainExecutionOptions
  {
    get {
      return ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(
        sharedGlobalState
      , ref defaultExecutionOptions
      , "deferredDbmsOutputDrainExecutionOptions"
      );
    }
  }

  /// <summary>
  /// Drain dbms_output of the provided connection.
  /// </summary>
  protected virtual void DrainDbmsOutput(GlobalState owner, ExecutionOptions executionOptions, DbConnection connection)
  {
    //
    // No database-specific output polling by default.
    //
  }

  /// <summary>
  /// Drain dbms_output immediately, or defer the drain when the connection was already drained
  /// within the configured interval.
  /// </summary>
  protected void ScheduleDbmsOutputDrain(
         GlobalState   owner
  ,      ExecutionOptions executionOptions
  ,      IDbCommand    command
  )
  {
    // Only an open DbConnection can be drained; a null command, a null connection, another
    // connection type or a closed connection returns without doing anything.
    var connection = command?.Connection as DbConnection;
    if (connection == null || connection.State != ConnectionState.Open)
    {
      return;
    }

    Connection acquiredConnection = null;
    // Scans every managed connection for the one wrapping this native connection, comparing by
    // reference; the loop stops at the first match.
    foreach (var pair in connectionsById)
    {
      if (ReferenceEquals(pair.Value.GetNativeDatabaseConnection(owner, executionOptions, null), connection))
      {
        acquiredConnection = pair.Value;
        break;
      }
    }

    var  utcNow            = DateTime.UtcNow;

    // Without a managed connection, drain directly.
    if (acquiredConnection is null)
    {
      // A connection not tracked by this provider has no drain timestamp, so it is drained on
      // every call.
      DrainDbmsOutput(owner, executionOptions, connection);
      return;
    }

    // Drains when the connection has never been drained or the interval has passed. For example,
    // with an interval of 500 ms, a drain 600 ms ago allows draining now, while one 200 ms ago
    // defers it.
    if (!acquiredConnection.DbmsOutputDrainedUtc.HasValue
     || (utcNow - acquiredConnection.DbmsOutputDrainedUtc.Value).TotalMilliseconds >= DbmsOutputDrainIntervalMs)
    {
      acquiredConnection.IsDbmsOutputDrainPending = false;
      acquiredConnection.DbmsOutputDrainedUtc     = utcNow;
      DrainDbmsOutput(owner, executionOptions, connection);
    }
    else
    {
      // Marks the output pending so the timer's FlushDbmsOutput picks it up once the connection is
      // idle.
      acquiredConnection.IsDbmsOutputDrainPending = true;
      ScheduleDrainTimer();
    }
  }

  /// <summary>
  /// Immediately drain pending dbms_output from idle cached connections. Returns true if pending
  /// dbms_output could not be drained because one or more relevant connections are acquired.
  /// </summary>
  public bool FlushDbmsOutput(GlobalState owner, ExecutionOptions executionOptions)
  {
    var remainingPendingOutput = false;

    foreach (var pair in connectionsById)
    {
      var acquiredConnection = pair.Value;

      if (!acquiredConnection.IsDbmsOutputDrainPending)
      {
        continue;
      }

      // A connection held by a thread, or one that cannot be reattached, is left pending and
      // reported through the return value; the timer callback uses that value to re-arm.
      if (acquiredConnection.AcquiredByManagedThreadId.HasValue
       || !TryReattachConnection(
            owner
          , executionOptions
          , acquiredConnection
          , new ConnectionContext(GetUserLogOnCode(owner, executionOptions)
          , DataContainerAlias
          , nameof(FlushDbmsOutput)
          , 2633
          )))
      {
        remainingPendingOutput = true;
        continue;
      }

      try
      {
        DrainConnectionOutput(acquiredConnection);
      }
      finally
      {
        // Gives the reattached connection back to the pool even when draining throws.
        ReleasePooledConnection(owner, executionOptions, null, acquiredConnection);
      }
    }

    return remainingPendingOutput;
  }

  private void DrainConnectionOutput(Connection acquiredConnection)
  {
    // Locks the connection and checks the pending flag again, because another drain may have
    // cleared it since FlushDbmsOutput looked.
    lock (acquiredConnection)
    {
      if (!acquiredConnection.IsDbmsOutputDrainPending)
      {
        return;
      }

      acquiredConnection.IsDbmsOutputDrainPending = false;
      // The flag is cleared and the time recorded before draining, so a failed drain is not
      // retried by the timer for this request.
      acquiredConnection.DbmsOutputDrainedUtc     = DateTime.UtcNow;

      // Uses the shared state and default drain options because this can run from the timer
      // callback, where no caller state is available.
      var nativeConnection = acquiredConnection.GetNativeDatabaseConnection(
          sharedGlobalState
        , DefaultDrainExecutionOptions
        , null
      );

      if (nativeConnection is not null && nativeConnection.State == ConnectionState.Open)
      {
        DrainDbmsOutput(
          sharedGlobalState
        , DefaultDrainExecutionOptions
        , nativeConnection
        );
      }
    }
  }

  private void ScheduleDrainTimer()
  {
    // reconnectAttempts serves here as a 0/1 flag. Only the call that changes it from 0 to 1 arms
    // the timer, so requests that arrive while the timer is armed do not start it again.
    if (Interlocked.CompareExchange(ref reconnectAttempts, 1, 0) != 0)
    {
      return;
    }

    lock (resetLock)
    {
      // The timer is created once and disabled; Change below then starts it.
      keepAliveTimer ??= new Timer(
          OnDrainTimerElapsed
        , null
        , Timeout.Infinite
        , Timeout.Infinite
      );

      // Arms one firing with no period. An interval of zero or below becomes 1 ms, so the timer
      // still fires.
      keepAliveTimer.Change(Math.Max(DbmsOutputDrainIntervalMs, 1), Timeout.Infinite);
    }
  }

  private void OnDrainTimerElapsed(object state)
  {
    // Clears the flag before flushing, so drain requests made during this flush can arm the timer
    // again.
    Interlocked.Exchange(ref reconnectAttempts, 0);

    bool remainingPendingOutput;

    try
    {
      remainingPendingOutput = FlushDbmsOutput(
        sharedGlobalState
      , DefaultDrainExecutionOptions
      );
    }
    catch (Exception exception)
    {
      DraritixTrace.WriteLine(
          sharedGlobalState
        , DefaultDrainExecutionOptions
        , $"Ignore exception while draining dbms_output of idle connections: {exception}"
        , "itgenase622"
        , traceTypes: LoggingLevel.Error
        , dataProvider: Name
        , dataContainerAlias: DataContainerAlias
      );

      // A failed flush counts as output still pending, so the timer is armed again rather than
      // left idle.
      remainingPendingOutput = true;
    }

    if (remainingPendingOutput)
    {
      // Retries after another interval while some connection was busy or could not be reattached.
      ScheduleDrainTimer();
    }
  }
}
