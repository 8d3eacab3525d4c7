using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Reflection;
using Draritix.Basics;
// ReSharper disable StringLiteralTypo

namespace Draritix.Data.Providers.IbmDb2
{
    /// <summary>
    /// The data provider for IBM DB2 UDB.
    /// </summary>
    public class IbmDb2Provider : AnsiSqlProviderBase
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">Global context.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Step for profiling.</param>
        public IbmDb2Provider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Unique identifier for the discovery group.
        /// </summary>
        
        public override Guid DiscoveryGroupId { get { return SerializableDatabaseGroup.GroupDb2DefaultId; } }

        /// <summary>
        /// The display name of the discovery category, such as &quot;Fortnox Online&quot;, &quot;Microsoft Online&quot; or &quot;Exact
        /// Online&quot;.
        /// </summary>
     
        public override string DiscoveryGroupName { get { return "IBM DB2"; } }

        /// <summary>
        /// The sorting order value of the discovery category, such as &quot;Fortnox Online&quot;, &quot;Microsoft Online&quot; or &quot;Exact
        /// Online&quot;.
        /// </summary>
     
        public override int DiscoveryGroupSortingOrder { get { return 9600; } }

        /// <summary>
        /// The icon resource name relative to the DataProviders folder, ending in &quot;16.png&quot;. Use null for unavailable.
        /// </summary>
        
        public override string DiscoveryGroupIconResourceName16 { get { return "db2_16.png"; } }

        /// <summary>
        /// The icon resource name relative to the DataProviders folder, ending in &quot;32.png&quot;. Use null for unavailable.
        /// </summary>
        
        public override string DiscoveryGroupIconResourceName32 { get { return "db2_32.png"; } }

        /// <summary>
        /// The sorting order value relative to similar database products.
        /// </summary>
        
        public override int DiscoveryDatabaseSortingOrder { get { return 2000; } }

        /// <summary>
        /// List of keywords under control of this converter.
        /// </summary>
        
        protected override IEnumerable<string> DialectKeywords =>
            ConverterAnsi2IbmDb2.Keywords;

        /// <summary>
        /// List of functions under control of this converter.
        /// </summary>
        
        protected override IEnumerable<string> DialectFunctions =>
            ConverterAnsi2IbmDb2.Functions;

        /// <summary>
        /// List of types under control of this converter.
        /// </summary>
        
        protected override IEnumerable<string> DialectDataTypes =>
            ConverterAnsi2IbmDb2.DataTypes;

        /// <summary>
        /// List of constants under control of this converter.
        /// </summary>
        
        protected override IEnumerable<string> DialectConstants =>
            ConverterAnsi2IbmDb2.Constants;

        /// <summary>
        /// The name of the data provider such as &quot;Exact.Exploration.DataProviders.CloudProxy&quot;.
        /// </summary>
       
        public override string Name { get { return "IbmDb2Udb"; } }

        /// <summary>
        /// The user friendly display name of the component, such as &quot;Exact Exploration Cloud Proxy&quot;.
        /// </summary>
       
        public override string DisplayName { get { return "IBM DB2 UDB"; } }

        /// <summary>
        /// The name used, for example, as OData Web service URL part.
        /// </summary>
        
        public override string ShortName { get { return "db2"; } }

        /// <summary>
        /// The name used for generating OData metadata and other identifiers.
        /// </summary>
        
        public override string Abbreviation { get { return "db2"; } }

        /// <summary>
        /// The extended description of functionality of the cloud application, such as
        /// &quot;Administratie en financieel beheer van uw onderneming, zoals debiteurenfacturen, crediteurenfacturen, etc.&quot; for
        /// &quot;Exact
        /// Online&quot;.
        /// </summary>
     
        public override string Description { get { return "{res:fenladex_ibm_db2_udb_provider_description}"; } }

        /// <summary>
        /// HTML text for documenting service usage and other information, might also be loaded via Documentation property with a HTML,
        /// HTM or MD file of the same name as this class.
        /// </summary>
   
        public override string Documentation { get { return _documentation; } }

        /// <summary>
        /// The URL for the technical information about the platform.
        /// </summary>
     
        public override string PlatformTechnicalDocumentationURL { get { return "https://www.ibm.com/docs/en/i/7.2?topic=support-accessing-db2-call-level-interface"; } }

        /// <summary>
        /// The e-mail address for technical support regarding the platform.
        /// </summary>
   
        public override string PlatformTechnicalSupportEmailAddress { get { return null; } }

        /// <summary>
        /// The URL for technical support regarding the platform.
        /// </summary>
     
        public override string PlatformTechnicalSupportUrl { get { return null; } }

