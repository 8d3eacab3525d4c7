/*
 * Reads column metadata for MySQL and MariaDB objects through the ADO.NET "Columns" schema
 * collection, maps each reported MySQL column type to a .NET type name, and registers the
 * resulting object definitions in shared data container metadata. It also lists the server's
 * schemas as partitions, reports the provider's partition capabilities, and creates or extends
 * tables with batched DDL. GetObjectMetadata resolves each requested object on its own and
 * collects failures, so one bad object does not stop the others; the collected failures are thrown
 * together at the end. EnsureTableExists runs its steps in a fixed order: create the table with
 * its key, set the comment, add columns, add indexes, then add check and foreign key constraints.
 * Each group is sent in batches of at most preferredSqlDdlPerBatch statements, and the method
 * stops at the first non-successful status.
 */
using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Draritix.Data.Providers.MySql;

/// <summary>
/// Provider for Oracle MySQL databases and MariaDB databases.
/// </summary>
public partial class MySqlProvider : AnsiSqlProviderBase
{
  /// <summary>
  /// Retrieves object metadata.
  /// </summary>
  /// <param name="owner">Owner of the execution.</param>
  /// <param name="executionOptions">Active execution options.</param>
  /// <param name="sqlExecutionStep">Active SQL execution step.</param>
  /// <param name="connection">Active connection.</param>
  /// <param name="objectSpecifications">Object specifications to retrieve metadata for.</param>
  /// <param name="raiseErrorIfNotFound">When an object is not found, raise an error when this parameter is set to <c>true</c>.</param>
  /// <returns>Definitions of the objects in the database.</returns>
  protected override DataContainerColumnMetadata GetObjectMetadata(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    Connection connection,
    IEnumerable<ObjectSpecification> objectSpecifications,
    Boolean raiseErrorIfNotFound
    )
  {
    // Collects one definition per resolved object, keyed by full qualified name; it is returned
    // empty when no native connection can be obtained.
    var result =
      new DataContainerColumnMetadata();

    var nativeConnection =
      GetNativeDatabaseConnection(
          owner,
          executionOptions,
          sqlExecutionStep,
          connection);

    // Without a native connection the method returns the empty result and raises nothing, even
    // when raiseErrorIfNotFound is true.
    if (nativeConnection == null)
    {
      return result;
    }

    // Failures are gathered per object instead of being thrown at once, so every specification is
    // attempted before the combined throw at the end of the method.
    var exceptions =
      new List<Exception>();

    foreach (var objectSpecificationToResolve in objectSpecifications)
    {
      try
      {
        // The split catalog, schema and object names become the restriction values for the schema
        // query below.
        var schemeCorrectedObjectSpecification =
          SplitObjectSpecification(
            owner,
            executionOptions,
            objectSpecificationToResolve);

        // ADO.NET restrictions for "Columns" are given in the order catalog, schema, table,
        // column; the null column restriction asks for all columns of the table. The using
        // declaration disposes the table at the end of each loop iteration.
        using var dataTableColumns =
          nativeConnection
            .GetSchema(
               "Columns",
               [
                  schemeCorrectedObjectSpecification.CatalogName,
                  schemeCorrectedObjectSpecification.SchemaName,
                  schemeCorrectedObjectSpecification.ObjectName,
                  null
               ]);

        // A null table counts as a failure for this object whatever raiseErrorIfNotFound says; the
        // exception lands in the collected list through the catch at the bottom of the loop.
        if (dataTableColumns == null)
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenmsr046",
            $"The column list of '{objectSpecificationToResolve.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' can not be retrieved from MySQL.");
        }

        ObjectDefinition result0 = null;

        // With no rows the object counts as not found: control skips to the raiseErrorIfNotFound
        // check, and with the flag false the object is simply absent from the result.
        if (dataTableColumns.Rows.Count > 0)
        {
          // Catalog, schema and table names come from the first returned row rather than from the
          // request, so the definition uses the casing the driver reports.
          var dataRowColumn =
            dataTableColumns.Rows[0];

          var correctedCatalogName =
            DataBasicUtility.ConvertToString(owner, executionOptions, dataRowColumn["table_catalog"]);
          var correctedSchemaName =
            DataBasicUtility.ConvertToString(owner, executionOptions, dataRowColumn["table_schema"]);
          var correctedObjectName =
            DataBasicUtility.ConvertToString(owner, executionOptions, dataRowColumn["table_name"]);

          // The lock key is built from the corrected three-part name, so two threads reading the
          // same object run one after the other while different objects proceed in parallel. The
          // lock is held through the whole column loop, so one thread at a time completes that
          // definition's fields.
          using (KeyedLock.Enter($"mysql-retrieve-metadata-{correctedCatalogName}.{correctedSchemaName}.{correctedObjectName}"))
          {
            //
            //   2024-01-02:
            //   Was cached by object specification,
            //   but the driver returns correct casing and
            //   in any case has a specific view of the
            //   object name which can be different when
            //   a partition is used.
            //
            if (result0 == null)
            {
              // A new specification is built from the driver's names so the lookup in shared
              // metadata matches on the reported spelling.
              var objSpecCorrected =
                new ObjectSpecification(correctedCatalogName, correctedSchemaName, correctedObjectName);

              // Reuses a definition already registered in shared metadata; only when none is found
              // is a new one built and registered.
              result0 =
                GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection)
                  .GetObjectDefinitionByObjectSpecification(
                     owner,
                     executionOptions,
                     sqlExecutionStep,
                     objSpecCorrected
                  );

              if (result0 == null)
              {
                // The new definition is typed "table". Its call-safe name is derived from the
                // split request specification, not from the corrected names, and its latency and
                // throughput figures are the static defaults of GenericProvider.
                result0 =
                  new ObjectDefinition(
                     owner,
                     executionOptions,
                     correctedCatalogName,
                     correctedSchemaName,
                     correctedObjectName,
                     "table",
                     null,
                     GetCallSafeTableName(
                       owner,
                       executionOptions,
                       sqlExecutionStep,
                       schemeCorrectedObjectSpecification,
                       false),
                     null,
                     null,
                     null,
                     null,
                     null,
                     null,
                     null,
                     null,
                     true,
                     true,
                     true,
                     true,
                     null,
                     null,
                     null,
                     false,
                     null,
                     GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                     GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null
                  );

                // Registering the new definition in shared metadata lets later lookups for the
                // same corrected name find it instead of building it again.
                GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                  .Add(owner, executionOptions, sqlExecutionStep, result0.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), result0);
              }

              // The definition is added to this call's result whether it was found in shared
              // metadata or newly created.
              result
                .AddSafe(
                   owner,
                   executionOptions,
                   result0.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                   result0);
            }

            // Column numbers are zero-based and follow the row order of the schema table.
            var columnNumber =
              0;

            // All rows are walked, including the first row that supplied the names above.
            foreach (var dataRowColumn2 in dataTableColumns.Rows.Cast<DataRow>())
            {
              // This outer try exists only to attach the schema table's column labels to any
              // failure, which helps when a driver names its schema columns differently.
              try
              {
                var columnName =
                  DataBasicUtility.ConvertToString(owner, executionOptions, dataRowColumn2["column_name"]);
                var dataType =
                  DataBasicUtility.ConvertToString(owner, executionOptions, dataRowColumn2["data_type"]);
                // All type matching below uses this lowercase form; it stays null when data_type
                // is null.
                var dataTypeLowerCase =
                    dataType?.ToLower();

                try
                {
                  //
                  //   2023-09-01: Bug from MySQL: you can have a character_maximum_length on a LONGTEXT field.
                  //   Set character maximum length to null if longtext.
                  //
                  int? characterMaximumLength;

                  switch (dataTypeLowerCase)
                  {
                    case "longtext" or "longblob":
                      characterMaximumLength = null;
                      break;

                    default:
                      // Every type other than longtext and longblob keeps the reported length,
                      // converted to a nullable Int32.
                      characterMaximumLength =
                        DataUtility.ConvertToInt32(owner, executionOptions, dataRowColumn2["character_maximum_length"]);
                      break;
                  }
                  // Precision and scale are read as shorts here and may be cleared further down by
                  // the special mapping, the non-numeric check or the float and double rules.
                  var numericPrecision =
                    DataUtility.ConvertToShort(owner, executionOptions, dataRowColumn2["numeric_precision"]);
                  var numericScale =
                    DataUtility.ConvertToShort(owner, executionOptions, dataRowColumn2["numeric_scale"]);

                  var isNullableS =
                    DataBasicUtility.ConvertToString(owner, executionOptions, dataRowColumn2["is_nullable"]);

                  Boolean isNullable;
                  // The match is case-sensitive on the exact texts "YES" and "NO".
                  switch (isNullableS)
                  {
                    case "YES":
                      isNullable = true;
                      break;

                    case "NO":
                      // A NOT NULL column is still recorded as nullable when its type is one of
                      // the listed string, binary, text or blob types, or datetime. For example,
                      // int NOT NULL gives false while varchar NOT NULL gives true. Types not
                      // listed, such as longblob or date, keep false.
                      switch (dataTypeLowerCase)
                      {
                        case "varchar" or "char" or "blob" or "text" or "binary" or "varbinary" or "tinytext" or "longtext" or "mediumtext":
                          isNullable = true;
                          break;

                        case "datetime":
                          isNullable = true;
                          break;

                        default:
                          isNullable = false;
                          break;
                      }

                      break;

                    default:
                      // An unrecognised is_nullable value is logged as a warning and the column is
                      // treated as nullable.
                      DraritixTrace.WriteLine(owner, executionOptions, $"Warning, the column '{columnName}' in '{correctedObjectName}' has an unknown value '{isNullableS}' for is_nullable.", "itgenmsr062", LoggingLevel.Warning);
                      isNullable = true;
                      break;
                  }

                  var description =
                    DataBasicUtility.ConvertToString(owner, executionOptions, dataRowColumn2["column_comment"]);

                  // column_type holds the full declaration, for example "int(10) unsigned", while
                  // data_type holds only the base name.
                  var columnTypeDotnet =
                    DataBasicUtility.ConvertToString(owner, executionOptions, dataRowColumn2["column_type"]);
                  var columnTypeDotnetLowerCase =
                      columnTypeDotnet?.ToLower();

                  //
                  //   Handle exceptional types.
                  //
                  (String? dataTypeDotnet0, String dataType0, int? characterMaximumLength0) =
                    GetSpecialColumnMapping(dataTypeLowerCase, columnTypeDotnetLowerCase);

                  String? dataTypeDotnet;

                  if (dataTypeDotnet0 != null)
                  {
                    dataTypeDotnet = dataTypeDotnet0;
                    // The replaced type name is also the one checked by the float and double rules
                    // further down and the one stored on the column.
                    dataTypeLowerCase = dataType0;
                    characterMaximumLength = characterMaximumLength0;
                    numericPrecision = null;
                    numericScale = null;
                  }
                  else
                  {
                    // Example: column_type "int(10) unsigned" splits into "int(10)" and
                    // "unsigned", so data_type "int" maps to "uint32". Both tinyint and smallint
                    // map to "uint16".
                    if (!String.IsNullOrEmpty(columnTypeDotnetLowerCase))
                    {
                      // The split is on single spaces and the token must equal "unsigned" exactly,
                      // so extra words such as "zerofill" do not prevent a match.
                      if (columnTypeDotnetLowerCase.Split(' ', StringSplitOptions.None).Contains("unsigned"))
                      {
                        // An unsigned type missing from this table throws itgenmsr042. The
                        // exception passes through both column catches and ends in the per-object
                        // catch, so the whole object fails.
                        dataTypeDotnet =
                            dataTypeLowerCase switch
                            {
                              "tinyint" => "uint16",
                              "smallint" => "uint16",
                              "mediumint" or "int" => "uint32",
                              "bigint" => "uint64",
                              "double" => "double",
                              "float" => "float",
                              "decimal" => "decimal",
                              _ => throw new DraritixSystemException(
                                 owner,
                                 executionOptions,
                                 "itgenmsr042",
                                $"Unexpected unsigned integer data type '{dataTypeLowerCase}'."),
                            };

                      }
                      else if (!String.IsNullOrEmpty(dataTypeLowerCase))
                      {
                        // Signed types go through the generic database-to-.NET mapping, which also
                        // receives the character length.
                        dataTypeDotnet =
                            DotnetDataType
                              .DatabaseDataTypeToDotnetDataType(
                                   owner,
                                   executionOptions,
                                   dataTypeLowerCase,
                                   characterMaximumLength,
                                   false);
                      }
                      else
                      {
                        // With an empty data_type no .NET type is assigned, even though
                        // column_type is present.
                        dataTypeDotnet = null;
                      }
                    }
                    else if (!String.IsNullOrEmpty(dataTypeLowerCase))
                    {
                      // This branch has no column_type to inspect, so it cannot detect unsigned
                      // types and always uses the generic mapping.
                      dataTypeDotnet =
                          DotnetDataType
                            .DatabaseDataTypeToDotnetDataType(
                                 owner,
                                 executionOptions,
                                 dataTypeLowerCase,
                                 characterMaximumLength,
                                 false);
                    }
                    else
                    {
                      dataTypeDotnet = null;
                    }
                  }

                  // Only precision is cleared for non-numeric .NET types; scale is kept as
                  // reported.
                  if (!DotnetDataType.IsNumericDataType(dataTypeDotnet))
                  {
                    numericPrecision = null;
                  }

                  // Precision and scale are dropped only when the reported precision is exactly 12
                  // for float or 22 for double; a float or double reporting any other precision
                  // keeps both values.
                  if (dataTypeLowerCase == "float")
                  {
                    if ((int?)numericPrecision == 12)
                    {
                      //
                      //  24-06-2023:
                      //  It's a binary32, so can't be undone.
                      //
                      numericPrecision = null;
                      numericScale = null;
                    }
                  }
                  else if (dataTypeLowerCase == "double")
                  {
                    if ((int?)numericPrecision == 22)
                    {
                      //
                      //  24-06-2023:
                      //  It's a binary64, so can't be undone.
                      //
                      numericPrecision = null;
                      numericScale = null;
                    }
                  }

                  // Columns are added to the field list of result0, the same definition that is
                  // held in shared metadata and in this call's result.
                  var dbfields =
                    result0
                      .GetFields(owner, executionOptions, sqlExecutionStep);

                  // OriginalDatabaseDataType keeps the full column_type text when there is one,
                  // and otherwise the bare data_type. This way "unsigned" and length details
                  // survive even though the type name passed in is lowercased and may have been
                  // remapped.
                  dbfields.AddOrComplete(
                    owner,
                    executionOptions,
                    new DatabaseColumn(
                       owner,
                       executionOptions,
                       columnNumber++,
                       columnName,
                       dataTypeDotnet,
                       dataTypeLowerCase,
                       characterMaximumLength,
                       false,
                       description,
                       null,
                       null,
                       numericPrecision,
                       numericScale,
                       null,
                       null,
                       null,
                       null,
                       null,
                       null,
                       isNullable,
                       false,
                       true,
                       true,
                       null,
                       null,
                       null,
                       null,
                       false,
                       false,
                       false,
                       false,
                       false)
                    {
                      OriginalDatabaseDataType =
                        String.IsNullOrEmpty(columnTypeDotnet) ?
                          dataType :
                          columnTypeDotnet
                    }
                    );
                }
                catch (Exception exception0)
                {
                  // The failing column's name, along with the table, schema and catalog names, is
                  // attached to the exception's Data. The natural key has the form "table.column".
                  // The bare throw then rethrows the original exception with its stack intact.
                  exception0.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-columns-column-name", columnName);
                  exception0.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-columns-table-name", correctedObjectName);
                  exception0.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-columns-schema-name", correctedSchemaName);
                  exception0.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-columns-catalog-name", correctedCatalogName);
                  exception0
                    .Data
                    .AddOrKeepUntyped(owner, executionOptions,
                       "draritix-exception-natural-key",
                       $"{correctedObjectName}.{columnName}");
                  throw;
                }
              }
              catch (Exception exceptionColumns)
              {
                exceptionColumns.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-columns-columns", SqlUtility.GetDataTableColumnLabels(dataTableColumns));
                throw;
              }
            }
          }

