/*
 * Reads Oracle column metadata and builds Oracle commands and parameters for the provider.
 * GetObjectMetadata resolves an owner and table name for each specification and reads the driver's
 * "Columns" schema collection. It reuses or creates a table definition in the connection's shared
 * container metadata, and it turns each column row into a DatabaseColumn with normalised type,
 * length, precision and scale. CreateCommand makes an OracleCommand with name binding, the active
 * transaction and a timeout. BuildActionCommand then sets the SQL and adds one parameter per
 * value, using the parameter overload that maps .NET runtime types to Oracle types.
 * SetDataReaderProperties applies the configured fetch size to Oracle readers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Draritix.Basics;
using Draritix.Data.Providers;

using Oracle.ManagedDataAccess.Client;

namespace Draritix.Data.Windows.Providers.OracleManaged
{
  public partial class OracleManagedProvider : AnsiSqlProviderBaseAutoResolve
  {
    /// <summary>
    /// Returns a metadata container holding one definition for each specification whose table the
    /// "Columns" collection reports. A table that is not found is skipped, or it raises an error
    /// when raiseErrorIfNotFound is set. Definitions are cached in the connection's container
    /// metadata, so a later call for the same table reuses the existing object and fills its field
    /// collection again.
    /// </summary>
    protected override DataContainerColumnMetadata GetObjectMetadata(
      GlobalState                owner,
      ExecutionOptions           executionOptions,
      SqlExecutionStep           sqlExecutionStep,
      Connection                 connection,
      IEnumerable<ObjectSpecification> objectSpecifications,
      bool                       raiseErrorIfNotFound)
    {
      // The message speaks of an OracleConnection, but the check only rejects null.
      if (connection == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenora045", "Connection is not an OracleConnection.");
      }

      // A null sequence is an error, while an empty sequence just returns an empty container.
      if (objectSpecifications == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenora068", "Missing object specifications.");
      }

      DataContainerColumnMetadata result = new DataContainerColumnMetadata();

      if (connection != null)
      {
        DbConnection nativeConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);
        if (nativeConnection == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenora172", "Database connection is null.");
        }

        foreach (ObjectSpecification objectSpecification in objectSpecifications)
        {
          string catalogName  = objectSpecification.CatalogName;
          string schemaName   = objectSpecification.SchemaName;
          string objectName   = objectSpecification.ObjectName;

          string ownerRaw;

          // The owner is taken from the catalog name first, then the schema name, then the part of
          // the object name before its first dot. For example, "HR.EMPLOYEES" with no catalog or
          // schema gives owner "HR" and table "EMPLOYEES", and "A.B.C" gives owner "A" and table
          // "B.C".
          if (!string.IsNullOrEmpty(catalogName))
          {
            ownerRaw = catalogName;
          }
          else if (!string.IsNullOrEmpty(schemaName))
          {
            ownerRaw = schemaName;
          }
          else if (!string.IsNullOrEmpty(objectName))
          {
            int posOfDot = objectName.IndexOf(".");

            if (posOfDot >= 0)
            {
              ownerRaw   = objectName.Substring(0, posOfDot);
              objectName = objectName.Substring(posOfDot + 1);
            }
            else
            {
              // Both catalog and schema are null or empty here, so the owner passed on is that
              // same empty value.
              ownerRaw = schemaName;
            }
          }
          else
          {
            ownerRaw = schemaName;
          }

          ObjectDefinition objectDefinition = null;

          // Restrictions are owner, table name and column name; the null column restriction asks
          // for every column of the table. The table is disposed when this block ends, including
          // when the loop below leaves it with continue.
          using (DataTable schema = GetSchemaWithIdentifierCasingFallback(
              owner,
              executionOptions,
              sqlExecutionStep,
              nativeConnection,
              "Columns",
              new[]
              {
                ownerRaw,
                objectName,
                null
              }))
          {
            // No rows means the table was not found under this owner and name, and control falls
            // through to the not-found handling after this block.
            if (schema.Rows.Count > 0)
            {
              DataRow row = schema.Rows[0];

              // The catalog stays null, so the lock key, the child specification and any new
              // definition are qualified by owner and table alone.
              string catalog_name    = null;
              string schema_name     = DataBasicUtility.ConvertToString(owner, executionOptions, row["owner"]);
              string table_name      = DataBasicUtility.ConvertToString(owner, executionOptions, row["table_name"]);

              // Interned strings with equal content are one shared instance across the process, so
              // two threads asking for the same owner and table wait on each other. For owner "HR"
              // and table "EMPLOYEES" the key is "oracle-managed-retrieve-metadata-.HR.EMPLOYEES".
              lock (string.Intern("oracle-managed-retrieve-metadata-" + catalog_name + "." + schema_name + "." + table_name))
              {
                if (objectDefinition == null)
                {
                  ObjectSpecification childObjectSpecification = new ObjectSpecification(catalog_name, schema_name, table_name);
                  
                  // Looks up a definition registered earlier on this connection's container
                  // metadata, so repeated calls share one object.
                  objectDefinition =
                    GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection)
                      .GetObjectDefinitionByObjectSpecification(owner, executionOptions, sqlExecutionStep, childObjectSpecification);

                  if (objectDefinition == null)
                  {
                    // A new definition is created as a readable, insertable and updatable "table",
                    // with its call-safe name derived from the specification as the caller gave
                    // it.
                    objectDefinition =
                      new ObjectDefinition(
                        owner,
                        executionOptions,
                        catalog_name,
                        schema_name,
                        table_name,
                        "table",
                        null,
                        GetCallSafeTableName(owner, executionOptions, sqlExecutionStep, objectSpecification, false),
                        null,     // alias
                        null,     // declared length of object
                        null,     // default aggregator
                        null,     // documentation
                        null,
                        null,
                        null,     // physicalSizeBytes
                        null,     // nativeId
                        true,     // isReadable
                        true,     // isSchemaBound,
                        true,     // isInsertable
                        true,     // isUpdatable
                        null,     // sourceType
                        null,
                        null,    // frameworkSchema
                        false,   // cache mechanism enabled
                        null,    // select statement
                        null, null, null, null, null, null
                      );

                    // Registers the new definition under its fully qualified name, which is what
                    // lets the lookup above find it next time.
                    GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection)
                      .Add(owner, executionOptions, sqlExecutionStep, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), objectDefinition);
                  }

                  // The definition is added to the returned container whether it was found in the
                  // cache or just created.
                  result.AddSafe(owner, executionOptions, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), objectDefinition);
                }

                // Column ids are handed out from 0 in the order the schema rows arrive, and only
                // for rows that pass the owner filter.
                int counter = 0;

                // Columns below are added into the definition's own field collection; a cached
                // definition may already hold them.
                DatabaseColumnDefinitionCollection fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                // Each row of the owner of the first row describes one column of the table found;
                // the first row only supplied owner and table name.
                foreach (DataRow rowColumn in schema.Rows)
                {
                  // Only columns of the owner of the first row belong to this definition.
                  if (DataBasicUtility.ConvertToString(owner, executionOptions, rowColumn["owner"]) != schema_name)
                  {
                    continue;
                  }

                  // The outer handler attaches the schema table's column labels to any failure,
                  // which shows what the driver actually returned when a column such as
                  // "lengthinchars" is missing.
                  try
                  {
                    string columnName = DataBasicUtility.ConvertToString(owner, executionOptions, rowColumn["column_name"]);
                    int? id = DataUtility.ConvertToInt32(owner, executionOptions, rowColumn["id"]);
                    string originalDatabaseDataType = DataBasicUtility.ConvertToString(owner, executionOptions, rowColumn["datatype"]);
                    // Comparisons below use the lower-cased type; the original spelling is kept on
                    // the column for reference.
                    string databaseDataType = originalDatabaseDataType?.ToLower();

                    try
                    {
                      // Any fractional-second variant collapses to "timestamp". For example,
                      // "timestamp(6) with time zone" also starts with "timestamp(" and becomes
                      // "timestamp". Oracle "date" is reported as "datetime".
                      if (databaseDataType?.StartsWith("timestamp(") == true)
                      {
                        databaseDataType = "timestamp";
                      }
                      else if (databaseDataType == "date")
                      {
                        databaseDataType = "datetime";
                      }

                      // Only text types take their length from the "length" column; clob, blob and
                      // long get no length, and non-text types get none either.
                      int? textLength =
                        databaseDataType == "clob" ||
                        databaseDataType == "blob" ||
                        databaseDataType == "long"
                          ? null
                          : DatabaseDataType.IsTextDataType(databaseDataType)
                            ? DataUtility.ConvertToInt32(owner, executionOptions, rowColumn["length"])
                            : null;

                      short? precision;
                      short? scale;

                      // These two types carry no precision or scale into the column definition.
                      if (databaseDataType == "timestamp" ||
                          databaseDataType == "interval day(0) to second(0)")
                      {
                        precision = null;
                        scale     = null;
                      }
                      else
                      {
                        precision    = DataUtility.ConvertToShort(owner, executionOptions, rowColumn["precision"]);
                        scale        = DataUtility.ConvertToShort(owner, executionOptions, rowColumn["scale"]);          
                        
                        // Oracle's largest NUMBER precision is 38. A column reported with scale 0
                        // and no precision therefore gets precision 38.
                        if (scale == 0 && precision == null)
                        {
                          precision = 38;
                        }
                      }

                      // Oracle FLOAT(126) is the default binary precision, and it is mapped to
                      // "double precision" with no precision or scale.
                      if (databaseDataType == "float" && precision == 126)
                      {
                        databaseDataType = "double precision";
                        precision        = null;
                        scale            = null;
                      }

                      // FLOAT(63) keeps the name "float" but loses its binary precision and scale,
                      // so no decimal precision is derived from them.
                      if (databaseDataType == "float" && precision == 63)
                      {
                        databaseDataType = "float";
                        precision        = null;
                        scale            = null;
                      }

                      // Only the exact value "Y" counts as nullable; null or any other value gives
                      // false.
                      bool isNullable = DataBasicUtility.ConvertToString(owner, executionOptions, rowColumn["nullable"]) == "Y";
                      bool isCharUsed = DataBasicUtility.ConvertToString(owner, executionOptions, rowColumn["char_used"]) == "Y";
                      int? lengthInChars = DataUtility.ConvertToInt32(owner, executionOptions, rowColumn["lengthinchars"]);                      
                      
                      string dotNetDataType;

                      if (!string.IsNullOrEmpty(databaseDataType))
                      {
                        // Internal object types, the listed special types and every interval type
                        // are exposed as plain strings with no length, precision or scale.
                        if (databaseDataType.StartsWith("re$") ||
                            databaseDataType.StartsWith("wri$") ||
                            databaseDataType.StartsWith("ku$") ||
                            databaseDataType.StartsWith("interval ") ||
                            databaseDataType == "ds_varray_4_clob" ||
                            databaseDataType == "anydata" ||
                            databaseDataType == "scheduler_filewatcher_result")
                        {
                          dotNetDataType = "string";
                          textLength     = null;
                          precision      = null;
                          scale          = null;
                        }
                        else
                        {
                          // A length in characters is preferred; when it is missing or 0, the
                          // byte-based text length is used, and 0 becomes null. For example,
                          // lengthinchars 0 with length 40 gives 40, and lengthinchars 0 with
                          // length 0 gives null.
                          int? length = lengthInChars;

                          dotNetDataType =
                            DotnetDataType
                              .DatabaseDataTypeToDotnetDataType(
                                owner,
                                executionOptions,
                                databaseDataType,
                                lengthInChars,
                                true);

                          if (length == null || length == 0)
                          {
                            length = textLength == 0 ? null : textLength;
                          }

                          textLength = length;

                          // String-mapped types never keep a numeric precision or scale.
                          if (dotNetDataType == "string")
                          {
                            precision = null;
                            scale = null;
                          }
                        }
                      }
                      else
                      {
                        // A missing type name falls back to a string column without sizes.
                        dotNetDataType = "string";
                        textLength = null;
                        precision = null;
                        scale = null;
                      }

                      // A scale without a precision gets the remaining digits of the 38-digit
                      // maximum. For example, scale 2 gives precision 36.
                      if (scale != null && precision == null)
                      {
                        precision = (short)(38 - scale.Value);
                      }

                      // Dictionary columns are built as non-key, readable and updatable;
                      // primary-key information is not read here.
                      DatabaseColumn column =
                        new DatabaseColumn(
                          owner,
                          executionOptions,
                          counter++,             // columnId
                          columnName,            // columnName
                          dotNetDataType,        // dotNetDataType
                          databaseDataType,      // databaseDataType
                          textLength,            // textLength
                          false,                 // textLengthCodeUnits
                          null,                  // sourceDatabaseDataTypeWithPrecisionAndScale
                          null,                  // sourceSecondDatabaseDataTypeWithPrecisionAndScale
                          null,                  // sourceColumnName
                          precision,             // precision
                          scale,                 // scale
                          null,                  // sourceType
                          null,                  // declaredExtendedDataType
                          null,                  // documentationUri
                          null,                  // maximumValue
                          null,                  // minimumValue
                          null,                  // specification
                          isNullable,            // isNullable,
                          false,                 // isPrimaryKey
                          true,                  // isReadable
                          true,                  // isUpdatable
                          null,                  // frameworkSchemaInformation
                          null,                  // parentColumnId
                          null                   // parentColumnDefaultAggregator
                        );

                      // Keeps the driver's spelling, for example "TIMESTAMP(6)", next to the
                      // normalised name.
                      column.OriginalDatabaseDataType = originalDatabaseDataType;

                      // Hands the column to the definition's field collection, which may already
                      // contain columns when the definition came from the cache.
                      fields.AddOrComplete(owner, executionOptions, column);
                      
                    }
                    catch (Exception exceptionForData)
                    {
                      // Tags the failing column's table, schema, catalog and natural key, for
                      // example "EMPLOYEES.SALARY", onto the exception. The bare throw keeps the
                      // original stack trace.
                      exceptionForData.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-columns-column-name", columnName);
                      exceptionForData.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-columns-table-name", table_name);
                      exceptionForData.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-columns-schema-name", schema_name);
                      exceptionForData.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-columns-catalog-name", catalog_name);
                      exceptionForData.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", table_name + "." + columnName);

                      throw;
                    }
                  }
                  catch (Exception exceptionForRowColumn)
                  {
                    exceptionForRowColumn.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-columns-columns", SqlUtility.GetDataTableColumnLabels(schema));

                    throw;
                  }
                }

                // Moves on to the next specification and skips the not-found handling below.
                // Leaving here also releases the lock and disposes the schema table.
                continue;
              }
            }

            // When the flag is off, a table that is not found is left out of the result without
            // any error.
            if (raiseErrorIfNotFound)
            {
              string fullQualifiedObjectName = objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

              // Surface a likely missing application-level log-on explicitly: without it the data
              // dictionary exposes none of the objects that the log-on grants access to, so the
              // object appears to be missing even though it exists.
              (bool applicationLogOnCheckSucceeded, string applicationUser)
                = GetApplicationLogOnCheckValue(owner, executionOptions, sqlExecutionStep, nativeConnection);

              // A check that ran and found no application user raises itgenora173. In every other
              // case itgenora101 is raised, and it carries the user name hint only when the check
              // succeeded.
              if (applicationLogOnCheckSucceeded && string.IsNullOrEmpty(applicationUser))
              {
                throw new DraritixSystemException(owner, executionOptions, "itgenora173",
                  $"The columns of the table '{fullQualifiedObjectName}' could not be determined: the application-level log on is not in effect on database connection #{connection.Id:N0} (no application user is set in its session), so the data dictionary shows none of the objects that log on grants access to.",
                  null, null, fullQualifiedObjectName);
              }

              string logOnHint = applicationLogOnCheckSucceeded
                ? $" The application-level log on is in effect on database connection #{connection.Id:N0} (application user '{applicationUser}'), so the table does not exist or is not granted to that log on."
                : string.Empty;

              throw new DraritixSystemException(owner, executionOptions, "itgenora101",
                "The columns of the table '" + fullQualifiedObjectName + "' could not be determined." + logOnHint,
                null, null, fullQualifiedObjectName);
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Sets the SQL text and adds one Oracle parameter per entry, all sharing one set of names so
    /// that normalisation can keep them distinct. It enlists the active transaction and sets the
    /// LOB and row fetch sizes. The casts require the command to be an OracleCommand, and any other
    /// type raises InvalidCastException.
    /// </summary>
    protected override void BuildActionCommand(
      GlobalState                      owner,
      ExecutionOptions                 executionOptions,
      ref string                       actionSql,
      ParameterList                    parameters,
      IDbCommand                       command)
    {
      command.CommandText = actionSql;


      if (parameters != null)
      {
        // One name set is shared across every parameter of this command, and CreateParameter
        // records the names in it.
        var parameterNames = new HashSet<string>(parameters.Count);

        foreach (Parameter parameter in parameters)
        {
          command
            .Parameters
            .Add(CreateParameter(
              owner,
              executionOptions,
              command,
              parameter,
              parameter.Name,
              parameter.Value,
              parameterNames));
        }
      }

      // The transaction is attached only while the manager reports one active; otherwise the
      // command keeps whatever transaction CreateCommand gave it.
      if (Manager.IsTransactionActive)
      {
        command.Transaction = ActiveTransaction;
      }

      ((OracleCommand)command).InitialLOBFetchSize = -1;

      // A zero or negative setting leaves the driver's default fetch size in place.
      if (DataReaderFetchSizeBytes > 0)
      {
        ((OracleCommand)command).FetchSize = DataReaderFetchSizeBytes;
      }
    }

    /// <summary>
    /// Creates an OracleCommand on the native connection, logging in through the pool first if that
    /// connection is not open. It then registers the command for cancellation and sets name
    /// binding, the active transaction and a timeout. The timeout precedence is the statement
    /// value, then the provider setting, then the driver default.
    /// </summary>
    protected override DbCommand CreateCommand(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, int? statementSpecificTimeoutSec)
    {
      if (connection == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenora046", "No connection.");
      }

      DbConnection nativeConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);

      if (nativeConnection.State != ConnectionState.Open)
      {
        // Credentials combine the user log-on code, the provider password and the database source
        // file's last-modified time.
        PooledConnectionLogin(owner, executionOptions, sqlExecutionStep, connection, new Credentials(owner, executionOptions, GetUserLogOnCode(owner, executionOptions), Password, Database.SourceFileLastModifiedUtc));
      }

      OracleCommand command = (OracleCommand)nativeConnection.CreateCommand();

      DbCommandCancellation.Register(owner, executionOptions, command);

      if (command != null)
      {
        // ODP.NET binds parameters by position by default, so this makes the names in the SQL text
        // decide which value goes where.
        command.BindByName = true;

        if (ActiveTransaction != null)
        {
          command.Transaction = (OracleTransaction)ActiveTransaction;
        }

        // For example, a statement timeout of 30 with a provider setting of 600 gives 30 seconds.
        if (statementSpecificTimeoutSec != null)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Using Oracle SQL command-specific timeout of {statementSpecificTimeoutSec.Value:N0} sec.", "itgenora153", null, null, null, null, LoggingLevel.Debug);
          command.CommandTimeout = statementSpecificTimeoutSec.Value;
        }
        else if (CommandTimeoutSec != null)
        {
          command.CommandTimeout = CommandTimeoutSec.Value;
        }
        else
        {
          // Leave driver default; do not change provider/session semantics.
          command.CommandTimeout = command.CommandTimeout;
        }
      }

      return command;
    }

    /// <summary>
    /// Builds a parameter for an entity field. The name is the parameter prefix, then the postfix,
    /// then the counter, normalised against the existing names. The Oracle type is chosen from the
    /// field's database type and the value's runtime type, and a missing value ends up as DBNull.
    /// </summary>
    protected override IDbDataParameter CreateParameter(
      GlobalState                    owner,
      ExecutionOptions               executionOptions,
      DatabaseColumn                 entityField,
      IDbCommand                     command,
      string                         counter,
      object                         val,
      string                         parameterPostfix,
      HashSet<string>                existingObjectNames)
    {
      OracleParameter result = (OracleParameter)command.CreateParameter();

      string tentativeParameterName = StringifyFormat.FormatSafe("{0}{1}{2}", new object[] { SqlPrefixParameter, parameterPostfix, counter });

      result.ParameterName = DataUtility.NormalizeParameterName(owner, executionOptions, tentativeParameterName, existingObjectNames, SqlPrefixParameter, "c");

      switch (entityField.DatabaseDataType)
      {
        // For a clob field, only a non-empty string is typed Clob; empty or non-string values keep
        // the type the driver infers.
        case "clob":
          if (val is string && !string.IsNullOrEmpty((string)val))
          {
            result.OracleDbType = OracleDbType.Clob;
          }
          break;

        case "blob":
          result.OracleDbType = OracleDbType.Blob;
          break;

        default:
          // Booleans are stored as "Y" or "N", which also sets Value, so the fallback below leaves
          // it alone.
          if (val is bool)
          {
            bool value = (bool)val;

            result.Value = value ? "Y" : "N";
          }
          else if (val is string && !string.IsNullOrEmpty((string)val) && ((string)val).Length > 3000)
          {
            // Strings longer than 3000 characters are sent as Clob; a string of exactly 3000 keeps
            // the default type.
            result.OracleDbType = OracleDbType.Clob;
          }

          break;
      }

      // Branches that only set a type leave Value empty, so the original value is filled in here.
      if (result.Value == null)
      {
        result.Value = val;
      }

      // ADO.NET sends SQL NULL only for DBNull.Value, so a null value is replaced by it.
      if (result.Value == null)
      {
        result.Value = DBNull.Value;
      }

      return result;
    }

    /// <summary>
    /// Maps a caller's value to an Oracle parameter by its runtime type. Byte arrays become Blob,
    /// long strings Clob, booleans "Y" or "N", Guids hex text, unsigned integers Decimal, and
    /// signed integers the matching Int type. Failures while setting a value are wrapped with the
    /// parameter name and a distinct error code.
    /// </summary>
    protected override IDbDataParameter CreateParameter(
      GlobalState                    owner,
      ExecutionOptions               executionOptions,
      IDbCommand                     command,
      Parameter                      originalParameter,
      string                         parameterName,
      object                         val,
      HashSet<string>                existingObjectNames)
    {
      if (originalParameter == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenora011", "Missing parameter.");
      }

      if (string.IsNullOrEmpty(parameterName))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenora012", "Missing counter.");
      }

      OracleParameter result = (OracleParameter)command.CreateParameter();

      // The name set is shared with the other parameters of the same command, so normalisation can
      // avoid clashes.
      result.ParameterName = DataUtility.NormalizeParameterName(owner, executionOptions, parameterName, existingObjectNames, SqlPrefixParameter, "c");

      if (val is byte[])
      {
        try
        {
          result.OracleDbType = OracleDbType.Blob;
          result.DbType       = DbType.Binary;

          result.Value        = val;
        }
        catch (Exception e)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenora013", "Can not set value of BLOB parameter.", null, null, originalParameter.Name, e);
        }
      }
      else if (val is string)
      {
        try
        {
          // Strings longer than 3000 characters are sent as Clob, and shorter or empty strings
          // keep the inferred type.
          if (!string.IsNullOrEmpty((string)val) && ((string)val).Length > 3000)
          {
            result.OracleDbType = OracleDbType.Clob;
          }

          result.Value = val;
        }
        catch (Exception e)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenora014", "Can not set value of string parameter.", null, null, originalParameter.Name, e);
        }
      }
      else if (val is bool)
      {
        bool value = (bool)val;

        try
        {
          result.Value = value ? "Y" : "N";
        }
        catch (Exception e)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenora015", "Can not set value of boolean parameter.", null, null, originalParameter.Name, e);
        }
      }
      else if (val is Guid)
      {
        Guid value = (Guid)val;

        // The "N" format gives 32 hex digits without hyphens or braces.
        result.Value = value.ToString("N");
      }
      else if (val is ushort)
      {
        ushort value = (ushort)val;

        // Decimal is used because ulong values up to 18446744073709551615 exceed Int64. The
        // smaller unsigned types follow the same rule.
        result.OracleDbType = OracleDbType.Decimal;
        result.Value        = value;
      }
      else if (val is uint)
      {
        uint value = (uint)val;

        result.OracleDbType = OracleDbType.Decimal;
        result.Value        = value;
      }
      else if (val is ulong)
      {
        ulong value = (ulong)val;

        result.OracleDbType = OracleDbType.Decimal;
        result.Value        = value;
      }
      else if (val is short)
      {
        short value = (short)val;

        result.OracleDbType = OracleDbType.Int16;
        result.Value        = value;
      }
      else if (val is int)
      {
        int value = (int)val;

        result.OracleDbType = OracleDbType.Int32;
        result.Value        = value;
      }
      else if (val is long)
      {
        long value = (long)val;

        result.OracleDbType = OracleDbType.Int64;
        result.Value        = value;
      }
      else
      {
        try
        {
          result.Value = val;
        }
        catch (Exception e)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenora017", "Can not set value of standard parameter.", null, null, originalParameter.Name, e);
        }
      }

      // A null input passes through the final else branch unchanged and reaches this point. It is
      // set again here, and then turned into DBNull below.
      if (result.Value == null)
      {
        try
        {
          result.Value = val;
        }
        catch (Exception e)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenora020", "Can not set value of parameter.", null, null, originalParameter.Name, e);
        }
      }

      if (result.Value == null)
      {
        try
        {
          result.Value = DBNull.Value;
        }
        catch (Exception e)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenora018", "Can not nullify parameter.", null, null, originalParameter.Name, e);
        }
      }

      return result;
    }

    /// <summary>
    /// Throws on a null reader. An Oracle reader gets the configured fetch size when that size is
    /// positive; any other reader is left as it is.
    /// </summary>
    protected override void SetDataReaderProperties(GlobalState owner, ExecutionOptions executionOptions, IDataReader dataReader)
    {
      if (dataReader == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenora145", "Missing data reader.");
      }

      if (dataReader is OracleDataReader oracle && DataReaderFetchSizeBytes > 0)
      {
        OracleAssemblyFacade.SetFetchSize(oracle, DataReaderFetchSizeBytes);
      }
    }
  }
}
