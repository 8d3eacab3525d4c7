using System;
using System.Collections.Generic;
using System.Data;
using Draritix.Basics;
using Draritix.Data;
using ExtensionMethods = Draritix.Basics.ExtensionMethods;

namespace Draritix.Data.Windows.Providers;

/// <summary>
/// Provider for Ado.NET.
/// </summary>
public class DraritixAdoNetProvider
    : AnsiSqlProviderBaseAutoResolve
{
    /// <summary>
    /// The version of the ADO.NET interface.
    /// </summary>
    const string dataProviderVersionNumber = "1.0.0";
    /// <summary>
    /// Registers the provider.
    /// </summary>
    /// <param name="owner">Global state indicator used mostly for error messages, translations and abort detection.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    /// <param name="sqlExecutionStep">Current execution step in the SQL query execution plan.</param>
    public DraritixAdoNetProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Name of the provider.
    /// </summary>
    public override string Name => "DraritixAdoNet";

    /// <summary>
    /// Short name of the provider.
    /// </summary>
    /// <remarks>
    /// For extra lenient identification when the name was not fully matching. Commonly three letters.
    /// </remarks>
    public override string ShortName => "iat";

    /// <summary>
    /// Abbreviation of the provider.
    /// </summary>
    /// <remarks>
    /// For extra lenient identification when the name was not fully matching. Commonly three letters.
    /// </remarks>
    public override string Abbreviation => "iat";

    /// <summary>
    /// Textual description of the provider.
    /// </summary>
    public override string Description => "{res:fenladex_adonet_provider_description_text}";

    /// <summary>
    /// URL to the documentation for uninformed persons such as users.
    /// </summary>
    public override string? Documentation => null;

    /// <summary>
    /// URL to the technical documentation.
    /// </summary>
    public override string? PlatformTechnicalDocumentationURL => "https://cloud.vendor.example/product-manuals";

    /// <summary>
    /// Support e-mail address for technical questions.
    /// </summary>
    public override string? PlatformTechnicalSupportEmailAddress => null;

    /// <summary>
    /// URL to the support for technical questions.
    /// </summary>
    public override string? PlatformTechnicalSupportUrl => "https://forums.vendor.example";

    /// <summary>
    /// Support phone number for technical questions.
    /// </summary>
    public override string? PlatformTechnicalSupportPhoneNumber => null;

    /// <summary>
    /// Support discord community for technical questions.
    /// </summary>
    public override string? PlatformTechnicalSupportDiscordCommunity => null;

    /// <summary>
    /// URL to the functional documentation.
    /// </summary>
    public override string? PlatformFunctionalDocumentationURL => "https://cloud.vendor.example/data-models";

    /// <summary>
    /// Support e-mail address for functional questions.
    /// </summary>
    public override string? PlatformFunctionalSupportEmailAddress => null;

    /// <summary>
    /// URL to the support for functional questions.
    /// </summary>
    public override string? PlatformFunctionalSupportUrl => "https://forums.vendor.example";

    /// <summary>
    /// Support phone number for functional questions.
    /// </summary>
    public override string? PlatformFunctionalSupportPhoneNumber => null;

    /// <summary>
    /// Support discord community for functional questions.
    /// </summary>
    public override string? PlatformFunctionalSupportDiscordCommunity => null;

    /// <summary>
    /// URL to the marketplace.
    /// </summary>
    public override string? PlatformMarketplaceUrl => null;

    /// <summary>
    /// Default account under which to logon.
    /// </summary>
    public override string? DefaultUserLogonCode => null;

    /// <summary>
    /// Default password to use.
    /// </summary>
    public override string? DefaultPassword => null;

    /// <summary>
    /// Default account under which to logon.
    /// </summary>
    public override Editability UserLogonCodeMode => Editability.Hidden;

    /// <summary>
    /// Default password to use.
    /// </summary>
    public override Editability PasswordMode => Editability.Hidden;

    /// <summary>
    /// Default connection ID to use.
    /// </summary>
    public override Guid DefaultConnectionId =>
        Guid.Parse("84793964-5BDE-4182-8F57-E91127EAF164");

    ///<inheritdoc />
    public override string? UserLogOnCodeLabel
    {
        get => null;
    }

    ///<inheritdoc />
    public override string? PasswordLabel
    {
        get => null;
    }

    ///<inheritdoc />
    public override string? PasswordHint
    {
        get => null;
    }

    ///<inheritdoc />
    public override string? IconResourceName16 => null;

    ///<inheritdoc />
    public override string? IconResourceName32 => null;

    ///<inheritdoc />
    public override string? UserLogonCodeHint => null;

    ///<inheritdoc />
    public override string? DocumentationURL => null;

    ///<inheritdoc />
    public override string? DownloadImplementationURL => null;

    /// <summary>
    /// The maximum byte length of an index including all columns where the CHARACTER_SET_CLIENT is UTF8.
    /// </summary>
    protected override int IndexEntryMaxBytes => 768;

    /// <summary>
    /// Determines whether the provider is installed above-average often.
    /// </summary>
    public override bool Discoverable => false;

    /// <summary>
    /// Group ID to which the provider belongs.
    /// </summary>
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupVariousDefaultId;

    /// <summary>
    /// Group name to which the provider belongs.
    /// </summary>
    public override string? DiscoveryGroupName => "{res:fenladex_various}";

    /// <summary>
    /// Sorting order for the group.
    /// </summary>
    public override int DiscoveryGroupSortingOrder => 7000;

    /// <summary>
    /// Icon 16x16 for the group.
    /// </summary>
    public override string? DiscoveryGroupIconResourceName16 => "various_16.png";

    /// <summary>
    /// Icon 32x32 for the group.
    /// </summary>
    public override string? DiscoveryGroupIconResourceName32 => "various_32.png";

    /// <summary>
    /// Sorting order for the database within the group.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder => 0;

    /// <summary>
    /// Prefix of a parameter in a SQL-statement.
    /// </summary>
    public override char SqlPrefixParameter => ':';

    /// <summary>
    /// Wildcard character for LIKE-statements.
    /// </summary>
    public override char SqlLikeWildcardCharacter => '%';

    /// <summary>
    /// Get the current partition name.
    /// </summary>
    /// <param name="owner">Global state indicator used mostly for error messages, translations and abort detection.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    /// <param name="sqlExecutionStep">Current execution step in the SQL query execution plan.</param>
    /// <param name="connection">Connection to use.</param>
    protected override string? GetCurrentPartition(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IConnection connection)
    {
        // Check whether Connection is null.
        if (connection == null)
        {
            // A null connection fails with an error; otherwise no partition is returned because
            // the provider reports no partition support.
            throw new DraritixSystemException(owner, executionOptions, "itgeniat004", "Missing connection.");
        }

        return null;
    }

    /// <summary>
    /// Prefix for columns that are primary key columns but not stored in the database.
    /// </summary>
    /// <remarks>
    /// Commonly used in containers backed by XML files.
    /// </remarks>
    public override string? VirtualIndexColumnName => "bribetra$idx$";

    /// <summary>
    /// Indicator the database is production grade.
    /// </summary>
    public override bool IsProductionUseAllowed => false;

    /// <summary>
    /// Indicator the database can be used by anyone.
    /// </summary>
    public override bool IsPublicDataSource => false;

    /// <summary>
    /// Indicator whether the Community edition can use this data provider.
    /// </summary>
    public override bool IsCommunityEdition => false;

    ///<inheritdoc />
    public override bool IsInfluencerMaximumNumberOfJoins => true;

    ///<inheritdoc />
    public override string ProviderInvariantName => "Draritix.AdoNet";

    ///<inheritdoc />
    public override string ProviderFactoryTypeName => "Draritix.Data.Windows.DraritixClientFactory";

    ///<inheritdoc />
    public override string AssemblyFullName =>
        "Draritix.Data.Windows.AdoNet, Culture=neutral, PublicKeyToken=7c307b91aa13d208";

    ///<inheritdoc />
    public override string AssemblyName => "Draritix.Data.Windows.AdoNet";

    ///<inheritdoc />
    public override string ProviderFriendlyName => "Draritix Data Provider for ADO.NET";

    ///<inheritdoc />
    public override string ProviderDescription => "Draritix Data Provider for ADO.NET";

    /// <summary>
    /// Indicator the database offers multiple partitions.
    /// </summary>
    public override bool SupportsPartitions => false;

    /// <summary>
    /// Indicator the database has support for no selected partitions.
    /// </summary>
    public override bool SupportsNoSelectedPartitions => false;

    /// <summary>
    /// Indicator the database offers multiple partitions for a select.
    /// </summary>
    public override bool SupportsMultipleSelectedPartitions => false;

    /// <summary>
    /// Gets the partitions database for the given connection.
    /// </summary>
    /// <param name="owner">Global state indicator used mostly for error messages, translations and abort detection.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    /// <param name="sqlExecutionStep">Current execution step in the SQL query execution plan.</param>
    /// <param name="failWhenPartitionListNotAvailable">Indicator an error is reported when the list of partitions of the provider could not be determined.</param>
    /// <returns>
    /// The requested partitions.
    /// </returns>
    public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        bool failWhenPartitionListNotAvailable)
    {
        // Ado.Net does not follow our partitioning model.
        return (ActionResultStatus.Successful, new PartitionInfo(owner, executionOptions, Manager, this, null, null));
    }

    /// <summary>
    /// Registers a container (such as a table and view).
    /// </summary>
    /// <param name="owner">Global state indicator used mostly for error messages, translations and abort detection.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    /// <param name="sqlExecutionStep">Current execution step in the SQL query execution plan.</param>
    /// <param name="connection">Connection to use.</param>
    /// <param name="dataContainerMetadata">Existing metadata for this provider, connection.</param>
    protected override void RegisterDataContainerMetadata(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IConnection connection,
        DataContainerMetadata dataContainerMetadata)
    {
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

        if (connection != null)
        {
            List<Exception> registrationExceptions = new List<Exception>();

            using (DataTable tableDataDictionaryTables = GetDataDictionaryTablesTable(owner, executionOptions, sqlExecutionStep, connection))
            {
                // Get the tables.
                foreach (DataRow rowTable in tableDataDictionaryTables.Rows)
                {
                    try
                    {
                        // Table name in lowercase since column_name will be compared with table_name 
                        string tableCatalog = Convert.ToString(rowTable["table_catalog"]);
                        // A catalog, schema, name or type that converts to an empty string is
                        // stored as null rather than "", so a missing catalog and an empty one
                        // give the same key.
                        tableCatalog = !string.IsNullOrEmpty(tableCatalog) ? tableCatalog.ToLower() : null;
                        string tableSchema = Convert.ToString(rowTable["table_schema"]);
                        tableSchema = !string.IsNullOrEmpty(tableSchema) ? tableSchema.ToLower() : null;
                        string tableName = Convert.ToString(rowTable["table_name"]);
                        tableName = !string.IsNullOrEmpty(tableName) ? tableName.ToLower() : null;
                        string tableType = Convert.ToString(rowTable["table_type"]);
                        tableType = !string.IsNullOrEmpty(tableType) ? tableType.ToLower() : null;

                        // The full name joins the three lowercased parts with hyphens; a null part
                        // becomes an empty segment, so a table "Orders" with no catalog or schema
                        // yields "--orders".
                        string tableFullName = tableCatalog + "-" + tableSchema + "-" + tableName;

                        string callSafeName = Convert.ToString(rowTable["call_safe_name"]);
                        // Name is not lowercased since used in an external call.
                        string documentation = Convert.ToString(rowTable["documentation"]);
                        // Comment is not lowercased.
                        string labelSingular = Convert.ToString(rowTable["label_singular"]);
                        // Name is not lowercased.
                        string labelPlural = Convert.ToString(rowTable["label_plural"]);
                        // Name is not lowercased.
                        DateTime? createDate = rowTable.IsNull("creation_date") ? (DateTime?)null : Convert.ToDateTime(rowTable["creation_date"]);
                        // Nullable targets receive null when the column holds DBNull; a DBNull in
                        // any of the non-nullable boolean columns still throws and stops
                        // registration of all tables.
                        DateTime? updateDate = rowTable.IsNull("last_update_date") ? (DateTime?)null : Convert.ToDateTime(rowTable["last_update_date"]);
                        long? estimatedNumberOfRows = rowTable.IsNull("estimated_number_of_rows") ? (long?)null : Convert.ToInt64(rowTable["estimated_number_of_rows"]);
                        long? estimatedSizeKb = rowTable.IsNull("estimated_size_kb") ? (long?)null : Convert.ToInt64(rowTable["estimated_size_kb"]);
                        bool canSelect = Convert.ToBoolean(rowTable["can_select"]);
                        bool canInsert = Convert.ToBoolean(rowTable["can_insert"]);
                        bool canUpdate = Convert.ToBoolean(rowTable["can_update"]);
                        bool canDelete = Convert.ToBoolean(rowTable["can_delete"]);
                        string shortName = Convert.ToString(rowTable["short_name"]);
                        // shortName not lowercased.
                        string example = Convert.ToString(rowTable["example"]);
                        // example not lowercased
                        bool? isValid = rowTable.IsNull("valid") ? (bool?)null : Convert.ToBoolean(rowTable["valid"]);
                        // Every column read by name must exist in the data dictionary table,
                        // otherwise the indexer throws and the exception handler below attaches
                        // the available column labels.
                        bool isPartitionSpecific = Convert.ToBoolean(rowTable["is_partition_specific"]);

                        ObjectDefinition definitionTable =
                            new ObjectDefinition(owner, executionOptions, tableCatalog, tableSchema, tableName, tableType, null, callSafeName, null, documentation, labelSingular, labelPlural,
                                createDate, updateDate, estimatedNumberOfRows, estimatedSizeKb, canSelect, canInsert, canUpdate, canDelete,
                                shortName, example, isValid, isPartitionSpecific, null, null, null, null, null, null,
                                tableFullName);

                        // Tables are keyed by their fully qualified name, so the lowercasing above
                        // makes lookups case-insensitive as long as callers lowercase too.
                        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep,
                            definitionTable.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), definitionTable);
                    }
                    catch (Exception ex)
                    {
                        // The list of column labels of the dictionary table is attached before
                        // rethrowing, so a failure caused by a renamed or missing column can be
                        // diagnosed from the exception alone.
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ado-table-columns", SqlUtility.GetDataTableColumnLabels(tableDataDictionaryTables));
                        throw;
                    }
                }

                // Nothing in the loop adds to this list, because each failure is rethrown at once;
                // the aggregated error is raised only when entries exist.
                if (registrationExceptions.Count != 0)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgeniat001", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                            "fenladex_gpr_could_not_load_metadata_dot"), null, null, null, ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions,
                            registrationExceptions));
                }
            }
        }
    }

    /// <summary>
    /// Returns the  table and field metadata for the given object.
    /// </summary>
    /// <param name="owner">Global state indicator used mostly for error messages, translations and abort detection.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    /// <param name="sqlExecutionStep">Current execution step in the SQL query execution plan.</param>
    /// <param name="connection">Connection to use.</param>
    /// <param name="objectSpecifications">Identifications to retrieve metadata for.</param>
    /// <param name="raiseErrorIfNotFound">Indicator a non-existing container leads to an exception.</param>
    /// <returns>Table name and column names with lowercase keys.</returns>
    protected override DataContainerColumnMetadata GetObjectMetadata(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Connection connection,
        IEnumerable<ObjectSpecification> objectSpecifications,
        bool raiseErrorIfNotFound = true)
    {
        if (objectSpecifications == null)
        {
            // A null specification list is rejected before the connection check, so it fails even
            // when no connection is given.
            throw new DraritixSystemException(owner, executionOptions, "itgeniat002", "Missing object specifications.");
        }

        DataContainerColumnMetadata definitionColumns = new DataContainerColumnMetadata();

        // With a null connection the method returns an empty metadata set instead of failing.
        if (connection != null)
        {
            // Fill the column information on the new container.
            System.Data.Common.DbConnection dbConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);
            
            if (dbConnection == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgeniat005", "Database connection is null.");
            }
            
            foreach (ObjectSpecification tableId in objectSpecifications)
            {
                ObjectDefinition tableDefinition = null;

                // The restriction array follows the ADO.NET "Columns" schema order of catalog,
                // schema, table and column; the trailing null leaves the column unrestricted so
                // all columns of the table are returned.
                using (DataTable tableTableColumns = dbConnection.GetSchema("Columns", new[] { tableId.CatalogName, tableId.SchemaName, tableId.ObjectName, null}))
                {
                    if (tableTableColumns.Rows.Count > 0)
                    {
                        var firstRow = tableTableColumns.Rows[0];

                        // Catalog and schema are taken from the returned rows in lowercase, so the
                        // lookup key, the lock name and any new definition use the full
                        // qualification.
                        string tableCatalog = Convert.ToString(firstRow["table_catalog"]);
                        tableCatalog = !string.IsNullOrEmpty(tableCatalog) ? tableCatalog.ToLower() : null;
                        string tableSchema = Convert.ToString(firstRow["table_schema"]);
                        tableSchema = !string.IsNullOrEmpty(tableSchema) ? tableSchema.ToLower() : null;
                        string tableObjectName = Convert.ToString(firstRow["table_name"]);
                        tableObjectName = !string.IsNullOrEmpty(tableObjectName) ? tableObjectName.ToLower() : null;

                        // The interned string gives one shared lock object per table name across
                        // threads, so two callers cannot both create and add the same table
                        // definition; with no catalog or schema the key is
                        // "adonet-retrieve-metadata-..orders" for table "orders".
                        lock (string.Intern("adonet-retrieve-metadata-" + tableCatalog + "." + tableSchema + "." + tableObjectName))
                        {
                            var dataContainerMetadata = 
                                GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection);

                            // The definition is resolved once per specification; the block inside
                            // the column loop finds it already set.
                            if (tableDefinition == null)
                            {
                                var tableSpecification = new ObjectSpecification(tableCatalog, tableSchema, tableObjectName);

                                tableDefinition =
                                    GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection)
                                        .GetObjectDefinitionByObjectSpecification(owner, executionOptions, sqlExecutionStep,
                                            tableSpecification);
                                // A table missing from the cached metadata is added with default
                                // rights (select, insert, update and delete all allowed) so later
                                // calls find it.
                                if (tableDefinition == null)
                                {
                                    tableDefinition = new ObjectDefinition(
                                        owner, executionOptions,
                                        tableSpecification.CatalogName, tableSpecification.SchemaName, tableSpecification.ObjectName,
                                        "table", null, GetCallSafeTableName(owner, executionOptions, sqlExecutionStep, tableId), null, null, null,
                                        null, null, null, null, null, true, true, true,
                                        true, null, null, null, false, null, null, null, null, null, null);
                                    dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, tableDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                                        tableDefinition);
                                }

                                // Registered under its fully qualified name so each table appears
                                // once in the result even if requested twice.
                                definitionColumns.AddSafe(owner, executionOptions, tableDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), tableDefinition);
                            }

                            // Positions are zero-based and count only columns that were added
                            // without error; a failing column rethrows, so the numbering never has
                            // gaps.
                            int columnPosition = 0;

                            foreach (DataRow rowColumn in tableTableColumns.Rows)
                            {
                                try
                                {
                                    // Column name in lowercase.
                                    string columnName = Convert.ToString(rowColumn["column_name"]);
                                    columnName = !string.IsNullOrEmpty(columnName) ? columnName.ToLower() : null;
                                    string columnDataTypeName = Convert.ToString(rowColumn["datatype"]);
                                    string columnDataTypeNameLowercase =
                                        !string.IsNullOrEmpty(columnDataTypeName) ? columnDataTypeName.ToLower() : null;

                                    try
                                    {
                                        // Only reached if the definition was not set before the
                                        // loop, which the block above prevents for non-empty
                                        // results.
                                        if (tableDefinition == null)
                                        {
                                            var tableSpecification = new ObjectSpecification(tableCatalog, tableSchema,
                                                tableObjectName);

                                            tableDefinition = 
                                                GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection)
                                                .GetObjectDefinitionByObjectSpecification(owner, executionOptions, sqlExecutionStep, tableSpecification);
                                            if (tableDefinition == null)
                                            {
                                                tableDefinition =
                                                    new ObjectDefinition(owner, executionOptions,
                                                        tableSpecification.CatalogName, tableSpecification.SchemaName,
                                                        tableSpecification.ObjectName,
                                                        "table", null,
                                                        GetCallSafeTableName(owner, executionOptions, sqlExecutionStep, tableId), null, null,
                                                        null, null, null, null, null, null,
                                                        true, true, true, true, null, null, null, false, null, null, null, null, null, null);
                                                dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep,
                                                     tableDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), tableDefinition);
                                            }

                                            definitionColumns.AddSafe(owner, executionOptions, tableDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                                                tableDefinition);
                                        }

                                        string columnDotNetDataType;

                                        // An empty type name is passed on as null instead of being
                                        // mapped; an unknown non-empty name yields whatever the
                                        // mapper returns, since throwWhenNotFound is false.
                                        if (!string.IsNullOrEmpty(columnDataTypeNameLowercase))
                                        {
                                            columnDotNetDataType = DotnetDataType.DatabaseDataTypeToDotnetDataType(owner, executionOptions,
                                                columnDataTypeNameLowercase, null, false);
                                        }
                                        else
                                        {
                                            columnDotNetDataType = null;
                                        }

                                        // AddOrComplete merges with an existing field of the same
                                        // name, so repeated metadata requests do not duplicate
                                        // columns.
                                        tableDefinition.GetFields(owner, executionOptions, sqlExecutionStep).AddOrComplete(owner, executionOptions,
                                            new DatabaseColumn(owner, executionOptions, columnPosition, columnName,
                                                columnDotNetDataType, columnDataTypeNameLowercase, null, false, null, null,
                                                null, null, null, null)
                                            {
                                                OriginalDatabaseDataType = columnDataTypeName
                                            });
                                    }
                                    catch (Exception ex)
                                    {
                                        // Table, schema and catalog names are attached so the
                                        // failing column can be located; the natural key below has
                                        // the form "orders.customer_id".
                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ado-columns-column-name", columnName);
                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ado-columns-table-name", tableObjectName);
                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ado-columns-schema-name", tableSchema);
                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ado-columns-catalog-name", tableCatalog);

                                        var naturalKey = tableObjectName + "." + columnName;

                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", naturalKey);
                                        throw;
                                    }

                                    columnPosition++;
                                }
                                catch (Exception ex)
                                {
                                    // The outer handler adds the labels of the schema table's
                                    // columns, so errors from a missing "column_name" or
                                    // "datatype" show what the provider returned.
                                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ado-columns-columns", SqlUtility.GetDataTableColumnLabels(tableTableColumns));
                                    throw;
                                }
                            }
                        }
                    }
                    else
                    {
                        // An empty column list is treated as a missing table and raises only when
                        // raiseErrorIfNotFound is set.
                        var tableName = tableId.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                        if (raiseErrorIfNotFound)
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgeniat003", "The columns of the table '" + tableName + "' could not be determined.", null, null, tableName);
                        }
                    }
                }
            }
        }

        return definitionColumns;
    }

    /// <summary>
    /// Gets the language of the user in a two letter-country code.
    /// </summary>
    /// <param name="owner">Global state indicator used mostly for error messages, translations and abort detection.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    /// <param name="sqlExecutionStep">Current execution step in the SQL query execution plan.</param>
    /// <param name="connection">Connection to use.</param>
    /// <returns>User langauge in two letter country code.</returns>
    protected override string? GetUserLanguage(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, 
        Connection connection)
    {
        // The language comes from the operating system user, not from the connection, which is
        // unused.
        return BaseSystemHelper.GetOSUserPreferredLanguageCode(owner, executionOptions);
    }

    /// <summary>
    /// Returns the data container ID.
    /// </summary>
    /// <remarks>
    /// It is obtained by a query on sysibm.sysdummy1. The connection must be open.
    /// </remarks>
    /// <param name="owner">Global state indicator used mostly for error messages, translations and abort detection.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    /// <param name="sqlExecutionStep">Current execution step in the SQL query execution plan.</param>
    /// <param name="connection">Connection to use.</param>
    /// <returns>The data container ID of the current database schema.</returns>
    protected override string GetDataContainerId(GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, Connection connection)
    {

        // The query text is fixed and is sent as is over the given connection.
        return DataBasicUtility.ConvertToString(owner, executionOptions, RetrieveSimpleScalar(owner, executionOptions,
            sqlExecutionStep, connection, "select current server from sysibm.sysdummy1", null, "sysibm.sysdummy1"))!;
    }

    /// <summary>
    /// Retrieve the version string of this Ado.NET.
    /// </summary>
    /// <param name="owner">Global state indicator used mostly for error messages, translations and abort detection.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    /// <param name="sqlExecutionStep">Current execution step in the SQL query execution plan.</param>
    /// <param name="connection">Connection to use.</param>
    protected override string GetDatabaseVersion(GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, Connection connection)
    {
        // Both version methods report the fixed interface version, so the result is "ADO.NET
        // 1.0.0" for every connection.
        return "ADO.NET " + dataProviderVersionNumber;
    }

    /// <summary>
    /// Retrieve the version string of this Ado.NET.
    /// </summary>
    /// <param name="owner">Global state indicator used mostly for error messages, translations and abort detection.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    /// <param name="sqlExecutionStep">Current execution step in the SQL query execution plan.</param>
    /// <param name="connection">Connection to use.</param>
    protected override string GetDatabaseVersionNumber(GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, Connection connection)
    {
        return dataProviderVersionNumber;
    }

    /// <summary>
    /// Get the number of seconds added to the UTC time to obtain the time of the current session.
    /// </summary>
    /// <param name="owner">Global state indicator used mostly for error messages, translations and abort detection.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    /// <param name="sqlExecutionStep">Current execution step in the SQL query execution plan.</param>
    /// <param name="connection">Connection to use.</param>
    protected override int GetSessionTimeUtcOffsetSeconds(GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, Connection connection)
    {
        // The session is always treated as UTC.
        return 0;
    }

    ///<inheritdoc />
    protected override UserInformation GetClientInfo(GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, Connection connection)
    {
        // The user logon code and language come from the local process, not from the data source.
        return new UserInformation(owner, executionOptions, null, GetUserLogOnCode(owner, executionOptions), GetUserLanguage(owner, executionOptions, sqlExecutionStep, connection));
    }
}
