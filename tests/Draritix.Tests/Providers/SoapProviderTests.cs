/*
 * Tests SoapProvider.PostSoap against a small HTTP/1.1 server run on a TcpListener bound to
 * loopback with port 0, so the system picks a free port. Serve runs alongside the test. It reads
 * each request's header lines and Content-Length body, records them, and replies with one fixed
 * status and envelope, closing the connection; it ends when Stop makes the pending accept throw.
 * Open stores the base URL in a static field before the connection manager instantiates the
 * provider, and limits 500 answers to one try. Each test runs the synchronous Post through
 * Task.Run, then stops the listener and awaits Serve to get the recorded requests.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Soap;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// A provider built on <see cref="SoapProvider"/>, registered and instantiated by name as the program does, posting a
/// SOAP operation to a web server on 127.0.0.1 that the test starts and that answers with the envelope the test wrote.
/// </summary>
[TestClass]
public class SoapProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(SoapProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(SoapProviderTests));

    /// <summary>
    /// The SOAPAction header is this namespace followed by the operation name, and the body's
    /// operation element carries it as xmlns.
    /// </summary>
    private const string ApiNamespace = "http://example.test/stock/";

    /// <summary>
    /// A SOAP provider whose service is the loopback server of the test.
    /// </summary>
    public sealed class LoopbackSoapProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : SoapProvider(owner, executionOptions, sqlExecutionStep)
    {
        /// <summary>
        /// The connection manager builds the provider from its type alone, so the URL cannot go
        /// through the constructor; Open sets this field before each instantiation.
        /// </summary>
        internal static string BaseUrl;

        /// <summary>
        /// Constant discovery values; no test here reads them.
        /// </summary>
        public override Guid DiscoveryGroupId => Guid.Empty;
        public override string DiscoveryGroupName => nameof(LoopbackSoapProvider);
        public override int DiscoveryGroupSortingOrder => 0;
        public override string DiscoveryGroupIconResourceName16 => null;
        public override string DiscoveryGroupIconResourceName32 => null;
        public override int DiscoveryDatabaseSortingOrder => 0;

        /// <summary>
        /// Every object definition gets the same base URL, whatever it names.
        /// </summary>
        public override string GetApiBaseUrlTrimSlash(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition) => BaseUrl;

        /// <summary>
        /// The same namespace for any service URL.
        /// </summary>
        public override string GetNamespaceUrl(GlobalState owner, ExecutionOptions executionOptions, string serviceUrl) => ApiNamespace;

        // The XML reading of the base is not asked of this provider: only its posting is.
        protected override string NamespaceUrl => ApiNamespace;
        public override string TopLevelDefaultNamespacePrefix => null;
        /// <summary>
        /// Schema, request construction and row reading throw, so any test that strayed into
        /// reading rows would fail with NotSupportedException instead of posting.
        /// </summary>
        public override System.Xml.Schema.XmlSchema GetXmlSchema(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlObjectDefinition xmlObjectDefinition) => throw new NotSupportedException();
        protected override IEnumerable<ServiceRequest> ConstructServiceRequests(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataTopic, string requestedTable, XmlObjectDefinition xmlObjectDefinition, QueryObject queryObject, XmlDatabaseColumnDefinitionCollection fields, string urlFilter, ParameterList parameters, ServerSideFilters serverSideFilters) => throw new NotSupportedException();
        protected override IAsyncEnumerable<ISparseArray> GetRowsDataFromWebService(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ServiceRequest serviceRequest, string topic, XmlObjectDefinition objectDefinition, XmlDatabaseColumnDefinitionCollection allFields, QueryObject queryObject, ParameterList parameters, SharedResultSetObjects sharedObjects) => throw new NotSupportedException();
    }

    /// <summary>
    /// Answers each request with the status and envelope given until the listener is stopped; returns the requests (head and body).
    /// </summary>
    private static async Task<List<string>> Serve(TcpListener listener, int status, string envelope)
    {
        List<string> requests = new List<string>();

        // One connection per pass; since each reply sends Connection: close, the client opens a
        // new connection for any further request.
        while (true)
        {
            TcpClient accepted;

            try
            {
                accepted = await listener.AcceptTcpClientAsync();
            }
            catch (Exception exception) when (exception is SocketException or ObjectDisposedException or InvalidOperationException)
            {
                // Stop makes the pending accept throw one of these, which ends the task with the
                // requests recorded so far.
                return requests;
            }

            using TcpClient client = accepted;
            using NetworkStream stream = client.GetStream();
            using StreamReader reader = new StreamReader(stream, Encoding.UTF8, false, 1024, true);

            StringBuilder request = new StringBuilder();
            int length = 0;
            // Header lines are read up to the blank line that ends them; a null at end of stream
            // also stops the loop.
            for (string line = await reader.ReadLineAsync(); !string.IsNullOrEmpty(line); line = await reader.ReadLineAsync())
            {
                request.AppendLine(line);
                if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                {
                    // "Content-Length:" is 15 characters, so Substring(15) is the value. Without
                    // that header the length stays 0 and no body is read.
                    length = int.Parse(line.Substring(15).Trim());
                }
            }

            char[] body = new char[length];
            int read = 0;
            while (read < length)
            {
                // ReadAsync may return fewer characters than asked, so reading repeats until the
                // declared length has arrived.
                read += await reader.ReadAsync(body, read, length - read);
            }
            requests.Add(request.ToString() + new string(body, 0, read));

            byte[] content = Encoding.UTF8.GetBytes(envelope);
            // The reason phrase is the enum name, "OK" for 200 and "InternalServerError" for 500.
            // Content-Length is the UTF-8 byte count of the envelope, not its character count.
            byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status} {(HttpStatusCode)status}\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n");
            await stream.WriteAsync(head);
            await stream.WriteAsync(content);
        }
    }

    private static SoapProvider Open(int port)
    {
        LoopbackSoapProvider.BaseUrl = $"http://127.0.0.1:{port}/soap";

        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["LoopbackSoap"] = typeof(LoopbackSoapProvider) }));
        IConnectionDataProvider provider = connectionManager.InstantiateProvider(owner, executionOptions, "LoopbackSoap");

        // A fault comes with status 500: asked once, not retried.
        var attributes = new ConnectionStringAttributes(owner, executionOptions);
        attributes.AddOrReplace(owner, executionOptions, "download-error-500-internal-server-error-max-tries", 1L, nameof(SoapProviderTests), nameof(SoapProviderTests), false);
        // The try limit is merged as if it came from the connection string, before the provider is
        // registered as active.
        provider.ProviderAttributes.MergeSettings(owner, executionOptions, null, connectionManager, attributes, ProviderAttributeNewValueOrigin.ConnectionString, true);
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);

        return (SoapProvider)provider;
    }

    private static string Post(SoapProvider provider, string item)
    {
        var parameters = new ParameterList(1);
        parameters.Add(owner, executionOptions, new Parameter("Item", item));

        // Posts the GetStock operation with the READ topic and content type text/xml, and returns
        // the body of the answer as a string.
        return provider.PostSoap(owner, executionOptions, null, "READ", LoopbackSoapProvider.BaseUrl + "/stock.asmx", null, "GetStock", parameters, null, null,
            PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, false), "text/xml");
    }

    [TestMethod]
    public async Task PostSoapSendsTheOperationAndReturnsTheAnswer()
    {
        const string answer = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><GetStockResponse xmlns=\"http://example.test/stock/\"><GetStockResult>42</GetStockResult></GetStockResponse></soap:Body></soap:Envelope>";
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // The server task is started before the post but only awaited after Stop, since until then
        // it waits in accept.
        Task<List<string>> server = Serve(listener, 200, answer);
        SoapProvider provider = Open(((IPEndPoint)listener.LocalEndpoint).Port);

        // PostSoap is synchronous, so it runs on a pool thread while Serve continues answering.
        string result = await Task.Run(() => Post(provider, "A&B"));
        // Without Stop, awaiting the server would hang on the next accept.
        listener.Stop();
        List<string> requests = await server;

        Assert.AreEqual(answer, result);
        Assert.HasCount(1, requests);
        StringAssert.StartsWith(requests[0], "POST /soap/stock.asmx HTTP/1.1");
        StringAssert.Contains(requests[0], "SOAPAction: \"http://example.test/stock/GetStock\"");
        // The ampersand of "A&B" is escaped as &amp; inside the Item element.
        StringAssert.Contains(requests[0], "<soap:Body><GetStock xmlns=\"http://example.test/stock/\"><Item>A&amp;B</Item></GetStock></soap:Body>");
    }

    [TestMethod]
    public async Task PostSoapRaisesTheFaultOfTheService()
    {
        const string fault = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault><faultcode>soap:Client</faultcode><faultstring>Unknown item</faultstring><detail>No item 'X9' in stock.</detail></soap:Fault></soap:Body></soap:Envelope>";
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Task<List<string>> server = Serve(listener, 500, fault);
        SoapProvider provider = Open(((IPEndPoint)listener.LocalEndpoint).Port);

        DraritixSqlException exception = await Assert.ThrowsExactlyAsync<DraritixSqlException>(() => Task.Run(() => Post(provider, "X9")));
        listener.Stop();
        await server;

        // The faultcode becomes MessageCode, and the detail, not the faultstring, becomes
        // ErrorMessage.
        Assert.AreEqual("soap:Client", exception.MessageCode);
        Assert.AreEqual("No item 'X9' in stock.", exception.ErrorMessage);
    }
}
