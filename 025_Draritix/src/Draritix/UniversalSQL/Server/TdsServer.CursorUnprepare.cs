/*
 * Handles an RPC request to unprepare a cursor by ending the prepared-statement entry for a handle
 * in the server context and streaming the TDS response tokens back to the caller. It resolves a
 * data context and connection manager, links the server and enumeration cancellation tokens, and
 * opens an activity span labeled with the connection and message ids. The statement text is
 * recorded on spans, statistics and the trace log. A known handle yields a zero return status, an
 * unknown one yields an error token passed through HandleError, and either is followed by a
 * done-proc token whose status depends on whether this is the last RPC.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Draritix.Basics;
using Draritix.UniversalSQL.Server.Integration;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.Done;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;
using Microsoft.Data.Tools.TdsLib.Tokens.ReturnStatus;
using DoneProcToken = Microsoft.Data.Tools.TdsLib.Tokens.DoneProc.DoneProcToken;

namespace Draritix.UniversalSQL.Server;

/// <summary>
///     Class responsible for all operations with a connected TDS client
/// </summary>
public partial class TdsServer : IDisposable
{
    /// <summary>
    /// Closes or unprepares a cursor.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="tdsServerContext"></param>
    /// <param name="messageId">TDS message identifier.</param>
    /// <param name="handle">Handle of the cursor to close.</param>
    /// <param name="isLastRpc"></param>
    /// <param name="apiCallSpanStartInformation">Span of the calling API request.</param>
    /// <param name="ownCancellationToken">Cancellation token of the server.</param>
    /// <param name="enumeratorCancellationToken">Cancellation token of the enumeration.</param>
    /// <returns></returns>
    private async IAsyncEnumerable<Token> HandleCursorUnprepare(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        TdsServerContext tdsServerContext,
        long messageId,
        int handle,
        bool isLastRpc,
        SpanInformation? apiCallSpanStartInformation,
        CancellationToken ownCancellationToken,
        [EnumeratorCancellation] CancellationToken enumeratorCancellationToken = default)
    {
        // Statement text rebuilt from the handle, so handle 5 gives "sp_cursorunprepare 5"; it
        // feeds labels, statistics, the trace line and the error token.
        var sqlStatement = $"sp_cursorunprepare {handle}";

        Token? token = null;

        var dataContext
            = await ServerHelper.GetDataContext(
                  owner,
                  executionOptions,
                  sqlExecutionStep
              )
              .ConfigureAwait(false);

        // The connection manager is needed only by HandleError when the handle is unknown.
        var manager
            = dataContext
              .DataContext
              .GetConnectionManager(
                  owner,
                  executionOptions);

        // The linked source cancels when either the server or the enumeration consumer cancels,
        // and the using disposes it when the iterator finishes or is disposed.
        using var cancellationTokenSource
            =
            CancellationTokenSource.CreateLinkedTokenSource(
                ownCancellationToken,
                enumeratorCancellationToken);

        var cancellationToken = cancellationTokenSource.Token;

        // The span may be null, which is why every later label call and the finally block handle
        // it conditionally.
        var activitySpan =
            executionOptions
                .StartActivityLocked(
                    owner,
                    "Stored Procedure Cursor Unprepare",
                    "universalsql",
                    "db",
                    null,
                    "itgenusr094");

        activitySpan?.SetLabel("tdsconnectionid", ConnectionId.ToString());
        activitySpan?.SetLabel("tdsmessageid", messageId);

        try
        {
            // The same statement text is attached to the calling API span, the transaction
            // activity and this operation's span, so each trace level shows what ran.
            apiCallSpanStartInformation?.SetLabel("statement", sqlStatement);
            executionOptions.GetActivityTransactionUnlocked(owner)?.SetLabel("statement", sqlStatement);
            ServerHelper.ServerConnectionStatistics.AddApiOperation(owner, executionOptions, sqlStatement);
            activitySpan?.SetLabel("statement", sqlStatement);

            DraritixTrace.WriteLine(
                                     owner, 
                                     executionOptions, 
                                     $"Execute sp_cursorunprepare from RPC request: {sqlStatement}", 
                                     "itgenusr095", 
                                     LoggingLevel.Info, 
                                     tags: LoggingTags.UniversalSqlServerTags);

            // A true result means the handle was found and its prepared-statement information was
            // ended; false is treated as an unknown handle.
            if
            (
                tdsServerContext
                    .EndPreparedStatementInformation(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        handle))
            {
                // A return status of zero reports success before the done-proc token closes the
                // procedure result.
                token = new ReturnStatusToken(0);

                yield return token;

                // Final tells the client that no further RPC results follow; RpcInBatch signals
                // that more RPCs in the same request will still answer.
                if (isLastRpc)
                {
                    token = new DoneProcToken(
                        DoneStatus.Final,
                        224,
                        0
                    );

                    yield return token;
                }
                else
                {
                    token = new DoneProcToken(
                        DoneStatus.RpcInBatch,
                        224,
                        0
                    );

                    yield return token;
                }
            }
            else
            {
                // The error token carries the statement text and server host name, so the client
                // can see which handle call failed.
                var error = new ErrorToken(
                    owner,
                    executionOptions,
                    49012,
                    0,
                    16,
                    "Handle not found.",
                    ServerHelper.ServerHostName,
                    null,
                    1,
                    sqlStatement,
                    null);
                // The error is handled before it is yielded, so this runs even if the consumer
                // stops enumerating right after the token.
                HandleError(owner, executionOptions, manager, error, null);
                token = error;

                yield return token;

                if (isLastRpc)
                {
                    // Only the last RPC in the error path ends with Error status and zero values,
                    // while a non-final RPC uses the same done-proc token as the success path.
                    token = new DoneProcToken(
                        DoneStatus.Error,
                        0,
                        0
                    );

                    yield return token;
                }
                else
                {
                    token = new DoneProcToken(
                        DoneStatus.RpcInBatch,
                        224,
                        0
                    );

                    yield return token;
                }
            }
        }
        finally
        {
            // Placed in finally so the span is ended when enumeration completes, throws, or the
            // enumerator is disposed early.
            executionOptions.EndActivitySpanLocked(
                owner,
                activitySpan);
        }
    }
}
