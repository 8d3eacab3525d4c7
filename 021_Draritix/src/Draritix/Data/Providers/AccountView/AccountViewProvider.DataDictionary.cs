/*
 * Registers AccountView tables and their columns in the data container metadata, after the
 * inherited registration has run. The table list (DCT_FILE) and the field list (DCT_FLD) are
 * fetched through the default data dictionary settings. Only active, non-virtual tables are kept,
 * and fields are grouped by table name. A TRANSACT table with more than 50 columns must exist
 * before anything is registered. Each kept table becomes an ObjectDefinition via GetEntity and
 * gets its columns via AddField; tables not yet known to the existing metadata also get two
 * partition columns. A table that ends up with no columns throws, with diagnostics attached to the
 * exception's Data.
 */
using System;
using System.Linq;

using Draritix.Data;
using Draritix.Data.Providers;

using static Draritix.Basics.StringifyFormat;
using static Draritix.Basics.Helpers;

using Draritix.Basics;

namespace Draritix.Data.Providers.AccountView;


public partial class AccountViewProvider : GenericConnectionDataProvider
{
    /// <summary>
    /// The inherited registration runs first and receives the same arguments, so its entries are in
    /// dataContainerMetadata before the AccountView tables are added below.
    /// </summary>
    protected override void RegisterDataContainerMetadata(
       GlobalState owner
       , ExecutionOptions executionOptions
       , SqlExecutionStep sqlExecutionStep
       , IConnection connection
       , DataContainerMetadata dataContainerMetadata
    )
    {
      base.RegisterDataContainerMetadata(
         owner
         , executionOptions
         , sqlExecutionStep
         , connection
         , dataContainerMetadata
      );

      // One settings object serves both dictionary fetches and also supplies the existing metadata
      // that decides whether a table is new.
      var currentConfigSettings = AccountViewDefaultDataDictionary(owner, executionOptions);

      // The same collection is passed to Fetch and later cast for MapTo, so the fetched columns
      // and the mapping use one field set.
      var dctFileFieldCollection = new DynamicEntityFieldCollection(owner, executionOptions, @"DCT_FILE");

      // The returned tuple is read as a status in Item1 and a result set in Item2.
      var dataContainerTableResults = currentConfigSettings.Fetch(
         owner
         , executionOptions
         , sqlExecutionStep
         , dctFileFieldCollection
         , null
         , null
         , false
         , false
         , 0
         , false
      );

      // A failed status or a missing result set both end the registration with a translated user
      // message.
      if (   !dataContainerTableResults.Item1.IsSuccessState()
          || dataContainerTableResults.Item2 is null
      )
         throw new ValidationException(
            owner
            , executionOptions
            , "itgenacw020"
            , Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_acw020_user_message")
         );

      // Without field definitions the rows cannot be mapped onto DCT_FILE, so an empty Fields
      // collection is fatal even if rows came back.
      if ((dataContainerTableResults.Item2.Fields?.Count ?? 0) == 0)
         throw new DraritixSystemException(
            owner
            , executionOptions
            , "itgenacw058"
            , $"There are no fields defined for DCT_LIST."
         );

      ObjectDefinition ent = null;

      // Only rows with TBL_ACTIVE set and DBF_VIRT cleared survive. For example, of the three rows
      // (active, not virtual), (active, virtual) and (inactive, not virtual), only the first is
      // kept.
      DCT_FILE[] dataContainerTables =
         dataContainerTableResults
            .Item2
               .MapTo<DCT_FILE>(
                  owner
                  , executionOptions
                  , sqlExecutionStep
                  , ent
                  , (EntityFieldCollection) dctFileFieldCollection)
               .Where(i => i.TBL_ACTIVE)
               .Where(i => !i.DBF_VIRT)
               .ToArray();

      // At most five table objects are joined with ", " for the trace message.
      var firstFiveDataContainerTables = JoinNull(", ", dataContainerTables.Take(5));

      DraritixTrace.WriteLine(
         owner
         , executionOptions
         , $"Found {dataContainerTables.Length:N0} tables, such as: {firstFiveDataContainerTables}."
         , "itgenave043"
         , LoggingLevel.Debug
         , rowCount : dataContainerTables.Length
      );

      var dctFieldFieldCollection = new DynamicEntityFieldCollection(owner, executionOptions, @"DCT_FLD");

      // The three parts are declared separately so the Fetch tuple can be deconstructed into them;
      // the third part is not read afterwards.
      ActionResultStatus dataContainerFieldResultsItem1;
      ResultSet dataContainerFieldResultsItem2;
      long dataContainerFieldResultsItem3;

      (
         dataContainerFieldResultsItem1
         , dataContainerFieldResultsItem2
         , dataContainerFieldResultsItem3
      ) = currentConfigSettings.Fetch(
         owner
         , executionOptions
         , sqlExecutionStep
         , dctFieldFieldCollection
         , null
         , null
         , false
         , false
         , 0
         , false
      );

      if (   !dataContainerFieldResultsItem1.IsSuccessState()
          || dataContainerFieldResultsItem2 is null
      )
         throw new ValidationException(
            owner
            , executionOptions
            , "itgenacw021"
            , Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_acw021_user_message")
         );

      if ((dataContainerFieldResultsItem2.Fields?.Count ?? 0) == 0)
         throw new DraritixSystemException(
            owner
            , executionOptions
            , "itgenacw060"
            , $"There are no fields defined for DCT_FLD."
         );

      // Unlike the table fetch, an empty field list is also rejected here, because every table
      // needs at least one field definition.
      if ((dataContainerFieldResultsItem2.Data?.Count ?? 0) == 0)
         throw new DraritixSystemException(
            owner
            , executionOptions
            , "itgenacw062"
            , $"There are no field definitions contained in DCT_FLD."
         );


      ObjectDefinition ent2 = null;

      // All fields are mapped, including those of tables that were filtered out. They are only
      // ignored later, because the loop looks tables up by the names in dataContainerTables.
      var dataContainerFields =
         dataContainerFieldResultsItem2
            .MapTo<DCT_FLD>(
               owner
               , executionOptions
               , sqlExecutionStep
               , ent2
               , (EntityFieldCollection) dctFieldFieldCollection)
               .ToArray();

      DraritixTrace.WriteLine(
         owner
         , executionOptions
         , $"Found {dataContainerFields.Length:N0} columns, including fields for the skipped virtual and non-active tables."
         , "itgenave037"
         , LoggingLevel.Debug
         , rowCount: dataContainerFields.Length
      );

      // Rows with a null or empty DBF_NAME are dropped before grouping. For example, fields with
      // DBF_NAME "A", "A" and "B" give two entries, "A" with two fields and "B" with one.
      var columnsPerTable =
         dataContainerFields
            .Where(i => !string.IsNullOrEmpty(i.DBF_NAME))
            .GroupBy(i => i.DBF_NAME ?? throw new DraritixSystemException(owner, executionOptions, "itgenave055", "Missing name of table."))
            .ToDictionarySafe(
               owner
               , executionOptions
               , i => i.Key
               , i => i.ToArray());

      // This count still includes groups for tables that the DCT_FILE filter skipped.
      DraritixTrace.WriteLine(
         owner
         , executionOptions
         , $"{columnsPerTable.Count:N0} tables with were found across {dataContainerFields.Length:N0} columns, after filtering for the skipped virtual and non-active tables."
         , "itgenave051"
         , LoggingLevel.Debug
         , rowCount: columnsPerTable.Count
      );

      // TRANSACT serves as a sanity check on the dictionary: it must be present and have more than
      // 50 columns, so exactly 50 columns still fails.
      if (!columnsPerTable.TryGetValue("TRANSACT", out var transactFields))
         throw new DraritixSystemException(
            owner
            , executionOptions
            , "itgenave052"
            , $"The TRANSACT table is missing."
         );

      if (transactFields.Length <= 50)
         throw new DraritixSystemException(
            owner
            , executionOptions
            , "itgenave053"
            , $"The TRANSACT table has only {transactFields.Length:N0} columns."
         );

      // Every entity and field here uses MainCatalog with a null schema.
      var catalogName = MainCatalog;
      string schemaName = null;

      // The existing metadata is used only to test whether each table is already known.
      DataContainerMetadata? currentContainerMetadata = currentConfigSettings.GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

      foreach (var dataContainerTable in dataContainerTables)
      {
         // A kept table without a name stops the whole registration instead of being skipped.
         var dataContainerTableName = dataContainerTable.DBF_NAME;

         if (string.IsNullOrEmpty(dataContainerTableName))
            throw new DraritixSystemException(
               owner
               , executionOptions
               , "itgenacw055"
               , $"Can't retrieve AccountView table."
            );
         
         // isNewTable is true when the existing metadata has no object with this name. It is
         // passed to GetEntity as isPartitionSpecific and also decides whether the partition
         // columns are added.
         var isNewTable =
            currentContainerMetadata.GetObjectDefinitionByName(
               owner
               , executionOptions
               , sqlExecutionStep
               , dataContainerTableName
            )
           is null;

         // Tables with no matching field group are not registered; the else branch only writes a
         // trace line.
         if (columnsPerTable.TryGetValue(dataContainerTableName, out var tableFields))
         {
            // DBF_DESC is passed as the plural label, and the static performance constants become
            // the entity's access estimates.
            var entity = GetEntity(
               owner
               , executionOptions
               , sqlExecutionStep
               , dataContainerMetadata
               , catalogName
               , schemaName
               , dataContainerTableName
               , dataContainerTable.DBF_VIRT ? "view" : "table"
               , dataContainerTable.DBF_DESC
               , isNewTable
               , STATIC_AVG_LATENCY_MS
               , STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
               , STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
               , STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
               , null // primary key field
               , null // parameters
               , false // client side cacheable
            );

            // fieldCount counts only the columns actually added, while the active and inactive
            // counters cover every field of the table and are used only for diagnostics.
            var fieldCount = 0;

            var activeFieldCount = 0;
            var inactiveFieldCount = 0;

            foreach (var tableField in tableFields)
            {
               // Counting happens before the inclusion check, so the diagnostics reflect all
               // fields, not just the added ones.
               if (tableField.FLD_ACTIVE)
                  activeFieldCount++;
               else
                  inactiveFieldCount++;

               // Inactive fields are added only when IncludeInactiveFields is set, and active
               // fields are always added.
               if (   IncludeInactiveFields
                   || tableField.FLD_ACTIVE
               )
               {
                  var isVisible = true;

                  // Name and type are validated only for fields that will be added, so an excluded
                  // inactive field with a missing name does not throw.
                  if (string.IsNullOrEmpty(tableField.FIELD_NAME))
                     throw new DraritixSystemException(
                        owner
                        , executionOptions
                        , "itgenacw056"
                        , $"AccountView field name missing on table '" + dataContainerTableName + "'."
                     );

                  if (string.IsNullOrEmpty(tableField.FIELD_TYPE))
                     throw new DraritixSystemException(
                        owner
                        , executionOptions
                        , "itgenacw057"
                        , $"AccountView field type missing on field '{tableField.FIELD_NAME}' on table '{dataContainerTableName}'."
                     );

                  // A length is passed only when the type is not "M", and the decimals are always
                  // passed. For example, type "C" with FIELD_LEN 40 gives 40, while type "M" gives
                  // null.
                  AddField(
                     owner
                     , executionOptions
                     , sqlExecutionStep
                     , dataContainerMetadata
                     , entity
                     , catalogName
                     , schemaName
                     , dataContainerTableName
                     , tableField.FIELD_NAME
                     , tableField.FIELD_TYPE
                     , isVisible
                     , null // group name
                     , null // order
                     , null // text padding
                     , tableField.FLD_DESC // description
                     , null // value retrieval
                     , tableField.FIELD_TYPE != "M" ? tableField.FIELD_LEN : null
                     , null
                     , null
                     , tableField.FIELD_DEC
                  );

                  fieldCount++;
               }
            }

            // This check runs before the partition columns are added. A new table whose fields are
            // all inactive therefore still throws when IncludeInactiveFields is off.
            if (fieldCount == 0)
            {
               // The message key and code depend on IncludeInactiveFields. Either message is
               // formatted with the table name and the total number of fields.
               var ex = 
                  IncludeInactiveFields
                     ? new DraritixSystemException(
                        owner
                        , executionOptions
                        , "itgenacw066"
                        , FormatSafe(
                            Translations.GetTranslationOfKey(
                               owner
                               , executionOptions
                               , "fenladex_sql_acw066_user_message_par2")
                            , dataContainerTableName
                            , tableFields.Length)
                        , Translations.GetTranslationOfKey(
                            owner
                            , executionOptions
                            , "fenladex_sql_acw066_hint")
                     )
                     : new DraritixSystemException(
                        owner
                        , executionOptions
                        , "itgenacw063"
                        , FormatSafe(
                            Translations.GetTranslationOfKey(
                               owner
                               , executionOptions
                               , "fenladex_sql_acw063_user_message_par2")
                            , dataContainerTableName
                            , tableFields.Length)
                        , Translations.GetTranslationOfKey(
                            owner
                            , executionOptions
                            , "fenladex_sql_acw063_hint")
                     );

               // Every field of the table, in FLD_ORDER order, is rendered through its ToString
               // and joined with ", " so the exception shows the full definition list.
               var columnNamesAndTypesFlattened =
                  JoinNull(
                     ", "
                     , from 
                           field 
                        in tableFields
                           .OrderBy(i => i.FLD_ORDER)
                        select field.ToString(owner, executionOptions));

               // These Data entries carry the table name, the total, active and inactive counts
               // and the flattened definitions, so the failure can be analysed without querying
               // the dictionary again.
               ex
                  .Data
                  .AddOrKeepUntyped(
                     owner
                     , executionOptions
                     , "draritix-accountview-problem-table-name"
                     , dataContainerTableName
                  );

               ex
                  .Data
                  .AddOrKeepUntyped(
                     owner
                     , executionOptions
                     , "draritix-accountview-problem-count-fields"
                     , tableFields.Length
                  );

               ex
                  .Data
                  .AddOrKeepUntyped(
                     owner
                     , executionOptions
                     , "draritix-accountview-problem-active-fields"
                     , activeFieldCount
                  );

               ex
                  .Data
                  .AddOrKeepUntyped(
                     owner
                     , executionOptions
                     , "draritix-accountview-problem-inactive-fields"
                     , inactiveFieldCount
                  );

               ex
                  .Data
                  .AddOrKeepUntyped(
                     owner
                     , executionOptions
                     , "draritix-accountview-problem-field-definitions"
                     , columnNamesAndTypesFlattened
                  );

               throw ex;
            }

            // The two partition columns use type "C" and are not visible. They are added to new
            // tables only; their values come from the row at read time instead of from a
            // dictionary field.
            if (isNewTable)
            {
               AddField(
                  owner
                  , executionOptions
                  , sqlExecutionStep
                  , dataContainerMetadata
                  , entity
                  , catalogName
                  , schemaName
                  , dataContainerTableName
                  , PartitionCodeColumnName
                  , "C"
                  , false
                  , null // group name
                  , null // order
                  , null // text padding
                  , "{res:fenladex_partition_code}" // description
                  , (_, _, _, _, _, _, row) =>
                  {
                     // A null row or a missing key yields null; otherwise the value stored under
                     // "PARTITION_CODE" is converted to a string.
                     if (row?.TryGetValue("PARTITION_CODE", out var result) == true)
                        return DataBasicUtility.ConvertToString(owner, executionOptions, result);

                     return null;
                  }
               );

               fieldCount++;

               AddField(
                  owner
                  , executionOptions
                  , sqlExecutionStep
                  , dataContainerMetadata
                  , entity
                  , catalogName
                  , schemaName
                  , dataContainerTableName
                  , PartitionNameColumnName
                  , "C"
                  , false
                  , null // group name
                  , null // order
                  , null // text padding
                  , "{res:fenladex_partition_name}" // description
                  , (_, _, _, _, _, _, row) =>
                  {
                     // This works the same way as the code column, but reads the "PARTITION_NAME"
                     // key.
                     if (row?.TryGetValue("PARTITION_NAME", out var result) == true)
                        return DataBasicUtility.ConvertToString(owner, executionOptions, result);

                     return null;
                  }
               );

               fieldCount++;
            }

            // The entity is registered under the fully qualified name built from the same catalog,
            // schema and table name passed to GetEntity.
            if (fieldCount != 0)
               dataContainerMetadata
                  .Add(
                     owner
                     , executionOptions
                     , sqlExecutionStep
                     , entity.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                     , entity);
         }
         else
            DraritixTrace.WriteLine(
               owner
               , executionOptions
               , $"Could not retrieve AccountView fields for table '" + dataContainerTable.DBF_NAME + "'. Skipping table for now."
               , "itgenave038"
            );
      }
   }

