using Draritix.Data.Providers.Swagger.File;

namespace Draritix.Data.Providers.Swagger.BigData
{
    /// <summary>
    /// A provider reading directories of JSON files as tables described by a Swagger specification.
    /// </summary>
    /// <remarks>
    /// Instantiates this provider.
    /// </remarks>
    /// <param name="owner">Owner within which to check for a view.</param>
    /// <param name="executionOptions">Execution options for e.g. logger.</param>
    /// <param name="sqlExecutionStep">Detailed information for thread for debugging.</param>
    public class SwaggerBigDataFileProvider(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep
        ) : SwaggerFileProvider(
            owner,
            executionOptions,
            sqlExecutionStep)
    {
        /// <summary>
        /// Exposed statically so the figures can be read without an instance. The instance property
        /// below returns the same table.
        /// </summary>
        public static StaticThroughputTable StaticThroughputOfSwaggerBigDataFileProvider
            => StaticThroughputHolder.Table;

        public override StaticThroughputTable StaticThroughput => StaticThroughputOfSwaggerBigDataFileProvider;

        private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2025, 03, 13);
        private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2025, 03, 13);

        /// <summary>
        /// The table is created once and shared by every provider instance.
        /// </summary>
        private static class StaticThroughputHolder
        {
            internal static readonly StaticThroughputTable Table = new StaticThroughputTable(new StaticThroughputFigures(8d, 84800, 7500, 25900), "");
        }

        /// <summary>
        /// This is the catalog for the tables when one specification is configured. The
        /// documentation text below describes a catalog per specification when there are several.
        /// </summary>
        private const string StandaloneCatalog = "BigData";

        protected override string MainCatalog => StandaloneCatalog;

        /// <summary>
        /// The tables come from the configured specification rather than from the driver, so the
        /// data model is not fixed.
        /// </summary>
        public override bool IsDataModelStatic => false;

        protected override DuplicateRowHandlingMode GetDuplicateRowHandlingModeUlt(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition)
        {
            // When no mode is forced, GetValueOrDefault yields the enum's zero value. The object
            // definition is not consulted, so every table gets the same mode.
            return GetForcedDuplicateRowHandlingMode(owner, executionOptions).GetValueOrDefault();
        }

        /// <summary>
        /// Indicates whether the implementation should use System.Text.Json and not Newtonsoft.Json.
        /// </summary>
        public override bool UseSystemTextJson => true;

        /// <summary>
        /// Indicates whether the implementation should use JsonDocument and not JObject.
        /// </summary>
        public override bool UseJsonDocument => true;

        /// <summary>
        /// The name of the database driver.
        /// </summary>
        public override string Name => "BigDataJson";

        /// <summary>
        /// The display name of the database driver, e.g. for the configuration.
        /// </summary>
        public override string DisplayName => "Big Data JSON";

        /// <summary>
        /// The short name of the database driver, used in the command line.
        /// </summary>
        public override string ShortName => "bdjson";

        /// <summary>
        /// The abbreviation used in the idetifiers JSON handling.
        /// </summary>
        public override string Abbreviation => "bdn";

        /// <summary>
        /// Description of this driver for documentation purposes.
        /// </summary>
        public override string Description => "{res:fenladex_big_data_json_provider_description}"; // FENLADEX_BIG_DATA_JSON_PROVIDER_DESCRIPTION

        /// <summary>
        /// Notes about this driver for documentation purposes.
        /// </summary>
        public override string Documentation => "What the driver reads\nThe driver reads a directory of JSON files as a set of tables. Every file holds one record per line (NDJSON) or one record as a whole file, plain or compressed with gzip or Zstandard; a file of a million records is read record by record and never held whole. Which tables exist and which columns they have is stated by an OpenAPI specification, not guessed from the data, so a column keeps its name and its data type however few files hold a value for it.\n\nSetting up a connection\nThe directory is named in 'directories' and the specification in 'swagger-specification-files'. With 'recurse-directories' the directories under it are read as well, which is how a folder per day or per machine is read as one table. 'extension' says which names are data, by default '*.*json,*.*json.gz,*.*json.zst'.\n\nSeveral specifications are named in 'swagger-specification-files' separated by a comma. One specification places its tables in the catalog 'BigData'. With several, each specification gets a catalog of its own, named after the file name without the extension and without a trailing 'swagger' or 'openapi': 'csLogging.swagger.json' gives the catalog 'CsLogging'. When two specifications share that name, both catalogs are named after the full path of the file instead. In both names, every character other than a letter, a digit or an underscore becomes an underscore.\n\nPartitions\nA first-level subdirectory which holds a data file is a partition, and the directory itself is one for the files in its root. Every table therefore starts with the columns 'partition', 'file_path', 'file_name' and 'file_row_number', which say where a row comes from. A statement confined to a partition never walks the other directories:\n\nuse ws253\nselect count(*) from Logging\n\nselect count(*) from Logging where partition in ('ws253', 'ws267')\nselect * from Logging where file_name like '%bridge%'\n\nA filter on 'partition', 'file_path' or 'file_name' chooses the files before one of them is opened.\n\nThe path of a table in the specification is a directory under 'directories': '/cs_logging' reads the folder 'cs_logging'. When that folder does not exist there but does exist within a partition, the table is read within every partition instead. With a folder per day holding a folder per table, one specification with a path per table then reads '/cs_logging' as the folder 'cs_logging' of every day, and the partition of a row is its day. Where both exist, the folder directly under 'directories' is read.\n\nA directory which holds no data file at all is one partition without rows, so that the connection opens; a data file which arrives later is read without opening it again.\n\nThe index\nA full read of a directory describes every file it read in an index beside the data, under 'index': one index file per directory which holds data files, so that the index of a directory which is finished never changes again. The index holds per file how many records it has and, per column, the smallest and the largest value, how many records hold no value, and either the values themselves or a filter over them. A later statement uses it to skip the files which cannot hold a matching record, and to answer a count, a smallest or a largest value without opening a file at all:\n\nselect count(*) from Logging\nselect min(OccurredUtc), max(OccurredUtc) from Logging\nselect count(*) from Logging where MessageCode = 'itgenlic125'\n\nFor a text column with up to 4,096 different values in a file, and for a number or a moment with up to 200, the index also counts the records which hold each value. A count of some values, and a grouping on such a column, on 'partition', 'file_path' or 'file_name', or on both, are then answered from the index as well:\n\nselect count(*) from Logging lgg where lgg.MessageCode in ('itgeneor773', 'itgeneor774')\nselect lgg.file_path, lgg.MessageCode, count(*) from Logging lgg where lgg.MessageCode like 'itgeneor77%' group by lgg.file_path, lgg.MessageCode\n\nA grouping is answered from the index up to the number of groups in 'group-by-pushdown-max-groups', 1,000 by default; 'System.FileIndexColumnValues' shows the records per value without that limit. Two filters which each hold for some records of a file only are not counted from the index, and the statement reads the files. A file which was described before the index counted is described again by the first count which needs it.\n\nA file which the index does not describe as it is now is described first and the answer follows from the index, so a directory which keeps growing costs a statement the files which arrived, not the whole collection. What the index holds is readable:\n\nselect * from System.FileIndexFiles\nselect * from System.FileIndexColumns where file_name = 'trace-001.ndjson.zst'\nselect * from System.FileIndexColumnValues where column_name = 'MessageCode'\nselect * from System.FileIndexBloomFilters\n\nThe index is maintained where the data is written to; with 'file-index-directory' it is kept elsewhere, for a directory which cannot be written to. 'file-index-maintain' and 'file-index-use' switch the writing and the reading of it, and 'file-index-budget-percentage' says how much of a file's contents its description may be worth, ten percent by default: a larger percentage keeps the value lists and filters which do the skipping, a smaller one keeps the bounds and little else. The columnar rendering a machine builds of an index to read it fast is kept per machine ('file-index-cache-directory', by default under the local application data), not beside the data, so that a synchroniser carries the index and not the rendering. Every read and write of an index file is a session I/O and a managed file action, so the Connection Monitor shows the index beside the files it stands for: the rows of a read are the files it describes, the bytes are what the read cost, and a read is from cache when this machine answered it without opening the index. A column which no record of a file carries is not described, and a statement which asks for a value in it skips the file.\n\nFiles which are not as expected\nA line which is not valid JSON is skipped with a warning while 'ignore-erroneous-records' is on, so one damaged line does not cost the other million; switched off, the statement fails on it. 'max-erroneous-files' says how many files may be unreadable before a statement fails. A file which holds several JSON records on one line is read as several records.\n\nWhat is read and what is not\nOnly the columns a statement names are built from a record and only the records which match its filters are handed to the engine, so a narrow statement over a wide record costs what it asks for. A count of rows asks for no column at all.";

        /// <summary>
        /// The URL of the root of the platform.
        /// </summary>
        public override string? PlatformTechnicalDocumentationURL => "https://cloud.vendor.example/product-manuals";

        /// <summary>
        /// Email address for the subscribed support organization.
        /// </summary>
        public override string? PlatformTechnicalSupportEmailAddress => null;

        /// <summary>
        /// URL for the online support forum.
        /// </summary>
        public override string? PlatformTechnicalSupportUrl => "https://forums.vendor.example";

        /// <summary>
        /// Phone number for the subscribed support organization.
        /// </summary>
        public override string? PlatformTechnicalSupportPhoneNumber => null;

        /// <summary>
        /// URL for the support Discord community.
        /// </summary>
        public override string? PlatformTechnicalSupportDiscordCommunity => null;

        /// <summary>
        /// URL for the online Draritix documentation.
        /// </summary>
        public override string? PlatformFunctionalDocumentationURL => "https://cloud.vendor.example/data-models";

        /// <summary>
        /// Email address for the subscribed support organization.
        /// </summary>
        public override string? PlatformFunctionalSupportEmailAddress => null;

        /// <summary>
        /// URL for the online support forum.
        /// </summary>
        public override string? PlatformFunctionalSupportUrl => "https://forums.vendor.example";

        /// <summary>
        /// Phone number for the subscribed support organization.
        /// </summary>
        public override string? PlatformFunctionalSupportPhoneNumber => null;

        /// <summary>
        /// URL for the support Discord community.
        /// </summary>
        public override string? PlatformFunctionalSupportDiscordCommunity => null;

        /// <summary>
        /// The URL for marketplace component installation.
        /// </summary>
        public override string? PlatformMarketplaceUrl => null;

        /// <summary>
        /// The default user logon code.
        /// </summary>
        public override string? DefaultUserLogonCode => null;

        /// <summary>
        /// The default password.
        /// </summary>
        public override string? DefaultPassword => null;

        /// <summary>
        /// Indicates whether user represented by the logon code should be or is editable.
        /// </summary>
        public override Editability UserLogonCodeMode => Editability.Hidden;

        /// <summary>
        /// Indicates whether user represented by the password should be or is editable.
        /// </summary>
        public override Editability PasswordMode => Editability.Hidden;

        /// <summary>
        /// The default connection identification.
        /// </summary>
        /// <remarks>
        /// Each connection must have its own, unique identification.
        /// </remarks>
        public override Guid DefaultConnectionId => new("35F418C3-BDF4-4C5F-B753-64D91C0A1697");

        /// <summary>
        /// Label for producing the interface element expressing the user logon code in connection dialogs.
        /// </summary>
        public override string? UserLogOnCodeLabel => null;

        /// <summary>
        /// Label for producing the interface element expressing the password in connection dialogs.
        /// </summary>
        public override string? PasswordLabel => null;

        /// <summary>
        /// Hint for producing the interface element expressing the password in connection dialogs.
        /// </summary>
        public override string? PasswordHint => null;

        /// <summary>
        /// The icon to be used for the view showing these connections.
        /// </summary>
        public override string IconResourceName16 => "big_data_json_16.png";

        /// <summary>
        /// The icon to be used for the view showing these connections.
        /// </summary>
        public override string IconResourceName32 => "big_data_json_32.png";

        /// <summary>
        /// Hint for producing the interface element expressing the user logon code in connection dialogs.
        /// </summary>
        public override string? UserLogonCodeHint => null;

        /// <summary>
        /// URL for the documentation of the implementing class.
        /// </summary>
        public override string? DocumentationURL => null;

        /// <summary>
        /// URL for the implementation build.
        /// </summary>
        public override string? DownloadImplementationURL => null;

        /// <summary>
        /// The group identification.
        /// </summary>
        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

        /// <summary>
        /// The group name.
        /// </summary>
        public override string DiscoveryGroupName => "{res:fenladex_business_apps}";// FENLADEX_BUSINESS_APPS

        /// <summary>
        /// The order used in the discovery service.
        /// </summary>
        public override int DiscoveryGroupSortingOrder => 3000;

        /// <summary>
        /// The group icon for size 16x16.
        /// </summary>
        public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

        /// <summary>
        /// The group icon for size 32x32.
        /// </summary>
        public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

        /// <summary>
        /// The order used in the discovery service.
        /// </summary>
        public override int DiscoveryDatabaseSortingOrder => 2620;

        /// <summary>
        /// Every object is reported as licensed; neither the definition nor the query object is
        /// inspected.
        /// </summary>
        public override bool IsObjectUseLicensed(
         GlobalState owner,
         ExecutionOptions executionOptions,
         ObjectDefinition objectDefinition,
         QueryObject queryObject
     )
        {
            return true;
        }

        /// <summary>
        /// Indicates if use of this data source is allowed for production purposes.
        /// </summary>
        public override bool IsProductionUseAllowed => true;

        /// <summary>
        /// Indicates if use of this data source is considered public data.
        /// </summary>
        public override bool IsPublicDataSource => false;

        /// <summary>
        /// Indicates if use of this data source is included in the community edition.
        /// </summary>
        public override bool IsCommunityEdition => false;

        /// <summary>
        /// In join restricted situations, the tier counts the joins for the minimum of 7.
        /// </summary>
        public override bool IsInfluencerMaximumNumberOfJoins => true;

        protected override void RegisterDataContainerMetadata(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IConnection connection,
            DataContainerMetadata dataContainerMetadata
        )
        {
            // The base registration runs first because the relationships are derived from the
            // object definitions the metadata holds once it returns.
            base.RegisterDataContainerMetadata(
                owner,
                executionOptions,
                sqlExecutionStep,
                connection,
                dataContainerMetadata);

            AddRelationshipsBetweenTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        }

        /// <summary>
        /// Links each table to the table it is nested in, within the tables of the same catalog and service URL.
        /// </summary>
        /// <param name="owner">The owning <see cref="GlobalState"/> for thread- and connection-() resources.</param>
        /// <param name="executionOptions">The execution options</param>
        /// <param name="sqlExecutionStep">Identification of the SQL execution step being executed for debugging.</param>
        /// <param name="dataContainerMetadata">The data container metadata.</param>
        private void AddRelationshipsBetweenTables(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata
            )
        {
            // Tables are linked only within the same catalog and service URL, so two
            // specifications whose paths coincide never link their tables to each other.
            foreach (var swaggerObjectDefinitionGroup in dataContainerMetadata.ObjectDefinitions.OfType<SwaggerObjectDefinition>().ToArray().GroupBy(s => (s.CatalogName, s.ServiceUrlForSelect)))
            {
                foreach (var tableR in swaggerObjectDefinitionGroup)
                {
                    // A table without exactly one closest ancestor gets no key. This covers a root
                    // table and a table whose closest ancestors share a path.
                    var parentTable = FindParentTableOf(swaggerObjectDefinitionGroup, tableR);

                    if (parentTable == null)
                    {
                        continue;
                    }

                    var foreignKeyReferences = AddRelationshipsBetweenTablesPerFieldR(owner, executionOptions, sqlExecutionStep, parentTable, tableR);

                    if (foreignKeyReferences != null)
                    {
                        // Existing keys are kept and the new one is appended; a null list counts
                        // as empty.
                        tableR.ForeignKeys = (tableR.ForeignKeys ?? Array.Empty<ForeignKeyDefinition>())
                            .Concat([foreignKeyReferences]).ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// The table whose path most closely holds the path of a table, when exactly one table does so.
        /// </summary>
        /// <param name="tableDefinitions">The object definitions to consider as table.</param>
        /// <param name="swaggerObjectDefinition">The object definition the parent is searched for.</param>
        private static SwaggerObjectDefinition? FindParentTableOf(
            IEnumerable<SwaggerObjectDefinition> tableDefinitions,
            SwaggerObjectDefinition swaggerObjectDefinition)
        {
            // A missing path counts as the root of the record, which has no parent.
            var myPath = swaggerObjectDefinition.BasePath ?? String.Empty;

            if (myPath.Length == 0)
            {
                return null;
            }

            // Keeps every ancestor with the longest path seen so far. For 'orders.lines' with
            // tables at '', 'orders' and 'orders', both 'orders' tables tie at length 6 and no
            // parent is returned. With one 'orders' table, that table is the parent. The root
            // table at '' wins only when nothing longer matches.
            var parents = Array.Empty<SwaggerObjectDefinition>();
            // Starts below zero so that a root table, whose path length is 0, can still be chosen.
            var mostSpecificLength = -1;

            foreach (var tableDefinition in tableDefinitions)
            {
                var path = tableDefinition.BasePath ?? String.Empty;

                // The reference check excludes only the table itself. A different table with the
                // same path is excluded by IsAncestorPath, which requires the descendant to be
                // longer.
                if (ReferenceEquals(tableDefinition, swaggerObjectDefinition) || !IsAncestorPath(path, myPath))
                {
                    continue;
                }

                if (path.Length > mostSpecificLength)
                {
                    parents = [tableDefinition];
                    mostSpecificLength = path.Length;
                }
                else if (path.Length == mostSpecificLength)
                {
                    parents = parents.Concat([tableDefinition]).ToArray();
                }
            }

            if (parents.Length != 1)
            {
                return null;
            }

            return parents[0];
        }

        /// <summary>
        /// Whether one Draritix SQL path, a dot-separated list of identifiers, is below another.
        /// </summary>
        /// <param name="ancestorPath">The path to test for being an ancestor. Blank is the root of the record.</param>
        /// <param name="descendantPath">The path to test for being a descendant.</param>
        private static bool IsAncestorPath(string ancestorPath, string descendantPath)
        {
            // A blank path is the root and holds every path. The caller never passes a blank
            // descendant.
            if (ancestorPath.Length == 0)
            {
                return true;
            }

            // The character after the prefix must be a separator, so 'order' is not an ancestor of
            // 'orders.lines', while 'orders' is an ancestor of 'orders.lines' and of a path
            // continuing with '[' after 'orders'.
            return descendantPath.Length > ancestorPath.Length
                && descendantPath.StartsWith(ancestorPath, StringComparison.Ordinal)
                && (descendantPath[ancestorPath.Length] == '.' || descendantPath[ancestorPath.Length] == '[');
        }

        /// <summary>
        /// The number of identifiers in an Draritix SQL path, a dot-separated list of them.
        /// </summary>
        /// <param name="path">The path to count. Blank has no identifier.</param>
        private static int CountPathComponents(string? path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return 0;
            }

            // Adjacent brackets count as separate components, but a bracket straight after an
            // identifier does not: 'a.b' gives 2, 'a[x][y]' becomes 'a[x].[y]' and gives 2, and
            // 'a.b[x][y]' gives 3.
            return path.Replace("][", "].[").Split('.').Length;
        }

        /// <summary>
        /// The columns with which rows of different tables are told apart in one record.
        /// </summary>
        /// <remarks>
        /// The file name and the record number only tell the rows of one record apart; the partition
        /// and the path of the file are what keeps the rows of the same record of two files apart.
        /// </remarks>
        private string[] MultiFileIdentifyingColumnNames()
        {
            // Without a partition column, only the file columns identify a record.
            if (PartitionCodeColumnName == null)
            {
                return [FILE_PATH_COLUMN_NAME, FILE_NAME_COLUMN_NAME, FILE_ROW_NUMBER_COLUMN_NAME];
            }

            return [PartitionCodeColumnName, FILE_PATH_COLUMN_NAME, FILE_NAME_COLUMN_NAME, FILE_ROW_NUMBER_COLUMN_NAME];
        }

        /// <summary>
        /// Whether the table holds each of the columns, read straight from the record and not from under another column.
        /// </summary>
        /// <param name="owner">The owning <see cref="GlobalState"/> for thread- and connection-() resources.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">Identification of the SQL execution step being executed for debugging.</param>
        /// <param name="objectDefinition">The table the columns are read from.</param>
        /// <param name="columnNames">The names of the columns.</param>
        private static bool AreColumnsPresent(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SwaggerObjectDefinition objectDefinition,
            string[] columnNames
            )
        {
            var columns = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

            foreach (var columnName in columnNames)
            {
                var column = columns.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, columnName, true);

                // A missing column fails the test. So does a column with a source path, because
                // its value is read from under another column rather than from the record itself.
                if (column == null || !String.IsNullOrEmpty(column.SourcePath))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A <see cref="ForeignKeyDefinition"/> linking a table to a table in its own path.
        /// </summary>
        /// <remarks>
        /// Each row of a child in a line file is read from the record of its parent in the same file, so it holds
        /// those columns. A table nested a bracketed containment level lower is linked to the columns its own rows
        /// were copied under. In all cases the file name and the record number are not enough: a path holds a record
        /// of each of its files, so they only tell the rows of one record apart within one file; the partition and
        /// the path of the file are what tells them apart across files.
        /// </remarks>
        /// <param name="owner">The owning <see cref="GlobalState"/> for thread- and connection-() resources.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">Identification of the SQL execution step being executed for debugging.</param>
        /// <param name="parentTable">The table within the path of the child.</param>
        /// <param name="childTable">The table at the deeper path.</param>
        private ForeignKeyDefinition? AddRelationshipsBetweenTablesPerFieldR(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SwaggerObjectDefinition parentTable,
            SwaggerObjectDefinition childTable
            )
        {
            var name = $"{childTable.TableName}_{parentTable.TableName}_fk";
            // This is an ordinal prefix test, so a content type with parameters after the media
            // type still counts. A missing content type counts as not a line file.
            var isLineFile = (childTable.ResponseContentType ?? string.Empty).StartsWith("application/x-ndjson", StringComparison.Ordinal);

            if (isLineFile)
            {
                // If either table lacks one of these columns as a top-level column, the path-based
                // matching below is used instead.
                var identifiers = MultiFileIdentifyingColumnNames();

                if (AreColumnsPresent(owner, executionOptions, sqlExecutionStep, parentTable, identifiers)
                    && AreColumnsPresent(owner, executionOptions, sqlExecutionStep, childTable, identifiers))
                {
                    // A root parent is linked with the default guarantee. A nested parent can have
                    // several rows from one record sharing these values, so that key is marked as
                    // possibly not unique.
                    if (String.IsNullOrEmpty(parentTable.BasePath))
                    {
                        return new ForeignKeyDefinition(name, identifiers, parentTable.SchemaName, parentTable.TableName, identifiers, KeyGuarantee.Declared);
                    }
                    else
                    {
                        return new ForeignKeyDefinition(name, identifiers, parentTable.SchemaName, parentTable.TableName, identifiers,
                            KeyGuarantee.Declared, ForeignKeyKind.Key, "The row was nested in a row of the parent table read from the same record of the same file. The rows of one record of the parent are not told apart by these columns, so the row belongs to one of them.");
                    }
                }
            }

            // Depth is the difference in component counts. Parent 'orders' (1) and child
            // 'orders.lines' (2) give 1. A depth below one means the paths do not nest by
            // component count, and no key is made.
            var depth = CountPathComponents(childTable.BasePath) - CountPathComponents(parentTable.BasePath);

            if (depth < 1)
            {
                return null;
            }

            // One '::ancestor.' per level, so depth 2 gives '::ancestor.::ancestor.'.
            var ancestorLink = string.Concat(Enumerable.Repeat("::ancestor.", depth));

            var childColumnByPath = new Dictionary<string, DatabaseColumn>(StringComparer.Ordinal);

            foreach (var column in childTable.GetFields(owner, executionOptions, sqlExecutionStep).Fields)
            {
                var path = column.SourcePath;

                // The first child column for a source path wins and later columns with that path
                // are ignored. Columns without a path can never be matched.
                if (path != null && path.Length > 0 && !childColumnByPath.ContainsKey(path))
                {
                    childColumnByPath.Add(path, column);
                }
            }

            var childColumns = new List<string>();
            var parentColumns = new List<string>();

            foreach (var column in parentTable.GetFields(owner, executionOptions, sqlExecutionStep).Fields)
            {
                var path = column.SourcePath;

                if (path == null || path.Length == 0)
                {
                    continue;
                }

                // At depth 1, a parent column with path 'id' matches the child column whose path
                // is '::ancestor.id'. Both lists grow together, so child and parent columns pair
                // up by position.
                if (childColumnByPath.TryGetValue(ancestorLink + path, out var source))
                {
                    childColumns.Add(source.Name);
                    parentColumns.Add(column.Name);
                }
            }

            // With no copied column, nothing links the rows, so no key is returned.
            if (childColumns.Count == 0)
            {
                return null;
            }

            return new ForeignKeyDefinition(name, childColumns, parentTable.SchemaName, parentTable.TableName, parentColumns,
                KeyGuarantee.Declared, ForeignKeyKind.Key, "The row holds the values of the row of the parent table it was nested in, copied from the same JSON object. Rows of the parent with equal values are not told apart, and a row with no value in one of these columns refers to nothing.");
        }
    }
}
