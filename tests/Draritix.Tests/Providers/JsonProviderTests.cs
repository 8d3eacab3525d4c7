/*
 * Exercises the OData version 4 JSON provider over loopback. Each test registers a minimal
 * provider subclass through a ConnectionManager and points its static base URL at a port. The test
 * then either answers canned JSON pages from a raw TcpListener or inspects the request URLs that
 * the server-side filter step builds. Reads go through the subclass's Read, which builds the JSON
 * walk list by reflection and calls the per-partition reader, so paging and row limits show up in
 * the request lines the listener records. Other tests check number formatting under another
 * culture, the flattening of nested OData filters, and that the full fetch raises a licence
 * exception.
 */
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The JSON/OData providers built on <see cref="JsonProviderFromHttpBase"/>: the program's own classes there are
/// abstract, so the provider here is the smallest subclass of the OData version 4 base, registered and instantiated by
/// name as the program does, with one entity set on a web server on 127.0.0.1 that the test starts. A fetch of the
/// provider needs the licensed module DraritixSqlSelect, which no licence grants here: the rows are read behind that
/// check, with the per-partition reader the fetch joins per partition and request URL.
/// </summary>
[TestClass]
public class JsonProviderTests
{
    /// <summary>
    /// Shared by every test and passed into each provider call; being static, one owner and one set
    /// of options serve the whole class.
    /// </summary>
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(JsonProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(JsonProviderTests));

    /// <summary>
    /// An OData version 4 provider with the entity set Items (Id, Name, Note; the service filters on Id and Name) at the
    /// loopback server of the test.
    /// </summary>
    public sealed class LoopbackODataProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : ODataV4ProviderBase(owner, executionOptions, sqlExecutionStep)
    {
        /// <summary>
        /// Read by RegisterDataContainerMetadata to build the entity URL, so Open must set it
        /// before the provider registers its metadata; each Open overwrites the value left by the
        /// one before.
        /// </summary>
        internal static string BaseUrl;

        /// <summary>
        /// The discovery members are required by the base, and no test here reads them.
        /// </summary>
        public override Guid DiscoveryGroupId => Guid.Empty;
        public override string DiscoveryGroupName => nameof(LoopbackODataProvider);
        public override int DiscoveryGroupSortingOrder => 0;
        public override string DiscoveryGroupIconResourceName16 => null;
        public override string DiscoveryGroupIconResourceName32 => null;
        public override int DiscoveryDatabaseSortingOrder => 0;

        /// <summary>
        /// Object use is always licensed here; the full fetch is still refused for the missing
        /// select module, as FetchIsRefusedWithoutTheSelectModule shows.
        /// </summary>
        public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => true;

        /// <summary>
        /// Login succeeds without any request, so opening needs no credentials and sends nothing to
        /// the listener.
        /// </summary>
        protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials) => true;

        protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
        {
            // The base registration runs first, and then Items is added to the same metadata.
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            ODataObjectDefinition items = AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "Loopback", "Shop", "Items", "table", "Items",
                BaseUrl + "/Items", null, null, false, "Id", ODataFieldSelectionMethod.NotRequired, null, null, null, null, null);

