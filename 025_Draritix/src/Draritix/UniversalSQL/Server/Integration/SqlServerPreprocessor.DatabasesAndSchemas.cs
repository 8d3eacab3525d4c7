/*
 * Streams three small result sets as token sequences: the list of databases, one schema row per
 * database, and the name of the current database. Each method first yields a column metadata token
 * and then row tokens that point back to it, so row values must match the column order. The
 * metadata is yielded before any lookup, so it reaches the consumer even if the later lookup
 * fails. All data comes from the server context, queried with the same owner, options and helper.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace Draritix.UniversalSQL.Server.Integration
{
    /// <summary>
    /// Serves the base SqlServerPreprocessor to just handle several queries.
    /// </summary>
    internal static partial class SqlServerPreprocessor
    {
        #region Public methods

        /// <summary>
        /// Lists the available databases.
        /// </summary>
        public static async IAsyncEnumerable<Token> GetDatabases(GlobalState owner, ExecutionOptions executionOptions, TdsServerContext tdsServerContext, ITdsServerHelper serverHelper)
        {
            // The last argument is true only for default_database, whose value can be null when
            // there is no current database.
            var columnInfos = new List<ColumnDataInfo>
                              {
                                  TdsDataModel.NewNVarCharColumn(owner, executionOptions, "name", 2000, false),
                                  TdsDataModel.NewNVarCharColumn(owner, executionOptions, "collation_name", 2000, false),
                              };

            var colMetadataToken =
                new ColMetadataToken(null, columnInfos);

            yield return colMetadataToken;

            var databases = await tdsServerContext.GetDatabases(owner, executionOptions, serverHelper);

            // One row per entry, in the order Values yields them; with no databases the result is
            // only the metadata token.
            foreach (var database in databases.Values)
            {
                // Values follow the column order above: the name first, then the collation.
                yield return 
                    new RowToken(
                        owner, executionOptions,
                        colMetadataToken, new object[] { database.Name, database.Collation });
            }
        }

        /// <summary>
        /// Lists the schemas, one per available database, with the current database as default.
        /// </summary>
        public static async IAsyncEnumerable<Token> GetSchemas(GlobalState owner, ExecutionOptions executionOptions, TdsServerContext tdsServerContext, ITdsServerHelper serverHelper)
        {
            var columnInfos = new List<ColumnDataInfo>
                              {
                                  TdsDataModel.NewNVarCharColumn(owner, executionOptions, "name", 2000, false),
                                  TdsDataModel.NewNVarCharColumn(owner, executionOptions, "default_database", 2000, true),
                              };

            var colMetadataToken =
                new ColMetadataToken(null, columnInfos);

            yield return colMetadataToken;

            // This may be null, in which case every row gets a null default_database.
            var currentDatabase = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);
            var databases       = await tdsServerContext.GetDatabases(owner, executionOptions, serverHelper);

            foreach (var database in databases.Values)
            {
                // Every row carries the same default. For example, databases A and B with B
                // current give rows (A, B) and (B, B).
                yield return 
                    new RowToken(
                        owner, executionOptions,
                        colMetadataToken, new object[] { database.Name, currentDatabase?.Name });
            }
        }

        /// <summary>
        /// Returns one row with one unnamed column holding the current database name.
        /// </summary>
        public static async IAsyncEnumerable<Token> GetDatabaseName(GlobalState owner, ExecutionOptions executionOptions, TdsServerContext tdsServerContext, ITdsServerHelper serverHelper)
        {
            var columnInfos = new List<ColumnDataInfo>
                              {
                                  TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 2000, false),
                              };

            var colMetadataToken =
                new ColMetadataToken(null, columnInfos);

            yield return colMetadataToken;

            var database = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

            // Thrown after the metadata has been yielded, so the consumer has already seen the
            // column but will get no row.
            if (database == null)
            {
                throw new DraritixTdsException(
                    owner, executionOptions, "itgenssr040",
                    Helpers.Translations.GetTranslation(
                        owner, executionOptions,
                        "{res:fenladex_uss_no_current_database_dot}"));
            }
            
            yield return 
                new RowToken(
                    owner, executionOptions,
                    colMetadataToken, new object[] { database.Name });
        }
        #endregion
    }
}