          // Skips the not-found check once the object has been resolved.
          continue;
        }

        // An object with no column rows is an error only when the caller asks for one; the
        // exception is collected like any other failure.
        if (raiseErrorIfNotFound)
        {
          var dbobjectname =
            schemeCorrectedObjectSpecification
              .GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenmsr039",
            $"The columns of the table '{dbobjectname}' could not be determined.",
            $"Please check that the ADO.NET Columns table has entries for catalog '{schemeCorrectedObjectSpecification.CatalogName}', schema '{schemeCorrectedObjectSpecification.SchemaName}' and table '{schemeCorrectedObjectSpecification.ObjectName}'.",
            dbobjectname);
        }
      }
      catch (Exception exception4)
      {
        // The requested names, not the corrected ones, are attached here, so the message shows
        // what the caller asked for before the failure is collected.
        exception4.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-object-metadata-catalog-name", objectSpecificationToResolve.CatalogName);
        exception4.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-object-metadata-schema-name", objectSpecificationToResolve.SchemaName);
        exception4.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-object-metadata-object-name", objectSpecificationToResolve.ObjectName);
        exception4.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-mysql-object-metadata-full-name", objectSpecificationToResolve.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

        exceptions.Add(exception4);
      }
    }

    // The collected failures are thrown together only after every specification has been tried;
    // any objects resolved earlier in the same call are then not returned.
    if (exceptions.Any()) ErrorConstants.ThrowOneOrMoreExceptions(owner, executionOptions, exceptions);

    return
      result;
  }

  /// <summary>
  /// Retrieves indication of transparent support for partitions.
  /// </summary>
  public override Boolean SupportsPartitions =>
    true;

  /// <summary>
  /// Retrieves indication of support for no selected partitions.
  /// </summary>
  public override Boolean SupportsNoSelectedPartitions =>
    false;

  /// <summary>
  /// Retrieves indication of support for multiple selected partitions.
  /// </summary>
  public override Boolean SupportsMultipleSelectedPartitions =>
    false;

  /// <summary>
  /// Retrieves the partitions available on the database.
  /// </summary>
  /// <param name="owner">Owner of the execution.</param>
  /// <param name="executionOptions">Active execution options.</param>
  /// <param name="sqlExecutionStep">Active SQL execution step.</param>
  /// <param name="connection">Open connection.</param>
  protected override PartitionInfo GetPartitionsFromConnection(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IConnection connection)
  {
    // Fails straight away without a connection instead of letting the query fail.
    if (connection == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenmsr058",
        "Missing connection.");
    }

    // Returns one row per schema on the server, together with the current database() value, which
    // is the same in every row.
    var schemas =
      RetrieveSimpleResultSet(
        owner,
        executionOptions,
        sqlExecutionStep,
        connection,
        "select /* itgenmsr057 */ schema_name, database() from information_schema.schemata",
        null,
        "information_schema.schemata");

    // The collection is sized to the number of schema rows, since each row becomes one partition.
    var result =
      new PartitionCollection(schemas.Data.Count);

    foreach (var field in schemas.Data)
    {
      var fieldSchemaName =
        DataBasicUtility.ConvertToString(owner, executionOptions, field[0]);

      // A single null schema name aborts the whole partition list.
      if (fieldSchemaName == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenmsr059",
          "Missing database name.");
      }

      // The schema whose name equals the connection's current database is the default. For
      // example, when connected with database "shop", schema "shop" is the default and "mysql" is
      // not. The same flag is passed for both of the last two Partition arguments.
      var isDefault = DataBasicUtility.ConvertToString(owner, executionOptions, field[1]) == fieldSchemaName;

      result.Add(
        owner,
        executionOptions,
        new Partition(
             owner,
             executionOptions,
             fieldSchemaName,
             null,
             null,
             null,
             true,
             isDefault,
             isDefault)
          );
    }

    // Partition info combines the manager, this provider and the collected schema partitions.
    return
      new PartitionInfo(
         owner,
         executionOptions,
         Manager,
         this,
         result,
         null);
  }

  /// <summary>
  /// Does never use cache when inspecting the partitions.
  /// </summary>
  /// <param name="owner">Owner of the execution.</param>
  /// <param name="executionOptions">Active execution options.</param>
  /// <param name="sqlExecutionStep">Active SQL execution step.</param>
  /// <param name="failWhenPartitionListNotAvailable">Indication whether an empty list must raise an error.</param>
  public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    Boolean failWhenPartitionListNotAvailable)
    =>
       (
         ActionResultStatus.Successful,
         new PartitionInfo(
           owner,
           executionOptions,
           Manager,
           this,
           default,
           null)
       );

  /// <summary>
  /// Retrieves the DELETE statement prefix for the request provider.
  /// </summary>
  /// <param name="owner">Owner of the execution.</param>
  /// <param name="executionOptions">Active execution options.</param>
  /// <param name="queryObject">Parsed query object.</param>
  protected override String GetSqlPrefixDelete(
    GlobalState owner
    , ExecutionOptions executionOptions
    , QueryObject queryObject
    )
  {
    // The trailing space lets the caller append the table name directly.
    return
      "delete from ";
  }

  /// <summary>
  /// Ensures the table exists in a supported database.
  /// </summary>
  /// <param name="owner">Owner of the execution.</param>
  /// <param name="executionOptions">Active execution options.</param>
  /// <param name="sqlExecutionStep">Active SQL execution step.</param>
  /// <param name="nonStandardizedPartitionCode">Partition to create the table in.</param>
  /// <param name="tableSpecification">Table specification to use for the table creation.</param>
  /// <param name="preferredSqlDdlPerBatch">Maximum SQL DDL statements per batch.</param>
  /// <returns>Action result success indication.</returns>
  /// <exception cref="DraritixSystemException">
  /// When an unexpected situation occurs.
  /// </exception>
  /// <exception cref="ValidationException">
  /// When the requested table could not be created.
  /// </exception>
  public override ActionResultStatus EnsureTableExists(
    GlobalState owner
    , ExecutionOptions executionOptions
    , SqlExecutionStep sqlExecutionStep
    , String nonStandardizedPartitionCode
    , TableSpecification tableSpecification
    , Int32 preferredSqlDdlPerBatch
    )
  {
    // Validation happens outside the try below, so these errors are not wrapped into a
    // ValidationException.
    if (tableSpecification == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenmsr002",
        "Table missing.");
    }

    // A value of zero would make the batching key below divide by zero, and a negative value would
    // produce meaningless batch keys.
    if (preferredSqlDdlPerBatch < 1)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenmsr003",
        "Maximum SQL DDL pre batch must be a positive.",
        $"Choose a value different from {preferredSqlDdlPerBatch:N0}.");
    }

    // The specification is checked against this provider before any DDL is sent.
    tableSpecification.Check(owner, executionOptions, this);

    // The primary key column is called "id" when the specification leaves it null or empty.
    var primaryKeyFieldNameInCode =
      tableSpecification
        .PrimaryKeyFieldName
        .IfNullOrEmpty("id")
        ;

    try
    {
      var parameters =
        new ParameterList();

      // Standardised names are used both for the DDL and for comparing column specifications
      // against the key at the column loop.
      var standardizedTableName =
        GetStandardizedIdentifier(owner, executionOptions, tableSpecification.Name, true);

      var standardizedKeyName =
        GetStandardizedIdentifier(owner, executionOptions, primaryKeyFieldNameInCode, true);

      var escapedTableName =
        GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName, false, false);

      var escapedKeyName =
        GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedKeyName, false, false);

      // Every caller that enters this constant key shares one lock, so all DDL guarded by it runs
      // one statement sequence at a time, and the lock is held until the method ends.
      using var ddlLock =
        KeyedLock.Enter("lock for any ddl");

      // When the table already exists, "if not exists" leaves it and its key column untouched, so
      // the steps below only add what is missing.
      var statement =
           $"create table if not exists {escapedTableName}"
           + $"( {escapedKeyName} bigint auto_increment not null primary key"
           + ")";

      var resultTable =
        PassthroughSqlAction(
            owner,
            executionOptions,
            sqlExecutionStep,
            statement,
            parameters,
            standardizedTableName)
          .Item1;

      // A non-successful status is returned rather than thrown, and the remaining steps are
      // skipped.
      if (!resultTable.IsSuccessState())
      {
        return resultTable;
      }

      if (!String.IsNullOrEmpty(tableSpecification.Documentation))
      {
        // The table comment is set again on every call when documentation is present.
        var statementDescription =
          $"alter table {escapedTableName} comment = {ValueAsSqlValue(owner, executionOptions, tableSpecification.Documentation, "varchar2")}";

        resultTable =
          PassthroughSqlAction(
               owner,
               executionOptions,
               sqlExecutionStep,
               statementDescription,
               parameters,
               standardizedTableName)
            .Item1;

        if (!resultTable.IsSuccessState())
        {
          return resultTable;
        }
      }

      var columnNumber =
          0;

      if (tableSpecification.Columns != null)
      {
        // The key selector turns position into a batch number. With a batch size of 2 and 5
        // columns the keys are 0, 0, 1, 1, 2, which gives three batches. This relies on GroupBy
        // evaluating the selector once per element in source order, as LINQ to Objects does.
        var rowNum1 = 0L;

        foreach (var columnBatchSize in
                     tableSpecification
                       .Columns
                       .GroupBy(
                          _ => rowNum1++ / preferredSqlDdlPerBatch
                       )

                    )
        {
          var stringBuilderAdmissibleColumnSpecifications =
            new StringBuilder(1024);

          foreach (var columnSpecification in columnBatchSize)
          {
            // The key column already exists from the create statement, so its specification is
            // skipped; the comparison is an exact string match against the standardised key name.
            if (columnSpecification.Name == standardizedKeyName)
            {
              //
              //   Skip; created during create table.
              //
              continue;
            }

            // EnsureColumnExists2 may yield several statements for one column; empty ones are
            // ignored, and the rest are joined with blank lines into one batch script.
            foreach (var statementCreateOrUpdate in
                     EnsureColumnExists2(owner, executionOptions, sqlExecutionStep, standardizedTableName, columnSpecification, columnNumber, parameters))
            {
              if (String.IsNullOrEmpty(statementCreateOrUpdate))
              {
                continue;
              }

              stringBuilderAdmissibleColumnSpecifications.AppendLine(statementCreateOrUpdate);
              stringBuilderAdmissibleColumnSpecifications.AppendLine();
            }

            // The column number counts every non-key column, even one whose statements were all
            // empty.
            columnNumber++;
          }

          var statementColumns =
            stringBuilderAdmissibleColumnSpecifications.ToString();

          // A batch whose statements were all empty, for example one holding only the key column,
          // is not executed.
          if (!String.IsNullOrEmpty(statementColumns))
          {
            resultTable =
              PassthroughSqlAction(
                   owner,
                   executionOptions,
                   sqlExecutionStep,
                   statementColumns,
                   parameters,
                   standardizedTableName)
                .Item1;

            if (!resultTable.IsSuccessState())
            {
              return resultTable;
            }
          }
        }
      }

      if (tableSpecification.Indexes != null)
      {
        var rowNum2 = 0L;

        foreach (var constraintBatchSize in
                 tableSpecification
                    .Indexes
                    .GroupBy(
                        _ => rowNum2++ / preferredSqlDdlPerBatch
                    )

                )
        {
          // Unlike the column batches, every index batch is executed without a check for an empty
          // script.
          var stringBuilder4 =
            new StringBuilder(1024);

          foreach (var indexSpecification in constraintBatchSize)
          {
            // The parameter list is passed by reference, so the index builder can replace the list
            // that later batches and constraint statements use.
            stringBuilder4.AppendLine(
              BuildEnsureIndexScript(
                owner,
                executionOptions,
                sqlExecutionStep,
                standardizedTableName,
                indexSpecification,
                ref parameters));

            stringBuilder4.AppendLine();
          }

          var str3 =
            stringBuilder4.ToString();

          resultTable =
            PassthroughSqlAction(
                 owner,
                 executionOptions,
                 sqlExecutionStep,
                 str3,
                 parameters,
                 standardizedTableName)
              .Item1;

          if (!resultTable.IsSuccessState())
          {
            return resultTable;
          }
        }
      }

      //
      //   Check constraints, foreign key constraints and UNIQUE (multi column) constraints are not sortable.
      //   So we return them in the logged order.
      //
      var additionalConstraintsStatements =
        new List<string>();

      // Check constraints come first and foreign keys after them, each kept in the specification's
      // order, before both are batched together.
      additionalConstraintsStatements
        .AddRange(
           tableSpecification
             .CheckConstraints
             .Select(w => BuildCheckConstraintScript(owner, executionOptions, sqlExecutionStep, standardizedTableName, w)));

      additionalConstraintsStatements
        .AddRange(
           tableSpecification
             .ForeignKeys
             .Select(w => BuildForeignKeyScript(owner, executionOptions, sqlExecutionStep, standardizedTableName, w)));

      var rowNum3 =
        0L;

      // Uses the same position-based batching as for columns and indexes, with its own counter.
      foreach (var constraintBatchSize in
               additionalConstraintsStatements
                .GroupBy(
                   _ => rowNum3++ / preferredSqlDdlPerBatch
                )
              )
      {
        var stringBuilder4 =
          new StringBuilder(1024);

        foreach (var constraintCode in constraintBatchSize)
        {
          stringBuilder4.AppendLine(constraintCode);

          stringBuilder4.AppendLine();
        }

        var str3 =
          stringBuilder4.ToString();

        resultTable =
          PassthroughSqlAction(
               owner,
               executionOptions,
               sqlExecutionStep,
               str3,
               parameters,
               standardizedTableName)
            .Item1;

        if (!resultTable.IsSuccessState())
        {
          return resultTable;
        }
      }

      // The field cache for the table is cleared only after all DDL has succeeded, so later
      // metadata reads see the new columns, and the specification is then validated against the
      // database.
      ClearFieldsCache(owner, executionOptions, sqlExecutionStep, standardizedTableName);

      ValidateTableSpecificationPresent(
         owner,
         executionOptions,
         sqlExecutionStep,
         tableSpecification);

      return
        ActionResultStatus.Successful;
    }
    catch (Exception ex)
    {
      // Any exception from the DDL steps is wrapped in a ValidationException with a translated
      // message formatted with the table name. The original exception is kept as the inner
      // exception, and the specification's context is used as the natural key.
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenmsr004",
        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_msr004_user_message_par1")
          .FormatSafe(tableSpecification.Name),
        innerException: ex,
        naturalKey: tableSpecification.Context);
    }
  }
}
