/*
 * Produces SQL Server-style result sets, as streams of TDS tokens, that list the tables of the
 * current database. Both methods first yield a column metadata token. Depending on the filter
 * arguments, they then stop, yield one row token per table, or throw. Rows come only for temporal
 * type 0 with the filetable, memory-optimized and external flags all false, and only when the
 * current database's system flag equals isMicrosoftShipped. The extended variant differs only in
 * its columns, adding Durability and putting RemoteDataArchiveEnabled where the other has
 * IsPartitioned.
 */
using System.Runtime.CompilerServices;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using Draritix.UniversalSQL.Server.DataModel;
using Draritix.Data;
using Draritix.Data.Core;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Preprocessor for SQL Server.
/// </summary>
internal static partial class SqlServerPreprocessor
{
    /// <summary>
    /// Column information for database listing.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution context.</param>
    /// <param name="serverHelper">Server.</param>
    /// <param name="tdsServerContext">Server context.</param>
    /// <param name="isMicrosoftShipped">Shipped by Microsoft flag. 1-> Microsoft, 0-> NOT</param>
    public static async IAsyncEnumerable<Token> TablesColumns(
        GlobalState                                       owner,
        ExecutionOptions                                  executionOptions,
        ITdsServerHelper                                  serverHelper,
        TdsServerContext                                  tdsServerContext,
        bool                                              isMicrosoftShipped,
        bool                                              isFiletable   = false,
        bool                                              isMemoryOptimized   = false,
        byte                                              temporalType        = 0,
        bool                                              isExternal          = false
    )
    {
        // Defines the 19 result columns; their order must match, position by position, the value
        // array built for each row below, since each RowToken is built against this same metadata
        // instance.
        ColMetadataToken tdsMetadata = new
        (
            null,
            new List
            <
                 ColumnDataInfo
            >
            {
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Name", 2000, false)
                ,TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Schema", 2000, false)
                ,TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Urn", 2000, false)
                ,TdsDataModel.NewDateTimeColumn(owner, executionOptions, "CreateDate", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "IsMemoryOptimized", true)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasClusteredColumnStoreIndex", false)
                ,TdsDataModel.NewInt1Column(owner, executionOptions, "HistoryTableID", false)
                ,TdsDataModel.NewNVarCharColumn(owner, executionOptions, "HistoryTableName", 2000, false)
                ,TdsDataModel.NewNVarCharColumn(owner, executionOptions, "HistoryTableSchema", 2000, false)
                ,TdsDataModel.NewInt1Column(owner, executionOptions, "TemporalType", true)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "IsPartitioned", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasSparseColumn", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasNonClusteredIndex", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasClusteredIndex", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasPrimaryClusteredIndex", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasXmlIndex", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasXmlData", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasSpatialData", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasNonClusteredColumnStoreIndex", false)
            });

        // The metadata is yielded before the filter arguments are checked, so a consumer has
        // already received it even when one of the exception branches below is reached.
        yield return
            tdsMetadata;