   /// <summary>
   /// Builds an ObjectDefinition without registering it; the caller adds it to the metadata. The
   /// defaults give a select-only object with no insert, update or delete and no result cache.
   /// </summary>
   protected ObjectDefinition GetEntity(
      GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep sqlExecutionStep
      , DataContainerMetadata dataContainerMetadata
      , string catalogName
      , string schemaName
      , string tableName
      , string tableType
      , string labelPlural
      , bool isPartitionSpecific
      , double? staticAverageAccessLatencyMs
      , int? staticAverageFullScanRowsPerMinute
      , int? staticAveragePointQueryRowsPerMinute
      , int? staticAverageWriteRowsPerMinute
      , string primaryKeyField
      , TableFunctionParameterList parameters
      , bool clientSideCacheable
      , bool canSelect = true
      , bool canInsert = false
      , bool canUpdate = false
      , bool canDelete = false
      , string description = null
      , string shortName = null
      , string documentation = null
      , string example = null
      , string technicalDocumentation = null
      , bool resultCache = false
      )
   {
      // The heartbeat, time dependence, record measurement and measured-at values are fixed as
      // unset, records are marked as returned at least every five minutes, and the sequence name
      // is the table name.
      var heartbeatTerm = (string)null;
      var timeDependenceStartField = (DateTime?) null;
      var timeDependenceEndField = (DateTime?) null;
      var recordsUnmeasured = (long?)null;
      var recordsMeasuredImpreciselyAt = (long?)null;
      var recordsReturnedAtLeastEvery5Minutes = true;
      var measuredAt = (string)null;
      var sequenceName = tableName;
      // The callable name comes from GetCallSafeTableName for the catalog, schema and table
      // triple, so it can differ from the plain table name.
      var normalCallableObjectName = 
         GetCallSafeTableName(
            owner
            , executionOptions
            , sqlExecutionStep
            , new ObjectSpecification(catalogName, schemaName, tableName));

      // The constructor arguments are positional, so their order must match the ObjectDefinition
      // constructor exactly; the trailing nulls are labelled inline.
      return
         new ObjectDefinition(
            owner
            , executionOptions
            , catalogName
            , schemaName
            , tableName
            , tableType
            , description
            , normalCallableObjectName
            , primaryKeyField
            , documentation
            , heartbeatTerm
            , labelPlural
            , timeDependenceStartField
            , timeDependenceEndField
            , recordsUnmeasured
            , recordsMeasuredImpreciselyAt
            , canSelect
            , canInsert
            , canUpdate
            , canDelete
            , shortName
            , example
            , recordsReturnedAtLeastEvery5Minutes
            , isPartitionSpecific
            , sequenceName
            , staticAverageAccessLatencyMs
            , staticAverageFullScanRowsPerMinute
            , staticAveragePointQueryRowsPerMinute
            , staticAverageWriteRowsPerMinute
            , parameters
            , measuredAt
            , technicalDocumentation
            , clientSideCacheable
            , null // Time dependence end table
            , null // Time dependence start table
            , resultCache
            , null // Hammock configuration
            , null // tagging in aggregation
         );
   }
}
