/*
 * Checks that the HTTP worker's GET retries a 503 answer and returns the answer after it, and that
 * a 404 fails at once with its status and body. Each test starts a listener on a free loopback
 * port, starts Serve on it as a background task with its scripted answers, and only then opens the
 * provider at that port through the static BaseUrl. The GET runs on a thread-pool task because it
 * blocks until it has its answer while the server task must go on accepting. The request lines the
 * server returns show how many requests arrived.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The HTTP worker reading text over GET (<see cref="HttpWorker.GetInternal"/>) for a provider built on
/// <see cref="HttpBasedProvider"/>, registered and instantiated by name as the program does, against a web server on
/// 127.0.0.1 that the test starts and that answers each request with the next scripted answer.
/// </summary>
[TestClass]
public class HttpWorkerTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(HttpWorkerTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(HttpWorkerTests));

    /// <summary>
    /// A provider of the program's kind whose address is the loopback server of the test.
    /// </summary>
    public sealed class LoopbackHttpProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : HttpBasedProvider(owner, executionOptions, sqlExecutionStep)
    {
        /// <summary>
        /// The connection manager builds the provider from its type, so the address reaches it
        /// through this field; Open sets it before each instantiation.
        /// </summary>
        internal static string BaseUrl;

        public override Guid DiscoveryGroupId => Guid.Empty;
        public override string DiscoveryGroupName => nameof(LoopbackHttpProvider);
        public override int DiscoveryGroupSortingOrder => 0;
        public override string DiscoveryGroupIconResourceName16 => null;
        public override string DiscoveryGroupIconResourceName32 => null;
        public override int DiscoveryDatabaseSortingOrder => 0;

        /// <summary>
        /// Every object resolves to the loopback base: with port 5123 the relative URL items?top=3
        /// becomes the request target /api/items?top=3, as the retry test asserts.
        /// </summary>
        public override string GetApiBaseUrlTrimSlash(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition) => BaseUrl;

        /// <summary>
        /// Returning null for every error body leaves the 404 body as it came, which the not-found
        /// test reads back as ResponseBody.
        /// </summary>
        public override ODataErrorProcessingInstructions GetErrorFromResponseContent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string htmlText, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, HttpWebResponsePayload httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc) => null;
    }

    /// <summary>
    /// Answers the requests on the listener one after the other with the answers given, until they are used or the
    /// listener is stopped; returns the request lines it received.
    /// </summary>
    private static async Task<List<string>> Serve(TcpListener listener, params (int Status, string Body)[] answers)
    {
        List<string> requests = new List<string>();

        try
        {
            // One accepted connection per answer, in order: with (503, "busy") then (200, "rows:
            // 3"), the first request gets 503 and the retry gets 200.
            foreach ((int status, string body) in answers)
            {
                TcpClient accepted;

                try
                {
                    // Accepting fails once the listener is stopped, as the not-found test does
                    // after its one request; the catch ends the loop and the lines received so far
                    // are returned.
                    accepted = await listener.AcceptTcpClientAsync();
                }
                catch (Exception exception) when (exception is SocketException or ObjectDisposedException or InvalidOperationException)
                {
                    // Stopped by the test before all answers were asked for.
                    break;
                }

                using TcpClient client = accepted;
                using NetworkStream stream = client.GetStream();
                using StreamReader reader = new StreamReader(stream, Encoding.ASCII, false, 1024, true);

                // Only the request line is kept, such as "GET /api/items?top=3 HTTP/1.1".
                requests.Add(await reader.ReadLineAsync());
                // Reads and drops the headers up to the blank line that ends them; a null at the
                // end of the stream also stops the loop.
                while (!string.IsNullOrEmpty(await reader.ReadLineAsync()))
                {
                }

                byte[] content = Encoding.UTF8.GetBytes(body);
                // Content-Length is the UTF-8 byte count of the body, and the reason phrase is the
                // enum name, so 503 gives "ServiceUnavailable"; with Connection: close and the
                // client disposed, a retry comes in on a new connection that the next accept
                // takes.
                byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status} {(HttpStatusCode)status}\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n");
                await stream.WriteAsync(head);
                await stream.WriteAsync(content);
            }
        }
        finally
        {
            // Stopping in finally releases the port whether the loop ends with all answers given,
            // by a stop, or by an error.
            listener.Stop();
        }

        return requests;
    }

    /// <summary>
    /// Registers and instantiates the provider by name, with retries on 503 that wait a few milliseconds.
    /// </summary>
    private static IHttpBasedProvider Open(int port)
    {
        LoopbackHttpProvider.BaseUrl = $"http://127.0.0.1:{port}/api";

        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["LoopbackHttp"] = typeof(LoopbackHttpProvider) }));
        IConnectionDataProvider provider = connectionManager.InstantiateProvider(owner, executionOptions, "LoopbackHttp");

        var attributes = new ConnectionStringAttributes(owner, executionOptions);
        // Retry sleeps of 10 to 20 ms keep the 503 test fast.
        attributes.AddOrReplace(owner, executionOptions, "download-error-503-server-unavailable-sleep-initial-ms", 10L, nameof(HttpWorkerTests), nameof(HttpWorkerTests), false);
        attributes.AddOrReplace(owner, executionOptions, "download-error-503-server-unavailable-sleep-max-ms", 20L, nameof(HttpWorkerTests), nameof(HttpWorkerTests), false);
        provider.ProviderAttributes.MergeSettings(owner, executionOptions, null, connectionManager, attributes, ProviderAttributeNewValueOrigin.ConnectionString, true);
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);

        return (IHttpBasedProvider)provider;
    }

    private static string Get(IHttpBasedProvider provider, string relativeUrl)
        => HttpWorker.GetInternal(owner, executionOptions, null, provider, relativeUrl, null, "text/plain", null, null, null,
            PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, false),
            null, true, false, null, null, null, true, out _, out _, null, false);

    [TestMethod]
    public async Task GetRetriesServiceUnavailableAndReturnsTheNextAnswer()
    {
        // Port 0 lets the system choose a free port, read back from LocalEndpoint.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Task<List<string>> server = Serve(listener, (503, "busy"), (200, "rows: 3"));
        IHttpBasedProvider provider = Open(((IPEndPoint)listener.LocalEndpoint).Port);

        // Get blocks, so it runs on its own task while Serve answers.
        string answer = await Task.Run(() => Get(provider, "items?top=3"));

        Assert.AreEqual("rows: 3", answer);
        // Two identical request lines show the retry repeated the same request.
        CollectionAssert.AreEqual(new[] { "GET /api/items?top=3 HTTP/1.1", "GET /api/items?top=3 HTTP/1.1" }, await server);
    }

    [TestMethod]
    public async Task GetGivesNotFoundWithoutRetry()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Task<List<string>> server = Serve(listener, (404, "no such item"), (200, "too late"));
        IHttpBasedProvider provider = Open(((IPEndPoint)listener.LocalEndpoint).Port);

        DraritixHttpException exception = await Assert.ThrowsExactlyAsync<DraritixHttpException>(() => Task.Run(() => Get(provider, "items/7")));

        Assert.AreEqual(HttpStatusCode.NotFound, exception.StatusCode);
        Assert.AreEqual("no such item", exception.ResponseBody);
        // The 200 answer is never asked for, so the stop makes the waiting accept fail and lets
        // Serve return.
        listener.Stop();
        // A single request line shows the 404 was not retried.
        Assert.HasCount(1, await server);
    }
}
