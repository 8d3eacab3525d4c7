#nullable enable

using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using Draritix.Basics;
using Draritix.UniversalSQL.Server.DataModel;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

#pragma warning disable CS8600, CS8601, CS8602, CS8603, CS8619, CS8625

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Rewrite to Universal SQL.
/// </summary>
static partial class SqlServerPreprocessor
{
  /// <summary>
  /// Executes the query.
  /// </summary>
  /// <param name="tdsServerContext">The context.</param>
  /// <param name="executionOptions">The execution configuration.</param>
  /// <param name="owner">The owning objects, typically a Governor or Resolver.</param>
  /// <param name="serverHelper">The server helper.</param>
  /// <param name="schemaName">The name of the schema or <c>null</c> for the current schema.</param>
  /// <returns>Token enumeration filled with the query result.</returns>
  public static async IAsyncEnumerable<Token> ExecuteTablesSchema(TdsServerContext tdsServerContext, ExecutionOptions executionOptions, GlobalState owner, ITdsServerHelper serverHelper, string? schemaName)
  {
    // First, we create the columns.

    // Fixed describing output.

    ColMetadataToken colMetadataToken =
      new ColMetadataToken(
        null,
        new List<ColumnDataInfo>
          {
            TdsDataModel.NewNVarCharColumn(
              owner,
              executionOptions,
              "TABLE_SCHEMA",
              2000,
              true),
            TdsDataModel.NewNVarCharColumn(
              owner,
              executionOptions,
              "TABLE_NAME",
              2000,
              false),
            TdsDataModel.NewNVarCharColumn(
              owner,
              executionOptions,
              "TABLE_NAME",
              2000,
              false),
            TdsDataModel.NewNVarCharColumn(
              owner,
              executionOptions,
              "DESCRIPTION",
              2000,
              true)
          });

    // ... and token enumerations.

    yield return colMetadataToken;

    // Retrieve the current database.

    var currentDatabase = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

    // The column metadata has already been yielded at this point, so the client sees the metadata
    // before this error.
    if (currentDatabase == null)
    {
      throw new DraritixTdsException(owner, executionOptions, "itgenssr065", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"));
    }

    var tableInfosPerName = await currentDatabase.GetTables(owner, executionOptions, serverHelper);

    // A null schema lists the tables of every schema. Otherwise the names must match exactly.
    var tableInfo4Columns =
      tableInfosPerName
        .Values
        .Where(tableInfo => schemaName == null || tableInfo.SchemaName == schemaName);

    foreach (TdsServerTable tableInfo4Column in tableInfo4Columns)
    {
      // The values follow the metadata order, with the table name filling both name columns and
      // the description left null.
      RowToken rowToken =
        new RowToken(
          owner,
          executionOptions,
          colMetadataToken,
          tableInfo4Column.SchemaName,
          tableInfo4Column.Name,
          tableInfo4Column.Name,
          null);

      yield return rowToken;
    }
  }

  /// <summary>
  /// Executes the query.
  /// </summary>
  /// <param name="tdsServerContext">The context.</param>
  /// <param name="executionOptions">The execution configuration.</param>
  /// <param name="owner">The owning object, typically a Governor or Resolver.</param>
  /// <param name="serverHelper">The server helper.</param>
  /// <param name="list">The columns to query, all of one table.</param>
  /// <param name="sqlExecutionStep">The execution step.</param>
  /// <returns>Token enumeration filled with the query result.</returns>
  public static async IAsyncEnumerable<Token> ExecuteTablesPrimaryKeysWithSchema(TdsServerContext tdsServerContext, ExecutionOptions executionOptions, GlobalState owner, ITdsServerHelper serverHelper, List<(string? SchemaName, string? TableName, string? ColumnName)> list, SqlExecutionStep sqlExecutionStep)
  {
    // The first non-null schema and table name become the expected ones, so entries whose names
    // are null never conflict with the others. Any other differing name throws before a token is
    // sent.
    string? schemaName = null;
    string? tableName = null;

    // This holds one slot per requested column, in list order. A slot stays null when the table or
    // the column is not found.
    object?[] values = new object?[list.Count];

    foreach (var _ in list)
    {
      if (schemaName == null)
        schemaName = _.SchemaName;
      else
      {
        if (schemaName != _.SchemaName)
          throw new DraritixTdsException(owner, executionOptions, "itgenssr067", "Unexpected schema name.");
      }

      if (tableName == null)
        tableName = _.TableName;
      else
      {
        if (tableName != _.TableName)
          throw new DraritixTdsException(owner, executionOptions, "itgenssr068", "Unexpected table name.");
      }
    }

    // This also throws when the list is empty or every table name is null or empty. Nothing has
    // been yielded yet at that point.
    if (String.IsNullOrEmpty(tableName))
      throw new DraritixTdsException(owner, executionOptions, "itgenssr069", "No columns.");

    // There is one unnamed, nullable int column per requested column, and the result is a single
    // row.
    ColMetadataToken colMetadataToken =
      new ColMetadataToken(
        null,
        list.ConvertAll(tuple => TdsDataModel.NewInt4Column(owner, executionOptions, "", true)));

    yield return colMetadataToken;

    // Retrieve the current database.

    var currentDatabase = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

    if (currentDatabase == null)
    {
      throw new DraritixTdsException(owner, executionOptions, "itgenssr066", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"));
    }

    // The lookup is by table name only, and the schema is checked afterwards. A table found under
    // another schema leaves every value null.
    if ((await currentDatabase.GetTables(owner, executionOptions, serverHelper)).TryGetValue(tableName, out var tableInfo2)
        && tableInfo2.SchemaName == schemaName)
    {
      var inPrimaryKeyPerColumnName = await tableInfo2.GetColumns(owner, executionOptions, sqlExecutionStep, serverHelper);
      var i = 0;
      foreach (var columnName in list.Select(t => t.ColumnName))
      {
        if (inPrimaryKeyPerColumnName.TryGetValue(columnName, out var tableInfoColumn2))
        {
          // The value is 1 when the column is in the primary key and 0 when it is not. For
          // example, asking for (Id, Name) on a table keyed by Id gives 1, 0.
          values[i] = tableInfoColumn2.InPrimaryKey ? 1 : 0;
        }

        i++;
      }
    }

    RowToken rowToken2 =
      new RowToken(
        owner,
        executionOptions,
        colMetadataToken,
        values.ToArray()
      );

    yield return rowToken2;
  }
}
