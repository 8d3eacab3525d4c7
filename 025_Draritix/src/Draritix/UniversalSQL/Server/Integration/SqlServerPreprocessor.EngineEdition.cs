/*
 * Produces canned result sets for server-property queries as streams of TDS tokens, with no engine
 * or database behind them. Each of the three async iterators builds a column metadata token,
 * yields it, then yields one row token built against that same metadata. The caller gets a
 * self-contained result (column description first, then data) that it can forward to a client.
 * Only the server name from the TdsServerContext varies per connection; `ResultTokensAsync` also
 * stamps the current UTC time.
 */
using Antlr4.Runtime;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using Newtonsoft.Json;
using Draritix.Data;
using Draritix.Basics;

using SecurityClaimTypes = System.Security.Claims.ClaimTypes;

namespace Draritix.UniversalSQL.Server.Integration
{
  /// <summary>
  /// Preprocessor for SQLServer SQL.
  /// </summary>
  static partial class SqlServerPreprocessor
  {
    /// <summary>
    /// Yields a wide one-row result whose columns are named after instance-level server properties.
    /// Because it is an iterator, nothing is built until the caller starts enumerating. Work after
    /// the first yield only runs when the caller asks for the next token.
    /// </summary>
    public static async IAsyncEnumerable<Token> ResultTokensAsync(

      GlobalState                         owner
    , ExecutionOptions                    executionOptions
    , TdsServerContext                    tdsServerContext
    )
    {
      // The column order here fixes the layout of the row below, so adding, removing or reordering
      // a column means making the same change in `values`. The metadata token is passed to
      // `RowToken` later, so this single instance must describe the row that follows it. The
      // trailing bool is true for some columns (AuditLevel, BackupDirectory, RootDirectory,
      // FilestreamLevel, ServerType) that receive null in the row.
      var colMetaData =
        new ColMetadataToken(
          null,
          new List<ColumnDataInfo>
          {
            TdsDataModel.NewInt4Column        (owner, executionOptions, "AuditLevel"                   , true)
          , TdsDataModel.NewInt4Column        (owner, executionOptions, "NumberOfLogFiles"             , false)
          , TdsDataModel.NewInt4Column        (owner, executionOptions, "LoginMode"                    , false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "MailProfile"                  , 512, false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "BackupDirectory"              , 512, true)
          , TdsDataModel.NewInt4Column        (owner, executionOptions, "PerfMonMode"                  , false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "InstallDataDirectory"         , 512, false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "ServiceName"                  , 512, false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "ErrorLogPath"                 , 512, false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "RootDirectory"                , 512, true)
          , TdsDataModel.NewBitColumn         (owner, executionOptions, "IsCaseSensitive"                 , false)
          , TdsDataModel.NewInt1Column        (owner, executionOptions, "MaxPrecision"                 , false)
          , TdsDataModel.NewBitColumn         (owner, executionOptions, "IsFullTextInstalled"              , false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "VersionString"                , 2000, false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "Edition"                      , 2000, false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "ProductLevel"                 , 2000, false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "ProductUpdateLevel"           , 2000, false)
          , TdsDataModel.NewBitColumn         (owner, executionOptions, "IsSingleUser"                    , false)
          , TdsDataModel.NewInt4Column        (owner, executionOptions, "EngineEdition"                , false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "Collation"                    , 2000, false)
          , TdsDataModel.NewBitColumn         (owner, executionOptions, "IsClustered"                     , false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "NetName"                      , 2000, false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "ComputerNamePhysicalNetBIOS"  , 2000, false)
          , TdsDataModel.NewInt4Column        (owner, executionOptions, "ServiceStartMode"             , false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "MasterDBLogPath"              , 2000, false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "MasterDBPath"                 , 2000, false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "DefaultFile"                  , 2000, false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "DefaultLog"                   , 2000, false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "ResourceVersionString"        , 2000, false)
          , TdsDataModel.NewDateTimeColumn    (owner, executionOptions, "ResourceLastUpdateDateTime"   , false)
          , TdsDataModel.NewInt4Column        (owner, executionOptions, "CollationID"                  , false)
          , TdsDataModel.NewInt4Column        (owner, executionOptions, "ComparisonStyle"              , false)
          , TdsDataModel.NewInt4Column        (owner, executionOptions, "SqlCharSet"                   , false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "SqlCharSetName"               , 2000, false)
          , TdsDataModel.NewInt1Column        (owner, executionOptions, "SqlSortOrder"                 , false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "SqlSortOrderName"             , 2000, false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "BuildClrVersionString"        , 2000, false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "ServiceAccount"               , 2000, false)
          , TdsDataModel.NewBitColumn         (owner, executionOptions, "NamedPipesEnabled"               , false)
          , TdsDataModel.NewBitColumn         (owner, executionOptions, "TcpEnabled"                      , false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "InstallSharedDirectory"       , 2000, false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "SqlDomainGroup"               , 2000, false)
          , TdsDataModel.NewInt1Column        (owner, executionOptions, "PolicyHealthState"            , false)
          , TdsDataModel.NewInt4Column        (owner, executionOptions, "FilestreamLevel"              , true)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "FilestreamShareName"          , 2000, false)
          , TdsDataModel.NewInt2Column        (owner, executionOptions, "TapeLoadWaitTime"             , false)
          , TdsDataModel.NewBitColumn         (owner, executionOptions, "IsHadrEnabled"                   , false)
          , TdsDataModel.NewInt1Column        (owner, executionOptions, "HadrManagerStatus"            , false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "ClusterName"                  , 2000, false)
          , TdsDataModel.NewInt1Column        (owner, executionOptions, "ClusterQuorumType"            , false)
          , TdsDataModel.NewInt1Column        (owner, executionOptions, "ClusterQuorumState"           , false)
          , TdsDataModel.NewBigVarBinaryColumn(owner, executionOptions, "ServiceAccountSid"           , 85, false)
          , TdsDataModel.NewBitColumn         (owner, executionOptions, "IsPolyBaseInstalled"             , false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "Name"                         , 2000, false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "InstanceName"                 , 2000, false)
          , TdsDataModel.NewInt4Column        (owner, executionOptions, "Status"                       , false)
          , TdsDataModel.NewNVarCharColumn    (owner, executionOptions, "PathSeparator"                , 2000, false)
          , TdsDataModel.NewInt1Column        (owner, executionOptions, "IsContainedAuthentication"    , false)
          , TdsDataModel.NewInt4Column        (owner, executionOptions, "ServerType"                   , true)
          });

