/*
 * Builds TDS token streams that imitate SQL Server answers: whether a current database exists,
 * which schemas it holds, and a fixed set of server properties. Each handler first yields a
 * ColMetadataToken and then RowTokens built against that same token, so every row matches its
 * column layout. The database handlers ask tdsServerContext for the current database and throw a
 * DraritixTdsException when there is none.
 */
using Draritix.Basics;
using Draritix.UniversalSQL.Server.DataModel;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Messages;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Processing a query by SQL Server for known schemas, tables and views supported by Universal SQL.
/// </summary>
internal static partial class SqlServerPreprocessor
{

  /// <summary>
  /// Identification of the database.
  /// </summary>
  internal static async IAsyncEnumerable<Token> HandleCurrentDatabase(GlobalState owner, ExecutionOptions executionOptions, TdsServerContext tdsServerContext, ITdsServerHelper serverHelper)
  {
    // One unnamed, non-nullable int column. It is yielded before the database lookup, so a caller
    // still receives this metadata when the exception below follows.
    var colMetadataToken =
      new ColMetadataToken(
        null,
        new List<ColumnDataInfo>
        {
          TdsDataModel.NewInt4Column(owner, executionOptions, "", false)
        });
    yield return colMetadataToken;

    // Emulate a single row result.

    if (await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper) != null)
    {
      // The value 1 only signals that a current database was found. The database itself is not
      // otherwise used here.
      yield return new RowToken(owner, executionOptions, colMetadataToken, 1);
    }
    else
    {
      // A missing database ends the stream with an error rather than an empty result. Its code
      // differs from the one in HandleDbSchemas.
      throw new DraritixTdsException(owner, executionOptions, "itgenssr064", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"));
    }
  }

  /// <summary>
  /// List of schemas in the current database.
  /// </summary>
  internal static async IAsyncEnumerable<Token> HandleDbSchemas(GlobalState owner, ExecutionOptions executionOptions, TdsServerContext tdsServerContext, ITdsServerHelper serverHelper)
  {
    var colMetadataToken =
      new ColMetadataToken(
        null,
        new List<ColumnDataInfo>
        {
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_SCHEMA", 2000, false)
        });
    yield return colMetadataToken;

    // Each handler looks up the current database on its own; nothing is shared with
    // HandleCurrentDatabase.
    var database = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

    if (database is not null)
    {
      var tables = await database.GetTables(owner, executionOptions, serverHelper);

      // Null schema names are dropped, duplicates collapsed and the rest sorted ascending. For
      // example, tables in dbo, dbo, sales and a null schema give two rows, "dbo" and "sales".
      // With no tables, only the metadata is sent.
      foreach (var tableName in tables.Values.Select(t => t.SchemaName).WhereNotNull().Distinct().OrderBy(t => t))
      {
        yield return new RowToken(owner, executionOptions, colMetadataToken, tableName);
      }
    }
    else
    {
      throw new DraritixTdsException(owner, executionOptions, "itgenssr065", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"));
    }
  }

  /// <summary>
  /// The version text the server answers, for the server properties and for @@VERSION.
  /// </summary>
  private const string VersionText = "Microsoft SQL Server 2022 (RTM-CU17) (KB5048038) - 16.0.4175.1 (X64)   Dec 13 2024 09:01:53   Copyright (C) 2022 Microsoft Corporation  Express Edition (64-bit) on Windows Server 2016 Datacenter 10.0 <X64> (Build 14393: ) (Hypervisor)";

  /// <summary>
  /// Emulation of the server properties.
  /// </summary>
  internal static async IAsyncEnumerable<Token> EmulateServerProperty(GlobalState owner, ExecutionOptions executionOptions)
  {
    {
      // Three result sets, each one column and one row: the version text, the integer 4, then a
      // collation name. The variable is reassigned so each RowToken is built against the metadata
      // yielded just before it.
      var colMetadataToken =
        new ColMetadataToken(
          null,
          [TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 2000, false)]);

      yield return colMetadataToken;
      yield return new RowToken(owner, executionOptions, colMetadataToken,
        VersionText);

      colMetadataToken =
        new ColMetadataToken(
          null,
          [TdsDataModel.NewInt4Column(owner, executionOptions, "", false)]);

      yield return colMetadataToken;
      yield return new RowToken(owner, executionOptions, colMetadataToken, 4);

      colMetadataToken =
        new ColMetadataToken(
          null,
          [TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 2000, false)]);

      yield return colMetadataToken;
      yield return new RowToken(owner, executionOptions, colMetadataToken, "SQL_Latin1_General_CP1_CI_AS");
    }
  }
}
