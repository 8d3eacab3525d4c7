/*
 * Checks ODataV2WithOAuthProviderBase through a minimal subclass that registers one entity set,
 * Items, under the static BaseUrl and reports every object as licensed. Listen opens a TcpListener
 * on a free loopback port. Serve answers one connection per given body, in order, and records each
 * request line, Authorization header and body. Open sets BaseUrl and builds the provider by name.
 * The tests set tokens and run Read on the thread pool while the server task answers, covering
 * paging by __next, version 2 dates and decimals, refreshing an expiring token, and keeping an
 * unreplaced refresh token.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The rules that Exact Online's REST provider rests on, in its base <see cref="ODataV2WithOAuthProviderBase"/> (the
/// provider has its own test in ExactOnlineProviderTests): the smallest subclass of that base, registered and instantiated by name
/// as the program does, reads an OData version 2 feed of a loopback stand-in of the service, behind the licence check
/// of the fetch (module DraritixSqlSelect), with the per-partition reader the fetch joins.
/// </summary>
[TestClass]
public class ODataV2ProviderTests
{
    /// <summary>
    /// One owner and one set of options serve every test; the static helpers pass them to each
    /// framework call.
    /// </summary>
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(ODataV2ProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(ODataV2ProviderTests));

    /// <summary>
    /// An OData version 2 provider with OAuth and the entity set Items (ID, Code, Amount, Modified) of division 1 at the
    /// loopback server of the test.
    /// </summary>
    public sealed class LoopbackODataV2Provider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : ODataV2WithOAuthProviderBase(owner, executionOptions, sqlExecutionStep)
    {
        /// <summary>
        /// Static because the provider is built by type. The token endpoint and the Items URL are
        /// derived from it when called, so Open must set it first.
        /// </summary>
        internal static string BaseUrl;

        /// <summary>
        /// Neutral discovery values; none of the tests reads them.
        /// </summary>
        public override Guid DiscoveryGroupId => Guid.Empty;
        public override string DiscoveryGroupName => nameof(LoopbackODataV2Provider);
        public override int DiscoveryGroupSortingOrder => 0;
        public override string DiscoveryGroupIconResourceName16 => null;
        public override string DiscoveryGroupIconResourceName32 => null;
        public override int DiscoveryDatabaseSortingOrder => 0;

        /// <summary>
        /// Every object counts as licensed, whatever the query.
        /// </summary>
        public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => true;

        /// <summary>
        /// Token requests go to BaseUrl + "/api/oauth2/token", the POST the refresh tests expect
        /// first; the client id and secret are fixed values of this subclass.
        /// </summary>
        public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiUrl, ConnectionStringAttributes connectionStringAttributes)
            => new OAuthAuthEndpoint { TokenUrl = BaseUrl + "/api/oauth2/token", ClientId = "client", ClientSecret = "secret", RedirectUrl = "http://127.0.0.1/redirect" };

        /// <summary>
        /// The database and data container of the connection, as the open sets them behind the licence check.
        /// </summary>
        internal void UseDataContainer(SerializableDataContainer dataContainer)
        {
            // The data container is the only one of a new database, with a fresh id on each call.
            Database = new SerializableDatabase(owner, executionOptions, Guid.NewGuid(), "test", null, null, 0, AuthenticationMode.Default, AuthenticationMode.Default, null, false, [dataContainer]);
            DataContainer = dataContainer;
        }

        /// <summary>
        /// The base registrations run first, then Items is added to the same metadata.
        /// </summary>
        protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
        {
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            // The key column is "ID"; the "1" in the path is the same "1" that Read passes as its
            // partition code.
            ODataObjectDefinition items = AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Loopback", "Financial", "Items", "table", "Items",
                BaseUrl + "/api/v1/1/financial/Items", null, null, false, "ID", ODataFieldSelectionMethod.NotRequired, null, null, null, null, null);

            // Ordinals 0 to 3 give the column order; each SourcePath is the JSON property of the
            // same name.
            items.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 0, "ID", "int32", "int") { SourcePath = "ID" });
            items.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 1, "Code", "string", "varchar") { SourcePath = "Code" });
            items.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 2, "Amount", "decimal", "decimal") { SourcePath = "Amount" });
            items.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 3, "Modified", "datetime", "datetime") { SourcePath = "Modified" });
        }

        /// <summary>
        /// Throws if no table, or more than one, is named Items.
        /// </summary>
        internal ODataObjectDefinition Items
            => (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == "Items");

        /// <summary>
        /// The rows of the entity set read from its URL, page after page, as the fetch reads one partition.
        /// </summary>
        internal List<NamedArray> Read()
        {
            // Read once, so the metadata lookup runs a single time per read.
            ODataObjectDefinition items = Items;
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, items.GetFullQualifiedName(owner, executionOptions, null));

            // The walk over the JSON of each column, as the fetch derives it (with the program's internal builder).
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            // The entity set's own select URL is the first page; an empty ParameterList is passed,
            // not null.
            return FetchDataOnePartition(owner, executionOptions, items.ServiceUrlForSelect, "1", items.BasePath, walkInfos,
                items, fields, null, new ParameterList(), null, null, null, NamedArrayPool.NoPooling).ToList();
        }
    }

    /// <summary>
    /// Answers the requests on the listener one after the other with the JSON bodies given; returns the request line and
    /// the Authorization header of each, and keeps the body of each in <see cref="RequestBodies"/>.
    /// </summary>
    private static async Task<List<(string Request, string Authorization)>> Serve(TcpListener listener, params string[] bodies)
    {
        // RequestBodies is cleared up front, so it only ever holds the bodies of the latest Serve.
        var requests = new List<(string, string)>();
        RequestBodies.Clear();

        // The finally stops the listener however the loop ends, normally or by an exception, so no
        // further connection is accepted.
        try
        {
            // One accepted connection per body, so the number of bodies is the number of requests
            // a test expects.
            foreach (string body in bodies)
            {
                using TcpClient client = await listener.AcceptTcpClientAsync();
                using NetworkStream stream = client.GetStream();
                using StreamReader reader = new StreamReader(stream, Encoding.ASCII, false, 1024, true);

                // The request line, for example "GET /api/v1/1/financial/Items HTTP/1.1".
                string request = await reader.ReadLineAsync();
                string authorization = null;
                int contentLength = 0;

                // Headers end at the blank line; a null at the end of the stream also stops the
                // loop.
                for (string header = await reader.ReadLineAsync(); !string.IsNullOrEmpty(header); header = await reader.ReadLineAsync())
                {
                    if (header.StartsWith("Authorization:", StringComparison.OrdinalIgnoreCase))
                    {
                        // Keeps the value after the colon, for example "Bearer token-1".
                        authorization = header["Authorization:".Length..].Trim();
                    }
                    else if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                    {
                        // int.Parse throws on a malformed length; without the header the length
                        // stays 0 and no body is read.
                        contentLength = int.Parse(header["Content-Length:".Length..].Trim());
                    }
                }

                // The loop repeats because ReadAsync may return fewer characters than asked; with
                // ASCII decoding each byte of the body is one character.
                char[] requestBody = new char[contentLength];
                for (int read = 0; read < contentLength;)
                {
                    read += await reader.ReadAsync(requestBody, read, contentLength - read);
                }

                // A null authorization records a request sent without that header.
                requests.Add((request, authorization));
                RequestBodies.Add(new string(requestBody));

                // Content-Length must count bytes, so the body is encoded before the header is
                // written.
                byte[] content = Encoding.UTF8.GetBytes(body);
                // Connection: close tells the client not to reuse the connection, matching one
                // accept per body.
                await stream.WriteAsync(Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n"));
                await stream.WriteAsync(content);
            }
        }
        finally
        {
            // Stopping the listener refuses any request beyond the bodies given.
            listener.Stop();
        }

        // In arrival order, paired with RequestBodies by index.
        return requests;
    }

    /// <summary>
    /// The bodies of the requests that <see cref="Serve"/> answered last.
    /// </summary>
    private static readonly List<string> RequestBodies = new List<string>();

    /// <summary>
    /// Port 0 lets the system choose a free port, read back from LocalEndpoint once Start has bound
    /// it.
    /// </summary>
    private static (TcpListener Listener, int Port) Listen()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();

        return (listener, ((IPEndPoint)listener.LocalEndpoint).Port);
    }

    private static LoopbackODataV2Provider Open(int port)
    {
        // Set before instantiation, since the metadata registration builds the Items URL from it.
        LoopbackODataV2Provider.BaseUrl = $"http://127.0.0.1:{port}";

        var connectionManager = new ConnectionManager(owner, executionOptions);
        // Maps the name "LoopbackODataV2" to the subclass, so the instantiation by name yields it.
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["LoopbackODataV2"] = typeof(LoopbackODataV2Provider) }));
        IConnectionDataProvider provider = connectionManager.InstantiateProvider(owner, executionOptions, "LoopbackODataV2");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);

        // The cast holds because the registered type is this subclass.
        return (LoopbackODataV2Provider)provider;
    }

    [TestMethod]
    public async Task ReadsTheResultsOfEveryPageByTheNextLinkWithTheAccessTokenAndConvertsDatesAndDecimals()
    {
        (TcpListener listener, int port) = Listen();
        // The triple-$ raw string keeps single braces literal while {{{port}}} inserts the port.
        // The first page's __next link leads to the second page, which has none and ends the read.
        Task<List<(string Request, string Authorization)>> server = Serve(listener,
            $$$"""{"d":{"results":[{"__metadata":{"type":"Exact.Web.Api.Models.Item"},"ID":1,"Code":"A","Amount":"12.50","Modified":"/Date(1594632600000)/"}],"__next":"http://127.0.0.1:{{{port}}}/api/v1/1/financial/Items?$skiptoken=1"}}""",
            """{"d":{"results":[{"ID":2,"Code":"B","Amount":"-0.5","Modified":"/Date(-86400000)/"}]}}""");
        LoopbackODataV2Provider provider = Open(port);
        // Valid for an hour, so no refresh happens and only the two data requests are sent.
        provider.SetOAuthToken(owner, executionOptions, new OAuthToken(owner, executionOptions, "token-1", OAuthTokenType.AccessToken, DateTime.UtcNow.AddHours(1), "client", null, null, provider));

        // Read is synchronous; Task.Run keeps it off the test's thread while the server task
        // answers.
        List<NamedArray> rows = await Task.Run(provider.Read);

        CollectionAssert.AreEqual(new object[] { 1, 2 }, rows.Select(r => r["ID"]).ToArray());
        // Amounts arrive as strings and become decimals: "12.50" to 12.50m, "-0.5" to -0.5m.
        CollectionAssert.AreEqual(new object[] { 12.50m, -0.5m }, rows.Select(r => r["Amount"]).ToArray());
        // /Date(n)/ holds milliseconds since the Unix epoch in UTC. 1594632600000 gives the first
        // value; -86400000, one day before the epoch, gives the second.
        CollectionAssert.AreEqual(new object[] { new DateTime(2020, 7, 13, 9, 30, 0, DateTimeKind.Utc), new DateTime(1969, 12, 31, 0, 0, 0, DateTimeKind.Utc) }, rows.Select(r => r["Modified"]).ToArray());
        // Both pages were requested with the same bearer token, the second at the __next URL.
        CollectionAssert.AreEqual(new[] { ("GET /api/v1/1/financial/Items HTTP/1.1", "Bearer token-1"), ("GET /api/v1/1/financial/Items?$skiptoken=1 HTTP/1.1", "Bearer token-1") }, await server);
    }

    [TestMethod]
    public async Task RefreshesAnExpiringAccessTokenWithTheRefreshTokenBeforeTheRequest()
    {
        (TcpListener listener, int port) = Listen();
        // The first answer goes to the token request, the second to the page request.
        Task<List<(string Request, string Authorization)>> server = Serve(listener,
            """{"access_token":"token-2","token_type":"bearer","expires_in":600,"refresh_token":"refresh-2"}""",
            """{"d":{"results":[{"ID":7,"Code":"G","Amount":"1","Modified":"/Date(0)/"}]}}""");
        LoopbackODataV2Provider provider = Open(port);
        // api-url points the data container at the loopback service.
        provider.UseDataContainer(new SerializableDataContainer(owner, executionOptions, 10, "LoopbackODataV2", $"api-url=http://127.0.0.1:{port}", true, true, null, null, Editability.Never, Editability.Never, null, null, null, null));
        // Expiring now, so the read refreshes it first, as the requests below show.
        provider.SetOAuthToken(owner, executionOptions, new OAuthToken(owner, executionOptions, "token-1", OAuthTokenType.AccessToken, DateTime.UtcNow, "client", "secret", null, provider));
        // The refresh-1 value is the one the token request must carry.
        provider.SetOAuthRefreshToken(owner, executionOptions, "refresh-1");

        List<NamedArray> rows = await Task.Run(provider.Read);

        Assert.AreEqual(7, rows.Single()["ID"]);
        List<(string Request, string Authorization)> requests = await server;
        // The token POST comes before any data request.
        Assert.AreEqual("POST /api/oauth2/token HTTP/1.1", requests[0].Request);
        // The body is a form with the refresh grant and the stored refresh token.
        StringAssert.Contains(RequestBodies[0], "grant_type=refresh_token");
        StringAssert.Contains(RequestBodies[0], "refresh_token=refresh-1");
        // The data request already carries the new token.
        Assert.AreEqual(("GET /api/v1/1/financial/Items HTTP/1.1", "Bearer token-2"), requests[1]);
        // The provider keeps token-2 as its current token.
        Assert.AreEqual("token-2", provider.GetOAuthToken(owner, executionOptions).TokenValue);
    }

    [TestMethod]
    public async Task KeepsTheRefreshTokenWhenTheTokenReplyBringsNoNewOne()
    {
        (TcpListener listener, int port) = Listen();
        // A single body: a token reply without refresh_token.
        Task<List<(string Request, string Authorization)>> server = Serve(listener,
            """{"access_token":"token-2","token_type":"bearer","expires_in":600}""");
        LoopbackODataV2Provider provider = Open(port);
        provider.UseDataContainer(new SerializableDataContainer(owner, executionOptions, 10, "LoopbackODataV2", $"api-url=http://127.0.0.1:{port}", true, true, null, null, Editability.Never, Editability.Never, null, null, null, null));
        provider.SetOAuthRefreshToken(owner, executionOptions, "refresh-token-1");

        // Handing over a token of type RefreshToken triggers the exchange; Task.Run keeps the
        // synchronous call off the test's thread.
        await Task.Run(() => provider.SetOAuthToken(owner, executionOptions, null, new OAuthToken(owner, executionOptions, "refresh-token-1", OAuthTokenType.RefreshToken, null, "client", "secret", null, provider)));

        // Exactly one request, the token POST.
        Assert.AreEqual("POST /api/oauth2/token HTTP/1.1", (await server).Single().Request);
        Assert.AreEqual("token-2", provider.GetOAuthToken(owner, executionOptions).TokenValue);
        // With no refresh_token in the reply, the earlier refresh token stays.
        Assert.AreEqual("refresh-token-1", provider.OAuthRefreshToken);
    }
}