        /// <summary>
        /// The phone number for technical support regarding the platform.
        /// </summary>
   
        public override string PlatformTechnicalSupportPhoneNumber { get { return null; } }

        /// <summary>
        /// The Discord Technical Support Community URL regarding the platform.
        /// </summary>
     
        public override string PlatformTechnicalSupportDiscordCommunity { get { return null; } }

        /// <summary>
        /// The URL for the platform's marketplace seller .
        /// </summary>
        
        public override string PlatformMarketplaceUrl { get { return null; } }

        /// <summary>
        /// The URL for the functional information about the platform.
        /// </summary>
      
        public override string PlatformFunctionalDocumentationURL { get { return null; } }

        /// <summary>
        /// The e-mail address for functional support regarding the platform.
        /// </summary>
        
        public override string PlatformFunctionalSupportEmailAddress { get { return null; } }

        /// <summary>
        /// The URL for functional support regarding the platform.
        /// </summary>
        
        public override string PlatformFunctionalSupportUrl { get { return null; } }

        /// <summary>
        /// The phone number for functional support regarding the platform.
        /// </summary>
        
        public override string PlatformFunctionalSupportPhoneNumber { get { return null; } }

        /// <summary>
        /// The Discord Functional Support Community URL regarding the platform.
        /// </summary>
        
        public override string PlatformFunctionalSupportDiscordCommunity { get { return null; } }

        /// <summary>
        /// The default e-mail address or user code for logging.
        /// </summary>
        
        public override string DefaultUserLogonCode { get { return _defaultUserLogonCode; } }

        /// <summary>
        /// The default password for logging into the cloud app.
        /// </summary>
        
        public override string DefaultPassword { get { return _defaultPassword; } }

        /// <summary>
        /// The editability of the user logon / e-mail property.
        /// </summary>
        
        public override Editability UserLogonCodeMode { get { return _emailEditability; } }

        /// <summary>
        /// The editability of the password property.
        /// </summary>
        
        public override Editability PasswordMode { get { return _passwordEditability; } }

        /// <summary>
        /// The default connection ID for filling settings like logoncode, password and tenant.
        /// </summary>
        
        public override Guid DefaultConnectionId { get { return _defaultConnectionId; } }

        /// <summary>
        /// The label for the e-mail / user code property.
        /// </summary>
        
        public override string UserLogOnCodeLabel { get { return _emailLabel; } }

        /// <summary>
        /// The label for the Password.
        /// </summary>
        
        public override string PasswordLabel { get { return _passwordLabel; } }

        /// <summary>
        /// The hint for the signin password.
        /// </summary>
        
        public override string PasswordHint { get { return _passwordHint; } }

        /// <summary>
        /// The icon resource name relative to the DataProviders folder, ending in &quot;16.png&quot;. Use null for unavailable.
        /// </summary>
        
        public override string IconResourceName16 { get { return _iconResourceName16; } }

        /// <summary>
        /// The icon resource name relative to the DataProviders folder, ending in &quot;32.png&quot;. Use null for unavailable.
        /// </summary>
        
        public override string IconResourceName32 { get { return _iconResourceName32; } }

        /// <summary>
        /// The hint for providing feedback on the User Code / Login.
        /// </summary>
        
        public override string UserLogonCodeHint { get { return _userLogonCodeHint; } }

        /// <summary>
        /// The URL of more documentation about the Provider.
        /// </summary>
     
        public override string DocumentationURL { get { return _DocumentationURL; } }

        /// <summary>
        /// The URL used for downloading the enablement kit.
        /// </summary>
        
        public override string DownloadImplementationURL { get { return _DownloadImplementationURL; } }

        /// <summary>
        /// The optional key/value connection properties.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <returns>Dictionary with optional connection properties.</returns>
       
        protected override Dictionary<string, ConnectionStringSetting> GetOptionalConnectionStringProperties(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Holds the single optional setting below, keyed by its own name.
            var result = new Dictionary<string, ConnectionStringSetting>(1);
            
            // The fetch buffer size defaults to "1M".
            var fetchBufferSize = new ConnectionStringSetting(
                "FetchBufferSize",
                "1M",
                null);
            
            result.AddSafe(
                owner,
                executionOptions,
                fetchBufferSize.Key,
                fetchBufferSize);
            
            return result;
        }

        /// <summary>
        /// Allowed keywords for user logon code in a connection string.
        /// </summary>
        protected override string[] AllowedUserLogonCodeConnectionStringAttributes => new[]
            {"User ID", "UID"};

