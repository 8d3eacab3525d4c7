/*
 * Reads Oracle column metadata for requested tables and views, and prepares Oracle commands and
 * parameters for execution. For each object specification, the owner and object name are resolved
 * and the ODP.NET "Columns" schema collection is queried. A matching ObjectDefinition is then
 * found or created in the data container metadata shared per connection, and every dictionary row
 * is converted into a DatabaseColumn merged into that definition. CreateCommand opens the native
 * connection when needed and fixes binding mode, transaction and timeout, while BuildActionCommand
 * fills in text, parameters, transaction and LOB/fetch sizes. The CreateParameter overloads turn
 * .NET values into Oracle-friendly ones: booleans become "Y"/"N", long strings CLOB, byte arrays
 * BLOB, and null DBNull.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Draritix.Basics;
using Draritix.Data.Providers;
using Oracle.ManagedDataAccess.Client;

namespace Draritix.Data.Providers.Oracle
{
    public partial class OracleCoreProvider : AnsiSqlProviderBase
    {
        /// <summary>
        /// Returns a container with one ObjectDefinition for each specification whose columns were
        /// found in the dictionary. As a side effect, it adds definitions to, and merges columns
        /// into, the metadata that GetDataContainerMetadata returns for this connection, so later
        /// lookups by qualified name reuse them. A specification with no rows either throws or is
        /// skipped, depending on raiseErrorIfNotFound. Any exception stops processing of the
        /// remaining specifications, and nothing is returned for those already handled.
        /// </summary>
        protected override DataContainerColumnMetadata GetObjectMetadata (
            GlobalState                owner,
            ExecutionOptions           executionOptions,
            SqlExecutionStep           sqlExecutionStep,
            Connection                 connection,
            IEnumerable<ObjectSpecification> objectSpecifications,
            bool                       raiseErrorIfNotFound)
        {
            // Both arguments are checked before any database work, so a bad call fails without
            // opening or querying anything.
            if (connection == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora710", "Connection is not an OracleConnection.");
            }

            if (objectSpecifications == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora711", "Missing object specifications.");
            } 

            // Holds only the definitions touched by this call; it stays empty when no
            // specification matched and raiseErrorIfNotFound is false.
            DataContainerColumnMetadata result = new DataContainerColumnMetadata();

            if (connection != null)
            {
                // One native connection serves every specification in the loop below; a null
                // result is rejected because the schema query needs it.
                DbConnection databaseConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);

                if (databaseConnection == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenora804", "Database connection is null.");
                }

                // Each specification is resolved and queried on its own; results accumulate in
                // result and in the shared metadata.
                foreach (
                    ObjectSpecification
                        objectSpecification
                    in
                        objectSpecifications
                   )
                {
                    // Becomes the owner restriction passed to the Columns schema query; null or
                    // empty leaves the owner unrestricted.
                    string catalogName;

                    // schemaName receives the specification's CatalogName and tableName its
                    // SchemaName; the first non-empty of the two, in that order, becomes the owner
                    // filter below.
                    string schemaName     = objectSpecification.CatalogName;
                    string tableName      = objectSpecification.SchemaName;
                    string objectName = objectSpecification.ObjectName;

                    if (!string.IsNullOrEmpty(schemaName))
                    {
                        catalogName = schemaName;
                    }
                    else if (!string.IsNullOrEmpty(tableName))
                    {
                        catalogName = tableName;
                    }
                    else
                    {
                        // With neither name set, the owner is split off a dotted object name at
                        // the first dot. For example, "HR.EMPLOYEES" gives owner "HR" and object
                        // "EMPLOYEES", and "A.B.C" gives owner "A" and object "B.C". Without a
                        // dot, or with no object name at all, the owner filter keeps the null or
                        // empty value of tableName.
                        if (!string.IsNullOrEmpty(objectName))
                        {
                            // Determine schema/catalog as we can't specify it through the information
                            // schema with Oracle.
                            // Try to match name.
                            //                    
                            int firstDotPosition = objectName.IndexOf(".");

                            if (firstDotPosition >= 0)
                            {
                                catalogName = objectName.Substring(0, firstDotPosition);
                                objectName  = objectName.Substring(firstDotPosition + 1);
                            }
                            else
                            {
                                catalogName = tableName;
                            }
                        }
                        else
                        {
                            catalogName = tableName;
                        }
                    }

                    // Starts empty for each specification; inside the lock it is taken from the
                    // cached metadata or newly created.
                    ObjectDefinition objectDefinition = null;

                    // Restrictions follow the ODP.NET Columns collection order: owner, table name,
                    // column name. The null third entry returns every column of the table. The
                    // DataTable is disposed when the block ends, after all rows have been
                    // converted.
                    using (
                        DataTable
                            dataTableColumns
                        =
                            GetSchemaWithIdentifierCasingFallback(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                databaseConnection, 
                                "Columns", 
                                new[]
                                {
                                    catalogName,
                                    objectName,
                                    null
                                }
                                                                                 )
                       )
                    {
                        // Zero rows means the dictionary shows no such table to this session,
                        // which leads to the not-found handling in the else branch.
                        if (dataTableColumns.Rows.Count > 0)
                        {
                            // The first row gives the owner and table name as the dictionary
                            // stores them, and these name the definition for all rows of this
                            // result.
                            DataRow
                                dataRow
                                =
                                dataTableColumns.Rows[0];

                            {
                                // The catalog part stays null, so the lock key and the lookup
                                // specification have an empty catalog segment; for example, the
                                // key becomes "oracle-retrieve-metadata-.HR.EMPLOYEES".
                                string
                                    vwCatalogName
                                    =
                                    null;

                                // The owner read from the dictionary replaces the requested owner,
                                // so the cached definition carries the dictionary's spelling and
                                // case.
                                string
                                    vwSchemaName
                                    =
                                    DataBasicUtility.ConvertToString(owner,
                                                                     executionOptions,
                                                                     dataRow["owner"]);

                                string
                                    vwTableName
                                    =
                                    DataBasicUtility.ConvertToString(owner,
                                                                     executionOptions,
                                                                     dataRow["table_name"]);

                                // The key combines catalog, owner and table, so only work on the
                                // same table is serialized. The lookup, the creation and
                                // registration of a missing definition, and the merge of every
                                // column all happen while it is held, and the key is released when
                                // the using block ends.
                                using (
                                    KeyedLock.Enter("oracle-retrieve-metadata-" + vwCatalogName + "." +
                                                    vwSchemaName + "." + vwTableName)
                                   )
                                {
                                    #region Table/view not in metadata.
                                    if (objectDefinition == null)
                                    {
                                        // Looks in the connection's shared metadata using the
                                        // dictionary names, so a definition created by an earlier
                                        // call or another specification is reused.
                                        objectDefinition =
                                            GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection)
                                                .GetObjectDefinitionByObjectSpecification(
                                                    owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    new ObjectSpecification(vwCatalogName, vwSchemaName, vwTableName));

                                        if (
                                            objectDefinition == null
                                           )
                                        {
                                            // A missing definition is created as type "table",
                                            // even for views. Its statistics use the STATIC_AVG_*
                                            // constants because the dictionary query supplies
                                            // none. The name passed alongside is computed from the
                                            // caller's specification and not from the dictionary
                                            // names.
                                            objectDefinition
                                                =
                                                new ObjectDefinition(owner,
                                                                     executionOptions,
                                                                     vwCatalogName,
                                                                     vwSchemaName,
                                                                     vwTableName,
                                                                     "table",
                                                                     null,
                                                                     GetCallSafeTableName(owner,
                                                                                          executionOptions,
                                                                                          sqlExecutionStep,
                                                                                          objectSpecification,
                                                                                          false),
                                                                     null,
                                                                     null,
                                                                     null,
                                                                     null,
                                                                     null,
                                                                     null,
                                                                     null,
                                                                     null, /* Oracle data dictionary has no information on statistics like Oracle v$sql_plan. */
                                                                     true,
                                                                     true,
                                                                     true,
                                                                     true,
                                                                     null,
                                                                     null,
                                                                     null,
                                                                     false,
                                                                     null,
                                                                     STATIC_AVG_LATENCY_MS,
                                                                     STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                                                                     STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                                                                     STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                                                                     null,
                                                                     null,
                                                                     null,
                                                                     true,
                                                                     null,
                                                                     null,
                                                                     null,
                                                                     null,
                                                                     null);

                                            // Registering under the fully qualified name lets the
                                            // lookup above find this definition next time instead
                                            // of creating another.
                                            GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection)
                                                .Add(owner,
                                                     executionOptions,
                                                     sqlExecutionStep, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                                                     objectDefinition);
                                        }

                                        // The definition goes into the result whether it came from
                                        // the cache or was just created.
                                        result
                                            .AddSafe(owner,
                                                     executionOptions,
                                                     objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                                                     objectDefinition);
                                    }
                                    #endregion

                                    #region Mutate Data Dictionary from Database
                                    // Ordinal given to each column, starting at 0 and increasing
                                    // in the order rows arrive from the schema collection.
                                    long
                                        position    = 0;
                                    // Fields of the definition found or created above; each
                                    // converted column is merged into this collection.
                                    DatabaseColumnDefinitionCollection
                                        databaseColumnDefinitionCollection
                                        =
                                        objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);
                                    #endregion

                                    // Each row describes one column of the table named by the
                                    // first row.
                                    foreach (
                                        DataRow
                                            dataRowRow
                                        in
                                            dataTableColumns.Rows
                                        )
                                    {
                                        #region protect against exceptions
                                        // Any failure while reading a row, including a missing
                                        // result column such as "lengthinchars", gets the schema
                                        // table's column labels attached in the outer catch before
                                        // being rethrown.
                                        try
                                        {
                                        #endregion

                                        // The DataRow string indexer throws ArgumentException when
                                        // the schema result has no column of that name; the outer
                                        // catch then records which columns were present.
                                        string
                                            columnName
                                            =
                                            DataBasicUtility.ConvertToString(owner,
                                                                             executionOptions,
                                                                             dataRowRow["column_name"]);

                                        DataUtility.ConvertToInt32(owner, executionOptions,
                                                                   dataRowRow["id"]);

                                        string dataTypeRaw =
                                            DataBasicUtility.ConvertToString(owner,
                                                                             executionOptions,
                                                                             dataRowRow["datatype"]);

                                        // Without a data type no mapping is possible, so the row
                                        // fails with the column name in the message.
                                        if (dataTypeRaw == null)
                                        {
                                            throw new DraritixSystemException(owner, executionOptions, "itgenora858", "Missing data type of column '" + columnName + "'.");
                                        }

                                        // Lowercased so every comparison below can use lowercase
                                        // literals; dataTypeRaw stays untouched for
                                        // OriginalDatabaseDataType.
                                        string
                                            dataTypeForData
                                            =
                                            dataTypeRaw?.ToLower();

                                        string
                                            databaseDataType
                                            =
                                            dataTypeForData;

                                        // Special case: 'TIMESTAMP(6)'
                                        //
                                        try
                                        {
                                            // Fractional second precision is dropped, so
                                            // "timestamp(6)" and "timestamp(9)" both become
                                            // "timestamp". Oracle DATE also carries a time of day,
                                            // which is why it is renamed "datetime".
                                            if (databaseDataType.StartsWith("timestamp("))
                                            {
                                                databaseDataType = "timestamp";
                                            }
                                            else if (databaseDataType == "date")
                                            {
                                                databaseDataType = "datetime";
                                            }

                                            // Length is read only for text types other than clob,
                                            // blob and long. For example, "varchar2" reads the
                                            // length column, while "number" and "clob" get null.
                                            int?
                                                length
                                                =
                                                databaseDataType == "clob" || databaseDataType == "blob" ||
                                                databaseDataType == "long"
                                                    ? null
                                                    : DatabaseDataType.IsTextDataType(databaseDataType)
                                                        ? DataUtility
                                                            .ConvertToInt32(owner, executionOptions,
                                                                            dataRowRow["length"])
                                                        : null;

                                            // Precision is not read for timestamp or that interval
                                            // type; for all other types it comes from the
                                            // dictionary and may be null.
                                            short?
                                                precision
                                                =
                                                databaseDataType == "timestamp" ||
                                                databaseDataType ==
                                                "interval day(0) to second(0)"
                                                    ? null
                                                    : DataUtility
                                                        .ConvertToShort(owner, executionOptions,
                                                                        dataRowRow["precision"]);

                                            // Scale follows the same rule as precision, so both
                                            // stay null together for timestamp and that interval
                                            // type.
                                            short?
                                                vwScale
                                                =
                                                databaseDataType == "timestamp" ||
                                                databaseDataType ==
                                                "interval day(0) to second(0)"
                                                    ? null
                                                    : DataUtility
                                                        .ConvertToShort(owner, executionOptions,
                                                                        dataRowRow["scale"]);

                                            #region Special case: default precision to 38 when scale is 0
                                            // Oracle's NUMBER holds up to 38 digits. A column
                                            // reported with no precision and scale 0, such as one
                                            // declared INTEGER, becomes NUMBER(38,0).
                                            if (!precision.HasValue && vwScale == 0)
                                            {
                                                precision
                                                    =
                                                    38;
                                            }
                                            #endregion

                                            #region Special case: decimal(63) to float
                                            //
                                            // We see that 'DECIMAL' has been set of 63. That is a bit odd. 'FLOAT' uses a 
                                            // precision of 63, so changing it seems to have the same effect.
                                            //
                                            // https://docs.oracle.com/database/121/SQLRF/sql_elements001.htm#BABEFCAA
                                            // "Floating-point number. FLOAT specifies a floating-point number with decimal precision.
                                            //  and, subtype of NUMBER."
                                            if (databaseDataType == "float" && precision == 63)
                                            {
                                                // The type name stays "float", but precision and
                                                // scale are cleared, so a float with precision 63
                                                // carries no numeric size.
                                                databaseDataType = "float";
                                                precision        = null;
                                                vwScale          = null;
                                            }
                                            #endregion

                                            #region Special case: float(126) to double precision
                                            //
                                            // It seems that 'DOUBLE' is really stored as 'FLOAT' with a 'PRECISION' of 126.
                                            //
                                            // https://docs.oracle.com/database/121/SQLRF/sql_elements001.htm#BABEFCAA
                                            // "Floating-point number. FLOAT specifies a floating-point number with decimal precision.
                                            //  and, subtype of NUMBER."
                                            if (databaseDataType == "float" && precision == 126)
                                            {
                                                // A float with precision 126 is renamed "double
                                                // precision" and loses its precision and scale, so
                                                // the .NET mapping below sees a plain double type.
                                                databaseDataType = "double precision";
                                                precision        = null;
                                                vwScale          = null;
                                            }
                                            #endregion

                                            #region For safety reasons the precision needs to be set to null if scale is null
                                            // Precision and scale survive only as a pair. A
                                            // "float" with precision 10 but null scale loses its
                                            // precision, while NUMBER(38,0) from the default above
                                            // keeps both.
                                            if (
                                                precision.HasValue
                                                &&
                                                !vwScale.HasValue
                                               )
                                            {
                                                precision = null;
                                            }

                                            if (
                                                vwScale.HasValue
                                                &&
                                                !precision.HasValue
                                               )
                                            {
                                                vwScale = null;
                                            }
                                            #endregion

                                            // Only an exact "Y" counts as nullable; "N", null or
                                            // any other value makes the column non-nullable.
                                            bool
                                                nullable
                                                =
                                                DataBasicUtility
                                                    .ConvertToString(owner,
                                                                     executionOptions,
                                                                     dataRowRow["nullable"])
                                                ==
                                                "Y";


                                            bool
                                            ?
                                                vwCharUsed
                                                =
                                                DataBasicUtility
                                                    .ConvertToString(owner,
                                                                     executionOptions,
                                                                     dataRowRow["char_used"])
                                                ==
                                                "Y";

                                            // Read for every type; a nonzero value is preferred
                                            // over length when computing the maximum length below.
                                            int?
                                                lengthInChars
                                                =
                                                DataUtility.ConvertToInt32(owner, executionOptions,
                                                                           dataRowRow["lengthinchars"]);

                                            string
                                                dataType;

                                            int?
                                                vwMaxLength;

                                            if (!string.IsNullOrEmpty(databaseDataType))
                                            {
                                                // Oracle internal object types with these prefixes,
                                                // all interval types, and the listed ANYDATA and
                                                // collection types are treated as strings with no
                                                // length, precision or scale.
                                                if (
                                                    databaseDataType.StartsWith("re$")
                                                    ||
                                                    databaseDataType.StartsWith("wri$")
                                                    ||
                                                    databaseDataType.StartsWith("ku$")
                                                    ||
                                                    databaseDataType.StartsWith("interval ")
                                                    ||
                                                    databaseDataType == "ds_varray_4_clob"
                                                    ||
                                                    databaseDataType == "anydata"
                                                    ||
                                                    databaseDataType == "scheduler_filewatcher_result"
                                                )
                                                {
                                                    dataType  = "string";
                                                    vwMaxLength = null;
                                                    precision = null;
                                                    vwScale   = null;
                                                }
                                                else
                                                {
                                                    // All other types go through
                                                    // DatabaseDataTypeToDotnetDataType using the
                                                    // normalized name and the character length.
                                                    dataType =
                                                        DotnetDataType.DatabaseDataTypeToDotnetDataType(
                                                            owner, executionOptions,
                                                            databaseDataType, lengthInChars, true);

                                                    // A nonzero character length wins, then a nonzero
                                                    // byte length, else null. For example, lengthinchars
                                                    // 50 gives 50; lengthinchars 0 with length 100 gives
                                                    // 100; both 0 or null gives null.
                                                    vwMaxLength =
                                                        lengthInChars.HasValue &&
                                                        lengthInChars.GetValueOrDefault() !=
                                                        0
                                                            ? lengthInChars
                                                            : length.HasValue &&
                                                              length.GetValueOrDefault() != 0
                                                                ? length
                                                                : null;

                                                    // String-mapped columns never keep numeric precision
                                                    // or scale, even if the dictionary reported them.
                                                    if (
                                                        dataType == "string"
                                                       )
                                                    {
                                                        precision = null;
                                                        vwScale   = null;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // An empty type name is treated like the special
                                                // types: a string with no size.
                                                dataType    = "string";
                                                vwMaxLength = null;
                                                precision = null;
                                                vwScale   = null;
                                            }

                                            #region Derive the precision from the scale when only the scale is known
                                            if (
                                                vwScale.HasValue
                                                &&
                                                !precision.HasValue
                                               )
                                            {
                                                int
                                                    vwUnscaledPart
                                                    =
                                                    vwScale.Value;

                                                int
                                                    vwTotalPrecision
                                                    =
                                                    38;

                                                int
                                                    vwPrecision
                                                    =
                                                    vwTotalPrecision - vwUnscaledPart;

                                                precision =
                                                    (short)vwPrecision; // No more than implications from the unscaled part.
                                            }
                                            #endregion

                                            // Built from the values derived above: ordinal, .NET
                                            // type, normalized database type, maximum length,
                                            // precision, scale and nullability. Text is padded on
                                            // the right.
                                            DatabaseColumn
                                                column
                                                =
                                                new DatabaseColumn(owner,
                                                                   executionOptions,
                                                                   (int)position++,
                                                                   columnName,
                                                                   dataType,
                                                                   databaseDataType,
                                                                   vwMaxLength,
                                                                   false,
                                                                   null,
                                                                   null,
                                                                   null,
                                                                   precision,
                                                                   vwScale,
                                                                   null,
                                                                   null,
                                                                   null,
                                                                   null,
                                                                   null,
                                                                   null,
                                                                   nullable, false, true, true, null /*category*/,
                                                                   null, null, null,false,false,false,false,
                                                                   false,false, 0, TextPadding.Right,null,null, null, null);

                                            // Keeps the dictionary's own spelling, such as
                                            // "TIMESTAMP(6)" in upper case, which the normalized
                                            // type above no longer shows.
                                            column.OriginalDatabaseDataType = dataTypeRaw;

                                            // Merged into the definition's field collection, so a
                                            // definition reused from the cache receives this row's
                                            // column as well.
                                            databaseColumnDefinitionCollection.AddOrComplete(
                                                                                             owner,
                                                                                             executionOptions,
                                                                                             column
                                                                                            );
                                        }
                                        catch (Exception exception)
                                        {
                                            // Attaches column, table, owner and catalog names,
                                            // plus a "TABLE.COLUMN" natural key, to the
                                            // exception's Data. The bare throw then rethrows it
                                            // with its original stack trace, so logs show which
                                            // column failed.
                                            exception.Data.AddOrKeepUntyped(owner,
                                                                executionOptions,
                                                                "draritix-oracle-columns-column-name",
                                                                columnName);

                                            exception.Data.AddOrKeepUntyped(owner,
                                                                executionOptions,
                                                                "draritix-oracle-columns-table-name",
                                                                vwTableName);

                                            exception.Data.AddOrKeepUntyped(owner,
                                                                executionOptions,
                                                                "draritix-oracle-columns-schema-name",
                                                                vwSchemaName);

                                            exception.Data.AddOrKeepUntyped(owner,
                                                                executionOptions,
                                                                "draritix-oracle-columns-catalog-name",
                                                                vwCatalogName);

                                            exception.Data.AddOrKeepUntyped(owner,
                                                                executionOptions,
                                                                "draritix-exception-natural-key",
                                                                vwTableName+"."+columnName);

                                            throw;
                                        }
                                        }
                                        catch (Exception exception)
                                        {
                                            // Records the labels of all columns in the schema
                                            // result, which shows when an expected column such as
                                            // "char_used" or "lengthinchars" is absent. The
                                            // exception is then rethrown unchanged.
                                            exception.Data.AddOrKeepUntyped(owner,
                                                                executionOptions,
                                                                "draritix-oracle-columns-columns",
                                                                SqlUtility.GetDataTableColumnLabels(dataTableColumns));

                                            throw;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without raiseErrorIfNotFound, a specification with no dictionary
                            // rows is skipped and adds nothing to the result.
                            if (raiseErrorIfNotFound)
                            {
                                // Uses the name as the caller requested it, because no dictionary
                                // row exists to supply another.
                                string objectFullQualifiedName
                                    =
                                    objectSpecification.GetFullQualifiedName(owner, executionOptions,
                                                                              sqlExecutionStep);

                                (bool logOnCheckApplies, string effectiveApplicationUser)
                                    =
                                    GetApplicationLogOnCheckValue(owner, executionOptions, sqlExecutionStep, databaseConnection);

                                // When the application-level log on check applies but the session
                                // has no application user, the empty dictionary is blamed on that
                                // missing log on and a separate error is raised.
                                if (logOnCheckApplies && string.IsNullOrEmpty(effectiveApplicationUser))
                                {
                                    throw
                                        new DraritixSystemException(owner, executionOptions, "itgenora809",
                                                                     $"The columns of the table '{objectFullQualifiedName}' could not be determined: the application-level log on is not in effect on database connection #{connection.Id:N0} (no application user is set in its session), so the data dictionary shows none of the objects that log on grants access to.",
                                                                     null, null,
                                                                     catalogName + "." + objectName, null, false,
                                                                     null, false, null, null, null, null, null,
                                                                     null, null, null, null);
                                }

                                // The note is added only when the check applies and a user is set;
                                // otherwise the message carries no extra text.
                                string
                                    logOnNote
                                    =
                                    logOnCheckApplies
                                        ? $" The application-level log on is in effect on database connection #{connection.Id:N0} (application user '{effectiveApplicationUser}'), so the table does not exist or is not granted to that log on."
                                        : string.Empty;

                                // The requested owner and object name travel with the exception as
                                // "owner.object", for example "HR.EMPLOYEES".
                                throw
                                    new DraritixSystemException(owner, executionOptions, "itgenora712",
                                                                 $"The columns of the table '{objectFullQualifiedName}' could not be determined."+ logOnNote, null, null,
                                                                 catalogName + "." + objectName, null, false, null,
                                                                 false, null, null, null, null, null, null, null,
                                                                 null, null);
                            }
                        }
                    }
                }
            }

            // Definitions keyed by fully qualified name, one for each specification that matched.
            return
                result;
        }
        
        /// <summary>
        /// Prepares an existing command for execution: it sets the SQL text, adds every parameter,
        /// attaches an active Oracle transaction and sets the LOB and row fetch sizes. actionSql is
        /// read here but not changed. Only an OracleCommand is accepted, because the settings
        /// applied are specific to ODP.NET.
        /// </summary>
        protected override void BuildActionCommand(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            ref string       actionSql,
            ParameterList    parameters,
            IDbCommand       command)
        {
            OracleCommand commandTyped = command as OracleCommand;

            if (commandTyped == null)
            {
                throw
                    new DraritixSystemException(owner, executionOptions, "itgenora788",
                                                 "Command is not for Oracle.");
            }

            // Text is set before parameters are added; binding matches the parameter names
            // produced below against the placeholders in this text.
            commandTyped.CommandText = actionSql;

            if (
                parameters
                !=
                null
               )
            {

                // Shared by all parameters of this command, so NormalizeParameterName can keep
                // every bound name unique; sized to the parameter count.
                HashSet<string>
                    existingParameterNames
                    =
                    new HashSet<string>(parameters.Count);

                foreach (
                    Parameter
                        parameter
                    in
                        parameters
                    )
                {
                    // Each parameter's own Name is passed as the bound name, and its Value is
                    // mapped by the CreateParameter overload that takes a Parameter.
                    commandTyped.Parameters
                        .Add(
                                CreateParameter(
                                                owner,
                                                executionOptions,
                                                command,
                                                parameter, 
                                                parameter.Name,
                                                parameter.Value,
                                                existingParameterNames)
                            );
                }
            }

            // A transaction is attached only when the manager reports one as active and
            // ActiveTransaction is an OracleTransaction; otherwise the command's transaction is
            // left as it is.
            if (Manager.IsTransactionActive)
            {
                OracleTransaction
                    oracleCommand
                    =
                    ActiveTransaction as OracleTransaction;

                if (oracleCommand != null)
                {
                    commandTyped.Transaction = oracleCommand;
                }
            }
            
            // In ODP.NET, -1 makes the entire LOB content come back with each row instead of being
            // fetched in later round trips.
            commandTyped.InitialLOBFetchSize = -1;
            
            // FetchSize is the reader's buffer in bytes; only a positive setting overrides the
            // driver default, while zero or a negative value leaves it alone.
            if (DataReaderFetchSizeBytes > 0)
            {
                commandTyped.FetchSize = DataReaderFetchSizeBytes;
            }

            //
            // Deliberately not using 'PostInitializeDataReader' as it is not as efficient
            // as setting the properties between creation and execution of the command.
            //
        }

        /// <summary>
        /// Creates an OracleCommand on the native connection for connection, logging in through the
        /// pool first if that connection is not open. The command is registered for cancellation,
        /// binds parameters by name, and joins ActiveTransaction when one is set. Its timeout comes
        /// from the statement-specific value first, then CommandTimeoutSec, else the driver
        /// default.
        /// </summary>
        protected override DbCommand CreateCommand(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IConnection      connection,
            int?             statementSpecificTimeoutSec)
        {
            if (connection == null)
            {
                throw
                    new DraritixSystemException(owner, executionOptions, "itgenora713", "No connection.");
            }

            // Resolved on every call, so a command is always created on the native connection
            // currently behind connection.
            DbConnection sqlDatabaseConnection
                =
                    GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);

            if (sqlDatabaseConnection == null)
            {
                throw
                    new DraritixSystemException(owner, executionOptions, "itgenora859",
                                                 "Missing native database connection.");
            }

            // A closed or broken native connection is logged in again. The Credentials are built
            // from the user log on code, the provider's Password and the source file's
            // last-modified time.
            if (
                sqlDatabaseConnection.State
                !=
                ConnectionState.Open
               )
            {
                PooledConnectionLogin(owner, executionOptions, sqlExecutionStep, connection, new Credentials(owner, executionOptions, GetUserLogOnCode(owner, executionOptions), Password, this.Database?.SourceFileLastModifiedUtc));
            }

            DbCommand dbCommand =
                sqlDatabaseConnection.CreateCommand();

            // Registered right after creation, before the Oracle type check, so cancellation can
            // reach the command from the start.
            DbCommandCancellation.Register(owner, executionOptions, dbCommand);

            OracleCommand
                sqlDatabaseCommand
                =
                    dbCommand as OracleCommand;

            // Oracle-specific settings such as BindByName follow, and those need an OracleCommand.
            if (!(dbCommand is OracleCommand))
            {
                throw
                    new DraritixSystemException(owner, executionOptions, "itgenora789",
                                                 "Command is not for Oracle.");
            }

            // ODP.NET binds by position by default; binding by name matches parameters to
            // placeholders by name, whatever their order in the collection.
            sqlDatabaseCommand.BindByName
                =
                true;

            // Here the transaction is attached whenever ActiveTransaction is non-null, with no
            // check of Manager.IsTransactionActive as in BuildActionCommand.
            if (
                ActiveTransaction
                !=
                null
               )
            {
                dbCommand.Transaction = ActiveTransaction;
            }

            // Precedence: the statement-specific timeout, then the provider-wide
            // CommandTimeoutSec, then the driver's own value; a statement-specific value is also
            // written to the trace.
            if (statementSpecificTimeoutSec != null)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Using Oracle SQL command-specific timeout of {statementSpecificTimeoutSec.Value:N0} sec.", "itgenora715", LoggingLevel.Error);

                dbCommand.CommandTimeout = statementSpecificTimeoutSec.Value;
            }
            else if (CommandTimeoutSec != null)
            {
                dbCommand.CommandTimeout = CommandTimeoutSec.Value;
            }
            else
            {
                // Retain current.
                dbCommand.CommandTimeout = dbCommand.CommandTimeout; 
            }
 
            return
                dbCommand;
        }

        /// <summary>
        /// Builds a parameter for a value bound to a known table column. The name is
        /// SqlPrefixParameter, then parameterPostfix, then counter, normalized against the names
        /// already in use; for example, postfix "p" with counter "3" gives the prefix followed by
        /// "p3". The column's database type decides whether the value is bound as CLOB or BLOB.
        /// Only booleans are converted, and anything else is stored as given, or as DBNull when
        /// null.
        /// </summary>
        protected override IDbDataParameter CreateParameter(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            DatabaseColumn    entityField,
            IDbCommand        command,
            string            counter,
            object            val,
            string            parameterPostfix,
            HashSet<string>   existingObjectNames)
        {
            IDbDataParameter
                parameter
                =
                command.CreateParameter();

            string
                unnormalizedParameterName
                    =
                    $"{SqlPrefixParameter}{parameterPostfix}{counter}";

            // Normalization checks existingObjectNames, so two columns that would produce the same
            // name still end up with distinct parameter names.
            parameter.ParameterName
                =
                DataUtility.NormalizeParameterName(owner,
                                                   executionOptions,
                                                   unnormalizedParameterName,
                                                   existingObjectNames
                                                   ,SqlPrefixParameter, "c");

            // Compares against the column's normalized, lowercased database type, as produced by
            // the metadata mapping above.
            switch (entityField.DatabaseDataType)
            {
                case "clob":
                    string val1 = val as string;

                    // Only a non-empty string is typed as CLOB; an empty string or a non-string
                    // value keeps the type inferred from the value set below.
                    if (val1 != null && !string.IsNullOrEmpty(val1))
                    {
                        // CLOB.
                        OracleParameter
                            oracleDataParameter
                            =
                                parameter as OracleParameter;

                        if (oracleDataParameter != null)
                        {
                            oracleDataParameter.OracleDbType
                                =
                                OracleDbType.Clob;
                        }
                    }
                    
                    break;

                // BLOB columns are always typed as Blob, whatever the value, including null.
                case "blob":
                    {
                        // BLOB.
                        OracleParameter
                            oracleDataParameter
                            =
                                parameter as OracleParameter;

                        if (oracleDataParameter != null)
                        {
                            oracleDataParameter.OracleDbType
                                =
                                OracleDbType.Blob;
                        }
                    }
                    break;

                default:
                    // Booleans are stored as the single characters "Y" or "N". Strings longer than
                    // 3000 characters are typed CLOB, so 3001 characters become a CLOB while
                    // exactly 3000 keep the inferred type.
                    if (val is bool)
                    {
                        bool val2 = (bool) val;
                        parameter.Value = val2 ? "Y" : "N";
                    }
                    /*
                      Oracle:
                           ORA-01461: can bind a LONG value only for insert into a LONG column        
                           */
                    else if (val is string val3 && !string.IsNullOrEmpty(val3) && val3.Length > 3000)
                    {
                        // CLOB.
                        OracleParameter
                            oracleDataParameter
                                =
                                parameter as OracleParameter;

                        if (oracleDataParameter != null)
                        {
                            oracleDataParameter.OracleDbType
                                =
                                OracleDbType.Clob;
                        }
                    }
                    break;
            }

            // Only a value not yet set is filled from val; this keeps "Y"/"N" for booleans and
            // sets CLOB and BLOB values after their type.
            if (
                parameter.Value
                ==
                null
               )
            {
                parameter.Value
                    =
                    val;
            }

            // A null value becomes DBNull.Value, because ADO.NET sends SQL NULL only for DBNull; a
            // null Value counts as no value supplied.
            if (
                parameter.Value
                ==
                null
               )
            {
                parameter.Value
                    =
                    DBNull.Value;
            }

            return
                parameter;
        }

        /// <summary>
        /// Builds a parameter from a named Parameter and maps its .NET value onto a form Oracle
        /// accepts. The type is chosen before the value is set, and every failure is wrapped in a
        /// DraritixSystemException naming the original parameter. Used by BuildActionCommand for
        /// each parameter, sharing one name set for the whole command.
        /// </summary>
        protected override IDbDataParameter CreateParameter(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            IDbCommand        command,
            Parameter         originalParameter,
            string            parameterName,
            Object            val, 
            HashSet<string>   existingObjectNames)
        {
            // Both checks come before the parameter is created, so a missing parameter or name
            // leaves the command unchanged.
            if (originalParameter == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora716", "Missing parameter.");
            }

            if (string.IsNullOrEmpty(parameterName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora717", "Missing counter.");
            }

            IDbDataParameter
                parameter
                =
                    command.CreateParameter();

            // Same normalization as the column-based overload, so names stay unique across the
            // whole command through the shared set.
            parameter.ParameterName
                =
                DataUtility.NormalizeParameterName(owner,
                                                   executionOptions,
                                                   parameterName,
                                                   existingObjectNames
                                                   ,SqlPrefixParameter, "c");

            // Byte arrays are typed as BLOB here; their value is assigned later, once the type is
            // in place.
            if (val is byte[])
            {
                try
                {
                    OracleParameter oracleParameter = parameter as OracleParameter;

                    if (oracleParameter != null)
                    {
                        oracleParameter.OracleDbType
                            =
                            OracleDbType.Blob;
                    }
                }
                catch (Exception exception)
                {
                    throw
                        new DraritixSystemException(owner, executionOptions, "itgenora718",
                                                     "Can not set type of BLOB parameter.", null, null,
                                                     originalParameter.Name, exception);
                }
            }
            else if (val is string val1)
            {
                // Only strings over 3000 characters are typed as CLOB; shorter strings keep the
                // inferred type, and every string gets its value assigned further below.
                try
                {
                    if (!string.IsNullOrEmpty(val1) && val1.Length > 3000)
                    {
                        try
                        {
                            OracleParameter oracleParameter = parameter as OracleParameter;

                            if (oracleParameter != null)
                            {
                                oracleParameter.OracleDbType
                                    =
                                    OracleDbType.Clob;
                            }
                        }
                        catch (Exception exception)
                        {
                            throw
                                new DraritixSystemException(owner, executionOptions, "itgenora719",
                                                             "Can not set type of BLOB parameter.", null, null,
                                                             originalParameter.Name, exception);
                        }
                    }
                }
                catch (Exception exception)
                {
                    throw
                                new DraritixSystemException(owner, executionOptions, "itgenora720",
                                                             "Can not set value of string parameter.", null,
                                                             null,
                                                             originalParameter.Name, exception);
                }
            }
            else if (val is bool)
            {
                // Booleans are stored as the single characters "Y" or "N" instead of a boolean
                // type.
                bool val2 = (bool)val;

                try
                {
                    parameter.Value
                        =
                        val2 ? "Y" : "N";
                }
                catch (Exception exception)
                {
                    throw
                        new DraritixSystemException(owner, executionOptions, "itgenora721",
                                                        "Can not set value of boolean parameter.", null,
                                                        null,
                                                        originalParameter.Name, exception);
                }
            }
            else if (val is Guid)
            {
                // Oracle can not handle .NET convert of GUID, so just use string representation.
                Guid vwguid = (Guid) val;

                // The "N" format gives 32 hexadecimal digits with no hyphens or braces.
                parameter.Value = vwguid.ToString("N");
            }
            else if (val is ushort)
            {
                // Each integer type is assigned as itself, so ODP.NET infers the Oracle type from
                // the boxed .NET type of Value.
                ushort vwushort = (ushort) val;

                parameter.Value = vwushort;
            }
            else if (val is uint)
            {
                uint vwuint = (uint) val;

                parameter.Value = vwuint;
            }
            else if (val is ulong)
            {
                ulong vwulong = (ulong) val;

                parameter.Value = vwulong;
            }
            else if (val is short)
            {
                short vwshort = (short) val;

                parameter.Value = vwshort;
            }
            else if (val is int)
            {
                int vwint = (int) val;

                parameter.Value = vwint;
            }
            else if (val is long)
            {
                long vwlong = (long) val;

                parameter.Value = vwlong;
            }
            else
            {
                // Every other value, including DateTime, decimal and null, is assigned unchanged.
                try
                {
                    parameter.Value
                        =
                        val;
                }
                catch (Exception exception)
                {
                    throw
                        new DraritixSystemException(owner, executionOptions, "itgenora723",
                                                        "Can not set value of standard parameter.", null,
                                                        null,
                                                        originalParameter.Name, exception);
                }
            }
        
            /*
                Oracle, .NET:
                     ORA-01461: can bind a LONG value only for insert into a LONG column 
                     */
        
            /*
             * Type needs to be set before value, or value is nullified.
             */

            if (
                parameter.Value
                ==
                null
               )
            {
                // Reached for byte arrays, strings and null values whose Value is still unset;
                // their type, if any, has already been fixed above.
                try
                {
                    parameter.Value
                        =
                        val;
                }
                catch (Exception exception)
                {
                    throw
                        new DraritixSystemException(owner, executionOptions, "itgenora724",
                                                        "Can not set value of parameter.", null,
                                                        null,
                                                        originalParameter.Name, exception);
                }
            }

            // A null input ends here as DBNull.Value, so the command sends SQL NULL rather than
            // treating the parameter as unbound.
            if (
                parameter.Value
                ==
                null
               )
            {
                try
                {
                    parameter.Value
                        =
                        DBNull.Value;
                }
                catch (Exception exception)
                {
                    throw
                        new DraritixSystemException(owner, executionOptions, "itgenora725",
                                                        "Can not nullify of parameter.", null,
                                                        null,
                                                        originalParameter.Name, exception);
                }
            }

            return
                parameter;
        }
    }
}
