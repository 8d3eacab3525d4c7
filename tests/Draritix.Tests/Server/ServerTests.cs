using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.UniversalSQL.Server.Statistics;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Data.SqlClient;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Payloads.MessageStreams;
using Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;
using Microsoft.Data.Tools.TdsLib.Payloads.TransactionManager;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Done;
using Microsoft.Data.Tools.TdsLib.Tokens.EnvChange;
using Microsoft.Data.Tools.TdsLib.Tokens.ReturnValue;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using Microsoft.Extensions.Configuration;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Server;

/// <summary>
/// The UniversalSQL Server's TDS listener, reached with SqlClient over loopback. RunServerAsync stops at the licence
/// check (no key: itgenlic888), so the listener is built with the steps RunServerAsync takes after that check: the
/// "Server" section bound into StaticContext.Config as ConfigureServices binds it, the helpers registered as
/// ConfigureServices registers them, the local mode's published databases read from a settings file, and the
/// listening socket handed to Startup's ServerInstance, whose accept loops serve each client through
/// HandleServerConnection. Opening a database's connections needs a licence, which no key grants here; the tests of rows
/// begin behind the licence checks (<see cref="BehindTheLicenceChecks(Func{Task})"/>). The server's calls to the maker's
/// Customer Service go to the run's stand-in (stubs/CustomerService). A second listener serves the same settings in demo
/// mode; the handlers of RPC requests that no served client sends (the server cursor's) and of transaction requests are
/// also called on a session directly, as HandleQuery calls them after the data context's check.
/// </summary>
[TestClass]
public class ServerTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(ServerTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(ServerTests));

    // The on-premises setting validates the client's address against the allowed addresses alone.
    private const string ServerSection = """
        { "Server": { "NodeName": "test", "HostName": "localhost", "TdsListenIpAddress": "127.0.0.1", "TdsListenIpPort": 0,
          "IpValidation": { "UseCustomerService": false, "AllowedIpV6Addresses": [ "127.0.0.1" ] },
          "Local": { "TdsUsers": { "List": [ { "LogOnCode": "draritix", "Password": "Draritix2026Local" } ] }, "AvailableDatabases": [ "Local\\draritix_test" ] },
          "Demo": { "DemoUserName": "demo", "DemoUserPassword": "Demo2026" } } }
        """;

    private static int port;
    private static int demoPort;
    private static CancellationTokenSource stop;

    // The program names itself at its start by its assembly: the server is the application here.
    internal static void NameTheApplication()
    {
        if (!AssemblyInfo.IsInitialized)
        {
            AssemblyInfo.SetApplicationAssembly(owner, executionOptions, typeof(Startup).Assembly);
        }
    }

    [ClassInitialize]
    public static void StartListener(TestContext context)
    {
        NameTheApplication();

        IConfigurationSection section = new ConfigurationBuilder().AddJsonStream(new MemoryStream(Encoding.UTF8.GetBytes(ServerSection))).Build().GetSection("Server");
        section.Bind(StaticContext.Config);
        typeof(Startup).GetMethod("RegisterDependencies", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, [owner, executionOptions, StaticContext.Config, false]);

        string folder = Directory.CreateTempSubdirectory("draritix-server").FullName;
        string settingsFile = Path.Combine(folder, "settings.json");
        File.WriteAllText(settingsFile, """{ "groups": [ { "name": "Local", "databases": [ { "name": "draritix_test", "dataContainers": [ { "alias": "pg", "provider": "PostgreSql", "connectionString": "Host=127.0.0.1;Port=5432;Database=draritix_test;Username=draritix;Password=draritix;SSL Mode=Disable" } ] } ] } ] }""");
        var settingsFiles = new SettingsFilesConfiguration();
        settingsFiles.AddFolderSettingsFiles(owner, executionOptions, folder, [new SettingsFile(settingsFile, 0, false)]);

        var manager = new ConnectionManager(owner, executionOptions);
        manager.ReadSettingsFromFiles(owner, executionOptions, settingsFiles, false, false, true, false);
        StaticContext.definedDatabases = manager.DefinedDatabases.DatabaseGroups.SelectMany(c => c.Databases).Where(c => StaticContext.Config.Local.AvailableDatabaseFullNames.Contains(c.FullName)).ToList();
        StaticContext.statistics = new ServerConnectionStatisticsList(owner, executionOptions);

        stop = new CancellationTokenSource();
        port = Listen(StaticContext.Config);

        // A second listener in demo mode, whose settings are the same but for the mode.
        var demoConfig = new ServerConfig { IsDemoMode = true };
        section.Bind(demoConfig);
        demoPort = Listen(demoConfig);
    }

    /// <summary>
    /// Starts a listener on a loopback port with the given settings, as RunServerAsync starts it; returns the port.
    /// </summary>
    private static int Listen(ServerConfig config)
    {
        var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
        socket.Listen(16);

        object exitInfo = Nested("ExitContext", ("owner", owner), ("executionOptions", executionOptions), ("serverConfig", config), ("isInteractive", false));
        object server = Nested("ServerInstance", ("serverHostName", "localhost"), ("socket", socket), ("tokenSource", stop), ("packetSize", (ushort)4096), ("ExitInfo", exitInfo), ("runnerTasks", new ConcurrentDictionary<Guid, Task>()));
        server.GetType().GetMethod("StartAcceptLoop", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(server, [0]);

        return ((IPEndPoint)socket.LocalEndPoint!).Port;
    }

    [ClassCleanup]
    public static void StopListener() => stop?.Cancel();

    /// <summary>
    /// An object of one of Startup's private classes with its fields set, as RunServerAsync builds it.
    /// </summary>
    private static object Nested(string typeName, params (string Field, object Value)[] fields)
    {
        object instance = Activator.CreateInstance(typeof(Startup).GetNestedType(typeName, BindingFlags.NonPublic)!)!;

        foreach ((string field, object value) in fields)
        {
            instance.GetType().GetField(field)!.SetValue(instance, value);
        }

        return instance;
    }

    private static SqlConnection Connect(string password = "Draritix2026Local", string user = "draritix", int? listenerPort = null, string database = "draritix_test")
    {
        var connection = new SqlConnection($"Server=127.0.0.1,{listenerPort ?? port};Database={database};User ID={user};Password={password};Encrypt=false;TrustServerCertificate=true;Connect Timeout=120");
        connection.Open();

        return connection;
    }

    private static SqlCommand Command(SqlConnection connection, string sql) => new(sql, connection) { CommandTimeout = 120 };

    /// <summary>
    /// The configured user logs on. Every request of the session first opens the database's connections, which needs a
    /// licence that no key grants here (itgenlic545): a catalog query that tools send, which the server answers itself,
    /// and a select on the PostgreSQL database are each refused with that check, and the session goes on.
    /// </summary>
    [TestMethod]
    public void ConfiguredUserLogsOnAndItsStatementsAreRefusedWithoutLicence()
    {
        using SqlConnection connection = Connect();

        Assert.AreEqual(System.Data.ConnectionState.Open, connection.State);

        foreach (string sql in new[] { "select name from sys.databases", "select * from pgmy_orders" })
        {
            StringAssert.Contains(Assert.ThrowsExactly<SqlException>(() => Command(connection, sql).ExecuteReader()).Message, "itgenlic545");
        }

        Assert.AreEqual(System.Data.ConnectionState.Open, connection.State);
    }

    /// <summary>
    /// Behind the licence checks of the session's connections (the product's own test licence system installed for the
    /// test, see <see cref="Sql.StubLicence"/>), a catalog query that tools send (the schemas of INFORMATION_SCHEMA.TABLES)
    /// answers from the database's metadata, and a select on the PostgreSQL database answers its rows. The provider's read
    /// of a table checks the select feature of the soft licence (itgenlic520), which no key grants: the program's
    /// provider of that name is the one whose read takes the step after that check (<see cref="Sql.SqlEngineSelectTests.PostgreSql"/>).
    /// </summary>
    [TestMethod]
    public void CatalogQueryAndSelectAnswerRowsBehindTheLicenceChecks() => BehindTheLicenceChecks(connection =>
    {
        CollectionAssert.Contains(Names(Command(connection, "select distinct TABLE_SCHEMA from INFORMATION_SCHEMA.TABLES order by TABLE_SCHEMA")), "public");
        CollectionAssert.AreEqual(new[] { "Venus", "Earth" }, Names(Command(connection, "select name from tds_planets where id >= 2 order by id")));
    });

    /// <summary>
    /// Behind the licence checks (as <see cref="CatalogQueryAndSelectAnswerRowsBehindTheLicenceChecks"/>), a command with
    /// parameters, which SqlClient sends as sp_executesql, answers the rows its parameter selects; prepared, its first run
    /// (sp_prepexec) answers the same rows, and its second (sp_execute with the handle) is refused by the code
    /// (itgenusr075).
    /// </summary>
    [TestMethod]
    public void ParameterisedAndPreparedCommandsAnswerRowsBehindTheLicenceChecks() => BehindTheLicenceChecks(connection =>
    {
        SqlCommand command = Command(connection, "select name from tds_planets where id >= @id order by id");
        command.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = 2;

        CollectionAssert.AreEqual(new[] { "Venus", "Earth" }, Names(command));

        command.Prepare();
        CollectionAssert.AreEqual(new[] { "Venus", "Earth" }, Names(command));
        StringAssert.Contains(Assert.ThrowsExactly<SqlException>(() => Names(command)).Message, "itgenusr075");
    });

    /// <summary>
    /// The first column of the rows a command answers, as text.
    /// </summary>
    private static List<string> Names(SqlCommand command)
    {
        var names = new List<string>();
        using SqlDataReader reader = command.ExecuteReader();

        while (reader.Read())
        {
            names.Add(Convert.ToString(reader[0]));
        }

        return names;
    }

    /// <summary>
    /// Runs a test on a session of the PostgreSQL database (data container pg, with the table tds_planets) behind the
    /// licence checks: the product's own test licence system installed for the test, and the program's PostgreSql
    /// provider replaced for the test by the one whose read takes the step after its soft-licence check.
    /// </summary>
    private static void BehindTheLicenceChecks(Action<SqlConnection> test) => BehindTheLicenceChecks(() =>
    {
        using SqlConnection connection = Connect(database: "pg");
        test(connection);

        return Task.CompletedTask;
    }).GetAwaiter().GetResult();

    /// <summary>
    /// Runs a test behind the licence checks, as <see cref="BehindTheLicenceChecks(Action{SqlConnection})"/>.
    /// </summary>
    private static async Task BehindTheLicenceChecks(Func<Task> test)
    {
        using (var pg = new Npgsql.NpgsqlConnection("Host=127.0.0.1;Port=5432;Database=draritix_test;Username=draritix;Password=draritix;SSL Mode=Disable"))
        {
            pg.Open();
            using var create = new Npgsql.NpgsqlCommand("drop table if exists tds_planets; create table tds_planets (id integer primary key, name text not null); insert into tds_planets values (1, 'Mercury'), (2, 'Venus'), (3, 'Earth')", pg);
            create.ExecuteNonQuery();
        }

        var providerTypes = (Dictionary<string, Type>)typeof(Draritix.Data.Core.Providers.Providers).GetField("ProviderTypes", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;
        Type programsPostgreSql = providerTypes["PostgreSql"];
        ForgetDataContexts();

        try
        {
            providerTypes["PostgreSql"] = typeof(Sql.SqlEngineSelectTests.PostgreSql);
            using var licence = Sql.StubLicence.Install(owner, executionOptions);
            await test();
        }
        finally
        {
            providerTypes["PostgreSql"] = programsPostgreSql;
            ForgetDataContexts();
        }
    }

    /// <summary>
    /// Empties the server's cache of the data contexts of its users, whose connections were opened behind the licence
    /// checks: the other tests' sessions open theirs again, as the licence in use allows.
    /// </summary>
    private static void ForgetDataContexts()
    {
        object cache = typeof(TdsServerHelper).GetMethod("GetDataContextCache", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, [owner, executionOptions, CancellationToken.None])!;
        ((System.Collections.IDictionary)cache.GetType().GetProperty("Result")!.GetValue(cache)!).Clear();
    }

    /// <summary>
    /// Behind the licence checks, transactions through the client: SqlClient's begin, commit and rollback (transaction
    /// manager requests) and the statements BEGIN TRANSACTION, COMMIT and ROLLBACK in a batch, each with a select inside,
    /// are answered as the code answers them, and the session goes on.
    /// </summary>
    [TestMethod]
    public void TransactionsAreAnsweredBehindTheLicenceChecks() => BehindTheLicenceChecks(connection =>
    {
        foreach (bool commit in new[] { true, false })
        {
            using SqlTransaction transaction = connection.BeginTransaction();
            SqlCommand command = Command(connection, "select name from tds_planets where id = 1");
            command.Transaction = transaction;
            CollectionAssert.AreEqual(new[] { "Mercury" }, Names(command));

            if (commit)
            {
                transaction.Commit();
            }
            else
            {
                transaction.Rollback();
            }
        }

        foreach (string end in new[] { "commit", "rollback" })
        {
            Command(connection, "begin transaction").ExecuteNonQuery();
            CollectionAssert.AreEqual(new[] { "Mercury" }, Names(Command(connection, "select name from tds_planets where id = 1")));
            Command(connection, end).ExecuteNonQuery();
        }

        Assert.AreEqual(System.Data.ConnectionState.Open, connection.State);
    });

    /// <summary>
    /// Behind the licence checks, a client's cancel (attention) during a long select ends it with the acknowledgement
    /// (SqlClient's reader then fails with the cancel), and the session answers its next statement.
    /// </summary>
    [TestMethod]
    public void CancelEndsALongStatementWithTheAcknowledgement() => BehindTheLicenceChecks(connection =>
    {
        using (var pg = new Npgsql.NpgsqlConnection("Host=127.0.0.1;Port=5432;Database=draritix_test;Username=draritix;Password=draritix;SSL Mode=Disable"))
        {
            pg.Open();
            using var create = new Npgsql.NpgsqlCommand("drop table if exists tds_numbers; create table tds_numbers as select n, repeat('x', 100) as filler from generate_series(1, 200000) n", pg);
            create.ExecuteNonQuery();
        }

        SqlCommand command = Command(connection, "select n, filler from tds_numbers");
        int read = 0;

        using (SqlDataReader reader = command.ExecuteReader())
        {
            Assert.IsTrue(reader.Read());
            command.Cancel();
            StringAssert.Contains(Assert.ThrowsExactly<SqlException>(() =>
            {
                while (reader.Read())
                {
                    read++;
                }
            }).Message, "cancel");
        }

        Assert.IsTrue(read < 199999, $"{read}");
        CollectionAssert.AreEqual(new[] { "Mercury" }, Names(Command(connection, "select name from tds_planets where id = 1")));
    });

    /// <summary>
    /// A session of the configured user on an accepted loopback socket, logged on as Login logs it on, with its context.
    /// </summary>
    private static async Task<(TdsServer Session, TdsServerContext Context)> LoggedOnSession()
    {
        var statistics = new ServerConnectionStatistics(owner, executionOptions, Guid.NewGuid(), "localhost", "READY");
        var mapper = new StandardTdsObjectNameMapper(owner, executionOptions, new StandardTdsObjectNameMapperOptions(owner, executionOptions, "test"));
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var client = new TcpClient();
        await client.ConnectAsync((IPEndPoint)listener.LocalEndpoint);
        ITdsServerHelper helper = new TdsLogon.LocalTdsServer(owner, executionOptions, "localhost", null, statistics, mapper);
        var session = new TdsServer(owner, executionOptions, Guid.NewGuid(), "localhost", new TcpServerConnectionOptions(), await listener.AcceptSocketAsync(), helper);
        listener.Stop();
        Assert.IsTrue(await helper.ValidateUser(owner, executionOptions, new SqlExecutionStep(owner, executionOptions, "TDS Log-on", "draritix"), "localhost", "127.0.0.1", "draritix", "Draritix2026Local", "us_english"));

        return (session, new TdsServerContext("localhost", "draritix", "test", "pg"));
    }

    /// <summary>
    /// The transaction manager's requests as the session's handler answers them: the address of a distributed
    /// transaction coordinator is answered with an empty address and done; a begin, a commit and a rollback each first
    /// reach the engine's transaction through the database's connections (itgenlic545).
    /// </summary>
    [TestMethod]
    public async Task TransactionManagerRequestsAreAnswered()
    {
        var pool = new ByteBufferPools(64);
        (TdsServer session, TdsServerContext context) = await LoggedOnSession();
        var headers = new AllHeaders([]);

        async Task<List<Token>> Run(TransactionManagerPayload payload)
        {
            var tokens = new List<Token>();

            await foreach (Token token in session.GetTransactionEnvChangeTokensAsync(owner, executionOptions, payload, pool, context, new SqlExecutionStep(owner, executionOptions, "TDS Request", "TransactionManagerRequest")))
            {
                tokens.Add(token);
            }

            return tokens;
        }

        List<Token> address = await Run(new GetDtcAddressTransactionManagerPayload(headers, null));
        Assert.IsInstanceOfType<TransactionManagerAddressEnvChangeToken>(address[0]);
        Assert.IsInstanceOfType<DoneToken>(address[1]);

        foreach (TransactionManagerPayload payload in new TransactionManagerPayload[] { new BeginTransactionManagerPayload(headers, null, 0, ""), new CommitTransactionManagerPayload(headers, null, "", false, 0, ""), new RollbackTransactionManagerPayload(headers, null, "", false, 0, "") })
        {
            Assert.AreEqual("itgenlic545", (await Assert.ThrowsExactlyAsync<DraritixLicenceException>(() => Run(payload))).MessageCode);
        }
    }

    private static TableValuedParameter Text(string name, string value) => new(name, false, false, false, null, new ColumnTypeInfo(ColumnDataType.NVarChar, 8000, Collation.Default, null, null, null, null), value, null);

    private static TableValuedParameter Number(string name, int? value, bool output = false) => new(name, output, false, false, null, new ColumnTypeInfo(ColumnDataType.IntN, 4, null, null, null, null, null), value, null);

    /// <summary>
    /// An RPC request of one procedure written with the stand-in TdsLib, as ODBC and ADO send it, read back as the session
    /// reads it and handed to the RPC handler of a session as HandleQuery hands it after the data context's check; returns
    /// the tokens of the answer.
    /// </summary>
    private static async Task<List<Token>> Rpc(TdsServer session, TdsServerContext context, SqlProcId procedure, params TableValuedParameter[] parameters)
    {
        var pool = new ByteBufferPools(64);
        var written = new RpcRequestPayload(owner, executionOptions, [new RpcBatch((ushort)procedure, null, false, false, false, null, new TableValuedParameters(parameters), false)]);
        RpcRequestPayload read = await RpcRequestPayload.FromBufferData(owner, executionOptions, pool, written.BuildBuffer(owner, executionOptions, pool, TdsVersion.V7_4), TdsVersion.V7_4);
        var tokens = (IAsyncEnumerable<Token>)typeof(TdsServer).GetMethod("ExecuteRpcRequestInternal", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(session, [owner, executionOptions, new SqlExecutionStep(owner, executionOptions, "TDS Request", "RPCRequest"), pool, context, 1u, read, CancellationToken.None, null, null, null, null])!;
        var answer = new List<Token>();

        await foreach (Token token in tokens)
        {
            answer.Add(token);
        }

        return answer;
    }

    /// <summary>
    /// RPC requests refused by the code with their own errors: sp_execute (which the code does not serve) and an
    /// sp_executesql without a statement, its named arguments in either order.
    /// </summary>
    [TestMethod]
    public async Task RpcRequestsAreRefusedWithTheirErrors()
    {
        (TdsServer session, TdsServerContext context) = await LoggedOnSession();

        async Task<string> Refusal(SqlProcId procedure, params TableValuedParameter[] parameters)
            => ValidationException.GetMessageCodeDefaulted(await Assert.ThrowsAsync<Exception>(() => Rpc(session, context, procedure, parameters)), null);

        Assert.AreEqual("itgenusr075", await Refusal(SqlProcId.Sp_Execute, Number("@handle", 1)));
        Assert.AreEqual("itgenusr005", await Refusal(SqlProcId.Sp_ExecuteSql, Text("@stmt", ""), Text("@params", "")));
        Assert.AreEqual("itgenusr005", await Refusal(SqlProcId.Sp_ExecuteSql, Text("@params", "@id int"), Text("@stmt", ""), Number("@id", 1)));
    }

    /// <summary>
    /// Behind the licence checks, a server cursor as ODBC and ADO open it (RPC requests written with the stand-in TdsLib):
    /// sp_cursoropen gives the cursor's handle, sp_cursorfetch of the next two rows fetches the rows in blocks, sp_cursor's
    /// update of a row ends with one row count, and sp_cursorclose closes it.
    /// </summary>
    [TestMethod]
    public Task ServerCursorFetchesRowsInBlocksBehindTheLicenceChecks() => BehindTheLicenceChecks(async () =>
    {
        (TdsServer session, TdsServerContext context) = await LoggedOnSession();

        List<Token> open = await Rpc(session, context, SqlProcId.Sp_CursorOpen, Number("@cursor", null, true), Text("@stmt", "select name from tds_planets order by id"), Number("@scrollopt", 16), Number("@ccopt", 1), Number("@rowcount", null, true));
        int handle = Convert.ToInt32(open.OfType<ReturnValueToken>().First().Value);

        var blocks = new List<string>();

        for (int block = 0; block < 3; block++)
        {
            List<Token> fetch = await Rpc(session, context, SqlProcId.Sp_CursorFetch, Number("@cursor", handle), Number("@fetchtype", 2), Number("@rownum", null), Number("@nrows", 2));
            blocks.Add(string.Join(" ", fetch.OfType<RowToken>().Select(row => row.Data[0])));
        }

        List<Token> update = await Rpc(session, context, SqlProcId.Sp_Cursor, Number("@cursor", handle), Number("@optype", 1), Number("@rownum", 1), Text("@table", "tds_planets"), Number("@id", 1));
        Assert.AreEqual(1, update.Count(token => token.Type == TokenType.DoneInProc), string.Join(", ", update));

        List<Token> close = await Rpc(session, context, SqlProcId.Sp_CursorClose, Number("@cursor", handle));
        Assert.IsFalse(close.Any(token => token.Type == TokenType.Error), string.Join(", ", close));

        CollectionAssert.AreEqual(new[] { "Mercury Venus", "Earth", "" }, blocks);
    });

    /// <summary>
    /// In demo mode the one user of the Demo settings logs on; the configured users of local mode do not.
    /// </summary>
    [TestMethod]
    public void DemoModeLogsOnItsConfiguredUserAlone()
    {
        using SqlConnection connection = Connect("Demo2026", "demo", demoPort);

        Assert.AreEqual(System.Data.ConnectionState.Open, connection.State);
        Assert.AreEqual(18456, Assert.ThrowsExactly<SqlException>(() => Connect(listenerPort: demoPort)).Number);
    }

    /// <summary>
    /// A wrong password is refused at log-on.
    /// </summary>
    [TestMethod]
    public void WrongPasswordIsRefused()
    {
        Assert.AreEqual(18456, Assert.ThrowsExactly<SqlException>(() => Connect("wrong")).Number);
    }

    /// <summary>
    /// The database a log-on names is resolved by the local mode: the published database lands under its own name (its
    /// spelling as published), a client naming none lands in the first published database, and behind the licence
    /// checks (where the databases inside the published one are read) a name that is neither is refused.
    /// </summary>
    [TestMethod]
    public void LogOnLandsInThePublishedDatabaseAndAnUnpublishedOneIsRefused()
    {
        using (SqlConnection connection = Connect(database: "DRARITIX_TEST"))
        {
            Assert.AreEqual("draritix_test", connection.Database);
        }

        using (SqlConnection connection = Connect(database: ""))
        {
            Assert.AreEqual("draritix_test", connection.Database);
        }

        BehindTheLicenceChecks(() =>
        {
            Assert.AreEqual(18456, Assert.ThrowsExactly<SqlException>(() => Connect(database: "unpublished")).Number);

            return Task.CompletedTask;
        }).GetAwaiter().GetResult();
    }
}

/// <summary>
/// The rules the listener applies to each client: statement rewriting and log-on admission (no listener needed).
/// </summary>
[TestClass]
public class ServerRuleTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(ServerRuleTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(ServerRuleTests));

    [ClassInitialize]
    public static void NameTheServer(TestContext context) => ServerTests.NameTheApplication();

    /// <summary>
    /// A configured rule rewrites a statement, and a rule it names on a match goes on with the rewritten text.
    /// </summary>
    [TestMethod]
    public void RewriteRulesChangeTheStatement()
    {
        StaticContext.Config.QueryRewriteRules =
        [
            new QueryRewriteRule { Code = "a", SortingOrder = "1", RegexPattern = "old_orders", Replacement = "orders_2024", NextCodeOnMatch = "c" },
            new QueryRewriteRule { Code = "b", SortingOrder = "2", RegexPattern = "orders", Replacement = "never" },
            new QueryRewriteRule { Code = "c", SortingOrder = "3", RegexPattern = "_2024", Replacement = " o", ExitSuccess = true },
        ];

        (int applied, string sql, _) = AddressBlocking.QueryRewriter.QueryRewriting(owner, executionOptions, null, null, "select * from old_orders", false, null);

        Assert.AreEqual(2, applied);
        Assert.AreEqual("select * from orders o", sql);
    }

    /// <summary>
    /// A rule that names itself when it does not match ends the rewriting with an error instead of running forever.
    /// </summary>
    [TestMethod]
    [Timeout(60_000)]
    public void RewriteRuleThatNamesItselfEndsWithAnError()
    {
        StaticContext.Config.QueryRewriteRules = [new QueryRewriteRule { Code = "a", SortingOrder = "1", RegexPattern = "old_orders", Replacement = "x", NextCodeOnNoMatch = "a" }];

        Assert.ThrowsExactly<InvalidOperationException>(() => AddressBlocking.QueryRewriter.QueryRewriting(owner, executionOptions, null, null, "select 1", false, null));
    }

    /// <summary>
    /// The answer to @@VERSION is the version text a client reads the product and version from, not the host name.
    /// </summary>
    [TestMethod]
    public async Task AtAtVersionAnswersTheVersionText()
    {
        ITdsServerHelper helper = new TdsLogon.LocalTdsServer(owner, executionOptions, "localhost", null, null, null);
        var rows = new List<RowToken>();

        await foreach (Token token in SqlServerPreprocessor.ApplyGlobalVariableAtAtVersionAsync(owner, executionOptions, helper))
        {
            if (token is RowToken row)
            {
                rows.Add(row);
            }
        }

        StringAssert.StartsWith((string)rows.Single().Data[0], "Microsoft SQL Server 2022");
    }

    /// <summary>
    /// Log-ons from one address are admitted up to the limit of log-ons in progress; an ended log-on frees its place.
    /// </summary>
    [TestMethod]
    public void LogOnsOfAnAddressAreAdmittedUpToTheirLimit()
    {
        var admission = new TdsLogOnAdmission(new LogOnLimitsConfig { BreakGlass = null, Customers = null, MaxLogOnsInProgressPerAddress = 1 });
        DateTime now = DateTime.UtcNow;

        admission.TryAdmit(owner, executionOptions, IPAddress.Loopback, null, now, out IDisposable first);
        admission.TryAdmit(owner, executionOptions, IPAddress.Loopback, null, now, out IDisposable refused);
        first.Dispose();
        admission.TryAdmit(owner, executionOptions, IPAddress.Loopback, null, now, out IDisposable again);

        Assert.IsNotNull(first);
        Assert.IsNull(refused);
        Assert.IsNotNull(again);
    }
}

/// <summary>
/// The server's web host, built as Program builds it, with the settings ConfigureServices demands in the appsettings.json
/// of its content root. Configure builds the pipeline and then starts RunServerAsync, which stops at the licence check
/// and asks the host to stop; the host is started and not stopped, as the stop of this host ends the process.
/// </summary>
[TestClass]
public class ServerWebTests
{
    private static HttpClient client;

    [ClassInitialize]
    public static void StartHost(TestContext context)
    {
        string root = Directory.CreateTempSubdirectory("draritix-server-web").FullName;

        foreach (string folder in new[] { "keys", "inc", "permanent", "user-http", "public-http", "wwwroot" })
        {
            Directory.CreateDirectory(Path.Combine(root, folder));
        }

        File.WriteAllText(Path.Combine(root, "wwwroot", "robots.txt"), "User-agent: *\nDisallow: /\n");
        File.WriteAllText(Path.Combine(root, "appsettings.json"), $$"""
            { "Server": { "NodeName": "test", "HostName": "localhost", "TdsListenIpAddress": "127.0.0.1", "TdsListenIpPort": 0, "CustomAntiForgery": true,
              "IpValidation": { "UseCustomerService": false, "AllowedIpV6Addresses": [ "127.0.0.1" ] },
              "KeyStorage": { "PersistentKeyStorageDirectory": "{{root}}/keys" }, "HeartbeatEndpoint": { "Enable": true },
              "IncDataCacheRootDirectory": "{{root}}/inc", "PermanentDataCacheRootDirectory": "{{root}}/permanent",
              "UserHttpDiskCacheRootDirectory": "{{root}}/user-http", "PublicHttpDiskCacheRootDirectory": "{{root}}/public-http",
              "Local": { "TdsUsers": { "List": [ { "LogOnCode": "draritix", "Password": "Draritix2026Local" } ] }, "AvailableDatabases": [ "Local\\sample" ] } } }
            """);

        IWebHost host = Microsoft.AspNetCore.WebHost.CreateDefaultBuilder().UseContentRoot(root).UseUrls("http://127.0.0.1:0").UseStartup<Startup>().Build();
        host.Start();

        client = new HttpClient { BaseAddress = new Uri(host.ServerFeatures.Get<IServerAddressesFeature>()!.Addresses.Single()) };
    }

    /// <summary>
    /// robots.txt comes from the web root and the heartbeat answers for the node.
    /// </summary>
    [TestMethod]
    public async Task RobotsTxtAndHeartbeatAnswer()
    {
        Assert.AreEqual("User-agent: *\nDisallow: /\n", await client.GetStringAsync("/robots.txt"));

        using HttpResponseMessage heartbeat = await client.GetAsync("/heartbeat");
        StringAssert.Contains(await heartbeat.Content.ReadAsStringAsync(), "itgentte019");
    }

    /// <summary>
    /// The operating system endpoint answers its JSON with the cache headers of the static resources.
    /// </summary>
    [TestMethod]
    public async Task OperatingSystemEndpointAnswersWithCacheHeaders()
    {
        using HttpResponseMessage answer = await client.GetAsync("/api/getOS");

        Assert.AreEqual(TimeSpan.FromDays(1), answer.Headers.CacheControl?.MaxAge);
        StringAssert.Contains(await answer.Content.ReadAsStringAsync(), "operatingSystem");
    }
}