        /// <summary>
        /// Allowed keywords for password logon code in a connection string.
        /// </summary>
        protected override string[] AllowedPasswordConnectionStringAttributes => new[]
            {"Password", "PWD"};

        /// <summary>
        /// Maximum length of the total index entry.
        /// </summary>
        protected override int IndexEntryMaxBytes =>
                1000;

        /// <summary>
        /// Prefix character to use for queries.
        /// </summary>
        public override char SqlPrefixParameter =>
            ':';

        /// <summary>
        /// Wildcard character to use for LIKE operations.
        /// </summary>
        
        
        public override char SqlLikeWildcardCharacter =>
            '%';

        /// <summary>
        /// The virtual index column name for selecting on technical (hexadecimal) ordering/indexing.
        /// </summary>
        
        public override string VirtualIndexColumnName => "bribetra$idx$";

        /// <summary>
        /// Whether a version is allowed to be used in production. When not, the tenant checkbox will be unchecked and read-only when
        /// production is checked.
        /// </summary>
        /// <see cref="CanUseProductionTenant" />
        
        public override bool IsProductionUseAllowed =>
            true;

        /// <summary>
        /// Whether the data source is a public source (or perhaps an offline one). <br />
        /// Used for the sole purpose of providing guidelines usage.<br />
        /// Public sources are descendants of PublicDataSourceProviderBase.
        /// </summary>
        public override bool IsPublicDataSource =>
            false;

        /// <summary>
        /// Whether this distribution is the community edition.
        /// </summary>
        public override bool IsCommunityEdition =>
                false;

        /// <summary>
        /// Whether the provider only allows for a maximum of 8 joins.
        /// </summary>
        public override bool IsInfluencerMaximumNumberOfJoins =>
            true;

        
        /// <summary>
        /// Method for having the narrow integer data types be widened to capture oeverflow during summation.
        /// </summary>
        /// <returns>True and target data type when the specified types should be widened to the also specified target.</returns>
        protected override ( bool, string) GetWideningForSumOfNarrowIntegral()
        {
            // Sums over narrow integer types are computed as bigint. For example, adding many
            // smallint values past 32767 does not overflow.
            return (true, "bigint");
        }

        /// <summary>
        /// The Microsoft ADO.NET driver factory name.
        /// </summary>
        
        public override string ProviderInvariantName =>
            "IBM.Data.DB2";

        /// <summary>
        /// The Provider factory type name.
        /// </summary>
        
        public override string ProviderFactoryTypeName => "IBM.Data.DB2.DB2Factory";

        /// <summary>
        /// The assembly name with full type name to use for adding the provider to Microsofts .NET ADO.NET infrastructure.
        /// </summary>
        
        public override string AssemblyFullName =>
            "IBM.Data.DB2, Culture=neutral, PublicKeyToken=7c307b91aa13d208";

        /// <summary>
        /// The assembly name to use for adding the provider to Microsofts .NET ADO.NET infrastructure.
        /// </summary>
        
        public override string AssemblyName =>
            "IBM.Data.DB2";

        /// <summary>
        /// The provider friendly name.
        /// </summary>
        
        public override string ProviderFriendlyName =>
            "IBM DB2 Data Provider for .NET";

        /// <summary>
        /// The provider description.
        /// </summary>
        
        public override string ProviderDescription =>
            "IBM DB2 Data Provider for .NET";

        #endregion

        #region Methods

        /// <summary>
        /// Registers the metadata of the data container.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="connection">Open connection used for GetDataContainerMetadata().</param>
        /// <param name="dataContainerMetadata">Data container metadata to fill. Notice: <br />
        /// for cloud applications, GetDataContainerMetadata() is called; <br />
        /// that is called doesn't call this method to avoid infinite recurse.
        /// </param>
        
