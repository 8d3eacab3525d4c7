/*
 * Reads column metadata for a list of requested objects from an ODBC source through the ADO.NET
 * schema API, and turns it into object definitions whose fields carry mapped data types. For each
 * object specification, GetObjectMetadata queries the "Columns" schema collection and finds the
 * type, type name and nullable columns by name. It reads the object's effective schema and table
 * names from the first row, based on how many identifier parts the collection reports. Under a
 * per-object keyed lock it reuses the connection's cached ObjectDefinition or creates and
 * registers one, then adds one DatabaseColumn per row. The returned DataContainerColumnMetadata
 * holds each definition built or found this way, so later calls on the same connection can reuse
 * the cached entries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.AdoNet;
using Draritix.Data.Providers.Generic;
using Draritix.Data.Providers.Metadata;
using Draritix.Data.Providers.Util;

namespace Draritix.Data.Providers.Odbc
{
    /// <summary>
    /// The provider interacting with an ODBC source.
    /// </summary>
    public class OdbcProvider : Draritix.Data.Providers.AdoNet.AnsiSqlProviderBase
    {
        private static ExecutionOptions mExecutionOptions;

        private const string CQuoteCharacterDefault = "DEFAULT";
        private const string C_IDENTIFIER_USING_REGEXP_QUOTE      = @"""(([^""]|"""")*)""";
        private const string C_IDENTIFIER_USING_REGEXP_QUOTE_BSLH = @"\""(([^\""]|\""\"")*)\""";
        private const string C_IDENTIFIER_USING_REGEXP_BACKTICK   = @"`(([^`]|``)*)`";

        /// <summary>
        /// Returns the metadata of the container.
        /// </summary>
        /// <param name="owner">Active statement executor.</param>
        /// <param name="executionOptions">Execution options to use for this action.</param>
        /// <param name="sqlExecutionStep">The active query execution step.</param>
        /// <param name="connection">Connection to read and save metadata in.</param>
        /// <param name="objectSpecifications">The object specifications.</param>
        /// <param name="raiseErrorIfNotFound">Raise an error if the object specification is not found.</param>
        /// <returns>The metadata of the objects found.</returns>
        protected override DataContainerColumnMetadata GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection, IEnumerable<ObjectSpecification> objectSpecifications, bool raiseErrorIfNotFound)
        {
            // A null specification list is rejected before any connection work is done, so an
            // empty result is never returned for missing input; an empty but non-null list passes
            // and yields an empty result.
            if (objectSpecifications == null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions: executionOptions,
                    errorCode: "itgenode019",
                    "Missing object specifications.");
            }

            // The connection is needed for the native database connection and for the
            // connection-level metadata cache used further down, so it is checked before anything
            // is read.
            if (connection == null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions: executionOptions,
                    errorCode: "itgenode020",
                    "Missing ODBC connection.");
            }

            // This collects one entry per object whose schema query returned rows. Specifications
            // that match nothing and are not raised as errors simply leave no entry here.
            DataContainerColumnMetadata result = new DataContainerColumnMetadata();

            if (connection != null)
            {
                // The schema query needs the native ADO.NET DbConnection, because GetSchema is
                // called on it directly rather than on the wrapper connection.
                DbConnection databaseConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);

                // Getting a null native connection is reported with its own error code, which
                // separates it from a null wrapper connection (itgenode020).
                if (databaseConnection == null)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        errorCode: "itgenode043",
                        message: "Database connection is null.");
                }

                // Each specification gets its own schema query, type mapping and lock. An
                // exception for one object stops the whole loop, so objects after it are not
                // processed.
                foreach (var os in objectSpecifications)
                {
                    // This is reset for each specification, so a definition from an earlier object
                    // is never reused for the next one.
                    ObjectDefinition objectDefinition = null;

                    // The number of identifier parts comes from the "Columns" entry of
                    // adoNetMetadataCollections. If that entry is missing, the specification is
                    // skipped silently, with no error even when raiseErrorIfNotFound is set.
                    if (!adoNetMetadataCollections.TryGetValue("Columns", out var adoNetMetadataCollectionForColumns))
                    {
                        continue;
                    }

                    // 'Columns' collection typically has a 4 part identifier: catalog, schema, object name and column name.
                    var numberOfIdentifierParts = adoNetMetadataCollectionForColumns.NumberOfIdentifierParts;

                    // Handle the catalog prefix for metadata.

                    var catalogName =
                        string.IsNullOrEmpty(os.CatalogName)
                        ? null
                        : os.CatalogName;

                    // Empty catalog and schema names become null so they are passed to GetSchema
                    // as "no restriction" rather than as a match against an empty string. For
                    // example, a specification with schema "" and object "orders" restricts only
                    // on the object name.
                    var schemaName =
                        string.IsNullOrEmpty(os.SchemaName)
                        ? null
                        : os.SchemaName;

                    // The restriction array is catalog, schema, object name and column name. The
                    // last entry is null, so every column of the matching object is returned. The
                    // using block disposes the returned DataTable after all rows have been turned
                    // into fields.
                    using (var schemaOdbcColumnsTable
                        = databaseConnection.GetSchema(
                            collectionName:             "Columns",
                            restrictionValues:          new string[] { catalogName, schemaName, os.ObjectName, null }))
                    {
                        // Columns are found by name instead of by position because drivers order
                        // and name the result columns of this collection differently. Only the
                        // identifier columns read further down are taken by position.
                        int indexOfDataTypeColumn = schemaOdbcColumnsTable.Columns.IndexOf("data_type");

                        // If the usual "data_type" column is missing, the shorter "type" header is
                        // tried before failing.
                        if(indexOfDataTypeColumn == -1)
                        {
                            // Workaround for Databricks.
                            indexOfDataTypeColumn = schemaOdbcColumnsTable.Columns.IndexOf("type");

                            // Without a type code column no row can be mapped, so this fails
                            // before any definition is created or cached.
                            if (indexOfDataTypeColumn == -1)
                            {
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions: executionOptions,
                                    "itgenode011",
                                    "Can not determine data type column.");
                            }
                        }

                        // The type name is used when the numeric code is not in the switch below,
                        // and it is stored as the column's original database type.
                        int indexOfTypeNameColumn = schemaOdbcColumnsTable.Columns.IndexOf("type_name");

                        // If "type_name" is missing, "typename" without the underscore is tried as
                        // the only other header.
                        if (indexOfTypeNameColumn == -1)
                        {
                            // Workaround for Databricks.
                            indexOfTypeNameColumn = schemaOdbcColumnsTable.Columns.IndexOf("typename");

                            // As with the type code, no definition is created or cached when
                            // neither type name header exists.
                            if (indexOfTypeNameColumn == -1)
                            {
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions: executionOptions,
                                    "itgenode012",
                                    "Can not determine type name column.");
                            }
                        }

                        // The nullable column has no alternative header, so a driver that names it
                        // differently fails here with itgenode013.
                        int indexOfNullableColumn = schemaOdbcColumnsTable.Columns.IndexOf("nullable");

                        if (indexOfNullableColumn == -1)
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions: executionOptions,
                                "itgenode013",
                                "Can not determine nullable column.");
                        }

                        // Zero rows means the object does not exist under these restrictions, or
                        // the source exposes no columns for it. That case is handled in the else
                        // branch at the end.
                        if (schemaOdbcColumnsTable.Rows.Count > 0)
                        {
                            // Get catalog name from the first row. This counts for the complete metadata table.
                            var firstRow = schemaOdbcColumnsTable.Rows[0];

                            // These names are taken from the result rather than from the request,
                            // so the cache key and lock key use the casing and form the source
                            // reports.
                            string effectiveCatalogName;
                            string effectiveSchemaName;
                            string effectiveTableName;

                            // With four parts the catalog is left null and schema and table are
                            // read from positions 1 and 2. For example, a first row of ("db",
                            // "sales", "orders", "id") gives schema "sales" and table "orders".
                            if (numberOfIdentifierParts == 4)
                            {
                                effectiveCatalogName = null;
                                effectiveSchemaName = DataBasicUtility.ConvertToString(
                                    owner: owner,
                                    executionOptions:
                                    executionOptions,
                                    value: firstRow[1]);

                                effectiveTableName = DataBasicUtility.ConvertToString(
                                    owner: owner,
                                    executionOptions:
                                    executionOptions,
                                    value: firstRow[2]);
                            }
                            else if (numberOfIdentifierParts == 3)
                            {
                                // With three parts the layout shifts left by one: position 0 is
                                // the schema and position 1 the table. A first row ("sales",
                                // "orders", "id") gives schema "sales" and table "orders".
                                effectiveCatalogName = null;
                                effectiveSchemaName = DataBasicUtility.ConvertToString(
                                    owner: owner,
                                    executionOptions:
                                    executionOptions,
                                    value: firstRow[0]);

                                effectiveTableName = DataBasicUtility.ConvertToString(
                                    owner: owner,
                                    executionOptions:
                                    executionOptions,
                                    value: firstRow[1]);
                            }
                            else if (numberOfIdentifierParts == 2)
                            {
                                // Hard-coded for Databricks - union/schema and table.
                                effectiveCatalogName = null;
                                // With two parts only the table name at position 0 and the column
                                // name at position 1 exist, so the schema stays null as well as
                                // the catalog.
                                effectiveSchemaName = null;
                                effectiveTableName = DataBasicUtility.ConvertToString(
                                    owner: owner,
                                    executionOptions:
                                    executionOptions,
                                    value: firstRow[0]);
                            }
                            else
                            {
                                // Any other part count, such as 1 or 5, cannot be mapped to names.
                                // This error happens before the lock is taken and before anything
                                // is cached.
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions: executionOptions,
                                    "itgenode010",
                                    $"The metadata for columns has an unsupported number of {numberOfIdentifierParts:N0} columns for identification.");
                            }

                            // The lock key is built from the effective names, and null parts
                            // interpolate as empty text. For example, schema "sales" and table
                            // "orders" with a null catalog give
                            // "odbc-retrieve-metadata-.sales.orders". This serializes concurrent
                            // lookups of the same object, so one caller at a time can check the
                            // cache, create and register the definition, and add its fields.
                            using (KeyedLock.Releaser @lock = KeyedLock.Enter($"odbc-retrieve-metadata-{effectiveCatalogName}.{effectiveSchemaName}.{effectiveTableName}"))
                            {
                                // objectDefinition was set to null at the start of this iteration,
                                // so this block runs for every specification whose query returned
                                // rows.
                                if (objectDefinition == null)
                                {
                                    // The cache lookup uses a specification built from the
                                    // effective names, not the caller's original one, so
                                    // differently written requests for the same object share one
                                    // cached definition.
                                    var os2 = new ObjectSpecification(effectiveCatalogName, effectiveSchemaName, effectiveTableName);

                                    // Not yet in current connection.                                    
                                    objectDefinition
                                        = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection)
                                        .GetObjectDefinitionByObjectSpecification(owner, executionOptions, sqlExecutionStep, os2);

                                    // A new definition is built only when the connection cache has
                                    // none under these names. A cached one is reused as is, and
                                    // the rows below are added to its existing fields.
                                    if (objectDefinition == null)
                                    {
                                        // New definitions are always typed "table" and marked as
                                        // supporting direct query, update, insert and delete, with
                                        // the provider's static latency and cost estimates. The
                                        // native name comes from the caller's original
                                        // specification, so generated SQL uses the requested form
                                        // of the name.
                                        objectDefinition = new ObjectDefinition(
                                            owner:                          owner,
                                            executionOptions:               executionOptions,
                                            catalogName:                    effectiveCatalogName,
                                            schemaName:                     effectiveSchemaName,
                                            objectName:                     effectiveTableName,
                                            objectType:                     "table",
                                            columnExpressionTableSource:    null,
                                            databaseNativeName:             this.GetCallSafeTableName(owner, executionOptions, sqlExecutionStep, os, false),
                                            physicalNameRegular:            null,
                                            physicalNameExtracting:         null,
                                            physicalNameIngesting:          null,
                                            virtualNameIngesting:           null,
                                            minuteTimestampUpdated:         null,
                                            minuteTimestampRetrieved:       null,
                                            countRowsRetrieved:             null,
                                            countResponsesUpdate:           null,
                                            supportsDirectQuery:            true,
                                            supportsUpdate: true,
                                            supportsInsert: true,
                                            supportsDelete: true,
                                            allowOnAlias:                   null,
                                            explicitNulFieldIndicatorField: null,
                                            isNullable:                     null,
                                            isReusableResult:               false,
                                            rowAverageTotalLatencyMs:       GenericProvider.STATIC_AVG_LATENCY_MS,
                                            rowAverageFullScanCost:         GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                                            rowAveragePointCost:            GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                                            rowAveragePointWriteCost:       GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                                            parameterList1:                 null,
                                            comment:                        null,
                                            warnings:                       null,
                                            indicatorMayBeRequired:         true,
                                            definition:                     null,
                                            tag:                            null,
                                            columnLabelNesting:             null
                                            );

                                        // Registering under the fully qualified name lets a later
                                        // lookup with the same effective names, in this call or a
                                        // later one, find this definition instead of building
                                        // another.
                                        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection)
                                            .Add(owner, executionOptions, sqlExecutionStep, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), objectDefinition);
                                    }

                                    // The definition is added to the result whether it was found
                                    // in the cache or just created, so callers get each object
                                    // they asked for that produced rows.
                                    result.AddSafe(owner, executionOptions, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), objectDefinition);
                                }

                                // Each row gets a running ordinal starting at 0, in the order the
                                // schema table returns the rows. The first row becomes index 0,
                                // the second 1, and so on.
                                int columnOriginalIndex = 0;

                                // All rows are attached to the single definition chosen from the
                                // first row's names, so the rows are treated as belonging to one
                                // object.
                                foreach (DataRow row in schemaOdbcColumnsTable.Rows)
                                {
                                    try
                                    {
                                        string columnName;

                                        {
                                            // The names of the universe and schema of the object that the column corresponds to. For columns found that are not associated with tables or views, such as literals, universe and schema are NULL.
                                            // The object name of the object for which the column has been defined.For columns found that are not associated with tables or views, such as literals, this column is NULL.
                                            // This column can also be NULL if DescribeParameter returns information about a parameter associated with a SELECT.If the parameter is associated with a DML, this column contains the object name.
                                            // The name of the column or its alias.
                                            if (numberOfIdentifierParts == 4)
                                            {
                                                // With four identifier parts the column name follows
                                                // catalog, schema and table at position 3.
                                                columnName = DataBasicUtility.ConvertToString(
                                                    owner: owner,
                                                    executionOptions:
                                                    executionOptions,
                                                    value: row[3]);
                                            }
                                            else if (numberOfIdentifierParts == 3)
                                            {
                                                // With three parts the column name is at position 2,
                                                // after schema and table.
                                                columnName = DataBasicUtility.ConvertToString(
                                                    owner: owner,
                                                    executionOptions:
                                                    executionOptions,
                                                    value: row[2]);
                                            }
                                            else if (numberOfIdentifierParts == 2)
                                            {
                                                // With two parts the column name directly follows
                                                // the table name at position 1.
                                                columnName = DataBasicUtility.ConvertToString(
                                                    owner: owner,
                                                    executionOptions:
                                                    executionOptions,
                                                    value: row[1]);
                                            }
                                            else
                                            {
                                                // This repeats the part-count check with its own
                                                // error code so an unsupported layout is reported
                                                // per row too. A count rejected at the first row
                                                // never reaches this point.
                                                throw new DraritixSystemException(
                                                    owner,
                                                    executionOptions: executionOptions,
                                                    "itgenode016",
                                                    $"The metadata for columns has an unsupported number of {numberOfIdentifierParts:N0} columns for identification.");
                                            }
                                        }

                                        // The code is handled as text, so integer and string
                                        // values from different drivers match the same switch
                                        // cases. A DBNull value converts to an empty string and
                                        // then becomes null, which falls through to the default
                                        // case.
                                        string columnDbDataType = Convert.ToString(row[indexOfDataTypeColumn]);
                                        string columnDbDataTypeD = !string.IsNullOrEmpty(columnDbDataType) ? columnDbDataType.ToLower() : null;

                                        // The type name is only lowercased for comparison. The
                                        // unchanged value is kept for OriginalDatabaseDataType.
                                        string columnDbTypeName = Convert.ToString(row[indexOfTypeNameColumn]);
                                        string columnDbTypeNameD = !string.IsNullOrEmpty(columnDbTypeName) ? columnDbTypeName.ToLower() : null;

                                        // A null result means the driver gave no usable nullable
                                        // flag. It is resolved just below.
                                        bool? columnIsNullable = DataUtility.ConvertToBoolean(
                                            owner:
                                            owner,
                                            executionOptions:
                                            executionOptions,
                                            value: row[indexOfNullableColumn]);

                                        string csharpDataType;
                                        string typeName;
                                        bool unknown    = false;
                                        // When nullability is unknown the column is treated as
                                        // nullable. For example, a row with a DBNull nullable
                                        // value gives canBeNull true, while a reported false keeps
                                        // canBeNull false unless the chosen case overrides it.
                                        bool? canBeNull = columnIsNullable ?? true;

                                        // Each case sets the internal type name and the C# type
                                        // name used for the field. The character-like cases also
                                        // force canBeNull to true, so those columns count as
                                        // nullable even when the driver reports them as not
                                        // nullable.
                                        switch (columnDbDataTypeD)
                                        {
                                            // Code "1" maps to char and string, and forces
                                            // nullability. A row with code "1" and nullable 0
                                            // still produces a nullable field.
                                            case "1":
                                                typeName = "char";
                                                csharpDataType = "string";
                                                unknown = false;
                                                canBeNull = true;
                                                break;

                                            // Codes "2" and "3" map to the same number and decimal
                                            // pair, so precision and scale are not kept in the
                                            // type name.
                                            case "2":
                                                typeName = "number";
                                                csharpDataType = "decimal";
                                                unknown = false;
                                                break;

                                            case "3":
                                                typeName = "number";
                                                csharpDataType = "decimal";
                                                unknown = false;
                                                break;

                                            // Code "4" maps to a 32-bit integer and code "5" just
                                            // below maps to a 16-bit one. Neither changes the
                                            // nullability taken from the row.
                                            case "4":
                                                typeName = "int32";
                                                csharpDataType = "int32";
                                                unknown = false;
                                                break;

                                            case "5":
                                                typeName = "int16";
                                                csharpDataType = "int16";
                                                unknown = false;
                                                break;

                                            // Codes "6" and "7" both become float, while "8" just
                                            // below is the only code mapped to double.
                                            case "6":
                                                typeName = "float";
                                                csharpDataType = "float";
                                                unknown = false;
                                                break;

                                            case "7":
                                                typeName = "float";
                                                csharpDataType = "float";
                                                unknown = false;
                                                break;

                                            case "8":
                                                typeName = "double";
                                                csharpDataType = "double";
                                                unknown = false;
                                                break;

                                            // Codes "9", "11", "93" and "91" all end up as a C#
                                            // datetime. Only "91" and the time codes "10" and "92"
                                            // differ, and only in the internal type name.
                                            case "9":
                                                typeName = "datetime";
                                                csharpDataType = "datetime";
                                                unknown = false;
                                                break;

                                            case "10":
                                                typeName = "time";
                                                csharpDataType = "datetime";
                                                unknown = false;
                                                break;

                                            case "11":
                                                typeName = "datetime";
                                                csharpDataType = "datetime";
                                                unknown = false;
                                                break;

                                            // Code "12" and the other string-like codes ("95",
                                            // "96", "97", "-1", "-8", "-9") all become varchar2
                                            // and string and are forced nullable.
                                            case "12":
                                                typeName = "varchar2";
                                                csharpDataType = "string";
                                                unknown = false;
                                                canBeNull = true;
                                                break;

                                            case "91":
                                                typeName = "date";
                                                csharpDataType = "datetime";
                                                unknown = false;
                                                break;

                                            case "92":
                                                typeName = "time";
                                                csharpDataType = "datetime";
                                                unknown = false;
                                                break;

                                            case "93":
                                                typeName = "datetime";
                                                csharpDataType = "datetime";
                                                unknown = false;
                                                break;

                                            case "95":
                                                typeName = "varchar2";
                                                csharpDataType = "string";
                                                unknown = false;
                                                canBeNull = true;
                                                break;

                                            case "96":
                                                typeName = "varchar2";
                                                csharpDataType = "string";
                                                unknown = false;
                                                canBeNull = true;
                                                break;

                                            case "97":
                                                typeName = "varchar2";
                                                csharpDataType = "string";
                                                unknown = false;
                                                canBeNull = true;
                                                break;

                                            // Negative codes are listed after the positive ones;
                                            // the switch matches them as text, such as "-1".
                                            case "-1":
                                                typeName = "varchar2";
                                                csharpDataType = "string";
                                                unknown = false;
                                                canBeNull = true;
                                                break;

                                            // Codes "-2", "-3" and "-4" all become byte arrays.
                                            // "-2" keeps the name binary and the other two become
                                            // varbinary.
                                            case "-2":
                                                typeName = "binary";
                                                csharpDataType = "byte[]";
                                                unknown = false;
                                                break;

                                            case "-3":
                                                typeName = "varbinary";
                                                csharpDataType = "byte[]";
                                                unknown = false;
                                                break;

                                            case "-4":
                                                typeName = "varbinary";
                                                csharpDataType = "byte[]";
                                                unknown = false;
                                                break;

                                            // Code "-5" is the only one mapped to a 64-bit
                                            // integer.
                                            case "-5":
                                                typeName = "bigint";
                                                csharpDataType = "int64";
                                                unknown = false;
                                                break;

                                            // Code "-6" maps to int16, the same C# type as code
                                            // "5", but with its own internal name tinyint.
                                            case "-6":
                                                typeName = "tinyint";
                                                csharpDataType = "int16";
                                                unknown = false;
                                                break;

                                            // Code "-7" is the only numeric code mapped to
                                            // boolean. Other boolean columns are only recognized
                                            // through the type name in the default case.
                                            case "-7":
                                                typeName = "bit";
                                                csharpDataType = "boolean";
                                                unknown = false;
                                                break;

                                            case "-8":
                                                typeName = "varchar2";
                                                csharpDataType = "string";
                                                unknown = false;
                                                canBeNull = true;
                                                break;

                                            case "-9":
                                                typeName = "varchar2";
                                                csharpDataType = "string";
                                                unknown = false;
                                                canBeNull = true;
                                                break;

                                            // Code "-11" maps to guid for both the internal and
                                            // the C# type.
                                            case "-11":
                                                typeName = "guid";
                                                csharpDataType = "guid";
                                                unknown = false;
                                                break;

                                            // Code "1111" and code "-150" below both become blob
                                            // and byte[], the same pair the default case gives for
                                            // the type name "blob".
                                            case "1111":
                                                typeName = "blob";
                                                csharpDataType = "byte[]";
                                                unknown = false;
                                                break;

                                            // HANA
                                            case "-150":
                                                typeName = "blob";
                                                csharpDataType = "byte[]";
                                                unknown = false;
                                                break;

                                            // Codes not listed above are resolved by the
                                            // lowercased type name. Only "logical" and "blob" are
                                            // recognized, and anything else becomes a nullable
                                            // string marked unknown.
                                            default:
                                                // Fall back to the type name.
                                                if (columnDbTypeNameD == "logical")
                                                {
                                                    // K3 Cloud!
                                                    typeName = "boolean";
                                                    csharpDataType = "boolean";
                                                    unknown = false;
                                                }
                                                else if (columnDbTypeNameD == "blob")
                                                {
                                                    // K3 Cloud.
                                                    typeName = "blob";
                                                    csharpDataType = "byte[]";
                                                    unknown = false;
                                                }
                                                else
                                                {
                                                    // Unknown columns still get a field, so the object
                                                    // stays usable; they are read as strings and
                                                    // reported through the trace below.
                                                    typeName = "varchar2";
                                                    csharpDataType = "string";
                                                    unknown = true;
                                                    canBeNull = true;
                                                }

                                                break;
                                        }

                                        string message;

                                        // Only the unknown case is traced. For example, code
                                        // "2014" with type name "geometry" writes "Mapped ODBC
                                        // data type '2014', type name 'geometry' to 'varchar2'
                                        // ('string').".
                                        if (unknown)
                                        {
                                            message = $"Mapped ODBC data type '{columnDbDataTypeD}', type name '{columnDbTypeNameD}' to '{typeName}' ('{csharpDataType}').";

                                            DraritixTrace.WriteLine(
                                                owner,
                                                executionOptions:
                                                executionOptions,
                                                message,
                                                "itgenode041");

                                            new DraritixSystemException(
                                                owner,
                                                executionOptions:
                                                executionOptions,
                                                "itgenode021",
                                                message);
                                        }

                                        // Fields are added to the definition's own field
                                        // collection, so a definition reused from the cache gains
                                        // or completes fields on this call as well.
                                        var dao = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                                        // Every column is created read-only and with isKey true;
                                        // size, scale and defaults are left null because this
                                        // collection's handling reads only name, type and
                                        // nullability.
                                        dao.AddOrComplete(
                                            owner,
                                            executionOptions,
                                            new DatabaseColumn(
                                                owner: owner,
                                                executionOptions: executionOptions,
                                                originalIndex: columnOriginalIndex++,
                                                canonicalColumnName: columnName,
                                                csharpDataType: csharpDataType,
                                                nativeSqlColumnDataType: typeName,
                                                sqlColumnDataTypeCharPosition: null,
                                                isAutoIncrement: false,
                                                defaultValue: null,
                                                analyticConstraint: null,
                                                descriptionCrude: null,
                                                descriptionRefined: null,
                                                columnSize: null,
                                                numericScale: null,
                                                columnConstraintType: null,
                                                alternateSynonymName: null,
                                                userDateMask: null,
                                                userNumberMask: null,
                                                isNullable: canBeNull,
                                                isReadonly: true,
                                                isKey: true)
                                            {
                                                // The driver's type name is preferred and the
                                                // numeric code is used only when the name is empty.
                                                // For example, type name "VARCHAR" with code "12"
                                                // stores "VARCHAR", and an empty name with code "12"
                                                // stores "12".
                                                OriginalDatabaseDataType = string.IsNullOrEmpty(columnDbTypeName) ? columnDbDataType : columnDbTypeName,
                                            });
                                    }
                                    catch (Exception e)
                                    {
                                        // The schema table's column labels are attached to the
                                        // exception before it is rethrown, so a failure on any row
                                        // shows which headers the driver returned. The bare throw
                                        // keeps the original stack trace.
                                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-columns-columns", SqlUtility.GetDataTableColumnLabels(schemaOdbcColumnsTable), false);

                                        throw;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // When nothing matched, an error is raised only if the caller asked
                            // for it. Otherwise the object is skipped and the loop moves on to the
                            // next specification.
                            if (raiseErrorIfNotFound)
                            {                                
                                // The name in the message is built from the caller's
                                // specification, since no effective names exist when there are no
                                // rows.
                                string objectFullQualifiedName = os.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                                // This is a validation error with a translated user message and
                                // hint rather than a system error, so callers can tell an object
                                // that was not found from a driver or layout problem.
                                throw new ValidationException(
                                    owner:                 owner,
                                    executionOptions:      executionOptions,
                                    errorCode:             "itgenode006",
                                    userMessage:           $"{Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ode006_user_message_par1").FormatSafe(objectFullQualifiedName)}",
                                    hintMessage:           $"{Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ode006_hint")}",                                    
                                    developerMessage:      objectFullQualifiedName,
                                    isTranslated:          false,
                                    itemUnderValidation:   null,
                                    constraintCurrentUser: null);
                            }
                        }
                    }
                }
            }

            // The result only holds objects whose schema query returned rows. Skipped
            // specifications, and those without rows when raiseErrorIfNotFound is false, do not
            // appear in it.
            return result;
        }
    }
}
