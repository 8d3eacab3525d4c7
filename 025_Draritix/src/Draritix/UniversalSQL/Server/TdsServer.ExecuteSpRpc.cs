/*
 * Streams the TDS response tokens for one stored-procedure RPC request. It resolves the data
 * context and provider manager, starts a tracing span, then pulls tokens from ExecuteProcedure and
 * passes them to the caller one at a time. Row tokens are counted and recorded in the statement
 * statistics. The first error token, or an exception turned into one, stops the relaying. Closing
 * DONE tokens follow, shaped by whether this is the last RPC, and the span is ended in a finally
 * block so it closes even when the consumer stops early.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Statistics;
using Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.Done;
using Microsoft.Data.Tools.TdsLib.Tokens.DoneInProc;
using Microsoft.Data.Tools.TdsLib.Tokens.DoneProc;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;
using Microsoft.Data.Tools.TdsLib.Tokens.ReturnStatus;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace Draritix.UniversalSQL.Server
{
    public partial class TdsServer
        : IDisposable
    {
        /// <summary>
        /// Two cancellation sources are honoured: ownCancellationToken comes from the caller, and
        /// enumeratorCancellationToken is filled from the consumer's WithCancellation call through
        /// the EnumeratorCancellation attribute.
        /// </summary>
        public async IAsyncEnumerable<Token> ExecuteSpRpc(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TdsServerContext tdsServerContext, long messageId, string procedureName, TableValuedParameters tableValuedParameters, bool isLastRpc, SpanInformation apiCallSpanStartInformation, CancellationToken ownCancellationToken, [EnumeratorCancellation] CancellationToken enumeratorCancellationToken)
        {
            DataContext dataContext =
                (
                    await ServerHelper.GetDataContext(owner, executionOptions, sqlExecutionStep)
                        .ConfigureAwait(false)
                ).DataContext;

            // The provider manager is resolved up front because the catch block below passes it to
            // HandleError.
            IProviderManager providerManager =
                dataContext.
                    GetConnectionManager(owner, executionOptions);

            // The linked source cancels when either token cancels, and its token is the one handed
            // to ExecuteProcedure.
            CancellationTokenSource cancellationTokenSource =
                CancellationTokenSource.CreateLinkedTokenSource(ownCancellationToken, enumeratorCancellationToken);

            // The using block spans every yield, so the source is disposed when enumeration
            // finishes or when the consumer disposes the enumerator early.
            using (cancellationTokenSource)
            {
                // Counts only the RowToken instances relayed before any error; it is reported in
                // DoneInProc when isLastRpc is set.
                ulong rowCount = 0;

                CancellationToken cancellationToken = cancellationTokenSource.Token;

                // May be null; every later use goes through ?., so tracing stays optional.
                SpanInformation? tdsActivity =
                    executionOptions
                        .StartActivityLocked(
                            owner,
                            "RPC Procedure",
                            "universalsql",
                            "db",
                            null,
                            "itgenusr064"
                        );

                tdsActivity?.SetLabel("tdsconnectionid", ConnectionId.ToString());
                tdsActivity?.SetLabel("tdsmessageid", messageId);

                try
                {
                    // The procedure name becomes the statement label on the API call span, the
                    // transaction activity and the RPC span alike.
                    apiCallSpanStartInformation?.SetLabel("statement", procedureName);
                    executionOptions.GetActivityTransactionUnlocked(owner)?.SetLabel("statement", procedureName);

                    var sqlStatement =
                        ServerHelper.ServerConnectionStatistics.RegisterStatement(owner, executionOptions, procedureName);

                    bool errorFound = false;

                    tdsActivity?.SetLabel("statement", procedureName);

                    DraritixTrace.WriteLine(
                              owner,
                              executionOptions,
                              "Execute SQL procedure from RPC request: " + procedureName,
                              "itgenusr065",
                              LoggingLevel.Info,
                              null,
                              null,
                              null,
                              null,
                              LoggingTags.UniversalSqlServerTags
                            );

                    IAsyncEnumerable<Token> tokens =
                        ExecuteProcedure(owner, executionOptions, sqlExecutionStep, tdsServerContext, TdsVersion,
                                              procedureName, cancellationToken, tableValuedParameters);

                    // The enumerator is driven by hand rather than with await foreach because C#
                    // forbids yield return inside a try block that has a catch clause. Each step
                    // is caught here and the token is yielded after the try.
                    IAsyncEnumerator<Token> tokenEnumerator = tokens.GetAsyncEnumerator();

                    try
                    {
                        bool hasMore = false;

                        do
                        {
                            Token? token;

                            try
                            {
                                hasMore = await tokenEnumerator.MoveNextAsync().ConfigureAwait(false);

                                if (hasMore)
                                {
                                    token = tokenEnumerator.Current;

                                    // The error token is still yielded, but clearing hasMore ends
                                    // the loop, so nothing the procedure produces after it is
                                    // read.
                                    if (token is ErrorToken)
                                    {
                                        errorFound = true;
                                        hasMore = false;
                                    }
                                    else if (token is RowToken)
                                    {
                                        rowCount += 1;
                                        sqlStatement.AddItem(owner, executionOptions);
                                    }
                                }
                                else
                                {
                                    // A null token marks the end of the sequence: nothing is
                                    // yielded and the loop exits.
                                    token = null;
                                }
                            }
                            catch (Exception e)
                            {
                                // Tags the exception with the procedure name, keeping any existing
                                // value under that key, before HandleError receives it.
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-sql-statement",
                                    procedureName);

                                // The exception is turned into an ErrorToken carrying the text
                                // from GetAllMessages and the procedure name, so the client gets a
                                // TDS error instead of a broken stream.
                                var errorToken =
                                    new ErrorToken(owner, executionOptions, 49012, 0, 16, e.GetAllMessages(owner,
                                                       executionOptions), ServerHelper.ServerHostName, null, 1,
                                                   procedureName, e);

                                HandleError(owner, executionOptions, providerManager, errorToken, e);

                                token = errorToken;

                                errorFound = true;
                                hasMore = false;
                            }

                            if (token != null)
                            {
                                yield return token;
                            }
                        }
                        while (hasMore);
                    }
                    finally
                    {
                        // This also runs when the consumer stops early; the sequence itself is
                        // then disposed if it implements IDisposable.
                        await tokenEnumerator.DisposeAsync().ConfigureAwait(false);

                        (tokens as IDisposable)?.Dispose();
                    }

                    // For the last RPC, three rows and no error give DoneInProc with a count of 3,
                    // a return status of 0 and a Final DoneProc. An earlier RPC gets only a
                    // DoneProc marked RpcInBatch. In both cases the Error flag is added when
                    // errorFound is set.
                    if (isLastRpc)
                    {
                        yield return new DoneInProcToken(DoneStatus.More, 0xc1, rowCount);

                        yield return new ReturnStatusToken(0);

                        yield return
                            new DoneProcToken(DoneStatus.Final | (errorFound ? DoneStatus.Error : DoneStatus.Final),
                                              0,
                                              0
                                             );
                    }
                    else
                    {
                        yield return
                            new DoneProcToken(DoneStatus.RpcInBatch | (errorFound ? DoneStatus.Error : DoneStatus.Final),
                                              0,
                                              0
                                             );
                    }
                }
                finally
                {
                    // Ends the RPC span after success, an exception or early disposal; a null
                    // tdsActivity is passed through as it is.
                    executionOptions.EndActivitySpanLocked(owner, tdsActivity);
                }
            }
        }
    }
}
