using Draritix.Basics;
using Draritix.Data;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Sql;

/// <summary>
/// Table statements of the SQL engine on the in-memory store, which the program's registration of the providers
/// opens as the session's in-memory service "InMemoryStorage"; each statement is handed to the engine as the
/// connection manager hands it one, behind the licence checks (<see cref="StubLicence"/>).
/// </summary>
[TestClass]
public class SqlEngineTableTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(SqlEngineTableTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(SqlEngineTableTests));

    private static ConnectionManager OpenWithProviders()
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        Draritix.Data.Core.Providers.Providers.Register(owner, executionOptions, null, connectionManager, false, null);

        return connectionManager;
    }

    /// <summary>
    /// The values of the first column of the rows of a statement, in their order, joined by commas.
    /// </summary>
    private static string Execute(ConnectionManager connectionManager, string sql)
        => string.Join(",", connectionManager.ExecuteSqlStatementUsingSqlEngine(owner, executionOptions, sql, null, null, null).ToResultSet(owner, executionOptions, null, null).Data.Select(row => row[0]));

    /// <summary>
    /// A table is created with a column of a given length, filled, read through filters joined by AND and by OR, and
    /// copied by a create as select; a table made inside a PSQL block is filled by the statement after it there. A
    /// dropped table is unknown to the statements after the drop.
    /// </summary>
    [TestMethod]
    public void InMemoryTableIsCreatedFilledReadAndDropped()
    {
        using var licence = StubLicence.Install(owner, executionOptions);
        var connectionManager = OpenWithProviders();

        Execute(connectionManager, "create table t@InMemoryStorage (a int, b int, c varchar(10))");
        Execute(connectionManager, "insert into t@InMemoryStorage (a, b, c) values (1, 5, 'x')");
        Execute(connectionManager, "insert into t@InMemoryStorage (a, b, c) values (3, 2, 'y')");
        Execute(connectionManager, "insert into t@InMemoryStorage (a, b, c) values (4, 4, 'z')");
        var store = connectionManager.GetActiveProviderByConnectionAlias(owner, executionOptions, "InMemoryStorage", true);
        var columnC = store.GetObjectMetadata(owner, executionOptions, null, new ObjectSpecification(null, null, "T"), true).Item2.Single().Value.GetFields(owner, executionOptions, null).Single(column => column.Name == "C");

        Assert.AreEqual(10, columnC.MaximumLengthCharacters);
        Assert.AreEqual("1", Execute(connectionManager, "select a from t@InMemoryStorage where a = 1 and b = 5"));
        Assert.AreEqual("1,3", Execute(connectionManager, "select a from t@InMemoryStorage where a = 1 or b = 2 order by a"));
        Assert.AreEqual("4", Execute(connectionManager, "select a from t@InMemoryStorage where c is null or a = 4"));
        Assert.AreEqual("2", Execute(connectionManager, "create table t3@InMemoryStorage as select a from t@InMemoryStorage where a > 1"));
        Assert.AreEqual("3,4", Execute(connectionManager, "select a from t3@InMemoryStorage order by a"));

        Execute(connectionManager, "begin create table t2@InMemoryStorage (a int); insert into t2@InMemoryStorage (a) values (1); end;");
        Assert.AreEqual("1", Execute(connectionManager, "select a from t2@InMemoryStorage"));

        Execute(connectionManager, "drop table t@InMemoryStorage");
        var dropped = Assert.Throws<DraritixSqlException>(() => Execute(connectionManager, "select a from t@InMemoryStorage"));
        Assert.AreEqual("itgengpr004", dropped.MessageCode);
    }

    /// <summary>
    /// A second create of a table is refused: by the engine, which finds the table in the store (itgensql048), and
    /// by the store itself, which holds the table the engine created (itgenisr011).
    /// </summary>
    [TestMethod]
    public void SecondCreateOfATableIsRefused()
    {
        using var licence = StubLicence.Install(owner, executionOptions);
        var connectionManager = OpenWithProviders();
        Execute(connectionManager, "create table twice@InMemoryStorage (a int)");
        var store = (IDdlProvider)connectionManager.GetActiveProviderByConnectionAlias(owner, executionOptions, "InMemoryStorage", true);
        var fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, [new DatabaseColumn(owner, executionOptions, "A", "int32")]);

        var refusedByEngine = Assert.Throws<ValidationException>(() => Execute(connectionManager, "create table twice@InMemoryStorage (a int)"));
        var refusedByStore = Assert.Throws<ValidationException>(() => store.CreateTable(owner, executionOptions, null, null, null, null, null, "TWICE", null, new ResultSet(owner, executionOptions, connectionManager, fields, []), null, 0, 0, 0, null));

        Assert.AreEqual("itgensql048", refusedByEngine.MessageCode);
        Assert.AreEqual("itgenisr011", refusedByStore.MessageCode);
    }
}
