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
using Microsoft.Extensions.Configuration;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Server;

/// <summary>
/// The UniversalSQL Server's TDS listener, reached with SqlClient over loopback. RunServerAsync stops at the licence
/// check (no key: itgenlic888), so the listener is built with the steps RunServerAsync takes after that check: the
/// "Server" section bound into StaticContext.Config as ConfigureServices binds it, the helpers registered as
/// ConfigureServices registers them, the local mode's published databases read from a settings file, and the
/// listening socket handed to Startup's ServerInstance, whose accept loops serve each client through
/// HandleServerConnection. Opening a database's connections needs a licence, which no key grants here. The server's
/// calls to the maker's Customer Service go to the run's stand-in (stubs/CustomerService). A second listener serves the
/// same settings in demo mode; the handlers of RPC and transaction requests are also called on a session directly, as
/// HandleQuery calls them after the data context's check.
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
    public void CatalogQueryAndSelectAnswerRowsBehindTheLicenceChecks()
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
            using SqlConnection connection = Connect(database: "pg");

            var schemas = new List<string>();
            using (SqlDataReader reader = Command(connection, "select distinct TABLE_SCHEMA from INFORMATION_SCHEMA.TABLES order by TABLE_SCHEMA").ExecuteReader())
            {
                while (reader.Read())
                {
                    schemas.Add(Convert.ToString(reader[0]));
                }
            }

            var names = new List<string>();
            using (SqlDataReader reader = Command(connection, "select name from tds_planets where id >= 2 order by id").ExecuteReader())
            {
                while (reader.Read())
                {
                    names.Add(reader.GetString(0));
                }
            }

            CollectionAssert.Contains(schemas, "public", string.Join(", ", schemas));
            CollectionAssert.AreEqual(new[] { "Venus", "Earth" }, names);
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
    /// A parameterised command (sent as sp_executesql), the same command prepared (sp_prepexec) and a transaction's begin
    /// (a transaction manager request) each reach the server, which first opens the database's connections: each is
    /// refused with the licence check (itgenlic545) and the session goes on.
    /// </summary>
    [TestMethod]
    public void RpcAndTransactionRequestsAreRefusedWithoutLicence()
    {
        using SqlConnection connection = Connect();
        SqlCommand command = Command(connection, "select * from pgmy_orders where id = @id");
        command.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = 1;

        StringAssert.Contains(Assert.ThrowsExactly<SqlException>(() => command.ExecuteReader()).Message, "itgenlic545");

        command.Prepare();
        StringAssert.Contains(Assert.ThrowsExactly<SqlException>(() => command.ExecuteReader()).Message, "itgenlic545");

        StringAssert.Contains(Assert.ThrowsExactly<SqlException>(() => connection.BeginTransaction()).Message, "itgenlic545");

        Assert.AreEqual(System.Data.ConnectionState.Open, connection.State);
    }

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

        return (session, new TdsServerContext("localhost", "draritix", "test", "draritix_test"));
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

    /// <summary>
    /// RPC requests written with the stand-in TdsLib, as ODBC and ADO send them, read back as the session reads them and
    /// handed to the RPC handler of a session as HandleQuery hands them after the data context's check: sp_execute (which
    /// the code does not serve) and an sp_executesql without a statement are refused with their own errors; the statement
    /// of sp_executesql and the query of sp_cursoropen, with their parameters, go on to the statement's run, which opens
    /// the database's connections (itgenlic545).
    /// </summary>
    [TestMethod]
    public async Task RpcRequestsAreBoundAndHandedOnOrRefused()
    {
        var pool = new ByteBufferPools(64);
        (TdsServer session, TdsServerContext context) = await LoggedOnSession();

        TableValuedParameter Text(string name, string value) => new(name, false, false, false, null, new ColumnTypeInfo(ColumnDataType.NVarChar, 8000, Collation.Default, null, null, null, null), value, null);
        TableValuedParameter Number(string name, int? value) => new(name, false, false, false, null, new ColumnTypeInfo(ColumnDataType.IntN, 4, null, null, null, null, null), value, null);

        async Task<string> Run(SqlProcId procedure, params TableValuedParameter[] parameters)
        {
            var written = new RpcRequestPayload(owner, executionOptions, [new RpcBatch((ushort)procedure, null, false, false, false, null, new TableValuedParameters(parameters), false)]);
            RpcRequestPayload read = await RpcRequestPayload.FromBufferData(owner, executionOptions, pool, written.BuildBuffer(owner, executionOptions, pool, TdsVersion.V7_4), TdsVersion.V7_4);
            var tokens = (IAsyncEnumerable<Token>)typeof(TdsServer).GetMethod("ExecuteRpcRequestInternal", BindingFlags.NonPublic | BindingFlags.Instance)!
                .Invoke(session, [owner, executionOptions, new SqlExecutionStep(owner, executionOptions, "TDS Request", "RPCRequest"), pool, context, 1u, read, CancellationToken.None, null, null, null, null])!;

            try
            {
                await foreach (Token token in tokens)
                {
                }

                return null;
            }
            catch (Exception exception)
            {
                return ValidationException.GetMessageCodeDefaulted(exception, null);
            }
        }

        Assert.AreEqual("itgenusr075", await Run(SqlProcId.Sp_Execute, Number("@handle", 1)));
        Assert.AreEqual("itgenusr005", await Run(SqlProcId.Sp_ExecuteSql, Text("@stmt", ""), Text("@params", "")));
        Assert.AreEqual("itgenlic545", await Run(SqlProcId.Sp_ExecuteSql, Text("@stmt", "select * from pgmy_orders where id = @id"), Text("@params", "@id int"), Number("", 1)));
        Assert.AreEqual("itgenlic545", await Run(SqlProcId.Sp_CursorOpen, Number("@cursor", null), Text("@stmt", "select * from pgmy_orders"), Number("@scrollopt", 8), Number("@ccopt", 1), Number("@rowcount", null)));
    }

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
}

