/*
 * Reads routine and column metadata from the connected database and turns it into the provider's
 * metadata objects. Routines and their parameters are read by running the provider's metadata
 * queries through ExecuteWithRetry. Parameter lists are stored on each routine, so later calls and
 * sample-statement building reuse them. Query metadata comes from a schema-only reader. Object
 * metadata first tries the container metadata cache, then the overridable GetObjectMetadata
 * lookup, then GetObjectMetadataFallback. Both metadata entry points return an Error status
 * without touching the database while the provider is not open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Draritix.Basics;
using Microsoft.Extensions.ObjectPool;

namespace Draritix.Data
{
   public abstract partial class AnsiSqlProviderBase: GenericConnectionDataProvider, IDdlProvider, IDmlProvider, IDdlLockProvider, IDdlStreamingProvider, ISlowStatementProbes
   {
      /// <summary>
      /// Builds the routine list from the SqlGetNativeRoutines query; without that query the result
      /// is an empty list and no statement is run.
      /// </summary>
      private NativeRoutines LoadNativeRoutines(GlobalState owner, ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep)
      {
         var result = new NativeRoutines();

         var queryMetadata = SqlGetNativeRoutines;

         if (String.IsNullOrEmpty(queryMetadata))
         {
            return result;
         }

         // Any failure here is logged, not thrown, so a database whose catalog cannot be read
         // still yields a usable, empty routine list.
         try
         {
            // The query runs with no parameters; the lambda may be invoked again by
            // ExecuteWithRetry, so it only reads and returns a fresh result set.
            var metadataResultSet = ExecuteWithRetry(
               owner, executionOptions, sqlExecutionStep,
               null,
               null,
               pooledConnection =>
               {
                  return RetrieveSimpleResultSet(owner, executionOptions, sqlExecutionStep, pooledConnection, queryMetadata, null, "native routines");
               }
            );

            //CatalogName, SchemaName, PackageName, RoutineName, ObjectType, ReturnDataType, Overload

            var catalogPosition = metadataResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "catalog_name");
            // Columns are looked up by name, not by index, so the query may return them in any
            // order as long as it uses these lowercase names.
            var schemaPosition = metadataResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "schema_name");
            var packagePosition = metadataResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "package_name");
            var routinePosition = metadataResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "routine_name");
            var objectTypePosition = metadataResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "object_type");
            var returnDataTypePosition = metadataResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "return_data_type");
            var overloadPosition = metadataResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "overload");

            foreach (var record in metadataResultSet.Data)
            {
               // Values go through ConvertToString because the database may hand back DBNull or
               // non-string types for these columns.
               var routineName = DataBasicUtility.ConvertToString(owner, executionOptions, record[routinePosition]);
               // Lowercasing lets "PROCEDURE" or "Function" from the database pass the type filter
               // and compare equal to the lowercase literals used elsewhere in this class.
               var objectType = DataBasicUtility.ConvertToString(owner, executionOptions, record[objectTypePosition])?.ToLowerInvariant();

               // Rows without a routine name cannot be qualified or called, so they are dropped
               // rather than stored with an empty name.
               if (String.IsNullOrEmpty(routineName))
               {
                  continue;
               }

               // Only these three object types are kept; for example a row with object type
               // "trigger" or a null type is skipped.
               if (objectType != "package" && objectType != "procedure" && objectType != "function")
               {
                  continue;
               }

               var routine = new NativeRoutine(
                  owner, executionOptions,
                  DataBasicUtility.ConvertToString(owner, executionOptions, record[catalogPosition]),
                  DataBasicUtility.ConvertToString(owner, executionOptions, record[schemaPosition]),
                  DataBasicUtility.ConvertToString(owner, executionOptions, record[packagePosition]),
                  routineName,
                  objectType,
                  DataBasicUtility.ConvertToString(owner, executionOptions, record[returnDataTypePosition]),
                  DataBasicUtility.ConvertToString(owner, executionOptions, record[overloadPosition])
               );

               // Duplicate rows, for example one row per overload, are each added as their own
               // routine.
               result.Add(routine);
            }
         }
         catch (Exception ex)
         {
            DraritixTrace.WriteLine(
               owner, executionOptions,
               $"The packages, procedures and functions of data container '{DataContainerAlias}' could not be retrieved and are left out: {ex}",
               "itgenase541",
               LoggingLevel.Error,
               null, null, null, null,
               LoggingTags.ExceptionHandlingTags
            );

            // Clearing discards routines already collected before the failure, so callers get all
            // or none, never a partial list.
            result.Clear();
         }

         // The count is logged on every path, so a failure shows up as an error entry followed by
         // a count of 0.
         DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved {result.Count} native routines from data container '{DataContainerAlias}'.", "itgenase539", LoggingLevel.Info);

         return result;
      }

      /// <summary>
      /// Maps a database type name to a .NET type name for a routine parameter and returns null
      /// when there is no type or no mapping. Derived providers can override it for their own type
      /// names.
      /// </summary>
      protected virtual String GetNativeRoutineParameterDotnetDataType(GlobalState owner, ExecutionOptions executionOptions, String databaseDataType, Int32? characterMaximumLength)
      {
         if (String.IsNullOrEmpty(databaseDataType))
         {
            return null;
         }

         try
         {
            // The character maximum length is passed through so that length-dependent mappings can
            // use it; it may be null.
            return DotnetDataType.DatabaseDataTypeToDotnetDataType(owner, executionOptions, databaseDataType, characterMaximumLength, false);
         }
         catch (Exception ex)
         {
            // A failed mapping is only informational, because the parameter is still usable
            // without a .NET type.
            DraritixTrace.WriteLine(
               owner, executionOptions,
               $"The data type '{databaseDataType}' of a routine of data container '{DataContainerAlias}' maps onto no .NET data type and is left without one: {ex.Message}",
               "itgenase543",
               LoggingLevel.Info,
               null, null, null, null,
               LoggingTags.ExceptionHandlingTags
            );

            return null;
         }
      }

      /// <summary>
      /// Returns the parameters of one routine and stores them on the routine, so each routine is
      /// queried at most once per instance.
      /// </summary>
      public override NativeRoutineParameters GetNativeRoutineParameters(GlobalState owner, ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, NativeRoutine routine)
      {
         if (routine is null)
         {
            throw new DraritixSystemException(owner, executionOptions, "itgenase540", "Missing routine.");
         }

         // A non-null Parameters collection, even an empty one, counts as already loaded.
         if (routine.Parameters != null)
         {
            return routine.Parameters;
         }

         var result = new NativeRoutineParameters();

         var queryMetadata = SqlGetNativeRoutineParameters;

         // Packages have no callable parameter list of their own, and without a parameter query
         // there is nothing to run; both cases store an empty list so later calls return at once.
         if (String.IsNullOrEmpty(queryMetadata) || routine.ObjectType == "package")
         {
            routine.Parameters = result;
            return result;
         }

         // The arguments are built outside the try, so a failure while building them is not caught
         // and logged here.
         var parameterList = GetNativeRoutineParameterArguments(owner, executionOptions, routine);

         try
         {
            var metadataResultSet = ExecuteWithRetry(
               owner, executionOptions, sqlExecutionStep,
               null,
               null,
               pooledConnection =>
               {
                  return RetrieveSimpleResultSet(owner, executionOptions, sqlExecutionStep, pooledConnection, queryMetadata, parameterList, "native routine parameters");
               }
            );

            //ParameterName, DataType, Direction, Position, HasDefault

            var parameterNamePosition = metadataResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "parameter_name");
            // The overload column is read so that parameters of different overloads of the same
            // routine can be told apart later.
            var dataTypePosition = metadataResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "data_type");
            var directionPosition = metadataResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "direction");
            var positionPosition = metadataResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "position");
            var hasDefaultPosition = metadataResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "has_default");
            var overloadPosition = metadataResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "overload");
            var characterMaximumLengthPosition = metadataResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "character_maximum_length");

            foreach (var record in metadataResultSet.Data)
            {
               // The direction is lowercased before matching, so "OUT" and "out" both map to Out.
               var directionIndex = DataBasicUtility.ConvertToString(owner, executionOptions, record[directionPosition])?.ToLowerInvariant();

               // Anything not recognised, including a null direction or "in", becomes In.
               var direction = directionIndex switch
               {
                  "out" => NativeRoutineParameterDirection.Out,
                  "inout" => NativeRoutineParameterDirection.InOut,
                  "return" => NativeRoutineParameterDirection.Return,
                  _ => NativeRoutineParameterDirection.In
               };

               var databaseDataType = DataBasicUtility.ConvertToString(owner, executionOptions, record[dataTypePosition]);

               // Each argument is converted one by one; a null has_default becomes false through
               // GetValueOrDefault.
               var routineParameter = new NativeRoutineParameter(
                  owner, executionOptions,
                  DataBasicUtility.ConvertToString(owner, executionOptions, record[parameterNamePosition]),
                  databaseDataType,
                  GetNativeRoutineParameterDotnetDataType(owner, executionOptions, databaseDataType,
                     DataUtility.ConvertToInt32(owner, executionOptions, record[characterMaximumLengthPosition])),
                  direction,
                  DataUtility.ConvertToInt32(owner, executionOptions, record[positionPosition]) ?? result.Count + 1,
                  DataUtility.ConvertToBoolean(owner, executionOptions, record[hasDefaultPosition]).GetValueOrDefault(),
                  DataBasicUtility.ConvertToString(owner, executionOptions, record[overloadPosition])
               );

               result.Add(routineParameter);
            }
         }
         catch (Exception ex)
         {
            DraritixTrace.WriteLine(
               owner, executionOptions,
               $"The parameters of '{routine.QualifiedName}' of data container '{DataContainerAlias}' could not be retrieved and are left out: {ex}",
               "itgenase542",
               LoggingLevel.Error,
               null, null, null, null,
               LoggingTags.ExceptionHandlingTags
            );

            // As with routines, a failure leaves an empty list rather than a partial one.
            result.Clear();
         }

         // The empty list after a failure is stored too, so later calls for this routine return it
         // and do not run the query again.
         routine.Parameters = result;

         return result;
      }

      /// <summary>
      /// Builds an example statement a user can start from: the bare qualified name for a package,
      /// a select for a function and a call for anything else.
      /// </summary>
      public override String GetNativeRoutineSampleStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, NativeRoutine routine)
      {
         if (routine.ObjectType == "package")
         {
            return routine.QualifiedName;
         }

         // Loading the placeholders may run the parameter query if the routine's parameters are
         // not yet stored on it.
         var placeholders = GetNativeRoutineArgumentPlaceholders(owner, executionOptions, sqlExecutionStep, routine);

         if (routine.ObjectType == "function")
         {
            // Functions are invoked inside a select so their return value appears as a result
            // column, for example "select s.f(<prefix>a, <prefix>p2)".
            return $"select {routine.QualifiedName}({placeholders})";
         }

         // Procedures, and any object type other than package or function, are invoked with call.
         return $"call {routine.QualifiedName}({placeholders})";
      }

      /// <summary>
      /// Joins one parameter placeholder per argument of a single overload, in position order,
      /// separated by comma and space.
      /// </summary>
      protected String GetNativeRoutineArgumentPlaceholders(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, NativeRoutine routine)
      {
         var parameters = GetNativeRoutineParameters(owner, executionOptions, sqlExecutionStep, routine);

         // The overload of the first stored parameter chooses which overload is shown; with no
         // parameters this is null and the result is an empty string, giving for example "f()".
         var firstOverload = parameters.FirstOrDefault()?.Overload;

         // Return parameters are not arguments, so they are left out of the call.
         var placeholders = parameters
            .Where(w => w.Direction != NativeRoutineParameterDirection.Return)
            .Where(w => String.Equals(w.Overload, firstOverload, StringComparison.OrdinalIgnoreCase))
            .OrderBy(w => w.Position)
            .Select(w => $"{SqlPrefixParameter}{(String.IsNullOrEmpty(w.Name) ? $"p{w.Position}" : w.Name)}");

         return String.Join(", ", placeholders);
      }

      /// <summary>
      /// Describes the result columns of a SQL statement without reading rows, using a schema-only
      /// reader, and returns them with a status.
      /// </summary>
      public override (ActionResultStatus, DatabaseColumnDefinitionCollection) GetQueryMetadata(GlobalState owner, ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, String baseObject, String actionSql, ParameterList parameters)
      {
         // An empty statement is a caller error and is thrown, unlike a closed provider, which
         // only gives an Error status.
         if (String.IsNullOrEmpty(actionSql))
         {
            throw new DraritixSystemException(owner, executionOptions, "itgenase363", "Missing SQL statement.");
         }

         if (IsOpened)
         {
            var autoCommit = !Manager.IsTransactionActive;

            // The manager is opened first when it is closed but allowed to open on demand, so the
            // command can get a connection.
            if (!((IBasicProviderManager)Manager).IsOpened && Manager.AutoOpen)
            {
               Manager.Open(owner, executionOptions, sqlExecutionStep, null, false, out _);
            }

            // Statement rewriting is applied before ExecuteWithRetry and again inside the lambda
            // on the already rewritten text.
            actionSql = HandleSqlBeforeExecute(owner, executionOptions, actionSql);

            var metadata = ExecuteWithRetry(
               owner, executionOptions, sqlExecutionStep, null, null, pooledConnection =>
               {
                  try
                  {
                     var finalSql = HandleSqlBeforeExecute(owner, executionOptions, actionSql);

                     var fieldDefinitionCollection = new DatabaseColumnDefinitionCollection();

                     // The command uses the caller's timeout and is disposed with the reader when
                     // the lambda returns or throws.
                     using var command = CreateCommand(owner, executionOptions, sqlExecutionStep, pooledConnection, executionOptions.TimeoutSec);
                     command.CommandText = finalSql;

                     // Parameters are added even though no rows are read, because the database may
                     // need them to prepare the statement and report its columns.
                     AddParameters(owner, executionOptions, command, parameters);

                     // SchemaOnly asks only for column information and KeyInfo asks for base table
                     // and key details, such as BaseTableName, used below.
                     using var reader = ExecuteReaderSafe(
                        owner, executionOptions, sqlExecutionStep,
                        command,
                        CommandBehavior.Default
                        | CommandBehavior.KeyInfo
                        | CommandBehavior.SchemaOnly);

                     // Each row of the schema table describes one result column, in the order the
                     // statement returns them.
                     var schemaTable = reader.GetSchemaTable();

                     int position = 0;

                     foreach (DataRow schemaRow in schemaTable.Rows)
                     {
                        String tableName = DataBasicUtility.ConvertDBNullToNull(schemaRow[SchemaTableColumn.BaseTableName])?.ToString();

                        // A caller-given base object takes precedence over the table the driver
                        // reports, so all columns can be tied to one entity.
                        var baseTable = baseObject ?? tableName;

                        // Every non-empty schema value of the column is written to the trace, one
                        // entry per schema column.
                        foreach (DataColumn schemaColumn in schemaTable.Columns)
                        {
                           var valText = schemaRow[schemaColumn] == null
                              ? "(NULL)"
                              : schemaRow[schemaColumn] == null
                                 ? "(NULL)"
                                 : schemaRow[schemaColumn].ToString();

                           if (valText != null && !String.IsNullOrEmpty(valText))
                           {
                              DraritixTrace.WriteLine(
                                 owner, executionOptions,
                                 " " +
                                 "" + (schemaColumn.ColumnName ?? "") + "" +
                                 "" + valText);
                           }
                        }

                        // A column the driver reports without a name is stored as "unknown", so
                        // the collection always has a name to key on.
                        var columnName = DataBasicUtility.ConvertDBNullToNull(schemaRow[SchemaTableColumn.ColumnName])?.ToString();
                        var nonNullableColumnName = columnName ?? "unknown";

                        UInt32? numericPrecision = DataBasicUtility.ConvertToUInt32(owner, executionOptions, schemaRow[SchemaTableColumn.NumericPrecision]);
                        UInt32? numericScale = DataBasicUtility.ConvertToUInt32(owner, executionOptions, schemaRow[SchemaTableColumn.NumericScale]);
                        // A column without a length (text, integer) has the size -1 (PostgreSQL), which is no unsigned number.
                        int? columnSize = DataBasicUtility.ConvertToInt32(owner, executionOptions, schemaRow[SchemaTableColumn.ColumnSize]);

                        // DataTypeName is read by its string name, which lets the database's own
                        // type name be kept next to the .NET type.
                        var providerDatabaseDataType = DataBasicUtility.ConvertDBNullToNull(schemaRow["DataTypeName"])?.ToString();
                        var providerDotnetType = DataBasicUtility.ConvertDBNullToNull(schemaRow[SchemaTableColumn.DataType]) as Type;

                        // AllowDBNull is converted through its text, and the column counts as
                        // non-nullable only when it converts to false; a null or unreadable value
                        // leaves it nullable.
                        var isNonNullabe = DataBasicUtility.ConvertToBoolean(owner, executionOptions, DataBasicUtility.ConvertDBNullToNull(schemaRow[SchemaTableColumn.AllowDBNull])?.ToString()) == false;

                        fieldDefinitionCollection.Add(
                           owner,
                           executionOptions,
                           new DatabaseColumn(
                              owner,
                              executionOptions,
                              position++,
                              nonNullableColumnName,
                              providerDotnetType == null ? null : DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, providerDotnetType),
                              providerDatabaseDataType,
                              maximumLengthCharacters: (int?)columnSize,
                              precision: (int?)numericPrecision,
                              scale: (int?)numericScale,
                              nullable: !isNonNullabe)
                           {
                              EntityName = baseTable
                           });
                     }

                     return fieldDefinitionCollection;
                  }
                  catch (Exception metadataException)
                  {
                     // A hash of the statement is attached to the exception so failures can be
                     // matched without storing the statement text, and the exception is rethrown
                     // for ExecuteWithRetry to handle.
                     metadataException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-query-metadata-query-sql-hash", SlowStatementTextCleaner.HashStatement(actionSql));
                     throw;
                  }
               });

            // The status is Successful whenever the lambda returns, even when the statement has no
            // columns.
            return (ActionResultStatus.Successful, metadata);
         }

         DraritixTrace.WriteLine(
            owner, executionOptions,
            "Get query metadata not possible since provider not open.",
            "itgenase257",
            LoggingLevel.Info);

         // A closed provider gives Error and no metadata, and nothing is thrown.
         return (ActionResultStatus.Error, null);
      }

      /// <summary>
      /// Returns column metadata for an object given by name, trying the cache, then the database
      /// lookup, then the fallback, and returns the fallback's object names and action type
      /// alongside.
      /// </summary>
      public override (ActionResultStatus, DataContainerColumnMetadata, String, String, String) GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, String objectName, bool raiseErrorIfNotFound)
      {
         if (String.IsNullOrEmpty(objectName))
         {
            throw new DraritixSystemException(owner, executionOptions, "itgenase082", "Missing object name.");
         }

         if (IsOpened)
         {
            // The name is split into its catalog, schema and object parts before the cache can be
            // searched.
            var objectSpecification = SplitObjectName(owner, executionOptions, objectName);

            // Check first cache.
            if (TryGetCachedObjectMetadata(owner, executionOptions, sqlExecutionStep, objectSpecification, out var meta))
            {
               // A cache hit counts only when it has at least one entry; an empty hit falls
               // through to the database.
               if (meta != null && meta.Count > 0)
               {
                  return (ActionResultStatus.Successful, meta, null, null, null);
               }
            }

            var (metadata, mainObjectName, actionObjectName, actionType) = ExecuteWithRetry(
               owner, executionOptions, sqlExecutionStep, null, null, pooledConnection =>
               {
                  try
                  {
                     DraritixTrace.WriteLine(owner, executionOptions, $"Retrieving object metadata for '{objectName}'.", "itgenase258", LoggingLevel.Info);

                     // The lookup takes a list of specifications, and here it gets just one.
                     var metadataInternal =
                        GetObjectMetadata(owner, executionOptions, sqlExecutionStep, pooledConnection, new List<ObjectSpecification> { objectSpecification }, raiseErrorIfNotFound);

                     String mainObjectNameInternal;
                     String actionObjectNameInternal;
                     String actionTypeInternal;

                     // Fallback when no match is found.
                     if (metadataInternal == null || metadataInternal.Count == 0)
                     {
                        (ActionResultStatus status, metadataInternal, mainObjectNameInternal, actionObjectNameInternal, actionTypeInternal)
                           = GetObjectMetadataFallback(owner, executionOptions, sqlExecutionStep, objectName, raiseErrorIfNotFound);
                     }
                     else
                     {
                        // A direct match comes with no fallback names.
                        mainObjectNameInternal = null;
                        actionObjectNameInternal = null;
                        actionTypeInternal = null;
                     }

                     return (metadataInternal, mainObjectNameInternal, actionObjectNameInternal, actionTypeInternal);
                  }
                  catch (Exception metadataException)
                  {
                     // The object name is attached to any exception before it is rethrown, so the
                     // retry and error handling can report which object failed.
                     metadataException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-table-name", objectName);
                     throw;
                  }
               }
            );

            ActionResultStatus actionResultStatus;

            // An empty result becomes Incapable rather than Error, meaning the lookup ran but
            // found no columns.
            if (metadata == null || metadata.Count == 0)
            {
               actionResultStatus = ActionResultStatus.Incapable;
            }
            else
            {
               // On success the fallback's names are cleared again, so they are returned only
               // together with an Incapable status.
               mainObjectName = null;
               actionObjectName = null;
               actionType = null;

               actionResultStatus = ActionResultStatus.Successful;
            }

            return (actionResultStatus, metadata, mainObjectName, actionObjectName, actionType);
         }

         DraritixTrace.WriteLine(
            owner, executionOptions,
            "Get object metadata not possible since provider not open.",
            "itgenase263",
            LoggingLevel.Info);

         return (ActionResultStatus.Error, null, null, null, null);
      }

      /// <summary>
      /// Returns column metadata for an object given as a specification, in the same order as the
      /// name-based overload, but first resolves the specification against the container metadata.
      /// </summary>
      public override (ActionResultStatus, DataContainerColumnMetadata, String, String, String) GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectSpecification objectSpecification, bool raiseErrorIfNotFound)
      {
         if (objectSpecification is null)
         {
            throw new DraritixSystemException(owner, executionOptions, "itgenase131", "Missing object specification.");
         }

         if (IsOpened)
         {
            // Splitting fills in the separate name parts, so the cache lookup and the later
            // updates work on parts rather than a dotted string.
            objectSpecification = SplitObjectSpecification(owner, executionOptions, objectSpecification);

            // Check first cache.
            if (TryGetCachedObjectMetadata(owner, executionOptions, sqlExecutionStep, objectSpecification, out var meta))
            {
               if (meta != null && meta.Count > 0)
               {
                  return (ActionResultStatus.Successful, meta, null, null, null);
               }
            }

            DraritixTrace.WriteLine(owner, executionOptions, $"Retrieving object metadata for '{objectSpecification}'.", "itgenase264", LoggingLevel.Info);

            var (metadata, mainObjectName, actionObjectName, actionType) = ExecuteWithRetry(
               owner, executionOptions, sqlExecutionStep, null, null, pooledConnection =>
               {
                  try
                  {
                     // Update object specification.
                     var container = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, pooledConnection);

                     // When the container knows the object, its catalog, schema and table name
                     // replace the ones given, so the lookup below uses the names as the database
                     // stores them.
                     var objectDefinition = container.GetObjectDefinitionByObjectSpecification(owner, executionOptions, sqlExecutionStep, objectSpecification);

                     if (objectDefinition != null)
                     {
                        // These assignments change the specification object itself, so the
                        // exception tag and fallback below see the resolved names.
                        objectSpecification.CatalogName = objectDefinition.CatalogName;
                        objectSpecification.SchemaName = objectDefinition.SchemaName;
                        objectSpecification.ObjectName = objectDefinition.TableName;
                     }

                     DataContainerColumnMetadata metadataInternal;
                     String mainObjectNameInternal;
                     String actionObjectNameInternal;
                     String actionTypeInternal;

                     try
                     {
                        metadataInternal = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, pooledConnection, new List<ObjectSpecification> { objectSpecification }, raiseErrorIfNotFound);
                        mainObjectNameInternal = null;
                        actionObjectNameInternal = null;
                        actionTypeInternal = null;
                     }
                     catch (Exception getMetadataException)
                     {
                        // The tag records whether the container knew the object, which tells a
                        // failed lookup of a known object apart from one of an unknown object.
                        getMetadataException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-get-object-metadata-matches-object",
                           objectDefinition != null);

                        throw;
                     }

                     // Fallback when no match is found.
                     if (metadataInternal == null || metadataInternal.Count == 0)
                     {
                        (ActionResultStatus status, metadataInternal, mainObjectNameInternal, actionObjectNameInternal, actionTypeInternal)
                           = GetObjectMetadataFallback(owner, executionOptions, sqlExecutionStep, objectSpecification, raiseErrorIfNotFound);
                     }

                     return (metadataInternal, mainObjectNameInternal, actionObjectNameInternal, actionTypeInternal);
                  }
                  catch (Exception metadataException)
                  {
                     metadataException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-table-name", $"{objectSpecification}");
                     throw;
                  }
               }
            );

            ActionResultStatus actionResultStatus;

            // As in the name-based overload, an empty result gives Incapable, and the fallback
            // names are kept only in that case.
            if (metadata == null || metadata.Count == 0)
            {
               actionResultStatus = ActionResultStatus.Incapable;
            }
            else
            {
               mainObjectName = null;
               actionObjectName = null;
               actionType = null;

               actionResultStatus = ActionResultStatus.Successful;
            }

            return (actionResultStatus, metadata, mainObjectName, actionObjectName, actionType);
         }

         DraritixTrace.WriteLine(
            owner, executionOptions,
            "Get object metadata not possible since provider not open.",
            "itgenase466",
            LoggingLevel.Info);

         return (ActionResultStatus.Error, null, null, null, null);
      }

      /// <summary>
      /// Looks up an object's columns in the container metadata without running a statement, and
      /// returns true only when it finds at least one field.
      /// </summary>
      private Boolean TryGetCachedObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, ObjectSpecification objectSpecification, out DataContainerColumnMetadata metadata)
      {
         // The lock keeps concurrent lookups from reading the container metadata at the same time.
         lock (dataTypesLock)
         {
            var currentPartition = CurrentPartition;

            var container = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

            ObjectDefinition objectDefinition;

            // Without a catalog the lookup is made with a new specification whose catalog is null,
            // so an empty catalog name is treated the same as none.
            if (String.IsNullOrEmpty(objectSpecification.CatalogName))
            {
               var swapRequest = new ObjectSpecification(null, objectSpecification.SchemaName, objectSpecification.ObjectName);

               objectDefinition = container.GetObjectDefinitionByObjectSpecification(owner, executionOptions, sqlExecutionStep, swapRequest);
            }
            else
            {
               // With a catalog given, only the full specification below is used.
               objectDefinition = null;
            }

            // The full specification is still tried when the catalog-less lookup finds nothing.
            if (objectDefinition == null)
            {
               objectDefinition = container.GetObjectDefinitionByObjectSpecification(owner, executionOptions, sqlExecutionStep, objectSpecification);
            }

            if (objectDefinition != null)
            {
               var fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

               // An object known without fields is treated as a miss, so callers go on to query
               // the database.
               if (fields?.Count > 0)
               {
                  // The result is keyed by the fully qualified name of the requested object, not
                  // by the names stored in the definition.
                  var qualifiedObject = ObjectDefinition.Qualify(owner, executionOptions, sqlExecutionStep,
                     objectSpecification, this, true);

                  metadata = new DataContainerColumnMetadata();
                  metadata.AddSafe(
                     owner, executionOptions,
                     qualifiedObject,
                     objectDefinition);

                  return true;
               }

               metadata = null;

               return false;
            }

            metadata = null;

            return false;
         }
      }

      /// <summary>
      /// Database lookup of object columns for a batch of specifications; here it returns null, so
      /// unless a derived provider overrides it, both public GetObjectMetadata methods go straight
      /// to the fallback.
      /// </summary>
      protected virtual DataContainerColumnMetadata GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection, IEnumerable<ObjectSpecification> objectSpecifications, bool raiseErrorIfNotFound)
      {
         return null;
      }

      /// <summary>
      /// The routines of the database, as its routine query reads them (none without one).
      /// </summary>
      public override NativeRoutines GetNativeRoutines(GlobalState owner, ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep)
      {
         // No caching happens at this level, so every call runs the routine query again.
         return LoadNativeRoutines(owner, executionOptions, sqlExecutionStep);
      }
   }
}
