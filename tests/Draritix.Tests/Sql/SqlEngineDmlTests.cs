using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql;
using Draritix.Sql.V1;
using Draritix.Tests.Providers;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Sql;

/// <summary>
/// Insert, update and delete statements of the SQL engine on a table of the PostgreSQL test database, whose data
/// container is opened as the program defines it, behind the open's licence check (see
/// <see cref="SqlDatabaseProviderTests"/>). Each statement needs its licensed module (DraritixSqlInsert, DraritixSqlUpdate,
/// DraritixSqlDelete), which no licence grants here: the statement is parsed by the engine of the connection manager,
/// prepared as the batch tree prepares it, and the steps its execution takes after its check run. The writes run behind
/// the checks with the product's test licence system installed by the test (<see cref="StubLicence"/>), as the
/// connection manager hands the engine a statement.
/// </summary>
[TestClass]
public class SqlEngineDmlTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(SqlEngineDmlTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(SqlEngineDmlTests));

    [ClassInitialize]
    public static void StartAsDataHub(TestContext context)
    {
        Draritix.Tests.Data.DataLayerStart.NameTestHostAsDataHub(owner, executionOptions);
    }

    /// <summary>
    /// The PostgreSQL provider, whose read and writes take the steps after their checks of the soft licence
    /// (itgenlic520, itgenlic431, itgenlic316, itgenlic321), which no key grants here: the select of the rows on a
    /// pooled connection, and the provider's own write statements with parameters.
    /// </summary>
    private sealed class PostgreSql(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : SqlDatabaseProviderTests.PostgreSql(owner, executionOptions, sqlExecutionStep)
    {
        protected override (ActionResultStatus, YieldedResultSet) FetchYieldUnfilteredInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
        {
            Connection connection = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), DataContainerAlias, "FetchYield", 0));
            try
            {
                ActionResultStatus status = FetchInternal(owner, executionOptions, sqlExecutionStep, connection, entityFields, queryObject ?? new QueryObject(), parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount, out ResultSet result, out _);

                return (status, result?.ToYieldedResultSet(owner, executionOptions, Manager, this));
            }
            finally
            {
                ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, connection);
            }
        }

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

    /// <summary>
    /// A connection manager with the PostgreSQL test database open as its data container "db".
    /// </summary>
    private static ConnectionManager OpenPostgreSql()
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        SqlDatabaseProviderTests.OpenBehindLicenceCheck<PostgreSql>("PostgreSql", SqlDatabaseProviderTests.PostgreSqlConnectionString, connectionManager);

        return connectionManager;
    }

    private static DraritixSQL.SqlStatementContext Parse(ConnectionManager connectionManager, string sql)
        => ((DraritixSQL.SqlBatchContext)connectionManager.SqlEngine.GetParseTrees(owner, executionOptions, sql)[0]).sqlOrPSqlStatement().Single().sqlStatement();

    /// <summary>
    /// The result set of a statement of the engine, executed behind its licence check.
    /// </summary>
    private static FirehoseResultSet Execute(ConnectionManager connectionManager, string sql)
    {
        var step = new SqlExecutionStep(owner, executionOptions, "Execute", sql);
        var environment = new ExecutionEnvironment(owner, executionOptions, step, QueryMode.SQL, (PSqlScope)null);
        var statement = Parse(connectionManager, sql);
        var queryState = new QueryStatePerExecution(owner, executionOptions, connectionManager, nameof(SqlEngineDmlTests));

        if (statement.insertStatement() is { } insert)
        {
            var tree = new InsertStatementTree(owner, executionOptions, step, connectionManager, environment, new QueryPlanState());
            tree.Prepare(owner, executionOptions, step, insert);
            return tree.ExecuteAfterLicenceCheck(owner, executionOptions, step, SparseArrayPool.NoPooling, null, null, null, queryState);
        }

        if (statement.updateStatement() is { } update)
        {
            var tree = new UpdateStatementTree(owner, executionOptions, step, connectionManager, environment, new QueryPlanState());
            tree.Prepare(owner, executionOptions, step, update);
            return tree.ExecuteAfterLicenceCheck(owner, executionOptions, step, SparseArrayPool.NoPooling, null, null, null, queryState);
        }

        var deleteTree = new DeleteStatementTree(owner, executionOptions, step, connectionManager, environment, new QueryPlanState());
        deleteTree.Prepare(owner, executionOptions, step, statement.deleteStatement());
        return deleteTree.ExecuteAfterLicenceCheck(owner, executionOptions, step, SparseArrayPool.NoPooling, null, null, null, queryState);
    }

    /// <summary>
    /// The number of rows a statement affects, executed by the engine as the connection manager hands it a statement.
    /// </summary>
    private static long RowsAffected(ConnectionManager connectionManager, string sql)
        => connectionManager.ExecuteSqlStatementUsingSqlEngine(owner, executionOptions, sql, null, null, null).ToResultSet(owner, executionOptions, null, null).Data.Sum(row => Convert.ToInt64(row[0]));

    private static string ReadBack()
    {
        using var connection = new Npgsql.NpgsqlConnection(SqlDatabaseProviderTests.PostgreSqlConnectionString);
        connection.Open();
        using var command = new Npgsql.NpgsqlCommand("select string_agg(id || ' ' || customer || ' ' || amount, ';' order by id) from engine_orders", connection);

        return (string)command.ExecuteScalar();
    }

    /// <summary>
    /// An insert adds a row of values, an update changes the rows its where clause picks with an expression of their
    /// own columns, and a delete removes the rows its where clause picks; the table read back holds the result. The
    /// rows are written by the PostgreSQL provider's own statements (a delete is "delete from" there).
    /// </summary>
    [TestMethod]
    public void InsertUpdateAndDeleteWriteThePostgreSqlTable()
    {
        using var licence = StubLicence.Install(owner, executionOptions);
        SqlDatabaseProviderTests.RunOnPostgreSql("drop table if exists engine_orders; create table engine_orders (id integer primary key, customer text not null, amount numeric(10, 2) not null); insert into engine_orders values (1, 'b', 20), (2, 'a', 5)");
        var connectionManager = OpenPostgreSql();

        long inserted = RowsAffected(connectionManager, "insert into engine_orders@db (id, customer, amount) values (3, 'c', 7.5)");
        long updated = RowsAffected(connectionManager, "update engine_orders@db set amount = amount * 2 where amount < 10");
        long deleted = RowsAffected(connectionManager, "delete from engine_orders@db where customer = 'b'");

        Assert.AreEqual("1 2 1", $"{inserted} {updated} {deleted}");
        Assert.AreEqual("2 a 10.00;3 c 15.00", ReadBack());
    }

    /// <summary>
    /// A delete with a limit and no where clause removes no more rows than its limit.
    /// </summary>
    [TestMethod]
    public void DeleteWithLimitAndNoWhereClauseRemovesAtMostTheLimit()
    {
        using var licence = StubLicence.Install(owner, executionOptions);
        SqlDatabaseProviderTests.RunOnPostgreSql("drop table if exists engine_orders; create table engine_orders (id integer primary key, customer text not null, amount numeric(10, 2) not null); insert into engine_orders values (1, 'b', 20), (2, 'a', 5), (3, 'c', 7.5)");
        var connectionManager = OpenPostgreSql();

        long deleted = RowsAffected(connectionManager, "delete from engine_orders@db limit 2");

        Assert.AreEqual(2L, deleted);
        Assert.AreEqual(1, ReadBack().Split(';').Length);
    }

    /// <summary>
    /// An update with a limit and no where clause changes no more rows than its limit, whether it sets a constant or an
    /// expression of the row.
    /// </summary>
    [TestMethod]
    public void UpdateWithLimitAndNoWhereClauseChangesAtMostTheLimit()
    {
        using var licence = StubLicence.Install(owner, executionOptions);
        SqlDatabaseProviderTests.RunOnPostgreSql("drop table if exists engine_orders; create table engine_orders (id integer primary key, customer text not null, amount numeric(10, 2) not null); insert into engine_orders values (1, 'b', 20), (2, 'a', 5), (3, 'c', 7.5)");
        var connectionManager = OpenPostgreSql();

        long constant = RowsAffected(connectionManager, "update engine_orders@db set amount = 0 limit 2");
        long expression = RowsAffected(connectionManager, "update engine_orders@db set customer = customer || 'x' limit 1");

        Assert.AreEqual("2 1", $"{constant} {expression}");
        Assert.AreEqual(2, ReadBack().Split(';').Count(row => row.EndsWith(" 0.00")));
        Assert.AreEqual(1, ReadBack().Split(';').Count(row => row.Split(' ')[1].EndsWith("x")));
    }

    /// <summary>
    /// The statements of a PSQL block are handed to the trees of their kinds: an insert in a loop takes its values from
    /// the block's variable and the loop's index, and a delete after the loop removes the rows its where clause picks.
    /// </summary>
    [TestMethod]
    public void StatementsInPSqlBlockWriteThePostgreSqlTable()
    {
        using var licence = StubLicence.Install(owner, executionOptions);
        SqlDatabaseProviderTests.RunOnPostgreSql("drop table if exists engine_orders; create table engine_orders (id integer primary key, customer text not null, amount numeric(10, 2) not null); insert into engine_orders values (1, 'b', 20), (2, 'a', 5)");
        var connectionManager = OpenPostgreSql();

        connectionManager.ExecuteSqlStatementUsingSqlEngine(owner, executionOptions, "declare first int := 3; begin for i in 1..2 loop insert into engine_orders@db (id, customer, amount) values (first + i, 'x', i * 1.5); end loop; delete from engine_orders@db where customer = 'b'; end;", null, null, null).ToResultSet(owner, executionOptions, null, null);

        Assert.AreEqual("2 a 5.00;4 x 1.50;5 x 3.00", ReadBack());
    }

    /// <summary>
    /// Each statement, after its check, finds its table in the data container it names (here "db", the PostgreSQL test
    /// database) and hands on the result set of the rows it affects, whose reading writes; its where clause may name any
    /// column, as no discretion level is set on the data container. A table the database does not have is refused with
    /// the PostgreSQL provider's message code, naming the table.
    /// </summary>
    [TestMethod]
    public void StatementsFindTheirPostgreSqlTable()
    {
        SqlDatabaseProviderTests.RunOnPostgreSql("drop table if exists engine_orders; create table engine_orders (id integer primary key, customer text not null, amount numeric(10, 2) not null)");
        var connectionManager = OpenPostgreSql();

        var resultSets = new[]
        {
            "insert into engine_orders@db (id, customer, amount) values (3, 'c', 7.5)",
            "update engine_orders@db set amount = amount * 2 where amount < 10",
            "delete from engine_orders@db where customer = 'b'",
        }.Select(sql => Execute(connectionManager, sql)).ToList();
        var unknownTable = Assert.Throws<ValidationException>(() => Execute(connectionManager, "delete from no_such_table@db where id = 1"));

        CollectionAssert.AreEqual(new[] { "rows_affected", "rows_affected", "rows_affected" }, resultSets.Select(r => r.Fields.ToDatabaseColumnDefinitionCollection(owner, executionOptions).Single().Name).ToArray());
        Assert.AreEqual("itgenpsr060", unknownTable.MessageCode);
        StringAssert.Contains(unknownTable.Message, "NO_SUCH_TABLE");
    }
}
