/*
 * Holds three cursor and name-lookup helpers of the TDS server. CursorFetchTokens moves a result
 * cursor to a requested row and then streams the tokens that ReadCursorData produces for the
 * following rows. The two Resolve methods split a dotted reference into database, schema and
 * object names. They look these names up in the database and schema catalogs of the server
 * context. They return the catalog's own names and the primary key columns for tables, or fixed
 * fallback values when nothing matches.
 */
using System.Text.RegularExpressions;

using Draritix.Basics;
using Draritix.UniversalSQL.Server.DataModel;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;

namespace Draritix.UniversalSQL.Server;

/// <summary>
/// A TDS protocol server executing the Draritix UniversalSQL language and returning 
/// the results from Draritix Data Providers.
/// </summary>
public partial class TdsServer
  : IDisposable
{
    /// <summary>
    /// Produces the tokens of a cursor fetch, starting at the requested row.
    /// </summary>
    private async IAsyncEnumerable<Token> CursorFetchTokens(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        AddressBlocking.ResultCursor cursor,
        int firstRowWanted,
        int nrows,
        CursorResultSource cursorRowCount,
        TdsVersion tdsVersion)
    {
        // Row numbers start at 1, so a wanted row of 0 or below is treated as the first row.
        int firstRow = Math.Max(firstRowWanted, 1);

        // A cursor only moves forward, so a fetch at or before its current row needs a restart
        // before it can reach that row again.
        if (cursor.RowNumber >= firstRow)
        {
            cursor.Restart(owner, executionOptions, sqlExecutionStep);
        }

        // With RowNumber taken as the last row consumed, RowNumber 3 and firstRow 10 give 6 rows
        // to skip, so the next row read is row 10.
        int rowsToSkip = firstRow - cursor.RowNumber - 1;

        // Advance reports how many rows it actually skipped. A smaller count means the result ends
        // before the requested row, so the fetch yields no tokens at all.
        if (rowsToSkip > 0 && cursor.Advance(rowsToSkip) < rowsToSkip)
        {
            yield break;
        }

        // nrows limits how many rows ReadCursorData reads from the now-positioned cursor.
        await foreach (Token token in ReadCursorData(owner, executionOptions, tdsVersion, nrows, cursor, cursorRowCount).ConfigureAwait(false))
        {
            yield return token;
        }
    }

    /// <summary>
    /// Determines the database, schema, object and primary key columns of the table
    /// referenced in the <paramref name="sqlStatement" />, to be used
    /// for information names like <c>sys.columns</c>.
    /// </summary>
    private async Task<(string, string, string, IReadOnlyList<string>)> ResolveDatabaseObjectKeys(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        TdsServerContext tdsServerContext,
        string sqlStatement)
    {
        // Pulls table references out of the statement text with the parser's search pattern.
        MatchCollection searchMatch =
            AddressBlocking.ReferenceParser.SqlSearchRegex.Matches(sqlStatement);

        // Only a statement with exactly one reference is resolved. With zero matches or several,
        // it drops to the fallback at the end.
        if (searchMatch.Count == 1)
        {
            string[] buildingBlocks = AddressBlocking.ReferenceParser.ParseReference(searchMatch[0].Groups["reference"].Value);

            if (buildingBlocks.Length > 0)
            {
                // Parts are read from the right. For example, "db.dbo.Orders" gives table Orders,
                // schema dbo and database db. A bare "Orders" gives the current database and no
                // schema.
                string tableName = buildingBlocks[buildingBlocks.Length - 1];

                string schemaName =
                    buildingBlocks.Length > 1 ? buildingBlocks[buildingBlocks.Length - 2] : null;

                string databaseName =
                    buildingBlocks.Length > 2 ? buildingBlocks[buildingBlocks.Length - 3] : tdsServerContext.CurrentDatabase;

                IDictionary<string, TdsServerDatabase> tdsServerDatabases =
                    await tdsServerContext.GetDatabases(owner, executionOptions, sqlExecutionStep, ServerHelper)
                    .ConfigureAwait(false);

                // An unknown database name skips the search and returns the fallback.
                if (tdsServerDatabases.TryGetValue(databaseName, out TdsServerDatabase tdsServerDatabase))
                {
                    foreach (TdsServerSchema<TdsServerObject> link in (await tdsServerDatabase.GetObjects(owner, executionOptions, sqlExecutionStep, ServerHelper).ConfigureAwait(false))
                                 .Values)
                    {
                        // Schema names compare case-insensitively. With no schema given, every
                        // schema is searched and the first one in enumeration order that holds the
                        // table wins.
                        if (schemaName != null && !string.Equals(link.Name, schemaName, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        if (link.Objects.TryGetValue(tableName, out TdsServerObject tdsServerObject))
                        {
                            // Only tables carry primary keys. Other objects, such as views, report
                            // an empty key list.
                            IReadOnlyList<string> primaryKeyColumns =
                                tdsServerObject is TdsServerTable tdsServerTable
                                ? tdsServerTable.PrimaryKeyColumns
                                : Array.Empty<string>();

                            // Returns the names as stored in the catalog, not as typed in the
                            // statement.
                            return
                                (
                                    tdsServerDatabase.Name,
                                    link.Name,
                                    tdsServerObject.Name,
                                    primaryKeyColumns);
                        }
                    }
                }
            }
        }

        // Fallback when no single reference resolves: the current database, the literal name "x"
        // for schema and object, and no key columns.
        return
            (
                tdsServerContext.CurrentDatabase,
                "x",
                "x",
                (IReadOnlyList<string>)Array.Empty<string>());
    }

    private async Task<(string, string, IReadOnlyList<string>)> ResolveSchemaObjectKeys(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        TdsServerContext tdsServerContext,
        string qualifiedName)
    {
        // A null or empty name skips the lookup and goes straight to the empty result.
        if (!string.IsNullOrEmpty(qualifiedName))
        {
            string[] buildingBlocks = AddressBlocking.ReferenceParser.ParseReference(qualifiedName);

            if (buildingBlocks.Length > 0)
            {
                string tableName = buildingBlocks[buildingBlocks.Length - 1];

                string schemaName =
                    buildingBlocks.Length > 1 ? buildingBlocks[buildingBlocks.Length - 2] : null;

                // The database part only picks where to search. This method returns just the
                // schema and object names.
                string databaseName =
                    buildingBlocks.Length > 2 ? buildingBlocks[buildingBlocks.Length - 3] : tdsServerContext.CurrentDatabase;

                IDictionary<string, TdsServerDatabase> tdsServerDatabases =
                    await tdsServerContext.GetDatabases(owner, executionOptions, sqlExecutionStep, ServerHelper)
                    .ConfigureAwait(false);

                if (tdsServerDatabases.TryGetValue(databaseName, out TdsServerDatabase tdsServerDatabase))
                {
                    foreach (TdsServerSchema<TdsServerObject> link in (await tdsServerDatabase.GetObjects(owner, executionOptions, sqlExecutionStep, ServerHelper).ConfigureAwait(false))
                                 .Values)
                    {
                        if (schemaName != null && !string.Equals(link.Name, schemaName, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        if (link.Objects.TryGetValue(tableName, out TdsServerObject tdsServerObject))
                        {
                            IReadOnlyList<string> primaryKeyColumns =
                                tdsServerObject is TdsServerTable tdsServerTable
                                ? tdsServerTable.PrimaryKeyColumns
                                : Array.Empty<string>();

                            return
                                (
                                    link.Name,
                                    tdsServerObject.Name,
                                    primaryKeyColumns);
                        }
                    }
                }
            }
        }

        // An unresolved name yields empty schema and object names and no key columns.
        return
            (
                string.Empty,
                string.Empty,
                (IReadOnlyList<string>)Array.Empty<string>());
    }
}
