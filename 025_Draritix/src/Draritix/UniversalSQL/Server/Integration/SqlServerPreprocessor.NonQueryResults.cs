/*
 * Builds TDS token streams for fixed-shape result sets, each as a lazy async iterator that yields
 * one ColMetadataToken first and then zero or more RowTokens bound to that metadata. Nothing runs
 * until a consumer enumerates, so any awaited lookup happens only after the metadata token has
 * already been handed out. The three methods share this pattern but not state: database names come
 * from the server context, while the id result is a constant list.
 */
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace Draritix.UniversalSQL.Server.Integration
{
    /// <summary>
    /// Preprocessor for SQL statements to support the SQL Server methods.
    /// </summary>
    internal static partial class SqlServerPreprocessor
    {
        public static async IAsyncEnumerable<Token> GetExecuteNonQueryResults(GlobalState owner,
            ExecutionOptions? executionOptions,
            TdsServerContext tdsServerContext,
            ITdsServerHelper serverHelper)
        {
            // Four nvarchar(2000) columns, two unnamed plus "name" and "value"; the second differs
            // from the others only in its final flag.
            var databaseRow = new ColMetadataToken(null,
                                     new List<ColumnDataInfo>
                                             {
                                                 TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 2000, true),
                                                 TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 2000, false),
                                                 TdsDataModel.NewNVarCharColumn(owner, executionOptions, "name", 2000, true),
                                                 TdsDataModel.NewNVarCharColumn(owner, executionOptions, "value", 2000, true)
                                             });

            yield return
                databaseRow;

            // Awaited after the metadata is yielded, so a consumer sees the column layout before
            // this lookup can fail.
            var currentDatabase = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

            // A null current database ends the stream with this exception; otherwise the stream
            // ends with metadata only, since no rows are produced.
            if (currentDatabase == null)
            {
                throw new DraritixTdsException(owner, executionOptions, "itgenssr077", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"));
            }
        }

        public static async IAsyncEnumerable<Token> GetDatabaseNamesResult(GlobalState owner,
        ExecutionOptions? executionOptions,
        TdsServerContext tdsServerContext,
        ITdsServerHelper serverHelper)
        {
            var databaseRow = new ColMetadataToken(null,
                                         new List<ColumnDataInfo>
                                             {
                                                 TdsDataModel.NewNVarCharColumn(owner, executionOptions, "name", 2000, false)
                                             });

            yield return
                databaseRow;

            // Row order follows the enumeration order of the returned Values collection.
            var databases = await tdsServerContext.GetDatabases(owner, executionOptions, serverHelper);

            foreach (var d in databases
                                    .Values
                                    .Where(d => !d.IsSystemDatabase))
            {
                // Each row passes the same metadata token, so its single value must line up with
                // the one "name" column.
                yield return
                    new RowToken(owner, executionOptions, databaseRow, new object[] { d.Name });
            }
        }

        public static async IAsyncEnumerable<Token> GetDatabaseIdResults(GlobalState owner,
            ExecutionOptions? executionOptions,
            TdsServerContext tdsServerContext,
            ITdsServerHelper serverHelper)
        {
            var databaseRow = new ColMetadataToken(null,
                                     new List<ColumnDataInfo>
                                         {
                                             TdsDataModel.NewInt4Column(owner, executionOptions, "", false)
                                         });

            yield return
                databaseRow;

            // Fixed values, always emitted as three single-column int4 rows in this order: 1, 3,
            // 4.
            int[] oids =
                [
                    1,
                    3,
                    4
                ];

            foreach (var o in oids)
            {
                yield return
                    new RowToken(owner, executionOptions, databaseRow, new object[] { o });
            }
        }
    }
}
