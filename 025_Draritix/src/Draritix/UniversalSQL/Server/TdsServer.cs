/*
 * Ends the TLS upgrade of a TDS connection and turns a positioned cursor update into a
 * parameterized UPDATE statement. ExecutePositionedUpdate gets the key columns either from the
 * cursor or by resolving the table. It sorts the client's parameters into key columns for the
 * WHERE clause and other columns for the SET clause, and reports any problem as a single error
 * token. Otherwise it runs the statement through ExecuteQuery and copies the count from a
 * ROWS_AFFECTED row into rowCount. Only error tokens from that execution are passed on to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace Draritix.UniversalSQL.Server;

public partial class TdsServer : IDisposable
{
    /// <summary>
    /// Tries to upgrade the connection to TDS using TLS encryption.
    /// </summary>
    private async Task EndTLS(
        Basics.GlobalState
            owner,
        ExecutionOptions
            executionOptions,
        TdsVersion
            tdsVersion
    )
    {
        // Failures keep propagating; the try exists only to attach context to the exception on its
        // way out.
        try
        {
            await Connection.EndTLS(
                    owner,
                    executionOptions,
                    tdsVersion
                )
                .DisabledConfigureAwait();
        }
        catch (Exception e)
        {
            // Records the TDS version under a fixed key in the exception's Data, so a handler
            // further up can tell which version the handshake was ending with.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-endtls-version", tdsVersion);

            // A bare throw keeps the original stack trace, which rethrowing the variable would
            // reset.
            throw;
        }
    }

    /// <summary>
    /// Whether the placeholder is a single '@' followed by letters, digits and underscores only.
    /// </summary>
    private static bool IsPlainParameterName(string placeholder)
    {
        // For example "@qty" passes, while "@" (too short), "@@qty" (second '@') and "@a-b"
        // (hyphen) fail. char.IsLetterOrDigit also accepts non-ASCII letters.
        return placeholder.Length > 1 &&
               placeholder[0] == '@' &&
               placeholder.Skip(1).All(c => char.IsLetterOrDigit(c) || c == '_');
    }

    /// <summary>
    /// Executes a positioned update on a row of the fetch buffer of a cursor, identifying the row by the primary key.
    /// </summary>
    /// <param name="owner">Owner of the execution.</param>
    /// <param name="executionOptions">Execution options to use.</param>
    /// <param name="sqlExecutionStep">Parent step to use.</param>
    /// <param name="tdsServerContext">Context to use.</param>
    /// <param name="cursor">Cursor holding the fetch buffer.</param>
    /// <param name="rowNumber">Number of the row in the fetch buffer to update.</param>
    /// <param name="table">Table to update.</param>
    /// <param name="values">Values to assign and to identify the row with.</param>
    /// <param name="rowCount">Receives the number of rows affected.</param>
    /// <param name="cancellationToken">Cancellation token for aborted requests.</param>
    private async IAsyncEnumerable<Token> ExecutePositionedUpdate(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        TdsServerContext tdsServerContext,
        AddressBlocking.ResultCursor cursor,
        int rowNumber,
        string table,
        TableValuedParameters values,
        CursorResultSource rowCount,
        [EnumeratorCancellation]
        CancellationToken
            cancellationToken
    )
    {
        // These three are filled from one of two sources below and, together with the parameters,
        // form the statement text.
        string catalog;
        string layer;
        IReadOnlyList<string> primaryKeyColumns;

        // Column names on the cursor are taken as the key columns, and the cursor's name and
        // description become the two parts of the target name. Without them, the table is resolved
        // to get the same three values.
        if (cursor.ColumnNames.Count > 0)
        {
            catalog = cursor.CursorName;
            layer = cursor.CursorDescription;
            primaryKeyColumns = cursor.ColumnNames;
        }
        else
        {
            (catalog, layer, primaryKeyColumns) =
                await ResolveSchemaObjectKeys(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        tdsServerContext,
                        table
                    )
                    .ConfigureAwait(false);
        }

        // Only the first problem found is kept; each later check runs only while this is still
        // null.
        string? keyProblem = null;

        if (primaryKeyColumns.Count == 0)
        {
            keyProblem = $"A positioned update needs a table with a primary key to identify the row with, and '{table}' " +
                         "has none.";
        }

        // The fetched row is only tested for existence; the values written and matched come from
        // the parameters, not from the buffer.
        ISparseArray? fetched = cursor.GetRow(rowNumber);

        if (keyProblem == null && fetched == null)
        {
            keyProblem =
                $"The fetch buffer of the cursor holds no row {rowNumber} to update.";
        }

        StringBuilder assigned = new();
        StringBuilder identified = new();

        List<TableValuedParameter> remainingParameters = new(
            values.Count
        );

        List<TableValuedParameter> keyParameters = new(
            values.Count
        );

        if (keyProblem == null)
        {
            foreach (TableValuedParameter parameter in values)
            {
                // A parameter is metadata like '@name nvarchar(100)' with the type being free text.

                string placeholder = parameter.ParameterMetadata.Split(
                    ' ',
                    StringSplitOptions.None
                )[0];

                // With the metadata "@qty int" the placeholder is "@qty" and the column is "qty".
                // Once the check below passes, exactly one '@' was removed.
                string columnName = placeholder.TrimStart(
                    '@'
                );

                // The column name is spliced into the SQL text, not bound, so anything beyond
                // letters, digits and underscores is rejected before it can reach the statement.
                if (!IsPlainParameterName(
                        placeholder
                    ))
                {
                    keyProblem = $"A positioned update needs parameter names made of letters, digits and underscores " +
                                 $"after a single '@', and '{placeholder}' is not one.";

                    break;
                }

                // Matching ignores case, so a parameter "@ID" counts as the key column "id".
                if (primaryKeyColumns.Any(
                        b => string.Equals(
                            b,
                            columnName,
                            StringComparison.OrdinalIgnoreCase
                        )
                    ))
                {
                    // the key identifies the row, it does not change it.

                    if (identified.Length > 0)
                    {
                        identified.Append(
                            " and "
                        );
                    }

                    identified.Append(
                            columnName
                        )
                        .Append(
                            " = "
                        )
                        .Append(
                            placeholder
                        );

                    // Key parameters are kept apart so they can be bound after the assigned ones,
                    // in the order the statement uses them.
                    keyParameters.Add(
                        parameter
                    );
                }
                else
                {
                    if (assigned.Length > 0)
                    {
                        assigned.Append(
                            ", "
                        );
                    }

                    assigned.Append(
                            columnName
                        )
                        .Append(
                            " = "
                        )
                        .Append(
                            placeholder
                        );

                    remainingParameters.Add(
                        parameter
                    );
                }
            }

            if (keyProblem == null)
            {
                // The row can only be found through the key, so a request with no key parameter is
                // an error that lists every key column.
                if (identified.Length == 0)
                {
                    keyProblem = $"A positioned update identifies the row by the primary key of the table, so the client " +
                                 $"has to send a value for {string.Join(", ", primaryKeyColumns)}.";
                }
                else if (assigned.Length == 0)
                {
                    // With nothing to assign, no statement is run: zero rows are reported and no
                    // error is raised.
                    rowCount.RowsAffected = 0;

                    yield break;
                }
            }
        }

        if (keyProblem != null)
        {
            // The problem text goes to the client as one error token naming sp_cursor, and no
            // statement is executed.
            yield return new ErrorToken(
                owner,
                executionOptions,
                49013,
                0x00,
                16,
                keyProblem,
                ServerHelper.ServerHostName,
                null,
                1,
                "sp_cursor",
                null
            );

            yield break;
        }

        // With catalog "sales", layer "orders" and parameters "@id int" (key) and "@qty int", this
        // yields "update sales.orders set qty = @qty where id = @id".
        string positioned =
            $"update {catalog}.{layer} set {assigned} where {identified}";

        // The parameters are passed as the SET ones followed by the key ones, matching the order
        // of their placeholders in the statement.
        await foreach (Token token in ExecuteQuery(
                               tdsServerContext,
                               positioned,
                               true,
                               false,
                               false,
                               new TableValuedParameters(
                                   remainingParameters.Concat(
                                       keyParameters
                                   )
                               ),
                               false,
                               owner,
                               executionOptions,
                               sqlExecutionStep,
                               cancellationToken
                           )
                           .ConfigureAwait(false))
        {
            // Only a row with exactly one column named ROWS_AFFECTED and a non-null first value is
            // read as the count; other rows are ignored.
            if (token is RowToken row &&
                row.Metadata.ColumnMetaData.Count == 1 &&
                string.Equals(
                    row.Metadata.ColumnMetaData[0]
                        .ColumnName,
                    "ROWS_AFFECTED",
                    StringComparison.OrdinalIgnoreCase
                ) &&
                row.Data.FirstOrDefault() is
                    { } rowsAffected)
            {
                long affected = Convert.ToInt64(
                    rowsAffected,
                    CultureInfo.InvariantCulture
                );

                // A negative count is reported as 1 row, and other values are cast as they are: -1
                // becomes 1 and 3 stays 3.
                rowCount.RowsAffected = affected < 0L
                    ? 1u
                    : (uint)affected;
            }
            else if (token is ErrorToken errorToken)
            {
                // Errors from the statement are forwarded, while its other tokens, such as
                // metadata and completion tokens, are not passed on.
                yield return errorToken;
            }
        }
    }
}