        // Temporal type 2 with every other flag false is an accepted filter that matches nothing
        // here, so the result is the column header with zero rows.
        if (temporalType         == 2
        &&  ! isFiletable
        &&  ! isMemoryOptimized
        &&  ! isExternal)
        {
            // Ends the enumeration after the metadata token; no database lookup is made on this
            // path.
            yield break;
        }
        else if (temporalType == 0 && ! isFiletable && ! isMemoryOptimized && ! isExternal)
        {
             // Only temporal type 0 with all flags false reaches the database; the current
             // database is resolved from the server context on each enumeration.
             TdsServerDatabase? currentTdsServerDatabase = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

             // A null current database is treated as an error rather than an empty result, and
             // goes to the exception in the else branch.
             if (currentTdsServerDatabase is not null)
             {
                 // Filters by matching the database's system flag to the requested flag. For
                 // example, isMicrosoftShipped true with a user database yields no rows and no
                 // error, only the metadata already sent.
                 if (currentTdsServerDatabase.IsSystemDatabase == isMicrosoftShipped)
                 {
                     // Loads the tables of the current database; rows follow the dictionary's
                     // enumeration order, which is not a sorted order.
                     Dictionary<string, TdsServerTable> tablesAvIewsEtc = await currentTdsServerDatabase.GetTables(owner, executionOptions, serverHelper);

                     // An empty dictionary produces a result with the header and no rows.
                     foreach (TdsServerTable tdsServerTable in tablesAvIewsEtc.Values)
                     {
                         // Only name, schema and Urn come from the table; CreateDate is the
                         // current UTC time at row creation, so it differs between calls. Every
                         // other column is a fixed false, 0 or empty string.
                         RowToken tabler = new
                         (
                          owner,
                          executionOptions,
                          tdsMetadata,
                          new
                              object?[]
                                  {
                                      tdsServerTable.Name
                                      , tdsServerTable.SchemaName
                                      , tdsServerTable.Urn
                                      , DateTime.UtcNow
                                      , false
                                      , false
                                      , 0
                                      , string.Empty
                                      , string.Empty
                                      , 0
                                      , false
                                      , false
                                      , false
                                      , false
                                      , false
                                      , false
                                      , false
                                      , false
                                      , false
                                  }
                         );

                         // Each row is streamed as soon as it is built rather than collected
                         // first.
                         yield return
                             tabler;
                     }
                 }
             }
            else
            {
                // Reached when the filter is valid for listing but no current database could be
                // resolved; the message text comes from the translation resources.
                throw new DraritixTdsException(
                                                owner,
                                                executionOptions,
                                                "itgenssr045",
                                                Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"),
                                                null,
                                                null,
                                                null,
                                                null
                                               );
            }
        }
        else
        {
            // Any filter other than the two accepted ones fails here. For example, temporalType 1
            // with all flags false gives the message "Unexpected filter combination
            // '1|False|False|False'.", and temporalType 0 with isFiletable true gives
            // '0|True|False|False'.
            throw new DraritixTdsException(
                                            owner,
                                            executionOptions,
                                            "itgenssr046",
                                            $"Unexpected filter combination '{temporalType}|{isFiletable}|{isMemoryOptimized}|{isExternal}'.",
                                            null,
                                            null,
                                            null,
                                            null
                                           );
        }
    }

    /// <summary>
    /// Column information for database listing, including durability and remote data archive.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution context.</param>
    /// <param name="serverHelper">Server.</param>
    /// <param name="tdsServerContext">Server context.</param>
    /// <param name="isMicrosoftShipped">Shipped by Microsoft flag. 1-> Microsoft, 0-> NOT</param>
    public static async IAsyncEnumerable<Token> TablesColumnsExtended(
        GlobalState                                       owner,
        ExecutionOptions                                  executionOptions,
        ITdsServerHelper                                  serverHelper,
        TdsServerContext                                  tdsServerContext,
        bool                                              isMicrosoftShipped,
        bool                                              isFiletable   = false,
        bool                                              isMemoryOptimized   = false,
        byte                                              temporalType        = 0,
        bool                                              isExternal          = false
    )
    {
        // Defines the 20 result columns of the extended variant; Durability sits seventh and
        // RemoteDataArchiveEnabled twelfth, so the row value array below must keep those
        // positions.
        ColMetadataToken tdsMetadata = new
        (
            null,
            new List
            <
                 ColumnDataInfo
            >
            {
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Name", 2000, false)
                ,TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Schema", 2000, false)
                ,TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Urn", 2000, false)
                ,TdsDataModel.NewDateTimeColumn(owner, executionOptions, "CreateDate", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "IsMemoryOptimized", true)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasClusteredColumnStoreIndex", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "Durability", false)
                ,TdsDataModel.NewInt1Column(owner, executionOptions, "HistoryTableID", false)
                ,TdsDataModel.NewNVarCharColumn(owner, executionOptions, "HistoryTableName", 2000, false)
                ,TdsDataModel.NewNVarCharColumn(owner, executionOptions, "HistoryTableSchema", 2000, false)
                ,TdsDataModel.NewInt1Column(owner, executionOptions, "TemporalType", true)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "RemoteDataArchiveEnabled", true)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasSparseColumn", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasNonClusteredIndex", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasClusteredIndex", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasPrimaryClusteredIndex", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasXmlIndex", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasXmlData", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasSpatialData", false)
                ,TdsDataModel.NewBitColumn(owner, executionOptions, "HasNonClusteredColumnStoreIndex", false)
            });

        // As in the other variant, the metadata goes out before the filter checks, so it precedes
        // any exception thrown below.
        yield return
            tdsMetadata;

        // Temporal type 2 with all flags false gives an empty result, as in the other variant.
        if (temporalType         == 2
        &&  ! isFiletable
        &&  ! isMemoryOptimized
        &&  ! isExternal)
        {
            // Stops with a header-only result and never queries the current database.
            yield break;
        }
        else if (temporalType == 0 && ! isFiletable && ! isMemoryOptimized && ! isExternal)
        {
            // Only temporal type 0 with all flags false gets here; the current database is
            // resolved per enumeration.
            TdsServerDatabase? currentTdsServerDatabase = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

            // A missing current database falls through to the exception with code itgenssr047.
            if (currentTdsServerDatabase is not null)
            {
                // Rows are produced only when the database's system flag equals
                // isMicrosoftShipped; a mismatch leaves the result empty without error.
                if (currentTdsServerDatabase.IsSystemDatabase == isMicrosoftShipped)
                {
                    // Fetches the tables of the current database; an empty collection simply
                    // yields no rows.
                    Dictionary<string, TdsServerTable> tablesAvIewsEtc = await currentTdsServerDatabase.GetTables(owner, executionOptions, serverHelper);

                    // Each table produces exactly one row, in the dictionary's enumeration order.
                    foreach (TdsServerTable tdsServerTable in tablesAvIewsEtc.Values)
                    {
                        // Same values as the other variant except the seventh entry, true, which
                        // fills the Durability column; CreateDate is again the current UTC time,
                        // not a stored value.
                        RowToken tabler = new
                        (
                            owner,
                            executionOptions,
                            tdsMetadata,
                            new
                                object?[]
                                    {
                                        tdsServerTable.Name
                                        , tdsServerTable.SchemaName
                                        , tdsServerTable.Urn
                                        , DateTime.UtcNow
                                        , false
                                        , false
                                        , true
                                        , 0
                                        , string.Empty
                                        , string.Empty
                                        , 0
                                        , false
                                        , false
                                        , false
                                        , false
                                        , false
                                        , false
                                        , false
                                        , false
                                        , false
                                    }
                        );

                        // Rows are handed to the consumer one at a time as the loop advances.
                        yield return
                            tabler;
                    }
                }
            }
            else
            {
                // Same failure as in the other variant, under its own code so the two methods can
                // be told apart.
                throw new DraritixTdsException(
                                                owner,
                                                executionOptions,
                                                "itgenssr047",
                                                Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"),
                                                null,
                                                null,
                                                null,
                                                null
                                               );
            }
        }
        else
        {
            // Rejects every other filter combination, for example temporalType 2 with
            // isMemoryOptimized true, which gives '2|False|True|False'.
            throw new DraritixTdsException(
                                            owner,
                                            executionOptions,
                                            "itgenssr048",
                                            $"Unexpected filter combination '{temporalType}|{isFiletable}|{isMemoryOptimized}|{isExternal}'.",
                                            null,
                                            null,
                                            null,
                                            null
                                           );
        }
    }
}
