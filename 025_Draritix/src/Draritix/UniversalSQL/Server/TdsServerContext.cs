using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.DataModel;
using Draritix.UniversalSQL.Server.Integration;
using AddressBlocking;
using Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace Draritix.UniversalSQL.Server;

/// <summary>
/// State of one TDS session: who is logged on, the current database, the databases the session
/// sees and the transaction running on the engine.
/// </summary>
public class TdsServerContext
{
  private static int lastProcessId = 50;

  private readonly object transactionLock = new();

  private Dictionary<string, TdsServerDatabase>? databases;

  private ulong transactionDescriptor;

  private ulong lastTransactionDescriptor;

  private readonly object handleLock = new();

  private readonly HashSet<int> preparedHandles = new();

  private readonly Dictionary<int, ResultCursor> cursors = new();

  private int lastHandle;

  private int lastCursorId;

  public TdsServerContext(string serverName, string? userName, string? appName, string? currentDatabase)
  {
    ServerName = serverName;
    UserName = userName;
    AppName = appName;
    CurrentDatabase = currentDatabase ?? "master";
    // Session ids up to 50 are those of the system sessions, as the clients expect.
    ProcessId = (short)Math.Max(51, Interlocked.Increment(ref lastProcessId) % short.MaxValue);
  }

  /// <summary>
  /// Host name the client connected to.
  /// </summary>
  public string ServerName { get; }

  public string? UserName { get; set; }

  public string? AppName { get; set; }

  /// <summary>
  /// Session id shown to the client.
  /// </summary>
  public short ProcessId { get; }

  /// <summary>
  /// Name of the current database; USE changes it.
  /// </summary>
  public string CurrentDatabase { get; set; }

  /// <summary>
  /// The databases of the session by name: master and those of the helper, read once per
  /// session.
  /// </summary>
  public async Task<Dictionary<string, TdsServerDatabase>> GetDatabases(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, ITdsServerHelper serverHelper)
  {
    if (databases == null)
    {
      var result = new Dictionary<string, TdsServerDatabase>(StringComparer.OrdinalIgnoreCase);

      var master = new TdsServerMasterDatabase(owner, executionOptions, serverHelper.ServerHostName);
      result[master.Name] = master;

      await foreach (TdsServerDatabase database in serverHelper.GetDatabases(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false))
      {
        result.TryAdd(database.Name, database);
      }

      databases = result;
    }

    return databases;
  }

  public Task<Dictionary<string, TdsServerDatabase>> GetDatabases(GlobalState owner, ExecutionOptions executionOptions, ITdsServerHelper serverHelper)
  {
    return GetDatabases(owner, executionOptions, null, serverHelper);
  }

  /// <summary>
  /// The current database, or null when the session does not see it.
  /// </summary>
  public async Task<TdsServerDatabase?> GetCurrentDatabase(GlobalState owner, ExecutionOptions executionOptions, ITdsServerHelper serverHelper)
  {
    var all = await GetDatabases(owner, executionOptions, serverHelper).ConfigureAwait(false);

    return all.TryGetValue(CurrentDatabase, out var database) ? database : null;
  }

  /// <summary>
  /// Begins a transaction on the engine and gives it a new descriptor.
  /// </summary>
  public async Task BeginTransactionOnEngine(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ITdsServerHelper serverHelper)
  {
    var dataContext = await serverHelper.GetDataContext(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false);

    dataContext.GetConnectionManager(owner, executionOptions).BeginTransaction(owner, executionOptions);

    lock (transactionLock)
    {
      transactionDescriptor = ++lastTransactionDescriptor;
    }
  }

  /// <summary>
  /// Commits or rolls back the transaction on the engine.
  /// </summary>
  public async Task EndTransactionOnEngine(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ITdsServerHelper serverHelper, TransactionCompletion transactionCompletion = TransactionCompletion.Commit)
  {
    var dataContext = await serverHelper.GetDataContext(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false);

    dataContext.GetConnectionManager(owner, executionOptions).EndTransaction(owner, executionOptions, transactionCompletion);
  }

  /// <summary>
  /// The descriptor of the transaction begun, sent to the client in the environment change.
  /// </summary>
  public ulong TakeTransactionDescriptor()
  {
    lock (transactionLock)
    {
      return transactionDescriptor;
    }
  }

  /// <summary>
  /// The descriptor of the transaction ended; the session has no transaction afterwards.
  /// </summary>
  public ulong ReleaseTransactionDescriptor()
  {
    lock (transactionLock)
    {
      var result = transactionDescriptor;

      transactionDescriptor = 0;

      return result;
    }
  }

  /// <summary>
  /// Gives a new handle to a statement prepared by the client.
  /// </summary>
  public int StartPreparedStatementInformation(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string sqlStatement, TableValuedParameters tableValuedParameters)
  {
    lock (handleLock)
    {
      preparedHandles.Add(++lastHandle);

      return lastHandle;
    }
  }

  /// <summary>
  /// Releases a prepared statement handle; false when the session does not hold it.
  /// </summary>
  public bool EndPreparedStatementInformation(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int handle)
  {
    lock (handleLock)
    {
      return preparedHandles.Remove(handle);
    }
  }

  /// <summary>
  /// Opens a server cursor over the result set, with a prepared handle and a cursor id of its own.
  /// </summary>
  internal ResultCursor MakeDataRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, YieldedResultSet resultSet, string sqlStatement, TableValuedParameters tableValuedParameters, int fetchSize, ColMetadataToken colMetadata, bool allColumnsMatch, Dictionary<int, int> columnMap, bool includeMetadata)
  {
    var handle = StartPreparedStatementInformation(owner, executionOptions, sqlExecutionStep, sqlStatement, tableValuedParameters);

    lock (handleLock)
    {
      var cursor = new ResultCursor(owner, executionOptions, sqlExecutionStep, handle, ++lastCursorId, resultSet, sqlStatement, tableValuedParameters, fetchSize, colMetadata, allColumnsMatch, columnMap, includeMetadata);

      cursors[cursor.CursorId] = cursor;

      return cursor;
    }
  }

  /// <summary>
  /// The open cursor with the id; false when the session has none.
  /// </summary>
  internal bool FindCursorData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int cursorId, out ResultCursor cursor)
  {
    lock (handleLock)
    {
      return cursors.TryGetValue(cursorId, out cursor);
    }
  }

  /// <summary>
  /// Closes the cursor with the id; false when the session has none.
  /// </summary>
  public bool CloseCursor(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int cursorId)
  {
    ResultCursor cursor;

    lock (handleLock)
    {
      if (!cursors.Remove(cursorId, out cursor))
      {
        return false;
      }
    }

    cursor.Close(owner, executionOptions, sqlExecutionStep);

    return true;
  }
}
