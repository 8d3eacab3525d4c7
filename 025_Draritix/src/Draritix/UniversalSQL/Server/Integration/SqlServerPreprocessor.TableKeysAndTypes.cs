/*
 * These methods answer catalog-style queries about a table by streaming TDS tokens. Each one first
 * yields a column-metadata token describing the result layout, then resolves the current database
 * from the server context. When no database is current, each throws a translated
 * DraritixTdsException carrying its own code. The key and foreign-key methods end after that
 * check, so they return the layout with no rows. The column-type method looks up the table by
 * name, requires a matching schema, and yields one row token per column, built against the same
 * metadata token so that each value's position matches its declared column.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using Draritix.UniversalSQL.Server.DataModel;

namespace Draritix.UniversalSQL.Server.Integration
{
  internal static partial class SqlServerPreprocessor
  {
    /// <summary>
    /// Returns the column layout for the key columns of a table.
    /// </summary>
    /// <param name="owner">The execution.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="tdsServerContext">TDS server context.</param>
    /// <param name="serverHelper">TDS server helper implementation.</param>
    /// <returns>Tokens for processing.</returns>
    private static async IAsyncEnumerable<Token> PreProcessSpecificGetPrimaryColumnsUsageOfTable(
      GlobalState      owner,
      ExecutionOptions executionOptions,
      TdsServerContext tdsServerContext,
      ITdsServerHelper serverHelper
    )
    {
      // The result layout is four nvarchar columns of length 2000, and no rows are ever produced
      // for it.
      var colMetadataToken = new ColMetadataToken(
        null,
        new List<ColumnDataInfo>
        {
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_SCHEMA", 2000, true),
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_NAME", 2000, false),
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, "CONSTRAINT_NAME", 2000, false),
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, "COLUMN_NAME", 2000, false)
        });

      // The metadata is yielded before the database lookup, so a consumer of the stream receives
      // the layout even when the method then throws.
      yield return colMetadataToken;

      // The database is only used for the null check here; no keys are read from it.
      var database = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

      if (database == null)
      {
        throw new DraritixTdsException(
          owner,
          executionOptions,
          "itgenssr071",
          Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"),
          null,
          null,
          null,
          null);
      }
    }

    /// <summary>
    /// Returns the column layout for the foreign key columns of a table.
    /// </summary>
    /// <param name="owner">The execution.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="tdsServerContext">TDS server context.</param>
    /// <param name="serverHelper">TDS server helper implementation.</param>
    /// <returns>Tokens for processing.</returns>
    private static async IAsyncEnumerable<Token> PreProcessSpecificGetForeignKeysOfTable(
      GlobalState      owner,
      ExecutionOptions executionOptions,
      TdsServerContext tdsServerContext,
      ITdsServerHelper serverHelper
    )
    {
      // The layout has six nvarchar columns, and the schema and table name headings appear twice,
      // so the two pairs can only be told apart by position.
      var colMetadataToken = new ColMetadataToken(
        null,
        new List<ColumnDataInfo>
        {
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_SCHEMA", 2000, true),
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_NAME", 2000, false),
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, "CONSTRAINT_NAME", 2000, false),
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, "COLUMN_NAME", 2000, false),
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_SCHEMA", 2000, true),
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_NAME", 2000, false)
        });

      // As with the primary-key variant, the layout is emitted first and no rows follow.
      yield return colMetadataToken;

      var database = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

      if (database == null)
      {
        throw new DraritixTdsException(
          owner,
          executionOptions,
          "itgenssr072",
          Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"),
          null,
          null,
          null,
          null);
      }
    }

    /// <summary>
    /// Returns name, data type, length and scale of the columns of a table in the current database.
    /// </summary>
    /// <param name="owner">The execution.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="tdsServerContext">TDS server context.</param>
    /// <param name="serverHelper">TDS server helper implementation.</param>
    /// <param name="tableName">Name of the table.</param>
    /// <param name="schemaName">Name of the schema of the table.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <returns>Tokens for processing.</returns>
    private static async IAsyncEnumerable<Token> PreProcessSpecificGetTypesOfTableColumns(
      GlobalState      owner,
      ExecutionOptions executionOptions,
      TdsServerContext tdsServerContext,
      ITdsServerHelper serverHelper,
      string           tableName,
      string           schemaName,
      SqlExecutionStep sqlExecutionStep
    )
    {
      // The last two int columns have empty names; they carry length and scale, matched only by
      // position.
      var colMetadataToken = new ColMetadataToken(
        null,
        new List<ColumnDataInfo>
        {
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, "COLUMN_NAME", 2000, true),
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, "DATA_TYPE", 2000, false),
          TdsDataModel.NewInt4Column(owner, executionOptions, "", false),
          TdsDataModel.NewInt4Column(owner, executionOptions, "", false)
        });

      // The layout goes out before any lookup, so a missing table still produces a result set with
      // headings and no rows.
      yield return colMetadataToken;

      var database = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

      if (database == null)
      {
        throw new DraritixTdsException(
          owner,
          executionOptions,
          "itgenssr065",
          Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"),
          null,
          null,
          null,
          null);
      }

      // The tables collection is keyed by table name, so the schema can only be checked after the
      // lookup.
      var tables = await database.GetTables(owner, executionOptions, serverHelper);

      // A missing table, or a table of that name in a different schema, yields nothing beyond the
      // metadata, giving an empty result set rather than an error.
      if (tables.TryGetValue(tableName, out var table) && table.SchemaName == schemaName)
      {
        var columns = await table.GetColumns(owner, executionOptions, sqlExecutionStep, serverHelper);

        foreach (var column in columns.Values)
        {
          var typeInfo     = column.Metadata.TypeInfo;
          // The type is reported under the system type name produced by the data model's mapping.
          var dataTypeName = TdsDataModel.MapDataTypeToSystemName(owner, executionOptions, typeInfo.ColumnDataType);

          int? length;

          // A missing character length, or the value 65535, is reported as length 0; for example,
          // a column with 50 characters reports 50, while one with 65535 or no character length
          // reports 0.
          if (!typeInfo.LengthCharacters.HasValue || typeInfo.LengthCharacters == 65535L)
          {
            length = 0;
          }
          else
          {
            length = (int?)(typeInfo.LengthCharacters ?? typeInfo.LengthBytes);
          }

          // The values are ordered to match the four metadata columns: name, type name, length,
          // then scale, with a missing scale reported as 0.
          var rowToken = new RowToken(
            owner,
            executionOptions,
            colMetadataToken,
            new object?[]
            {
              column.Name,
              dataTypeName,
              length,
              typeInfo.Scale ?? 0
            });

          // One row is yielded per entry in the column collection, in the order its Values
          // enumerate.
          yield return rowToken;
        }
      }
    }
  }
}
