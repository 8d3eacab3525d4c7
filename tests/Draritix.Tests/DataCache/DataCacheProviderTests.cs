using System.Reflection;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.DataCache;
using Draritix.Data.Providers.PostgreSql;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Npgsql;

namespace Draritix.Tests.DataCache;

/// <summary>
/// The data cache on the PostgreSQL test database (DRARITIX_TEST_POSTGRESQL). Its open refuses at the licence check of the
/// backing database's connection (itgenlic545), which no licence passes here: the backing provider is opened with the
/// steps its open takes after its licence check, and the data cache then takes the steps of its open that follow that
/// open (its data model, the load of its definitions).
/// </summary>
[TestClass]
public class DataCacheProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(DataCacheProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(DataCacheProviderTests));

    [ClassInitialize]
    public static void StartAsDataHub(TestContext context)
    {
        Draritix.Tests.Data.DataLayerStart.NameTestHostAsDataHub(owner, executionOptions);
    }

    private static string PostgreSqlConnectionString
        => Environment.GetEnvironmentVariable("DRARITIX_TEST_POSTGRESQL") is { Length: > 0 } value ? value : "Host=127.0.0.1;Port=5432;Database=draritix_test;Username=draritix;Password=draritix;SSL Mode=Disable";

    private static void RunOnPostgreSql(string sql)
    {
        using var connection = new NpgsqlConnection(PostgreSqlConnectionString);
        connection.Open();
        using var command = new NpgsqlCommand(sql, connection);
        command.ExecuteNonQuery();
    }

    private sealed class PostgreSql(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : PostgreSqlProvider(owner, executionOptions, sqlExecutionStep)
    {
        public void OpenBehindLicenceCheck(SerializableDatabase database, DataContainer dataContainer)
        {
            Database = database;
            DataContainer = dataContainer;
            // The log-on of the connection, as the open hands it on.
            var logOn = new NpgsqlConnectionStringBuilder(PostgreSqlConnectionString);
            OnOpen(owner, executionOptions, null, database, dataContainer, new Credentials(owner, executionOptions, logOn.Username, logOn.Password, null));
            IsOpened = true;
            OnAfterOpen(owner, executionOptions, null, "log on");
            IsAfterOpened = true;
        }

        /// <summary>
        /// The fetch behind its select licence check (itgenlic306): the step the fetch takes after it, its select on a
        /// pooled connection.
        /// </summary>
        protected override (ActionResultStatus, ResultSet, long) FetchInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
        {
            Connection connection = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), DataContainerAlias, "FetchInternal", 0));
            try
            {
                ActionResultStatus status = FetchInternal(owner, executionOptions, sqlExecutionStep, connection, entityFields, queryObject ?? new QueryObject(), parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount, out ResultSet result, out long count);

                return (status, result, count);
            }
            finally
            {
                ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, connection);
            }
        }

        /// <summary>
        /// The streamed fetch behind its select licence check: the select on a pooled connection, handed on as a stream.
        /// </summary>
        protected override (ActionResultStatus, YieldedResultSet) FetchYieldUnfilteredInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
        {
            (ActionResultStatus status, ResultSet result, _) = FetchInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);

            return (status, result?.ToYieldedResultSet(owner, executionOptions, Manager, this));
        }

        /// <summary>
        /// The writes behind their soft-licence checks (itgenlic431, itgenlic316, itgenlic321): the steps after each check.
        /// </summary>
        public override (ActionResultStatus actionResultStatus, InsertResponse insertResponse) InsertReturnAffectedCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ParameterList parameterValues, string partitionCode, object identifiedBy, object attachTo)
        {
            string tableName = entityFields.FullQualifiedName, sql = null;
            return InsertReturnAffectedCountAfterLicenceCheck(owner, executionOptions, sqlExecutionStep, entityFields, parameterValues, partitionCode, identifiedBy, attachTo, ref tableName, ref sql);
        }

        public override (ActionResultStatus ResultStatus, long RowCount) Update(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameterValues, ResultSet sourceContext)
        {
            string tableName = entityFields.FullQualifiedName, sql = null;
            return UpdateAfterLicenceCheck(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameterValues, sourceContext, ref tableName, ref sql);
        }

        public override (ActionResultStatus ResultStatus, long RowCount) Delete(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject)
        {
            string tableName = entityFields.FullQualifiedName, sql = null;
            return DeleteAfterLicenceCheck(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, ref tableName, ref sql);
        }
    }

    private static PostgreSql OpenPostgreSql(ConnectionManager connectionManager, string alias)
    {
        var provider = (PostgreSql)connectionManager.InstantiateProvider(owner, executionOptions, "PostgreSql");
        var dataContainer = new SerializableDataContainer(owner, executionOptions, 10, "PostgreSql", PostgreSqlConnectionString, true, true, alias, null, Editability.Auto, Editability.Auto, null, null, null, null);
        var database = new SerializableDatabase(owner, executionOptions, Guid.NewGuid(), "test", null, null, 0, AuthenticationMode.Default, AuthenticationMode.Default, null, false, [dataContainer]);

        provider.OpenBehindLicenceCheck(database, dataContainer);

        return provider;
    }

    private static object? Invoke(DataCacheProvider provider, string method, params object?[] arguments)
        => typeof(DataCacheProvider).GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
               .Single(m => m.Name == method && m.GetParameters().Length == arguments.Length)
               .Invoke(provider, arguments);

    private static void SetMember(DataCacheProvider provider, string name, object? value)
    {
        if (typeof(DataCacheProvider).GetProperty(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance) is { } property)
        {
            property.SetValue(provider, value);
        }
        else
        {
            typeof(DataCacheProvider).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(provider, value);
        }
    }

    /// <summary>
    /// The data cache registered with the connection manager as the programs register it (a service, opened at its
    /// registration), with the steps of its backing database's open that follow the licence check of the backing
    /// connection: its data model and the load of its definitions into memory.
    /// </summary>
    private static DataCacheProvider OpenDataCacheWithItsDataModel(ConnectionManager connectionManager, PostgreSql backing)
    {
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["DataCache"] = typeof(DataCacheProvider) }));
        DataCacheProvider dataCache = connectionManager.GetActiveDataProviderByType<DataCacheProvider>(owner, executionOptions);
        dataCache.BackingProvider = "PostgreSql";
        dataCache.BackingConnectionString = PostgreSqlConnectionString;
        SetMember(dataCache, "BackingDatabaseProvider", backing);
        // The backing connection is no data container of the connection (the step after the backing open).
        connectionManager.UnregisterAsActiveConnectionProvider(owner, executionOptions, backing);
        Invoke(dataCache, "EnsureDataModel", owner, executionOptions, null, backing);
        Invoke(dataCache, "LoadDefinitionsFromDatabaseIntoMemory", owner, executionOptions, null);
        SetMember(dataCache, "BackingDatabaseProviderOpened", true);
        SetMember(dataCache, "BackingDatabaseProviderOpenedIncludeEnsureDataModel", true);
        SetMember(dataCache, "BackingDatabaseProviderOpenedLoadDefinitionsIntoMemory", true);

        return dataCache;
    }

    /// <summary>
    /// The rows of a table of the provider as a select with the data cache's hint (ods) reads them: the provider's
    /// streamed fetch, handed to the hint's step (the check of the hints' licence, itgenlic375, stays in force: the hint
    /// is handled as the engine's data source handles it after that check).
    /// </summary>
    private static string SelectThroughTheDataCache(ConnectionManager connectionManager, PostgreSql source, string tableName)
    {
        ObjectDefinition definition = source.GetDataContainerMetadata(owner, executionOptions, null).GetObjectDefinitionByName(owner, executionOptions, null, tableName);
        var query = new QueryObject();
        (_, YieldedResultSet rows) = source.FetchYieldUnfiltered(owner, executionOptions, null, new DynamicEntityFieldCollection(owner, executionOptions, null, definition), query, null, false, false, 0, false);

        Draritix.Sql.V1.OperationalDataStoreExecutionHint.Handle(owner, executionOptions, null, connectionManager, rows, new Draritix.Sql.V1.ExecutionHints { new Draritix.Sql.V1.OperationalDataStoreExecutionHint { Enabled = true } }, source, definition, query, null, 1, "S");

        return string.Join(";", rows.Data.SelectMany(partition => partition.Data.ToBlockingEnumerable()).Select(row => string.Join(" ", row.ToArray())).Order());
    }

    private static string QueryPostgreSql(string sql)
    {
        using var connection = new NpgsqlConnection(PostgreSqlConnectionString);
        connection.Open();
        using var command = new NpgsqlCommand(sql, connection);

        return Convert.ToString(command.ExecuteScalar(), System.Globalization.CultureInfo.InvariantCulture)!;
    }

    private static ConnectionManager CreateConnectionManager()
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["PostgreSql"] = typeof(PostgreSql) }));

        return connectionManager;
    }

    /// <summary>
    /// Drops the data model's tables and the facts tables of its loads (named dcd_ and a table code).
    /// </summary>
    private static void DropDataModel()
        => RunOnPostgreSql("do $$ declare t text; begin for t in select table_name from information_schema.tables where table_schema = current_schema() and (table_name like 'dcd\\_%' or table_name in ('dc_data_containers', 'dc_event_log', 'dc_ime_statistics', 'dc_incoming_messages', 'dc_my_incoming_messages', 'dc_partitions', 'dc_settings', 'dc_ssn', 'dc_table_partition_versions', 'dc_table_partitions', 'dc_tables', 'dc_versions')) loop execute format('drop table %I cascade', t); end loop; end $$");

    /// <summary>
    /// The data cache creates its data model in the backing database and upgrades it to its last version (26): V1's tables
    /// with its settings row, then each upgrade step, reading and writing the repository through the backing provider's
    /// fetch, insert, update and delete (each behind its licence check, with the step after it). The settings row records
    /// the SQL engine version that last used the model.
    /// </summary>
    [TestMethod]
    public void CreatesAndUpgradesItsDataModelToItsLastVersion()
    {
        DropDataModel();
        ConnectionManager connectionManager = CreateConnectionManager();

        OpenDataCacheWithItsDataModel(connectionManager, OpenPostgreSql(connectionManager, "dcbacking"));

        using var connection = new NpgsqlConnection(PostgreSqlConnectionString);
        connection.Open();
        using (var settings = new NpgsqlCommand("select sql_engine_version from dc_settings where dummy = 'X' and created_by is not null", connection))
        {
            Assert.AreEqual(Draritix.Sql.V1.SqlEngine.GetVersion(owner, executionOptions), (string)settings.ExecuteScalar()!);
        }
        using (var version = new NpgsqlCommand("select data_model_version from dc_versions", connection))
        {
            Assert.AreEqual(26, Convert.ToInt32(version.ExecuteScalar()));
        }
        using var command = new NpgsqlCommand("select string_agg(table_name || ':' || (select string_agg(column_name, ',' order by column_name) from information_schema.columns c where c.table_name = t.table_name and c.column_name in ('id', 'code', 'date_created', 'state', 'facts_table_name', 'event_modified')), ' ' order by table_name) from information_schema.tables t where table_name like 'dc\\_%'", connection);
        Assert.AreEqual("dc_data_containers:date_created,event_modified,id dc_event_log:date_created,event_modified,id dc_ime_statistics:date_created,event_modified,id dc_incoming_messages:date_created,event_modified,id dc_my_incoming_messages:date_created,event_modified,id dc_partitions:date_created,event_modified,id dc_settings:date_created,event_modified,id dc_ssn:code,date_created,event_modified,id dc_table_partition_versions:date_created,event_modified,id,state dc_table_partitions:date_created,event_modified,id dc_tables:date_created,event_modified,facts_table_name,id dc_versions:date_created,event_modified,id", (string)command.ExecuteScalar()!);
    }

    /// <summary>
    /// A select with the data cache's hint (ods) hands the rows of a PostgreSQL table to the data cache of the connection,
    /// which loads them into a partition of its backing database (the facts table of a ready table partition version).
    /// The next select serves the partition's rows from the cache while its version is fresh: a row changed in the source
    /// since the load is not read.
    /// </summary>
    [TestMethod]
    public void LoadsATableIntoAPartitionAndServesItsRows()
    {
        DropDataModel();
        RunOnPostgreSql("drop table if exists cached_source_rows; create table cached_source_rows (id integer primary key, name text not null); insert into cached_source_rows values (1, 'Ann'), (2, 'Bob')");
        ConnectionManager connectionManager = CreateConnectionManager();
        PostgreSql source = OpenPostgreSql(connectionManager, "src");
        OpenDataCacheWithItsDataModel(connectionManager, OpenPostgreSql(connectionManager, "dcbacking"));

        string rows = SelectThroughTheDataCache(connectionManager, source, "cached_source_rows");

        Assert.AreEqual("1 Ann;2 Bob", rows);
        Assert.AreEqual("R 2", QueryPostgreSql("select string_agg(state || ' ' || count_rows, ';') from dc_table_partition_versions"));
        Assert.AreEqual("2", QueryPostgreSql($"select count(*) from {QueryPostgreSql("select facts_table_name from dc_tables")}"));
        RunOnPostgreSql("update cached_source_rows set name = 'Bea' where id = 2");
        Assert.AreEqual("1 Ann;2 Bob", SelectThroughTheDataCache(connectionManager, source, "cached_source_rows"));
        Assert.AreEqual("1 R 2", QueryPostgreSql("select string_agg(version || ' ' || state || ' ' || count_rows, ';' order by version) from dc_table_partition_versions"));
    }

    /// <summary>
    /// ALTER PERSISTENT CACHE DROP TABLE and DROP DATA CONTAINER (their steps as the statement hands them the values):
    /// each removes its one repository row, with its facts tables and metadata, and reports that one row.
    /// </summary>
    [TestMethod]
    public void DropsALoadedTableAndItsDataContainer()
    {
        DropDataModel();
        RunOnPostgreSql("drop table if exists cached_source_rows, cached_other_rows; create table cached_source_rows (id integer primary key, name text not null); insert into cached_source_rows values (1, 'Ann'); create table cached_other_rows (id integer primary key); insert into cached_other_rows values (1)");
        ConnectionManager connectionManager = CreateConnectionManager();
        PostgreSql source = OpenPostgreSql(connectionManager, "src");
        DataCacheProvider dataCache = OpenDataCacheWithItsDataModel(connectionManager, OpenPostgreSql(connectionManager, "dcbacking"));
        SelectThroughTheDataCache(connectionManager, source, "cached_source_rows");
        SelectThroughTheDataCache(connectionManager, source, "cached_other_rows");

        Assert.AreEqual(1L, dataCache.DropTable(owner, executionOptions, null, connectionManager, "cached_other_rows", "src"));
        Assert.AreEqual("1", QueryPostgreSql("select count(*) from dc_tables"));
        Assert.AreEqual(1L, dataCache.DropDataContainer(owner, executionOptions, null, connectionManager, QueryPostgreSql("select name from dc_data_containers")));
        Assert.AreEqual("0 0", QueryPostgreSql("select (select count(*) from dc_data_containers) || ' ' || (select count(*) from dc_tables)"));
    }

    /// <summary>
    /// The facts of a table whose partitions count rows but hold no measured size (estimated size 0, so an average row
    /// size of zero once the definitions are loaded from the repository) are deleted in batches of the configured size.
    /// </summary>
    [TestMethod]
    public void DeletesTheFactsOfATableWithoutAMeasuredRowSize()
    {
        DropDataModel();
        RunOnPostgreSql("drop table if exists cached_source_rows; create table cached_source_rows (id integer primary key, name text not null); insert into cached_source_rows values (1, 'Ann'), (2, 'Bob')");
        ConnectionManager connectionManager = CreateConnectionManager();
        PostgreSql source = OpenPostgreSql(connectionManager, "src");
        DataCacheProvider dataCache = OpenDataCacheWithItsDataModel(connectionManager, OpenPostgreSql(connectionManager, "dcbacking"));
        SelectThroughTheDataCache(connectionManager, source, "cached_source_rows");
        RunOnPostgreSql("update dc_table_partitions set count_rows_last = 2, estimated_size_chars_last = 0; update dc_table_partition_versions set state = 'D'");
        Invoke(dataCache, "LoadDefinitionsFromDatabaseIntoMemory", owner, executionOptions, null);
        var dataContainers = (Dictionary<string, DcDataContainer>)typeof(DataCacheProvider).GetField("dataContainers", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(dataCache)!;
        DcTable table = dataContainers.Values.SelectMany(container => container.Tables.Values).Single();
        Assert.AreEqual(0, table.AverageRowSizeCharsLast);

        Invoke(dataCache, "DeleteFactsTablePartitionVersions", owner, executionOptions, null, table.FactsTableName, table.TablePartitionVersions.ToList(), table, false, false, "drop table partition", null);

        Assert.AreEqual("0", QueryPostgreSql($"select count(*) from {table.FactsTableName}"));
    }

    /// <summary>
    /// The step before the upgrade to V18 on PostgreSQL drops the repository views before it drops, adds and retypes the
    /// columns they read: a repository view on the incoming messages' forwarded flag does not stop it.
    /// </summary>
    [TestMethod]
    public void StepBeforeV18DropsTheRepositoryViewsBeforeItsColumnChanges()
    {
        DropDataModel();
        ConnectionManager connectionManager = CreateConnectionManager();
        PostgreSql backing = OpenPostgreSql(connectionManager, "dcbacking");
        DataCacheProvider dataCache = OpenDataCacheWithItsDataModel(connectionManager, backing);
        RunOnPostgreSql("create view dc_incoming_messages_r as select forwarded_flag from dc_incoming_messages");

        Invoke(dataCache, "BeforeUpgradeV18", owner, executionOptions, backing, null, null);

        Assert.AreEqual("character 1 NO", QueryPostgreSql("select data_type || ' ' || character_maximum_length || ' ' || is_nullable from information_schema.columns where table_name = 'dc_incoming_messages' and column_name = 'forwarded_flag'"));
    }

    /// <summary>
    /// The DDL statement tree of a statement of the engine, prepared on the connection manager.
    /// </summary>
    private static (Type, object) PrepareDdlStatement(ConnectionManager connectionManager, string sql)
    {
        var batch = (Draritix.Sql.DraritixSQL.SqlBatchContext)connectionManager.SqlEngine.GetParseTrees(owner, executionOptions, sql)[0];
        var ddl = batch.sqlOrPSqlStatement()[0].sqlStatement().ddlStatement();

        Type treeType = typeof(ConnectionManager).Assembly.GetType("Draritix.Sql.V1.DdlStatementTree", true)!;
        ConstructorInfo constructor = treeType.GetConstructors().Single();
        Type environmentType = constructor.GetParameters()[4].ParameterType;
        ConstructorInfo environmentConstructor = environmentType.GetConstructors().First(c => c.GetParameters().Length == 5 && c.GetParameters()[3].ParameterType.IsEnum);
        object environment = environmentConstructor.Invoke([owner, executionOptions, null, Enum.Parse(environmentConstructor.GetParameters()[3].ParameterType, "SQL"), null]);
        object tree = constructor.Invoke([owner, executionOptions, null, connectionManager, environment, Activator.CreateInstance(constructor.GetParameters()[5].ParameterType)]);
        treeType.GetMethods().First(m => m.Name == "Prepare" && m.GetParameters().Length == 4).Invoke(tree, [owner, executionOptions, null, ddl]);

        return (treeType, tree);
    }

    /// <summary>
    /// ALTER PERSISTENT CACHE parses into the DDL statement of the cache, and its execution (behind the engine's licence
    /// check of a statement's rows, itgenfrt026) reaches the step of the data cache, which looks for the data cache of the
    /// connection: a connection without one refuses the statement with the engine's message for it.
    /// </summary>
    [TestMethod]
    public void AlterPersistentCacheReachesTheDataCacheStep()
    {
        ConnectionManager connectionManager = CreateConnectionManager();
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, OpenPostgreSql(connectionManager, "db"));
        (Type treeType, object tree) = PrepareDdlStatement(connectionManager, "alter persistent cache load");

        var rows = (IAsyncEnumerable<ISparseArray>)treeType.GetMethod("EvaluateCacheAlter", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(tree, [owner, executionOptions, null, null, executionOptions.GetSparseArrayObjectPool()])!;
        var ex = Assert.ThrowsExactly<DraritixSqlException>(() => rows.GetAsyncEnumerator().MoveNextAsync().AsTask().GetAwaiter().GetResult());

        Assert.AreEqual("AlterPersistentCacheLoadStatement", treeType.GetProperty("SubAction", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(tree)!.ToString());
        Assert.AreEqual("itgensql092", ex.MessageCode);
    }

    /// <summary>
    /// ALTER PERSISTENT CACHE TABLE ... REFRESH FORCE reads a loaded table's source again: the statement's values are
    /// handed to the data cache's refresh as its execution hands them after the licence checks (the engine's of a
    /// statement's rows, itgenfrt026, and the data cache's, itgenlic649), and the refresh loads the partition into a new
    /// ready version, so the next select gives the row changed at the source.
    /// </summary>
    [TestMethod]
    public void RefreshesTheLoadedPartitionOfATable()
    {
        DropDataModel();
        RunOnPostgreSql("drop table if exists cached_source_rows; create table cached_source_rows (id integer primary key, name text not null); insert into cached_source_rows values (1, 'Ann'), (2, 'Bob')");
        ConnectionManager connectionManager = CreateConnectionManager();
        PostgreSql source = OpenPostgreSql(connectionManager, "src");
        DataCacheProvider dataCache = OpenDataCacheWithItsDataModel(connectionManager, OpenPostgreSql(connectionManager, "dcbacking"));
        SelectThroughTheDataCache(connectionManager, source, "cached_source_rows");
        RunOnPostgreSql("update cached_source_rows set name = 'Bea' where id = 2");
        (Type treeType, object tree) = PrepareDdlStatement(connectionManager, "alter persistent cache table cached_source_rows@src refresh force");
        object? Value(string name) => treeType.GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance) is { } property ? property.GetValue(tree) : treeType.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(tree);

        long refreshed = dataCache.RefreshTable(owner, executionOptions, null, connectionManager, (bool)Value("IncludeObsoleteTablePartitionVersionsOnly")!, (string)Value("FullTableName")!, (string)Value("DataContainerAlias")!,
            (SetPartitionMode)Value("PartitionMode")!, (string?)Value("PartitionCode"), (int?)Value("Parallel"), (DcUpdateStrategy)Value("updateStrategy")!, (long?)Value("readyVersionMinimumFreshnessAgeMs"));

        Assert.AreEqual(1L, refreshed);
        Assert.AreEqual("1 O 2;2 R 2", QueryPostgreSql("select string_agg(version || ' ' || state || ' ' || count_rows, ';' order by version) from dc_table_partition_versions"));
        Assert.AreEqual("1 Ann;2 Bea", SelectThroughTheDataCache(connectionManager, source, "cached_source_rows"));
    }
}
