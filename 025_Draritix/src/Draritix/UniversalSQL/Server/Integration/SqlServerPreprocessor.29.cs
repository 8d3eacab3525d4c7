/*
 * Handlers here answer particular stored-procedure calls with synthetic result sets, produced as
 * streams of TDS tokens. Each handler first builds a ColMetadataToken that describes the columns
 * and yields it. It then yields RowTokens built against that same metadata object, so every row
 * must give its values in the declared column order. Some handlers return fixed placeholder rows,
 * while others read the current database or the database list from the TdsServerContext and throw
 * DraritixTdsException when a lookup fails. The handlers are async iterators, so nothing runs
 * until the caller enumerates them, and any failure is raised only after the metadata token has
 * already been produced.
 */
using Antlr4.Runtime.Misc;

using Draritix.Basics;
using Draritix.Data.Core;
using Draritix.UniversalSQL.Server.DataModel;
using Draritix.UniversalSQL.Server.Integration;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

using Newtonsoft.Json.Linq;

using Antlr4.Runtime;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.UniversalSQL.Server.Integration
{
  /// <summary>
  /// Specific preprocessors for Transact-SQL.
  /// </summary>
  internal static partial class SqlServerPreprocessor
  {
    /// <summary>
    /// Handler for global stored procedure QUERYEXECUTIONTIME.
    ///
    /// Not available in C# 8.0.
    /// </summary>
    /// <returns>
    /// Nothing.
    /// </returns>
    public static async IAsyncEnumerable<Token> ExecuteQueryExecutionTime(GlobalState owner, ExecutionOptions executionOptions, TdsServerContext? tdsServerContext, ITdsServerHelper? serverHelper)
    {
      // The order of this column list sets the positional order of the values in the row yielded
      // below, and that row is built against this same token.
      ColMetadataToken colmetadataToken =
        new (
          null,
          new List<ColumnDataInfo>
          {
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "BLOCK_DURATION_MSEC", 2000, false),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "PARSE_MSEC", 2000),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "NETWORK_SEND_MSEC", 2000),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "NETWORK_RECEIVE_MSEC", 2000)
          }
        );

      // Metadata has to come before any row in the stream, because each RowToken refers back to
      // this token to describe its values.
      yield return colmetadataToken;

      // The row holds four nulls, one for each declared column, so the array length must match the
      // four columns above; callers always get one row with no measured values.
      yield return (new RowToken(owner, executionOptions, colmetadataToken, [null, null, null, null]));
    }

    /// <summary>
    /// Handler for global stored procedure QUERYPLANROWSCOUNT.
    ///
    /// Not available in C# 8.0.
    /// </summary>
    /// <returns>
    /// Nothing.
    /// </returns>
    public static async IAsyncEnumerable<Token> ExecuteQueryPlanRowsCount(GlobalState owner, ExecutionOptions executionOptions, TdsServerContext? tdsServerContext, ITdsServerHelper? serverHelper)
    {
      // All five columns are 8-byte integer columns, and the row yielded below fills every one of
      // them with null.
      ColMetadataToken colmetadataToken =
        new (
          null,
          new List<ColumnDataInfo>
          {
            TdsDataModel.NewInt8Column(owner, executionOptions, "ROW_COUNT", false),
            TdsDataModel.NewInt8Column(owner, executionOptions, "EXECUTE_COUNT", false),
            TdsDataModel.NewInt8Column(owner, executionOptions, "ROW_COUNT_CUMUL", false),
            TdsDataModel.NewInt8Column(owner, executionOptions, "EXECUTE_COUNT_CUMUL", false),
            TdsDataModel.NewInt8Column(owner, executionOptions, "ELAPSED_MSEC", false)
          }
        );

      yield return colmetadataToken;

      // The row holds five nulls, one per column, and changing the column list means changing this
      // array length as well.
      yield return (new RowToken(owner, executionOptions, colmetadataToken, [null, null, null, null, null]));
    }

    /// <summary>
    /// Executes sp_database.
    /// </summary>
    /// <returns>
    /// Nothing.
    /// </returns>
    public static async IAsyncEnumerable<Token> ExecuteSpDatabase(GlobalState owner, ExecutionOptions executionOptions, TdsServerContext? tdsServerContext, ITdsServerHelper? serverHelper)
    {
      // This result has two columns, a file name and a bit flag, and the row below supplies them
      // in that order.
      ColMetadataToken colmetadataToken =
        new (
          null,
          new List<ColumnDataInfo>
          {
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "FileName",  2000, false),
            TdsDataModel.NewBitColumn(owner, executionOptions, "IsPrimaryFile", false),
          }
        );
          
      yield return colmetadataToken;
             
      // This call passes the two values as separate arguments instead of an array; both values are
      // fixed literals and do not depend on the server context or the current database.
      yield return (new RowToken(owner, executionOptions, colmetadataToken, "D:\\RDSDBDATA\\DATA\\master.mdf", true) );
    }

    /// <summary>
    /// Handler returning the properties of the current database.
    ///
    /// Not available in C# 8.0.
    ///
    /// Catalog Stored Procedures (Transact-SQL) - https://learn.microsoft.com/en-us/sql/relational-databases/system-stored-procedures/catalog-stored-procedures-transact-sql?view=sql-server-ver16
    /// </summary>
    /// <returns>
    /// Nothing.
    /// </returns>
    public static async IAsyncEnumerable<Token> ExecuteDatabase(GlobalState owner, ExecutionOptions executionOptions, TdsServerContext? tdsServerContext, ITdsServerHelper? serverHelper)
    {
      // There are ten columns. PrimaryFilePath, UserName and DefaultSchema are always filled with
      // null, and the database name is repeated in Name, DatabaseName and DatabaseName2.
      ColMetadataToken colmetadataToken =
        new (
          null,
          new List<ColumnDataInfo>
          {
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Name",   2000, false),
            TdsDataModel.NewInt4Column(owner, executionOptions, "ID", false),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "PrimaryFilePath",  2000),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Owner", 2000, false),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "UserName",  2000),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "DefaultSchema", 2000, false),
            TdsDataModel.NewBitColumn(owner, executionOptions, "CaseSensitive", false),
            TdsDataModel.NewBitColumn(owner, executionOptions, "IsFullTextEnabled", false),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "DatabaseName", 2000, false),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "DatabaseName2", 2000, false)
          }
        );

      yield return colmetadataToken;
    
      // The lookup is awaited only after the metadata has been yielded, so the consumer has
      // already received the column description when this call runs or fails.
      TdsServerDatabase? tdsServerDatabase = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

      if (tdsServerDatabase != null)
      {
        // Values map to the columns by position: Number fills ID, and IsCaseSensitive and
        // IsFullTextEnabled fill the two bit columns. For a current database named "Sales", the
        // row carries "Sales" in the first and in the last two positions.
        yield return
           (new RowToken(owner, executionOptions,
                         colmetadataToken,
                         [
                           tdsServerDatabase.Name,
                           tdsServerDatabase.Number,
                           null,
                           tdsServerDatabase.Owner,
                           null,
                           null,
                           tdsServerDatabase.IsCaseSensitive,
                           tdsServerDatabase.IsFullTextEnabled,
                           tdsServerDatabase.Name,
                           tdsServerDatabase.Name
                         ]));
      }
      else
      {
        // When there is no current database, the stream ends with this exception right after the
        // metadata, and no row is sent.
        throw new DraritixTdsException(owner, executionOptions, "itgenssr030", ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"), null);
      }
    }

    /// <summary>
    /// Handler for global stored procedure sp_databases.
    ///
    /// Not available in C# 8.0.
    ///
    /// Catalog Stored Procedures (Transact-SQL) - https://learn.microsoft.com/en-us/sql/relational-databases/system-stored-procedures/catalog-stored-procedures-transact-sql?view=sql-server-ver16
    /// </summary>
    /// <returns>
    /// Nothing.
    /// </returns>
    public static async IAsyncEnumerable<Token> ExecuteDatabases(GlobalState owner, ExecutionOptions executionOptions, TdsServerContext? tdsServerContext, ITdsServerHelper? serverHelper, string databaseName)
    {
      // The columns are the collation and the database name, in that order, and the row below must
      // follow the same order.
      ColMetadataToken colmetadataToken =
        new (
          null,
          new List<ColumnDataInfo>
          {
            // https://learn.microsoft.com/en-us/sql/relational-databases/system-stored-procedures/sp-databases-transact-sql?view=sql-server-ver16
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Collation",  2000, false),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "DatabaseName2", 2000, false),
          }
        );

      yield return colmetadataToken;
      
      // The whole database map is fetched, but only the entry for databaseName is used, so this
      // handler yields at most one row; how keys match depends on the comparer of the returned
      // dictionary.
      var databases = await tdsServerContext.GetDatabases(owner, executionOptions, serverHelper);

      if (databases.TryGetValue(databaseName, out var foundDatabase))
      {
        yield return (new RowToken(owner,
                                   executionOptions,
                                   colmetadataToken,
                                   foundDatabase.Collation,
                                   foundDatabase.Name));
      }
      else
      {
        // When the name is not found, it is inserted into the translated message through
        // FormatSafe, so the error names the requested database.
        throw new DraritixTdsException(owner, executionOptions, "itgenssr029", ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_unknown_database_dot_par1}").FormatSafe(databaseName), null);
      }
    }

    /// <summary>
    /// Handler for global stored procedure sp_tables.
    ///
    /// Not available in C# 8.0.
    ///
    /// Catalog Stored Procedures (Transact-SQL) - https://learn.microsoft.com/en-us/sql/relational-databases/system-stored-procedures/catalog-stored-procedures-transact-sql?view=sql-server-ver16
    /// </summary>
    /// <returns>
    /// Nothing.
    /// </returns>
    public static async IAsyncEnumerable<Token> ExecuteTables(GlobalState owner, ExecutionOptions executionOptions, TdsServerContext? tdsServerContext, ITdsServerHelper? serverHelper, string tableName, string schemaName, SqlExecutionStep sqlExecutionStep)
    {
      // There are eleven columns. The last six repeat the table name and schema under other column
      // names, in the positions that the row at the end of this method fills.
      ColMetadataToken colmetadataToken =
        new (
          null,
          new List<ColumnDataInfo>
          {
            // https://learn.microsoft.com/en-us/sql/relational-databases/system-stored-procedures/sp-tables-transact-sql?view=sql-server-ver16
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_CATALOG", 2000, false),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_SCHEMA", 2000, false),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_NAME",   2000, false),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_TYPE",  2000, false),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "REMARKS", 2000, false),
            // https://learn.microsoft.com/en-us/sql/relational-databases/system-stored-procedures/catalog-stored-procedures-transact-sql?view=sql-server-ver16#_tables--table-names
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TableName5", 2000, false),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_OWNER"),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_QUALIFIER"),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "PRIV_ARCHITECT"),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TYPE_NAME"),
            // https://www.sqlservercentral.com/forums/topic/query-storming-tsql-when-querying-object-explorer-details-tab
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TableName24")
          }
        );

      yield return colmetadataToken;
      
      // This check runs after the metadata token has been yielded, so a missing context still
      // produces column metadata followed by the exception.
      if (tdsServerContext is null)
      {
        throw new DraritixTdsException(owner, executionOptions, "itgenssr031", @"Physical database context is NULL.", null);
      }

      TdsServerDatabase? currentDatabase = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

      if (currentDatabase is null)
      {
        throw new DraritixTdsException(owner, executionOptions, "itgenssr030", ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"), null);
      }

      // AllTables is awaited to get the dictionary, and only its values are used, so the order of
      // the result rows follows the order in which the dictionary enumerates.
      Dictionary<string, TdsServerTable> tables = await currentDatabase.AllTables;
      
      foreach (TdsServerTable tdsServerTable in tables.Values)
      {
        // Each null filter falls back to a default. With no filters at all, every table is emitted
        // once for each of the four default types, so 3 tables give 12 rows.
        foreach (string tableType in sqlExecutionStep.TableTypeFilter is null ? ["TABLE", "EXTERNAL TABLE", "VIEW", "SYSTEM TABLE"] : sqlExecutionStep.TableTypeFilter.ToArray())
        {
          // Catalog filter values are not compared with the database; each value given is written
          // as TABLE_CATALOG for every table.
          foreach (string tableCatalog in sqlExecutionStep.TableCatalogFilter is null ? [currentDatabase.Name] : sqlExecutionStep.TableCatalogFilter.ToArray())
          {
            foreach (string myTableName in sqlExecutionStep.TableNameFilter is null ? [tdsServerTable.Name] : sqlExecutionStep.TableNameFilter.ToArray())
            {
              // Names are compared case-insensitively under the invariant culture, which makes the
              // name filter the only filter that excludes tables. A filter of "Orders" and
              // "orders" matches table Orders twice, producing duplicate rows.
              if (StringComparer.InvariantCultureIgnoreCase.Compare(myTableName, tdsServerTable.Name) != 0)
              {
                continue;
              }

              // Schema filter values are not checked against the table's own schema; each value is
              // written into the row as given, so a filter with two schemas doubles the rows for
              // every matching table.
              foreach (string mySchemaName in sqlExecutionStep.SchemaFilter is null ? [tdsServerTable.SchemaName] : sqlExecutionStep.SchemaFilter.ToArray())
              {
                // By position, the row carries the catalog, the schema, the name and the type,
                // then null for REMARKS. After that it repeats the name, puts the schema under
                // TABLE_OWNER, leaves three nulls and ends with the name again.
                yield return
                  (new RowToken(owner,
                                executionOptions,
                                colmetadataToken,
                                [
                                  tableCatalog,
                                  mySchemaName,
                                  tdsServerTable.Name,
                                  tableType,
                                  null,
                                  tdsServerTable.Name,
                                  mySchemaName,
                                  null,
                                  null,
                                  null,
                                  tdsServerTable.Name
                                ]));
              }
            }
          }
        }
      }
    }
  }
}
