using Draritix.Basics;
using Draritix.Data;
using Draritix.Tests.Providers;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Npgsql;

namespace Draritix.Tests.Sql;

/// <summary>
/// Table statements of the SQL engine, as the connection manager hands it a statement, on the data container <c>pa</c>
/// of the PostgreSQL test database defined in a settings file, behind the licence checks as
/// <see cref="SqlEngineSelectTests"/> begins: the provider's read takes the step after its check (itgenlic520).
/// </summary>
[TestClass]
public class SqlEngineDatabaseTableTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(SqlEngineDatabaseTableTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(SqlEngineDatabaseTableTests));

    [ClassInitialize]
    public static void StartAsDataHub(TestContext context) => Draritix.Tests.Data.DataLayerStart.NameTestHostAsDataHub(owner, executionOptions);

    private static object Scalar(string sql)
    {
        using var connection = new NpgsqlConnection(SqlDatabaseProviderTests.PostgreSqlConnectionString);
        connection.Open();
        using var command = new NpgsqlCommand(sql, connection);

        return command.ExecuteScalar();
    }

    /// <summary>
    /// A table created with a column of a length is in the database with that column, after the check of the provider
    /// that the table is there (itgenase097, whose columns the database holds in lower case); a table created as a
    /// select holds the selected row; both are dropped.
    /// </summary>
    [TestMethod]
    public void CreateSelectAndDropTablesInTheDatabase()
    {
        using var licence = StubLicence.Install(owner, executionOptions);
        SqlDatabaseProviderTests.RunOnPostgreSql("drop table if exists probe_u; drop table if exists probe_v");
        string folder = Directory.CreateTempSubdirectory("draritix-engine").FullName;
        string settingsFile = Path.Combine(folder, "settings.json");
        File.WriteAllText(settingsFile, $$"""{ "groups": [ { "name": "Local", "databases": [ { "name": "engine", "dataContainers": [ { "alias": "pa", "provider": "PostgreSql", "connectionString": "{{SqlDatabaseProviderTests.PostgreSqlConnectionString}}" } ] } ] } ] }""");
        var settingsFiles = new SettingsFilesConfiguration();
        settingsFiles.AddFolderSettingsFiles(owner, executionOptions, folder, [new SettingsFile(settingsFile, 0, false)]);
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["PostgreSql"] = typeof(SqlEngineSelectTests.PostgreSql) }));
        connectionManager.ReadSettingsFromFiles(owner, executionOptions, settingsFiles, false, false, true, false);
        connectionManager.SetDatabaseFullName(owner, executionOptions, "Local\\engine");
        connectionManager.Open(owner, executionOptions, null, false, out _);
        string Run(string sql) => string.Join(";", connectionManager.ExecuteSqlStatementUsingSqlEngine(owner, executionOptions, sql, null, null, null).ToResultSet(owner, executionOptions, null, null).Data.Select(row => string.Join(" ", row.ToArray())));

        try
        {
            Assert.AreEqual("0", Run("create table probe_u@pa (a int, c varchar(10))"));
            Assert.AreEqual("1", Run("create table probe_v@pa as select 1 a from dual@datadictionary"));
            Assert.AreEqual("varchar 10", Scalar("select udt_name || ' ' || character_maximum_length from information_schema.columns where table_name = 'probe_u' and column_name = 'c'"));
            Assert.AreEqual("1", Run("select a from probe_v@pa"));
            Assert.AreEqual("1;1", Run("drop table probe_u@pa") + ";" + Run("drop table probe_v@pa"));
            Assert.AreEqual(0L, Scalar("select count(*) from pg_class where relname in ('probe_u', 'probe_v')"));
        }
        finally
        {
            connectionManager.Close(owner, executionOptions);
            SqlDatabaseProviderTests.RunOnPostgreSql("drop table if exists probe_u; drop table if exists probe_v; drop sequence if exists probe_u_seq, probe_v_seq");
        }
    }
}
