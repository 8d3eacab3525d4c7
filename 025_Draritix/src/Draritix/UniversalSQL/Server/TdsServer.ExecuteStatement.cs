using System.Collections.Generic;
using System.Threading;
using AddressBlocking;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;
using Microsoft.Data.Tools.TdsLib.Tokens;

namespace Draritix.UniversalSQL.Server;

/// <summary>
/// The forms in which ExecuteRpcRequestInternal runs a remote procedure call, each handed to the
/// handler of that procedure.
/// </summary>
public partial class TdsServer
{
  /// <summary>
  /// sp_executesql and sp_prepexec: runs the statement.
  /// </summary>
  private IAsyncEnumerable<Token> ExecuteStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TdsServerContext tdsServerContext, uint messageId, bool withRecompilation, bool noMetaData, bool reuseMetaData, string sqlStatement, TableValuedParameters tableValuedParameters, bool isLastRpc, SpanInformation? apiCallSpanStartInformation, CancellationToken cancellationToken)
    => GetRpcResponseAsync(owner, executionOptions, sqlExecutionStep, cancellationToken, default, messageId, apiCallSpanStartInformation, sqlStatement, tdsServerContext, tableValuedParameters, isLastRpc);

  /// <summary>
  /// sp_prepare: gives the statement a handle.
  /// </summary>
  private IAsyncEnumerable<Token> ExecuteStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TdsServerContext tdsServerContext, uint messageId, bool withRecompilation, bool noMetaData, bool reuseMetaData, string sqlStatement, TableValuedParameters tableValuedParameters, bool isLastRpc, ByteBufferPools pool, SpanInformation? apiCallSpanStartInformation, CancellationToken cancellationToken)
    => YieldProcessRpcRequestSpPrepare(owner, executionOptions, sqlExecutionStep, tdsServerContext, messageId, sqlStatement, tableValuedParameters, isLastRpc, apiCallSpanStartInformation, cancellationToken, default);

  /// <summary>
  /// sp_unprepare: releases a statement handle.
  /// </summary>
  private IAsyncEnumerable<Token> ExecuteStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TdsServerContext tdsServerContext, uint messageId, bool withRecompilation, bool noMetaData, bool reuseMetaData, int handle, TableValuedParameters tableValuedParameters, bool isLastRpc, ByteBufferPools pool, SpanInformation? apiCallSpanStartInformation, CancellationToken cancellationToken)
    => YieldProcessRpcRequestSpUnprepare(owner, executionOptions, sqlExecutionStep, tdsServerContext, messageId, handle, isLastRpc, apiCallSpanStartInformation, cancellationToken, default);

  /// <summary>
  /// sp_cursor: an operation on a row of an open cursor.
  /// </summary>
  private IAsyncEnumerable<Token> ExecuteStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TdsServerContext tdsServerContext, uint messageId, int cursorId, bool withRecompilation, bool noMetaData, bool reuseMetaData, CloudPermissions cursorOptionType, int? rowNumber, string table, TableValuedParameters tableValuedParameters, bool isLastRpc, ByteBufferPools pool, SpanInformation? apiCallSpanStartInformation, CancellationToken cancellationToken)
    => StoredProcedureCursorHandler(cursorId, owner, executionOptions, sqlExecutionStep, cancellationToken, default, messageId, apiCallSpanStartInformation, tdsServerContext, cursorOptionType, rowNumber, table, tableValuedParameters, noMetaData, isLastRpc);

  /// <summary>
  /// sp_cursorclose: closes an open cursor.
  /// </summary>
  private IAsyncEnumerable<Token> ExecuteStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TdsServerContext tdsServerContext, uint messageId, int cursorId, TableValuedParameters tableValuedParameters, bool isLastRpc, ByteBufferPools pool, SpanInformation? apiCallSpanStartInformation, CancellationToken cancellationToken)
    => ExecuteSprocCursorClose(owner, executionOptions, sqlExecutionStep, tdsServerContext, messageId, cursorId, isLastRpc, apiCallSpanStartInformation, cancellationToken, default);

  /// <summary>
  /// sp_cursorfetch: rows of an open cursor.
  /// </summary>
  private IAsyncEnumerable<Token> ExecuteStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TdsServerContext tdsServerContext, uint messageId, bool withRecompilation, bool noMetaData, bool reuseMetaData, int cursorId, CloudRecordKind fetchType, int? rowNumber, int nrows, TableValuedParameters tableValuedParameters, bool isLastRpc, ByteBufferPools pool, SpanInformation? apiCallSpanStartInformation, CancellationToken cancellationToken)
    => CursorFetch(cursorId, fetchType, rowNumber, nrows, isLastRpc, noMetaData, owner, executionOptions, sqlExecutionStep, tdsServerContext, messageId.ToString(), apiCallSpanStartInformation, cancellationToken);

  /// <summary>
  /// sp_cursoropen and sp_cursorprepexec: opens a cursor over the statement; only
  /// sp_cursorprepexec returns a prepared handle first. When the client reuses metadata, fetches
  /// send none.
  /// </summary>
  private IAsyncEnumerable<Token> ExecuteStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TdsServerContext tdsServerContext, uint messageId, bool withRecompilation, bool noMetaData, bool reuseMetaData, string sqlStatement, TableValuedParameters tableValuedParameters, bool isPrepare, CloudAccessFlags? scrollOptions, CloudArea? concurrencyControlOptions, int? fetchRowCount, bool isRowCountRef, bool isPrepExec, bool isLastRpc, ByteBufferPools pool, SpanInformation? apiCallSpanStartInformation, CancellationToken cancellationToken)
    => ExecuteSpCursorPrepExec(owner, executionOptions, sqlExecutionStep, tdsServerContext, messageId.ToString(), sqlStatement, isPrepExec, noMetaData, scrollOptions, isRowCountRef, concurrencyControlOptions, fetchRowCount, isLastRpc, tableValuedParameters, !reuseMetaData, apiCallSpanStartInformation, cancellationToken);

  /// <summary>
  /// sp_cursoroption: sets an option of an open cursor.
  /// </summary>
  private IAsyncEnumerable<Token> ExecuteStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TdsServerContext tdsServerContext, uint messageId, int cursorId, int code, object value, TableValuedParameters tableValuedParameters, bool isLastRpc, ByteBufferPools pool, SpanInformation? apiCallSpanStartInformation, CancellationToken cancellationToken)
    => spCursorOptionTokensAsyncEnumerable(owner, executionOptions, sqlExecutionStep, messageId, cursorId, code, isLastRpc, apiCallSpanStartInformation, cancellationToken, default);

  /// <summary>
  /// sp_cursorunprepare: releases a cursor's prepared handle.
  /// </summary>
  private IAsyncEnumerable<Token> ExecuteRpc(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TdsServerContext tdsServerContext, uint messageId, bool withRecompilation, bool noMetaData, bool reuseMetaData, int handle, TableValuedParameters tableValuedParameters, bool isLastRpc, ByteBufferPools pool, SpanInformation? apiCallSpanStartInformation, CancellationToken cancellationToken)
    => HandleCursorUnprepare(owner, executionOptions, sqlExecutionStep, tdsServerContext, messageId, handle, isLastRpc, apiCallSpanStartInformation, cancellationToken);

  /// <summary>
  /// A stored procedure called by name.
  /// </summary>
  private IAsyncEnumerable<Token> ExecuteRpc(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TdsServerContext tdsServerContext, uint messageId, bool withRecompilation, bool noMetaData, bool reuseMetaData, string procedureName, TableValuedParameters tableValuedParameters, bool isLastRpc, SpanInformation? apiCallSpanStartInformation, CancellationToken cancellationToken)
    => ExecuteSpRpc(owner, executionOptions, sqlExecutionStep, tdsServerContext, messageId, procedureName, tableValuedParameters, isLastRpc, apiCallSpanStartInformation, cancellationToken, default);
}
