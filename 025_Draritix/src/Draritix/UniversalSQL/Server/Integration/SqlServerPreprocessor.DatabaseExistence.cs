/*
 * Turns database catalog questions into TDS token streams: whether a named database exists,
 * whether it is accessible, and a list of the current database's tables. Each method first yields
 * a ColMetadataToken, then awaits data from the TdsServerContext, then yields rows or throws a
 * DraritixTdsException with a translated message. The methods are async iterators, so no lookup
 * runs until the caller enumerates, and the column metadata always goes out before any failure.
 * Every RowToken gets the same ColMetadataToken instance, so each row's values must follow that
 * column order.
 */
using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.UniversalSQL.Server.DataModel;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

using Token = Microsoft.Data.Tools.TdsLib.Tokens.Token;

namespace Draritix.UniversalSQL.Server.Integration;

internal static partial class SqlServerPreprocessor
{
  /// <summary>
  /// Answers with 1 in a single unnamed Int1 column when the named database exists. An
  /// unknown name throws instead of returning a row.
  /// </summary>
  public static async IAsyncEnumerable<Token> GetDatabaseExistsEnumerable(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, TdsServerContext tdsServerContext, ITdsServerHelper serverHelper, string databaseName)
  {
    // The single result column is given an empty name, so the result value has no column name.
    var columns = new ColMetadataToken(null, new List<ColumnDataInfo> { TdsDataModel.NewInt1Column(owner, executionOptions, "", false) });

    // Metadata goes out before the lookup, so when the name is unknown the client has already
    // received the column shape when the exception follows.
    yield return columns;

    var databases
      = await tdsServerContext
              .GetDatabases(owner, executionOptions, serverHelper);

    // The matched database is not used here; only its presence in the dictionary returned by
    // GetDatabases decides between the row and the error.
    if (databases.TryGetValue(databaseName, out TdsServerDatabase specifiedDatabase))
    {
      yield return new RowToken(owner, executionOptions, columns, new object[] { 1 });
    }
    else
    {
      // The translated message has one parameter, filled with the requested name; the code
      // itgenssr044 tells this failure apart from the accessibility check's itgenssr043.
      throw new DraritixTdsException(
        owner,
        executionOptions,
        "itgenssr044",
        StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_unknown_database_dot_par1}"), databaseName));
    }
  }

  /// <summary>
  /// Follows the same steps as the existence check, but the row carries the database's IsAccessible
  /// flag in a Bit column named IsAccessible, so a known but inaccessible database still returns a
  /// row, with the value false.
  /// </summary>
  public static async IAsyncEnumerable<Token> GetDatabaseIsAccessibleEnumerable(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, TdsServerContext tdsServerContext, ITdsServerHelper serverHelper, string databaseName)
  {
    var columns = new ColMetadataToken(null, new List<ColumnDataInfo> { TdsDataModel.NewBitColumn(owner, executionOptions, "IsAccessible", false) });

    yield return columns;

    var databases
      = await tdsServerContext
              .GetDatabases(owner, executionOptions, serverHelper);

    if (databases.TryGetValue(databaseName, out TdsServerDatabase specifiedDatabase))
    {
      yield return new RowToken(owner, executionOptions, columns, new object[] { specifiedDatabase.IsAccessible });
    }
    else
    {
      throw new DraritixTdsException(
        owner,
        executionOptions,
        "itgenssr043",
        StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_unknown_database_dot_par1}"), databaseName));
    }
  }

  /// <summary>
  /// Lists the tables of the current database, not of a named one, with one row per table in the 19
  /// columns declared below.
  /// </summary>
  public static async IAsyncEnumerable<Token> GetDatabasesEnumerable(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, TdsServerContext tdsServerContext, ITdsServerHelper serverHelper, bool isMicrosoftShipped)
  {
    var columns = new ColMetadataToken(
      null,
      new List<ColumnDataInfo>
      {
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Name", 2000, false),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Schema", 2000, false),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Urn", 2000, false),
        TdsDataModel.NewDateTimeColumn(owner, executionOptions, "CreateDate", false),
        TdsDataModel.NewBitColumn(owner, executionOptions, "IsMemoryOptimized", false),
        TdsDataModel.NewBitColumn(owner, executionOptions, "HasClusteredColumnStoreIndex", false),
        TdsDataModel.NewBitColumn(owner, executionOptions, "RemoteDataArchiveEnabled", false),
        TdsDataModel.NewInt1Column(owner, executionOptions, "TemporalType", true),
        TdsDataModel.NewBitColumn(owner, executionOptions, "IsPartitioned", false),
        TdsDataModel.NewBitColumn(owner, executionOptions, "HasSparseColumn", false),
        TdsDataModel.NewBitColumn(owner, executionOptions, "IsNode", false),
        TdsDataModel.NewBitColumn(owner, executionOptions, "IsEdge", false),
        TdsDataModel.NewBitColumn(owner, executionOptions, "HasNonClusteredIndex", false),
        TdsDataModel.NewBitColumn(owner, executionOptions, "HasClusteredIndex", false),
        TdsDataModel.NewBitColumn(owner, executionOptions, "HasPrimaryClusteredIndex", false),
        TdsDataModel.NewBitColumn(owner, executionOptions, "HasXmlIndex", false),
        TdsDataModel.NewBitColumn(owner, executionOptions, "HasXmlData", false),
        TdsDataModel.NewBitColumn(owner, executionOptions, "HasSpatialData", false),
        TdsDataModel.NewBitColumn(owner, executionOptions, "HasNonClusteredColumnStoreIndex", false)
      });

    yield return columns;

    var currentDatabase
      = await tdsServerContext
              .GetCurrentDatabase(owner, executionOptions, serverHelper);

    // With no current database the stream has already sent its metadata and then fails with code
    // itgenssr063.
    if (currentDatabase == null)
    {
      throw new DraritixTdsException(
        owner,
        executionOptions,
        "itgenssr063",
        ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"));
    }

    // The filter applies to the whole database, not to each table; for example, a user database
    // queried with isMicrosoftShipped true yields only the metadata, which is an empty result set.
    if (currentDatabase.IsSystemDatabase != isMicrosoftShipped)
    {
      yield break;
    }

    var currentDatabaseTables
      = await currentDatabase
              .GetTables(owner, executionOptions, serverHelper);

    // Rows come out in the enumeration order of the tables dictionary.
    foreach (var table
             in currentDatabaseTables.Values)
    {
      // Only Name, Schema and Urn come from the table; CreateDate is the UTC time when the row is
      // built, TemporalType is 0, and all fourteen bit flags are false.
      yield return new RowToken(
        owner,
        executionOptions,
        columns,
        new object[] { table.Name, table.SchemaName, table.Urn, DateTime.UtcNow, false, false, false, 0, false, false, false, false, false, false, false, false, false, false, false });
    }
  }
}
