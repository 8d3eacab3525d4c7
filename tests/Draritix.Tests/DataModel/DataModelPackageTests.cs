using System.Text.Json.Nodes;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.DataModel;
using Draritix.Data.Providers.PostgreSql;
using Draritix.Sql.V1;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Npgsql;

namespace Draritix.Tests.DataModel;

/// <summary>
/// The PSQL package dbms_data_model, called as the program calls it (<see cref="DbmsDataModel.Call"/>, which the data
/// model window uses), on the PostgreSQL test database (see <see cref="Providers.SqlDatabaseProviderTests"/>). Opening a
/// connection provider needs a licence, which none grants here: the provider is opened with the steps its open takes
/// after the licence check and registered with the connection manager as the open registers it.
/// </summary>
[TestClass]
public class DataModelPackageTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(DataModelPackageTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(DataModelPackageTests));

    [ClassInitialize]
    public static void StartAsDataHub(TestContext context)
    {
        Draritix.Tests.Data.DataLayerStart.NameTestHostAsDataHub(owner, executionOptions);
    }

    private static string PostgreSqlConnectionString
        => Environment.GetEnvironmentVariable("DRARITIX_TEST_POSTGRESQL") is { Length: > 0 } value
            ? value
            : "Host=127.0.0.1;Port=5432;Database=draritix_test;Username=draritix;Password=draritix;SSL Mode=Disable";

    /// <summary>
    /// A small model: two tables with keys and a foreign key, a view and reference rows, for PostgreSQL.
    /// </summary>
    private static JsonObject Model(string dataType = "varchar2") => new()
    {
        ["comment"] = "Draritix data model in JSON format.",
        ["format"] = "draritix-data-model",
        ["formatVersion"] = "1",
        ["products"] = new JsonArray(new JsonObject
        {
            ["name"] = "shop",
            ["platforms"] = new JsonArray("postgresql"),
            ["tables"] = new JsonArray(
                new JsonObject
                {
                    ["name"] = "dm_order",
                    ["columns"] = new JsonArray(
                        new JsonObject { ["name"] = "id", ["position"] = "0010", ["dataType"] = "int32", ["nullable"] = false },
                        new JsonObject { ["name"] = "customer_id", ["position"] = "0020", ["dataType"] = "int32", ["nullable"] = false }),
                    ["primaryKey"] = new JsonObject { ["name"] = "dm_order_pk", ["columns"] = new JsonArray(new JsonObject { ["name"] = "id", ["position"] = "0010" }) },
                    ["foreignKeys"] = new JsonArray(new JsonObject
                    {
                        ["name"] = "dm_order_customer_fk",
                        ["columns"] = new JsonArray(new JsonObject { ["name"] = "customer_id", ["position"] = "0010", ["referencedColumn"] = "id" }),
                        ["referencedTable"] = "dm_customer"
                    })
                },
                new JsonObject
                {
                    ["name"] = "dm_customer",
                    ["columns"] = new JsonArray(
                        new JsonObject { ["name"] = "id", ["position"] = "0010", ["dataType"] = "int32", ["nullable"] = false },
                        new JsonObject { ["name"] = "name", ["position"] = "0020", ["dataType"] = dataType, ["maxLength"] = 40, ["nullable"] = false }),
                    ["primaryKey"] = new JsonObject { ["name"] = "dm_customer_pk", ["columns"] = new JsonArray(new JsonObject { ["name"] = "id", ["position"] = "0010" }) },
                    ["rows"] = new JsonObject
                    {
                        ["key"] = new JsonArray(new JsonObject { ["name"] = "id", ["position"] = "0010" }),
                        ["values"] = new JsonArray(new JsonObject { ["id"] = 2, ["name"] = "Bakker" }, new JsonObject { ["id"] = 1, ["name"] = "Aalders" })
                    }
                }),
            ["views"] = new JsonArray(new JsonObject
            {
                ["name"] = "dm_customer_orders",
                ["definition"] = new JsonArray(new JsonObject { ["platform"] = "all", ["text"] = "select c.name, count(o.id) as orders from dm_customer c left join dm_order o on o.customer_id = c.id group by c.name" })
            })
        })
    };

    private static string Call(IProviderManager manager, string function, Dictionary<string, object> arguments)
        => DbmsDataModel.Call(owner, executionOptions, new SqlExecutionStep(owner, executionOptions, "Root", "dbms_data_model." + function), manager, function, arguments);

    private sealed class PostgreSql(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : PostgreSqlProvider(owner, executionOptions, sqlExecutionStep)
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

    /// <summary>
    /// A connection manager with the PostgreSQL test database open as data container "db".
    /// </summary>
    private static ConnectionManager ManagerWithPostgreSql()
    {
        var manager = new ConnectionManager(owner, executionOptions);
        manager.RegisterProviders(owner, executionOptions, null, manager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["PostgreSql"] = typeof(PostgreSql) }));

        var provider = (PostgreSql)manager.InstantiateProvider(owner, executionOptions, "PostgreSql");
        var dataContainer = new SerializableDataContainer(owner, executionOptions, 10, "PostgreSql", PostgreSqlConnectionString, true, true, "db", null, Editability.Auto, Editability.Auto, null, null, null, null);
        var database = new SerializableDatabase(owner, executionOptions, Guid.NewGuid(), "test", null, null, 0, AuthenticationMode.Default, AuthenticationMode.Default, null, false, [dataContainer]);

        provider.OpenBehindLicenceCheck(database, dataContainer);
        manager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);

        return manager;
    }

    private static void RunOnPostgreSql(string sql)
    {
        using var connection = new NpgsqlConnection(PostgreSqlConnectionString);
        connection.Open();
        using var command = new NpgsqlCommand(sql, connection);
        command.ExecuteNonQuery();
    }

    /// <summary>
    /// The package is registered with its siblings, so the engine finds its functions.
    /// </summary>
    [TestMethod]
    public void PackageIsRegisteredWithItsSiblings()
    {
        PredefinedPackages packages = DefaultPSqlPackages.GetDefaultPsqlPackages(owner, executionOptions);

        Assert.IsTrue(packages.ContainsKey("dbms_data_model"));
        Assert.IsTrue(packages["dbms_data_model"].Functions.ContainsKey("compare"));
    }

    /// <summary>
    /// import_model checks the model and keeps it (no errors); the model in its canonical layout is written back
    /// unchanged, and a model with its members and elements in another order is written in that same layout.
    /// </summary>
    [TestMethod]
    public void ModelIsCheckedAndWrittenBackInCanonicalLayout()
    {
        var manager = new ConnectionManager(owner, executionOptions);
        string canonical = DataModelWriter.FormatModel(Model());

        Assert.AreEqual("[]\r\n", Call(manager, "import_model", new() { ["model"] = canonical }));
        Assert.AreEqual(canonical, DataModelWriter.FormatModel(DataModelReader.Parse(owner, executionOptions, canonical, "model")));
        StringAssert.StartsWith(canonical, "{ \"comment\": \"Draritix data model in JSON format.\"\r\n, \"format\": \"draritix-data-model\"");

        // The tables are sorted by name, their members follow the format's order and the rows their key.
        Assert.IsTrue(canonical.IndexOf("\"dm_customer\"", StringComparison.Ordinal) < canonical.IndexOf("\"dm_order\"", StringComparison.Ordinal));
        Assert.IsTrue(canonical.IndexOf("Aalders", StringComparison.Ordinal) < canonical.IndexOf("Bakker", StringComparison.Ordinal));
    }

    /// <summary>
    /// A model with an unknown data type is refused with the package's message, and the session keeps no model.
    /// </summary>
    [TestMethod]
    public void ModelWithUnknownDataTypeIsRefused()
    {
        var manager = new ConnectionManager(owner, executionOptions);

        var issues = JsonNode.Parse(Call(manager, "import_model", new() { ["model"] = Model("text").ToJsonString() }))!.AsArray();

        Assert.AreEqual(1, issues.Count);
        Assert.AreEqual("itgendmj011", issues[0]!["code"]!.GetValue<string>());
        StringAssert.StartsWith(issues[0]!["message"]!.GetValue<string>(), "'text' is not a data type of the model; use one of blob, boolean, char");
        Assert.IsNull(DataModelSession.Get(manager));
    }

    /// <summary>
    /// On an empty PostgreSQL schema, compare lists the tables and the view as missing; plan and apply create them with their reference rows,
    /// status then reports the synchronisation succeeded and compare finds nothing missing.
    /// </summary>
    [TestMethod]
    public void CompareListsMissingThenApplyCreatesAndStatusIsCurrent()
    {
        RunOnPostgreSql("drop schema if exists dm_shop cascade; create schema dm_shop");

        ConnectionManager manager = ManagerWithPostgreSql();
        var parameters = "{ \"schema\": \"dm_shop\" }";

        JsonObject model = Model();
        model["products"]![0]!["parameters"] = new JsonArray(new JsonObject { ["name"] = "schema", ["position"] = "0010", ["default"] = "dm_shop" });

        Assert.AreEqual("[]\r\n", Call(manager, "import_model", new() { ["model"] = model.ToJsonString(), ["data_container_alias"] = "db" }));

        var arguments = new Dictionary<string, object> { ["data_container_alias"] = "db", ["parameters"] = parameters };
        var missing = JsonNode.Parse(Call(manager, "compare", arguments))!["differences"]!.AsArray()
            .Where(difference => difference!["difference"]!.GetValue<string>() == "missing")
            .Select(difference => difference!["object"]!.GetValue<string>());
        CollectionAssert.AreEquivalent(new[] { "dm_customer", "dm_customer_orders", "dm_order" }, missing.ToArray());

        StringAssert.Contains(Call(manager, "plan", arguments), "create table dm_customer");
        Call(manager, "apply", arguments);

        using (var connection = new NpgsqlConnection(PostgreSqlConnectionString))
        {
            connection.Open();
            // The reference rows are written by the driver's bulk insert.
            using var command = new NpgsqlCommand("select string_agg(name || ':' || orders, ',' order by name) from dm_shop.dm_customer_orders", connection);
            Assert.AreEqual("Aalders:0,Bakker:0", command.ExecuteScalar());
        }

        var status = JsonNode.Parse(Call(manager, "status", arguments))!;
        Assert.AreEqual("succeeded", status["lastSynchronisation"]!["outcome"]!.GetValue<string>());
        Assert.IsFalse(JsonNode.Parse(Call(manager, "compare", arguments))!["differences"]!.AsArray()
            .Any(difference => difference!["difference"]!.GetValue<string>() == "missing"));
    }

    /// <summary>
    /// Two products of the same name are each placed once in the order of the products; the second is not taken as placed with the
    /// first, which left the ordering loop without end.
    /// </summary>
    [TestMethod]
    [Timeout(20000)]
    public void ProductsOfTheSameNameAreEachOrdered()
    {
        var model = new JsonObject { ["products"] = new JsonArray(new JsonObject { ["name"] = "shop" }, new JsonObject { ["name"] = "shop" }, new JsonObject { ["name"] = "base" }) };

        CollectionAssert.AreEqual(new[] { "shop", "shop", "base" }, DataModelProjection.GetProductNamesInOrder(model));
    }

    /// <summary>
    /// Under the rowid convention a table's primary key is the row identifier alone, also where the table declares a key of its own.
    /// </summary>
    [TestMethod]
    public void RowIdConventionGivesTheTableItsKeyAlone()
    {
        JsonObject model = Model();
        model["products"]![0]!["conventions"] = new JsonObject { ["rowid"] = new JsonObject() };

        var order = DataModelProjection.Project(owner, executionOptions, model, null, "postgresql", null, null).Tables.Single(table => table.Name == "dm_order");

        CollectionAssert.AreEqual(new[] { "rowid$" }, order.PrimaryKeyColumns.ToArray());
        Assert.AreEqual("dm_order_pkey", order.PrimaryKeyName);
    }

    /// <summary>
    /// A sequence the model records as never used (its value one step before its start) is created and set so that its next value is
    /// its start; setval with that value is below the sequence's minimum and failed the apply.
    /// </summary>
    [TestMethod]
    public void ApplyCreatesUnusedSequenceWhoseNextValueIsItsStart()
    {
        RunOnPostgreSql("drop schema if exists dm_sequence cascade; create schema dm_sequence");

        ConnectionManager manager = ManagerWithPostgreSql();
        var arguments = new Dictionary<string, object> { ["data_container_alias"] = "db", ["parameters"] = "{ \"schema\": \"dm_sequence\" }" };

        JsonObject model = Model();
        model["products"]![0]!["parameters"] = new JsonArray(new JsonObject { ["name"] = "schema", ["position"] = "0010", ["default"] = "dm_sequence" });
        model["products"]![0]!["sequences"] = new JsonArray(new JsonObject { ["name"] = "dm_invoice_seq", ["start"] = 1, ["increment"] = 1, ["currentValue"] = 0 });

        Assert.AreEqual("[]\r\n", Call(manager, "import_model", new() { ["model"] = model.ToJsonString(), ["data_container_alias"] = "db" }));
        Call(manager, "apply", arguments);
        Assert.AreEqual("succeeded", JsonNode.Parse(Call(manager, "status", arguments))!["lastSynchronisation"]!["outcome"]!.GetValue<string>());

        using var connection = new NpgsqlConnection(PostgreSqlConnectionString);
        connection.Open();
        using var command = new NpgsqlCommand("select nextval('dm_sequence.dm_invoice_seq')", connection);
        Assert.AreEqual(1L, command.ExecuteScalar());
    }
}
