/*
 * Extends the ANSI SQL provider base with PostgreSQL behaviour in three areas. Metadata
 * registration reads the primary key columns from pg_catalog, along with unique keys, foreign keys
 * and per-table estimates, and joins them with the data dictionary lists of tables and views. It
 * adds object definitions to the container metadata only after every row has loaded without error.
 * Column DDL is produced as one PL/pgSQL do block that either adds a missing column or adjusts an
 * existing one. Bulk insert streams rows as CSV through COPY FROM STDIN, page by page, using one
 * pooled connection per page and, inside a transaction on that connection, one savepoint per page.
 * Any failure is wrapped with diagnostic data.
 */
using Draritix.Basics;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Draritix.Data.Providers.PostgreSql;

public partial class PostgreSqlProvider : AnsiSqlProviderBase
{
    private static ExecutionOptions staticExecutionOptions;

    private const string DdlCategory = "ddl";

    private bool stateFlagA;

    private bool stateFlagB;

    private string cachedValueA;

    private bool cachedValueAKnown;

    private const string NoSslEnabledConnectionMessage = "No SSL enabled connection";

    private string cachedValueB;

    private bool cachedValueBKnown;

    private string cachedValueC;

    private bool cachedValueCKnown;

    private string cachedValueD;

    private bool cachedValueDKnown;

    private const int FirstIndex = 0;

    /// <summary>
    /// Exception data key under which a failed bulk insert records pageNumber, the count of pages
    /// that completed and released their connection before the failure.
    /// </summary>
    private const string PagesProcessedDataKey = "draritix-postgresql-insert-bulk-pages-processed";

    /// <summary>
    /// Exception data key holding the rows counted as inserted when a bulk insert fails, so a
    /// caller can see how far earlier pages got.
    /// </summary>
    private const string BulkResultDataKey = "draritix-postgresql-insert-bulk-result";

