/*
 * Answers a cursor-fetch RPC as an async stream of TDS tokens. It looks up a cursor kept in the
 * server context and, when the cursor is open, emits column metadata or a no-metadata marker. It
 * then reads rows from a start position that depends on the fetch kind and finishes with a
 * row-count done token, a return status and a closing done-proc token. The work is wrapped in an
 * activity span and two nested execution steps, each ended in a finally block, so they are closed
 * even when the consumer stops enumerating early. The caller's token and the enumerator token are
 * linked, so cancelling either one stops the fetch.
 */
using AddressBlocking;
using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.Integration;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Done;
using Microsoft.Data.Tools.TdsLib.Tokens.DoneInProc;
using Microsoft.Data.Tools.TdsLib.Tokens.DoneProc;
using Microsoft.Data.Tools.TdsLib.Tokens.ReturnStatus;
using Microsoft.Data.Tools.TdsLib.Tokens.ReturnValue;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Draritix.UniversalSQL.Server
{
    public partial class TdsServer : IDisposable
    {
        internal async IAsyncEnumerable<Token> CursorFetch(
          int cursorId,
          CloudRecordKind fetchType,
          int? rowNumber,
          int nrows,
          bool isLastRpc,
          bool noMetaData,
          GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep? sqlExecutionStep,
          TdsServerContext tdsServerContext,
          string messageId,
          SpanInformation? apiCallSpanStartInformation,
          CancellationToken ownCancellationToken,
          [EnumeratorCancellation] CancellationToken enumeratorCancellationToken = default)
        {
          // The same statement text is used as a span label, for connection statistics, in traces
          // and as the text of the root execution step.
          string fetchStatement =
            $"sp_cursorfetch {cursorId}";

          // Never reassigned; it only appears as the RPC flag in the completion trace.
          bool isFinalBatch =
            true;

          DataContext dataContext =
            (await ServerHelper.GetDataContext(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false)).DataContext;

          dataContext.GetConnectionManager(owner, executionOptions);

          using CancellationTokenSource scopedCancellationSource =
            CancellationTokenSource.CreateLinkedTokenSource(ownCancellationToken, enumeratorCancellationToken);

          // Token from the linked source, which is disposed when the iterator finishes or is
          // disposed. It is cancelled when either the caller's token or the enumerator token is
          // cancelled.
          CancellationToken cancellationToken =
            scopedCancellationSource.Token;

          // Starting the span may return null, so every later use of it goes through the
          // null-conditional operator.
          SpanInformation? fetchActivitySpan =
            executionOptions.StartActivityLocked(
              owner,
              "Stored Procedure Cursor Fetch",
              "universalsql",
              "db",
              null,
              "itgenusr097");

          // Connection and message ids let this span be matched to the TDS connection and the
          // request that caused it.
          fetchActivitySpan?.SetLabel("tdsconnectionid", ConnectionId.ToString());
          fetchActivitySpan?.SetLabel("tdsmessageid", messageId);

          try
          {
            // The statement is also recorded on the calling API span and on the transaction
            // activity, when they exist, not only on this fetch's own span.
            apiCallSpanStartInformation?.SetLabel("statement", fetchStatement);
            executionOptions.GetActivityTransactionUnlocked(owner)?.SetLabel("statement", fetchStatement);

            ServerHelper.ServerConnectionStatistics.RegisterStatement(
              owner,
              executionOptions,
              fetchStatement);

            fetchActivitySpan?.SetLabel("statement", fetchStatement);

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Execute sp_cursorfetch from RPC request: {fetchStatement}",
              "itgenusr098",
              LoggingLevel.Debug,
              null,
              null,
              null,
              null,
              LoggingTags.UniversalSqlServerTags);

            // The negotiated TDS version is taken from the connection statistics and passed to
            // every row reader below, which need it to encode rows.
            var protocolVersion =
              ServerHelper.ServerConnectionStatistics.GetTdsVersion(
                owner,
                executionOptions);

            DateTime processStartedUtc =
              DateTime.UtcNow;

            // Root execution step for this statement, under the caller's step. It is ended in the
            // finally block below on every path, including lookup failure and early disposal.
            SqlExecutionStep? pendingExecutionStep =
              new SqlExecutionStep(
                owner,
                executionOptions,
                sqlExecutionStep,
                "Root",
                fetchStatement.CleanString(owner, executionOptions, 4000, true, true),
                null,
                null,
                null,
                processStartedUtc,
                null, null, null, null, null);

            try
            {
              DateTime startTime =
                DateTime.UtcNow;

              // Child step timing the actual fetch. It is ended only after a successful fetch on
              // an open cursor, not on the closed-cursor or not-found paths.
              SqlExecutionStep fetchExecutionStep =
                new SqlExecutionStep(
                  owner,
                  executionOptions,
                  pendingExecutionStep,
                  "Native UniversalSQL execution",
                  null,
                  null,
                  null,
                  null,
                  startTime,
                  null, null, null, null, null);

              // The lookup uses the caller's execution step, not the new ones. An unknown cursor
              // id yields no tokens at all and is only traced.
              if (tdsServerContext.FindCursorData(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    cursorId,
                    out ResultCursor? scrollOption))
              {
                // A closed cursor also produces no tokens, not even the closing done-proc token.
                if (scrollOption.IsClosed)
                {
                  DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Draritix UniversalSQL returned no yielded result set.",
                    "itgenusr201",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.UniversalSqlServerTags);
                }
                else
                {
                  // LicenseLite returns output values instead of rows, so no column metadata is
                  // sent for it.
                  if (fetchType != CloudRecordKind.LicenseLite)
                  {
                    // A no-metadata marker is sent when the client asked to suppress metadata or
                    // when the cursor's schema is flagged as not matched. Otherwise the metadata
                    // token stored with the cursor is replayed.
                    if (noMetaData || !scrollOption.SchemaMatched)
                    {
                      yield return ColMetadataToken.ForNoMetadata();
                    }
                    else
                    {
                      yield return scrollOption.ColMetadata;
                    }
                  }

                  // Shared by the row readers, which count the rows they send. That count becomes
                  // the row count in the done-in-proc token after each fetch.
                  CursorResultSource resultSource =
                    new CursorResultSource();

                  switch (fetchType)
                  {
                    case CloudRecordKind.Party:
                      // With a positive row count, the cursor is restarted first if it has already
                      // moved (RowIndex is not -1), then up to nrows rows are read. With zero or a
                      // negative count, the cursor is only restarted, and no done-in-proc or
                      // return status token is sent.
                      if (nrows > 0)
                      {
                        if (scrollOption.RowIndex != -1)
                        {
                          scrollOption.Restart(
                            owner,
                            executionOptions,
                            sqlExecutionStep);
                        }

                        await foreach (Token token in ReadCursorData(
                          owner,
                          executionOptions,
                          protocolVersion,
                          nrows,
                          scrollOption,
                          resultSource).ConfigureAwait(false))
                        {
                          yield return token;
                        }

                        // Count is set so the client takes RowsSent as the affected-row count.
                        // More is set because a return status and a done-proc token still follow.
                        yield return new DoneInProcToken(
                          DoneStatus.More | DoneStatus.Count,
                          193,
                          (ulong)resultSource.RowsSent);

                        // Status 0 is returned to the client as the procedure's return status.
                        yield return new ReturnStatusToken(0);
                      }
                      else
                      {
                        scrollOption.Restart(
                          owner,
                          executionOptions,
                          sqlExecutionStep);
                      }

                      break;
                    // Reads from the cursor's current position without any restart, unlike the
                    // Party case.
                    case CloudRecordKind.PartyLite:
                      await foreach (Token token in ReadCursorData(
                        owner,
                        executionOptions,
                        protocolVersion,
                        nrows,
                        scrollOption,
                        resultSource).ConfigureAwait(false))
                      {
                        yield return token;
                      }

                      yield return new DoneInProcToken(
                        DoneStatus.More | DoneStatus.Count,
                        193,
                        (ulong)resultSource.RowsSent);

                      yield return new ReturnStatusToken(0);

                      break;
                    case CloudRecordKind.Database:
                    case CloudRecordKind.Connection:
                      // The start is two windows before the current row number. For example,
                      // RowNumber 50 with nrows 10 gives 50 - 10 - 10 = 30, so the read covers
                      // rows 30 to 39.
                      int otherStart =
                        scrollOption.RowNumber - nrows - nrows;

                      await foreach (Token token in CursorFetchTokens(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        scrollOption,
                        otherStart,
                        nrows,
                        resultSource,
                        protocolVersion).ConfigureAwait(false))
                      {
                        yield return token;
                      }

                      yield return new DoneInProcToken(
                        DoneStatus.More | DoneStatus.Count,
                        193,
                        (ulong)resultSource.RowsSent);

                      yield return new ReturnStatusToken(0);

                      break;
                    case CloudRecordKind.DatabaseLite:
                      // Restarting comes before estimating the total, so the estimate is taken
                      // from the cursor's beginning.
                      scrollOption.Restart(
                        owner,
                        executionOptions,
                        sqlExecutionStep);

                      // Called with int.MaxValue as the upper bound for the estimate. The start is
                      // then chosen so that the window ends on the last row: 100 rows with nrows
                      // 10 gives 100 - 10 + 1 = 91, so rows 91 to 100 are read.
                      int lastStart =
                        scrollOption.EstimateTotalRowsAvailable(int.MaxValue);

                      await foreach (Token token in CursorFetchTokens(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        scrollOption,
                        lastStart - nrows + 1,
                        nrows,
                        resultSource,
                        protocolVersion).ConfigureAwait(false))
                      {
                        yield return token;
                      }

                      yield return new DoneInProcToken(
                        DoneStatus.More | DoneStatus.Count,
                        193,
                        (ulong)resultSource.RowsSent);

                      yield return new ReturnStatusToken(0);

                      break;
                    case CloudRecordKind.Container:
                      // A missing row number starts at 1. A positive one is used as it is.
                      int firstStart =
                        (rowNumber ?? 1);

                      // A negative row number counts back from the end: -1 with 100 rows gives 100
                      // + (-1) + 1 = 100, the last row. The cursor is restarted before the total
                      // is estimated.
                      if (firstStart < 0)
                      {
                        scrollOption.Restart(
                          owner,
                          executionOptions,
                          sqlExecutionStep);

                        firstStart =
                          scrollOption.EstimateTotalRowsAvailable(int.MaxValue) +
                          firstStart +
                          1;
                      }

                      await foreach (Token token in CursorFetchTokens(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        scrollOption,
                        firstStart,
                        nrows,
                        resultSource,
                        protocolVersion).ConfigureAwait(false))
                      {
                        yield return token;
                      }

                      yield return new DoneInProcToken(
                        DoneStatus.More | DoneStatus.Count,
                        193,
                        (ulong)resultSource.RowsSent);

                      yield return new ReturnStatusToken(0);

                      break;
                    case CloudRecordKind.ContainerLite:
                      // Offset from the cursor's current row number: RowNumber 20 with rowNumber
                      // -5 gives 15. A missing rowNumber counts as 0, so the read starts at the
                      // current row.
                      int relativeStart =
                        scrollOption.RowNumber + rowNumber.GetValueOrDefault();

                      await foreach (Token token in CursorFetchTokens(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        scrollOption,
                        relativeStart,
                        nrows,
                        resultSource,
                        protocolVersion).ConfigureAwait(false))
                      {
                        yield return token;
                      }

                      yield return new DoneInProcToken(
                        DoneStatus.More | DoneStatus.Count,
                        193,
                        (ulong)resultSource.RowsSent);

                      yield return new ReturnStatusToken(0);

                      break;
                    case CloudRecordKind.LicenseLite:
                      // In this case the return status comes before the output values, and no
                      // done-in-proc token is sent.
                      yield return new ReturnStatusToken(0);

                      // One int4 column description supplies the type fields for both output
                      // values below. It uses the TdsVersion property, not the protocolVersion
                      // read from statistics.
                      var columnInfo =
                        TdsDataModel.NewInt4Column(
                          owner,
                          executionOptions,
                          TdsVersion,
                          String.Empty,
                          true);

                      // First output value: the cursor's current row number, or 0 if the cursor
                      // has closed since the check above.
                      ReturnValueToken token0 =
                        new ReturnValueToken(
                          13,
                          String.Empty,
                          (byte)1,
                          columnInfo.UserType,
                          columnInfo.Nullable,
                          columnInfo.CaseSensitive,
                          columnInfo.Updateable,
                          columnInfo.Identity,
                          columnInfo.Computed,
                          columnInfo.FixedLenCLRType,
                          columnInfo.Encrypted,
                          columnInfo.TypeInfo,
                          columnInfo.CryptoMetadata,
                          scrollOption.IsClosed ? 0 : scrollOption.RowNumber);

                      yield return token0;

                      // Second output value: the cursor's row count, again 0 for a closed cursor.
                      ReturnValueToken tokenCount =
                        new ReturnValueToken(
                          13,
                          String.Empty,
                          (byte)1,
                          columnInfo.UserType,
                          columnInfo.Nullable,
                          columnInfo.CaseSensitive,
                          columnInfo.Updateable,
                          columnInfo.Identity,
                          columnInfo.Computed,
                          columnInfo.FixedLenCLRType,
                          columnInfo.Encrypted,
                          columnInfo.TypeInfo,
                          columnInfo.CryptoMetadata,
                          scrollOption.IsClosed ? 0 : scrollOption.RowCount);

                      yield return tokenCount;

                      break;
                    // Any other fetch kind sends no rows, count or status. After metadata (if
                    // any), only the closing done-proc token follows.
                    default:
                      break;
                  }

                  // Final ends the response. RpcInBatch tells the client that further RPC results
                  // follow in the same batch.
                  if (isLastRpc)
                  {
                    yield return new DoneProcToken(DoneStatus.Final, 224, 0);
                  }
                  else
                  {
                    yield return new DoneProcToken(DoneStatus.RpcInBatch, 224, 0);
                  }

                  // Measured from the child step's start time, so the root step setup and the
                  // cursor lookup are included but span creation is not.
                  double elapsedMs =
                    (DateTime.UtcNow - startTime).TotalMilliseconds;

                  fetchExecutionStep.End(owner, executionOptions, null, null, null, null, null, null);

                  DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The UniversalSQL statement (RPC: {isFinalBatch}) was executed in {elapsedMs:N0} ms: {fetchStatement}",
                    "itgenusr200",
                    LoggingLevel.Debug,
                    null,
                    null,
                    elapsedMs,
                    null,
                    LoggingTags.UniversalSqlServerTags);
                }
              }
              else
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  "Draritix UniversalSQL returned no yielded result set.",
                  "itgenusr099",
                  LoggingLevel.Debug,
                  null,
                  null,
                  null,
                  null,
                  LoggingTags.UniversalSqlServerTags);
              }
            }
            finally
            {
              // Runs on every exit path, including when the consumer disposes the enumerator
              // partway through.
              pendingExecutionStep?.End(owner, executionOptions, null, null, null, null, null, null);
            }
          }
          finally
          {
            // The fetch span is closed last, after the root execution step, also on every exit
            // path.
            executionOptions.EndActivitySpanLocked(owner, fetchActivitySpan);
          }
        }
    }
}