            // Only Id and Name are marked CanFilterServerSide; this split decides which filters go
            // into $filter and which come back as client-side filters.
            items.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 0, "Id", "int64", "bigint") { SourcePath = "Id", CanFilterServerSide = true });
            items.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 1, "Name", "string", "varchar") { SourcePath = "Name", CanFilterServerSide = true });
            items.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, 2, "Note", "string", "varchar") { SourcePath = "Note" });
        }

        /// <summary>
        /// The metadata is looked up on every access; Single throws unless exactly one table is
        /// named Items.
        /// </summary>
        internal ODataObjectDefinition Items
            => (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == "Items");

        /// <summary>
        /// The request URLs of the entity set for the filters of the query, and the filters left to apply here.
        /// </summary>
        internal (string[] Urls, Dictionary<string, List<SimpleFilter>> ClientSideFilters) Urls(QueryObject queryObject)
        {
            ODataObjectDefinition items = Items;
            string name = items.GetFullQualifiedName(owner, executionOptions, null);

            // The conditions the service can take are written into the returned URLs, and the rest
            // come back in clientSideFilters. The empty ParameterList binds no query parameters.
            GetServerSideFilters(owner, executionOptions, null, name, name, items, GetFieldsForObject(owner, executionOptions, null, name), queryObject, new ParameterList(), items.ServiceUrlForSelect, out var clientSideFilters, out var serviceUrls);

            return (serviceUrls, clientSideFilters);
        }

        /// <summary>
        /// The rows of the entity set read from the URL, page after page, as the fetch reads one partition.
        /// </summary>
        internal List<NamedArray> Read(string url, QueryObject queryObject)
        {
            ODataObjectDefinition items = Items;
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, items.GetFullQualifiedName(owner, executionOptions, null));

            // The walk over the JSON of each column, as the fetch derives it (with the program's internal builder).
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            // ToList drains the reader, so every page request, including those that follow
            // nextLink, happens inside this call. A null queryObject sets no row limit.
            return FetchDataOnePartition(owner, executionOptions, url, "DEFAULT", items.BasePath, walkInfos,
                items, fields, queryObject, new ParameterList(), null, null, null, NamedArrayPool.NoPooling).ToList();
        }
    }

    /// <summary>
    /// Answers the requests on the listener one after the other with the JSON bodies given, until they are used or the
    /// listener is stopped; returns the request lines it received.
    /// </summary>
    internal static async Task<List<string>> Serve(TcpListener listener, params string[] bodies)
    {
        // The request lines, in the order the connections were accepted.
        List<string> requests = new List<string>();

        try
        {
            // Each body answers exactly one accepted connection, so the number of bodies caps how
            // many requests get an answer.
            foreach (string body in bodies)
            {
                TcpClient accepted;

                try
                {
                    // Once the listener is stopped, for example by a test that stops it early, the
                    // accept fails and the loop ends instead of faulting the task.
                    accepted = await listener.AcceptTcpClientAsync();
                }
                catch (Exception exception) when (exception is SocketException or ObjectDisposedException or InvalidOperationException)
                {
                    break;
                }

                using TcpClient client = accepted;
                using NetworkStream stream = client.GetStream();
                using StreamReader reader = new StreamReader(stream, Encoding.ASCII, false, 1024, true);

                // The first line is the request line, such as "GET /odata/Items HTTP/1.1", which
                // the tests compare.
                requests.Add(await reader.ReadLineAsync());
                // The headers are skipped up to the blank line; no request body is read, which is
                // enough for GET.
                while (!string.IsNullOrEmpty(await reader.ReadLineAsync()))
                {
                }

                byte[] content = Encoding.UTF8.GetBytes(body);
                // Content-Length counts UTF-8 bytes rather than characters. Connection: close
                // keeps the client from reusing the socket, which fits one body per accepted
                // connection.
                byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n");
                await stream.WriteAsync(head);
                await stream.WriteAsync(content);
            }
        }
        finally
        {
            // Stopping in finally frees the port and refuses later connections, also when the loop
            // ends by an exception.
            listener.Stop();
        }

        return requests;
    }

    private static LoopbackODataProvider Open(int port)
    {
        // This must be set before InstantiateProvider so the registered entity URL carries this
        // port. Tests that send no request pass port 9, which only appears in the built URLs.
        LoopbackODataProvider.BaseUrl = $"http://127.0.0.1:{port}/odata";

        var connectionManager = new ConnectionManager(owner, executionOptions);
        // Registering the type under "LoopbackOData" lets InstantiateProvider create it by that
        // name; the cast on return relies on this mapping.
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["LoopbackOData"] = typeof(LoopbackODataProvider) }));
        IConnectionDataProvider provider = connectionManager.InstantiateProvider(owner, executionOptions, "LoopbackOData");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);

        return (LoopbackODataProvider)provider;
    }

    internal static (TcpListener Listener, int Port) Listen()
    {
        // Port 0 lets the operating system pick a free port, and the port actually used is read
        // from LocalEndpoint after Start.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();

        return (listener, ((IPEndPoint)listener.LocalEndpoint).Port);
    }

    [TestMethod]
    public async Task ReadsEveryPageByTheNextLink()
    {
        (TcpListener listener, int port) = Listen();
        // The first page carries a nextLink to skiptoken=2 and the second has none, so paging
        // should end after exactly two requests.
        Task<List<string>> server = Serve(listener,
            $$"""{"value":[{"Id":1,"Name":"Anna"},{"Id":2,"Name":"Bram"}],"@odata.nextLink":"http://127.0.0.1:{{port}}/odata/Items?$skiptoken=2"}""",
            """{"value":[{"Id":3,"Name":"Cees"}]}""");
        LoopbackODataProvider provider = Open(port);

        // The synchronous read runs on a pool thread while the Serve task answers it.
        List<NamedArray> rows = await Task.Run(() => provider.Read(provider.Items.ServiceUrlForSelect, null));

        // Id is declared int64, so its values come back as long, hence 1L and not 1.
        CollectionAssert.AreEqual(new object[] { 1L, 2L, 3L }, rows.Select(r => r["Id"]).ToArray());
        CollectionAssert.AreEqual(new object[] { "Anna", "Bram", "Cees" }, rows.Select(r => r["Name"]).ToArray());
        // The second request uses the path and query of the nextLink as given.
        CollectionAssert.AreEqual(new[] { "GET /odata/Items HTTP/1.1", "GET /odata/Items?$skiptoken=2 HTTP/1.1" }, await server);
    }

    [TestMethod]
    public async Task StopsPagingOnceTheRequestedRowsAreRead()
    {
        (TcpListener listener, int port) = Listen();
        Task<List<string>> server = Serve(listener,
            $$"""{"value":[{"Id":1,"Name":"Anna"},{"Id":2,"Name":"Bram"}],"@odata.nextLink":"http://127.0.0.1:{{port}}/odata/Items?$skiptoken=2"}""",
            """{"value":[{"Id":3,"Name":"Cees"}]}""");
        LoopbackODataProvider provider = Open(port);

        // The limit of 2 equals the row count of the first page, so the reader stops without
        // following nextLink.
        List<NamedArray> rows = await Task.Run(() => provider.Read(provider.Items.ServiceUrlForSelect, new QueryObject { MaximumNumberOfRows = 2 }));

        Assert.HasCount(2, rows);
        // Stopping the listener ends Serve's pending accept for the unused second body, so the
        // awaited list holds one request line.
        listener.Stop();
        Assert.HasCount(1, await server);
    }

    [TestMethod]
    public void FiltersTheServiceCanApplyGoIntoTheUrlAndTheOthersStayLocal()
    {
        LoopbackODataProvider provider = Open(9);
        // The indexes follow AddField order: 0 is Id, 1 is Name and 2 is Note.
        JsonDatabaseColumnDefinition[] columns = provider.Items.GetFields(owner, executionOptions, null).Fields.Select(c => new JsonDatabaseColumnDefinition(owner, executionOptions, c)).ToArray();

        (string[] urls, Dictionary<string, List<SimpleFilter>> clientSideFilters) = provider.Urls(new QueryObject(owner, executionOptions,
            new SimpleFilter(owner, executionOptions, columns[1], CompareOperator.Equals, "O'Brien"),
            new SimpleFilter(owner, executionOptions, columns[0], CompareOperator.MoreThan, 1L),
            new SimpleFilter(owner, executionOptions, columns[2], CompareOperator.Equals, "gift")));

        // The Name and Id conditions are joined by "and" into one URL; the apostrophe is doubled
        // inside the quotes and the long gets an L suffix. The Note condition stays client-side.
        Assert.HasCount(1, urls);
        // The URL is unescaped so that it can be compared as readable text.
        Assert.AreEqual("http://127.0.0.1:9/odata/Items?$filter=((Name eq 'O''Brien' and Id gt 1L))", Uri.UnescapeDataString(urls[0]));
        // Single on both the dictionary and the list requires exactly one entry holding one
        // filter.
        Assert.AreEqual("Note", clientSideFilters.Single().Value.Single().Field.Name);
    }

    [TestMethod]
    public void AContainsFilterSendsTheTextAsOneQuotedLiteral()
    {
        LoopbackODataProvider provider = Open(9);
        JsonDatabaseColumnDefinition name = new JsonDatabaseColumnDefinition(owner, executionOptions, provider.Items.GetFields(owner, executionOptions, null).Fields.Single(c => c.Name == "Name"));

        (string[] urls, _) = provider.Urls(new QueryObject(owner, executionOptions, new SimpleFilter(owner, executionOptions, name, CompareOperator.Contains, "an")));

        // Contains becomes the contains function with the whole text as one quoted literal.
        Assert.AreEqual("http://127.0.0.1:9/odata/Items?$filter=((contains(Name, 'an')))", Uri.UnescapeDataString(urls.Single()));
    }

    [TestMethod]
    public void ADoubleKeepsItsDecimalPointUnderACultureWithADecimalComma()
    {
        LoopbackODataProvider provider = Open(9);
        // The culture is saved here and restored in finally so that later code on this thread
        // keeps its culture.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("nl-NL");

        try
        {
            // nl-NL writes doubles with a decimal comma, so "1.5" shows that the conversion does
            // not follow the current culture.
            Assert.AreEqual("1.5", provider.ConvertValueToEdmTypeValue(owner, executionOptions, 1.5d, "double", "Amount", 0, TextPadding.None, null));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [TestMethod]
    public void ARepeatedConditionUnderMixedAndAndOrStaysWhenItsGroupIsLifted()
    {
        // a and b or a: dropping the second a would leave a and b.
        var filters = new ODataFilterCollection
        {
            new ODataFilter
            {
                // One group holds three children: a, then "and" b, then "or" a.
                ChildFilters = new ODataFilterCollection
                {
                    new ODataFilter { FilterText = "Name eq 'a'" },
                    new ODataFilter { FilterText = "Id gt 1", LogicalOperator = LogicalOperator.And },
                    new ODataFilter { FilterText = "Name eq 'a'", LogicalOperator = LogicalOperator.Or }
                }
            }
        };

        // The collection is changed in place, and the group's children end up at the top level, in
        // order.
        filters.FlattenAndDeduplicateODataFilters(owner, executionOptions);

        CollectionAssert.AreEqual(new[] { "Name eq 'a'", "Id gt 1", "Name eq 'a'" }, filters.Select(f => f.FilterText).ToArray());
    }

    [TestMethod]
    public void FetchIsRefusedWithoutTheSelectModule()
    {
        LoopbackODataProvider provider = Open(9);

        // ThrowsExactly fails if a subclass of the licence exception is thrown.
        var refusal = Assert.ThrowsExactly<DraritixLicenceException>(() => provider.Fetch(owner, executionOptions, null, new DynamicEntityFieldCollection("Loopback.Shop.Items"), new QueryObject(), new ParameterList(), false, false, 0, false));

        // The message code identifies which licence refusal occurred.
        Assert.AreEqual("itgenlic287", refusal.MessageCode);
    }
}
