/*
 * Turns TDS transaction manager requests into engine transaction calls and environment-change
 * tokens, and streams cursor rows to the client as row tokens. GetTransactionEnvChangeTokensAsync
 * picks a branch by payload type and runs the engine step on the server context before it yields
 * the matching token, because the token carries the descriptor the context takes or releases after
 * that step. ReadCursorData pulls up to a fetch count of rows from a result cursor and adds a
 * trailing cell of 1 to each row. When the cursor's columns don't all match, it remaps them. It
 * adds each row sent to a counter kept on the shared result source.
 */
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Payloads.TransactionManager;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.EnvChange;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using Microsoft.Data.Tools.TdsLib.Tokens.Done;
namespace Draritix.UniversalSQL.Server;

/// <summary>
/// UniversalSQL TDS Server.
/// </summary>
/// <remarks>
/// Procedure calls:
/// <ul>
///   <li>cursor procedure support: sp_cursoropen, sp_cursorclose, sp_cursorfetch, sp_cursor, sp_cursoroption</li>
/// </ul>
/// </remarks>
public partial class TdsServer: IDisposable
{
    public async IAsyncEnumerable<Token>                  GetTransactionEnvChangeTokensAsync(
        GlobalState                            owner
    ,   ExecutionOptions                       executionOptions
    ,   TransactionManagerPayload              payload
    ,   ByteBufferPools                        pool
    ,   TdsServerContext tdsServerContext
    ,   SqlExecutionStep         sqlExecutionStep
        )
    {
        // Respond to the transaction manager request
        switch (payload)
        {
            // Answered from a one-byte buffer alone, with no engine call.
            case GetDtcAddressTransactionManagerPayload:
                yield return new TransactionManagerAddressEnvChangeToken(ByteBuffer.CreateWithPooling(owner, executionOptions, pool, new byte[] { 0x00 }));

                break;

            case BeginTransactionManagerPayload:
                // The begin must finish before TakeTransactionDescriptor so the token carries the
                // new transaction's descriptor.
                await tdsServerContext.BeginTransactionOnEngine(owner, executionOptions, sqlExecutionStep, ServerHelper).ConfigureAwait(false);

                yield return new BeginTransactionEnvChangeToken(owner, executionOptions, pool, tdsServerContext.TakeTransactionDescriptor());
                break;

            case CommitTransactionManagerPayload commitTransactionManagerPayload:
                // The descriptor is released only after the engine commit, so the commit token
                // names the transaction that just ended.
                await tdsServerContext.EndTransactionOnEngine(owner, executionOptions, sqlExecutionStep, ServerHelper).ConfigureAwait(false);

                yield return new CommitTransactionEnvChangeToken(owner, executionOptions, pool, tdsServerContext.ReleaseTransactionDescriptor());
                
                // Start new transaction if we should continue to processs DML.
                if (commitTransactionManagerPayload.StartNewTransaction)
                {
                    // The begin token is yielded after the commit token, so the client sees the
                    // old transaction close before the new one opens.
                    await tdsServerContext.BeginTransactionOnEngine(owner, executionOptions, sqlExecutionStep, ServerHelper).ConfigureAwait(false);

                    yield return new BeginTransactionEnvChangeToken(owner, executionOptions, pool, tdsServerContext.TakeTransactionDescriptor());
                }

                break;

            case RollbackTransactionManagerPayload rollbackTransactionManagerPayload:
                // Passes TransactionCompletion.Rollback, which the commit branch leaves out;
                // otherwise the sequence matches the commit branch.
                await tdsServerContext.EndTransactionOnEngine(owner, executionOptions, sqlExecutionStep, ServerHelper, TransactionCompletion.Rollback).ConfigureAwait(false);

                yield return new RollbackTransactionEnvChangeToken(owner, executionOptions, pool, tdsServerContext.ReleaseTransactionDescriptor());

                // Start new transaction if we should continue to processs DML.
                if (rollbackTransactionManagerPayload.StartNewTransaction)
                {
                    await tdsServerContext.BeginTransactionOnEngine(owner, executionOptions, sqlExecutionStep, ServerHelper).ConfigureAwait(false);

                    yield return new BeginTransactionEnvChangeToken(owner, executionOptions, pool, tdsServerContext.TakeTransactionDescriptor());
                }
                break;
        }

        // Reached after every branch, so a payload type that matches no case yields only this
        // token.
        yield return new DoneToken(DoneStatus.Final, 0, 0);
    }

