/*
 * Builds object and column metadata for an ODBC source from the ADO.NET schema collections its
 * driver reports. RegisterDataContainerMetadata first lets the base class register its entries,
 * then reads the Tables and Views schema tables. It turns each kept row into an ObjectDefinition
 * keyed by its full qualified name, and raises one combined error after both passes if any row
 * failed. GetObjectMetadata queries the Columns collection for each requested object, finds or
 * creates that object's definition in the shared data container metadata under a per-object lock,
 * and adds one DatabaseColumn per schema row, with the type chosen from the driver's data type
 * code. Both methods rely on adoNetMetadataCollections, whose NumberOfIdentifierParts decides
 * which row positions hold the schema, object and column names.
 */
using SchemaMetadata = System.Data.DataTable;

namespace Draritix.Data.Providers.Odbc;

using Basics;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

/// <summary>
///   Manages metadata and connects to sources complying to the ODBC standard, like SQL Server, Oracle, Firebird.
/// </summary>
public class OdbcProvider : AnsiSqlProviderBase
{
    /// <summary>
    /// The new modifier hides the base class member with a static instance of this class; inside
    /// the methods below, the parameter of the same name takes precedence over it.
    /// </summary>
    private static new ExecutionOptions executionOptions = new ExecutionOptions();

    private const string DEFAULT_ADONET_METADATA_COLLECTION_NAME = "DEFAULT";
    /// <summary>
    /// Matches a double-quoted identifier in which a doubled quote stands for one quote character;
    /// group 1 captures the text between the outer quotes, for example the text a""b from the input
    /// "a""b".
    /// </summary>
    private const string RE_ANSI_DOUBLE_QUOTED_IDENTIFIER = @"""(([^""]|"""")*)""";
    /// <summary>
    /// In a .NET regex a backslash before a double quote matches the quote itself, so this pattern
    /// accepts the same inputs as the one above.
    /// </summary>
    private const string RE_ANSI_DOUBLE_QUOTED_IDENTIFIER_ESCAPED = @"\""(([^\""]|\""\"")*)\""";
    /// <summary>
    /// Same shape as the double-quoted pattern, but the delimiter is a backtick and a doubled
    /// backtick stands for one backtick.
    /// </summary>
    private const string RE_BACKTICK_QUOTED_IDENTIFIER = @"`(([^`]|``)*)`";

    /// <summary>
    /// Extends the base registration with one entry for each table and view row that the driver's
    /// schema collections return. Failures in single rows are gathered and reported together at the
    /// end. An error in the setup of the views pass stops the method at once.
    /// </summary>
    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
        // The base registration runs first, so its entries are already present before any ODBC
        // table or view is added to the same container.
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

        // With no connection there is nothing to query, so only the base entries remain and no
        // error is raised.
        if (connection != null)
        {
            // Gathers per-row failures so that one bad table or view row does not stop the rest
            // from registering. The whole list is thrown as a single exception once both passes
            // have finished.
            List<Exception> metadataIssues = new List<Exception>();

            // If the driver reports no Tables collection, the table pass is skipped and
            // tablesCollection is left null. The views pass below then throws when it finds that
            // null.
            if (adoNetMetadataCollections.TryGetValue("Tables", out AdoNetMetadataCollection tablesCollection))
            {
                // The schema DataTable is disposed when the pass ends, including when an exception
                // leaves the block.
                using (SchemaMetadata tablesTable = GetDataDictionaryTablesTable(owner, executionOptions, sqlExecutionStep, connection))
                {
                    // The identifier part count tells how many leading columns name the object.
                    // With 3, columns 0, 1 and 2 hold catalog, schema and name. With 2, columns 0
                    // and 1 hold schema and name. With 1, only column 0 holds the name.
                    int? objectIdParts = tablesCollection.NumberOfIdentifierParts;
                    // IndexOf returns -1 for a missing column. The code tries table_type first,
                    // then typename, and uses null when neither exists, so every row is then
                    // treated as a plain table.
                    int? columnPositionTypeOrdinal = tablesTable.Columns.IndexOf("table_type");

                    if (columnPositionTypeOrdinal == -1)
                    {
                        columnPositionTypeOrdinal = tablesTable.Columns.IndexOf("typename");

                        if (columnPositionTypeOrdinal == -1)
                        {
                            columnPositionTypeOrdinal = null;
                        }
                    }

                    // Each row is handled inside its own try block, so an exception marks only
                    // that row as failed.
                    foreach (DataRow tableEntry in tablesTable.Rows)
                    {
                        try
                        {
                            String catalogNameRetrieved;
                            String schemaNameRetrieved;
                            String simpleObjectNameRetrieved;

                            // Any other part count, including a null one (null == 3 is false),
                            // reaches the throw of itgenode008, which the catch below records as a
                            // row failure. For the 3-part case, the catalog value is read and then
                            // replaced by null, so every registered object has a null catalog.
                            if (objectIdParts == 3)
                            {
                                catalogNameRetrieved = Convert.ToString(tableEntry[0]); catalogNameRetrieved = null;
                                schemaNameRetrieved = Convert.ToString(tableEntry[1]);
                                simpleObjectNameRetrieved = Convert.ToString(tableEntry[2]);
                            }
                            else if (objectIdParts == 2)
                            {
                                catalogNameRetrieved = null;
                                schemaNameRetrieved = Convert.ToString(tableEntry[0]);
                                simpleObjectNameRetrieved = Convert.ToString(tableEntry[1]);
                            }
                            else if (objectIdParts == 1)
                            {
                                catalogNameRetrieved = null;
                                schemaNameRetrieved = null;
                                simpleObjectNameRetrieved = Convert.ToString(tableEntry[0]);
                            }
                            else
                                throw new DraritixSystemException(owner, executionOptions, "itgenode008", $"The metadata for tables has an unsupported number of {objectIdParts:N0} columns for identification.");

                            String objectTypeRetrieved;

                            if (columnPositionTypeOrdinal.HasValue)
                            {
                                // The type is lower-cased so that the case labels below match
                                // however the driver capitalises it. A DBNull value converts to an
                                // empty string, which no label matches, so it goes to the default
                                // branch.
                                objectTypeRetrieved = Convert.ToString(tableEntry[columnPositionTypeOrdinal.Value])?.ToLower();
                            }
                            else
                            {
                                objectTypeRetrieved = "table";
                            }

                            // The listed types are only traced at Debug level and left out. Any
                            // other value, including an empty or unfamiliar type, is registered
                            // under the lower-cased type string.
                            switch (objectTypeRetrieved)
                            {
                                case "synonym":
                                case "global temporary":
                                case "local temporary":
                                case "alias":
                                case "auxiliary table":
                                case "materialized query table":
                                case "accel-only table":
                                    // Skip. No self joins on synonyms, for example.
                                    DraritixTrace.WriteLine(owner, executionOptions, "Skipped object of type '" + objectTypeRetrieved + "' for inclusion in the metadata.", "itgenode040", LoggingLevel.Debug);
                                    break;

                                case "table":
                                default:
                                    {
                                        // A null part concatenates as an empty string. For
                                        // example, a null catalog, schema dbo and name Orders give
                                        // the collection name "-dbo-Orders".
                                        String metadataCollectionName = catalogNameRetrieved + @"-" + schemaNameRetrieved + @"-" + simpleObjectNameRetrieved;

                                        // The escaped name is the escaped schema, a dot and the
                                        // escaped object name. When the schema is null or empty,
                                        // it is just the escaped object name.
                                        StringBuilder escaped = new StringBuilder(32);

                                        if (!String.IsNullOrEmpty(schemaNameRetrieved))
                                        {
                                            escaped.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, schemaNameRetrieved));
                                            escaped.Append(@".");
                                        }

                                        escaped.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, simpleObjectNameRetrieved));

                                        String escapedObjectName = escaped.ToString();

                                        // The ODBC table listing gives no remarks, timestamps, row
                                        // counts or sizes, so these are passed as null. The
                                        // capability flags are passed as true, and so is
                                        // requiresShortLivedConnection.
                                        String remarks = null;
                                        String defaultSchema = null;
                                        String qualifiedDependentObjects = null;

                                        DateTime? lastChangedDateTime = null;
                                        DateTime? lastWritten = null;

                                        long? estimatedNumberOfRows = null;
                                        long? estimatedSizeInBytes = null;

                                        Boolean supportsLoadByMessageKey = true;
                                        Boolean fullScanBillsNumberOfRows = true;
                                        Boolean allowsUpdateStatistics = true;
                                        Boolean currentCacheContentHit = true;

                                        String additionalInformationAsJsonColumns = null;
                                        String keyColumns = null;
                                        Boolean? readOnly = null;

                                        Boolean requiresShortLivedConnection = true;

                                        // The constructor takes its arguments by position, so the
                                        // order must match ObjectDefinition's parameter list. The
                                        // named locals above show which position each value fills.
                                        // The latency and throughput figures come from
                                        // GenericProvider's static averages.
                                        ObjectDefinition targetObject = new(owner, executionOptions, catalogNameRetrieved, schemaNameRetrieved, simpleObjectNameRetrieved, objectTypeRetrieved, null, escapedObjectName, null, remarks, defaultSchema, qualifiedDependentObjects, lastChangedDateTime, lastWritten, estimatedNumberOfRows, estimatedSizeInBytes, supportsLoadByMessageKey, fullScanBillsNumberOfRows, allowsUpdateStatistics, currentCacheContentHit, additionalInformationAsJsonColumns, keyColumns, readOnly, requiresShortLivedConnection, metadataCollectionName, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, null, true, null, null, null, null, null);

                                        // The entry is keyed by the definition's own full
                                        // qualified name, as computed by ObjectDefinition.
                                        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, targetObject.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), targetObject);
                                        break;
                                    }
                            }
                        }
                        catch (Exception oo)
                        {
                            // The schema table's column labels are attached to the exception
                            // before it is stored. This shows which columns the driver returned
                            // when the row layout did not match the identifier part count.
                            oo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-tables-columns", tablesTable.GetDataTableColumnLabels());
                            metadataIssues.Add(oo);
                        }
                    }
                }
            }

            // Views
            if (adoNetMetadataCollections.ContainsKey("Views"))
            {
                // Reads the views schema table. Its rows are handled like the table rows above,
                // but with a different rule for which object types are kept.
                using (SchemaMetadata viewsTable = GetDataDictionaryViewsTable(owner, executionOptions, sqlExecutionStep, connection))
                {
                    // The views pass reads the identifier part count from the Tables collection,
                    // so it needs that collection. When Tables was missing, itgenode049 is thrown
                    // outside any per-row try block, so it leaves the method at once and does not
                    // go through the combined error at the end.
                    AdoNetMetadataCollection tablesCollection2 = tablesCollection;

                    if (tablesCollection2 == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenode049", $"Missing metadata collection.");
                    }
                    int? objectIdParts = tablesCollection2.NumberOfIdentifierParts;
                    // The same table_type then typename lookup applies. Without either column,
                    // every row of this table counts as a view.
                    int? columnPositionTypeOrdinal = viewsTable.Columns.IndexOf("table_type");

                    if (columnPositionTypeOrdinal == -1)
                    {
                        columnPositionTypeOrdinal = viewsTable.Columns.IndexOf("typename");

                        if (columnPositionTypeOrdinal == -1)
                        {
                            columnPositionTypeOrdinal = null;
                        }
                    }

                    foreach (DataRow viewEntry in viewsTable.Rows)
                    {
                        try
                        {
                            String catalogNameRetrieved;
                            String schemaNameRetrieved;
                            String simpleObjectNameRetrieved;

                            // Same row layouts as the table pass. An unsupported or null part
                            // count throws itgenode009 with a translated user message, and the
                            // catch records that as a row failure.
                            if (objectIdParts == 3)
                            {
                                catalogNameRetrieved = Convert.ToString(viewEntry[0]); catalogNameRetrieved = null;
                                schemaNameRetrieved = Convert.ToString(viewEntry[1]);
                                simpleObjectNameRetrieved = Convert.ToString(viewEntry[2]);
                            }
                            else if (objectIdParts == 2)
                            {
                                catalogNameRetrieved = null;
                                schemaNameRetrieved = Convert.ToString(viewEntry[0]);
                                simpleObjectNameRetrieved = Convert.ToString(viewEntry[1]);
                            }
                            else if (objectIdParts == 1)
                            {
                                catalogNameRetrieved = null;
                                schemaNameRetrieved = null;
                                simpleObjectNameRetrieved = Convert.ToString(viewEntry[0]);
                            }
                            else
                                throw new DraritixSqlException(owner, executionOptions, "itgenode009", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ode009_user_message_par1"), objectIdParts));

                            String objectTypeRetrieved;

                            if (columnPositionTypeOrdinal.HasValue)
                            {
                                objectTypeRetrieved = Convert.ToString(viewEntry[columnPositionTypeOrdinal.Value])?.ToLower();
                            }
                            else
                            {
                                objectTypeRetrieved = "view";
                            }

                            Boolean skipObjectRetrieved;

                            // Rows typed view are kept and rows typed table are skipped. Any other
                            // type, including an empty one, is kept and registered under its own
                            // lower-cased type string.
                            switch (objectTypeRetrieved)
                            {
                                case "view":
                                    objectTypeRetrieved = "view";
                                    skipObjectRetrieved = false;
                                    break;
                                case "table":
                                    objectTypeRetrieved = "table";
                                    skipObjectRetrieved = true;
                                    break;
                                default:
                                    skipObjectRetrieved = false;
                                    break;
                            }

                            if (!skipObjectRetrieved)
                            {
                                String metadataCollectionName = catalogNameRetrieved + @"-" + schemaNameRetrieved + @"-" + simpleObjectNameRetrieved;

                                StringBuilder escaped = new StringBuilder(32);

                                if (!String.IsNullOrEmpty(schemaNameRetrieved))
                                {
                                    escaped.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, schemaNameRetrieved));
                                    escaped.Append(@".");
                                }

                                escaped.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, simpleObjectNameRetrieved));

                                // Leading dots are removed from the result, so a value such as
                                // ".V" becomes "V". The table pass does not do this.
                                String escapedObjectName = escaped.ToString().TrimStart('.');

                                // As in the table pass, the fields that the listing does not
                                // supply are passed as null, and the flags are passed as true.
                                String remarks = null;
                                String defaultSchema = null;
                                String qualifiedDependentObjects = null;

                                DateTime? lastChangedDateTime = null;
                                DateTime? lastWritten = null;

                                long? estimatedNumberOfRows = null;
                                long? estimatedSizeInBytes = null;

                                Boolean supportsLoadByMessageKey = true;
                                Boolean fullScanBillsNumberOfRows = true;
                                Boolean updateStatisticsSupported = true;
                                Boolean currentCacheContentHit = true;

                                String additionalInformationAsJsonColumns = null;
                                String keyColumns = null;
                                Boolean? readOnly = null;

                                Boolean requiresShortLivedConnection = true;

                                ObjectDefinition targetObject = new(owner, executionOptions, catalogNameRetrieved, schemaNameRetrieved, simpleObjectNameRetrieved, objectTypeRetrieved, null, escapedObjectName, null, remarks, defaultSchema, qualifiedDependentObjects, lastChangedDateTime, lastWritten, estimatedNumberOfRows, estimatedSizeInBytes, supportsLoadByMessageKey, fullScanBillsNumberOfRows, updateStatisticsSupported, currentCacheContentHit, additionalInformationAsJsonColumns, keyColumns, readOnly, requiresShortLivedConnection, metadataCollectionName, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, null, true, null, null, null, null, null);

                                // The view is registered under its full qualified name, in the
                                // same container and the same way as the tables.
                                dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, targetObject.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), targetObject);
                            }
                        }
                        catch (Exception oo)
                        {
                            oo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-tables-columns", viewsTable.GetDataTableColumnLabels());
                            metadataIssues.Add(oo);
                        }
                    }
                }
            }

            // Raised only after both passes are done. It carries a translated message, and the
            // collected row failures become its inner exception through
            // SimplifyAggregateExceptions.
            if (metadataIssues.Count != 0)
                throw new DraritixSystemException(owner, executionOptions, "itgenode018", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_gpr_could_not_load_metadata_dot"), innerException: ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, metadataIssues));
        }
    }

    /// <summary>
    /// Returns the definitions of the requested objects, each filled with its columns from the
    /// Columns schema collection. The definitions are also kept in the connection's shared data
    /// container metadata. With raiseErrorIfNotFound, an object that has no column rows causes a
    /// ValidationException; without it, that object is left out of the result.
    /// </summary>
    protected override DataContainerColumnMetadata GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection, IEnumerable<ObjectSpecification> objectSpecifications, bool raiseErrorIfNotFound)
    {
        // Both inputs are checked up front, so a missing specification list or connection fails
        // before any schema query is made.
        if (objectSpecifications == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenode019", $"Missing object specifications.");
        }

        if (connection == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenode020", $"Missing ODBC connection.");
        }

        DataContainerColumnMetadata result = new DataContainerColumnMetadata();

        if (connection != null)
        {
            // GetSchema needs the driver's DbConnection, so the wrapper connection is first turned
            // into its native connection.
            DbConnection nativeDatabaseConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);
            if (nativeDatabaseConnection == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenode043", $"Database connection is null.");
            }

            // Each specification is handled on its own, and found definitions build up in result.
            // An exception on one specification ends the whole call, including one from a missing
            // schema column, a row layout error or a not-found validation.
            foreach (ObjectSpecification objectSpecification in objectSpecifications)
            {
                ObjectDefinition targetObject = null;

                // Without a Columns collection, a specification is skipped silently: nothing is
                // added and no not-found error is raised, even when raiseErrorIfNotFound is set.
                if (adoNetMetadataCollections.TryGetValue("Columns", out AdoNetMetadataCollection columnMetadataCollection))
                {
                    int? objectIdParts = columnMetadataCollection.NumberOfIdentifierParts;

                    // An empty catalog or schema becomes null, which in ADO.NET schema
                    // restrictions means no filter on that part.
                    String catalogFilter = String.IsNullOrEmpty(objectSpecification.CatalogName) ? null : objectSpecification.CatalogName;
                    String schemaFilter = String.IsNullOrEmpty(objectSpecification.SchemaName) ? null : objectSpecification.SchemaName;

                    // The restrictions are catalog, schema, object name and column name. The null
                    // column restriction asks for all of the object's columns.
                    using (SchemaMetadata schemaTable = nativeDatabaseConnection.GetSchema("Columns", [catalogFilter, schemaFilter, objectSpecification.ObjectName, null]))
                    {
                        // The data type code column is looked up as data_type, then as type. If
                        // neither exists, itgenode011 is thrown outside the per-row try, so the
                        // call ends.
                        int originalDataTypeOrdinal = schemaTable.Columns.IndexOf("data_type");
                        if (originalDataTypeOrdinal == -1)
                        {
                            originalDataTypeOrdinal = schemaTable.Columns.IndexOf("type");

                            if (originalDataTypeOrdinal == -1)
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgenode011", $"Can not determine data type column.");
                            }
                        }

                        // The type name column is looked up as type_name, then as typename, and
                        // itgenode012 is thrown when both are missing.
                        int originalDataTypeNameOrdinal = schemaTable.Columns.IndexOf("type_name");

                        if (originalDataTypeNameOrdinal == -1)
                        {
                            originalDataTypeNameOrdinal = schemaTable.Columns.IndexOf("typename");

                            if (originalDataTypeNameOrdinal == -1)
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgenode012", $"Can not determine type name column.");
                            }
                        }

                        // There is no alternative name for the nullable column; if it is missing,
                        // itgenode013 ends the call.
                        int isNullableOrdinal = schemaTable.Columns.IndexOf("nullable");
                        if (isNullableOrdinal == -1)
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenode013", $"Can not determine nullable column.");
                        }

                        // A non-empty result means the object exists. Its columns are processed
                        // and the loop moves on, so the not-found check below runs only when no
                        // rows came back.
                        if (schemaTable.Rows.Count > 0)
                        {
                            // Only the first row gives the schema and object name. These are used
                            // for the lock key and for looking up the definition.
                            DataRow firstRow = schemaTable.Rows[0];

                            String catalogNameRetrieved;
                            String schemaNameRetrieved;
                            String simpleObjectNameRetrieved;

                            // The columns collection has one more identifier part than the object
                            // layout, for the column name. With 4 parts, schema and name are at 1
                            // and 2. With 3 parts they are at 0 and 1. With 2 parts, only the name
                            // is at 0. The catalog is always null, and any other count throws
                            // itgenode010.
                            if (objectIdParts == 4)
                            {
                                catalogNameRetrieved = null;
                                schemaNameRetrieved = DataBasicUtility.ConvertToString(owner, executionOptions, firstRow[1]);
                                simpleObjectNameRetrieved = DataBasicUtility.ConvertToString(owner, executionOptions, firstRow[2]);
                            }
                            else if (objectIdParts == 3)
                            {
                                catalogNameRetrieved = null;
                                schemaNameRetrieved = DataBasicUtility.ConvertToString(owner, executionOptions, firstRow[0]);
                                simpleObjectNameRetrieved = DataBasicUtility.ConvertToString(owner, executionOptions, firstRow[1]);
                            }
                            else if (objectIdParts == 2)
                            {
                                catalogNameRetrieved = null;
                                schemaNameRetrieved = null;
                                simpleObjectNameRetrieved = DataBasicUtility.ConvertToString(owner, executionOptions, firstRow[0]);
                            }
                            else
                                throw new DraritixSystemException(owner, executionOptions, "itgenode010", $"The metadata for columns has an unsupported number of {objectIdParts:N0} columns for identification.");

                            // The lock key is per object. With a null catalog, schema dbo and name
                            // Orders the key is "odbc-retrieve-metadata-.dbo.Orders". Threads that
                            // work on the same object therefore run the find-or-create step and
                            // the column additions one at a time, and the lock is released when
                            // the Releaser is disposed.
                            using (KeyedLock.Releaser l2 = KeyedLock.Enter("odbc-retrieve-metadata-" + catalogNameRetrieved + "." + schemaNameRetrieved + "." + simpleObjectNameRetrieved))
                            {
                                // Single thread here to protect from multiple recies also requiring the cache.
                                if (targetObject == null)
                                {
                                    // The lookup uses the catalog-less specification built from
                                    // the first row, not the caller's specification, so it matches
                                    // entries registered with a null catalog.
                                    ObjectSpecification metadataObjectSpecification = new(catalogNameRetrieved, schemaNameRetrieved, simpleObjectNameRetrieved);
                                    targetObject = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection).GetObjectDefinitionByObjectSpecification(owner, executionOptions, sqlExecutionStep, metadataObjectSpecification);

                                    // When the object was not registered, a table definition is
                                    // created on the spot. Its escaped name comes from
                                    // GetCallSafeTableName on the caller's specification,
                                    // requiresShortLivedConnection is false and no collection name
                                    // is given. It is then added to the shared metadata so later
                                    // calls find it.
                                    if (targetObject == null)
                                    {
                                        targetObject = new(owner, executionOptions, catalogNameRetrieved, schemaNameRetrieved, simpleObjectNameRetrieved, "table", null, GetCallSafeTableName(owner, executionOptions, sqlExecutionStep, objectSpecification), null, null, null, null, null, null, null, null, true, true, true, true, null, null, null, false, null, GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE, null, null, null, true, null, null, null, null, null);

                                        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection).Add(owner, executionOptions, sqlExecutionStep, targetObject.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), targetObject);
                                    }

                                    // The result receives the same instance that is held in the
                                    // shared metadata, so the columns added below are visible
                                    // through both.
                                    result.AddSafe(owner, executionOptions, targetObject.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), targetObject);
                                }

                                // Column ordinals count from 0 in the order the driver returns the
                                // rows.
                                int rowIndex = 0;
                                foreach (DataRow schemaTableRow in schemaTable.Rows)
                                {
                                    try
                                    {
                                        String odbcColumnName;

                                        // The column name is at the first position after the name
                                        // parts: 3, 2 or 1 for a part count of 4, 3 or 2.
                                        if (objectIdParts == 4)
                                        {
                                            odbcColumnName = DataBasicUtility.ConvertToString(owner, executionOptions, schemaTableRow[3]);
                                        }
                                        else if (objectIdParts == 3)
                                        {
                                            odbcColumnName = DataBasicUtility.ConvertToString(owner, executionOptions, schemaTableRow[2]);
                                        }
                                        else if (objectIdParts == 2)
                                        {
                                            odbcColumnName = DataBasicUtility.ConvertToString(owner, executionOptions, schemaTableRow[1]);
                                        }
                                        else
                                            throw new DraritixSystemException(owner, executionOptions, "itgenode016", $"The metadata for columns has an unsupported number of {objectIdParts:N0} columns for identification.");

                                        // The type code and type name are compared as lower-cased
                                        // strings. Empty values become null, and a null code
                                        // matches no case label, so it reaches the default branch.
                                        String originalDataType = Convert.ToString(schemaTableRow[originalDataTypeOrdinal]);
                                        String originalDataTypeLowered = ((originalDataType != null) && (originalDataType.Length > 0)) ? originalDataType.ToLower() : null;
                                        String typeNameRetrieved = Convert.ToString(schemaTableRow[originalDataTypeNameOrdinal]);
                                        String dataTypeNameRetrieved = ((typeNameRetrieved != null) && (typeNameRetrieved.Length > 0)) ? typeNameRetrieved.ToLower() : null;

                                        // caseSensitive holds the column's nullability here. It
                                        // takes the driver's nullable value, or true when that
                                        // converts to null. The string mappings below set it to
                                        // true whatever the driver reported.
                                        Boolean? allowsNullable = DataUtility.ConvertToBoolean(owner, executionOptions, schemaTableRow[isNullableOrdinal]);
                                        Boolean caseSensitive = allowsNullable ?? true;

                                        String fieldTypeName;
                                        String fieldDataTypeName;
                                        Boolean isUnknown;

                                        // Maps the driver's type code string to a field type name
                                        // and a .NET-style data type name. For example, "4"
                                        // becomes int32/int32, "-5" becomes bigint/int64, and both
                                        // "9" and "93" become datetime/datetime.
                                        switch (originalDataTypeLowered)
                                        {
                                            case "1":
                                                fieldTypeName = "char";
                                                fieldDataTypeName = "string";
                                                isUnknown = false;
                                                caseSensitive = true;
                                                break;

                                            case "2":
                                            case "3":
                                                fieldTypeName = "number";
                                                fieldDataTypeName = "decimal";
                                                isUnknown = false;
                                                break;

                                            case "4":
                                                fieldTypeName = "int32";
                                                fieldDataTypeName = "int32";
                                                isUnknown = false;
                                                break;

                                            case "5":
                                                fieldTypeName = "int16";
                                                fieldDataTypeName = "int16";
                                                isUnknown = false;
                                                break;

                                            case "6":
                                            case "7":
                                                fieldTypeName = "float";
                                                fieldDataTypeName = "float";
                                                isUnknown = false;
                                                break;

                                            case "8":
                                                fieldTypeName = "double";
                                                fieldDataTypeName = "double";
                                                isUnknown = false;
                                                break;

                                            case "9":
                                            case "11":
                                            case "93":
                                                fieldTypeName = "datetime";
                                                fieldDataTypeName = "datetime";
                                                isUnknown = false;
                                                break;

                                            case "10":
                                            case "92":
                                                fieldTypeName = "time";
                                                fieldDataTypeName = "datetime";
                                                isUnknown = false;
                                                break;

                                            case "91":
                                                fieldTypeName = "date";
                                                fieldDataTypeName = "datetime";
                                                isUnknown = false;
                                                break;

                                            // All of these codes map to varchar2 with string data
                                            // and are marked nullable.
                                            case "-1":
                                            case "12":
                                            case "95":
                                            case "96":
                                            case "97":
                                            case "-8":
                                            case "-9":
                                                fieldTypeName = "varchar2";
                                                fieldDataTypeName = "string";
                                                isUnknown = false;
                                                caseSensitive = true;
                                                break;

                                            case "-7":
                                                fieldTypeName = "bit";
                                                fieldDataTypeName = "boolean";
                                                isUnknown = false;
                                                break;

                                            case "-2":
                                            case "-3":
                                            case "-4":
                                                fieldTypeName = "varbinary";
                                                fieldDataTypeName = "byte[]";
                                                isUnknown = false;
                                                break;

                                            case "-5":
                                                fieldTypeName = "bigint";
                                                fieldDataTypeName = "int64";
                                                isUnknown = false;
                                                break;

                                            case "-6":
                                                fieldTypeName = "tinyint";
                                                fieldDataTypeName = "int16";
                                                isUnknown = false;
                                                break;

                                            // From: https://stackoverflow.com/questions/19150811/jdbc-resultsetmetadata-getcolumntype-returns-1111-and-2004-for-varchar-decimal.
                                            case "1111":
                                            case "-150":
                                                fieldTypeName = "blob";
                                                fieldDataTypeName = "byte[]";
                                                isUnknown = false;
                                                break;

                                            case "-11":
                                                fieldTypeName = "guid";
                                                fieldDataTypeName = "guid";
                                                isUnknown = false;
                                                break;

                                            // Unmatched codes fall back on the type name:
                                            // "logical" maps to boolean and "blob" maps to
                                            // blob/byte[]. Anything else becomes varchar2/string,
                                            // is marked nullable and is flagged as unknown.
                                            default:
                                                // https://learn.microsoft.com/en-us/sql/database-engine/configure-windows/data-types-support-for-linked-servers-sql-server?view=sql-server-ver16
                                                if (dataTypeNameRetrieved == "logical")
                                                {
                                                    fieldTypeName = "boolean";
                                                    fieldDataTypeName = "boolean";
                                                    isUnknown = false;
                                                }
                                                // https://learn.microsoft.com/en-us/sql/odbc/microsoft/microsoft-odbc-driver-for-sql-server-support-for-large-object-data-types
                                                else if (dataTypeNameRetrieved == "blob")
                                                {
                                                    fieldTypeName = "blob";
                                                    fieldDataTypeName = "byte[]";
                                                    isUnknown = false;
                                                }
                                                else
                                                {
                                                    fieldTypeName = "varchar2";
                                                    fieldDataTypeName = "string";
                                                    isUnknown = true;
                                                    caseSensitive = true;
                                                }
                                                break;
                                        }

                                        // An unknown mapping is still added as a string column,
                                        // and a warning trace shows the code and type name that
                                        // could not be matched.
                                        if (isUnknown)
                                        {
                                            String message = $"Mapped ODBC data type '{originalDataTypeLowered}', type name '{dataTypeNameRetrieved}' to '{fieldTypeName}' ('{fieldDataTypeName}').";
                                            DraritixTrace.WriteLine(owner, executionOptions, message, "itgenode041", LoggingLevel.Warning);
                                            new DraritixSystemException(owner, executionOptions, "itgenode021", message);
                                        }

                                        // The column is added to the target definition's field set
                                        // through AddOrComplete. It has primaryKey false and
                                        // hasDefault true. OriginalDatabaseDataType prefers the
                                        // driver's type name and falls back to the raw code, so a
                                        // column with an empty type name and code "12" records
                                        // "12".
                                        targetObject.GetFields(owner, executionOptions, sqlExecutionStep).AddOrComplete(owner, executionOptions, new DatabaseColumn(owner, executionOptions, rowIndex++, odbcColumnName, fieldDataTypeName, fieldTypeName, null, isViewOnly: false, canContainNulls: caseSensitive, primaryKey: false, hasDefault: true) { OriginalDatabaseDataType = String.IsNullOrEmpty(typeNameRetrieved) ? originalDataType : typeNameRetrieved });
                                    }
                                    catch (Exception oo)
                                    {
                                        // The labels are attached before the exception is rethrown
                                        // with throw, which keeps the original stack trace. Unlike
                                        // the registration passes, one bad column row ends the
                                        // whole call.
                                        oo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-columns-columns", schemaTable.GetDataTableColumnLabels());
                                        throw;
                                    }
                                }
                            }

                            continue;
                        }

                        // Reached only when the Columns query returned no rows. The
                        // ValidationException carries a translated message and hint built from the
                        // caller's full qualified name. Without the flag, that specification adds
                        // nothing to result.
                        if (raiseErrorIfNotFound)
                        {
                            String objectName = objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                            throw new ValidationException(owner, executionOptions, "itgenode006", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ode006_user_message_par1"), objectName), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ode006_hint"), null, objectName);
                        }
                    }
                }
            }
        }

        // Holds one definition for each specification that returned column rows, or none when
        // every lookup was empty or skipped.
        return result;
    }
}