        protected override void RegisterDataContainerMetadata(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IConnection connection,
            DataContainerMetadata dataContainerMetadata)
        {
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            // The base registration runs even without a connection. The DB2 dictionary is read
            // only when a connection exists.
            if (connection == null) { return; }

            // Errors are collected per row so that one bad row does not stop the remaining tables
            // from being registered. Rows that succeed stay added even if the exception below is
            // thrown.
            var exceptions = new List<Exception>();

            using (var dt = GetDataDictionaryTablesTable(owner, executionOptions, sqlExecutionStep, connection))
            {
                foreach (DataRow dataRow in dt.Rows)
                {
                    try
                    {
                        string tableCatalog = Convert.ToString(dataRow["table_catalog"]);
                        string tableSchema = Convert.ToString(dataRow["table_schema"]);
                        string tableName = Convert.ToString(dataRow["table_name"]);
                        string tableType = Convert.ToString(dataRow["table_type"]);

                        // The type is lowercased so the switch below matches whatever case the
                        // dictionary returns. Empty becomes null, and any type not listed keeps
                        // its lowercased value.
                        tableType = String.IsNullOrEmpty(tableType)
                            ? null
                            : tableType.ToLower();

                        // All DB2 table-like kinds collapse into "table", both view kinds into
                        // "view", and alias and nickname into "tableorviewsynonym".
                        switch (tableType)
                        {
                            case "table":
                                case "created temporary table":
                            case "hierarchy table":
                            case "detached table":
                            case "materialized query table":
                            case "typed table":
                                tableType = "table";
                                break;

                            case "view":
                            case "typed view":
                                tableType = "view";
                                break;

                            case "alias":
                            case "nickname":
                                tableType = "tableorviewsynonym";
                                break;
                        }

                        // Builds catalog-schema-name joined by dashes, for example
                        // "CAT-SCH-ORDERS".
                        var aliasInDataDictionary = tableCatalog
                                                        + "-" + tableSchema
                                                        + "-" + tableName;

                        // Only the bare table name is escaped here, not the qualified name.
                        var databaseTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableName, false, false);
      
                        var objectDefinition = new ObjectDefinition(
                            owner,
                            executionOptions,
                            tableCatalog,
                            tableSchema,
                            tableName,
                            tableType,
                            null,
                            databaseTableName,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            true,
                            false,
                            false,
                            false,
                            null,
                            null,
                            null,
                            true,
                            aliasInDataDictionary,
                            null,
                            null,
                            null,
                            null,
                            null);

                        dataContainerMetadata.Add(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                            objectDefinition);
                    }
                    catch (Exception e)
                    {
                        // Attaches the dictionary table's column labels to help diagnose rows
                        // whose shape differs from what is expected.
                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-db2-tables-columns", SqlUtility.GetDataTableColumnLabels(dt));
                        exceptions.Add(e);
                    }
                }

                // A single exception is thrown after all rows have been processed, carrying every
                // collected row failure.
                if (exceptions.Count != 0)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenidr001", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_gpr_could_not_load_metadata_dot"),
                        innerException: ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, exceptions));
                }
            }
        }

        /// <summary>
        /// Override for the object metadata retrieving because of the strangeness in the results of SchemaOnly retrieving to get top 0
        /// rows. Some of the results are twice the columns, such as for PostgreSQL.<br />
        /// See also GetObjectMetadataInline.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="connection">Connection to the database.</param>
        /// <param name="objectSpecifications">List of qualified object specifications.</param>
        /// <param name="raiseErrorIfNotFound">Whether or not to raise an error when an object is not found.</param>
        /// <returns>A dictionary with table name as key and database columns as value.</returns>
        
        protected override DataContainerColumnMetadata GetObjectMetadata(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Connection connection,
            IEnumerable<ObjectSpecification> objectSpecifications,
            bool raiseErrorIfNotFound)
        {
            var dataContainerColumnMetadata = new DataContainerColumnMetadata();

            // A null connection gives an empty result with only a trace entry, instead of an
            // exception.
            if (connection == null)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Not connected.", "itgenidr004", LoggingLevel.Debug);
            }
            else
            {
                var ndbconn = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);

                if (ndbconn == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenidr007", "Database connection is null.");
                }

                foreach (var objectSpecification in objectSpecifications)
                {
                    var fromTable = SplitObjectName(owner, executionOptions, objectSpecification);

                    var catalog = fromTable.catalogName;
                    var schema = fromTable.schemaName;
                    var name = fromTable.objectName;

                    ObjectDefinition objectDefinition = null;

                    GetPartitionsCached(owner, executionOptions, sqlExecutionStep, true, true);

                    // The restriction array follows the ADO.NET "Columns" schema collection order:
                    // catalog, schema, table, column. The null fourth entry leaves column names
                    // unfiltered, so all columns of the table are returned.
                    using (var dt = ndbconn.GetSchema("Columns",
                        new string[] { catalog, schema, name, null}))
                    {
                        var dataTypeIdentifiers = new [] {"data_type_name", "datatype" };

                        string nameDataTypeIdentifier = null;

                        foreach (var dataTypeIdentifier in dataTypeIdentifiers)
                        {
                            // The type column may carry either name. The first name whose column
                            // index is greater than 0 is chosen, and the search stops there.
                            if (dt.Columns.IndexOf(dataTypeIdentifier) > 0)
                            {
                                nameDataTypeIdentifier = dataTypeIdentifier;
                                break;
                            }
                        }

                        if (dt.Rows.Count > 0)
                        {
                            // The restrictions select a single table, so the table_name of the
                            // first row names the table for every row in dt.
                            DataRow firstColumn = dt.Rows[0];
                            string catalogName = Convert.ToString(firstColumn["table_catalog"]);
                            string schemaName = Convert.ToString(firstColumn["table_schema"]);
                            string objectName;

                            string simpleTableName = Convert.ToString(firstColumn["table_name"]);

                            // The lock key is built from catalogName, schemaName and the table
                            // name. For example, table ORDERS in schema SCH of catalog CAT gives
                            // "ibm-retrieve-metadata-CAT.SCH.ORDERS". string.Intern
                            // makes every thread that builds the same key lock on one shared
                            // string instance, so two lookups of the same table run one after the
                            // other.
                            lock (string.Intern("ibm-retrieve-metadata-" + catalogName + "." + schemaName + "." + simpleTableName))
                            {
                                if (objectDefinition == null)
                                {
                                    // The lookup key has catalog, schema and table name, so the
                                    // existing definition is found by its qualified name.
                                    var n = new ObjectSpecification(catalogName, schemaName, simpleTableName);

                                    objectDefinition =
                                        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection).
                                            GetObjectDefinitionByObjectSpecification( owner, executionOptions, sqlExecutionStep, n);

                                    if (objectDefinition == null)
                                    {
                                        // No registered definition exists for this table, so a
                                        // "table" definition is built here. It is added to the
                                        // shared container metadata so that later lookups find it
                                        // instead of creating it again.
                                        objectDefinition = new ObjectDefinition(
                                            owner,
                                            executionOptions,
                                            catalogName,
                                            schemaName,
                                            simpleTableName,
                                            "table",
                                            null,
                                            GetCallSafeTableName(owner, executionOptions, sqlExecutionStep, objectSpecification, false),
                                            null,
                                            null,
                                            null,
                                            null,
                                            null
                                        );
                                        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection).Add(owner, executionOptions, sqlExecutionStep, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), objectDefinition);
                                    }

                                    // Each table appears in the returned metadata once, under its
                                    // fully qualified name.
                                    dataContainerColumnMetadata.AddSafe(owner, executionOptions, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), objectDefinition);
                                }

                                var intraTableOrdinalNumber = 0;

                                foreach (DataRow dataRow in dt.Rows)
                                {
                                    try
                                    {
                                        objectName = Convert.ToString(dataRow["column_name"]);
                                        string originalDatabaseDataType = Convert.ToString(dataRow[nameDataTypeIdentifier]);
                                        string databaseDataType = originalDatabaseDataType;
                                        
                                        try
                                        {
                                            // The type is lowercased so the .NET type mapping sees
                                            // one case. A null or empty type stays null and gets
                                            // no .NET type.
                                            databaseDataType = String.IsNullOrEmpty(databaseDataType)
                                                ? null
                                                : databaseDataType.ToLower();

                                            string dotNetDataType = null;

                                            if (!String.IsNullOrEmpty(databaseDataType))
                                            {
                                                dotNetDataType = DotnetDataType.DatabaseDataTypeToDotnetDataType(owner, executionOptions, databaseDataType, null, false);
                                            }
  
                                            // Only base tables accept inserts and user changes.
                                            // Columns of views, synonyms and unmapped types are
                                            // marked read-only.
                                            var influencesInsert = objectDefinition.TableType == "table";
                                            
                                            var databaseColumn = new DatabaseColumn(
                                                owner,
                                                executionOptions,
                                                intraTableOrdinalNumber++,
                                                objectName,
                                                dotNetDataType,
                                                databaseDataType)
                                            {
                                                InfluencesInsert = influencesInsert,
                                                UserChangeable = influencesInsert,
                                                OriginalDatabaseDataType = originalDatabaseDataType
                                            };
                                            
                                            objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
                                                .AddOrComplete(owner, executionOptions, databaseColumn);
                                        }
                                        catch (Exception e)
                                        {
                                            // Tags the failing exception with the column, table,
                                            // schema and catalog before rethrowing. The natural
                                            // key has the form "table.column", for example
                                            // "ORDERS.ID".
                                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-db2-columns-column-name", objectName);
                                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-db2-columns-table-name", simpleTableName);
                                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-db2-columns-schema-name", schemaName);
                                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-db2-columns-catalog-name", catalogName);
                                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", simpleTableName + "." + objectName);
                                            throw;
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // The outer handler adds the schema table's column labels,
                                        // so a failure caused by an unexpected row layout can be
                                        // diagnosed.
                                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-db2-columns-columns", SqlUtility.GetDataTableColumnLabels(dt));
                                        throw;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // When no columns are returned, the table is either reported as an
                            // error or silently left out of the result, depending on the caller's
                            // flag.
                            if (raiseErrorIfNotFound)
                            {
                                var fromTableEncoded = objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                                throw new DraritixSystemException(owner, executionOptions, "itgenidr002", "The columns of the table '" + fromTableEncoded + "' could not be determined.",
                                    tableName: fromTableEncoded);
                            }
                        }
                    }
                }
            }

            return dataContainerColumnMetadata;
        }

        /// <summary>
        /// Whether multiple selected partitions are allowed for a between or IN specification.
        /// </summary>
        
        public override bool SupportsPartitions =>
            false;

        /// <summary>
        /// Whether no selected partiton is supported, aka force windows.
        /// </summary>
        
        public override bool SupportsNoSelectedPartitions =>
            false;

        /// <summary>
        /// Whether multiple selected partitions are allowed for a between or IN specification.
        /// </summary>
        
        public override bool SupportsMultipleSelectedPartitions =>
            false;

        /// <summary>
        /// Gets partitions, ignoring the possiblly present cache.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Execution step.</param>
        /// <param name="failWhenPartitionListNotAvailable">Fail when partition information is not returned by the owner. Note that empty partition list indicates no partition support by the database.</param>
        /// <returns>Result and partition information.</returns>
        public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            bool failWhenPartitionListNotAvailable)
        {
            // DB2 is treated as unpartitioned, so no partition lists are returned.
            var result = new PartitionInfo(owner, executionOptions, Manager, this, null, null);

            return (ActionResultStatus.Successful, result);
        }

        /// <inheritdoc />
        protected override PartitionInfo GetPartitionsFromConnection(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IConnection connection)
        {
            // A connection is required even though it is not read here.
            if (connection == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenidr003", "Missing connection.");
            }

            return new PartitionInfo(owner, executionOptions, Manager, this, null, null);
        }

        /// <inheritdoc />
        protected override string GetCurrentPartition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection)
        {
            // There is never a current partition, but a connection is still required.
            if (connection == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenidr003", "Missing connection.");
            }

            return null;
        }

        /// <inheritdoc />
        protected override UserInformation GetClientInfo(GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
        {
            if (connection != null && GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection).
                    State == ConnectionState.Open)
            {
                try
                {
                    using (var cmd = CreateCommand(owner, executionOptions, sqlExecutionStep, connection, executionOptions.TimeoutSec))
                    {
                        // Returns one row holding the client IP address, the current user, and the
                        // version as "service_level - fixpack_num".
                        cmd.CommandText = @"select client_ipaddr ip, current user logoncode, vi.service_level || ' - ' || vi.fixpack_num version from table(sysproc.env_get_inst_info()) vi";

                        DraritixTrace.WriteLine(owner, executionOptions, "Execute SQL command: " + cmd.CommandText, "itgenidr005", LoggingLevel.Debug);

                        using (var scope = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "READ", cmd.CommandText, null, null, "Session environment"))
                        {
                            var dbRowCount = 0L;

                            try
                            {
                                using (var dr = cmd.ExecuteReader())
                                {
                                    // Only the first row is read. When there is no row, the
                                    // session fields are reset to null.
                                    if (dr.Read())
                                    {
                                        dbRowCount++;

                                        IPAddress.TryParse(dr.GetString(0), out var ipAddress);
                                        ClientIpV6Address = ipAddress?.MapToIPv6();
                                        DbSessionUser  = dr.GetString(1);

                                        SetDatabaseVersion(owner, executionOptions, dr.GetString(2));
                                    }
                                    else
                                    {
                                        ClientIpV6Address = null;
                                        DbSessionUser = null;
                                        SetDatabaseVersion(owner, executionOptions,null);
                                    }
                                }
                            }
                            catch (Exception dbException)
                            {
                                // Records the failure and the row count in the IO scope before
                                // rethrowing. The outer catch then absorbs the rethrown exception.
                                scope.Complete(owner, executionOptions, false, dbException.GetAllMessages(owner, executionOptions), dbException.GetMessageCode(owner, executionOptions, "itgenidr006"), dbRowCount);

                                throw;
                            }

                            scope.Complete(owner, executionOptions, true, null, null, dbRowCount);
                        }
                    }
                }
                catch (Exception)
                {
                    // Every failure in the query is swallowed. Session fields that were not yet
                    // assigned keep their previous values, and the method continues to the
                    // fallback below.
                    DraritixTrace.WriteLine(owner, executionOptions, "Ignore exception, might not be supported on the connected database version.", "itgenidr006", LoggingLevel.Debug);
                }
            }

            // When the session user is null or empty, the configured logon code is used instead.
            var userLogOnCode = DbSessionUser;

            if (String.IsNullOrEmpty(userLogOnCode))
            {
                userLogOnCode = GetUserLogOnCode(owner, executionOptions);       
            }
            
            return new UserInformation
                (owner, executionOptions, null, userLogOnCode,
                GetUserLanguage(owner, executionOptions, sqlExecutionStep, connection));
        }

        /// <inheritdoc />
        protected override string GetUserLanguage(GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
        {
            // The session language is always reported as English.
            return "en";
        }


        /// <inheritdoc />
        protected override string GetDataContainerId(GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
        {
            // The current server name from the one-row dummy table identifies the data container.
            return DataBasicUtility.ConvertToString(
                owner,
                executionOptions,
                RetrieveSimpleScalar(owner,
                    executionOptions,
                    sqlExecutionStep,
                    connection,
                    "select current server from sysibm.sysdummy1",
                    null,
                    "sysibm.sysdummy1"));
        }

        /// <inheritdoc />
        protected override string GetDatabaseVersion(GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
        {
            // Cross-joins three environment table functions into a single text value of the form
            // "level - fixpack (product release on os version.release)".
            return
                DataBasicUtility.ConvertToString(
                owner,
                executionOptions,
                RetrieveSimpleScalar(owner,
                    executionOptions,
                    sqlExecutionStep,
                    connection,
                    "select inst.service_level || ' - ' || inst.fixpack_num || ' (' || prod.installed_prod_fullname || ' ' || prod.prod_release || ' on ' || sys.os_name || ' ' || sys.os_version || '.' || sys.os_release || ')' version from table(sysproc.env_get_inst_info()) inst, table(sysproc.env_get_prod_info()) prod, table(sysproc.env_get_sys_info()) sys",
                    null,
                    "sysproc.env_get_inst_info"));
        }

        /// <inheritdoc />
        protected override string GetDatabaseVersionNumber(GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
        {
            // No numeric version is provided, only the text version.
            return null;
        }

        /// <inheritdoc />
        protected override int GetSessionTimeUtcOffsetSeconds(GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
        {
            // The session is always reported as UTC, with an offset of 0 seconds.
            return 0;
        }

        /// <summary>
        /// Maximum length of an identifier.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <returns>Length in number of characters.</returns>
        public override int GetSqlIdentifierMaximumLength(GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Any configured maximum is capped at 128. For example, 200 gives 128 and 30 stays 30.
            if (SqlIdentifierMaximumLength.HasValue)
            {
                return Math.Min(128,
                    SqlIdentifierMaximumLength.Value);
            }

            return 128;
        }

        /// <summary>
        /// Initializations done after reuse of a pooled connection.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="connection">Connection to (re-)initialize.</param>
        public override bool OnAfterPooledConnectionLogin(GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection)
        {
            // If the base login fails, no event handler is attached and false is returned.
            if (!base.OnAfterPooledConnectionLogin(owner, executionOptions, sqlExecutionStep, connection))
            {
                return false;
            }

            var nativeConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);
            // The InfoMessage event is looked up by reflection, so this provider has no
            // compile-time reference to the DB2 driver assembly. If the native connection is null
            // or has no such event, nothing is hooked and login still succeeds.
            var nativeConnectionInfoMessageEvent = nativeConnection?.GetType().GetEvent("InfoMessage");

            if (nativeConnectionInfoMessageEvent != null)
            {
                // One delegate is created per provider instance and reused for every connection it
                // hooks. RemoveEventHandler in OnBeforeClose matches by delegate equality, so the
                // same delegate that was added must be the one removed.
                if (_handler == null)
                {
                    _handler = CreateHandler(
                        nativeConnectionInfoMessageEvent.EventHandlerType,
                        Callback);
                }

                // CreateHandler returns null when the event signature does not fit. In that case
                // nothing is attached.
                if (_handler != null)
                {
                    nativeConnectionInfoMessageEvent.AddEventHandler(nativeConnection, _handler);
                }
            }

            return true;
        }

        private static Delegate CreateHandler(Type eventHandlerType, Action<object, EventArgs> handler)
        {
            // Accepts only an Invoke signature with exactly two parameters whose second parameter
            // is EventArgs or derives from it. Any other shape returns null, and no handler is
            // attached.
            var parameters = eventHandlerType?.GetMethod("Invoke")?.GetParameters();
            if (eventHandlerType == null || parameters == null || parameters.Length != 2 ||
                !typeof(EventArgs).IsAssignableFrom(parameters[1].ParameterType))
                return null;

            // Binds the instance method Callback, with handler.Target as its instance, to the
            // driver's own event delegate type. This works because the sender is received as
            // object and the driver's args type derives from EventArgs, so the method's parameters
            // are assignable from the delegate's.
            return Delegate.CreateDelegate(eventHandlerType, handler.Target, handler.Method);
        }

        private void Callback(object sender, EventArgs args)
        {
            // The "Errors" property is read by reflection and accepted as any IEnumerable. If the
            // property is absent or not enumerable, no message is registered.
            var messages = (args.GetType().GetProperty("Errors")?.GetValue(args) as IEnumerable);

            if (messages != null)
            {
                foreach (var message in messages)
                {
                    if (message != null)
                    {
                        var messageType = message.GetType();
                        var messageText =
                            messageType.GetProperty("Message")?.GetValue(message) as string;
                        var sqlState = messageType.GetProperty("SQLState")?.GetValue(message) as string;
                        // Uses the invariant culture so a numeric native error such as -1234
                        // formats the same under any thread culture. A missing property gives a
                        // null value, which Convert.ToString turns into an empty string.
                        var nativeError = Convert.ToString(messageType.GetProperty("NativeError")?.GetValue(message), System.Globalization.CultureInfo.InvariantCulture);

                        // The callback has no access to the owner or options of the current call,
                        // so the static state is used instead. Every message is registered as
                        // Info, whatever severity the driver reports.
                        var msg = new DatabaseMessage(
                            _sGlobalState,
                            _sExecutionOptions,
                            DatabaseMessageType.Notification,
                            sqlState,
                            nativeError,
                            messageText);

                        RegisterDatabaseMessage(_sGlobalState, _sExecutionOptions, msg);
                    }
                }
            }
        }

        /// <inheritdoc />
        public override void OnBeforeClose(
            GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IConnection connection)
        {
            // Base close logic runs first, then the InfoMessage handler is detached.
            base.OnBeforeClose(
                owner,
                executionOptions,
                sqlExecutionStep,
                connection);

            var nativeConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);
            var nativeConnectionInfoMessageEvent = nativeConnection?.GetType().GetEvent("InfoMessage");

            // Detaching happens only when both the event and the shared delegate exist.
            if (nativeConnectionInfoMessageEvent != null && _handler != null)
            {
                nativeConnectionInfoMessageEvent.RemoveEventHandler(nativeConnection,
                    _handler);
            }
        }
        #endregion

        #region Constants and read-only fields

        /// <summary>
        /// Set on the first pooled login that finds an InfoMessage event, and shared afterwards by
        /// every connection this instance hooks.
        /// </summary>
        private Delegate _handler = null;
        private readonly string _documentation = HelperProvider.GetSharedResourceAsString("IbmDb2Udb.md");
        private readonly Guid _defaultConnectionId = Guid.Parse("0E614B44-EC32-4405-9CED-AB0538B12D2D");
        private readonly Editability _emailEditability = Editability.Auto;
        private readonly Editability _passwordEditability = Editability.Auto;
        private readonly string _defaultUserLogonCode = null;
        private readonly string _defaultPassword = null;
        private readonly string _emailLabel = "{res:fenladex_ibm_db2_logon_code}";
        private readonly string _passwordLabel = "{res:fenladex_ibm_db2_password}";
        private readonly string _passwordHint = "{res:fenladex_ibm_db2_password_hint}";
        private readonly string _iconResourceName16 = "db2_16.png";
        private readonly string _iconResourceName32 = "db2_32.png";
        private readonly string _userLogonCodeHint = "{res:fenladex_ibm_db2_logon_code_hint}";
        private readonly string _DocumentationURL = "{res:fenladex_ibm_db2_provider_docs}";
        private readonly string _DownloadImplementationURL = "{res:fenladex_ibm_db2_provider_download}";

        #endregion

        /// <summary>
        /// Created once per AppDomain and shared by all provider instances, for use in the
        /// InfoMessage callback.
        /// </summary>
        private static readonly GlobalState _sGlobalState =
            GlobalState.ForAuto("IbmDb2Provider", "_owner");

        /// <summary>
        /// Static field initializers run in textual order, and this one reads _sGlobalState.
        /// _sGlobalState must therefore stay declared above this field.
        /// </summary>
        private static readonly ExecutionOptions _sExecutionOptions =
            ExecutionOptions.GetDefaultExecutionOptions(_sGlobalState, null, null, false, "_executionOptions");

        private static readonly DateTime ReleaseDate = 
            new DateTime(2018, 12, 28);

        private static readonly DateTime ProductionModeDate =
            new DateTime(2018, 12, 28);
    }
}
