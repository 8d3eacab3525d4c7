using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Dummy;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The Dummy provider, registered with the connection manager and opened as the data container of a database read
/// from a settings file, as the program opens every database. Opening a connection needs a licence, which no key
/// grants here: the open is refused, and the replica tables the provider serves are read behind that check, from the
/// NDJSON files of its data folders, as the provider finds and loads them.
/// </summary>
[TestClass]
public class LocalProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(LocalProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(LocalProviderTests));

    private const string CustomersHeader = """{ "@table": { "name": "customers", "primaryKey": "id", "columns": [ { "name": "id", "type": "int32" }, { "name": "name" }, { "name": "joined", "type": "datetime" } ] } }""";

    /// <summary>
    /// The open of the sample database is refused without a licence; behind it the replica tables of a data folder
    /// are listed by file and a table gives its rows with values of the column types.
    /// </summary>
    [TestMethod]
    public void DummyProviderOpenIsRefusedAndItsReplicaTablesAreServedFromTheirFiles()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-dummy").FullName;

        try
        {
            string settingsFile = Path.Combine(folder, "settings.json");
            File.WriteAllText(settingsFile, """{ "groups": [ { "name": "Local", "databases": [ { "name": "sample", "dataContainers": [ { "alias": "dummy", "provider": "Dummy" } ] } ] } ] }""");

            var connectionManager = new ConnectionManager(owner, executionOptions);
            connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["Dummy"] = typeof(DummyProvider) }));

            var settingsFiles = new SettingsFilesConfiguration();
            settingsFiles.AddFolderSettingsFiles(owner, executionOptions, folder, [new SettingsFile(settingsFile, 0, false)]);
            connectionManager.ReadSettingsFromFiles(owner, executionOptions, settingsFiles, false, false, true, false);
            connectionManager.SetDatabaseFullName(owner, executionOptions, "Local\\sample");

            Assert.IsInstanceOfType<DummyProvider>(connectionManager.InstantiateProvider(owner, executionOptions, "Dummy"));
            Assert.AreEqual("itgenlic545", Assert.ThrowsExactly<DraritixLicenceException>(() => connectionManager.Open(owner, executionOptions, null, false, out _)).MessageCode);

            File.WriteAllLines(Path.Combine(folder, "customers.ndjson"), [CustomersHeader, """{ "id": 1, "name": "Ann", "joined": "2024-05-01T10:00:00Z" }""", """{ "id": 2, "name": "Bob" }"""]);
            File.WriteAllLines(Path.Combine(folder, "_draft.ndjson"), [CustomersHeader]);

            IReadOnlyDictionary<string, string> files = DummyNdjsonTables.FindFiles([folder]);
            CollectionAssert.AreEqual(new[] { "customers" }, files.Keys.ToArray());

            DummyNdjsonTables.ReplicaTable table = DummyNdjsonTables.Load(owner, executionOptions, files["customers"]);

            Assert.AreEqual("customers", table.Name);
            Assert.AreEqual("id", table.PrimaryKey);
            CollectionAssert.AreEqual(new[] { "id", "name", "joined" }, table.ResultSet.Fields.Select(c => c.Name).ToArray());
            Assert.AreEqual(2, table.ResultSet.Data.Count);
            Assert.AreEqual(1, table.ResultSet.Data[0][0]);
            Assert.AreEqual("Ann", table.ResultSet.Data[0][1]);
            Assert.AreEqual(new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc), table.ResultSet.Data[0][2]);
            Assert.IsNull(table.ResultSet.Data[1][2]);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// A record naming a property that is no column of its table is refused with the file and line.
    /// </summary>
    [TestMethod]
    public void RecordWithUnknownColumnIsRefusedWithItsLine()
    {
        var ex = Assert.ThrowsExactly<ValidationException>(() => DummyNdjsonTables.Parse(owner, executionOptions, "customers.ndjson", [CustomersHeader, """{ "id": 1 }""", """{ "id": 2, "city": "Delft" }"""], DateTime.UtcNow));

        Assert.AreEqual("itgendmy042", ex.MessageCode);
        StringAssert.Contains(ex.Message, "customers.ndjson' line 3");
    }

    /// <summary>
    /// A view definitions file edited into a view whose name is no text keeps serving its last good read.
    /// </summary>
    [TestMethod]
    public void ViewDefinitionsWithNameThatIsNoTextKeepTheLastGoodRead()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-views").FullName;

        try
        {
            string file = Path.Combine(folder, DummyEstateViewDefinitions.FileName);
            File.WriteAllLines(file, ["""{ "@views": 1 }""", """{ "name": "open_orders", "select": "select * from orders" }"""]);
            Assert.AreEqual("select * from orders", DummyEstateViewDefinitions.Select("open_orders", [folder]));

            File.AppendAllLines(file, ["""{ "name": { "en": "closed_orders" }, "select": "select 1" }"""]);
            Assert.AreEqual("select * from orders", DummyEstateViewDefinitions.Select("open_orders", [folder]));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