      // The metadata must be yielded before the row so the client knows the column types when it
      // decodes the row that follows.
      yield return colMetaData;

      // Values are positional: the Nth entry belongs to the Nth column declared above, and the
      // names in trailing comments only help keep the two lists in step. Entries are boxed objects
      // whose runtime type follows the literal, so `(byte)38` is a byte while `1000` is an int.
      // NetName, ComputerNamePhysicalNetBIOS and Name all take the connection's server name.
      // `DateTime.UtcNow` is read each time the iterator reaches this point, so two enumerations
      // report different ResourceLastUpdateDateTime values. Most other entries are fixed literals.
      var values =
        new object[]
        {
          null
        , -1
        , 9
        , string.Empty
        , null
        , 1000
        , string.Empty
        , "MSSQLSERVER"
        , "D:\\rdsdbdata\\Log"
        , null
        , false
        , (byte)38
        , true
        , "16.0.1135.2"
        , "Developer Edition (64-bit)"
        , "RTM"
        , "CU17"
        , false
        , 4
        , "SQL_Latin1_General_CP1_CI_AS" // Collation
        , false
        , tdsServerContext.ServerName   // NetName
        , tdsServerContext.ServerName   // ComputerNamePhysicalNetBIOS
        , 2
        , "D:\\RDSDBDATA\\DATA" // MasterDBLogPath
        , "D:\\RDSDBDATA\\DATA" // MasterDBPath
        , "D:\\RDSDBDATA\\DATA" // DefaultFile
        , "D:\\RDSDBDATA\\DATA" // DefaultLog
        , "16.0.1135.2" // ResourceVersionString
        , DateTime.UtcNow // ResourceLastUpdateDateTime
        , 872468488 // CollationID
        , 196609    // ComparisonStyle
        , (byte)1     // SqlCharSet
        , "iso_1" // SqlCharSetName
        , (byte)52    // SqlSortOrder
        , "nocase_iso" // SqlSortOrderName
        , "v4.0.30319" // BuildClrVersionString
        , string.Empty
        , false
        , true
        , string.Empty // InstallSharedDirectory
        , string.Empty // SqlDomainGroup
        , 0
        , null // FilestreamLevel
        , string.Empty // FilestreamShareName
        , -1   // TapeLoadWaitTime
        , false
        , 1  // HaDrManagerStatus
        , string.Empty //ClusterName
        , 4 // ClusterQuorumType
        , 3 // ClusterQuorumState
        , null // ServiceAccountSid;
        , 0
        , tdsServerContext.ServerName // "Name"
        , string.Empty
        , 1
        , "\\"
        , 0
        , null
        };

