/*
 * Runs an sp_cursorclose RPC by asking the TDS session context to close a cursor, and streams the
 * resulting TDS response tokens to the caller. It first resolves a connection manager and opens a
 * tracing span labelled with the connection and message ids. Next it records the statement text in
 * the spans, the connection statistics and the trace log. A successful close yields a zero return
 * status; an unknown cursor yields an error token that is first passed to HandleError. Either way
 * a DONEPROC token follows, and the span is ended in a finally block.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Draritix.UniversalSQL.Server;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.Done;
using Microsoft.Data.Tools.TdsLib.Tokens.DoneProc;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;
using Microsoft.Data.Tools.TdsLib.Tokens.ReturnStatus;

    public partial class TdsServer
    {

        /// <summary>
        /// Stored Procedure mapping of sp_cursorclose.
        /// </summary>
        /// <param name="owner">Session information.</param>
        /// <param name="executionOptions">Options to use for execution.</param>
        /// <param name="sqlExecutionStep">Step of execution to match with tracing/monitoring.</param>
        /// <param name="tdsServerContext">Context of the TDS session.</param>
        /// <param name="messageId">Identification of message.</param>
        /// <param name="cursorId">Identification of cursor.</param>
        /// <param name="isLastRpc">Is the request at the end of the RPC request?</param>
        /// <param name="apiCallSpanStartInformation">Span of the API call.</param>
        /// <param name="ownCancellationToken">Handling cancellation.</param>
        /// <param name="enumeratorCancellationToken">Handling cancellation.</param>
        /// <returns></returns>
        private async IAsyncEnumerable<Token> ExecuteSprocCursorClose(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            TdsServerContext tdsServerContext,
            long messageId,
            int cursorId,
            bool isLastRpc,
            SpanInformation apiCallSpanStartInformation,
            CancellationToken ownCancellationToken,
            [EnumeratorCancellation] CancellationToken enumeratorCancellationToken)
        {
          // Statement text shared by span labels, statistics, the trace line and the error token;
          // for example, cursorId 7 gives "sp_cursorclose 7".
          var statement = $"sp_cursorclose {cursorId}";

          // Resolved up front, although only the not-found branch uses it, to pass to HandleError.
          var connectionManager =
            (await ServerHelper.GetDataContext(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false)).
            DataContext.
            GetConnectionManager(owner, executionOptions);

          var closeSpan = executionOptions.StartActivityLocked(owner, "Stored Procedure Cursor Close", "universalsql", "db", null, "itgenusr092");
          closeSpan?.SetLabel("tdsconnectionid", ConnectionId.ToString());
          closeSpan?.SetLabel("tdsmessageid",    messageId);

          // The try/finally ends closeSpan when enumeration completes and also when the consumer
          // disposes the enumerator early.
          try
          {
            apiCallSpanStartInformation?.SetLabel("statement", statement);
            executionOptions.GetActivityTransactionUnlocked(owner)?.SetLabel("statement", statement);

            ServerHelper.ServerConnectionStatistics.RegisterStatement(owner, executionOptions, statement);

            closeSpan?.SetLabel("statement", statement);

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Execute sp_cursorclose from RPC request: {statement}",
              "itgenusr093",
              LoggingLevel.Info,
              null,
              null,
              null,
              null,
              LoggingTags.UniversalSqlServerTags);

            // A false result takes the error branch, which reports the cursor as not found.
            if (tdsServerContext.CloseCursor(owner, executionOptions, sqlExecutionStep, cursorId))
            {
              yield return new ReturnStatusToken(0);

              // Final marks the end of the whole response, while RpcInBatch tells the client that
              // more RPCs from the same request follow.
              if (isLastRpc)
              {
                yield return new DoneProcToken(DoneStatus.Final, 224, 0);
              }
              else
              {
                yield return new DoneProcToken(DoneStatus.RpcInBatch, 224, 0);
              }
            }
            else
            { // No cursor with given identification.
              var tokenError = new ErrorToken(owner, executionOptions, 49012, 0, 16, "Cursor not found.", ServerHelper.ServerHostName, null, 1, statement, null);
              // HandleError is called with the token before it is yielded, so it runs even if the
              // consumer stops reading here.
              HandleError(owner, executionOptions, connectionManager, tokenError, null);

              yield return tokenError;

              // Only the last RPC carries the Error status; otherwise the same RpcInBatch token as
              // on success is sent, so the remaining RPCs in the batch still get processed.
              if (isLastRpc)
              {
                yield return new DoneProcToken(DoneStatus.Error, 0, 0);
              }
              else
              {
                yield return new DoneProcToken(DoneStatus.RpcInBatch, 224, 0);
              }
            }
          }
          finally
          {
            executionOptions.EndActivitySpanLocked(owner, closeSpan);
          }
        }
    }
