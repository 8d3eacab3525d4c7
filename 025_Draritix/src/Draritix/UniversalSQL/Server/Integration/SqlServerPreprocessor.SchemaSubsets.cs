/*
 * Answers two metadata queries by streaming TDS tokens: each method first yields a column metadata
 * token describing its result set, then reads the database catalog through the server context and
 * yields row tokens bound to that metadata. The first method returns a single row of properties
 * for one named database. The second returns one row per column of a named table or view, but only
 * when its schema matches. Both throw a translated DraritixTdsException when the database name is
 * not found. Because metadata is yielded before that lookup, a consumer always receives the column
 * layout before any such error.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using Draritix.UniversalSQL.Server.DataModel;

namespace Draritix.UniversalSQL.Server.Integration
{
  static partial class SqlServerPreprocessor
  {
    /// <summary>
    /// SELECT DATABASE_NAME FROM information_schema.schemata;
    /// </summary>
    internal static async IAsyncEnumerable<Token> Schema_Schemata_DatabaseNameOnly(
      GlobalState             owner,
      ExecutionOptions        executionOptions,
      TdsServerContext        tdsServerContext,
      ITdsServerHelper        serverHelper,
      string                  databaseName)
    {
      // Sixteen non-nullable columns; the row built below must supply its values in exactly this
      // order and count, since each RowToken is read against this metadata. Recovery model and
      // database name appear twice, under two different column names.
      var columns =
        new List<ColumnDataInfo>
          {
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Database_Name",                     2000, false)
          , TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Database_Urn",                      2000, false)
          , TdsDataModel.NewInt1Column    (owner, executionOptions, "Database_ContainmentType", false)
          , TdsDataModel.NewInt1Column    (owner, executionOptions, "Database_RecoveryModel"   , false)
          , TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Database_Owner",                    2000, false)
          , TdsDataModel.NewInt2Column    (owner, executionOptions, "Database_Status"          , false)
          , TdsDataModel.NewInt1Column    (owner, executionOptions, "Database_CompatibilityLevel", false)

          , TdsDataModel.NewInt1Column    (owner, executionOptions, "Database_MirroringRole"  , false)
          , TdsDataModel.NewInt1Column    (owner, executionOptions, "Database_MirroringStatus", false)
          , TdsDataModel.NewGuidColumn    (owner, executionOptions, "Database_DatabaseGuid"   , false)
          , TdsDataModel.NewBitColumn     (owner, executionOptions, "Database_IsSqlDw"        , false)
          , TdsDataModel.NewBitColumn     (owner, executionOptions, "Database_IsFullTextEnabled", false)

          , TdsDataModel.NewInt1Column    (owner, executionOptions, "RecoveryModel"           , false)
          , TdsDataModel.NewInt1Column    (owner, executionOptions, "UserAccess"              , false)
          , TdsDataModel.NewBitColumn     (owner, executionOptions, "ReadOnly"                , false)
          , TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Database_DatabaseName2"     , 2000, false)
          };

      // The same token instance is passed to the RowToken constructed below, tying the row's
      // values to this column layout.
      var returnColMetadataToken
        = new ColMetadataToken(null, columns);

      // Yielded before any catalog access, so the client gets the result shape even if the
      // database lookup throws.
      yield return returnColMetadataToken;

      // Loads the catalog's databases keyed by name; the lookup below depends on this map's key
      // comparison.
      var databaseByName
          = await tdsServerContext.GetDatabases(owner, executionOptions, serverHelper);

      // An unknown name ends the stream with an exception after the metadata token, so no row is
      // produced; the error code differs from the one used by the columns query.
      if (!databaseByName.TryGetValue(databaseName, out TdsServerDatabase database))
        throw new DraritixTdsException(owner,
                                        executionOptions,
                                        "itgenssr049",
                                        ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_unknown_database_dot_par1}").FormatSafe(databaseName));

      // For efficiency of code and execution only the most simple columns are materialized in the database.
      //
      // Feel free to contribute to otherwise.
      yield return new RowToken(owner,
                                executionOptions,
                                returnColMetadataToken,
                                new object[] { database.Name,                // Database_Name
                                               database.Urn,                 // Database_Urn
                                               0,                        // Database_ContainmentType
                                               database.RecoveryModel,       // Database_RecoveryModel
                                               database.Owner,               // Database_Owner
                                               database.Status,              // Database_Status
                                               database.CompatibilityLevel,  // Database_CompatibilityLevel

                                               0,                         // Database_MirroringRole
                                               0,                         // Database_MirroringStatus
                                               database.Id,                 // Database_DatabaseGuid
                                               database.IsSqlDatawarehouse, // Database_IsSqlDw
                                               database.IsFullTextEnabled,  // Database_IsFullTextEnabled

                                               database.RecoveryModel,      // RecoveryModel
                                               database.UserAccess,         // UserAccess
                                               database.ReadOnly,           // ReadOnly
                                               database.Name                // Database_DatabaseName2
                                              }
                               );
    }

    /// <summary>
    /// SELECT ... FROM information_schema.columns;
    /// </summary>
    internal static async IAsyncEnumerable<Token> Schema_Columns_Subset(
      GlobalState             owner,
      ExecutionOptions        executionOptions,
      SqlExecutionStep        sqlExecutionStep,
      TdsServerContext        tdsServerContext,
      ITdsServerHelper        serverHelper,
      string                  databaseName,
      string                  objectName,
      string                  schemaName)
    {
      // Seven columns; only primary_key and character_maximum_length are nullable, which lets view
      // rows pass null for the key and lets types without a character length carry none.
      var columns =
        new List<ColumnDataInfo>
          {
            TdsDataModel.NewNVarCharColumn(owner, executionOptions, "catalog_name"   , 2000, false)
          , TdsDataModel.NewNVarCharColumn(owner, executionOptions, "schema_name"    , 2000, false)
          , TdsDataModel.NewNVarCharColumn(owner, executionOptions, "table_name"     , 2000, false)
          , TdsDataModel.NewNVarCharColumn(owner, executionOptions, "column_name"    , 2000, false)
          , TdsDataModel.NewNVarCharColumn(owner, executionOptions, "data_type"      , 2000, false)
          , TdsDataModel.NewNVarCharColumn(owner, executionOptions, "primary_key"    , 2000, true)
          , TdsDataModel.NewInt4Column    (owner, executionOptions, "character_maximum_length", true)
          };

      // Shared by every row yielded below, for tables and views alike.
      var returnColMetadataToken
        = new ColMetadataToken(null, columns);

      // Sent first, so an object that matches nothing still yields a valid empty result set of
      // this shape.
      yield return returnColMetadataToken;

      // The database is resolved by name; a miss goes to the else branch and throws after the
      // metadata has already gone out.
      var databaseByName
          = await tdsServerContext.GetDatabases(owner, executionOptions, serverHelper);

      // On success the table lookup and the view lookup run one after the other, not as
      // alternatives.
      if (databaseByName.TryGetValue(databaseName, out TdsServerDatabase database))
      {
        // The object is found by name alone, then filtered with an ordinal, case-sensitive string
        // comparison on the schema; a table with the right name but another schema yields no rows.
        // For example, objectName "Orders" with schemaName "sales" skips a table dbo.Orders.
        if ((await database.GetTables(owner, executionOptions, serverHelper)).TryGetValue(objectName, out TdsServerTable table)
            && table.SchemaName == schemaName)
        {
          // Columns are fetched only for a matched table, and the execution step is passed through
          // to that call.
          var columnByName
            = await table.GetColumns(owner, executionOptions, sqlExecutionStep, serverHelper);

          // One row per column, in the enumeration order of the returned map. The data type is
          // converted to a system type name through the data model, and the table's primary key
          // field is repeated on every row.
          foreach (var column in columnByName.Values)
            yield return new RowToken(owner,
                                      executionOptions,
                                      returnColMetadataToken,
                                      new object[] { database.Name,            // Database_Name
                                                     table.SchemaName,         // Table_Schema
                                                     table.Name,               // Table_Name
                                                     column.Name,              // Column_Name
                                                     TdsDataModel.MapDataTypeToSystemName(owner, executionOptions, column.Metadata.TypeInfo.ColumnDataType), // Data_Type
                                                     table.PrimaryKeyField,         // Primary_Key
                                                     column.Metadata.TypeInfo.LengthCharacters, // Character_Maximum_Length
                                                   });
        }

        // Checked even when a table already matched, so if a view shares the name and schema, its
        // columns follow the table's rows in the same result set.
        if ((await database.GetViews(owner, executionOptions, serverHelper)).TryGetValue(objectName, out TdsServerView view)
            && view.SchemaName == schemaName)
        {
          // Fetched the same way as the table columns, again only after the name and schema both
          // match.
          var columnByName
              = await view.GetColumns(owner, executionOptions, sqlExecutionStep, serverHelper);

          // Same layout as the table rows, but the primary_key slot is null because views carry no
          // key field here.
          foreach (var column in columnByName.Values)
            yield return new RowToken(owner,
                                      executionOptions,
                                      returnColMetadataToken,
                                      new object[] { database.Name,            // Database_Name
                                                     view.SchemaName,          // Table_Schema
                                                     view.Name,                // Table_Name
                                                     column.Name,              // Column_Name
                                                     TdsDataModel.MapDataTypeToSystemName(owner, executionOptions, column.Metadata.TypeInfo.ColumnDataType), // Data_Type
                                                     null,
                                                     column.Metadata.TypeInfo.LengthCharacters, // Character_Maximum_Length
                                                   });
        }
      }
      else
        throw new DraritixTdsException(owner,
                                        executionOptions,
                                        "itgenssr062",
                                        ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_unknown_database_dot_par1}").FormatSafe(databaseName));
    }
  }
}
