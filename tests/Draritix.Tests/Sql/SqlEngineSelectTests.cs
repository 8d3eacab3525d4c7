using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.PostgreSql;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Npgsql;

namespace Draritix.Tests.Sql;

/// <summary>
/// Selects computed by the SQL engine, as the connection manager hands it a statement, on the PostgreSQL test database
/// (DRARITIX_TEST_POSTGRESQL) defined as the programs define a database: a settings file with two data containers on it,
/// <c>pa</c> and <c>pb</c>. The statements' licence checks stay in force: each test begins behind them by installing the
/// product's own test licence system for its duration (<see cref="StubLicence"/>), a valid licence which allows the
/// select and the PostgreSQL provider (built-in functions ask for a valid licence alone). The provider's read of a table checks the select feature of the soft licence (itgenlic520), which
/// no key grants here: the provider is registered under its name with the step its read takes after that check.
/// </summary>
[TestClass]
public class SqlEngineSelectTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(SqlEngineSelectTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(SqlEngineSelectTests));

    private static string PostgreSqlConnectionString
        => Environment.GetEnvironmentVariable("DRARITIX_TEST_POSTGRESQL") is { Length: > 0 } value ? value : "Host=127.0.0.1;Port=5432;Database=draritix_test;Username=draritix;Password=draritix;SSL Mode=Disable";

    /// <summary>
    /// The PostgreSQL provider, whose read of a table takes the step after its licence check (itgenlic520): the select
    /// of the rows on a pooled connection.
    /// </summary>
    internal sealed class PostgreSql(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : PostgreSqlProvider(owner, executionOptions, sqlExecutionStep)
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
    }

    private StubLicence licence;
    private ConnectionManager connectionManager;

    [ClassInitialize]
    public static void CreateTables(TestContext context)
    {
        Draritix.Tests.Data.DataLayerStart.NameTestHostAsDataHub(owner, executionOptions);

        using var connection = new NpgsqlConnection(PostgreSqlConnectionString);
        connection.Open();
        using var command = new NpgsqlCommand("""
            drop table if exists engine_orders; drop table if exists engine_customers;
            create table engine_customers (id integer primary key, name text not null);
            create table engine_orders (id integer primary key, customer_id integer not null, amount numeric(10, 2) not null);
            insert into engine_customers values (1, 'Ann'), (2, 'Bob'), (3, 'Cy');
            insert into engine_orders values (1, 1, 20), (2, 2, 5), (3, 1, 30), (4, 9, 12.5), (5, 2, 40);
            """, connection);
        command.ExecuteNonQuery();
    }

    /// <summary>
    /// The stub licence, and a connection manager opened on the database of the settings file.
    /// </summary>
    [TestInitialize]
    public void OpenDatabase()
    {
        licence = StubLicence.Install(owner, executionOptions);

        string folder = Directory.CreateTempSubdirectory("draritix-engine").FullName;
        string settingsFile = Path.Combine(folder, "settings.json");
        string connectionString = PostgreSqlConnectionString.Replace("\\", "\\\\").Replace("\"", "\\\"");
        File.WriteAllText(settingsFile, $$"""{ "groups": [ { "name": "Local", "databases": [ { "name": "engine", "dataContainers": [ { "alias": "pa", "provider": "PostgreSql", "connectionString": "{{connectionString}}" }, { "alias": "pb", "provider": "PostgreSql", "connectionString": "{{connectionString}}" } ] } ] } ] }""");
        var settingsFiles = new SettingsFilesConfiguration();
        settingsFiles.AddFolderSettingsFiles(owner, executionOptions, folder, [new SettingsFile(settingsFile, 0, false)]);

        connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["PostgreSql"] = typeof(PostgreSql) }));
        connectionManager.ReadSettingsFromFiles(owner, executionOptions, settingsFiles, false, false, true, false);
        connectionManager.SetDatabaseFullName(owner, executionOptions, "Local\\engine");
        connectionManager.Open(owner, executionOptions, null, false, out _);
    }

    [TestCleanup]
    public void CloseDatabase()
    {
        try
        {
            connectionManager?.Close(owner, executionOptions);
        }
        finally
        {
            licence?.Dispose();
        }
    }

    /// <summary>
    /// The column names and rows of a statement executed by the engine.
    /// </summary>
    private (string[] Columns, List<object[]> Rows) Select(string sql)
    {
        ResultSet resultSet = connectionManager.ExecuteSqlStatementUsingSqlEngine(owner, executionOptions, sql, null, null, null).ToResultSet(owner, executionOptions, null, null);

        return (resultSet.Fields.Select(c => c.Name).ToArray(), resultSet.Data.Select(row => row.ToArray()).ToList());
    }

    private static string Rows(List<object[]> rows) => string.Join(";", rows.Select(r => string.Join(" ", r.Select(v => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)))));

    /// <summary>
    /// A where clause filters the customers, the select list computes an expression and a built-in function on each
    /// row, and the rows come ordered by the expression, descending.
    /// </summary>
    [TestMethod]
    public void SelectFiltersComputesAndOrders()
    {
        var (columns, rows) = Select("select id * 10 + 1 as code, upper(name) as name from engine_customers@pa where id between 2 and 3 order by code desc");

        CollectionAssert.AreEqual(new[] { "CODE", "NAME" }, columns);
        Assert.AreEqual("31 CY;21 BOB", Rows(rows));
    }

    /// <summary>
    /// An inner join of the orders of one data container and the customers of the other keeps the orders with a
    /// customer; a left outer join keeps every order, with nulls where no customer matches. A join on an expression
    /// leaves out the order whose key no customer has; a full outer join, read unsorted, also keeps the customer
    /// without orders.
    /// </summary>
    [TestMethod]
    public void InnerAndOuterJoinMatchRows()
    {
        var (_, inner) = Select("select o.id, c.name from engine_orders@pa o join engine_customers@pb c on c.id = o.customer_id order by o.id");
        var (_, outer) = Select("select o.id, c.name from engine_orders@pa o left outer join engine_customers@pb c on c.id = o.customer_id order by o.id");

        Assert.AreEqual("1 Ann;2 Bob;3 Ann;5 Bob", Rows(inner));
        Assert.AreEqual("1 Ann;2 Bob;3 Ann;4 ;5 Bob", Rows(outer));

        var (_, onExpression) = Select("select o.id, c.name from engine_orders@pa o join engine_customers@pb c on c.id + 0 = o.customer_id order by o.id");
        Assert.AreEqual("1 Ann;2 Bob;3 Ann;5 Bob", Rows(onExpression));

        var (_, full) = Select("select o.id, c.name from engine_orders@pa o full outer join engine_customers@pb c on c.id = o.customer_id");
        CollectionAssert.AreEquivalent(new[] { "1 Ann", "2 Bob", "3 Ann", "4 ", "5 Bob", " Cy" }, full.Select(r => Rows([r])).ToArray());
    }

    /// <summary>
    /// A group by with count and sum, filtered by having.
    /// </summary>
    [TestMethod]
    public void GroupByCountsSumsAndFiltersWithHaving()
    {
        var (_, plain) = Select("select customer_id from engine_orders@pa group by customer_id order by customer_id");
        Assert.AreEqual("1;2;9", Rows(plain));

        var (_, rows) = Select("select customer_id, count(*) as orders, sum(amount) as total from engine_orders@pa group by customer_id having count(*) > 1 order by customer_id");
        Assert.AreEqual("1 2 50;2 2 45", Rows(rows));
    }

    /// <summary>
    /// A having on the sum of a column filters the groups by their sum, not the rows by their amount.
    /// </summary>
    [TestMethod]
    public void HavingOnAnAggregateOfAColumnFiltersTheGroups()
    {
        var (_, rows) = Select("select customer_id, sum(amount) as total from engine_orders@pa group by customer_id having sum(amount) > 40 order by customer_id");

        Assert.AreEqual("1 50;2 45", Rows(rows));
    }

    /// <summary>
    /// A union gives each row of both terms once; a distinct gives each value once, its own top counts distinct
    /// values, and its step counts each row read once.
    /// </summary>
    [TestMethod]
    public void UnionAndDistinctGiveEachRowOnce()
    {
        var (_, union) = Select("select customer_id from engine_orders@pa where amount < 15 union select id from engine_customers@pb");
        CollectionAssert.AreEquivalent(new[] { 1L, 2L, 3L, 9L }, union.Select(r => Convert.ToInt64(r[0])).ToArray());

        var (_, distinct) = Select("select distinct customer_id from engine_orders@pa");
        CollectionAssert.AreEquivalent(new[] { 1L, 2L, 9L }, distinct.Select(r => Convert.ToInt64(r[0])).ToArray());

        var (_, distinctTop) = Select("select distinct top 3 customer_id from engine_orders@pa");
        CollectionAssert.AreEquivalent(new[] { 1L, 2L, 9L }, distinctTop.Select(r => Convert.ToInt64(r[0])).ToArray());

        var step = new SqlExecutionStep(owner, executionOptions, "Execute", "distinct");
        connectionManager.ExecuteSqlStatementUsingSqlEngine(owner, executionOptions, step, "select distinct customer_id from engine_orders@pa", null, null, null).ToResultSet(owner, executionOptions, null, null);
        static IEnumerable<SqlExecutionStep> Steps(SqlExecutionStep s) => s.Children.SelectMany(Steps).Prepend(s);
        SqlExecutionStep distinctStep = Steps(step).Single(s => s.Kind == SqlExecutionStepKind.Distinct && s.RowsOut != null);
        Assert.AreEqual("5 3", $"{distinctStep.RowsIn} {distinctStep.RowsOut}");
    }

    /// <summary>
    /// A table that the data container does not have gives the message code of the data container's metadata.
    /// </summary>
    [TestMethod]
    public void UnknownTableGivesItsMessageCode()
    {
        var unknownTable = Assert.Throws<ValidationException>(() => Select("select * from no_such_table@pa"));

        Assert.AreEqual("itgengpr004", unknownTable.MessageCode);
        StringAssert.Contains(unknownTable.Message, "NO_SUCH_TABLE");
    }

    /// <summary>
    /// A text that is no number, multiplied in an expression, gives the message code of the engine's conversion.
    /// </summary>
    [TestMethod]
    public void TypeErrorInExpressionGivesItsMessageCode()
    {
        var typeError = Assert.Throws<ValidationException>(() => Select("select 'ten' * 2 as code from dual@datadictionary"));

        Assert.AreEqual("itgendut002", typeError.MessageCode);
        StringAssert.Contains(typeError.Message, "ten");
    }

    /// <summary>
    /// A table created with a column of a length is in the database with that column, after the check of the provider
    /// that the table is there (itgenase097, whose columns the database holds in lower case); a table created as a
    /// select holds the selected row; both are dropped.
    /// </summary>
    [TestMethod]
    public void CreateSelectAndDropTablesInTheDatabase()
    {
        Draritix.Tests.Providers.SqlDatabaseProviderTests.RunOnPostgreSql("drop table if exists probe_u; drop table if exists probe_v");
        object Scalar(string sql)
        {
            using var connection = new NpgsqlConnection(PostgreSqlConnectionString);
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);

            return command.ExecuteScalar();
        }

        try
        {
            Assert.AreEqual("0", Rows(Select("create table probe_u@pa (a int, c varchar(10))").Rows));
            Assert.AreEqual("1", Rows(Select("create table probe_v@pa as select 1 a from dual@datadictionary").Rows));
            Assert.AreEqual("varchar 10", Scalar("select udt_name || ' ' || character_maximum_length from information_schema.columns where table_name = 'probe_u' and column_name = 'c'"));
            Assert.AreEqual("1", Rows(Select("select a from probe_v@pa").Rows));
            Assert.AreEqual("1;1", Rows(Select("drop table probe_u@pa").Rows) + ";" + Rows(Select("drop table probe_v@pa").Rows));
            Assert.AreEqual(0L, Scalar("select count(*) from pg_class where relname in ('probe_u', 'probe_v')"));
        }
        finally
        {
            Draritix.Tests.Providers.SqlDatabaseProviderTests.RunOnPostgreSql("drop table if exists probe_u; drop table if exists probe_v; drop sequence if exists probe_u_seq, probe_v_seq");
        }
    }

    /// <summary>
    /// The value of one expression selected from the data dictionary's single row.
    /// </summary>
    private object Value(string expression) => Select($"select {expression} as v from dual@datadictionary").Rows[0][0];

    /// <summary>
    /// date_round to a quarter gives the nearest quarter start: a date of the quarter's first month goes back to its
    /// start, one past the half of the second month on to the next quarter's; to a year, a June date goes back to
    /// the year's start.
    /// </summary>
    [TestMethod]
    public void DateRoundGivesTheNearestQuarterOrYearStart()
    {
        Assert.AreEqual(new DateTime(2023, 4, 1), Value("date_round('quarter', to_date('2023-04-20', 'yyyy-mm-dd'))"));
        Assert.AreEqual(new DateTime(2023, 7, 1), Value("date_round('quarter', to_date('2023-05-20', 'yyyy-mm-dd'))"));
        Assert.AreEqual(new DateTime(2023, 1, 1), Value("date_round('year', to_date('2023-06-15', 'yyyy-mm-dd'))"));
    }

    /// <summary>
    /// dateadd takes the day interval by its abbreviations too.
    /// </summary>
    [TestMethod]
    public void DateAddTakesTheDayAbbreviation()
    {
        Assert.AreEqual(new DateTime(2023, 4, 22), Value("dateadd('dd', 2, to_date('2023-04-20', 'yyyy-mm-dd'))"));
    }

    /// <summary>
    /// to_date reads the hour of a mask with a meridian indicator on a twelve-hour clock; instr searching backwards for
    /// an occurrence past the one at the first character finds none.
    /// </summary>
    [TestMethod]
    public void ToDateReadsTwelveHourClockAndInstrStopsAtTheFirstCharacter()
    {
        Assert.AreEqual(new DateTime(2023, 6, 5, 15, 15, 0), Value("to_date('June 5, 2023 03:15 PM', 'month dd, yyyy hh:mi am')"));
        Assert.AreEqual(0L, Convert.ToInt64(Value("instr('abcab', 'ab', -1, 3)")));
    }

    /// <summary>
    /// The week of datepart counts from the week of January 1, which is week 1 also when the year starts on a
    /// Saturday.
    /// </summary>
    [TestMethod]
    public void DatePartWeekOfJanuaryFirstIsOne()
    {
        Assert.AreEqual("1 2", $"{Value("datepart('week', to_date('2022-01-01', 'yyyy-mm-dd'))")} {Value("datepart('week', to_date('2022-01-02', 'yyyy-mm-dd'))")}");
    }

    /// <summary>
    /// convertnumerictotime without days gives the whole hours, not rounded.
    /// </summary>
    [TestMethod]
    public void ConvertNumericToTimeWithoutDaysTruncatesTheHours()
    {
        Assert.AreEqual("36:45", Value("convertnumerictotime(36.75, false, false, null, false)"));
    }

    /// <summary>
    /// rtrimtext of a value computed per row removes the text from its end, as for a constant.
    /// </summary>
    [TestMethod]
    public void RTrimTextOfRowValueTrimsTheEnd()
    {
        Assert.AreEqual("xyAb", Value("rtrimtext('xy' || dummy_string || 'bxy', 'xy')"));
    }

    /// <summary>
    /// phone_number_to_e164 keeps the leading zero that belongs to an Italian number.
    /// </summary>
    [TestMethod]
    public void PhoneNumberToE164KeepsItalianLeadingZero()
    {
        Assert.AreEqual("+390212345678", Value("phone_number_to_e164('02 1234 5678', 'IT')"));
    }

    /// <summary>
    /// lpad with a pad text computed per row pads with it.
    /// </summary>
    [TestMethod]
    public void LPadWithRowPadText()
    {
        Assert.AreEqual("AAab", Value("lpad('ab', 4, dummy_string)"));
    }

    /// <summary>
    /// number_to_speech in Dutch writes the unit of a thousands group of hundreds, and a round ten alone.
    /// </summary>
    [TestMethod]
    public void NumberToDutchSpeechOfHundredsThousandsAndRoundTens()
    {
        Assert.AreEqual("honderdeneenduizend twintig", $"{Value("number_to_speech(101000, 'nl')")} {Value("number_to_speech(20, 'nl')")}");
    }

    /// <summary>
    /// translate maps every character at once: a character produced by one pair is not mapped again by a later pair.
    /// </summary>
    [TestMethod]
    public void TranslateAppliesAllPairsAtOnce()
    {
        Assert.AreEqual("bcc", Value("translate('abc', 'ab', 'bc')"));
    }

    /// <summary>
    /// sql_variant of a column's null value gives the column's type.
    /// </summary>
    [TestMethod]
    public void SqlVariantOfNullColumnGivesItsType()
    {
        Assert.AreEqual("int32", Rows(Select("select sql_variant(c.id, 'DotnetDataType') as v from engine_orders@pa o left outer join engine_customers@pb c on c.id = o.customer_id where o.id = 4").Rows));
    }
}
