/*
 * Turns one TDS RPC request into a single asynchronous stream of response tokens by handling its
 * RPC batches strictly in order. A batch with a numeric procedure ID has its parameters bound by
 * name through RpcParameterBinder, is checked for required values and is routed to an
 * ExecuteStatement or ExecuteRpc overload. A batch with only a procedure name goes to ExecuteRpc
 * with its raw parameter list. Before a batch's tokens are streamed, the optional monitoring sink
 * receives text built from every batch handled so far. Because the method is a lazy async
 * iterator, a batch is bound and its executor obtained only after the previous batch's tokens have
 * all been consumed, so a ValidationException surfaces during enumeration after earlier batches'
 * tokens were already yielded.
 */
using System.Collections.Concurrent;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using AddressBlocking;
using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.Integration;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Payloads;
using Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;
using Microsoft.Data.Tools.TdsLib.Tokens;

namespace Draritix.UniversalSQL.Server;

public partial class TdsServer : IDisposable
{
    /// <summary>
    /// Asynchronously enumerates the tokens from the server.
    /// </summary>
    /// <returns>Enumeration over the tokens.</returns>
    async IAsyncEnumerable<Token> ExecuteRpcRequestInternal(
      GlobalState                         owner,
        ExecutionOptions                  executionOptions,
        SqlExecutionStep?                 sqlExecutionStep,
        ByteBufferPools                   pool,
        TdsServerContext                  tdsServerContext,
        uint                              messageId,
        RpcRequestPayload                 rpcRequestPayload,
        [EnumeratorCancellation]
        CancellationToken                 cancellationToken,
        Guid?                             databaseUid,
        TdsServerRequest                  tdsServerRequest,
        IDraritixCentralizedMonitoring?  monitoring,
        SpanInformation?                  apiCallSpanStartInformation
    )
    {
        // Zero-based position of the current batch. It is advanced only after the batch's tokens
        // have all been yielded, so within one loop pass it names the batch being handled, both in
        // monitoring headers and in the last-batch test.
        var rpcIndex          = 0;
        // Accumulates across batches and is never cleared, so each call to the monitoring sink
        // receives the statements of all batches handled so far, not just the current one.
        var monitoringSql     = new StringBuilder();
        // Parameter listing kept in step with monitoringSql: it gets the same per-batch headers
        // plus one "metadata = value" line per parameter.
        var monitoringSqlArgs = new StringBuilder();
        // Read once and used twice: to flag the final batch and to decide whether per-batch
        // headers are written to the monitoring text at all.
        var rpcCount          = rpcRequestPayload.RpcBatches.Count;

        // Batches run sequentially, and the next batch is bound and dispatched only when the
        // consumer asks for tokens beyond the end of the previous batch's stream.
        foreach (var rpcBatch in rpcRequestPayload.RpcBatches)
        {
            // Example: with three batches the indexes are 0, 1 and 2, and only index 2 gives 0 +
            // ... 2 + 1 == 3, so only the final batch is told it is last; every executor call
            // below receives this flag.
            var isLastRpc = rpcIndex + 1 == rpcCount;

            // A present ProcID is cast to SqlProcId without a range check, so an undefined number
            // still gives a non-null value and lands in the default branch of the inner switch
            // rather than on the named-procedure path.
            SqlProcId? sqlProcId   = rpcBatch.ProcID is null ? null : (SqlProcId)rpcBatch.ProcID;
            var        sqlProcName = rpcBatch.ProcName;

            // Holds the statement text or, for cursor and handle procedures, a short description
            // set after dispatch. It is only read again by the monitoring block, where null or
            // empty makes it fall back to the procedure name or ID.
            string? sql = null;

            // Every non-throwing branch of the switch assigns both result and tvpParameters, which
            // is what lets the monitoring block and the token loop read them afterwards.
            IAsyncEnumerable<Token> result;
            TableValuedParameters   tvpParameters;

            // Splits known numeric procedure IDs from calls identified by name only.
            switch (sqlProcId)
            {
                case not null:
                {
                    // Each branch binds the named parameters its procedure expects, checks the
                    // required ones and picks an executor overload. A failed check throws a
                    // ValidationException whose code identifies the procedure and the check, even
                    // though most reuse the usr005 message text.
                    switch (sqlProcId)
                    {
                        // ReSharper disable BadPreprocessorIndent, AccessToModifiedClosure
                        case SqlProcId.Sp_ExecuteSql:
                        {
                            // Binds @stmt and @params by name from the batch's parameter list and
                            // also yields tvpParams, the parameter collection that is named next
                            // and then forwarded to execution.
                            RpcParameterBinder.BindTwo(
                                owner,
                                executionOptions,
                                rpcBatch.TableValuedParameters,
                                "@stmt",
                                out sql,
                                "@params",
                                out string? parms,
                                out var tvpParams);

                            // Strips leading and trailing NUL characters so terminator padding
                            // does not become part of the SQL; for example "SELECT 1\0" becomes
                            // "SELECT 1", and a statement made only of NULs becomes empty and
                            // falls through to the validation error.
                            sql = sql?.Trim('\0');

                            // Must run after binding and before execution, because it takes the
                            // @params declaration text together with the collection the binder
                            // produced, and that same collection is what the executor receives.
                            RpcParameterBinder.AssignParameterNames(owner, executionOptions, parms, tvpParams);
                            tvpParameters = tvpParams;
                                  
                            // A missing statement, or one left empty after trimming, is rejected
                            // with code itgenusr005.
                            if (!string.IsNullOrEmpty(sql))
                            {
                                // This overload receives no buffer pool, unlike the sp_prepare,
                                // cursor and handle overloads further down.
                                result   = ExecuteStatement(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        tdsServerContext,
                                        messageId,
                                        rpcBatch.WithRecompilation,
                                        rpcBatch.NoMetaData,
                                        rpcBatch.ReuseMetaData,
                                        sql,
                                        tvpParameters,
                                        isLastRpc,
                                        apiCallSpanStartInformation,
                                        cancellationToken);

                                // Leaves the inner switch; the break after the inner switch then
                                // leaves the outer one and control reaches the monitoring block.
                                break;
                            }
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenusr005",
                                DefaultUSqlTranslations.fenladex_uss_usr005_msg(owner, executionOptions));
                        }

                        // Executed through the same ExecuteStatement overload as sp_executesql;
                        // only the parameter names bound and the error code differ.
                        case SqlProcId.Sp_PrepExec:
                        {
                            RpcParameterBinder.BindThree(
                                owner,
                                executionOptions,
                                rpcBatch.TableValuedParameters,
                                "@handle",
                                out string? handle,
                                "@params",
                                out string? parms,
                                "@stmt",
                                out sql,
                                out var tvpParams);

                            // Same NUL trimming as for sp_executesql, so a statement of only NUL
                            // characters is rejected below.
                            sql = sql?.Trim('\0');

                            RpcParameterBinder.AssignParameterNames(owner, executionOptions, parms, tvpParams);
                            tvpParameters = tvpParams;

                            // A missing or empty statement raises itgenusr063 with the shared
                            // usr005 message.
                            if (!string.IsNullOrEmpty(sql))
                            {
                                result = ExecuteStatement(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    tdsServerContext,
                                        messageId,
                                    rpcBatch.WithRecompilation,
                                    rpcBatch.NoMetaData,
                                    rpcBatch.ReuseMetaData,
                                    sql,
                                    tvpParameters,
                                    isLastRpc,
                                    apiCallSpanStartInformation,
                                    cancellationToken);

                                break;
                            }
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenusr063",
                                DefaultUSqlTranslations.fenladex_uss_usr005_msg(owner, executionOptions));
                            }

                        // Binds four named values, then follows the sp_executesql pattern but
                        // calls the overload that also takes the buffer pool.
                        case SqlProcId.Sp_Prepare:
                            {
                                RpcParameterBinder.BindFour(
                                    owner,
                                    executionOptions,
                                    rpcBatch.TableValuedParameters,
                                    "@handle",
                                    out int? handle,
                                    "@params",
                                    out string? parms,
                                    "@stmt",
                                    out sql,
                                    "@options",
                                    out int? option,
                                    out var tvpParams);

                                sql = sql?.Trim('\0');

                                RpcParameterBinder.AssignParameterNames(owner, executionOptions, parms, tvpParams);
                                tvpParameters = tvpParams;

                                // A missing or empty statement raises itgenusr078 with the shared
                                // usr005 message.
                                if (!string.IsNullOrEmpty(sql))
                                {
                                    result = ExecuteStatement(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        tdsServerContext,
                                        messageId,
                                        rpcBatch.WithRecompilation,
                                        rpcBatch.NoMetaData,
                                        rpcBatch.ReuseMetaData,
                                        sql,
                                        tvpParameters,
                                        isLastRpc,
                                        pool,
                                        apiCallSpanStartInformation,
                                        cancellationToken);

                                    break;
                                }
                                throw new ValidationException(
                                    owner,
                                    executionOptions,
                                    "itgenusr078",
                                    DefaultUSqlTranslations.fenladex_uss_usr005_msg(owner, executionOptions));
                            }

                        // Binds cursor handle, operation type, row number and table name; the
                        // binder writes the parameter collection straight into tvpParameters.
                        case SqlProcId.Sp_Cursor:
                        {
                            RpcParameterBinder.BindFour(
                                owner,
                                executionOptions,
                                rpcBatch.TableValuedParameters,
                                "@cursor",
                                out int? cursorHandle,
                                "@optype",
                                out int? opType,
                                "@rownum",
                                out int? rowNum,
                                "@table",
                                out string? tableName,
                                out tvpParameters);

                            // Converts @optype to CloudPermissions only when present, so a missing
                            // value stays null and fails the check below.
                            var scrollOpt  = opType == null ? null : (CloudPermissions?)opType;

                            // Both the handle and the operation type are required; row number and
                            // table name are passed on as bound, even when null.
                            if (cursorHandle != null && scrollOpt != null)
                            {
                                result = ExecuteStatement(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    tdsServerContext,
                                    messageId,
                                    cursorHandle.Value,
                                    rpcBatch.WithRecompilation,
                                    rpcBatch.NoMetaData,
                                    rpcBatch.ReuseMetaData,
                                    scrollOpt.Value,
                                    rowNum,
                                    tableName!,
                                    tvpParameters,
                                    isLastRpc,
                                    pool,
                                    apiCallSpanStartInformation,
                                    cancellationToken);

                                // Set after the executor has been obtained and used only as
                                // monitoring text; for example handle 5 gives "sp_cursor 5".
                                sql = $"sp_cursor {cursorHandle}";
                                break;
                            }
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenusr066",
                                DefaultUSqlTranslations.fenladex_uss_usr005_msg(owner, executionOptions));
                        }

                        // Only @cursor is bound; a missing handle raises itgenusr067.
                        case SqlProcId.Sp_CursorClose:
                        {
                            RpcParameterBinder.BindOne(
                                owner,
                                executionOptions,
                                rpcBatch.TableValuedParameters,
                                "@cursor",
                                out int? cursorHandle,
                                out tvpParameters);

                            if (cursorHandle != null)
                            {
                                result = ExecuteStatement(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    tdsServerContext,
                                    messageId,
                                    cursorHandle.Value,
                                    tvpParameters,
                                    isLastRpc,
                                    pool,
                                    apiCallSpanStartInformation,
                                    cancellationToken);

                                // Monitoring text only; handle 7 gives "sp_cursorclose 7".
                                sql = $"sp_cursorclose {cursorHandle}";

                                break;
                            }
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenusr067",
                                DefaultUSqlTranslations.fenladex_uss_usr005_msg(owner, executionOptions));
                        }

                        // Rejected unconditionally with its own message key, before any parameter
                        // is bound.
                        case SqlProcId.Sp_CursorExecute:
                        {
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenusr068",
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_usr068_msg"));
                            }

                        // Binds cursor handle, fetch type, starting row and row count.
                        case SqlProcId.Sp_CursorFetch:
                        {
                            RpcParameterBinder.BindFour(
                                owner,
                                executionOptions,
                                rpcBatch.TableValuedParameters,
                                "@cursor",
                                out int? cursorHandle,
                                "@fetchtype",
                                out int? fetchType,
                                "@rownum",
                                out int? rowNum,
                                "@nrows",
                                out int? numRows,
                                out tvpParameters);

                            // An absent @fetchtype becomes the enum's default (zero) value instead
                            // of failing, so only the cursor handle is required for a fetch.
                            var optype = fetchType == null ? default(CloudRecordKind) : (CloudRecordKind)fetchType!;

                            if (cursorHandle != null)
                            {
                                // An absent @nrows is replaced by 20 rows; an explicit 0 stays 0
                                // because only null is substituted.
                                result = ExecuteStatement(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    tdsServerContext,
                                    messageId,
                                    rpcBatch.WithRecompilation,
                                    rpcBatch.NoMetaData,
                                    rpcBatch.ReuseMetaData,
                                    cursorHandle.Value,
                                    optype,
                                    rowNum,
                                    numRows ?? 20,
                                    tvpParameters,
                                    isLastRpc,
                                    pool,
                                    apiCallSpanStartInformation,
                                    cancellationToken);

                                // Monitoring text only; handle 5 gives "sp_cursorfetch 5".
                                sql = $"sp_cursorfetch {cursorHandle}";
                                break;
                            }
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenusr069",
                                DefaultUSqlTranslations.fenladex_uss_usr005_msg(owner, executionOptions));
                        }

