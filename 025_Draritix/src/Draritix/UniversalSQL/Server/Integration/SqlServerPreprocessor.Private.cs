/*
 * Answers two metadata queries about the current database as TDS token streams. Each method yields
 * a ColMetadataToken describing the result columns first, then RowTokens built against that same
 * metadata. Both resolve the current database through the server context, load its table
 * dictionary and look the table up by name, throwing a translated DraritixTdsException when no
 * database is current or the table is unknown. GetTableColumnsAsync also checks the schema and
 * emits one row per column; GetTableAsync emits a single row for the table.
 */
using Draritix.Basics;

using Draritix.Data;
using Draritix.UniversalSQL.Server.DataModel;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.UniversalSQL.Server.Integration;

internal static partial class SqlServerPreprocessor
{
    /// <summary>
    /// Return the columns of a table in the current database.
    /// </summary>
    private static async IAsyncEnumerable<Token> GetTableColumnsAsync(GlobalState owner, ExecutionOptions executionOptions, TdsServerContext tdsServerContext, ITdsServerHelper serverHelper, string tableName, string schemaName, SqlExecutionStep sqlExecutionStep)
    {
        // Seventeen result columns. Each row's object array below must keep this exact order and
        // count. NumericPrecision and NumericScale are the only columns built with true as their
        // last argument, and their values come from Precision and Scale.
        ColMetadataToken colMetadata = new ColMetadataToken
        ( null
        , new List<ColumnDataInfo>
          { TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Database_Name", 2000, false)
          , TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Table_Schema", 2000, false)
          , TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Table_Name", 2000, false)
          , TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Name", 2000, false)
          , TdsDataModel.NewInt4Column(owner, executionOptions, "ID", false)
          , TdsDataModel.NewNVarCharColumn(owner, executionOptions, "DataType", 2000, false)
          , TdsDataModel.NewNVarCharColumn(owner, executionOptions, "DataTypeSchema", 2000, false)
          , TdsDataModel.NewNVarCharColumn(owner, executionOptions, "SystemType", 2000, false)
          , TdsDataModel.NewInt4Column(owner, executionOptions, "Length", false)
          , TdsDataModel.NewInt1Column(owner, executionOptions, "NumericPrecision", true)
          , TdsDataModel.NewInt1Column(owner, executionOptions, "NumericScale", true)
          , TdsDataModel.NewBitColumn(owner, executionOptions, "Nullable", false)
          , TdsDataModel.NewBitColumn(owner, executionOptions, "Identity", false)
          , TdsDataModel.NewInt8Column(owner, executionOptions, "IdentitySeed", false)
          , TdsDataModel.NewInt8Column(owner, executionOptions, "IdentityIncrement", false)
          , TdsDataModel.NewBitColumn(owner, executionOptions, "InPrimaryKey", false)
          , TdsDataModel.NewBitColumn(owner, executionOptions, "Computed", false)
          }
        );

        // The metadata is yielded before any lookup runs, so a consumer receives it even when the
        // database or table lookup throws afterwards.
        yield return colMetadata;

        TdsServerDatabase database = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

        if (database == null)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgenssr031", ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"), null, null, null, null);
        }

        Dictionary<string, TdsServerTable> tables = await database.GetTables(owner, executionOptions, serverHelper);

        // Lookup is by table name only. If that name is found under a different schema, the table
        // is reported as unknown rather than searched for elsewhere.
        if (!tables.TryGetValue(tableName, out TdsServerTable table) || table.SchemaName != schemaName)
        {
            // The message names the full path, for example "Sales.dbo.Orders" for database Sales,
            // schema dbo and table Orders.
            throw new DraritixTdsException(owner, executionOptions, "itgenssr032", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_unknown_table_dot_par1}"), database.Name + "." + schemaName + "." + tableName), null, null, null, null);
        }

        // This is the only call in this code that uses sqlExecutionStep.
        Dictionary<string, TdsServerColumn> columns = await table.GetColumns(owner, executionOptions, sqlExecutionStep, serverHelper);

        // Rows follow ascending column Id, not the dictionary's enumeration order.
        foreach (TdsServerColumn column in columns.Values.OrderBy(x => x.Id))
        {
            // The same mapped name is used for both the DataType and SystemType values.
            string dataType = TdsDataModel.MapDataTypeToSystemName(owner, executionOptions, column.Metadata.TypeInfo.ColumnDataType);

            int? length;

            // A character length of 65535 is reported as -1; a missing character length falls back
            // to the byte length; a column of 50 characters reports 50.
            if (column.Metadata.TypeInfo.LengthCharacters == 65535)
            {
                length = -1;
            }
            else
            {
                // When LengthCharacters is null and LengthBytes is 8, the length is 8. When both
                // are null, it is -1. This means the non-nullable Length column always gets a
                // value.
                length = (int?)(column.Metadata.TypeInfo.LengthCharacters ?? column.Metadata.TypeInfo.LengthBytes) ?? -1;
            }

            // DataTypeSchema is always "sys"; Identity, InPrimaryKey and Computed are always
            // false; and IdentitySeed and IdentityIncrement are always 0. None of these is read
            // from the column.
            RowToken row = new RowToken
            ( owner
            , executionOptions
            , colMetadata
            , new object[]
              { database.Name
              , table.SchemaName
              , table.Name
              , column.Name
              , column.Id
              , dataType
              , "sys"
              , dataType
              , length
              , column.Metadata.TypeInfo.Precision
              , column.Metadata.TypeInfo.Scale
              , column.Metadata.Nullable
              , false
              , 0
              , 0
              , false
              , false
              }
            );

            yield return row;
        }
    }

    /// <summary>
    /// Return a table in the current database.
    /// </summary>
    private static async IAsyncEnumerable<Token> GetTableAsync(GlobalState owner, ExecutionOptions executionOptions, TdsServerContext tdsServerContext, ITdsServerHelper serverHelper, string tableName)
    {
        // Five result columns. The row array below must match their order.
        ColMetadataToken colMetadata = new ColMetadataToken
        ( null
        , new List<ColumnDataInfo>
          { TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Database_Name", 2000, false)
          , TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Schema", 2000, false)
          , TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Name", 2000, false)
          , TdsDataModel.NewBitColumn(owner, executionOptions, "IsSystemObject", false)
          , TdsDataModel.NewBitColumn(owner, executionOptions, "Replicated", false)
          }
        );

        // As in GetTableColumnsAsync, the metadata goes out before the lookups that may throw.
        yield return colMetadata;

        TdsServerDatabase database = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

        if (database == null)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgenssr033", ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"), null, null, null, null);
        }

        Dictionary<string, TdsServerTable> tables = await database.GetTables(owner, executionOptions, serverHelper);

        // Unlike GetTableColumnsAsync, no schema is checked here. The match is by name alone, and
        // the error message shows only database.table.
        if (!tables.TryGetValue(tableName, out TdsServerTable table))
        {
            throw new DraritixTdsException(owner, executionOptions, "itgenssr034", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_unknown_table_dot_par1}"), database.Name + "." + tableName), null, null, null, null);
        }

        // IsSystemObject and Replicated are always false. Schema and Name come from the stored
        // table rather than the requested name.
        RowToken row = new RowToken
        ( owner
        , executionOptions
        , colMetadata
        , new object[]
          { database.Name
          , table.SchemaName
          , table.Name
          , false
          , false
          }
        );

        // Exactly one row follows the metadata on success.
        yield return row;
    }
}
