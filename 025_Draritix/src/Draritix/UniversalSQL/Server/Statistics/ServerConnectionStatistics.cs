using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib;

namespace Draritix.UniversalSQL.Server.Statistics;

/// <summary>
/// What the server knows of one TDS connection: the client, the session settings, its phase and
/// the last statements and errors, kept for the admin pages.
/// </summary>
public class ServerConnectionStatistics
{
  /// <summary>
  /// How many statements each connection keeps; ApplyBounds sets it from the configuration.
  /// </summary>
  public static int sql_statements_s = 100;

  /// <summary>
  /// How many errors each connection keeps; ApplyBounds sets it from the configuration.
  /// </summary>
  public static int errors_s = 100;

  private readonly object statementsLock = new();
  private readonly Queue<SqlStatement> statements = new();
  private readonly Queue<Error> errors = new();

  private long totalSqlStatementCount;
  private long remoteProcedureCallCount;
  private long sqlFallbackDefaultCount;

  public ServerConnectionStatistics(GlobalState owner, ExecutionOptions executionOptions, Guid connectionId, string serverHostName, string phase)
  {
    ConnectionId = connectionId;
    ServerHostName = serverHostName;
    Phase = phase;
    StartUtc = DateTime.UtcNow;
    LastActivityUtc = StartUtc;
    Active = true;
  }

  public Guid ConnectionId { get; }

  public string ServerHostName { get; }

  public string? RequestId { get; set; }

  public DateTime StartUtc { get; }

  public DateTime? EndUtc { get; set; }

  public DateTime LastActivityUtc { get; set; }

  public bool Active { get; set; }

  public bool? Success { get; set; }

  public string? UnhandledErrorCode { get; set; }

  public string? UnhandledErrorMessage { get; set; }

  public IPAddress? RemoteIPv6Address { get; set; }

  public IPAddress? RemoteIPv6AddressCustomerService { get; set; }

  public UInt16? RemoteIpPort { get; set; }

  public IPAddress? LocalIPv6Address { get; set; }

  public UInt16? LocalIpPort { get; set; }

  public string? UserName { get; set; }

  public string? PoolIdentityId { get; set; }

  public string? AppName { get; set; }

  public string? LibraryName { get; set; }

  public string? ClientTool { get; set; }

  public string? ClientHostname { get; set; }

  public string? DatabaseServerName { get; set; }

  public string? DatabaseName { get; set; }

  /// <summary>
  /// Key of the data context the connection uses.
  /// </summary>
  public string? DataContextKey { get; set; }

  public TdsVersion? TdsVersion { get; set; }

  public bool UsedTds8 { get; set; }

  public bool TlsConfigured { get; set; }

  public string? TlsProtocol { get; set; }

  public string? Encryption { get; set; }

  public int PacketSize { get; set; }

  /// <summary>
  /// Phase of the connection, such as INIT, PRELOGIN, LOGIN or READY.
  /// </summary>
  public string Phase { get; set; }

  public string? Mode { get; set; }

  public string? CurrentOperation { get; set; }

  /// <summary>
  /// Whether a request of the client is being worked on.
  /// </summary>
  public bool IsBusy { get; set; }

  public long AttentionCount { get; set; }

  public long TotalSqlStatementCount => Interlocked.Read(ref totalSqlStatementCount);

  public long TotalSqlStatementRowCount { get; set; }

  public long RemoteProcedureCallCount => Interlocked.Read(ref remoteProcedureCallCount);

  public long SqlFallbackDefaultCount => Interlocked.Read(ref sqlFallbackDefaultCount);

  public long DroppedSqlStatementCount { get; private set; }

  public long DroppedErrorCount { get; private set; }

  /// <summary>
  /// The TDS version the client logged on with; TDS 7.4 until the log-on tells.
  /// </summary>
  public TdsVersion GetTdsVersion(GlobalState owner, ExecutionOptions executionOptions)
  {
    return TdsVersion ?? Microsoft.Data.Tools.TdsLib.TdsVersion.V7_4;
  }

  /// <summary>
  /// Records a statement the client sent; only the last sql_statements_s are kept.
  /// </summary>
  public SqlStatement RegisterStatement(GlobalState owner, ExecutionOptions executionOptions, string statement)
  {
    var result = new SqlStatement(DateTime.UtcNow, statement);

    lock (statementsLock)
    {
      statements.Enqueue(result);

      while (statements.Count > Math.Max(1, sql_statements_s))
      {
        statements.Dequeue();
        DroppedSqlStatementCount++;
      }
    }

    Interlocked.Increment(ref totalSqlStatementCount);
    LastActivityUtc = result.DateOccurredUtc;

    return result;
  }

  /// <summary>
  /// Records a SQL batch of the client.
  /// </summary>
  public void AddSql(GlobalState owner, ExecutionOptions executionOptions, string statement)
  {
    RegisterStatement(owner, executionOptions, statement);
  }

  /// <summary>
  /// Records an API operation run for the client.
  /// </summary>
  public void AddApiOperation(GlobalState owner, ExecutionOptions executionOptions, string statement)
  {
    RegisterStatement(owner, executionOptions, statement);
  }

  /// <summary>
  /// Counts a remote procedure call and records its statement.
  /// </summary>
  public void IncrementRemoteProcedureCalls(GlobalState owner, ExecutionOptions executionOptions, string statement)
  {
    Interlocked.Increment(ref remoteProcedureCallCount);
    RegisterStatement(owner, executionOptions, statement);
  }

  /// <summary>
  /// Counts a statement that no pre-processor rule took, so it ran as sent.
  /// </summary>
  public void RecordSqlFallbackDefault()
  {
    Interlocked.Increment(ref sqlFallbackDefaultCount);
  }

  /// <summary>
  /// Records an error sent to the client; only the last errors_s are kept.
  /// </summary>
  public void RegisterError(int number, string message)
  {
    lock (statementsLock)
    {
      errors.Enqueue(new Error(DateTime.UtcNow, number, message));

      while (errors.Count > Math.Max(1, errors_s))
      {
        errors.Dequeue();
        DroppedErrorCount++;
      }
    }
  }

  public SqlStatement[] SnapshotSqlStatements()
  {
    lock (statementsLock)
    {
      return statements.ToArray();
    }
  }

  public Error[] SnapshotErrors()
  {
    lock (statementsLock)
    {
      return errors.ToArray();
    }
  }
}

/// <summary>
/// A statement of a connection, with when it ran and what it gave.
/// </summary>
public class SqlStatement
{
  public SqlStatement(DateTime dateOccurredUtc, string statement)
  {
    DateOccurredUtc = dateOccurredUtc;
    Statement = statement;
  }

  public DateTime DateOccurredUtc { get; }

  public string Statement { get; }

  public DateTime? EndUtc { get; set; }

  public long RowCount { get; set; }

  public bool Failed { get; set; }

  public TimeSpan? Duration => EndUtc - DateOccurredUtc;

  /// <summary>
  /// Counts a row the statement gave to the client.
  /// </summary>
  public void AddItem(GlobalState owner, ExecutionOptions executionOptions)
  {
    RowCount++;
  }
}

/// <summary>
/// An error sent to the client of a connection.
/// </summary>
public class Error
{
  public Error(DateTime dateOccurredUtc, int number, string message)
  {
    DateOccurredUtc = dateOccurredUtc;
    Number = number;
    Message = message;
  }

  public DateTime DateOccurredUtc { get; }

  public int Number { get; }

  public string Message { get; }
}
