/*
 * Produces tabular TDS responses for three SQL Server metadata queries, each as an async stream of
 * tokens that the caller forwards to a client. Each method first yields a column metadata token
 * that describes the result shape, then yields row tokens built against that same metadata object,
 * so row values must follow its column order and count. DatabaseData lists the tables of the
 * current database, which it fetches through the server context. HasDatabasePermissionData answers
 * with a single 0 or 1 row taken from the database dictionary, and ServerData builds one row from
 * the server name alone. Lookups only run once the caller enumerates past the metadata token.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.UniversalSQL.Server.DataModel;
using static Draritix.Basics.Helpers;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace Draritix.UniversalSQL.Server.Integration
{
    /// <summary>
    /// Preprocesses a query for SQL Server interactions.
    /// </summary>
    internal static partial class SqlServerPreprocessor
    {
        #region DatabaseData

        /// <summary>
        /// Retrieves the TDS datastream for the tables in the current database.
        /// </summary>
        /// <param name="owner">The current owner executing the query.</param>
        /// <param name="executionOptions">Options active during execution.</param>
        /// <param name="serverHelper">Server helper.</param>
        /// <param name="tdsServerContext">Context with configuration.</param>
        /// <param name="isMicrosoftShipped">Whether only system databases are to be listed.</param>
        /// <returns>TDS tokens.</returns>
        private static async IAsyncEnumerable<Token> DatabaseData(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            bool isMicrosoftShipped)
        {
            // Fourteen columns: three nvarchar(2000) text columns, one datetime and ten bit flags.
            // The row array built per table below must match this order and count exactly.
            ColMetadataToken resultSet1 =
                new(
                    null,
                    new List<ColumnDataInfo>
                    {
                        TdsDataModel.NewNVarCharColumn(
                            owner,
                            executionOptions,
                            "Name",
                            2000),
                        TdsDataModel.NewNVarCharColumn(
                            owner,
                            executionOptions,
                            "Schema",
                            2000),
                        TdsDataModel.NewNVarCharColumn(
                            owner,
                            executionOptions,
                            "Urn",
                            2000),
                        TdsDataModel.NewDateTimeColumn(
                            owner,
                            executionOptions,
                            "CreateDate"),
                        TdsDataModel.NewBitColumn(
                            owner,
                            executionOptions,
                            "HasSparseColumn"),
                        TdsDataModel.NewBitColumn(
                            owner,
                            executionOptions,
                            "HasNonClusteredIndex"),
                        TdsDataModel.NewBitColumn(
                            owner,
                            executionOptions,
                            "HasClusteredIndex"),
                        TdsDataModel.NewBitColumn(
                            owner,
                            executionOptions,
                            "HasPrimaryClusteredIndex"),
                        TdsDataModel.NewBitColumn(
                            owner,
                            executionOptions,
                            "HasXmlIndex"),
                        TdsDataModel.NewBitColumn(
                            owner,
                            executionOptions,
                            "HasXmlData"),
                        TdsDataModel.NewBitColumn(
                            owner,
                            executionOptions,
                            "HasSpatialData"),
                        TdsDataModel.NewBitColumn(
                            owner,
                            executionOptions,
                            "HasNonClusteredColumnStoreIndex"),
                        TdsDataModel.NewBitColumn(
                            owner,
                            executionOptions,
                            "IsNode"),
                        TdsDataModel.NewBitColumn(
                            owner,
                            executionOptions,
                            "IsEdge"),
                    });

            // Metadata is yielded before any lookup, so the caller receives the column layout even
            // when the result ends up empty or a later lookup fails.
            yield return resultSet1;

            TdsServerDatabase currentDatabase =
                await tdsServerContext.GetCurrentDatabase(
                    owner,
                    executionOptions,
                    serverHelper);

            // Without a current database there is nothing to list. The exception carries a
            // translated message and is raised after the metadata token has already been streamed.
            if (currentDatabase is null)
            {
                throw new DraritixTdsException(
                    owner,
                    executionOptions,
                    "itgenssr050",
                    Translations.GetTranslation(
                        owner,
                        executionOptions,
                        "{res:fenladex_uss_no_current_database_dot}"));
            }

            // Tables are listed only when the database's system flag matches the request. For
            // example, if isMicrosoftShipped is true and the current database is a user database
            // (IsSystemDatabase false), the stream ends here with the metadata and zero rows.
            if (currentDatabase.IsSystemDatabase != isMicrosoftShipped)
            {
                yield break;
            }

            // Tables come from the values of the dictionary that GetTables returns, in its
            // enumeration order. An empty dictionary gives an empty result set.
            foreach (TdsServerTable table in
                     (
                         await currentDatabase.GetTables(
                                 owner,
                                 executionOptions,
                                 serverHelper))
                     .Values)
            {
                // Name, schema and URN come from the table. CreateDate is set to the current UTC
                // time when the row is built, and all ten flag columns are the constant false for
                // every table.
                RowToken row =
                    new(
                        owner,
                        executionOptions,
                        resultSet1,
                        // [Name], [Schema], [Urn], [CreateDate], HasSparseColumn, HasNonClusteredIndex, HasClusteredIndex, HasPrimaryClusteredIndex, HasXmlIndex, HasXmlData, HasSpatialData, HasNonClusteredColumnStoreIndex, IsNode, IsEdge
                        new object[]
                        {
                            table.Name, table.SchemaName, table.Urn, DateTime.UtcNow, false, false, false, false, false, false, false, false, false, false
                        });

                // One row is streamed per table as soon as it is created.
                yield return row;
            }
        }
        #endregion

        #region HasDatabasePermissionData

        /// <summary>
        /// Retrieves whether the database is known to the server.
        /// </summary>
        /// <param name="owner">The current owner executing the query.</param>
        /// <param name="executionOptions">Options active during execution.</param>
        /// <param name="serverHelper">Server helper.</param>
        /// <param name="tdsServerContext">Context with configuration.</param>
        /// <param name="databaseName">Name of the database to determine the permission for.</param>
        /// <returns>TDS tokens.</returns>
        private static async IAsyncEnumerable<Token> HasDatabasePermissionData(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            string databaseName)
        {
            // The answer travels in a single int1 column whose name is empty.
            ColMetadataToken result =
                new(
                    null,
                    new List<ColumnDataInfo>
                    {
                        TdsDataModel.NewInt1Column(
                            owner,
                            executionOptions,
                            string.Empty),
                    });

            yield return result;

            // All databases known to the context are fetched, keyed by name. Membership is the
            // only test made, so any listed database reports 1.
            Dictionary<string, TdsServerDatabase> databases =
                await tdsServerContext.GetDatabases(
                    owner,
                    executionOptions,
                    serverHelper);

            // A null databaseName makes ContainsKey throw ArgumentNullException. Name matching
            // follows the dictionary's key comparer; for example, a name that is present yields
            // one row holding 1, and any other name yields a row holding 0.
            RowToken row =
                new(
                    owner,
                    executionOptions,
                    result,
                    new object[]
                    {
                        databases.ContainsKey(
                            databaseName)
                            ? 1 : 0,
                    });

            yield return row;
        }
        #endregion

        #region ServerData

        /// <summary>
        /// Retrieves the TDS data for the server in SQL Server.
        /// </summary>
        /// <param name="owner">The current owner executing the query.</param>
        /// <param name="executionOptions">Options active during execution.</param>
        /// <param name="serverName">Name or hostname of the server.</param>
        /// <returns>TDS tokens.</returns>
        private static async IAsyncEnumerable<Token> ServerData(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string serverName)
        {
            // Five columns: URN and name as nvarchar(2000), then three bit columns. The single row
            // built below supplies false for all three bits.
            ColMetadataToken result =
                new(
                    null,
                    new List<ColumnDataInfo>
                    {
                        TdsDataModel.NewNVarCharColumn(
                            owner,
                            executionOptions,
                            "Urn",
                            2000),
                        TdsDataModel.NewNVarCharColumn(
                            owner,
                            executionOptions,
                            "Name",
                            2000),
                        TdsDataModel.NewBitColumn(
                            owner,
                            executionOptions,
                            "Enabled"),
                        TdsDataModel.NewBitColumn(
                            owner,
                            executionOptions,
                            "HistoryRetentionInDays"),
                        TdsDataModel.NewBitColumn(
                            owner,
                            executionOptions,
                            "LogOnSuccess"),
                    });

            yield return result;

            // The URN is built by placing serverName verbatim between the quotes, so "srv1" gives
            // PolicyStore[@Name='srv1']. No lookup is done, and a row is returned for any name,
            // including an empty one.
            RowToken row =
                new(
                    owner,
                    executionOptions,
                    result,
                    new object[] {"PolicyStore[@Name='" + serverName + "']", serverName, false, false, false});

            // This completes immediately. It gives the async iterator an await point without
            // suspending, so both tokens are yielded without waiting.
            await Task.CompletedTask;

            yield return row;
        }
        #endregion
    }
}
