/*
 * Checks the Mollie provider against a LoopbackService, whose responder picks a JSON answer from
 * each request line and records every request. Open points the static BaseUrl at the service and
 * has ConnectionManager build the subclass by its registered name. CheckUrls then applies the URL,
 * and the open with a token may itself send a profile request. Read resolves a table by name,
 * builds its single request URL from the parameters with GetServerSideFilters and hands it to
 * FetchDataOnePartition. Each test can then assert on the URL, the flattened rows and the exact
 * sequence of request lines.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Mollie;
using Draritix.Data.Providers.OData;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The Mollie provider (pointed from the older OData base at the JSON base), registered and instantiated by name as the
/// program does, against a loopback stand-in of the API that the test starts. A select needs a licence that nothing
/// grants here, so the rows are read behind that check with the request URL and the per-partition reader, as the fetch
/// joins them.
/// </summary>
[TestClass]
public class MollieProviderTests
{
    /// <summary>
    /// One owner and one set of options serve every test of the class; the static helpers pass them
    /// to each framework call.
    /// </summary>
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(MollieProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(MollieProviderTests));

    /// <summary>
    /// The Mollie provider with the stand-in as its API.
    /// </summary>
    public sealed class LoopbackMollieProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : MollieProvider(owner, executionOptions, sqlExecutionStep)
    {
        /// <summary>
        /// Static because ConnectionManager builds the provider from its type alone, so the address
        /// cannot go through the constructor; Open must set it before CheckUrls runs.
        /// </summary>
        internal static string BaseUrl;

        public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            base.CheckUrls(owner, executionOptions, sqlExecutionStep);
            // Set after the base call, so the loopback address is the last one applied, whatever
            // the base check sets.
            SetApiBaseUrl(owner, executionOptions, BaseUrl);
        }

        /// <summary>
        /// The token of the connection, as the open sets it, and the steps after the open.
        /// </summary>
        internal void OpenWith(string token)
        {
            // The token goes in as the password; in the first test it comes back as the "Bearer
            // test_key" header of the payments request.
            Password = token;
            IsOpened = true;
            // With "test_key" this sends GET /v2/profiles/me, the first recorded request; with
            // "access_token" it sends none. A 401 answer makes it throw, which the last test
            // expects.
            OnAfterOpenInternal(owner, executionOptions, null, null);
            IsAfterOpened = true;
        }

        /// <summary>
        /// The rows of the table for the parameters, read as the fetch reads one partition.
        /// </summary>
        internal (string Url, List<NamedArray> Rows) Read(string tableName, ParameterList parameters)
        {
            // Single throws when no table, or more than one, carries the name.
            var table = (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == tableName);
            string name = table.GetFullQualifiedName(owner, executionOptions, null);
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, name);
            // The per-column JSON walk comes from an internal builder reached by reflection; if
            // the type or method is not found, the null result fails at the next call.
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            // Fills urls from the table's select URL and the parameters; for ShipmentsByOrderId
            // with orderId ord_7 that is the relative "orders/ord_7/shipments". Single then
            // demands exactly one URL.
            GetServerSideFilters(owner, executionOptions, null, name, name, table, fields, null, parameters, table.ServiceUrlForSelect, out _, out string[] urls);

            // "pfl_1" is the id of the Profile answer. ToList enumerates every page, following
            // next links, before the asserts run.
            return (urls.Single(), FetchDataOnePartition(owner, executionOptions, urls.Single(), "pfl_1", table.BasePath, walkInfos,
                table, fields, null, parameters, null, null, null, NamedArrayPool.NoPooling).ToList());
        }
    }

    /// <summary>
    /// Answer to the profile request of the open step.
    /// </summary>
    private const string Profile = """{"resource":"profile","id":"pfl_1","name":"Shop A"}""";

    private static LoopbackMollieProvider Open(LoopbackService service, string token)
    {
        // The request lines show this prefix, as in GET /v2/payments.
        LoopbackMollieProvider.BaseUrl = service.Url + "/v2";

        var connectionManager = new ConnectionManager(owner, executionOptions);
        // Maps the name "Mollie" to the subclass, so the instantiation by name yields it and the
        // cast on the next line holds.
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["Mollie"] = typeof(LoopbackMollieProvider) }));
        var provider = (LoopbackMollieProvider)connectionManager.InstantiateProvider(owner, executionOptions, "Mollie");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        // Order matters: BaseUrl is already set, CheckUrls applies it, then the open sends its
        // first request to the loopback address.
        provider.CheckUrls(owner, executionOptions, null);
        provider.OpenWith(token);

        return provider;
    }

    [TestMethod]
    public void ListsItsTablesAndReadsThePaymentsPageByPageWithTheKey()
    {
        // The lambda reads BaseUrl at request time, after Open has set it. Only the first-page
        // literal gets the Replace, so its next href becomes the service URL plus
        // "/v2/payments?from=tr_2". That href selects the second page, whose null next ends the
        // paging.
        using var service = new LoopbackService(request => (200, "application/hal+json", request.RequestLine.Contains("/profiles/me") ? Profile : request.RequestLine.Contains("from=tr_2")
            ? """{"count":1,"_embedded":{"payments":[{"id":"tr_2","status":"open","amount":{"value":"5.00","currency":"EUR"}}]},"_links":{"next":null}}"""
            : """{"count":1,"_embedded":{"payments":[{"id":"tr_1","status":"paid","amount":{"value":"10.00","currency":"EUR"}}]},"_links":{"next":{"href":"URL/v2/payments?from=tr_2","type":"application/hal+json"}}}"""
                .Replace("URL", LoopbackMollieProvider.BaseUrl.Replace("/v2", ""))));
        LoopbackMollieProvider provider = Open(service, "test_key");

        // Only checks that these names are among the tables.
        CollectionAssert.IsSubsetOf(new[] { "Payments", "Refunds", "Customers", "ShipmentsByOrderId", "BalanceTransactions" },
            provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.TableName).ToArray());

        (_, List<NamedArray> rows) = provider.Read("Payments", null);

        // Rows come in page order, tr_1 from the first page and tr_2 from the next.
        CollectionAssert.AreEqual(new object[] { "tr_1", "tr_2" }, rows.Select(r => r["id"]).ToArray());
        // The nested amount.value is flattened into amount_value and converted, "10.00" to 10.00m.
        CollectionAssert.AreEqual(new object[] { 10.00m, 5.00m }, rows.Select(r => r["amount_value"]).ToArray());
        // Exactly three requests: the open's profile request, the first page, then the next link.
        CollectionAssert.AreEqual(new[] { "GET /v2/profiles/me HTTP/1.1", "GET /v2/payments HTTP/1.1", "GET /v2/payments?from=tr_2 HTTP/1.1" }, service.Requests.Select(r => r.RequestLine).ToArray());
        // Requests[1] is the first payments page, after the profile request.
        Assert.AreEqual("Bearer test_key", service.Requests[1].Headers["Authorization"]);
    }

    [TestMethod]
    public void ReadsTheShipmentsOfTheOrderOfItsParameter()
    {
        // The shipments answer has no _links, so one page ends the read.
        using var service = new LoopbackService(request => (200, "application/hal+json", request.RequestLine.Contains("/profiles/me") ? Profile :
            """{"count":1,"_embedded":{"shipments":[{"id":"shp_1","resource":"shipment","orderId":"ord_7","createdAt":"2024-03-05T10:00:00+00:00","tracking":{"carrier":"PostNL","code":"3S123"}}]}}"""));
        LoopbackMollieProvider provider = Open(service, "test_key");
        var parameters = new ParameterList();
        // orderId is a string parameter that the URL takes into its path.
        parameters.Add(owner, executionOptions, "orderId", "string", "ord_7");

        (string url, List<NamedArray> rows) = provider.Read("ShipmentsByOrderId", parameters);

        // The URL is relative; the request line below shows it joined to BaseUrl as
        // /v2/orders/ord_7/shipments.
        Assert.AreEqual("orders/ord_7/shipments", url);
        // tracking.carrier is flattened to tracking_carrier.
        Assert.AreEqual("PostNL", rows.Single()["tracking_carrier"]);
        Assert.AreEqual("GET /v2/orders/ord_7/shipments HTTP/1.1", service.Requests.Last().RequestLine);
    }

    [TestMethod]
    public void AnAccessTokenListsTheProfilesOfTheOrganizationAsPartitions()
    {
        // Every request gets the two-profile list.
        using var service = new LoopbackService(_ => (200, "application/hal+json",
            """{"count":2,"_embedded":{"profiles":[{"id":"pfl_1","name":"Shop A"},{"id":"pfl_2","name":"Shop B"}]}}"""));
        // With this token the open sends nothing, so the only recorded request is the partition
        // listing.
        LoopbackMollieProvider provider = Open(service, "access_token");

        (ActionResultStatus status, PartitionInfo partitions) = provider.GetPartitionsUncached(owner, executionOptions, null, true);

        Assert.AreEqual(ActionResultStatus.Successful, status);
        // Each profile becomes a partition named after its name field, in answer order.
        CollectionAssert.AreEqual(new[] { "Shop A", "Shop B" }, partitions.Partitions.Select(p => p.Name).ToArray());
        Assert.AreEqual("GET /v2/profiles HTTP/1.1", service.Requests.Single().RequestLine);
    }

    [TestMethod]
    public void AnUnauthorizedAnswerFailsTheOpenWithTheProvidersMessage()
    {
        // Every request is refused with 401.
        using var service = new LoopbackService(_ => (401, "application/hal+json", """{"status":401,"title":"Unauthorized Request","detail":"Missing authentication, or failed to authenticate"}"""));

        // Assert.Throws accepts any exception derived from Exception; the failing profile request
        // of the open throws here.
        var refusal = Assert.Throws<Exception>(() => Open(service, "test_wrong"));

        // Only checks that the status code shows in the message.
        StringAssert.Contains(refusal.Message, "401");
    }
}
