using System.Data.Odbc;
using System.Reflection;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Odbc;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The ODBC provider reads a PostgreSQL table through unixODBC and the PostgreSQL ODBC driver (connection string from
/// DRARITIX_TEST_ODBC, else the test database of .ci/start-databases.sh). The provider is registered and instantiated by
/// name, and gets its database and data container as the connection manager's open hands them on: its Open refuses
/// without a licence, so the test begins behind that check with the steps Open takes next: the provider's
/// OnOpen, its opened state and OnAfterOpen.
/// </summary>
[TestClass]
public class OdbcProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(OdbcProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(OdbcProviderTests));

    private static readonly string ConnectionString = Environment.GetEnvironmentVariable("DRARITIX_TEST_ODBC")
        ?? "Driver={PostgreSQL Unicode};Server=127.0.0.1;Port=5432;Database=draritix_test;Uid=draritix;Pwd=draritix";

    /// <summary>
    /// A program names itself at its start by its assembly (the licence of its connection pool depends on it); the test
    /// host stands in for the Data Hub, the program that serves the providers here.
    /// </summary>
    [ClassInitialize]
    public static void StartAsDataHub(TestContext context)
    {
        Draritix.Tests.Data.DataLayerStart.NameTestHostAsDataHub(owner, executionOptions);
    }

    private static void Execute(string sql, params object[] values)
    {
        using var connection = new OdbcConnection(ConnectionString);
        connection.Open();
        using var command = new OdbcCommand(sql, connection);
        foreach (object value in values)
        {
            command.Parameters.AddWithValue("p" + command.Parameters.Count, value);
        }

        command.ExecuteNonQuery();
    }

    /// <summary>
    /// A database with one data container for the ODBC provider, as the settings files define it, opened behind the
    /// licence check.
    /// </summary>
    private static OdbcProvider Open(string connectionString)
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["Odbc"] = typeof(OdbcProvider) }));

        var dataContainer = new SerializableDataContainer(owner, executionOptions, 10, "Odbc", connectionString, true, true, null, null, Editability.Never, Editability.Never, null, null, null, null);
        var database = new SerializableDatabase(owner, executionOptions, Guid.NewGuid(), "OdbcTest", null, null, 0, AuthenticationMode.Default, AuthenticationMode.Default, false, false, new[] { dataContainer });

        var provider = (OdbcProvider)connectionManager.InstantiateProvider(owner, executionOptions, dataContainer.ProviderName);
        provider.OnOpen(owner, executionOptions, null, database, dataContainer, null);

        // The rest of Open: the provider counts as opened, then its after-open step runs.
        typeof(GenericProvider).GetProperty(nameof(GenericProvider.IsOpened))!.SetValue(provider, true);
        provider.OnAfterOpen(owner, executionOptions, null, "log on");

        return provider;
    }

    /// <summary>
    /// The rows of a table the test created are read by the object definition of the provider's metadata. The fetch of
    /// the connection manager is refused without a licence (itgenlic306), so the rows are read behind that check with
    /// the provider's own select, the one its fetch runs.
    /// </summary>
    [TestMethod]
    public void ReadsTableThroughOdbcDriver()
    {
        string tableName = "odbc_read_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Execute($"create table {tableName} (id integer primary key, name varchar(40))");

        try
        {
            Execute($"insert into {tableName} (id, name) values (?, ?), (?, ?)", 1, "alpha", 2, "beta");

            OdbcProvider provider = Open(ConnectionString);

            ObjectDefinition objectDefinition = provider.GetDataContainerMetadata(owner, executionOptions, null).GetObjectDefinitionByName(owner, executionOptions, null, tableName);
            ResultSet resultSet = provider.FetchQuery(owner, executionOptions, new DynamicEntityFieldCollection(owner, executionOptions, null, objectDefinition), null, false, true, null);

            Assert.AreEqual("table", objectDefinition.TableType);
            CollectionAssert.AreEqual(new[] { "id", "name" }, resultSet.Fields.Select(f => f.Name).ToArray());
            CollectionAssert.AreEquivalent(new[] { "1 alpha", "2 beta" }, resultSet.Data.Select(row => $"{row[0]} {row[1]}").ToArray());
        }
        finally
        {
            Execute($"drop table {tableName}");
        }
    }

    /// <summary>
    /// The driver lists views beside tables: a view is registered under its own type, and its rows are read as those
    /// of a table.
    /// </summary>
    [TestMethod]
    public void ListsViewAsView()
    {
        string name = "odbc_view_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Execute($"create table {name}_t (id integer)");
        Execute($"create view {name} as select id * 10 as id10 from {name}_t");

        try
        {
            Execute($"insert into {name}_t (id) values (?)", 4);

            OdbcProvider provider = Open(ConnectionString);

            ObjectDefinition objectDefinition = provider.GetDataContainerMetadata(owner, executionOptions, null).GetObjectDefinitionByName(owner, executionOptions, null, name);
            ResultSet resultSet = provider.FetchQuery(owner, executionOptions, new DynamicEntityFieldCollection(owner, executionOptions, null, objectDefinition), null, false, true, null);

            Assert.AreEqual("view", objectDefinition.TableType);
            Assert.AreEqual(40, Convert.ToInt32(resultSet.Data.Single()[0]));
        }
        finally
        {
            Execute($"drop view {name}");
            Execute($"drop table {name}_t");
        }
    }
}