      // The row is tied to `colMetaData` so it is encoded with the column types declared above.
      // This ends the stream after exactly two tokens, with no done token emitted here.
      yield return new RowToken(owner, executionOptions, colMetaData, values);
    }

    /// <summary>
    /// Yields a one-column, one-row result holding only the EngineEdition value. It takes the same
    /// three parameters as the other iterators, so a caller can pick any of them through one
    /// signature.
    /// </summary>
    public static async IAsyncEnumerable<Token> EngineEditionTokensAsync(

      GlobalState                         owner
    , ExecutionOptions                    executionOptions
    , TdsServerContext                    tdsServerContext
    )
    {
      // A single Int4 column named EngineEdition, built through the same `TdsDataModel` factory
      // and arguments as the matching column in `ResultTokensAsync`.
      var colMetaData =
        new ColMetadataToken(
          null,
          new List<ColumnDataInfo>
          {
            TdsDataModel.NewInt4Column        (owner, executionOptions, "EngineEdition"                , false)
          });

      // As in the other iterators, the metadata goes out first and the row is only built once the
      // caller moves past this token.
      yield return colMetaData;

      // The value 4 matches the EngineEdition entry in `ResultTokensAsync`, so clients querying
      // either result see the same edition. Changing one without the other would make the two
      // answers disagree.
      var values =
        new object[]
        {
          4
        };

      // Second and last token; the row is encoded against the one-column metadata above.
      yield return new RowToken(owner, executionOptions, colMetaData, values);
    }

    /// <summary>
    /// Yields a one-row result with a single unnamed nvarchar column. The value returned is the
    /// same version string reported as VersionString and ResourceVersionString in
    /// `ResultTokensAsync`, not the server name from the context.
    /// </summary>
    public static async IAsyncEnumerable<Token> GetServerNameAsync(

      GlobalState                         owner
    , ExecutionOptions                    executionOptions
    , TdsServerContext                    tdsServerContext
    )
    {
      // The column name is `string.Empty`, so the client sees an anonymous column, as it would for
      // an unaliased expression. The declared length is 40, which the version text fits within.
      var colMetaData =
        new ColMetadataToken(
          null,
          new List<ColumnDataInfo>
          {
            TdsDataModel.NewNVarCharColumn    (owner, executionOptions, string.Empty                         , 40, false)
          });

      // Metadata is yielded before the row, following the same two-step pattern as the methods
      // above.
      yield return colMetaData;

      // This literal repeats the version in `ResultTokensAsync`; changing the reported version
      // means editing all three occurrences.
      var values =
        new object[]
        {
          "16.0.1135.2"
        };

      // Final token; the single string value is encoded against the unnamed nvarchar column
      // declared above.
      yield return new RowToken(owner, executionOptions, colMetaData, values);
    }
  }
}
