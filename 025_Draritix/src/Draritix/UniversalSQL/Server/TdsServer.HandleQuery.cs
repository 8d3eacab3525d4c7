/*
 * Turns one incoming TDS request into the stream of response tokens for it, choosing the handling
 * by packet type. SQL batches and RPC requests are decoded from the payload buffer, traced, and
 * run through ExecuteQuery or ExecuteRpcRequestInternal; their tokens are relayed to the caller,
 * with DONE or DONEPROC tokens, row counts and error tokens added around them. Transaction manager
 * requests are answered with the tokens from GetTransactionEnvChangeTokensAsync, attention with an
 * acknowledgement, and login-phase packets with error tokens, while bulk load, tabular results and
 * unrecognised types throw. Each branch opens a tracing activity labelled with the connection and
 * message ids and closes it in a finally block, and most branches record their name as the current
 * operation in the server-wide connection statistics.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.Integration;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Messages;
using Microsoft.Data.Tools.TdsLib.Packets;
using Microsoft.Data.Tools.TdsLib.Payloads;
using Microsoft.Data.Tools.TdsLib.Payloads.Login7;
using Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;
using Microsoft.Data.Tools.TdsLib.Payloads.SqlBatch;
using Microsoft.Data.Tools.TdsLib.Payloads.TransactionManager;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Done;
using Microsoft.Data.Tools.TdsLib.Tokens.DoneProc;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;
using Microsoft.Data.Tools.TdsLib.Tokens.Info;
using Microsoft.Data.Tools.TdsLib.Tokens.LoginAck;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace Draritix.UniversalSQL.Server;

/// <summary>
/// Handles communication with a single TDS client.
/// </summary>
public partial class TdsServer : IDisposable
{
    /// <summary>
    /// Handles a TDS request packet from a client.
    /// </summary>
    private async IAsyncEnumerable<Token> HandleQuery(
        GlobalState owner,
        ExecutionOptions executionOptions,

        IDraritixCentralizedMonitoring? monitoring,

        TdsServerRequest? tdsServerRequest,

        SqlExecutionStep sqlExecutionStep,

        PacketType packetType,
        ITdsPayload payload,
        Packet message,
        ByteBufferPools pool,
        TdsServerContext tdsServerContext,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // Because this is an async iterator, nothing here runs until the caller starts
        // enumerating. The data context is resolved before the packet type is looked at, so it is
        // also resolved for branches that only throw. Its connection manager is what HandleError
        // receives, and its database uid is the activity id passed to monitoring and to RPC
        // execution.
        var tdsDataContext =
            await ServerHelper.GetDataContext(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false);
        var dataContext = tdsDataContext.DataContext;
        var providerManager = dataContext.GetConnectionManager(owner, executionOptions);
        var activityId = tdsDataContext.DatabaseUid;

        // Branches that throw need no break, because control never leaves their finally blocks
        // normally.
        switch (packetType)
        {
            case PacketType.SQLBatch:
                const string trackingActivitySQLBatch = "SQL Batch";
                // StartActivityLocked can return null, which is why every later use of the
                // activity goes through the null-conditional operator; the span is closed in the
                // outer finally of this branch.
                var activityTransactionSQLBatch = executionOptions.StartActivityLocked(owner, trackingActivitySQLBatch, "universalsql", "db", null, "itgenusr021");
                activityTransactionSQLBatch?.SetLabel("tdsconnectionid", ConnectionId.ToString());
                activityTransactionSQLBatch?.SetLabel("tdsmessageid", message.MessageId);

                // The branch name is stored as the current operation on the statistics object
                // shared by the server.
                ServerHelper.ServerConnectionStatistics.CurrentOperation = trackingActivitySQLBatch;

                string? sqlText = null;
                // batchText is not assigned in this branch, so monitoring receives null for it.
                string? batchText = null;

                try
                {
                    // The batch is decoded from the raw buffer using the negotiated TdsVersion and
                    // stored back on the message, so the message passed to the trace call carries
                    // the decoded payload.
                    SqlBatchPayload sqlBatch = new SqlBatchPayload(owner, executionOptions, pool, payload.Buffer, TdsVersion);
                    message.Payload = sqlBatch;
                    await DraritixTdsTrace.WriteLine(owner, executionOptions, MessageDirection.Incoming, message, "itgenusr017", ConnectionId).ConfigureAwait(false);

                    sqlText = sqlBatch.SqlText;
                    // Only NUL characters are trimmed, at both ends; for example "select 1\0\0"
                    // becomes "select 1", while spaces and line breaks stay part of the statement
                    // text.
                    sqlText = sqlText.Trim(trimChar: '\0');

                    // Monitoring is optional; when present it receives the statement text and the
                    // database uid as activity id before execution starts, with the remaining
                    // fields passed as null or false.
                    if (monitoring != null)
                    {
                        await monitoring.
                            SetMonitoredRequestSqlData(
                                owner,
                                executionOptions,
                                tdsServerRequest,
                                sqlText,
                                batchText,
                                null,
                                null,
                                activityId,
                                null,
                                null,
                                null,
                                false).
                            ConfigureAwait(false);
                    }

                    // The statement is labelled both on this request's activity and on the
                    // surrounding transaction activity, if there is one.
                    activityTransactionSQLBatch?.SetLabel("statement", sqlText);
                    executionOptions.GetActivityTransactionUnlocked(owner)?.SetLabel("statement", sqlText);

                    // The returned statement entry receives one AddItem call for each row token
                    // relayed below.
                    var statement = ServerHelper.ServerConnectionStatistics.
                        RegisterStatement(owner, executionOptions, sqlText);

                    var incomingStatement = $"Execute SQL statement: {sqlText}";

                    DraritixTrace.WriteLine(owner, executionOptions, incomingStatement, "itgenusr035", LoggingLevel.Debug, tags: LoggingTags.UniversalSqlServerTags);

                    // ExecuteQuery only builds the async sequence; the statement runs as tokens
                    // are pulled from the enumerator below, which gets the same cancellation
                    // token.
                    IAsyncEnumerable<Token> tokens =
                        ExecuteQuery(
                            tdsServerContext,
                            sqlText,
                            false,
                            false,
                            false,
                            null,
                            false,
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            cancellationToken);

                    // The enumerator is driven by hand instead of with await foreach because C#
                    // does not allow yield return inside a try block that has a catch clause; each
                    // pass reads one token inside try/catch and yields it after the try.
                    IAsyncEnumerator<Token> tokenEnumerator = tokens.GetAsyncEnumerator(cancellationToken: cancellationToken);

                    try
                    {
                        // isRunning stays true until the first column metadata arrives;
                        // isCancelled records an error, isDone a cancellation; rowCount4 counts
                        // rows over all result sets; colMetadata is the metadata object the
                        // current rows must reference.
                        bool isRunning = true;
                        bool isCancelled = false;
                        bool isDone = false;
                        ulong rowCount4 = 0;
                        bool hasColumns = false;
                        ColMetadataToken? colMetadata = null;
                        // lastToken holds a DONE built here that has to go out before nextToken,
                        // the token just read.
                        Token? lastToken;
                        Token? nextToken;

                        do
                        {
                            // Cleared on every pass so a DONE built in an earlier pass is never
                            // sent twice.
                            lastToken = null;

                            try
                            {
                                // hasColumns holds whether the enumerator produced a token and is
                                // the loop condition; a handler that sets it to false ends the
                                // loop once the tokens of the current pass have been yielded.
                                hasColumns =
                                    await tokenEnumerator.
                                        MoveNextAsync().
                                        ConfigureAwait(continueOnCapturedContext: false);

                                if (hasColumns)
                                {
                                    nextToken = tokenEnumerator.Current;

                                    // Every token from the engine is reported to monitoring before
                                    // it is inspected, including tokens that end the loop.
                                    await RegisterTokenForMonitoring(owner, executionOptions, monitoring, tdsServerRequest, sqlExecutionStep, nextToken).
                                        ConfigureAwait(continueOnCapturedContext: false);

                                    switch (nextToken)
                                    {
                                        case ErrorToken errorToken:
                                        {
                                            // An error token from the engine is logged through
                                            // HandleError, still relayed to the client as
                                            // nextToken, and ends the loop; the final DONE then
                                            // carries the Error status.
                                            HandleError(owner, executionOptions, providerManager, errorToken, null);

                                            isCancelled = true;
                                            hasColumns = false;
                                            break;
                                        }
                                        case RowToken rowToken:
                                        {
                                            // Rows must reference the very metadata object from
                                            // the latest ColMetadataToken. A mismatch throws, and
                                            // because the throw is inside this try it is caught
                                            // below and reaches the client as an error token with
                                            // number 49003.
                                            if (!Object.ReferenceEquals(rowToken.Metadata, colMetadata))
                                            {
                                                throw new DraritixTdsException(owner, executionOptions, "itgentsr108", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_tsr108_msg"));
                                            }

                                            // rowCount4 is not reset when a new result set begins,
                                            // so every DONE reports the total so far; for example
                                            // 3 rows followed by 2 rows give counts 3 and then 5.
                                            rowCount4++;

                                            statement.
                                                AddItem(
                                                    owner,
                                                    executionOptions);

                                            break;
                                        }
                                        case ColMetadataToken colMetadataToken:
                                        {
                                            // Storing the new metadata first means the rows that
                                            // follow are checked against it.
                                            colMetadata = colMetadataToken;

                                            // The first metadata only clears isRunning; each later
                                            // one closes the previous result set with a DONE
                                            // flagged More plus Count, or Error after a failure.
                                            // Two result sets therefore give DONE(More|Count)
                                            // between them and the Final DONE at the end.
                                            if (!isRunning)
                                            {
                                                lastToken = new DoneToken(DoneStatus.More | (isCancelled ? DoneStatus.Error : DoneStatus.Count), 0, rowCount4);
                                            }

                                            isRunning = false;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // The sequence is exhausted, so there is nothing to yield;
                                    // hasColumns is already false and the loop ends.
                                    nextToken = null;
                                }
                            }
                            // The engine ends a cancelled statement with its own exception (itgenpmr038).
                            catch (Exception) when (cancellationToken.IsCancellationRequested)
                            {
                                // A failure while cancellation is requested is not reported as an
                                // error; isDone turns the final DONE into an attention
                                // acknowledgement instead.
                                nextToken = null;

                                isDone = true;
                                hasColumns = false;
                            }
                            catch (Exception e)
                            {
                                // The statement text is attached to the exception data under a
                                // fixed key, so the exception handed to HandleError carries the
                                // failing statement.
                                e.Data.
                                    AddOrKeepUntyped(
                                        owner,
                                        executionOptions,
                                        "invantive-exception-sql-statement",
                                        sqlText,
                                        false);

                                // The exception becomes an error token with number 49003, the full
                                // chain of its messages, the server host name and the statement
                                // text.
                                ErrorToken newErrorToken = new ErrorToken(owner, executionOptions, 49003, 0, 16, e.GetAllMessages(owner, executionOptions, false, null, true, true, true, true), ServerHelper.ServerHostName, null, 1, sqlText, e);
                                HandleError(owner, executionOptions, providerManager, newErrorToken, e);

                                nextToken = newErrorToken;

                                // This error token was not produced by the engine and so missed
                                // the registration at the top of the try; it is reported to
                                // monitoring here.
                                await RegisterTokenForMonitoring(owner, executionOptions, monitoring, tdsServerRequest, sqlExecutionStep, nextToken).
                                    ConfigureAwait(continueOnCapturedContext: false);

                                // Marks the failure and stops reading, so the enumerator is not
                                // advanced again after it has thrown.
                                isCancelled = true;
                                hasColumns = false;
                            }

                            // The DONE that closes the previous result set is yielded before the
                            // metadata token that opens the next one.
                            if (lastToken != null)
                            {
                                yield return lastToken;
                            }

                            if (nextToken != null)
                            {
                                yield return nextToken;
                            }
                        }
                        while (hasColumns);

                        // One Final DONE closes the batch. Its status is AttentionACK after
                        // cancellation, otherwise Error after any failure, otherwise Count,
                        // together with the total row count.
                        yield return new DoneToken(DoneStatus.Final | (isDone ? DoneStatus.AttentionACK : isCancelled ? DoneStatus.Error : DoneStatus.Count), 193, rowCount4);
                    }
                    finally
                    {
                        // Runs even when the caller stops enumerating early; the enumerator is
                        // disposed first, then the sequence itself, through IAsyncDisposable or
                        // else IDisposable.
                        await tokenEnumerator.
                            DisposeAsync().
                            ConfigureAwait(continueOnCapturedContext: false);

                        if (tokens is IAsyncDisposable disposable)
                        {
                            await disposable.
                                DisposeAsync().
                                ConfigureAwait(continueOnCapturedContext: false);
                        }
                        else
                        {
                            (tokens as IDisposable)?.Dispose();
                        }
                    }
                }
                finally
                {
                    // Ends the SQL batch span on every exit path, including exceptions and early
                    // disposal by the caller.
                    executionOptions.EndActivitySpanLocked(owner, activityTransactionSQLBatch);
                }

                break;

            case PacketType.RPCRequest:
                const string trackingActivityRpcRequest = "RPC Request";
                // Each branch starts its own activity under its own code, so spans can be told
                // apart by packet type.
                var activityTransactionRpcRequest = executionOptions.StartActivityLocked(owner, trackingActivityRpcRequest, "universalsql", "db", null, "itgenusr022");
                activityTransactionRpcRequest?.SetLabel("tdsconnectionid", ConnectionId.ToString());
                activityTransactionRpcRequest?.SetLabel("tdsmessageid", message.MessageId);

                ServerHelper.ServerConnectionStatistics.CurrentOperation = trackingActivityRpcRequest;

                try
                {
                    // Unlike the batch payload, the RPC payload is decoded asynchronously; the
                    // decoded form replaces the message payload before tracing.
                    var rpcRequest = await RpcRequestPayload.FromBufferData(owner, executionOptions, pool, payload.Buffer, tdsVersion: TdsVersion).ConfigureAwait(false);
                    message.Payload = rpcRequest;

                    await DraritixTdsTrace.WriteLine(owner, executionOptions, MessageDirection.Incoming, message, "itgenusr018", ConnectionId).ConfigureAwait(false);

                    // The message id is converted to uint and passed along with the monitoring
                    // objects and this request's activity, so the executor gets all of them.
                    IAsyncEnumerable<Token> tokens = ExecuteRpcRequestInternal(owner,
                        executionOptions,
                        sqlExecutionStep,
                        pool,
                        tdsServerContext,
                        (uint)message.MessageId,
                        rpcRequest,
                        cancellationToken,
                        activityId,
                        tdsServerRequest,
                        monitoring,
                        activityTransactionRpcRequest);

                    // Tokens pass through unchanged here: this loop adds no metadata check, row
                    // counting or DONE between result sets, unlike the batch loop.
                    IAsyncEnumerator<Token> tokenEnumerator = tokens.GetAsyncEnumerator(cancellationToken: cancellationToken);

                    try
                    {
                        // isCancelled lives across the whole loop, while isDone is declared for
                        // each pass because a cancellation ends the loop in the same pass.
                        bool isCancelled = false;
                        bool hasColumns;

                        do
                        {
                            bool isDone = false;
                            Token? nextToken;

                            try
                            {
                                hasColumns = await tokenEnumerator.
                                    MoveNextAsync().
                                    ConfigureAwait(continueOnCapturedContext: false);

                                // Null when the sequence is exhausted, so nothing is yielded and
                                // the loop ends.
                                nextToken = hasColumns ? tokenEnumerator.Current : null;
                            }
                            // The engine ends a cancelled statement with its own exception (itgenpmr038).
                            catch (Exception) when (cancellationToken.IsCancellationRequested)
                            {
                                // On cancellation no error is reported; this pass yields a
                                // DONEPROC with AttentionACK instead.
                                nextToken = null;
                                isDone = true;
                                hasColumns = false;
                            }
                            catch (Exception e)
                            {
                                // Same 49003 error as in the batch branch, but without statement
                                // text; it is registered with monitoring at the yield below like
                                // any other token.
                                ErrorToken newErrorToken = new ErrorToken(owner, executionOptions, 49003, 0, 16, e.GetAllMessages(owner, executionOptions, false, null, true, true, true, true), ServerHelper.ServerHostName, null, 1, null, e);
                                HandleError(owner, executionOptions, providerManager, newErrorToken, e);
                                nextToken = newErrorToken;

                                isCancelled = true;
                                hasColumns = false;
                            }

                            // Error tokens yielded by the executor do not set isCancelled; only an
                            // exception does, so the trailing error DONEPROC follows only thrown
                            // failures.
                            if (isDone)
                            {
                                yield return new DoneProcToken(DoneStatus.AttentionACK, 224, 0);
                            }
                            else if (nextToken != null)
                            {
                                // Every relayed token, from the executor or built from an
                                // exception, is registered with monitoring just before it is
                                // yielded.
                                await RegisterTokenForMonitoring(owner, executionOptions, monitoring, tdsServerRequest, sqlExecutionStep, nextToken).
                                    ConfigureAwait(continueOnCapturedContext: false);

                                yield return nextToken;
                            }
                        }
                        while (hasColumns);

                        // After an exception the client gets the error token followed by a
                        // DONEPROC with the Error status and a zero count.
                        if (isCancelled)
                        {
                            yield return new DoneProcToken(DoneStatus.Error, 224, 0);
                        }
                    }
                    finally
                    {
                        // Runs whether the loop completes, throws or is abandoned by the caller.
                        await tokenEnumerator.DisposeAsync().ConfigureAwait(false);
                    }
                }
                finally
                {
                    executionOptions.EndActivitySpanLocked(owner, activityTransactionRpcRequest);
                }

                break;

            case PacketType.Attention:
                const string trackingActivityAttention = "Attention";
                var activityTransactionAttention = executionOptions.StartActivityLocked(owner, trackingActivityAttention, "universalsql", "db", null, "itgenusr025");
                activityTransactionAttention?.SetLabel("tdsconnectionid", ConnectionId.ToString());
                activityTransactionAttention?.SetLabel("tdsmessageid", message.MessageId);

                ServerHelper.ServerConnectionStatistics.CurrentOperation = trackingActivityAttention;

                try
                {
                    // Attention is answered with a single DONE whose status combines AttentionACK
                    // and Error, with both numeric fields zero.
                    yield return new DoneToken(DoneStatus.AttentionACK | DoneStatus.Error, 0, 0);
                }
                finally
                {
                    executionOptions.EndActivitySpanLocked(owner, activityTransactionAttention);
                }

                break;

            case PacketType.SQLBulkLoad:
                const string trackingActivityBulkLoad = "Bulk Load";
                var activityTransactionBulkLoad = executionOptions.StartActivityLocked(owner, trackingActivityBulkLoad, "universalsql", "db", null, "itgenusr026");
                activityTransactionBulkLoad?.SetLabel("tdsconnectionid", ConnectionId.ToString());
                activityTransactionBulkLoad?.SetLabel("tdsmessageid", message.MessageId);

                ServerHelper.ServerConnectionStatistics.CurrentOperation = trackingActivityBulkLoad;

                try
                {
                    // Bulk load is refused with a ValidationException carrying a translated
                    // message; no token is yielded, and the finally still closes the span.
                    throw
                        new ValidationException(
                            owner,
                            executionOptions,
                            "itgenusr006",
                            ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_usr006_msg}"));
                }
                finally
                {
                    executionOptions.EndActivitySpanLocked(owner, activityTransactionBulkLoad);
                }

            case PacketType.TabularResult:
                const string trackingActivityTabularResult = "Tabular result";
                var activityTransactionTabularResult = executionOptions
                    .StartActivityLocked(owner, trackingActivityTabularResult, "universalsql", "db", null, "itgenusr027");
                activityTransactionTabularResult?.SetLabel("tdsconnectionid", ConnectionId.ToString());
                activityTransactionTabularResult?.SetLabel("tdsmessageid", message.MessageId);

                try
                {
                    // Rejected the same way as bulk load, under its own code and message key.
                    throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgenusr007",
                            ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_usr007_msg}"));
                }
                finally
                {
                    executionOptions.EndActivitySpanLocked(owner, activityTransactionTabularResult);
                }

            case PacketType.TransactionManagerRequest:
                const string trackingActivityTransactionManager = "Transaction manager";
                var activityTransactionManager = executionOptions.StartActivityLocked(owner, trackingActivityTransactionManager, "universalsql", "db", null, "itgenusr028");
                activityTransactionManager?.SetLabel("tdsconnectionid", ConnectionId.ToString());
                activityTransactionManager?.SetLabel("tdsmessageid", message.MessageId);

                ServerHelper.ServerConnectionStatistics.CurrentOperation = trackingActivityTransactionManager;

                try
                {
                    // The transaction manager payload is decoded asynchronously and traced like
                    // the other requests.
                    var transactionPayload = await TransactionManagerPayload.FromBufferData(owner, executionOptions, pool, payload.Buffer, tdsVersion: TdsVersion).ConfigureAwait(false);

                    message.Payload = transactionPayload;
                    await DraritixTdsTrace.WriteLine(owner, executionOptions, MessageDirection.Incoming, message, "itgenusr059", ConnectionId).ConfigureAwait(false);

                    // Each token produced for the transaction request is forwarded as it is; this
                    // branch adds no DONE of its own.
                    await foreach (Token t in GetTransactionEnvChangeTokensAsync(owner,
                                       executionOptions, 
                                       transactionPayload,
                                       pool,
                                       tdsServerContext,
                                       sqlExecutionStep).
                                       ConfigureAwait(continueOnCapturedContext: false))
                    {
                        yield return t;
                    }
                }
                finally
                {
                    executionOptions.EndActivitySpanLocked(owner, activityTransactionManager);
                }

                break;

            case PacketType.FederatedAuthenticationInformation:
                const string trackingActivityFederatedAuthentication = "Federated Authentication";
                var activityTransactionFederatedAuthentication = executionOptions.StartActivityLocked(owner, trackingActivityFederatedAuthentication, "universalsql", "db", null, "itgenusr029");
                activityTransactionFederatedAuthentication?.SetLabel("tdsconnectionid", ConnectionId.ToString());
                activityTransactionFederatedAuthentication?.SetLabel("tdsmessageid", message.MessageId);

                ServerHelper.ServerConnectionStatistics.CurrentOperation = trackingActivityFederatedAuthentication;

                try
                {
                    // Federated authentication information is answered with an error token rather
                    // than an exception, so the client receives the error as a token; 20 is used
                    // here in place of the 16 used for statement errors. The error is logged
                    // through HandleError before it is yielded.
                    var error = new ErrorToken(owner, executionOptions, 49004, 0, 20, ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_error49004}"), ServerHelper.ServerHostName, null, 1, null, null);
                    HandleError(owner, executionOptions, providerManager, error, null);

                    yield return error;
                }
                finally
                {
                    executionOptions.EndActivitySpanLocked(owner, activityTransactionFederatedAuthentication);
                }

                break;

            case PacketType.PreLogin:
                const string trackingActivityPrelogin = "Pre-login";
                var activityTransactionPrelogin = executionOptions.StartActivityLocked(owner, trackingActivityPrelogin, "universalsql", "db", null, "itgenusr030");
                activityTransactionPrelogin?.SetLabel("tdsconnectionid", ConnectionId.ToString());
                activityTransactionPrelogin?.SetLabel("tdsmessageid", message.MessageId);

                ServerHelper.ServerConnectionStatistics.CurrentOperation = trackingActivityPrelogin;

                try
                {
                    // Pre-login packets follow the same pattern with error number 49005.
                    var error = new ErrorToken(owner, executionOptions, 49005, 0, 20, ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_error49005}"), ServerHelper.ServerHostName, null, 1, null, null);
                    HandleError(owner, executionOptions, providerManager, error, null);

                    yield return error;
                }
                finally
                {
                    executionOptions.EndActivitySpanLocked(owner, activityTransactionPrelogin);
                }

                break;

            case PacketType.Login7:
                const string trackingActivityLogin7 = "Login7";
                var activityTransactionLogin7 = executionOptions.StartActivityLocked(owner, trackingActivityLogin7, "universalsql", "db", null, "itgenusr031");
                activityTransactionLogin7?.SetLabel("tdsconnectionid", ConnectionId.ToString());
                activityTransactionLogin7?.SetLabel("tdsmessageid", message.MessageId);

                ServerHelper.ServerConnectionStatistics.CurrentOperation = trackingActivityLogin7;

                try
                {
                    // Login7 packets follow the same pattern with error number 49006.
                    var error = new ErrorToken(owner, executionOptions, 49006, 0, 20, ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_error49006}"), ServerHelper.ServerHostName, null, 1, null, null);
                    HandleError(owner, executionOptions, providerManager, error, null);

                    yield return error;
                }
                finally
                {
                    executionOptions.EndActivitySpanLocked(owner, activityTransactionLogin7);
                }

                break;

            case PacketType.SSPIMessage:
                const string trackingActivitySSPI = "SSPI";
                var activityTransactionSSPI = executionOptions.StartActivityLocked(owner, trackingActivitySSPI, "universalsql", "db", null, "itgenusr032");
                activityTransactionSSPI?.SetLabel("tdsconnectionid", ConnectionId.ToString());
                activityTransactionSSPI?.SetLabel("tdsmessageid", message.MessageId);

                ServerHelper.ServerConnectionStatistics.CurrentOperation = trackingActivitySSPI;

                try
                {
                    // SSPI messages follow the same pattern with error number 49007.
                    var error = new ErrorToken(owner, executionOptions, 49007, 0, 20, ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_error49007}"), ServerHelper.ServerHostName, null, 1, null, null);
                    HandleError(owner, executionOptions, providerManager, error, null);

                    yield return error;
                }
                finally
                {
                    executionOptions.EndActivitySpanLocked(owner, activityTransactionSSPI);
                }

                break;

            case PacketType.Unknown:
                const string trackingActivityUnknownOtherPacketType = "Unknown packet type";
                var activityTransactionUnknownOtherPacketType = executionOptions.StartActivityLocked(owner, trackingActivityUnknownOtherPacketType, "universalsql", "db", null, "itgenusr033");
                activityTransactionUnknownOtherPacketType?.SetLabel("tdsconnectionid", ConnectionId.ToString());
                activityTransactionUnknownOtherPacketType?.SetLabel("tdsmessageid", message.MessageId);

                ServerHelper.ServerConnectionStatistics.CurrentOperation = trackingActivityUnknownOtherPacketType;
                try
                {
                    // The translated message has the packet type filled in through FormatSafe
                    // before the DraritixTdsException is thrown.
                    throw new DraritixTdsException(owner, executionOptions, "itgenusr009", ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_usr009_msg_par1}").FormatSafe(packetType));
                }
                finally
                {
                    executionOptions.EndActivitySpanLocked(owner, activityTransactionUnknownOtherPacketType);
                }

            default:
                const string trackingActivityUnknownOtherToken = "Other packet type";
                var activityTransactionOtherToken = executionOptions.StartActivityLocked(owner, trackingActivityUnknownOtherToken, "universalsql", "db", null, "itgenusr034");
                activityTransactionOtherToken?.SetLabel("tdsconnectionid", ConnectionId.ToString());
                activityTransactionOtherToken?.SetLabel("tdsmessageid", message.MessageId);

                ServerHelper.ServerConnectionStatistics.CurrentOperation = trackingActivityUnknownOtherToken;

                try
                {
                    // Any packet type not handled above ends up here; it uses its own error code
                    // and message key but fills in the packet type the same way.
                    throw new DraritixTdsException(owner, executionOptions, "itgenusr010", ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_usr010_msg_par1}").FormatSafe(packetType));
                }
                finally
                {
                    executionOptions.EndActivitySpanLocked(owner, activityTransactionOtherToken);
                }
        }
    }
}