    internal static async IAsyncEnumerable<Token> ReadCursorData(
        GlobalState                            owner
    ,   ExecutionOptions                       executionOptions
        , TdsVersion tdsVersion
        , int nrows
        , AddressBlocking.ResultCursor       cursor
        , CursorResultSource           cursorRowCount
    )
    {
        // Row tokens use unique identifiers only for TDS 7.3B or later.
        bool useUniqueIdentifiers = tdsVersion.AtLeast(TdsVersion.V7_3B);

        SparseArrayPool? objectPoolFactory = executionOptions.GetSparseArrayObjectPool();

        int useRows;

        // A fetch count of 0 becomes 20 rows. A negative count leaves the loop below with nothing
        // to run.
        if (nrows == 0)
        {
            // Default batch data cursor fetch size, so when UPD, etc. it will pass this.
            useRows = 20;
        }
        else
        {
            useRows = nrows;
        }

        // This one-cell array holding 1 is built once and concatenated onto every row in the
        // matching-columns path.
        ISparseArray lastRowPailArray = SparseArray.CreateWithPooling(owner, executionOptions, objectPoolFactory, 1);
        lastRowPailArray[0] = 1;

        for (int i = 0; i < useRows; i++)
        {
            // The loop stops early when the cursor runs out, so fewer than useRows rows may be
            // sent.
            if (!cursor.MoveNext())
            {
                break;
            }

            ISparseArray cursorRowPailArray = cursor.Current;

            if (cursor.AllColumnsMatch)
            {
                ISparseArray concatenatedPailArray = MultiSparseArray.ConcatRows(owner, executionOptions, cursorRowPailArray, lastRowPailArray);

                yield return new RowToken(owner, executionOptions, cursor.ColMetadata, concatenatedPailArray, useUniqueIdentifiers, "ReadCursorData");
            }
            else
            {
                // Sized one past the mapped columns so the last slot holds the trailing 1. For
                // example, a map of 3 columns gives length 4: slots 0 to 2 hold data and slot 3
                // holds 1.
                ISparseArray reorderedPailArray = SparseArray.CreateWithPooling(owner, executionOptions, 0, cursor.ColumnMap.Count + 1, objectPoolFactory);

                // Don't include the hidden columns.
                foreach (int index in cursorRowPailArray.GetUsedPositions())
                {
                    // Positions missing from ColumnMap are dropped.
                    if (cursor.ColumnMap.TryGetValue(index, out int newIndex))
                    {
                        object? cursorCell = cursorRowPailArray[index];
                        reorderedPailArray[newIndex] = cursorCell;
                    }
                }

                reorderedPailArray[reorderedPailArray.Length - 1] = 1;

                // The source row goes back to the pool only in this path, after its cells are
                // copied out.
                objectPoolFactory?.Return(owner, executionOptions, cursorRowPailArray);

                yield return new RowToken(owner, executionOptions, cursor.ColMetadata, reorderedPailArray, useUniqueIdentifiers, "ReadCursorData");
            }

            // The count lives on the result source, so it keeps growing across calls for the same
            // cursor.
            cursorRowCount.RowsSent++;

            // A progress trace is written at each multiple of 10000, such as 10000 and 20000.
            if (cursorRowCount.RowsSent % 10000 == 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Draritix UniversalSQL returned {cursorRowCount.RowsSent:N0} rows so far.", "itgenusr100", LoggingLevel.Info, null, null, null, cursorRowCount.RowsSent, LoggingTags.UniversalSqlServerTags);
            }
        }
    }
}
