using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.MySql;
using Draritix.Data.Providers.PostgreSql;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using MySql.Data.MySqlClient;
using Npgsql;

namespace Draritix.Tests.Providers;

/// <summary>
/// The SQL database providers on a data container naming the provider and its connection string, as the program defines
/// a database. The servers run on this machine; their connection strings come from DRARITIX_TEST_POSTGRESQL and
/// DRARITIX_TEST_MYSQL. Opening a connection provider needs a licence, and a fetch or insert of the provider the licensed
/// modules DraritixSqlSelect and DraritixSqlInsert, which no licence grants here (see
/// <see cref="Sql.DataDictionaryQueryTests"/>): the provider is opened with the steps its open takes after the licence
/// check, and the rows are read and written behind the checks, with the statements of the provider's own passthrough.
/// </summary>
[TestClass]
public class SqlDatabaseProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(SqlDatabaseProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(SqlDatabaseProviderTests));

    /// <summary>
    /// A program names itself at its start by its assembly (the licence of its connection pool depends on it); the test
    /// host stands in for the Data Hub, the program that serves the providers here.
    /// </summary>
    [ClassInitialize]
    public static void StartAsDataHub(TestContext context)
    {
        Draritix.Tests.Data.DataLayerStart.NameTestHostAsDataHub(owner, executionOptions);
    }

    private static string ConnectionString(string variable, string fallback)
        => Environment.GetEnvironmentVariable(variable) is { Length: > 0 } value ? value : fallback;

    // The server on loopback has no certificate this machine trusts, so the provider's default of a verified
    // encrypted connection is switched off.
    internal static string PostgreSqlConnectionString
        => ConnectionString("DRARITIX_TEST_POSTGRESQL", "Host=127.0.0.1;Port=5432;Database=draritix_test;Username=draritix;Password=draritix;SSL Mode=Disable");

    private static string MySqlConnectionString
        => ConnectionString("DRARITIX_TEST_MYSQL", "Server=127.0.0.1;Port=3306;Database=draritix_test;User ID=draritix;Password=draritix;SslMode=Disabled");

    /// <summary>
    /// The database of one data container of the provider, as the program defines it.
    /// </summary>
    private static (SerializableDatabase Database, DataContainer DataContainer) DefineDatabase(string providerName, string connectionString)
    {
        var dataContainer = new SerializableDataContainer(owner, executionOptions, 10, providerName, connectionString, true, true, "db", null, Editability.Auto, Editability.Auto, null, null, null, null);

        return (new SerializableDatabase(owner, executionOptions, Guid.NewGuid(), "test", null, null, 0, AuthenticationMode.Default, AuthenticationMode.Default, null, false, [dataContainer]), dataContainer);
    }

    /// <summary>
    /// The provider, made by a connection manager it is registered with, opened on the data container with the steps
    /// the open of a connection provider takes after its licence check.
    /// </summary>
    internal static T OpenBehindLicenceCheck<T>(string providerName, string connectionString, ConnectionManager connectionManager = null) where T : IOpenableBehindLicenceCheck
    {
        connectionManager ??= new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { [providerName] = typeof(T) }));

        var provider = (T)connectionManager.InstantiateProvider(owner, executionOptions, providerName);
        var (database, dataContainer) = DefineDatabase(providerName, connectionString);

        provider.OpenBehindLicenceCheck(database, dataContainer);

        return provider;
    }

    internal interface IOpenableBehindLicenceCheck
    {
        void OpenBehindLicenceCheck(SerializableDatabase database, DataContainer dataContainer);
    }

    internal class PostgreSql(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : PostgreSqlProvider(owner, executionOptions, sqlExecutionStep), IOpenableBehindLicenceCheck
    {
        public void OpenBehindLicenceCheck(SerializableDatabase database, DataContainer dataContainer)
        {
            Database = database;
            DataContainer = dataContainer;
            OnOpen(owner, executionOptions, null, database, dataContainer, null);
            Manager.RegisterAsActiveConnectionProvider(owner, executionOptions, this);
            IsOpened = true;
            OnAfterOpen(owner, executionOptions, null, "log on");
            IsAfterOpened = true;
        }
    }

    private sealed class MySql(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : MySqlProvider(owner, executionOptions, sqlExecutionStep), IOpenableBehindLicenceCheck
    {
        public void OpenBehindLicenceCheck(SerializableDatabase database, DataContainer dataContainer)
        {
            Database = database;
            DataContainer = dataContainer;
            OnOpen(owner, executionOptions, null, database, dataContainer, null);
            IsOpened = true;
            OnAfterOpen(owner, executionOptions, null, "log on");
            IsAfterOpened = true;
        }
    }

    internal static void RunOnPostgreSql(string sql)
    {
        using var connection = new NpgsqlConnection(PostgreSqlConnectionString);
        connection.Open();
        using var command = new NpgsqlCommand(sql, connection);
        command.ExecuteNonQuery();
    }

    /// <summary>
    /// PostgreSQL: the provider writes a row with a parameter and reads the rows of the table that pass a filter, in
    /// order.
    /// </summary>
    [TestMethod]
    public void PostgreSqlReadsFilteredOrderedRowsAndWritesRow()
    {
        RunOnPostgreSql("drop table if exists pgmy_orders; create table pgmy_orders (id integer primary key, customer text not null, amount numeric(10, 2) not null); insert into pgmy_orders values (1, 'b', 20), (2, 'a', 5), (3, 'c', 30)");

        PostgreSql provider = OpenBehindLicenceCheck<PostgreSql>("PostgreSql", PostgreSqlConnectionString);

        var insert = new ParameterList();
        insert.Add(owner, executionOptions, "customer", "string", "d");
        insert.Add(owner, executionOptions, "amount", "decimal", 12.5m);
        var (insertStatus, insertedRows) = provider.PassthroughSqlAction(owner, executionOptions, null, "insert into pgmy_orders (id, customer, amount) values (4, :customer, :amount)", insert, null);

        var filter = new ParameterList();
        filter.Add(owner, executionOptions, "minimum", "decimal", 10m);
        var (readStatus, resultSet) = provider.PassthroughSqlActionTable(owner, executionOptions, null, "select customer, amount from pgmy_orders where amount >= :minimum order by amount desc", filter);

        Assert.AreEqual(ActionResultStatus.Successful, insertStatus);
        Assert.AreEqual(1L, insertedRows);
        Assert.AreEqual(ActionResultStatus.Successful, readStatus);
        CollectionAssert.AreEqual(new object[] { "c", "b", "d" }, resultSet.Data.Select(row => row[0]).ToArray());
        Assert.AreEqual(12.5m, resultSet.Data[2][1]);
    }

    /// <summary>
    /// MySQL (here MariaDB): the provider writes a row with a parameter and reads the rows of the table that pass a
    /// filter, in order.
    /// </summary>
    [TestMethod]
    public void MySqlReadsFilteredOrderedRowsAndWritesRow()
    {
        using (var connection = new MySqlConnection(MySqlConnectionString))
        {
            connection.Open();
            using var command = new MySqlCommand("drop table if exists pgmy_orders; create table pgmy_orders (id integer primary key, customer varchar(10) not null, amount decimal(10, 2) not null); insert into pgmy_orders values (1, 'b', 20), (2, 'a', 5), (3, 'c', 30)", connection);
            command.ExecuteNonQuery();
        }

        MySql provider = OpenBehindLicenceCheck<MySql>("MySql", MySqlConnectionString);

        var insert = new ParameterList();
        insert.Add(owner, executionOptions, "customer", "string", "d");
        insert.Add(owner, executionOptions, "amount", "decimal", 12.5m);
        var (insertStatus, insertedRows) = provider.PassthroughSqlAction(owner, executionOptions, null, "insert into pgmy_orders (id, customer, amount) values (4, @customer, @amount)", insert, null);

        var filter = new ParameterList();
        filter.Add(owner, executionOptions, "minimum", "decimal", 10m);
        var (readStatus, resultSet) = provider.PassthroughSqlActionTable(owner, executionOptions, null, "select customer, amount from pgmy_orders where amount >= @minimum order by amount desc", filter);

        Assert.AreEqual(ActionResultStatus.Successful, insertStatus);
        Assert.AreEqual(1L, insertedRows);
        Assert.AreEqual(ActionResultStatus.Successful, readStatus);
        CollectionAssert.AreEqual(new object[] { "c", "b", "d" }, resultSet.Data.Select(row => row[0]).ToArray());
        Assert.AreEqual(12.5m, resultSet.Data[2][1]);
    }

    /// <summary>
    /// The catalog of PostgreSQL gives each table its single-column primary key, guaranteed as enforced; a table with a
    /// composite key gets no single key field but its key columns.
    /// </summary>
    [TestMethod]
    public void PostgreSqlCatalogGivesTablesTheirPrimaryKeys()
    {
        RunOnPostgreSql("drop table if exists pgmy_lines; drop table if exists pgmy_heads; create table pgmy_heads (id integer primary key, name text); create table pgmy_lines (head_id integer, line integer, primary key (head_id, line))");

        PostgreSql provider = OpenBehindLicenceCheck<PostgreSql>("PostgreSql", PostgreSqlConnectionString);
        DataContainerMetadata metadata = provider.GetDataContainerMetadata(owner, executionOptions, null);
        ObjectDefinition heads = metadata.GetObjectDefinitionByName(owner, executionOptions, null, "public.pgmy_heads");
        ObjectDefinition lines = metadata.GetObjectDefinitionByName(owner, executionOptions, null, "public.pgmy_lines");

        Assert.AreEqual("id", heads.PrimaryKeyField);
        Assert.AreEqual(KeyGuarantee.Enforced, heads.PrimaryKeyGuarantee);
        Assert.IsNull(lines.PrimaryKeyField);
        CollectionAssert.AreEquivalent(new[] { "head_id", "line" }, lines.CompositePrimaryKeyFields.ToArray());
    }

    /// <summary>
    /// PostgreSQL: a fetch from a start index without a row limit skips the rows before it, in the order of the primary
    /// key, through both forms of the provider's fetch.
    /// </summary>
    [TestMethod]
    public void PostgreSqlFetchFromStartIndexSkipsEarlierRows()
    {
        RunOnPostgreSql("drop table if exists pgmy_window; create table pgmy_window (id integer primary key); insert into pgmy_window values (3), (1), (2)");

        PostgreSql provider = OpenBehindLicenceCheck<PostgreSql>("PostgreSql", PostgreSqlConnectionString);
        ObjectDefinition table = provider.GetDataContainerMetadata(owner, executionOptions, null).GetObjectDefinitionByName(owner, executionOptions, null, "public.pgmy_window");
        var fields = new DynamicEntityFieldCollection(owner, executionOptions, null, table);

        ResultSet rows = provider.FetchQuery(owner, executionOptions, null, fields, new QueryObject { StartIndex = 1 }, false, true);
        ResultSet rowsOfOtherForm = provider.FetchQuery(owner, executionOptions, fields, new QueryObject { StartIndex = 1 }, false, true, null);

        CollectionAssert.AreEqual(new[] { 2, 3 }, rows.Data.Select(row => Convert.ToInt32(row[0])).ToArray());
        CollectionAssert.AreEqual(new[] { 2, 3 }, rowsOfOtherForm.Data.Select(row => Convert.ToInt32(row[0])).ToArray());
    }

    /// <summary>
    /// PostgreSQL: with notices on and notifications off, a notice the server raises reaches the messages of the
    /// connection.
    /// </summary>
    [TestMethod]
    public void PostgreSqlNoticeReachesMessagesWhenNoticesAreOn()
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["PostgreSql"] = typeof(PostgreSql) }));
        var provider = (PostgreSql)connectionManager.InstantiateProvider(owner, executionOptions, "PostgreSql");
        provider.ProviderAttributes.Single(a => a.Code == "npgsql-notices").SetValue(owner, executionOptions, null, provider.Manager, true, ProviderAttributeNewValueOrigin.ConnectionString);
        provider.ProviderAttributes.Single(a => a.Code == "npgsql-notifications").SetValue(owner, executionOptions, null, provider.Manager, false, ProviderAttributeNewValueOrigin.ConnectionString);
        var (database, dataContainer) = DefineDatabase("PostgreSql", PostgreSqlConnectionString);
        provider.OpenBehindLicenceCheck(database, dataContainer);

        provider.PassthroughSqlAction(owner, executionOptions, null, "do $$ begin raise notice 'stock is low'; end $$", null, null);

        CollectionAssert.Contains(provider.GetDatabaseMessages(owner, executionOptions).Select(m => m.Payload).ToList(), "stock is low");
    }

    /// <summary>
    /// PostgreSQL: a table with a boolean column whose default rule is 1 is created, and a row added without the column
    /// takes true.
    /// </summary>
    [TestMethod]
    public void PostgreSqlCreatesBooleanColumnWithDefaultRuleOne()
    {
        RunOnPostgreSql("drop table if exists pgmy_flags");

        PostgreSql provider = OpenBehindLicenceCheck<PostgreSql>("PostgreSql", PostgreSqlConnectionString);
        var active = new ColumnSpecification(owner, executionOptions, "active", "boolean", null, null, null, null, false, "1", null, null, null, null, null);
        ActionResultStatus status = provider.EnsureTableExists(owner, executionOptions, null, null, new TableSpecification("test", "pgmy_flags", "pgmy_flags", [active], null, "id", "int64"), 10);
        provider.PassthroughSqlAction(owner, executionOptions, null, "insert into pgmy_flags (id) values (1)", null, null);
        var (_, resultSet) = provider.PassthroughSqlActionTable(owner, executionOptions, null, "select active from pgmy_flags", null);

        Assert.AreEqual(ActionResultStatus.Successful, status);
        Assert.AreEqual(true, resultSet.Data.Single()[0]);
    }

    /// <summary>
    /// PostgreSQL: the Customer Service's table of pool identity audit events is created from its specification, and an
    /// event of a user known only by email address, with no pool identity, is stored.
    /// </summary>
    [TestMethod]
    public void PostgreSqlStoresAuditEventWithoutPoolIdentity()
    {
        RunOnPostgreSql("drop table if exists cs_piy_audit_events");

        PostgreSql provider = OpenBehindLicenceCheck<PostgreSql>("PostgreSql", PostgreSqlConnectionString);
        ActionResultStatus status = provider.EnsureTableExists(owner, executionOptions, null, null, CustomerServiceUtility.GetCsPoolIdentityAuditEventsTableSpecificationV9(owner, executionOptions, null), 10);
        provider.PassthroughSqlAction(owner, executionOptions, null, "insert into cs_piy_audit_events (id, uid, message_code, message_text, date_occurred, ip_address, successful_flag, send_mail_flag, require_approval_flag, user_email_address, session_created, session_modified) values (1, gen_random_uuid(), 'SIGN_IN_FAILED', 'Sign-in failed.', now(), '127.0.0.1', false, false, false, 'ann@example.com', 's1', 's1')", null, null);
        var (_, resultSet) = provider.PassthroughSqlActionTable(owner, executionOptions, null, "select user_email_address, piy_id from cs_piy_audit_events", null);

        Assert.AreEqual(ActionResultStatus.Successful, status);
        CollectionAssert.AreEqual(new object[] { "ann@example.com", null }, resultSet.Data.Single().Select(value => value is DBNull ? null : value).ToArray());
    }

    /// <summary>
    /// The PostgreSQL password file found on the workstation gives a connection per line with a host; a backslash escapes
    /// a colon, '*' stands for any database, and comments and lines for any host give none.
    /// </summary>
    [TestMethod]
    public void PgPassLinesGiveWorkstationConnections()
    {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, ["# servers", "db1:5433:sales:ann:secret", "*:*:*:bob:x", @"fe80\:\:1:5432:*:carl:y"]);

        try
        {
            var definitions = new PgPassReader([file]).Read(owner, executionOptions).ToList();

            CollectionAssert.AreEqual(new[] { "db1", "fe80::1" }, definitions.Select(d => d.Host).ToArray());
            CollectionAssert.AreEqual(new int?[] { 5433, 5432 }, definitions.Select(d => d.Port).ToArray());
            CollectionAssert.AreEqual(new[] { "sales", null }, definitions.Select(d => d.Database).ToArray());
            Assert.AreEqual("ann", definitions[0].User);
        }
        finally
        {
            File.Delete(file);
        }
    }
}
