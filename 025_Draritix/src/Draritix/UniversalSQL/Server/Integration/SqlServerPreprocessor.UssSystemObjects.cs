// Ignore Spelling: Uss Tdsgen

using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.DataModel;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Generator of TDS responses.
/// </summary>
static partial class SqlServerPreprocessor
{
  /// <summary>
  /// Generates base data for the "system.views" SQL Server system view.
  /// </summary>
  /// <param name="owner">Owner of the connection.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="tdsServerContext">Connection context</param>
  /// <param name="serverHelper">Server helper</param>
  /// <param name="type">Filter in in type.</param>
  /// <param name="isMicrosoftShipped">Only return Microsoft shipped entities.</param>
  /// <returns>Responses</returns>
  public static async IAsyncEnumerable<Token> PreprocessUssSystemViews(
    GlobalState                    owner,
    ExecutionOptions               executionOptions,
    TdsServerContext               tdsServerContext,
    ITdsServerHelper               serverHelper,
    string                         type,
    bool                           isMicrosoftShipped
  )
  {
    // Builds the nine-column result schema once; each row below is bound to this token, so the
    // object arrays must list values in exactly this column order and count.
    ColMetadataToken tokenw =
      new ColMetadataToken(
        null,
        new List<ColumnDataInfo>
          {
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Name"),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Schema"),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Urn"),
            TdsDataModel.NewDateTimeColumn(owner, executionOptions, "CreateDate"),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Owner"),
            TdsDataModel.NewBitColumn(owner, executionOptions, "IsEncrypted"),
            TdsDataModel.NewBitColumn(owner, executionOptions, "HasNonClusteredIndex"),
            TdsDataModel.NewBitColumn(owner, executionOptions, "HasClusteredIndex"),
            TdsDataModel.NewBitColumn(
              owner,
              executionOptions,
              "HasPrimaryClusteredIndex")
          });

    // The schema is sent before any lookup, so even an empty result or a later exception still
    // leaves the client with column metadata.
    yield return tokenw;

    // The current database is resolved only after the metadata token has been yielded.
    TdsServerDatabase currentDatabase = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