                        // Binds six values; @rowcount is kept as a TableValuedParameter so both
                        // its value and its by-reference flag can be read below.
                        case SqlProcId.Sp_CursorOpen:
                        {
                            RpcParameterBinder.BindSix(
                                owner,
                                executionOptions,
                                rpcBatch.TableValuedParameters,
                                "@cursor",
                                out int? cursorHandleOut,
                                "@stmt",
                                out sql,
                                "@scrollopt",
                                out int? scrollOpt,
                                "@ccopt",
                                out int? concurrencyOpt,
                                "@rowcount",
                                out TableValuedParameter? rowCount,
                                "@paramdef",
                                out string? paramDef,
                                out tvpParameters);

                            // Same trimming and naming as sp_executesql, except the declaration
                            // text comes from @paramdef.
                            sql = sql?.Trim('\0');
                            RpcParameterBinder.AssignParameterNames(owner, executionOptions, paramDef, tvpParameters);

                            // Scroll and concurrency options are cast only when present; a null
                            // reaches the executor unchanged.
                            var cursorOptions  = scrollOpt == null ? null : (CloudAccessFlags?)scrollOpt;
                            var concurrencyOpt2 = concurrencyOpt == null ? null : (CloudArea?)concurrencyOpt;
                            // Converted through DataUtility.ConvertToInt32 only when the parameter
                            // exists; otherwise the executor gets null.
                            int? rowCount2      = rowCount == null ? null : DataUtility.ConvertToInt32(owner, executionOptions, rowCount.Value);
                            // A by-reference @rowcount marks the cursor as an output cursor; an
                            // absent parameter gives false.
                            var isOutputCursor = rowCount?.IsByRefValue ?? false;

                            // Only the statement is required; missing or empty text raises
                            // itgenusr070.
                            if (!string.IsNullOrEmpty(sql))
                            {
                                // Same overload as sp_cursorprepexec, but passes the literal true
                                // where that branch passes isPrepare, and false where that branch
                                // passes true.
                                result = ExecuteStatement(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    tdsServerContext,
                                    messageId,
                                    rpcBatch.WithRecompilation,
                                    rpcBatch.NoMetaData,
                                    rpcBatch.ReuseMetaData,
                                    sql,
                                    tvpParameters,
                                    true,
                                    cursorOptions,
                                    concurrencyOpt2,
                                    rowCount2,
                                    isOutputCursor,
                                    false,
                                    isLastRpc,
                                    pool,
                                    apiCallSpanStartInformation,
                                    cancellationToken);

                                break;
                            }
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenusr070",
                                DefaultUSqlTranslations.fenladex_uss_usr005_msg(owner, executionOptions));
                        }

                        // Binds cursor handle, option code and option value; the value stays an
                        // untyped object.
                        case SqlProcId.Sp_CursorOption:
                        {
                            RpcParameterBinder.BindThree(
                                owner,
                                executionOptions,
                                rpcBatch.TableValuedParameters,
                                "@cursor",
                                out int? cursorHandleOut,
                                "@code",
                                out int? cursorCode,
                                "@value",
                                out object? cursorValue,
                                out tvpParameters);

                            // Two separate checks: a missing handle raises itgenusr071 with the
                            // usr005 message, while a handle without a code raises itgenusr101
                            // with its own usr101 message; a null value is accepted.
                            if (cursorHandleOut != null)
                            {
                                if (cursorCode != null)
                                {
                                    result = ExecuteStatement(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        tdsServerContext,
                                        messageId,
                                        cursorHandleOut.Value,
                                        cursorCode.Value,
                                        cursorValue,
                                        tvpParameters,
                                        isLastRpc,
                                        pool,
                                        apiCallSpanStartInformation,
                                        cancellationToken);

                                    // Monitoring text only; handle 5 with code 2 gives
                                    // "sp_cursoroption 5 2".
                                    sql = $"sp_cursoroption {cursorHandleOut} {cursorCode}";
                                    break;
                                }
                                throw new ValidationException(
                                    owner,
                                    executionOptions,
                                    "itgenusr101",
                                    DefaultUSqlTranslations.fenladex_uss_usr101_msg(owner, executionOptions));
                                }
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenusr071",
                                DefaultUSqlTranslations.fenladex_uss_usr005_msg(owner, executionOptions));
                        }

                        // Binds eight values; here the statement is read from @statement rather
                        // than @stmt and the declaration from @params.
                        case SqlProcId.Sp_CursorPrepExec:
                        {
                            RpcParameterBinder.BindEight(
                                owner,
                                executionOptions,
                                rpcBatch.TableValuedParameters,
                                "@handle",
                                out int? handle,
                                "@cursor",
                                out int? cursorHandleOut,
                                "@params",
                                out string? paramDef,
                                "@statement",
                                out sql,
                                "@options",
                                out int? sql_execute_scroll_option_opt,
                                "@scrollopt",
                                out int? scrollOpt,
                                "@ccopt",
                                out int? concurrencyOpt,
                                "@rowcount",
                                out TableValuedParameter? rowCount,
                                out tvpParameters);

                            // Same trimming and naming steps as sp_cursoropen, applied before the
                            // options are derived.
                            sql = sql?.Trim('\0');
                            RpcParameterBinder.AssignParameterNames(owner, executionOptions, paramDef, tvpParameters);

                            var cursorOptions = scrollOpt == null ? null : (CloudAccessFlags?)scrollOpt;
                            var concurrencyOpt2 = concurrencyOpt == null ? null : (CloudArea?)concurrencyOpt;
                            int? rowCount2 = rowCount == null ? null : DataUtility.ConvertToInt32(owner, executionOptions, rowCount.Value);
                            var isOutputCursor = rowCount?.IsByRefValue ?? false;
                            // Compares the nullable int with 1: @options 1 gives true, while a
                            // null or any other value gives false.
                            var isPrepare = sql_execute_scroll_option_opt == 0x01;

                            // Only the statement is required; missing or empty text raises
                            // itgenusr072.
                            if (!string.IsNullOrEmpty(sql))
                            {
                                // Same overload as sp_cursoropen, with the prepare flag taken from
                                // @options and the following flag set to true.
                                result = ExecuteStatement(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    tdsServerContext,
                                    messageId,
                                    rpcBatch.WithRecompilation,
                                    rpcBatch.NoMetaData,
                                    rpcBatch.ReuseMetaData,
                                    sql,
                                    tvpParameters,
                                    isPrepare,
                                    cursorOptions,
                                    concurrencyOpt2,
                                    rowCount2,
                                    isOutputCursor,
                                    true,
                                    isLastRpc,
                                    pool,
                                    apiCallSpanStartInformation,
                                    cancellationToken);

                                break;
                            }
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenusr072",
                                DefaultUSqlTranslations.fenladex_uss_usr005_msg(owner, executionOptions));
                        }

                        // Rejected unconditionally with its own message key, before any parameter
                        // is bound.
                        case SqlProcId.Sp_CursorPrepare:
                        {
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenusr073",
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_usr073_msg"));
                            }

                        // Binds @handle and, when it is present, sends it to the ExecuteRpc
                        // overload taking an integer handle, whereas sp_unprepare with the same
                        // argument shape goes to ExecuteStatement.
                        case SqlProcId.Sp_CursorUnprepare:
                        {
                            RpcParameterBinder.BindOne(
                                owner,
                                executionOptions,
                                rpcBatch.TableValuedParameters,
                                "@handle",
                                out int? cursorHandle,
                                out tvpParameters);

                            if (cursorHandle != null)
                            {
                                result = ExecuteRpc(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    tdsServerContext,
                                    messageId,
                                    rpcBatch.WithRecompilation,
                                    rpcBatch.NoMetaData,
                                    rpcBatch.ReuseMetaData,
                                    cursorHandle.Value,
                                    tvpParameters,
                                    isLastRpc,
                                    pool,
                                    apiCallSpanStartInformation,
                                    cancellationToken);

                                // Monitoring text only; handle 3 gives "sp_cursorunprepare 3".
                                sql = $"sp_cursorunprepare {cursorHandle}";

                                break;
                            }
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenusr074",
                                DefaultUSqlTranslations.fenladex_uss_usr005_msg(owner, executionOptions));
                        }

                        // Rejected unconditionally with its own message key.
                        case SqlProcId.Sp_Execute:
                        {
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenusr075",
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_usr075_msg"));
                            }

                        // Rejected unconditionally with its own message key.
                        case SqlProcId.Sp_PrepExecRpc:
                        {
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenusr076",
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_usr076_msg"));
                            }

                        // Binds @handle only; a missing handle raises itgenusr077.
                        case SqlProcId.Sp_Unprepare:
                        {
                            RpcParameterBinder.BindOne(
                                owner,
                                executionOptions,
                                rpcBatch.TableValuedParameters,
                                "@handle",
                                out int? cursorHandle,
                                out tvpParameters);

                            if (cursorHandle != null)
                            {
                                result = ExecuteStatement(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    tdsServerContext,
                                    messageId,
                                    rpcBatch.WithRecompilation,
                                    rpcBatch.NoMetaData,
                                    rpcBatch.ReuseMetaData,
                                    cursorHandle.Value,
                                    tvpParameters,
                                    isLastRpc,
                                    pool,
                                    apiCallSpanStartInformation,
                                    cancellationToken);

                                // Monitoring text only; handle 3 gives "sp_unprepare 3".
                                sql = $"sp_unprepare {cursorHandle}";

                                break;
                            }
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenusr077",
                                DefaultUSqlTranslations.fenladex_uss_usr005_msg(owner, executionOptions));
                        }
                        // ReSharper restore BadPreprocessorIndent, AccessToModifiedClosure
                        default:
                        {
                            // Any other ID, including numbers outside the enum, is rejected, with
                            // its numeric value inserted into the usr079 message through
                            // StringifyFormat.FormatSafe.
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenusr079",
                                StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_usr079_msg_par1"),
                                    (ushort)sqlProcId));
                        }
                    }

                    // Reached only after a non-throwing inner branch has assigned result and
                    // tvpParameters.
                    break;
                }

                // Name-only calls skip parameter binding: the whole parameter list is forwarded
                // unchanged and is also what the monitoring listing shows.
                case null:
                {
                    // Left null so the monitoring block reports the procedure name instead of
                    // statement text.
                    sql = null;
                    tvpParameters = rpcBatch.TableValuedParameters;

                    // An empty or missing procedure name raises itgenusr058.
                    if (!string.IsNullOrEmpty(sqlProcName))
                    {
                        result = ExecuteRpc(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            tdsServerContext,
                            messageId,
                            rpcBatch.WithRecompilation,
                            rpcBatch.NoMetaData,
                            rpcBatch.ReuseMetaData,
                            sqlProcName,
                            tvpParameters,
                            isLastRpc,
                            apiCallSpanStartInformation,
                            cancellationToken);

                        break;
                    }
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenusr058",
                        DefaultUSqlTranslations.fenladex_uss_usr058_msg(owner, executionOptions));
                }
            }

            // Monitoring is updated before any token of this batch is yielded; when no sink is
            // given, the text is not built at all.
            if (monitoring != null)
            {
                // Each entry already ends with a newline, so this extra one leaves a blank line
                // between the entries of consecutive batches.
                if (monitoringSql.Length > 0)
                {
                    monitoringSql.AppendLine();
                }

                if (monitoringSqlArgs.Length > 0)
                {
                    monitoringSqlArgs.AppendLine();
                }

                if (rpcCount > 1)
                {
                    monitoringSql.AppendLine($"-- RPC {rpcIndex:N0} --");
                    monitoringSqlArgs.Append($"/* RPC {rpcIndex:N0}: */");
                }

                // Reports the first available of: statement or description text, procedure name,
                // numeric ID with its enum name, or the translated unknown-statement text.
                if (!string.IsNullOrEmpty(sql))
                {
                    monitoringSql.AppendLine(sql);
                }
                else if (!string.IsNullOrEmpty(sqlProcName))
                {
                    monitoringSql.AppendLine(sqlProcName);
                }
                else if (sqlProcId != null)
                {
                    // Enum.GetName returns null for a value the enum does not define, which leaves
                    // the parentheses empty.
                    monitoringSql.AppendLine($"ProcID {sqlProcId} ({Enum.GetName(sqlProcId.Value)})");
                }
                else
                {
                    monitoringSql.AppendLine(DefaultUSqlTranslations.fenladex_uss_unknown_statement(owner, executionOptions));
                }

                // Lists each parameter on its own line using the string forms of its metadata and
                // value.
                if (tvpParameters.Count > 0)
                {
                    foreach (var tvp in tvpParameters)
                    {
                        monitoringSqlArgs.AppendLine($"{tvp.ParameterMetadata} = {tvp.Value}");
                    }
                }

                // Called once per batch with the cumulative text; every other argument is passed
                // as null, false or the database id.
                await monitoring.SetMonitoredRequestSqlData(
                    owner,
                    executionOptions,
                    tdsServerRequest,
                    monitoringSql.ToString(),
                    monitoringSqlArgs.ToString(),
                    null,
                    null,
                    databaseUid,
                    null,
                    null,
                    null,
                    false).ConfigureAwait(false);
            }

            // Forwards the executor's tokens in order; an exception from the executor ends the
            // whole enumeration, so later batches are never handled.
            await foreach (var token in result.ConfigureAwait(false))
            {
                yield return token;
            }

            // Advances only after the batch's tokens are exhausted, so the next pass uses the next
            // index for its header and last-batch test.
            rpcIndex++;
        }
    }
}
