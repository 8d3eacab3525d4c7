/*
 * Collects the outcome of one read statement (its first exception, item count, estimated size and
 * a completion flag) and reports it as a session IO record. The expected order is to construct it
 * at the start, feed it through RecordResult or RecordException while running, call MarkCompleted
 * once the result is handed over, and then call RegisterIO. The fields are not locked, so these
 * calls are expected to happen one after another.
 */
using System;
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;

using Microsoft.Extensions.DependencyInjection;

namespace AddressBlocking;

internal sealed class SessionIoTracker
{
  private readonly DateTime startedAtUtc;
  private readonly IProviderManager providerManager;
  private readonly string sqlText;
  private readonly string callerIdentity;
  private readonly string connectionName;
  private readonly ParameterList parameters;
  private readonly bool? ioIndicator;
  private long itemCount;
  private long estimatedSizeBytes;
  private Exception? exception;
  private bool completed;

  public SessionIoTracker(DateTime startedAtUtc, IProviderManager providerManager, string sqlText, string callerIdentity, string connectionName, ParameterList parameters, bool? ioIndicator)
  {
    this.startedAtUtc = startedAtUtc;
    this.providerManager = providerManager;
    this.sqlText = sqlText;
    this.callerIdentity = callerIdentity;
    this.connectionName = connectionName;
    this.parameters = parameters;
    this.ioIndicator = ioIndicator;
  }

  public void RecordException(Exception exception)
  {
    // Only the first exception is kept, so later failures do not replace the original cause in the
    // report.
    this.exception ??= exception;
  }

  public ValueTask RecordResult(FinallyResult result)
  {
    // The counts are overwritten rather than added, so when there are several results the last one
    // wins.
    itemCount = result.ItemCount;
    estimatedSizeBytes = result.EstimatedSizeBytes;

    if (result.Exception != null)
    {
      RecordException(result.Exception);
    }

    return ValueTask.CompletedTask;
  }

  public void MarkCompleted()
  {
    completed = true;
  }

  public void RegisterIO(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep)
  {
    (bool success, string errorMessage, string errorCode) = BuildOutcome(owner, executionOptions, exception, completed);
    // The duration is measured when RegisterIO runs, not at MarkCompleted; a start 1.25 s earlier
    // gives 1250 ms.
    double durationMs = (DateTime.UtcNow - startedAtUtc).TotalMilliseconds;
    // The record is tagged READ over a TCP network protocol and carries the SQL text's length
    // together with the tracked size and item count.
    DataUtility.RegisterSessionIO(owner, executionOptions, sqlExecutionStep, providerManager.SessionGalvoDor, null, providerManager, "READ", startedAtUtc, durationMs, 0, 0, 0, success, sqlText, errorMessage, errorCode, null, sqlText.Length, estimatedSizeBytes, 1, itemCount, null, executionOptions.GetOrAddConcurrentActions(), callerIdentity, null, "UniversalSQLServerData", connectionName, "uss", parameters, null, false, false, false, null, null, ioIndicator, false, SessionIOProtocol.Network(SessionIOProtocolForm.Tcp, null));
  }

  /// <summary>
  /// An exception takes precedence over an incomplete run. Without an exception, an incomplete run
  /// still fails with a fixed message and code. Only a completed run with no exception succeeds,
  /// and it returns a null message and code.
  /// </summary>
  internal static (bool success, string errorMessage, string errorCode) BuildOutcome(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Exception? exception, bool completed)
  {
    if (exception != null)
    {
      return (false, exception.GetAllMessages(owner, executionOptions), exception.GetMessageCode(owner, executionOptions, "itgenssr807"));
    }

    if (!completed)
    {
      return (false, "The statement ended before its result was handed over completely.", "itgenssr808");
    }

    return (true, null, null);
  }
}