    if (currentDatabase == null)
    {
      // Having no current database is a hard error rather than an empty result.
      throw new DraritixTdsException(
        owner,
        executionOptions,
        "itgenssr051",
        ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"));
    }

    // Rows are produced only when the database's system flag equals the requested flag; for
    // example, asking for isMicrosoftShipped = false while in a system database yields metadata
    // and zero rows.
    if (currentDatabase.IsSystemDatabase != isMicrosoftShipped)
    {
      yield break;
    }

    // Only the type filter "V" is served; any other value, such as "U", falls through to the
    // exception.
    if (type == "V")
    {
      // Views come back keyed in a dictionary, so only the values are used and the key plays no
      // part in the output.
      Dictionary<string, TdsServerView> views = await currentDatabase.GetViews(owner, executionOptions, serverHelper);

      // Sorting by schema and then by name makes the row order stable regardless of dictionary
      // enumeration order.
      foreach (TdsServerView view in views.Values.OrderBy(x => x.SchemaName).ThenBy(x => x.Name))
      {
        // CreateDate is filled with the current UTC time taken as each row is built, not a stored
        // creation time, and all four flag columns are constant false.
        yield return new RowToken(
          owner,
          executionOptions,
          tokenw,
          new object[]
            {
              view.Name,
              view.SchemaName,
              view.Urn,
              DateTime.UtcNow,
              view.Owner,
              false,      // IsEncrypted
              false,      // No non clustered index
              false,      // No clustered index
              false       // No primary clustered index
            });
      }
    }
    else
    {
      // The unsupported type value is inserted into the translated message, giving the caller the
      // exact filter that was rejected.
      throw new DraritixTdsException(
        owner,
        executionOptions,
        "itgenssr052",
        StringifyFormat.FormatSafe(
          ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_unexpected_type_dot_par1}"),
          type));
    }
  }

  /// <summary>
  /// Generates base data for the "system.tables" SQL Server system view.
  /// </summary>
  /// <param name="owner">Owner of the connection.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="tdsServerContext">Connection context</param>
  /// <param name="serverHelper">Server helper</param>
  /// <param name="isMicrosoftShipped">Only return Microsoft shipped entities.</param>
  /// <param name="isFiletable">Whether the tables must be filetable (partly) or not.</param>
  /// <param name="isMemoryOptimized">Whether the tables must be memory optimized (partly) or not.</param>
  /// <param name="temporalType">Temporal type of the table.</param>
  /// <param name="isExternal">Whether this is an external table.</param>
  /// <returns>Responses</returns>
  public static async IAsyncEnumerable<Token> PreprocessUssSystemTables(
    GlobalState                    owner,
    ExecutionOptions               executionOptions,
    TdsServerContext               tdsServerContext,
    ITdsServerHelper               serverHelper,
    byte                           temporalType,
    bool                           isFiletable,
    bool                           isMemoryOptimized,
    bool                           isExternal,
    bool                           isMicrosoftShipped
  )
  {
    // Sixteen columns; the row arrays below must match this order and count one for one.
    ColMetadataToken tokenw =
      new ColMetadataToken(
        null,
        new List<ColumnDataInfo>
          {
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Name"),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Schema"),
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Urn"),
            TdsDataModel.NewDateTimeColumn(owner, executionOptions, "CreateDate"),
            TdsDataModel.NewBitColumn(
              owner,
              executionOptions,
              "IsMemoryOptimized",
              true),
            TdsDataModel.NewBitColumn(owner, executionOptions, "Durability"),
            TdsDataModel.NewInt1Column(owner, executionOptions, "TemporalType", true),
            TdsDataModel.NewBitColumn(owner, executionOptions, "HasSparseColumn"),

            TdsDataModel.NewBitColumn(
              owner,
              executionOptions,
              "RemoteDataArchiveEnabled",
              true),
            TdsDataModel.NewBitColumn(owner, executionOptions, "HasNonClusteredIndex"),
            TdsDataModel.NewBitColumn(owner, executionOptions, "HasClusteredIndex"),
            TdsDataModel.NewBitColumn(
              owner,
              executionOptions,
              "HasPrimaryClusteredIndex"),
            TdsDataModel.NewBitColumn(owner, executionOptions, "HasXmlIndex"),
            TdsDataModel.NewBitColumn(owner, executionOptions, "HasXmlData"),
            TdsDataModel.NewBitColumn(owner, executionOptions, "HasSpatialData"),
            TdsDataModel.NewBitColumn(
              owner,
              executionOptions,
              "HasNonClusteredColumnStoreIndex")
          });

    // As with views, the schema is emitted before any filter check, so every path starts with this
    // metadata token.
    yield return tokenw;

    // The combination temporal 0, not filetable, memory optimized and not external is answered
    // with metadata and no rows, because no memory optimized tables are reported.
    if (temporalType == 0 && !isFiletable && isMemoryOptimized == true && isExternal == false)
    {
      yield break;
    }

    // Not yet implemented. Default values.
    if (temporalType == 0 && !isFiletable && isMemoryOptimized == false && isExternal == false)
    {
      // The database lookup happens only for the single supported combination, so the other
      // combinations never touch the server context.
      TdsServerDatabase currentDatabase =
        await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

      // Same rule as for views: a missing current database raises an error with its own code.
      if (currentDatabase == null)
      {
        throw new DraritixTdsException(
          owner,
          executionOptions,
          "itgenssr053",
          ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"));
      }

      // Tables are returned only when the database's system flag matches isMicrosoftShipped;
      // otherwise the result has metadata and no rows.
      if (currentDatabase.IsSystemDatabase != isMicrosoftShipped)
      {
        yield break;
      }

      // The dictionary key is ignored; only the table objects feed the rows.
      Dictionary<string, TdsServerTable> tables = await currentDatabase.GetTables(owner, executionOptions, serverHelper);

      // Unlike the views path, no sort is applied, so rows follow the dictionary's enumeration
      // order.
      foreach (TdsServerTable table in tables.Values)
      {
        // Every table gets the same fixed attribute values: not memory optimized, Durability true,
        // TemporalType 0 and all feature flags false, matching the filter combination that reached
        // this branch.
        yield return new RowToken(
          owner,
          executionOptions,
          tokenw,
          new object[]
            {
              table.Name,
              table.SchemaName,
              table.Urn,
              DateTime.UtcNow,
              false,  // IsMemoryOptimized
              true,   // Durability
              0,      // TemporalType
              false,  // HasSparseColumn
              false,  // RemoteDataArchiveEnabled
              false,  // No non clustered index
              false,  // No clustered index
              false,  // No primary clustered index
              false,  // Has XML index
              false,  // Has XML data
              false,  // Has spatial data
              false   // Has NC CS index
            });
      }
    }
    else
    {
      // Any other combination, for example temporalType 2 or isExternal true, throws with the four
      // filter values joined by bars, such as '2|False|False|False'.
      throw new DraritixTdsException(
        owner,
        executionOptions,
        "itgenssr054",
        $"Unexpected filter combination '{temporalType}|{isFiletable}|{isMemoryOptimized}|{isExternal}'.");
    }
  }
}
