using System.Runtime.CompilerServices;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Row streaming server for fake SQL Server System DMV.
/// </summary>
static internal partial class SqlServerPreprocessor
{
  /// <summary>
  /// Returns the rows as stream for Sys.Databases.
  /// </summary>
  static public async IAsyncEnumerable<Token> GetDatabasesAsync(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Microsoft SQL Server doesn't describe the metadata row data themselves in the first row token. 
    // It turns out the ColMetadataToken and the user-defined table type are tightly coupled, the 
    // table type is used to describe the output behavior of the request in the ColMetadataToken 
    // followed by the RowToken(s).
    // Other DMV do not return any data.

    var metaData = new ColMetadataToken(
        null,
        [
            TdsDataModel.NewInt4Column(owner, executionOptions, "")
        ]);

    // 1.) metadata token
    yield return metaData;

    // 2.) row(s)
    yield return new RowToken(owner, executionOptions, metaData,
        [
            4 // SYS_DATABASE_ID = 4
        ]);
  }

  /// <summary>
  /// Streams one unnamed int column with a single row holding 0. The metadata token must be yielded
  /// first because the RowToken is encoded against it, so the row needs exactly one value that fits
  /// an int.
  /// </summary>
  static public async IAsyncEnumerable<Token> GetEnginesAsync(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Microsoft SQL Server doesn't describe the metadata row data themselves in the first row token. 
    // It turns out the ColMetadataToken and the user-defined table type are tightly coupled, the 
    // table type is used to describe the output behavior of the request in the ColMetadataToken 
    // followed by the RowToken(s).
    // Other DMV do not return any data.

    var metaData = new ColMetadataToken(
        null,
        [
            TdsDataModel.NewInt4Column(owner, executionOptions, "")
        ]);

    // 1.) metadata token
    yield return metaData;

    // 2.) row(s)
    yield return new RowToken(owner, executionOptions, metaData,
        [
            0, // IsClusteredTable
        ]);
  }

  /// <summary>
  /// Row values are matched by position to the six columns: int, two nvarchar(40), nvarchar(2000),
  /// a one-byte int, then the int named MicrosoftVersion. Adding, removing or reordering a column
  /// needs the same change in the row, and each string must fit its column length. For example,
  /// "16.0.1135.2" is 11 characters against a limit of 40. The edition text here is the same string
  /// returned by GetDdVersionAsync.
  /// </summary>
  static public async IAsyncEnumerable<Token> GetPropertiesAsync(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Microsoft SQL Server doesn't describe the metadata row data themselves in the first row token. 
    // It turns out the ColMetadataToken and the user-defined table type are tightly coupled, the 
    // table type is used to describe the output behavior of the request in the ColMetadataToken 
    // followed by the RowToken(s).
    // Other DMV do not return any data.

    var metaData = new ColMetadataToken(
        null,
        [
            TdsDataModel.NewInt4Column(owner, executionOptions, ""),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 40),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 40),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 2000),
            TdsDataModel.NewInt1Column(owner, executionOptions, ""),
            TdsDataModel.NewInt4Column(owner, executionOptions, "MicrosoftVersion"),
        ]);

    // 1.) metadata token
    yield return metaData;

    // 2.) row(s)
    yield return new RowToken(owner, executionOptions, metaData,
        [
            4,
            "16.0.1135.2",
            "RTM",
            "Developer Edition (64-bit)",
            0, // For SQL Server this is normally 0, for Lakehouse 1 but SQL Server indicates the server is only on-premises while it is not.
               // Another property has been checked, SERVERPROPERTY('ServerName") would return (local) for SQL Server while something more for Lakehouse.
               // Nevertheless, SQL Server Management Studio sticks to the host name provided in the connection as ServerName.
            251662630
        ]);
  }

  /// <summary>
  /// Returns one unnamed nvarchar(2000) column whose single row holds the edition text. The
  /// metadata is yielded before the row for the same reason as in the other methods.
  /// </summary>
  static public async IAsyncEnumerable<Token> GetDdVersionAsync(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Microsoft SQL Server doesn't describe the metadata row data themselves in the first row token. 
    // It turns out the ColMetadataToken and the user-defined table type are tightly coupled, the 
    // table type is used to describe the output behavior of the request in the ColMetadataToken 
    // followed by the RowToken(s).
    // Other DMV do not return any data.

    var metaData = new ColMetadataToken(
        null,
        [
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 2000)
        ]);

    // 1.) metadata token
    yield return metaData;

    // 2.) row(s)
    yield return new RowToken(owner, executionOptions, metaData,
        [
            "Developer Edition (64-bit)"
        ]);
  }
}
