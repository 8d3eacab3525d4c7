/*
 * Builds SQL Server-style result sets as streams of TDS tokens from the server's in-memory data
 * model, without running a query. Each method first yields one ColMetadataToken describing the
 * result columns. It then yields one RowToken per result row, built against that same metadata
 * token, so row values are matched to columns by position. The column listing answers only for
 * views in the current database, and throws DraritixTdsException for any other request; because
 * the metadata is yielded before those checks, a consumer receives the column header before the
 * exception. The database listing splits databases by whether they carry a distribution URN and
 * sorts them by name.
 */
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.UniversalSQL.Server.DataModel;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;


namespace Draritix.UniversalSQL.Server.Integration;

static partial class SqlServerPreprocessor
{
  /// <summary>
  /// Returns the names of the columns of the matching views in the current database as TDS tokens.
  /// </summary>
  /// <param name="owner">Container for global state.</param>
  /// <param name="executionOptions">Options for the execution, e.g. for diagnostics.</param>
  /// <param name="sqlExecutionStep">Collector of debugging information.</param>
  /// <param name="serverHelper">TDS helper for the server preprocessor.</param>
  /// <param name="tdsServerContext">Connection environment.</param>
  /// <param name="type">Sort of object to return ('V'=View).</param>
  /// <param name="name">Name filter ("Lenovo%").</param>
  /// <param name="schemaName">Schema filter ("Manufac%").</param>
  /// <param name="isSparse">Is sparse column?</param>
  /// <param name="isDroppedLedgerColumn">Is dropped ledger column?</param>
  /// <param name="graphTypes">Graph types filter; must contain '0'.</param>
  public static async IAsyncEnumerable<Token> GetColumnsTable(
    GlobalState                       owner,
    ExecutionOptions                  executionOptions,
    SqlExecutionStep                  sqlExecutionStep,
    ITdsServerHelper                  serverHelper,
    TdsServerContext                  tdsServerContext,
    string                            type,
    string                            name,
    string                            schemaName,
    bool                              isSparse,
    bool                              isDroppedLedgerColumn,
    string[]                          graphTypes
  )
  {
    // The result has a single NVarChar column, so every row below must supply exactly one value.
    ColMetadataToken metaDataToken =
      new ColMetadataToken(
                           null
                           ,
                           new List<ColumnDataInfo>
                           {
                             TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Name")         // ColumnName.
                           }
                          );
    
    // This is yielded before any filter is checked, so the header reaches the consumer even when
    // the next step throws.
    yield return metaDataToken;

    // Only plain columns are answered: the sparse and dropped-ledger flags must both be false, and
    // graphTypes must include "0". For example, false, false and {"0","1"} passes, while {"1"}
    // ends in the itgenssr061 exception.
    if (!isSparse && !isDroppedLedgerColumn && graphTypes.Contains("0"))
    {
      // The result may be null; that case is reported through the itgenssr059 exception further
      // down.
      TdsServerDatabase currentDatabaseOrNull = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

      if (currentDatabaseOrNull != null)
      {
        // Only views ("V") are served; any other type code ends in the itgenssr060 exception,
        // which carries that code.
        if (type == "V")
        {
          // All views are loaded first and filtered in memory, keyed by the dictionary's own key.
          Dictionary<string, TdsServerView> allViews = await currentDatabaseOrNull.GetViews(owner, executionOptions, serverHelper);

          // A null schemaName turns the schema filter off, whereas the name pattern is always
          // applied. Views are visited in the dictionary's enumeration order, so the output is not
          // sorted.
          foreach (TdsServerView view in allViews.Values.Where(x => ((schemaName == null || x.PdwIsSchemaNameLike(schemaName)) && x.PdwIsNameLike(name))))
          {
            // Columns are fetched once for each matching view, and each fetch is awaited before
            // that view's rows are yielded.
            Dictionary<string, TdsServerColumn> allColumns = await view.GetColumns(owner, executionOptions, sqlExecutionStep, serverHelper);

            foreach (TdsServerColumn column in allColumns.Values)
            {
              // Rows from all matching views are concatenated without a view name, so equal column
              // names in different views appear as separate, indistinguishable rows.
              yield return 
                new RowToken
                ( 
                 owner
                 ,
                 executionOptions
                 ,
                 metaDataToken
                 ,
                 column.Name
                );
            }
          }
        }
        else
          throw
            new DraritixTdsException(owner, executionOptions, "itgenssr060"
                                      , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unexpected_type_dot_par1}"), type)
                                     );
      }
      else
        throw
          new DraritixTdsException(owner, executionOptions, "itgenssr059"
                                    , Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}")
                                   );
    }
    else
      throw
        new DraritixTdsException(owner, executionOptions, "itgenssr061"
                                  , $"Unexpected filter combination '{isSparse}|{isDroppedLedgerColumn}|{StringifyFormat.JoinNull(", ", graphTypes)}'."
                                 );
  }

  /// <summary>
  /// Returns the databases with their properties as TDS tokens, ordered by name.
  /// </summary>
  /// <param name="owner">Container for global state.</param>
  /// <param name="executionOptions">Options for the execution, e.g. for diagnostics.</param>
  /// <param name="tdsServerContext">Connection environment.</param>
  /// <param name="isDistributorDatabase">Only distribution databases?</param>
  /// <param name="serverHelper">TDS helper for the server preprocessor.</param>
  public static async IAsyncEnumerable<Token> GetDatabasesTable(
    GlobalState                       owner,
    ExecutionOptions                  executionOptions,
    ITdsServerHelper                  serverHelper,
    TdsServerContext                  tdsServerContext,
    bool                              isDistributorDatabase
  )
  {
    // Sixteen columns are declared. Their order fixes the positional order of the values in every
    // RowToken below, so adding or moving a column needs the same change there. Each value must
    // also fit its column type, for example a byte-sized value for the Int1 columns.
    ColMetadataToken metaDataToken =
      new ColMetadataToken
      (
       null
       ,
       new List<ColumnDataInfo>
       {
         TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Database_Name"),
         TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Database_Urn"),
         TdsDataModel.NewInt1Column(owner, executionOptions, "Database_ContainmentType"),
         TdsDataModel.NewInt1Column(owner, executionOptions, "Database_RecoveryModel"),
         TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Database_Owner"),
         TdsDataModel.NewInt2Column(owner, executionOptions, "Database_Status"),
         TdsDataModel.NewInt1Column(owner, executionOptions, "Database_CompatibilityLevel"),
         TdsDataModel.NewInt1Column(owner, executionOptions, "Database_MirroringRole"),
         TdsDataModel.NewInt1Column(owner, executionOptions, "Database_MirroringStatus"),
         TdsDataModel.NewGuidColumn(owner, executionOptions, "Database_DatabaseGuid"),
         TdsDataModel.NewBitColumn(owner, executionOptions, "Database_IsSqlDw"),
         TdsDataModel.NewBitColumn(owner, executionOptions, "Database_IsFullTextEnabled"),
         TdsDataModel.NewInt1Column(owner, executionOptions, "RecoveryModel"),
         TdsDataModel.NewInt1Column(owner, executionOptions, "UserAccess"),
         TdsDataModel.NewBitColumn(owner, executionOptions, "ReadOnly"),
         TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Database_DatabaseName2")
       }
      );

    // Yielded before the databases are loaded, so the header is sent even when no database
    // matches.
    yield return metaDataToken;

    // Loads every database known to the connection; filtering and sorting happen in memory.
    Dictionary<string, TdsServerDatabase> allDatabases = await tdsServerContext.GetDatabases(owner, executionOptions, serverHelper);

    // A database is kept when having a PdwDistributionDbOnUrn matches isDistributorDatabase. With
    // true, only databases whose URN is set are listed; with false, only those where it is null.
    // The two calls therefore split all databases between them, each sorted by Name.
    foreach (TdsServerDatabase database in allDatabases.Values.Where(x => (x.PdwDistributionDbOnUrn != null) == isDistributorDatabase).OrderBy(x => x.Name))
    {
      // Containment type and both mirroring values are always 0. RecoveryModel and Name are each
      // sent twice to fill their duplicate columns, and database.Id fills the GUID column.
      yield
        return new RowToken
                   (
                    owner
                    ,
                    executionOptions
                    ,
                    metaDataToken
                    ,
                    database.Name                       // Database_Name
                    ,
                    database.Urn                        // Database_Urn
                    ,
                    0                                   // Database_ContainmentType
                    ,
                    database.RecoveryModel              // Database_RecoveryModel
                    ,
                    database.Owner                      // Database_Owner
                    ,
                    database.Status                     // Database_Status
                    ,
                    database.CompatibilityLevel         // Database_CompatibilityLevel
                    ,
                    0                                   // Database_MirroringRole
                    ,
                    0                                   // Database_MirroringStatus
                    ,
                    database.Id                         // Database_DatabaseGuid
                    ,
                    database.IsSqlDatawarehouse         // Database_IsSqlDw
                    ,
                    database.IsFullTextEnabled          // Database_IsFullTextEnabled
                    ,
                    database.RecoveryModel              // RecoveryModel
                    ,
                    database.UserAccess                 // UserAccess
                    ,
                    database.ReadOnly                   // ReadOnly
                    ,
                    database.Name                       // Database_DatabaseName2
                   );
    }
  }
}
