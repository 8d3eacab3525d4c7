/*
 * Answers an sp_cursoroption RPC. It builds a statement text from the cursor id and option code,
 * and resolves the connection manager for the request's data context. It then records that text on
 * the tracing spans, the connection statistics and the debug log. Finally it yields a zero return
 * status followed by a DoneProc token. The span opened here is ended in the finally block, so it
 * closes however enumeration stops.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.DoneProc;
using Microsoft.Data.Tools.TdsLib.Tokens.ReturnStatus;

namespace Draritix.UniversalSQL.Server;

/// <summary>
/// Provides a server based on the Tabular Data Stream protocol.
/// </summary>
public partial class TdsServer
: IDisposable
{
    #region Methods

    /// <summary>
    /// Returns the tokens answering an sp_cursoroption call.
    /// </summary>
    private async IAsyncEnumerable<Token> spCursorOptionTokensAsyncEnumerable(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        long messageId,
        int cursorId,
        int code,
        bool isLastRpc,
        SpanInformation? apiCallSpanStartInformation,
        CancellationToken ownCancellationToken,
        [EnumeratorCancellation] CancellationToken enumeratorCancellationToken)
    {
        // For cursorId 5 and code 2 this gives "sp_cursoroption 5 2". The same text is used as a
        // span label, a statistics entry and a log message.
        var statement =
            $"sp_cursoroption {cursorId} {code}";

        (await ServerHelper.
            GetDataContext(
                owner,
                executionOptions,
                sqlExecutionStep).
            ConfigureAwait(false)).
            DataContext.
            GetConnectionManager(
                owner,
                executionOptions);

        // Links the caller's own token with the enumerator's token, so cancellation from either
        // side cancels the merged token. The using disposes the linked source when enumeration
        // ends.
        using var mergedCancellationTokenSource =
            CancellationTokenSource.
                CreateLinkedTokenSource(
                    ownCancellationToken,
                    enumeratorCancellationToken);

        var mergedCancellationToken =
            mergedCancellationTokenSource.Token;

        // May be null, which is why every use goes through ?. calls. It is started outside the try
        // so the finally block always has a value to end.
        SpanInformation? postParseSpanInformation =
            executionOptions.
                StartActivityLocked(
                    owner,
                    "Stored Procedure Cursor Option",
                    "universalsql",
                    "db",
                    null,
                    "itgenusr102");

        postParseSpanInformation?.
            SetLabel(
                "tdsconnectionid",
                ConnectionId.ToString());

        postParseSpanInformation?.
            SetLabel(
                "tdsmessageid",
                messageId
            );

        try
        {
            apiCallSpanStartInformation?.
                SetLabel(
                    "statement",
                    statement);

            executionOptions.GetActivityTransactionUnlocked(owner)?.
                SetLabel(
                    "statement",
                    statement);

            ServerHelper.ServerConnectionStatistics.
                AddSql(
                    owner,
                    executionOptions,
                    statement);

            postParseSpanInformation?.
                SetLabel(
                    "statement",
                    statement);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Execute sp_cursoroption from RPC request: {statement}",
                "itgenusr103",
                LoggingLevel.Debug,
                null,
                null,
                null,
                null,
                LoggingTags.UniversalSqlServerTags);

            // Reports 0 to the client as the procedure's return value.
            yield return new ReturnStatusToken(0);

            // The Final status ends the whole response when this is the last RPC of the request.
            // Otherwise RpcInBatch tells the client that results of further RPCs follow.
            if (isLastRpc)
            {
                yield return
                    new DoneProcToken(
                        Microsoft.Data.Tools.TdsLib.Tokens.Done.DoneStatus.Final,
                        0xE0,
                        0);
            }
            else
            {
                yield return
                    new DoneProcToken(
                        Microsoft.Data.Tools.TdsLib.Tokens.Done.DoneStatus.RpcInBatch,
                        0xE0,
                        0);
            }
        }
        finally
        {
            // Also runs when the consumer disposes the enumerator early, for example after reading
            // only the return status.
            executionOptions.
                EndActivitySpanLocked(
                    owner,
                    postParseSpanInformation);
        }
    }

    #endregion Methods
}
