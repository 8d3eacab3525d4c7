

/*
 * Answers two catalog-style requests from a TDS client by producing token streams instead of
 * running a real query. Each method first yields a column metadata token and then row tokens whose
 * values follow the same positional order as those columns. GetServerInfo returns one fixed row
 * describing the server; only the host name and the update timestamp are read at run time.
 * GetDatabaseTables looks up a database by name through the server context and lists its tables
 * followed by its views.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.Integration;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Info;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

using System.Data.Common;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;

namespace Draritix.UniversalSQL.Server.Integration;

internal static partial class SqlServerPreprocessor {
  #region Public methods

  /// <summary>
  /// Returns the general information about the server.
  /// </summary>
  /// <param name="owner">State for Draritix SQL and Universal SQL.</param>
  /// <param name="executionOptions">Options modifying the execution.</param>
  /// <param name="tdsServerContext">TDS server context to help processing.</param>
  /// <param name="serverHelper">Helper for providing TDS server information.</param>
  /// <returns>An AsyncEnumerable with TDS tokens.</returns>
  public static async IAsyncEnumerable<Token> GetServerInfo(GlobalState owner, ExecutionOptions executionOptions,
    TdsServerContext tdsServerContext, ITdsServerHelper serverHelper) {
    // The column order here fixes the order of values in the row built below, because RowToken
    // takes its values by position. Adding, removing or moving a column means changing the row
    // argument at the same position.
    var metadata = new ColMetadataToken(null,
      new List<ColumnDataInfo> {
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IsCaseSensitive", 2000, false),
        TdsDataModel.NewInt1Column(owner, executionOptions, "MaxPrecision"),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "RootDirectory", 2000, true),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "ErrorLogPath", 2000),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "PathSeparator", 2000),
        TdsDataModel.NewBitColumn(owner, executionOptions, "IsFullTextInstalled"),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "MasterDBLogPath", 2000),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "MasterDBPath", 2000),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "VersionString", 2000),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Edition", 2000),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "ProductLevel", 2000),
        TdsDataModel.NewBitColumn(owner, executionOptions, "IsSingleUser"),
        TdsDataModel.NewInt4Column(owner, executionOptions, "EngineEdition"),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Collation", 2000),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "NetName", 2000),
        TdsDataModel.NewBitColumn(owner, executionOptions, "IsClustered"),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "ResourceVersionString", 2000),
        TdsDataModel.NewDateTimeColumn(owner, executionOptions, "ResourceLastUpdateDateTime"),
        TdsDataModel.NewInt4Column(owner, executionOptions, "CollationID"),
        TdsDataModel.NewInt4Column(owner, executionOptions, "ComparisonStyle"),
        TdsDataModel.NewInt4Column(owner, executionOptions, "SqlCharSet"),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "SqlCharSetName", 2000),
        TdsDataModel.NewInt1Column(owner, executionOptions, "SqlSortOrder"),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "SqlSortOrderName", 2000),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "BuildClrVersionString", 2000),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "ComputerNamePhysicalNetBIOS", 2000),
        TdsDataModel.NewBitColumn(owner, executionOptions, "IsPolyBaseInstalled"),
      }
    );

    // The metadata is yielded before any row so the consumer knows the shape of the result set
    // first.
    yield return metadata;

    // The 27 values match the 27 columns one to one, and the null is the fourth value, so it lands
    // in ErrorLogPath. NetName and ComputerNamePhysicalNetBIOS both take the helper's host name.
    // ResourceLastUpdateDateTime is the current UTC time, so it differs on each call while the
    // other values stay constant.
    var row = new RowToken(owner, executionOptions, metadata,
      false,
      (byte)38,
      "D:\\rdsdbdata\\Log",
      null,
      "\\",
      true,
      "D:\\RDSDBDATA\\DATA",
      "D:\\RDSDBDATA\\DATA",
      "16.0.1135.2",
      "Developer Edition (64-bit)",
      "RTM",
      false,
      4,
      "SQL_Latin1_General_CP1_CI_AS",
      serverHelper.ServerHostName,
      false,
      "16.0.1135.2",
      DateTime.UtcNow,
      872468488,
      196609,
      (byte)1,
      "iso_1",
      (byte)52,
      "nocase_iso",
      "v4.0.30319",
      serverHelper.ServerHostName,
      false
    );

    // Only this single row is produced, after which the enumeration ends.
    yield return row;
  }

  /// <summary>
  /// Returns the available tables in the database.
  /// </summary>
  /// <param name="owner">State for Draritix SQL and Universal SQL.</param>
  /// <param name="executionOptions">Options modifying the execution.</param>
  /// <param name="databaseName">Name of the database</param>
  /// <param name="tdsServerContext">TDS server context to help processing.</param>
  /// <param name="serverHelper">Helper for providing TDS server information.</param>
  /// <returns>An AsyncEnumerable with TDS tokens.</returns>
  public static async IAsyncEnumerable<Token> GetDatabaseTables(GlobalState owner, ExecutionOptions executionOptions,
      string databaseName, TdsServerContext tdsServerContext, ITdsServerHelper serverHelper) {
    // All five columns are text, and only primary_key is declared nullable, because view rows
    // below leave it null.
    var metadata = new ColMetadataToken(null,
      new List<ColumnDataInfo> {
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "table_catalog", 2000, false),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "table_schema", 2000, false),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "table_name", 2000, false),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "table_type", 2000, false),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "primary_key", 2000, true)
      }
    );

    // This is yielded before the database lookup. An unknown database name therefore still gives
    // the client an empty result set with this column layout rather than no tokens at all.
    yield return metadata;

    // The stream pauses here until the database list is available, after the metadata token has
    // already been handed out.
    var databases = await tdsServerContext.GetDatabases(owner, executionOptions, serverHelper);

    // If no database matches the given name, no rows follow. Whether the match ignores case
    // depends on the comparer of the returned dictionary.
    if (databases.TryGetValue(databaseName, out var database)) {
      var tables = await database.GetTables(owner, executionOptions, serverHelper);

      // Tables come out in the order the dictionary enumerates its values, without sorting.
      foreach (var table in tables.Values) {
        // table_type is fixed to "BASE TABLE" for every entry from GetTables, and the table's
        // primary key field is passed through unchanged.
        var row = new RowToken(owner, executionOptions, metadata,
          database.Name,
          table.SchemaName,
          table.Name,
          "BASE TABLE",
          table.PrimaryKeyField);

        yield return row;
      }

      // Views are fetched only after all table rows have been yielded, so in the output every
      // table comes before every view.
      var views = await database.GetViews(owner, executionOptions, serverHelper);

      foreach (var view in views.Values) {
        // Views carry no primary key, so the fifth value is null, which the nullable primary_key
        // column allows.
        var row = new RowToken(owner, executionOptions, metadata,
          database.Name,
          view.SchemaName,
          view.Name,
          "VIEW",
          null);

        // Each view row is yielded as soon as it is built, so the consumer can read rows before
        // the loop finishes.
        yield return row;
      }
    }
  }

  #endregion Public methods
}
