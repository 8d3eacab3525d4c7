/*
 * Registers the tables and views of each database (partition) as data container metadata, over the
 * caller's connection or over a pooled one that the method takes and releases itself. For each
 * partition it reads the table rows with their primary key columns, then the unique keys, foreign
 * keys and allocated sizes, and joins these into one object definition per table or view. The
 * unique key lookup runs before the foreign key lookup because its result is passed in. A failing
 * row or partition is collected instead of thrown at once, so the other partitions are still
 * registered; after the loop, one validation error names every partition that failed.
 */
#region Using directives

using Draritix.Basics;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;

#endregion Using directives

namespace Draritix.Data.Providers.SqlServer;

/// <summary>
/// A SQL Server provider.
/// </summary>
#pragma warning disable CA1001 // Types that own disposable fields should be disposable
public partial class SqlServerProvider
  : AnsiSqlProviderBase
{
  /// <inheritdoc />
  protected override void RegisterDataContainerMetadata(
    GlobalState                             owner
  , ExecutionOptions                        executionOptions
  , SqlExecutionStep?                       sqlExecutionStep
  , IConnection?                            connection
  , DataContainerMetadata                   dataContainerMetadata
  )

  {
    // The base registration runs first. The catalog rows read below are then added to the same
    // metadata container.
    base
      .RegisterDataContainerMetadata(
        owner
      , executionOptions
      , sqlExecutionStep
      , connection
      , dataContainerMetadata
      );

    // These two record whether this method owns the connection, so the finally block releases only
    // a connection it took itself and never one the caller passed in.
    bool closeConnectionAtEnd;
    Connection? localConnection;

    if (connection == null)
    {
      // With no caller connection, a pooled one is taken under a context that labels it as
      // metadata work of this method for the current user's log-on code.
      localConnection
        = AcquirePooledConnection(
            owner
          , executionOptions
          , sqlExecutionStep
          , new ConnectionContext(
              GetUserLogOnCode(
                owner
              , executionOptions
              )
            , "Metadata"
            , nameof(RegisterDataContainerMetadata)
            )
          );

      connection = localConnection;

      closeConnectionAtEnd = true;
    }
    else
    {
      localConnection = null;

      closeConnectionAtEnd = false;
    }
    
    try
    {

      // If no connection could be obtained, nothing is registered and no error is raised.
      if (connection != null)
      {
        // Collects failures from every partition and row so the loop can go on with the rest; they
        // are thrown together after the loop.
        List<Exception> exceptions = [];
        PartitionInfo? partitionInfo = GetPartitionInfo(owner, executionOptions, sqlExecutionStep, true);
        
        // Without partition information there is no list of databases to walk, so this error is
        // thrown at once and not collected.
        if (partitionInfo == null)
        {
          throw new DraritixSystemException(
            owner
          , executionOptions
          , "itgenspr139"
          , "Missing list of databases."
          );
        }

        // A set, so a partition with several failing rows is counted once in the final message.
        HashSet<String> partitionCodesWithErrors = [];

        foreach (Partition partition in partitionInfo.Partitions)
        {
          // This check sits outside the per-partition try, so a cancellation ends the loop instead
          // of being collected as a partition error.
          executionOptions.CancellationToken.ThrowIfCancellationRequested();

          try
          {
            ResultSet? informationSchemaTablesResult = null;
            // The partition code becomes the catalog part of every three-part name below, so each
            // catalog view is read in that partition's database.
            String? catalogSpecification = GetEscapedIdentifier(
              owner, executionOptions
            , sqlExecutionStep
            , partition.Code
            , false
            , false
            );

            String schemaSpecification = GetEscapedSchemaIdentifierSpecification(owner, executionOptions);
            
            // The tenanted tables view of the partition is the driving source; the other
            // specifications are regular catalog views, all built as catalog.schema.object.
            String tableSpecification = $"{catalogSpecification}.{GetTableIdentifier(owner, executionOptions, partition.Code)}.{GetTenantedObjectName(owner, executionOptions, partition.Code, "tables")}";
            String schemasSpecification = $"{catalogSpecification}.{schemaSpecification}.{GetRegularObjectName(owner, executionOptions, "schemas")}";
            String tablesSpecification = $"{catalogSpecification}.{schemaSpecification}.{GetRegularObjectName(owner, executionOptions, "tables")}";
            String indexesSpecification = $"{catalogSpecification}.{schemaSpecification}.{GetRegularObjectName(owner, executionOptions, "indexes")}";
            String indexColumnsSpecification = $"{catalogSpecification}.{schemaSpecification}.{GetRegularObjectName(owner, executionOptions, "index_columns")}";
            String allColumnsSpecification = $"{catalogSpecification}.{schemaSpecification}.{GetRegularObjectName(owner, executionOptions, "all_columns")}";
            String partitionsSpecification = $"{catalogSpecification}.{schemaSpecification}.{GetRegularObjectName(owner, executionOptions, "partitions")}";

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , $"Retrieve data container metadata from SQL Server database using '{tableSpecification}'."
            , "itgenspr096"
            );

            // Returns one row per primary key column of each table. Because every join after the
            // schema join is a left outer join, an entry with no matching key still gives one row,
            // with nulls in the key columns. Column positions follow the select list: 0 catalog, 1
            // schema, 2 name, 3 type, 4 key column name, 5 key ordinal, 6 key disabled flag.
            informationSchemaTablesResult
              = RetrieveSimpleResultSet(
                  owner
                , executionOptions
                , sqlExecutionStep
                , connection
                , $@"select /* itgenspr062 */ tbe.table_catalog
,      tbe.table_schema
,      tbe.table_name
,      tbe.table_type
,      pk_cln.name primary_key
,      cast(cik.key_ordinal as int) primary_key_ordinal
,      ik.is_disabled primary_key_disabled
from   {tableSpecification} tbe
join   {schemasSpecification} sma 
on     sma.name               = tbe.table_schema collate CATALOG_DEFAULT
left
outer
join   {tablesSpecification} st
on     st.name                = tbe.table_name collate CATALOG_DEFAULT
and    st.schema_id           = sma.schema_id
left
outer
join   {indexesSpecification} ik
on     ik.object_id           = st.object_id
and    ik.is_primary_key      = 1
left
outer
join   {indexColumnsSpecification} cik
on     cik.index_id           = ik.index_id
and    cik.object_id          = st.object_id
and    cik.is_included_column = 0
and    cik.key_ordinal        > 0
left
outer
join   {allColumnsSpecification} pk_cln
on     pk_cln.column_id       = cik.column_id
and    pk_cln.object_id       = st.object_id
"
                , null
                , allColumnsSpecification
                );

            // The query selects seven columns. Only when all seven come back are the ordinal and
            // the disabled flag read; otherwise column 4 is used directly as a single key column
            // further down.
            bool containsPrimaryKeyColumn = informationSchemaTablesResult.Fields.Count > 6;

            // Keyed by columns 0 to 2 joined with '-', the same format as ownerTableName below, so
            // the two loops match rows of the same table.
            Dictionary<String, (SortedList<int, string> columnNames, bool pkIsEnforced)> primaryKeyData = [];
            {
              if (containsPrimaryKeyColumn)
              {
                foreach (ISparseArray informationSchemaTablesResultRow in informationSchemaTablesResult.Data)
                {
                  int? primaryKeyOrdinal
                    = DataUtility.ConvertToInt32(owner, executionOptions, informationSchemaTablesResultRow[5]);

                  // Rows without an ordinal have no primary key column and add nothing here.
                  if (primaryKeyOrdinal != null)
                  {
                    String tableCode
                      = DataBasicUtility.ConvertToString(owner, executionOptions, informationSchemaTablesResultRow[0]) + '-' +
                        DataBasicUtility.ConvertToString(owner, executionOptions, informationSchemaTablesResultRow[1]) + '-' +
                        DataBasicUtility.ConvertToString(owner, executionOptions, informationSchemaTablesResultRow[2]);
                    
                    // The first row seen for a table creates its entry, so the enforced flag comes
                    // from that row only.
                    if (!primaryKeyData.TryGetValue(tableCode, out (SortedList<int, String> columnNames, bool pkIsEnforced) primaryKeyInfo))
                    {
                      SortedList<int, String> columnNames = [];

                      bool? wasDisabled 
                        = DataUtility.ConvertToBoolean(owner, executionOptions, informationSchemaTablesResultRow[6]);
                                  
                      // Enforced only when the disabled flag converts to false; a null flag counts
                      // as not enforced.
                      primaryKeyInfo = ( columnNames, (wasDisabled != null && wasDisabled == false)  );

                      primaryKeyData.Add(tableCode, primaryKeyInfo);
                    }
                    
                    // The sorted list keeps the names in key order, whatever order the rows arrive
                    // in. For example, rows (ordinal 2, b) then (ordinal 1, a) give [1] = a and
                    // [2] = b, so the key reads a, b. A repeated ordinal overwrites the earlier
                    // name.
                    primaryKeyInfo.columnNames[(int) primaryKeyOrdinal]
                      = DataBasicUtility.ConvertToString(owner, executionOptions, informationSchemaTablesResultRow[4])!;
                  }
                }
              }
            }

            // The indicator decides whether a single-column primary key can be marked enforced. It
            // is also passed to both key lookups below.
            bool generatePkUkConstraints
              = GetPrimaryKeyAndUniqueKeyConstraintGenerationIndicator(owner, executionOptions);

            // Unique keys are read first because the foreign key lookup receives them. On a read
            // failure this lookup and the foreign key lookup return null instead of throwing, so
            // the partition is still registered without those keys.
            IReadOnlyDictionary<(String schemaName, String tableName), IReadOnlyList<UniqueKeyDefinition>> uniqueKeyData
              = GetUniqueKeysPerTable(
                  owner
                , executionOptions
                , sqlExecutionStep
                , connection
                , partition.Code
                , schemasSpecification
                , tablesSpecification
                , indexesSpecification
                , indexColumnsSpecification
                , allColumnsSpecification
                , generatePkUkConstraints
                );

            IReadOnlyDictionary<(String schemaName, String tableName), IReadOnlyList<ForeignKeyDefinition>> foreignKeyData
              = GetForeignKeysPerTable(
                  owner, executionOptions, sqlExecutionStep
                , connection
                , partition.Code
                , catalogSpecification
                , schemaSpecification
                , uniqueKeyData
                , generatePkUkConstraints
                );

            // The size lookup may give null; the size calculation below checks for that before
            // using it.
            IReadOnlyDictionary<(String schemaName, String tableName), long>? allocatedSizeData
              = GetAllocatedSizes(
                  owner
                , executionOptions
                , sqlExecutionStep
                , connection
                , partition.Code
                , schemasSpecification
                , tablesSpecification
                , partitionsSpecification
                );

            // A second pass over the same rows builds one definition per table or view.
            foreach (ISparseArray informationSchemaTablesResultRow in informationSchemaTablesResult.Data)
            {
              if (containsPrimaryKeyColumn)
              {
                int? primaryKeyOrdinal
                  = DataUtility.ConvertToInt32(owner, executionOptions, informationSchemaTablesResultRow[5]);

                // For a table with a primary key, only the row of ordinal 1 is kept, so a table
                // with a three-column key is registered once. A null ordinal does not compare as
                // greater than 1, so tables and views without a key are kept.
                if (primaryKeyOrdinal > 1)
                {
                  continue;
                }
              }

              long registeredTables = 0;

              // A failing row is recorded against its partition, and the loop moves on to the next
              // row.
              try
              {
                String schemaName
                  = DataBasicUtility.ConvertToString(owner, executionOptions, informationSchemaTablesResultRow[0])!;
                String tableName
                  = DataBasicUtility.ConvertToString(owner, executionOptions, informationSchemaTablesResultRow[1])!;
                String objectName
                  = DataBasicUtility.ConvertToString(owner, executionOptions, informationSchemaTablesResultRow[2])!;
                String? oracleObjectType
                  = DataBasicUtility.ConvertToString(owner, executionOptions, informationSchemaTablesResultRow[3])?.ToLower();

                // Only these two table types are accepted. Any other value, null included, throws,
                // and the row catch below collects it as an error of this partition.
                switch (oracleObjectType)
                {
                  case "base table":
                    {
                      oracleObjectType = "table";

                      break;
                    }

                  case "view":
                    {
                      oracleObjectType = "view";

                      break;
                    }

                  default:
                    {
                      throw
                        new DraritixSystemException(
                          owner
                        , executionOptions
                        , "itgenspr079"
                        , "The table type '" + oracleObjectType + "' is not supported,"
                        );
                    }
                }

                // The same '-'-joined key as in the first loop, used to find this table's primary
                // key columns.
                String ownerTableName
                  = schemaName + '-' + tableName + '-' + objectName;
                string? primaryKeyFieldToUse;
                String[]? primaryKeyFieldsToUse;
                KeyGuarantee primaryKeyGuarantee;

                // No entry, or any empty column name, gives no key. One column gives a single key
                // field, and two or more give composite fields. Only the single-column case can be
                // Enforced, and only when the indicator is set and the key is not disabled. For
                // example, an enabled key on (id) with the indicator set gives id and Enforced,
                // while a key on (a, b) gives [a, b] and Declared.
                if (containsPrimaryKeyColumn)
                {
                  (SortedList<int, String> columnNames, bool pkIsEnforced) pkDataOfTable;

                  if (!primaryKeyData.TryGetValue(ownerTableName, out pkDataOfTable))
                  {
                    primaryKeyFieldToUse = null;
                    primaryKeyFieldsToUse = null;
                    primaryKeyGuarantee = KeyGuarantee.Declared;
                  }
                  else if (pkDataOfTable.columnNames.Values.Any(w => String.IsNullOrEmpty(w)))
                  {
                    primaryKeyFieldToUse = null;
                    primaryKeyFieldsToUse = null;
                    primaryKeyGuarantee = KeyGuarantee.Declared;
                  }
                  else if (pkDataOfTable.columnNames.Count == 1)
                  {
                    primaryKeyFieldToUse = pkDataOfTable.columnNames.Values[0];
                    primaryKeyFieldsToUse = null;
                    primaryKeyGuarantee
                      = (generatePkUkConstraints && pkDataOfTable.pkIsEnforced)
                          ? KeyGuarantee.Enforced
                          : KeyGuarantee.Declared;
                  }
                  else
                  {
                    primaryKeyFieldToUse = null;
                    primaryKeyFieldsToUse = pkDataOfTable.columnNames.Values.OfType<String>().ToArray();
                    primaryKeyGuarantee = KeyGuarantee.Declared;
                  }
                }
                else
                {
                  // With the shorter result set, column 4 is taken as the single key field, with a
                  // declared guarantee.
                  primaryKeyFieldToUse
                    = DataBasicUtility.ConvertToString(owner, executionOptions, informationSchemaTablesResultRow[4]);
                  primaryKeyFieldsToUse = null;
                  primaryKeyGuarantee = KeyGuarantee.Declared;
                }

                String? schemaNameCode = null;
                String callSafeObjectName
                  = GetCallSafeTableName(owner, executionOptions, sqlExecutionStep, new ObjectSpecification(schemaName, tableName, objectName), false);
                String? definition = null;
                String? note = null;
                String? declaredMetadata = null;
                DateTime? statisticsTimestamp = null;
                DateTime? availableTimestamp = null;
                // A size is set for tables only and needs an entry keyed by columns 1 and 2 of the
                // row. Views, and tables missing from the size data, get null.
                long? estimatedSizeInBytes
                  = oracleObjectType == "table"
                    && allocatedSizeData != null
                    && tableName != null
                    && objectName != null
                    && allocatedSizeData.TryGetValue((tableName, objectName), out long allocatedSizeInBytes)
                    ? allocatedSizeInBytes
                    : null;
                // The remaining properties are fixed defaults: this method reads no row counts,
                // timestamps or change tracking state from the database.
                long? estimatedNumberOfRows = null;
                bool hasStandardTablePartOfChangeTracking = true;
                bool hasGuidRowIdentifierAsStandardAlternateKey = true;
                bool hasNumericIdentifierAsColumn = true;
                bool hasNullableIdentifierAsColumn = true;
                string? selectMetadataCode = null;
                string? deleteMetadataCode = null;
                bool? tableHasChangeDataCapture = null;
                bool tableIsDetailTable = true;

                ObjectDefinition objectDefinition
                  = new ObjectDefinition(
                      owner
                    , executionOptions
                    , schemaName
                    , tableName
                    , objectName
                    , oracleObjectType
                    , schemaNameCode
                    , callSafeObjectName
                    , primaryKeyFieldToUse
                    , definition
                    , note
                    , declaredMetadata
                    , statisticsTimestamp
                    , availableTimestamp
                    , estimatedSizeInBytes
                    , estimatedNumberOfRows
                    , hasStandardTablePartOfChangeTracking
                    , hasGuidRowIdentifierAsStandardAlternateKey
                    , hasNumericIdentifierAsColumn
                    , hasNullableIdentifierAsColumn
                    , selectMetadataCode
                    , deleteMetadataCode
                    , tableHasChangeDataCapture
                    , tableIsDetailTable
                    , ownerTableName
                    , GenericProvider
                        .STATIC_AVG_LATENCY_MS
                    , GenericProvider
                        .STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
                    , GenericProvider
                        .STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
                    , GenericProvider
                        .STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
                    , null
                    , null
                    , null
                    , true
                    , null
                    , null
                    , null
                    , null
                    , null
                    )
                  {
                    // Unique and foreign keys are attached to tables only, looked up with the same
                    // two name parts as the size; views get null for both.
                    CompositePrimaryKeyFields = primaryKeyFieldsToUse,
                    PrimaryKeyGuarantee = primaryKeyGuarantee,
                    UniqueKeys = oracleObjectType == "table" ? CatalogUniqueKeyUtility.GetUniqueKeysOfObject(uniqueKeyData, tableName, objectName) : null,
                    ForeignKeys = oracleObjectType == "table" ? CatalogForeignKeyUtility.GetForeignKeysOfObject(foreignKeyData, tableName, objectName) : null
                  };

                // The definition is stored under its fully qualified name.
                dataContainerMetadata
                  .Add(
                      owner
                    , executionOptions
                    , sqlExecutionStep
                    , objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                    , objectDefinition
                  );

                registeredTables++;
              }
              catch (Exception exception)
              {
                // The partition is marked as failing even when some of its other rows were
                // registered.
                partitionCodesWithErrors.Add(partition.Code);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-register-table-number", registeredTables);
                exceptions.Add(exception);
              }
            }
          }
          catch (Exception ex1)
          {
            // A failure outside the row handling, such as in the table query itself, drops the
            // rest of this partition. The exception is tagged with the partition code.
            partitionCodesWithErrors.Add(partition.Code);
            ex1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", partition.Code);
            exceptions.Add(ex1);
          }
        }

        if (exceptions.Count > 0)
        {
          // A cancellation raised inside a partition was caught as an ordinary error. Checking
          // again here turns it back into a cancellation instead of a validation error.
          executionOptions.CancellationToken.ThrowIfCancellationRequested();
          // The collected exceptions are merged into one. Its message code, with itgenspr004
          // passed to the lookup, becomes the code of the validation error.
          Exception exception = ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, exceptions)!;
          String exceptionCode 
            = exception
                .GetMessageCode(
                  owner
                , executionOptions
                , "itgenspr004"
                )!;

          String[] partitionsWithErrors = [.. partitionCodesWithErrors];

          // The message takes the failing count, the total partition count and the sorted failing
          // codes. For example, with partitions A, B and C where C and then B failed, the
          // parameters are 2, 3 and "B, C".
          Array.Sort(partitionsWithErrors);
          
          throw new ValidationException(owner, executionOptions
            , exceptionCode
            , StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spr004_user_message_par3"), partitionCodesWithErrors.Count, partitionInfo.PartitionCodes.Count(), StringifyFormat.JoinNull(", ", partitionsWithErrors))
            , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_spr004_hint")
            , null
            , null
            , exception
            );
        }
      }
    }
    finally
    {
      // Released only when taken in this method; a connection passed in by the caller stays open
      // for the caller.
      if (closeConnectionAtEnd && localConnection != null)
      {
        ReleasePooledConnection(
          owner
        , executionOptions
        , sqlExecutionStep
        , localConnection
        );
      }
    }
  }

  /// <summary>
  /// Reads the unique keys of all tables in one partition, grouped per schema and table name, and
  /// returns null if the read fails.
  /// </summary>
  private Dictionary<(string schemaName, string tableName), IReadOnlyList<UniqueKeyDefinition>>? GetUniqueKeysPerTable(
    GlobalState owner
  , ExecutionOptions executionOptions
  , SqlExecutionStep? sqlExecutionStep
  , IConnection connection
  , string partitionCode
  , string schemasSpecification
  , string tablesSpecification
  , string indexesSpecification
  , string indexColumnsSpecification
  , string allColumnsSpecification
  , bool generatePkUkConstraints
  )
  {
    // Gives one row per key column of every unfiltered unique index. A disabled index is left out
    // unless it is the primary key, is_enforced is 1 only for an enabled index, and
    // key_column_count is always selected as null.
    string ukSql = $@"select /* itgenspr155 */ sma.name table_schema
,      st.name table_name
,      ik.name index_name
,      ik.is_primary_key
,      cast(cik.key_ordinal as int) key_ordinal
,      cln.name column_name
,      cast(case when ik.is_disabled = 0 then 1 else 0 end as bit) is_enforced
,      cast(null as int) key_column_count
from   {indexesSpecification} ik
join   {tablesSpecification} st
on     st.object_id           = ik.object_id
join   {schemasSpecification} sma
on     sma.schema_id          = st.schema_id
join   {indexColumnsSpecification} cik
on     cik.object_id          = ik.object_id
and    cik.index_id           = ik.index_id
and    cik.is_included_column = 0
and    cik.key_ordinal        > 0
left
outer
join   {allColumnsSpecification} cln
on     cln.object_id          = cik.object_id
and    cln.column_id          = cik.column_id
where  ik.is_unique           = 1
and    ik.has_filter          = 0
and    ( ik.is_disabled = 0 or ik.is_primary_key = 1 )
";

    try
    {
      ResultSet informationSchemaTableUkResult
        = RetrieveSimpleResultSet(
              owner
            , executionOptions
            , sqlExecutionStep
            , connection
            , ukSql
            , null
            , indexesSpecification
            );

      // The rows are grouped per table, with the generation indicator and KeyGuarantee.Enforced
      // passed on.
      Dictionary<(string schemaName, string tableName), IReadOnlyList<UniqueKeyDefinition>> uniqueKeyData
        = CatalogUniqueKeyUtility
            .GetUniqueKeys(
              owner
            , executionOptions
            , informationSchemaTableUkResult.Data
            , generatePkUkConstraints
            , KeyGuarantee.Enforced
            );
      
      DraritixTrace.WriteLine(
        owner
      , executionOptions
      , $"Read {uniqueKeyData.Values.Sum((x) => x.Count):N0} unique keys of {uniqueKeyData.Count:N0} tables of SQL Server database '{partitionCode}'."
      , "itgenspr157"
      );

      return uniqueKeyData;
    }
    catch (Exception ex) when (ex is not OperationCanceledException)
    {
      // Any failure other than a cancellation is logged as a warning, and the keys are left out.
      // If the token was cancelled in the meantime, this check throws the cancellation instead of
      // returning null.
      executionOptions
        .CancellationToken
        .ThrowIfCancellationRequested();
      
      DraritixTrace.WriteLine(
        owner
      , executionOptions
      , $"The unique keys of SQL Server database '{partitionCode}' could not be read and are left out: {ex}"
      , "itgenspr156"
      , LoggingLevel.Warning
      , null
      , null
      , null
      , null
      , LoggingTags.ExceptionHandlingTags
      );

      return null;
    }
  }

  /// <summary>
  /// Reads the foreign keys of one partition, grouped per schema and table name. When asked to, it
  /// downgrades keys that point at tables missing from the partition's user table set. Returns null
  /// if the read fails.
  /// </summary>
  private Dictionary<(string schemaName, string tableName), IReadOnlyList<ForeignKeyDefinition>>? GetForeignKeysPerTable(
    GlobalState owner
  , ExecutionOptions executionOptions
  , SqlExecutionStep? sqlExecutionStep
  , IConnection connection
  , string partitionCode
  , string catalogSpecification
  , string schemaSpecification
  , IReadOnlyDictionary<(string schemaName, string tableName), IReadOnlyList<UniqueKeyDefinition>> uniqueKeysPerTable
  , bool onlyRegisterForeignKeyConstraintsOfKnownTables
  )
  {
    string fkViaContraintsView
      = $"{catalogSpecification}.{schemaSpecification}.{GetRegularObjectName(owner, executionOptions, "foreign_keys")}";

    string fkViaTablesView
      = $"{catalogSpecification}.{schemaSpecification}.{GetRegularObjectName(owner, executionOptions, "tables")}";
      
    string fkViaTablesColumnsView
      = $"{catalogSpecification}.{schemaSpecification}.{GetRegularObjectName(owner, executionOptions, "all_columns")}";

    string fkViaSchemaView
      = $"{catalogSpecification}.{schemaSpecification}.{GetRegularObjectName(owner, executionOptions, "schemas")}";

    string fkViaColumnsView
      = $"{catalogSpecification}.{schemaSpecification}.{GetRegularObjectName(owner, executionOptions, "foreign_key_columns")}";

    // Gives one row per foreign key column, with both the referencing and the referenced names.
    // is_enforced is 1 only when the key is enabled, trusted and not marked not-for-replication,
    // and the referencing column has no collation or a collation whose name contains _BIN; the [_]
    // makes the underscore a literal in LIKE.
    string sql = $@"select /* itgenspr160 */ sma.name table_schema
,      st.name table_name
,      fk.name constraint_name
,      cast(fkc.constraint_column_id as int) constraint_column_id
,      cln.name column_name
,      rsm.name referenced_schema
,      rst.name referenced_table
,      rcl.name referenced_column
,      cast(null as int) key_column_count
,      cast
       ( case
         when fk.is_disabled            = 0
         and  fk.is_not_trusted         = 0
         and  fk.is_not_for_replication = 0
         and  ( cln.collation_name is null or cln.collation_name like '%[_]BIN%' )
         then 1
         else 0
         end
         as bit
       )
       is_enforced
from   {fkViaContraintsView} fk
join   {fkViaTablesView} st
on     st.object_id             = fk.parent_object_id
join   {fkViaSchemaView} sma
on     sma.schema_id            = st.schema_id
join   {fkViaColumnsView} fkc
on     fkc.constraint_object_id = fk.object_id
join   {fkViaTablesView} rst
on     rst.object_id            = fk.referenced_object_id
join   {fkViaSchemaView} rsm
on     rsm.schema_id            = rst.schema_id
left
outer
join   {fkViaTablesColumnsView} cln
on     cln.object_id            = fkc.parent_object_id
and    cln.column_id            = fkc.parent_column_id
left
outer
join   {fkViaTablesColumnsView} rcl
on     rcl.object_id            = fkc.referenced_object_id
and    rcl.column_id            = fkc.referenced_column_id
";

    try
    {
      ResultSet informationSchemaFkConstraintResult
        = RetrieveSimpleResultSet(
            owner
          , executionOptions
          , sqlExecutionStep
          , connection
          , sql
          , null
          , fkViaContraintsView
          );

      // The user table set is read only when the flag is set, and GetForeignKeys is told to filter
      // only when that set was actually returned.
      HashSet<(String tableSchema, String tableName)>? filteredTables
        = onlyRegisterForeignKeyConstraintsOfKnownTables
            ? GetUserTableNames(owner, executionOptions, sqlExecutionStep, connection, partitionCode, catalogSpecification, schemaSpecification)
            : null;

      Dictionary<(String tableSchema, String tableName), IReadOnlyList<ForeignKeyDefinition>> foreignKeysPerTable
        = CatalogForeignKeyUtility
            .GetForeignKeys(
                owner
              , executionOptions
              , informationSchemaFkConstraintResult.Data
              , onlyRegisterForeignKeyConstraintsOfKnownTables && filteredTables != null
              , uniqueKeysPerTable
              );

      // A missing or empty set skips the downgrade, so every key keeps the guarantee it was given.
      if (filteredTables?.Count > 0)
      {
        // The keys are copied first, so the loop walks a fixed list while it replaces the
        // dictionary's entries.
        List<(String schemaName, String tableName)> tableKeys
          = [.. foreignKeysPerTable.Keys];
        
        foreach ((String schemaName, String tableName) tableKey in tableKeys)
        {
            // A key that already has a guarantee and references a table outside the set is rebuilt
            // with no guarantee; all others are kept. A null referenced schema falls back to the
            // referencing table's schema.
            foreignKeysPerTable[tableKey]
              = foreignKeysPerTable[tableKey]
                  .Select(
                    (u) => u.Guarantee == KeyGuarantee.Declared || filteredTables.Contains((u.ReferencedSchemaName ?? tableKey.schemaName, u.ReferencedTableName))
                             ? u
                             : new ForeignKeyDefinition(
                                 u.Name
                               , u.ColumnNames
                               , u.ReferencedSchemaName
                               , u.ReferencedTableName
                               , u.ReferencedColumnNames
                               , KeyGuarantee.Declared
                               )
                  )
                  .ToArray();
        }
      }

      // The enforced count covers every key whose guarantee is not Declared.
      DraritixTrace.WriteLine(
        owner
      , executionOptions
      , $"Read {foreignKeysPerTable.Values.Sum((x) => x.Count):N0} foreign keys of {foreignKeysPerTable.Count:N0} tables of SQL Server database '{partitionCode}', of which {foreignKeysPerTable.Values.Sum((x) => x.Count((u) => u.Guarantee != KeyGuarantee.Declared)):N0} enforced."
      , "itgenspr161"
      );

      return foreignKeysPerTable;
    }
    catch (Exception ex) when (ex is not OperationCanceledException)
    {
      // As with unique keys, any failure other than a cancellation is logged and the foreign keys
      // are left out. If the token was cancelled meanwhile, this check throws the cancellation
      // instead.
      executionOptions
        .CancellationToken
        .ThrowIfCancellationRequested();
      
      DraritixTrace.WriteLine(
        owner
      , executionOptions
      , $"The foreign keys of SQL Server database '{partitionCode}' could not be read and are left out: {ex}"
      , "itgenspr162"
      , LoggingLevel.Warning
      , null
      , null
      , null
      , null
      , LoggingTags.ExceptionHandlingTags
      );

      return null;
    }
  }
}