    /// <summary>
    /// Savepoint name set before each bulk insert page and released after it, when the page runs on
    /// the connection of the provider's active transaction. The same name is used for every page,
    /// and each page releases it before the next one sets it again.
    /// </summary>
    private const string BulkInsertSavePointName = "fenladex_bulk_insert_page";

    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
        // The base registration runs first and also runs without a connection; only the PostgreSQL
        // objects below need one, so a null connection ends the method here.
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);
        if (connection == null)
        {
            return;
        }

        // Its Database name is compared with each row's catalog below. That comparison decides
        // whether names get a catalog prefix and whether key information is attached.
        DbConnection nativeDatabaseConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);
        if (nativeDatabaseConnection == null)
        {
            // Unlike a null connection, a connection without a native database connection is
            // treated as an error rather than skipped.
            throw new DraritixSystemException(owner, executionOptions, "itgenpsr184", "Missing native database connection.");
        }

        string currentDatabase = nativeDatabaseConnection.Database;
        List<Exception> exceptions = new List<Exception>();
        int primaryKeyColumnCount = 0;
        int tableCount = 0;
        int viewCount = 0;
        // Returns one row per primary key column of each ordinary table (relkind 'r') outside
        // pg_catalog. pk_enforced is true only when the key constraint is not deferrable, its
        // index is valid and the table has no inheritance children. Without a matching constraint
        // row, the left join leaves condeferrable null, so the expression is not true and the key
        // counts as not enforced.
        string query = "select /* itgenpsr045 */ sma.nspname schemaname\r\n,      tbe.relname\r\n,      a.attname\r\n,      con.condeferrable is false and idx.indisvalid and not tbe.relhassubclass pk_enforced\r\nfrom   pg_catalog.pg_class tbe\r\njoin   pg_catalog.pg_namespace sma\r\non     sma.oid = tbe.relnamespace\r\nand    sma.nspname not in ('pg_catalog')\r\njoin   pg_catalog.pg_index idx\r\non     idx.indisprimary\r\nand    idx.indrelid = tbe.oid\r\njoin   pg_catalog.pg_attribute a\r\non     a.attrelid = idx.indrelid\r\nand    a.attnum = ANY(idx.indkey)\r\nleft\r\nouter\r\njoin   pg_catalog.pg_constraint con\r\non     con.conindid = idx.indexrelid\r\nand    con.conrelid = tbe.oid\r\nand    con.contype  = 'p'\r\nwhere  tbe.relkind = 'r'\r\n";
        ResultSet resultSet = RetrieveSimpleResultSet(owner, executionOptions, sqlExecutionStep, connection, query, null, "pg_catalog.pg_attribute");
        // Unique keys are read first because foreign key reading takes them as input. The table
        // size lookup is used per table below and is left null when a table has no entry.
        Dictionary<(string SchemaName, string TableName), IReadOnlyList<UniqueKeyDefinition>> uniqueKeys = GetUniqueKeys(owner, executionOptions, sqlExecutionStep, connection);
        Dictionary<(string SchemaName, string TableName), IReadOnlyList<ForeignKeyDefinition>> foreignKeys = ReadForeignKeys(owner, executionOptions, sqlExecutionStep, connection, uniqueKeys);
        Dictionary<(string SchemaName, string TableName), long> tableSizes = ReadEstimatedRowCounts(owner, executionOptions, sqlExecutionStep, connection);
        List<object> definitions = new List<object>();
        // primaryKeyColumns maps schema to table to key columns in result order.
        // primaryKeyTablesFound has the same keys and is flipped to true when the table appears in
        // the data dictionary table list; the missing-table check depends on it.
        // unenforcedPrimaryKeys collects tables for which any key column row reported pk_enforced
        // as not true.
        Dictionary<string, Dictionary<string, List<string>>> primaryKeyColumns = new Dictionary<string, Dictionary<string, List<string>>>();
        Dictionary<string, Dictionary<string, bool>> primaryKeyTablesFound = new Dictionary<string, Dictionary<string, bool>>();
        HashSet<(string, string)> unenforcedPrimaryKeys = new HashSet<(string, string)>();
        foreach (ISparseArray row in resultSet.Data)
        {
            string schemaName = DataBasicUtility.ConvertToString(owner, executionOptions, row[0]);
            string tableName = DataBasicUtility.ConvertToString(owner, executionOptions, row[1]);
            string columnName = DataBasicUtility.ConvertToString(owner, executionOptions, row[2]);
            // Catalog rows with missing names throw at once and abort the whole registration,
            // unlike the dictionary rows below, whose errors are collected.
            if (string.IsNullOrEmpty(schemaName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenpsr149", "Missing schema name for table '" + tableName + "'.");
            }

            if (string.IsNullOrEmpty(tableName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenpsr148", "Missing table name for table in schema '" + schemaName + "'.");
            }

            if (string.IsNullOrEmpty(columnName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenpsr147", $"Missing primary key name for '{schemaName}.{tableName}'.");
            }

            // A null or false pk_enforced marks the table as unenforced. One such row is enough,
            // even if other columns of the same key report true.
            bool? primaryKeyEnforced = DataUtility.ConvertToBoolean(owner, executionOptions, row[3]);
            if (!primaryKeyEnforced.GetValueOrDefault())
            {
                unenforcedPrimaryKeys.Add((schemaName, tableName));
            }

            // The first column seen for a schema creates both nested maps. The first column of a
            // new table in a known schema adds entries to both maps. Later columns of a known
            // table are appended and skip the count through continue.
            if (!primaryKeyColumns.TryGetValue(schemaName, out var tablesOfSchema))
            {
                primaryKeyColumns[schemaName] = new Dictionary<string, List<string>>
                {
                    [tableName] = new List<string> { columnName }
                };
                primaryKeyTablesFound[schemaName] = new Dictionary<string, bool>
                {
                    [tableName] = false
                };
            }
            else if (!tablesOfSchema.TryGetValue(tableName, out var columnsOfTable))
            {
                tablesOfSchema[tableName] = new List<string> { columnName };
                primaryKeyTablesFound[schemaName][tableName] = false;
            }
            else
            {
                columnsOfTable.Add(columnName);
                continue;
            }

            // Counts tables, not key columns. A table with a three-column key adds one.
            primaryKeyColumnCount++;
        }

        // Each row is handled in its own try block, so a bad row is recorded in exceptions and the
        // loop goes on. Nothing is thrown until all tables and views have been read and the
        // consistency checks have run.
        using (DataTable dataDictionaryTablesTable = GetDataDictionaryTablesTable(owner, executionOptions, sqlExecutionStep, connection))
        {
            definitions.Capacity = dataDictionaryTablesTable.Rows.Count;
            foreach (DataRow row in dataDictionaryTablesTable.Rows)
            {
                try
                {
                    string catalogName = DataBasicUtility.ConvertToString(owner, executionOptions, row["table_catalog"]);
                    string schemaName = DataBasicUtility.ConvertToString(owner, executionOptions, row["table_schema"]);
                    string tableName = DataBasicUtility.ConvertToString(owner, executionOptions, row["table_name"]);
                    if (string.IsNullOrEmpty(catalogName))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenpsr150", "Missing catalog name.");
                    }

                    if (string.IsNullOrEmpty(schemaName))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenpsr151", "Missing schema name.");
                    }

                    if (string.IsNullOrEmpty(tableName))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenpsr152", "Missing table name.");
                    }

                    string tableType = DataBasicUtility.ConvertToString(owner, executionOptions, row["table_type"]);
                    // Lowercasing makes the type comparison case-insensitive; a null type stays
                    // null and is passed on as it is.
                    tableType = tableType?.ToLower();
                    switch (tableType)
                    {
                    case "table":
                        tableType = "table";
                        break;
                    case "view":
                        tableType = "view";
                        break;
                    case "base table":
                        tableType = "base table";
                        break;
                    case "base view":
                        tableType = "base view";
                        break;
                    }

                    // objectId joins catalog, schema and table with hyphens. For example, catalog
                    // c, schema s and table t give c-s-t.
                    string objectId = catalogName + "-" + schemaName + "-" + tableName;
                    StringBuilder stringBuilder = new StringBuilder(64);
                    // The catalog is prefixed only for objects outside the connection's current
                    // database. Without it the name starts with a dot, which TrimStart removes: in
                    // the current database, schema s and table t build .s.t and end as s.t, each
                    // part as escaped.
                    if (!string.Equals(catalogName, currentDatabase))
                    {
                        stringBuilder.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, catalogName, allowStandardize: false));
                    }

                    stringBuilder.Append('.');
                    stringBuilder.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, schemaName, allowStandardize: false));
                    stringBuilder.Append('.');
                    stringBuilder.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableName, allowStandardize: false));
                    string objectName = stringBuilder.ToString().TrimStart('.');
                    string additionalInformation = null;
                    string statusDescription = null;
                    string logonUrl = null;
                    DateTime? lastInformationUpdateTimeUtc = null;
                    DateTime? lastStructuralUpdateTimeUtc = null;
                    // Null when no size lookup was read or this schema and table pair has no
                    // entry.
                    long? sizeBytes = ((tableSizes == null || !tableSizes.TryGetValue((schemaName, tableName), out var tableSize)) ? ((long?)null) : new long?(tableSize));
                    long? sizeBytesCompressed = null;
                    bool variableNumberOfColumns = true;
                    bool connectedInAllContexts = true;
                    bool containerReadable = true;
                    bool containerWriteable = true;
                    string fieldSemanticIdentifier = null;
                    string managedByUri = null;
                    bool? containerTransactional = null;
                    bool canIgnoreAlreadyExisting = true;
                    string primaryKeyColumnName;
                    // Marks the key table as found for the missing-table check. Only a
                    // single-column key yields a column name. A composite key leaves it null, so
                    // its fields are later taken from the unique keys instead.
                    if (primaryKeyColumns.TryGetValue(schemaName, out var tablesOfSchema) && tablesOfSchema.TryGetValue(tableName, out var columnsOfTable))
                    {
                        primaryKeyTablesFound[schemaName][tableName] = true;
                        primaryKeyColumnName = (columnsOfTable != null && columnsOfTable.Count == 1) ? columnsOfTable.First() : null;
                    }
                    else
                    {
                        primaryKeyColumnName = null;
                    }

                    // Enforced needs all of these: a single-column key,
                    // CatalogPrimaryKeysAreEnforced, the current database, and no unenforced row
                    // from the catalog query. Everything else, including tables without a key, is
                    // Declared.
                    KeyGuarantee primaryKeyGuarantee = ((primaryKeyColumnName != null && CatalogPrimaryKeysAreEnforced && string.Equals(catalogName, currentDatabase) && !unenforcedPrimaryKeys.Contains((schemaName, tableName))) ? KeyGuarantee.Enforced : KeyGuarantee.Declared);
                    // Unique and foreign keys were read through this connection, so they are
                    // attached only to objects of the current database; objects in other catalogs
                    // get null.
                    IReadOnlyList<UniqueKeyDefinition> uniqueKeysOfObject = (string.Equals(catalogName, currentDatabase) ? CatalogUniqueKeyUtility.GetUniqueKeysOfObject(uniqueKeys, schemaName, tableName) : null);
                    IReadOnlyList<ForeignKeyDefinition> foreignKeysOfObject = (string.Equals(catalogName, currentDatabase) ? CatalogForeignKeyUtility.GetForeignKeysOfObject(foreignKeys, schemaName, tableName) : null);
                    // CompositePrimaryKeyFields is derived from the object's unique keys only when
                    // no single primary key column was found; otherwise it stays null.
                    definitions.Add(new ObjectDefinition(owner, executionOptions, catalogName, schemaName, tableName, tableType, null, objectName, primaryKeyColumnName, additionalInformation, statusDescription, logonUrl, lastInformationUpdateTimeUtc, lastStructuralUpdateTimeUtc, sizeBytes, sizeBytesCompressed, variableNumberOfColumns, connectedInAllContexts, containerReadable, containerWriteable, fieldSemanticIdentifier, managedByUri, containerTransactional, canIgnoreAlreadyExisting, objectId, null, null, null, null, null)
                    {
                        PrimaryKeyGuarantee = primaryKeyGuarantee,
                        UniqueKeys = uniqueKeysOfObject,
                        ForeignKeys = foreignKeysOfObject,
                        CompositePrimaryKeyFields = ((primaryKeyColumnName == null) ? CatalogUniqueKeyUtility.GetCompositePrimaryKeyFields(uniqueKeysOfObject) : null)
                    });
                    tableCount++;
                }
                catch (Exception exception)
                {
                    // Attaches the dictionary result's column labels to the row's exception, which
                    // helps show which expected column was absent or malformed.
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-tables-columns", SqlUtility.GetDataTableColumnLabels(dataDictionaryTablesTable));
                    exceptions.Add(exception);
                }
            }
        }

        using (DataTable dataDictionaryViewsTable = GetDataDictionaryViewsTable(owner, executionOptions, sqlExecutionStep, connection))
        {
            // Capacity grows by the view count, so the list holds tables and views without
            // reallocating.
            definitions.Capacity += dataDictionaryViewsTable.Rows.Count;
            foreach (DataRow row in dataDictionaryViewsTable.Rows)
            {
                try
                {
                    string catalogName = DataBasicUtility.ConvertToString(owner, executionOptions, row["table_catalog"]);
                    string schemaName = DataBasicUtility.ConvertToString(owner, executionOptions, row["table_schema"]);
                    string viewName = DataBasicUtility.ConvertToString(owner, executionOptions, row["table_name"]);
                    if (string.IsNullOrEmpty(catalogName))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenpsr153", "Missing catalog name.");
                    }

                    if (string.IsNullOrEmpty(schemaName))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenpsr154", "Missing schema name.");
                    }

                    if (string.IsNullOrEmpty(viewName))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenpsr155", "Missing table name.");
                    }

                    // Views always get type view, no size, no primary key and no key lists. They
                    // are not checked against primaryKeyTablesFound.
                    string objectType = "view";
                    string objectId = catalogName + "-" + schemaName + "-" + viewName;
                    StringBuilder stringBuilder = new StringBuilder(32);
                    if (!string.Equals(catalogName, currentDatabase))
                    {
                        stringBuilder.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, catalogName, allowStandardize: false));
                    }

                    stringBuilder.Append('.');
                    stringBuilder.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, schemaName, allowStandardize: false));
                    stringBuilder.Append('.');
                    stringBuilder.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, viewName, allowStandardize: false));
                    string objectName = stringBuilder.ToString().TrimStart('.');
                    string additionalInformation = null;
                    string statusDescription = null;
                    string logonUrl = null;
                    DateTime? lastInformationUpdateTimeUtc = null;
                    DateTime? lastStructuralUpdateTimeUtc = null;
                    long? sizeBytes = null;
                    long? sizeBytesCompressed = null;
                    bool variableNumberOfColumns = true;
                    bool connectedInAllContexts = true;
                    bool containerReadable = true;
                    bool containerWriteable = true;
                    string fieldSemanticIdentifier = null;
                    string managedByUri = null;
                    bool? containerTransactional = null;
                    bool canIgnoreAlreadyExisting = true;
                    definitions.Add(new ObjectDefinition(owner, executionOptions, catalogName, schemaName, viewName, objectType, null, objectName, null, additionalInformation, statusDescription, logonUrl, lastInformationUpdateTimeUtc, lastStructuralUpdateTimeUtc, sizeBytes, sizeBytesCompressed, variableNumberOfColumns, connectedInAllContexts, containerReadable, containerWriteable, fieldSemanticIdentifier, managedByUri, containerTransactional, canIgnoreAlreadyExisting, objectId, null, null, null, null, null));
                    viewCount++;
                }
                catch (Exception exception)
                {
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-views-columns", SqlUtility.GetDataTableColumnLabels(dataDictionaryViewsTable));
                    exceptions.Add(exception);
                }
            }
        }

        // The primary key results are cross-checked against the table list only when
        // FailWhenMissingTables is set.
        if (FailWhenMissingTables)
        {
            List<string> missingTables = new List<string>();
            foreach (KeyValuePair<string, Dictionary<string, List<string>>> schemaEntry in primaryKeyColumns)
            {
                string schemaName = schemaEntry.Key;
                foreach (KeyValuePair<string, List<string>> tableEntry in schemaEntry.Value)
                {
                    string tableName = tableEntry.Key;
                    // Reports a table that has a primary key in pg_catalog but never appeared in
                    // the data dictionary table list.
                    if (!primaryKeyTablesFound[schemaName][tableName])
                    {
                        missingTables.Add(schemaName + "." + tableName);
                    }
                }
            }

            if (missingTables.Any())
            {
                string missingTablesText = StringifyFormat.JoinNull(", ", missingTables);
                // One missing table gets a message naming it, and several get a message with their
                // count. For example, two missing tables a.x and b.y give the count 2, with "a.x,
                // b.y" as detail.
                Exception missingTablesException = ((missingTables.Count != 1) ? new DraritixSqlException(owner, executionOptions, "itgenpsr067", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr067_user_message_par1"), missingTables.Count), StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr067_hint_par1"), checkDataDictionaryTableColumnsCompletenessVariable), null, missingTablesText) : new DraritixSqlException(owner, executionOptions, "itgenpsr069", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr069_user_message_par1"), missingTablesText), StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr069_hint_par2"), missingTablesText, checkDataDictionaryTableColumnsCompletenessVariable), null, missingTablesText));
                exceptions.Add(missingTablesException);
            }

            // Reported when there are more tables with a primary key than tables and views loaded together.
            if (primaryKeyColumnCount > tableCount + viewCount)
            {
                Exception countException = new DraritixSqlException(owner, executionOptions, "itgenpsr061", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr061_user_message_par3"), primaryKeyColumnCount, tableCount, viewCount), StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr061_hint_par1"), checkDataDictionaryTableColumnsCompletenessVariable));
                exceptions.Add(countException);
            }
        }

        // All collected failures, per-row and consistency ones alike, become one exception whose
        // data lists the inner message codes. Because this throws before the loop below, a failed
        // load adds no definitions at all.
        if (exceptions.Count > 0)
        {
            DraritixSystemException metadataException = new DraritixSystemException(owner, executionOptions, "itgenpsr003", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_gpr_could_not_load_metadata_dot"), null, null, null, ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, exceptions));
            string innerMessageCodes = StringifyFormat.JoinNull(", ", exceptions.Select((Exception innerException) => innerException.GetMessageCode(owner, executionOptions, "itgenpsr182")));
            metadataException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-inner-message-codes", innerMessageCodes);
            throw metadataException;
        }

        // Each definition is added under its full qualified name.
        foreach (ObjectDefinition definition in definitions)
        {
            dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, definition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), definition);
        }
    }

    /// <summary>
    /// Builds one PL/pgSQL do block that adds the column when it is missing, or brings an existing
    /// one to the wanted size, nullability, default and comment. It returns a list holding that
    /// single script. Running the script again on a column that already matches does nothing beyond
    /// the existence checks.
    /// </summary>
    private IEnumerable<string> GetAddColumnStatements(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string tableName, ColumnSpecification column, int columnIndex, ref ParameterList parameters)
    {
        if (string.IsNullOrEmpty(tableName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpsr023", "Table name missing.");
        }

        if (column == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpsr006", "Column missing for table '" + tableName + "'.");
        }

        string columnName = column.Name;
        // Names are standardized first and then escaped with standardizing turned off. The escaped
        // identifiers in the statements and the plain literals in the information_schema checks
        // therefore come from the same standardized text.
        string standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, tableName, true);
        string standardizedColumnName = GetStandardizedIdentifier(owner, executionOptions, columnName, true);
        string escapedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName, allowStandardize: false);
        string escapedColumnName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedColumnName, allowStandardize: false);
        // Single quotes are doubled because these names are pasted inside quoted string literals
        // of the catalog checks; a name a'b becomes a''b.
        string tableNameLiteral = standardizedTableName?.Replace("'", "''");
        string columnNameLiteral = standardizedColumnName?.Replace("'", "''");
        // parameters is shared across the columns of one table, so only the first call adds
        // table_name. Each column adds its own name under column_name plus its index, such as
        // column_name0 and column_name1.
        if (!parameters.Contains("table_name"))
        {
            parameters.Add(owner, executionOptions, "table_name", "string", standardizedTableName);
        }

        parameters.Add(owner, executionOptions, $"column_name{columnIndex}", "string", standardizedColumnName);
        // Two definitions are built from the same type. The true variant is used for a direct add.
        // The false variant is used when the column is added nullable first and tightened after it
        // is filled.
        string dataType = ConvertToDatabaseDatatype(owner, executionOptions, tableName, column, true);
        string columnDefinition = CreateTableFieldDdlHandleCreateColumnDefinition(owner, executionOptions, column, dataType, true);
        string columnDefinitionAllowingNulls = CreateTableFieldDdlHandleCreateColumnDefinition(owner, executionOptions, column, dataType, false);
        // Each generated statement carries its own code inside a SQL comment, so the code stays
        // visible in the statement text that reaches the server.
        string addColumnStatement = $"alter /* {"itgenpsr047"} */ table {escapedTableName} add {escapedColumnName} {columnDefinition}";
        // ValueAsSqlValue turns each statement into a string literal, so that the do block can run
        // it with execute.
        string addColumnLiteral = (string.IsNullOrEmpty(addColumnStatement) ? null : ValueAsSqlValue(owner, executionOptions, addColumnStatement, "varchar2"));
        string setNotNullStatement = $"alter /* {"itgenpsr048"} */ table {escapedTableName} alter {escapedColumnName} set not null";
        string setNotNullLiteral = (string.IsNullOrEmpty(setNotNullStatement) ? null : ValueAsSqlValue(owner, executionOptions, setNotNullStatement, "varchar2"));
        string addColumnAllowingNullsStatement = $"alter /* {"itgenpsr049"} */ table {escapedTableName} add {escapedColumnName} {columnDefinitionAllowingNulls}";
        string addColumnAllowingNullsLiteral = (string.IsNullOrEmpty(addColumnAllowingNullsStatement) ? null : ValueAsSqlValue(owner, executionOptions, addColumnAllowingNullsStatement, "varchar2"));
        // A default is set only when DefaultRule is given. It is placed after any fill, so
        // existing null rows get the fill value while later inserts get the default.
        string setDefaultStatement = ((!string.IsNullOrEmpty(column.DefaultRule)) ? $"alter /* {"itgenpsr050"} */ table {escapedTableName} alter {escapedColumnName} set default {column.DefaultRule}" : null);
        string setDefaultLiteral = (string.IsNullOrEmpty(setDefaultStatement) ? null : ValueAsSqlValue(owner, executionOptions, setDefaultStatement, "varchar2"));
        string commentLiteral;
        if (!string.IsNullOrEmpty(column.Documentation))
        {
            // The documentation text is quoted once for the comment statement, and the whole
            // statement is quoted again as the argument of execute.
            string commentStatement = $"comment /* {"itgenpsr051"} */ on column {escapedTableName}.{escapedColumnName} is {ValueAsSqlValue(owner, executionOptions, column.Documentation, "varchar2")}";
            commentLiteral = (string.IsNullOrEmpty(commentStatement) ? null : ValueAsSqlValue(owner, executionOptions, commentStatement, "varchar2"));
        }
        else
        {
            commentLiteral = null;
        }

        string alterDataTypeStatement = $"alter /* {"itgenpsr052"} */ table {escapedTableName} alter column {escapedColumnName} set data type {dataType}";
        string alterDataTypeLiteral = (string.IsNullOrEmpty(alterDataTypeStatement) ? null : ValueAsSqlValue(owner, executionOptions, alterDataTypeStatement, "varchar2"));
        // In the alter branch the nullability statement always runs: it drops not null for a
        // nullable column and sets it otherwise.
        string nullability = (column.Nullable ? "drop not null" : "set not null");
        string alterNullabilityStatement = $"alter /* {"itgenpsr053"} */ table {escapedTableName} alter column {escapedColumnName} {nullability}";
        string alterNullabilityLiteral = (string.IsNullOrEmpty(alterNullabilityStatement) ? null : ValueAsSqlValue(owner, executionOptions, alterNullabilityStatement, "varchar2"));
        // The fill value for existing nulls prefers MigrationRule and falls back to DefaultRule.
        // When both are empty, no update is written in either branch.
        string fillRule = (string.IsNullOrEmpty(column.MigrationRule) ? column.DefaultRule : column.MigrationRule);
        string updateStatement = $"update /* {"itgenpsr046"} */ {escapedTableName} set {escapedColumnName} = {fillRule} where {escapedColumnName} is null";
        string updateLiteral = (string.IsNullOrEmpty(updateStatement) ? null : ValueAsSqlValue(owner, executionOptions, updateStatement, "varchar2"));
        StringBuilder script = new StringBuilder(512);
        script.Append("/* Check column ");
        script.Append(column.ToString());
        script.AppendLine(" */");
        // The anonymous do block runs the checks and execute calls on the server in one round
        // trip.
        script.AppendLine("do $$");
        script.AppendLine("begin");
        // First branch: no column with this name exists in a table with this name.
        // information_schema.columns is matched on those two names.
        script.AppendLine("  if not exists");
        script.AppendLine("  ( select 1");
        script.AppendLine("    from   information_schema.columns cln");
        script.AppendLine($"    where  cln.column_name       = '{columnNameLiteral}'");
        script.AppendLine($"    and    cln.table_name        = '{tableNameLiteral}'");
        script.AppendLine("  )");
        script.AppendLine("  then");
        bool addedAllowingNulls;
        // A required column with a fill value is added nullable, filled, and then set not null, so
        // that existing rows get the fill value before the not null rule applies. Any other column
        // is added with its full definition at once.
        if (!column.Nullable && !string.IsNullOrEmpty(fillRule))
        {
            if (!string.IsNullOrEmpty(addColumnAllowingNullsLiteral))
            {
                script.AppendLine($"    execute {addColumnAllowingNullsLiteral};");
            }

            addedAllowingNulls = true;
        }
        else
        {
            if (!string.IsNullOrEmpty(addColumnLiteral))
            {
                script.AppendLine($"    execute {addColumnLiteral};");
            }

            addedAllowingNulls = false;
        }

        // Runs for any column with a fill value, so a nullable column also gets its existing rows
        // filled right after it is added.
        if (!string.IsNullOrEmpty(fillRule) && !string.IsNullOrEmpty(updateLiteral))
        {
            script.AppendLine($"    execute {updateLiteral};");
        }

        if (addedAllowingNulls && !string.IsNullOrEmpty(setNotNullLiteral))
        {
            script.AppendLine($"    execute {setNotNullLiteral};");
        }

        if (!string.IsNullOrEmpty(column.DefaultRule) && !string.IsNullOrEmpty(setDefaultLiteral))
        {
            script.AppendLine($"    execute {setDefaultLiteral};");
        }

        // Second branch: the column exists, but no row matches all the wanted properties.
        // Precision, scale and length must each be at least the wanted value, and a null character
        // length also passes. For example, a wanted precision of 10 against an existing 8 fails
        // the check, so the steps below run.
        script.AppendLine("  elsif not exists");
        script.AppendLine("  ( select 1");
        script.AppendLine("    from   information_schema.columns cln");
        script.AppendLine($"    where  cln.column_name       = '{columnNameLiteral}'");
        script.AppendLine($"    and    cln.table_name        = '{tableNameLiteral}'");
        if (column.Precision.HasValue)
        {
            script.AppendLine($"    and    cln.numeric_precision   >= {column.Precision}");
        }

        if (column.Scale.HasValue)
        {
            script.AppendLine($"    and    cln.numeric_scale       >= {column.Scale}");
        }

        if (column.MaximumLengthCharacters.HasValue)
        {
            script.AppendLine($"    and    ( cln.character_maximum_length  >= {column.MaximumLengthCharacters} or cln.character_maximum_length is null )");
        }

        // Nullability must match exactly; YES and NO are the values information_schema.columns
        // reports in is_nullable.
        string isNullable = (column.Nullable ? "YES" : "NO");
        script.AppendLine($"    and    cln.is_nullable = '{isNullable}'");
        script.AppendLine("  )");
        script.AppendLine("  then");
        // Nulls are filled before the nullability statement below, so existing nulls covered by
        // the fill are gone before not null is set.
        if (!string.IsNullOrEmpty(fillRule))
        {
            script.AppendLine($"    execute {updateLiteral};");
        }

        // The type is changed only when no row has the data type name from this second
        // ConvertToDatabaseDatatype call together with the size limits. That name is compared with
        // information_schema's data_type, while dataType is the text that goes into the DDL.
        if (!string.IsNullOrEmpty(alterDataTypeLiteral))
        {
            string actualDataType = ConvertToDatabaseDatatype(owner, executionOptions, tableName, column, false);
            script.AppendLine("    if not exists");
            script.AppendLine("    ( select 1");
            script.AppendLine("      from   information_schema.columns cln");
            script.AppendLine($"      where  cln.column_name       = '{columnNameLiteral}'");
            script.AppendLine($"      and    cln.table_name        = '{tableNameLiteral}'");
            script.AppendLine($"      and    cln.data_type         = '{actualDataType}'");
            if (column.Precision.HasValue)
            {
                script.AppendLine($"    and    cln.numeric_precision   >= {column.Precision}");
            }

            if (column.Scale.HasValue)
            {
                script.AppendLine($"    and    cln.numeric_scale       >= {column.Scale}");
            }

            if (column.MaximumLengthCharacters.HasValue)
            {
                script.AppendLine($"    and    ( cln.character_maximum_length  >= {column.MaximumLengthCharacters} or cln.character_maximum_length is null )");
            }

            script.AppendLine("    )");
            script.AppendLine("    then");
            script.AppendLine($"      execute {alterDataTypeLiteral};");
            script.AppendLine("    end if;");
        }

        if (!string.IsNullOrEmpty(alterNullabilityLiteral))
        {
            script.AppendLine($"  execute {alterNullabilityLiteral};");
        }

        if (!string.IsNullOrEmpty(setDefaultLiteral))
        {
            script.AppendLine($"    execute {setDefaultLiteral};");
        }

        // The documentation comment is written only in this alter branch.
        if (!string.IsNullOrEmpty(commentLiteral))
        {
            script.AppendLine($"    execute {commentLiteral};");
        }

        script.AppendLine("  end if;");
        script.AppendLine("end; $$ language plpgsql;");
        string statement = script.ToString();
        return new List<string> { statement };
    }

    /// <summary>
    /// Inserts the rows of a result set into the table of the fields with COPY, page by page (<see cref="InsertBulkOnce"/>);
    /// as on the other drivers, a failed page is not retried.
    /// </summary>
    public override (ActionResultStatus ResultStatus, InsertResponse InsertResponse) InsertBulk(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ResultSet inputResultSet, long? maxBatchSizeRows, string partitionCode, int maxBatchRetryCount, int retryBatchIntervalMs, long retryMaxBatchAcceptableFailedRows)
        => InsertBulkOnce(owner, executionOptions, sqlExecutionStep, entityFields, inputResultSet, maxBatchSizeRows);

    /// <summary>
    /// Streams the input rows into the table in pages, sending each page as one COPY on its own
    /// pooled connection. Earlier pages are not undone here when a later page fails; their row
    /// count travels on the wrapped exception. The session IO scope is completed and the bulk
    /// insert registered in finally, on success and on failure.
    /// </summary>
    private (ActionResultStatus Status, InsertResponse InsertResponse) InsertBulkOnce(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection fields, ResultSet inputResultSet, long? maximumBatchSize)
    {
        // A provider that is not open is reported as an error result rather than an exception.
        if (!IsOpened)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Insert bulk not possible since provider not open.", "itgenpsr130", LoggingLevel.Debug, null, null, null, null);
            return (ActionResultStatus.Error, InsertResponse.ACTION_FAILED);
        }

        if (fields == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpsr011", "Fields missing.");
        }

        if (inputResultSet == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpsr012", "Input result set missing.");
        }

        if (inputResultSet.Data == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpsr013", "Input result set data missing.");
        }

        if (inputResultSet.Fields == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpsr014", "Input result set fields missing.");
        }

        // Zero and negative sizes are rejected. A null size falls back to
        // MaxNumberOfRowsInBatchedInsert, or to 1000 rows when that is unset.
        if (maximumBatchSize.HasValue && maximumBatchSize.Value < 1L)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpsr068", "The maximum bulk insert batch size must be a positive number.");
        }

        long rowCount = inputResultSet.Data.Count;
        string fullQualifiedName = fields.GetFullQualifiedName(owner, executionOptions);
        // The table name used for COPY comes from the object definition returned by the metadata
        // lookup, as its full qualified name, not from the fields directly.
        DataContainerColumnMetadata objectMetadata = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, fullQualifiedName, true).Item2;
        if (objectMetadata == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpsr058", "Data container with column data could not be determined of table '" + fullQualifiedName + "'.");
        }

        ObjectDefinition objectDefinition = objectMetadata.FirstOrDefault().Value;
        _ = GetEscapedTableName(owner, executionOptions, sqlExecutionStep, null, fields, objectDefinition);
        string tableName = objectDefinition.ObjectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
        string catalogName = objectDefinition.CatalogName;
        // An empty input returns success with zero rows before any session scope or connection is
        // opened.
        if (rowCount == 0L)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "No rows to bulk insert on PostgreSQL into '" + tableName + "'.", "itgenpsr083", LoggingLevel.Debug, null, null, null, null);
            return (ActionResultStatus.Successful, new InsertResponse(null, 0L, null));
        }

        long pageSize;
        if (!maximumBatchSize.HasValue)
        {
            pageSize = MaxNumberOfRowsInBatchedInsert ?? 1000;
        }
        else
        {
            pageSize = maximumBatchSize.GetValueOrDefault();
        }

        int fieldCount = inputResultSet.Fields.Count;
        string copyStatement = null;
        InsertResponse insertResponse = new InsertResponse(null, 0L, null);
        int pageNumber = 0;
        using SessionIOScope sessionIOScope = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "WRITE", "Insert bulk", catalogName, null, tableName);
        // startedUtc comes from the session scope opened just above, so all durations are measured
        // from the scope's start. The scope is disposed when the method exits.
        DateTime startedUtc = sessionIOScope.StartedUtc;
        string messageText = "UNSET-PostgreSqlProvider";
        string messageCode = null;
        bool successful = false;
        long bytesSent = 0L;
        // Ceiling division. 2500 rows with 1000 per page give (2499 / 1000) + 1 = 3 pages, and
        // exactly 2000 rows give (1999 / 1000) + 1 = 2.
        int pageCount = (int)((inputResultSet.Data.Count - 1) / pageSize + 1);
        StringBuilder rowLog = null;
        int totalRowCount = inputResultSet.Data.Count;
        DraritixTrace.WriteLine(owner, executionOptions, $"Bulk insert {totalRowCount:N0} rows on PostgreSQL into '{tableName}' with {pageSize:N0} rows per page.", "itgenpsr084", LoggingLevel.Debug, null, tableName, null, totalRowCount);
        // pageRowCount stays -1 until the first COPY opens, then counts the rows written in the
        // current page. After a page it keeps that page's count until the next COPY begins. The
        // error messages read it and choose their no-rows variants when it is zero or below.
        int pageRowCount = -1;
        // Declared outside the loop so the catch blocks can pass the current page's connection and
        // savepoint transaction on.
        NpgsqlConnection npgsqlConnection = null;
        NpgsqlTransaction savePointTransaction = null;
        try
        {
            // The columns to send are the positions in use, taken from the result set when it
            // tracks them and otherwise collected from every row. They are sorted, so the COPY
            // column list and each CSV line follow the same ascending order.
            int[] positions = inputResultSet.PositionsInUse?.ToArray() ?? inputResultSet.Data.SelectMany((ISparseArray usedRow) => usedRow.GetUsedPositions()).Distinct().ToArray();
            Array.Sort(positions);
            int definedFieldCount = inputResultSet.Fields.Count;
            // Every used position needs a field definition. With 5 fields (positions 0 to 4), data
            // at position 5 fails here before anything is sent.
            int maximumPosition = positions.Max();
            if (definedFieldCount <= maximumPosition)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenpsr142", $"There is data at index {maximumPosition} in at least one row, but there is no associated field definition.", $"Add field definitions beyond index position {definedFieldCount}.");
            }

            // The COPY reads CSV from standard input as UTF8, without a header option, one column
            // per sorted position. Field names are escaped with standardizing allowed.
            StringBuilder copyBuilder = new StringBuilder(64 + fieldCount * 32);
            copyBuilder.Append("COPY ");
            copyBuilder.AppendLine(tableName);
            copyBuilder.Append("( ");
            bool isFirst = true;
            foreach (string fieldName in positions.Select((int position) => inputResultSet.Fields[position].Name))
            {
                if (isFirst)
                {
                    isFirst = false;
                }
                else
                {
                    copyBuilder.Append(", ");
                }

                string escapedIdentifier = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, fieldName, allowStandardize: true);
                copyBuilder.AppendLine(escapedIdentifier);
            }

            copyBuilder.AppendLine(")");
            copyBuilder.AppendLine("FROM STDIN");
            copyBuilder.AppendLine("WITH");
            copyBuilder.AppendLine("( FORMAT CSV");
            copyBuilder.AppendLine(", ENCODING 'UTF8'");
            copyBuilder.AppendLine(")");
            copyStatement = copyBuilder.ToString();
            long rowNumber = 0L;
            rowLog = new StringBuilder(positions.Length * 32);
            for (long offset = 0L; offset < rowCount; offset += pageSize)
            {
                // Cancellation is checked once per page, before the page's connection is acquired,
                // so a page in progress is written to its end.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();
                // The last page may be short: 2500 rows with 1000 per page give pages of 1000,
                // 1000 and 500 rows.
                long currentPageRowCount = Math.Min(rowCount - offset, pageSize);
                DraritixTrace.WriteLine(owner, executionOptions, $"Bulk insert {currentPageRowCount:N0} rows into '{tableName}', page #{pageNumber:N0} with at most {pageSize:N0} rows.", "itgenpsr085", LoggingLevel.Debug, null, null, null, pageNumber, null, null, tableName);
                // Each page takes its own pooled connection and returns it in the finally below,
                // whether the page succeeded or not.
                Connection connection = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), tableName, "InsertBulkOnce", 4695));
                DateTime pageStartedUtc = DateTime.UtcNow;
                try
                {
                    npgsqlConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection) as NpgsqlConnection;
                    if (npgsqlConnection == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenpsr166", "The database connection is missing.");
                    }

                    // A broken or closed connection is repaired once and fetched again. The switch
                    // below then checks its state and accepts only open and connecting.
                    if (npgsqlConnection.FullState == ConnectionState.Broken || npgsqlConnection.FullState == ConnectionState.Closed)
                    {
                        RepairPooledConnection(owner, executionOptions, sqlExecutionStep, connection, npgsqlConnection.FullState);
                        npgsqlConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection) as NpgsqlConnection;
                        if (npgsqlConnection == null)
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenpsr166", "The database connection is missing.");
                        }
                    }

                    // ConnectionState.Broken has no case of its own, so it falls to default, which
                    // reports it with its own code.
                    switch (npgsqlConnection.FullState)
                    {
                    case ConnectionState.Open:
                    case ConnectionState.Connecting:
                        break;
                    case ConnectionState.Closed:
                        throw new DraritixSystemException(owner, executionOptions, "itgenpsr168", "The database connection is not usable since it is closed.", "Please use another database connection.");
                    case ConnectionState.Executing:
                        throw new DraritixSystemException(owner, executionOptions, "itgenpsr169", "The database connection is not usable since it is executing.", "Please use another database connection.");
                    case ConnectionState.Fetching:
                        throw new DraritixSystemException(owner, executionOptions, "itgenpsr170", "The database connection is not usable since it is fetching.", "Please use another database connection.");
                    default:
                        if (npgsqlConnection.FullState == ConnectionState.Broken)
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenpsr167", "The database connection is not usable since it is broken.", "Please use another database connection.");
                        }

                        throw new DraritixSystemException(owner, executionOptions, "itgenpsr171", $"The database connection is not usable since it has an undefined state '{npgsqlConnection.FullState}'.", "Please use another database connection.");
                    }

                    // The long offset is mapped to an int row number before skipping, and Take
                    // caps the page at pageSize rows.
                    IEnumerable<ISparseArray> pageRows = inputResultSet.Data.Skip(ResultSet.MapLongRowNumberToIntRowNumber(owner, executionOptions, offset)).Take((int)pageSize);
                    // The savepoint is used only when the provider's active transaction belongs to
                    // this page's connection. On failure, RevertSavePoint then receives that
                    // transaction; on any other connection it receives null.
                    NpgsqlTransaction activeTransaction = ActiveTransaction as NpgsqlTransaction;
                    savePointTransaction = ((activeTransaction != null && activeTransaction.Connection == npgsqlConnection) ? activeTransaction : null);
                    savePointTransaction?.Save(BulkInsertSavePointName);
                    // Disposing the writer ends the COPY, so a page's rows are counted only after
                    // the using block has closed without error.
                    using (TextWriter textWriter = npgsqlConnection.BeginTextImport(copyStatement))
                    {
                        pageRowCount = 0;
                        foreach (ISparseArray row in pageRows)
                        {
                            pageRowCount++;
                            // rowLog holds only the current row. On failure it contains the row
                            // being written when the error occurred, or the last row written.
                            rowLog.Clear();
                            for (int i = 0; i < positions.Length; i++)
                            {
                                int position = positions[i];
                                object value = row[position];
                                // bytesSent is summed from size estimates of the values, not from
                                // the length of the CSV text.
                                bytesSent += SizeUtility.GetEstimateSizeBytes(owner, executionOptions, value);
                                string csvValue;
                                // A null value becomes an empty unquoted field, which COPY in CSV
                                // format reads as NULL. A null from ToCsv writes nothing and ends
                                // up the same way.
                                if (value == null)
                                {
                                    csvValue = string.Empty;
                                }
                                else if (value is DateTime dateTime)
                                {
                                    // Dates use the invariant culture with up to seven fraction
                                    // digits, dropping trailing zeros, followed by a literal Z.
                                    // The DateTime is formatted as it stands.
                                    csvValue = dateTime.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF'Z'", CultureInfo.InvariantCulture);
                                }
                                else if (value is byte[] bytes)
                                {
                                    // Byte arrays go through the octal string conversion instead
                                    // of the general CSV path.
                                    csvValue = DataUtility.ConvertBytesToOctalString(owner, executionOptions, bytes);
                                }
                                else
                                {
                                    // Other values are checked first, with the row number counted
                                    // across all pages and the field definition of the position,
                                    // and are then rendered as CSV without headers.
                                    value = CheckAllowedColumnValue(owner, executionOptions, value, rowNumber, position, inputResultSet.Fields[position], fullQualifiedName);
                                    csvValue = ((value != null) ? value.ToCsv(owner, executionOptions, PredefinedExportSettings.CsvWithoutHeaders) : null);
                                }

                                textWriter.Write(csvValue);
                                rowLog.Append(csvValue);
                                // Commas go between values but not after the last one, and each
                                // row ends with a single line feed.
                                if (i != positions.Length - 1)
                                {
                                    textWriter.Write(',');
                                    rowLog.Append(',');
                                }
                            }

                            textWriter.Write('\n');
                            rowLog.Append('\n');
                            rowNumber++;
                        }
                    }

                    // The count advances only after the page's writer closed without error, so
                    // RowsInserted never includes the failing page.
                    insertResponse.RowsInserted += pageRowCount;
                    // Clearing savePointTransaction after the release stops a later failure,
                    // occurring before the next page sets its own savepoint, from reverting one
                    // that was already released.
                    savePointTransaction?.Release(BulkInsertSavePointName);
                    savePointTransaction = null;
                }
                catch (PostgresException postgresException)
                {
                    // Both catch blocks revert the page's savepoint, record the rows already
                    // applied, and pass the exception to SetSqlExceptionData and
                    // HandleSqlException before rethrowing it unchanged to the outer catch. The
                    // Postgres catch also stores the exception's Where text as the natural key.
                    RevertSavePoint(owner, executionOptions, savePointTransaction);
                    postgresException.Data["draritix-exception-natural-key"] = postgresException.Where;
                    postgresException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dml-batch-rows-applied", insertResponse.RowsInserted);
                    SetSqlExceptionData(owner, executionOptions, postgresException, npgsqlConnection);
                    HandleSqlException(owner, executionOptions, postgresException, npgsqlConnection);
                    throw;
                }
                catch (Exception exception)
                {
                    RevertSavePoint(owner, executionOptions, savePointTransaction);
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dml-batch-rows-applied", insertResponse.RowsInserted);
                    SetSqlExceptionData(owner, executionOptions, exception, npgsqlConnection);
                    HandleSqlException(owner, executionOptions, exception, npgsqlConnection);
                    throw;
                }
                finally
                {
                    // Runs even when the catch blocks rethrow, so the page's connection always
                    // goes back to the pool.
                    ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, connection);
                }

                // pageNumber counts completed pages and is incremented only after the connection
                // has been released.
                pageNumber++;
                sessionIOScope.ReportProgress(owner, executionOptions, insertResponse.RowsInserted, bytesSent, 0L);
                double totalMilliseconds = (DateTime.UtcNow - startedUtc).TotalMilliseconds;
                double pageMilliseconds = (DateTime.UtcNow - pageStartedUtc).TotalMilliseconds;
                // Projects the total time from the average page time. After 1 of 3 pages in 400
                // ms, the expected total is 400 / 1 * 3 = 1200 ms, so 800 ms are logged as
                // remaining.
                double expectedTotalMilliseconds = totalMilliseconds / (double)pageNumber * (double)pageCount;
                DraritixTrace.WriteLine(owner, executionOptions, $"Bulk inserted {totalRowCount:N0} rows in {pageNumber:N0} pages out of {pageCount:N0} in {totalMilliseconds:N0} ms. Expected remaining time is {expectedTotalMilliseconds - totalMilliseconds:N0} ms. Last page took {pageMilliseconds:N0} ms on connection ID {connection.Id:N0}.", "itgenpsr086", LoggingLevel.Debug, null, null, null, null, null, null, tableName);
            }

            // Success clears the message so the scope completes without an error text. The finally
            // block still runs after this return.
            messageText = null;
            messageCode = null;
            successful = true;
            return (ActionResultStatus.Successful, insertResponse);
        }
        catch (Exception failure)
        {
            // The original exception rethrown by the page catch blocks arrives here, and its
            // message code selects the wrapped error below.
            messageText = failure.GetAllMessages(owner, executionOptions, includeTypeName: false);
            messageCode = failure.GetMessageCode(owner, executionOptions, "itgenpsr143");
            successful = false;
            // Provider properties are added to the original failure before it is either rethrown
            // or wrapped.
            AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, failure);
            // A cancellation that was actually requested is rethrown as it is. An
            // OperationCanceledException without a requested cancellation is wrapped like any
            // other failure.
            if (failure is OperationCanceledException && executionOptions.CancellationToken.IsCancellationRequested)
            {
                throw;
            }

            string errorCode;
            string errorMessage;
            string errorHint;
            // The cause's message code picks the wrapped error. For itgenclr003 the exception
            // message splits further into connection-not-open and connection-busy cases. Each has
            // a no-rows form when pageRowCount is zero or less, and a form with the row count
            // otherwise.
            switch (messageCode)
            {
            case "itgenclr003":
                switch (ExceptionMessageAbsolute(failure))
                {
                case "Connection is not open":
                    if (pageRowCount <= 0)
                    {
                        errorCode = "itgenpsr163";
                        errorMessage = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr163_msg");
                    }
                    else
                    {
                        errorCode = "itgenpsr172";
                        errorMessage = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr172_msg_par1"), pageRowCount);
                    }

                    errorHint = null;
                    break;
                case "Connection is busy":
                    if (pageRowCount <= 0)
                    {
                        errorCode = "itgenpsr164";
                        errorMessage = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr164_msg");
                    }
                    else
                    {
                        errorCode = "itgenpsr173";
                        errorMessage = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr173_msg_par1"), pageRowCount);
                    }

                    errorHint = null;
                    break;
                default:
                    errorCode = "itgenpsr165";
                    errorMessage = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr165_msg_par2"), pageRowCount, tableName);
                    errorHint = null;
                    break;
                }
                break;
            case "itgenclr193":
                errorCode = "itgenpsr162";
                errorMessage = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr162_msg_par2"), pageRowCount, tableName);
                errorHint = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr162_hint_par1"), pageSize);
                break;
            case "itgenpsr160":
                errorCode = "itgenpsr161";
                errorMessage = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr161_msg_par2"), pageRowCount, tableName);
                errorHint = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr161_hint");
                break;
            default:
                errorCode = "itgenpsr010";
                errorMessage = StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psr010_msg_par2"), pageRowCount, tableName);
                errorHint = null;
                break;
            }

            // The original failure becomes the inner exception, so its own message and data stay
            // reachable from the wrapped error.
            Exception sqlException = new DraritixSqlException(owner, executionOptions, errorCode, errorMessage, errorHint, null, null, failure);
            sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-sql-table-name", tableName);
            // The HTTP status is 503 when the failure or its inner exception is a scoped timeout,
            // otherwise 504 for itgenclr193; no status is set here in other cases.
            if (IsScopedTimeoutRuntimeException(failure) || IsScopedTimeoutRuntimeException(failure.InnerException ?? failure))
            {
                sqlException.WithHttpStatusCode(owner, executionOptions, 503);
            }
            else if (messageCode == "itgenclr193")
            {
                sqlException.WithHttpStatusCode(owner, executionOptions, 504);
            }

            // Attaches progress and context to the wrapped exception: pages and rows done, the
            // COPY text, counts, sizes, timing, and the cause's code and type.
            sqlException.Data.AddOrKeepUntyped(owner, executionOptions, PagesProcessedDataKey, pageNumber);
            sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-table-name", tableName);
            sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-specification", copyStatement);
            sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-row-count", rowCount);
            sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-field-count", fieldCount);
            sqlException.Data.AddOrKeepUntyped(owner, executionOptions, BulkResultDataKey, insertResponse.RowsInserted);
            // The start time is stored as a compact yyyyMMddHHmmssfff string.
            sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-startutc", startedUtc.ToString("yyyyMMddHHmmssfff"));
            sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-cause-message-code", messageCode);
            sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-cause-exception-type", failure.GetType().FullName);
            sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-sub-set-row-count", pageRowCount);
            sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-page-size-rows", pageSize);
            sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-pages-total", pageCount);
            sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-bytes-sent", bytesSent);
            sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-duration-ms", (DateTime.UtcNow - startedUtc).TotalMilliseconds);
            PostgresException postgresCause = null;
            // Walks the inner exception chain and stops at the first PostgresException. Its SQL
            // state, object names and transient flag are then attached.
            for (Exception cause = failure; cause != null && postgresCause == null; cause = cause.InnerException)
            {
                postgresCause = cause as PostgresException;
            }

            if (postgresCause != null)
            {
                sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-cause-sql-state", postgresCause.SqlState);
                sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-cause-schema-name", postgresCause.SchemaName);
                sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-cause-table-name", postgresCause.TableName);
                sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-cause-column-name", postgresCause.ColumnName);
                sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-cause-constraint-name", postgresCause.ConstraintName);
                sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-cause-is-transient", postgresCause.IsTransient);
            }

            // rowLog is null only when the failure happened before the COPY statement and row log
            // were built, such as at the position check.
            if (rowLog != null)
            {
                string rowLogText = rowLog.ToString();
                sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-row-log-text-length", rowLogText.Length);
                sqlException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-insert-bulk-row-log-text", rowLogText);
            }

            throw sqlException;
        }
        finally
        {
            // Runs on success, failure and cancellation alike. The duration is split into CPU and
            // IO parts by DurationCpuMultiplierDb; with a multiplier of 0.25, 1000 ms give 250 ms
            // CPU and 750 ms IO.
            double durationMs = (DateTime.UtcNow - startedUtc).TotalMilliseconds;
            double durationCpuMs = durationMs * BaseSystemHelper.DurationCpuMultiplierDb;
            double durationIoMs = durationMs - durationCpuMs;
            double durationOtherMs = 0.0;
            // Partial progress is registered as well, with rows and pages counting only completed
            // pages.
            RegisterBulkInsert(insertResponse.RowsInserted, pageNumber, (long)durationMs);
            long bytesReceived = 0L;
            int pagesProcessed = pageNumber;
            sessionIOScope.Complete(owner, executionOptions, durationMs, durationCpuMs, durationIoMs, durationOtherMs, successful, null, messageText, messageCode, null, bytesReceived, bytesSent, pagesProcessed, insertResponse.RowsInserted);
        }
    }

    /// <summary>
    /// PostgreSQL knows a delete only as "delete from", followed by the table.
    /// </summary>
    protected override string GetSqlPrefixDelete(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject)
    {
        return "delete from";
    }
}
