using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Inspectlet;
using Draritix.Data.Providers.OData;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The Inspectlet provider, registered and instantiated by name as the program does, against a loopback stand-in of its
/// service (its fixed API address is set to the stand-in by the one override of the test's subclass). Opening a
/// connection and a select need licences that nothing grants here, so the rows are read behind those checks with the
/// per-partition reader of the provider, as the fetch calls it for each website.
/// </summary>
[TestClass]
public class InspectletProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(InspectletProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(InspectletProviderTests));

    /// <summary>
    /// The Inspectlet provider with the stand-in as its API.
    /// </summary>
    public sealed class LoopbackInspectletProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : InspectletProvider(owner, executionOptions, sqlExecutionStep)
    {
        internal static string BaseUrl;

        public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            base.CheckUrls(owner, executionOptions, sqlExecutionStep);
            SetApiBaseUrl(owner, executionOptions, BaseUrl);
        }

        /// <summary>
        /// The e-mail address and API token of the account, as the open sets them.
        /// </summary>
        internal void LogOnAs(string email, string token)
        {
            SetUserLogOnCode(owner, executionOptions, email);
            Password = token;
        }

        /// <summary>
        /// A query with the one filter on the column of the table.
        /// </summary>
        internal QueryObject Where(string tableName, string columnName, CompareOperator compareOperator, object value)
            => new QueryObject(owner, executionOptions, new SimpleFilter(owner, executionOptions,
                GetFieldsForObject(owner, executionOptions, null, "Inspectlet.Inspectlet." + tableName).Fields.Single(f => f.Name == columnName), compareOperator, value));

        /// <summary>
        /// The rows of the table for the website, read as the fetch reads one partition.
        /// </summary>
        internal List<NamedArray> Read(string tableName, string website, QueryObject queryObject)
        {
            var table = (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == tableName);
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, table.GetFullQualifiedName(owner, executionOptions, null));
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            return FetchDataOnePartition(owner, executionOptions, table.ServiceUrlForSelect, website, table.BasePath, walkInfos,
                table, fields, queryObject, new ParameterList(), null, null, null, NamedArrayPool.NoPooling).ToList();
        }
    }

    private static LoopbackInspectletProvider Open(LoopbackService service)
    {
        LoopbackInspectletProvider.BaseUrl = service.Url + "/v1";

        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["LoopbackInspectlet"] = typeof(LoopbackInspectletProvider) }));
        var provider = (LoopbackInspectletProvider)connectionManager.InstantiateProvider(owner, executionOptions, "LoopbackInspectlet");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        provider.CheckUrls(owner, executionOptions, null);
        provider.LogOnAs("ann@example.test", "tok");

        return provider;
    }

    [TestMethod]
    public void ListsItsTables()
    {
        using var service = new LoopbackService(_ => (500, "text/plain", ""));
        LoopbackInspectletProvider provider = Open(service);

        string[] tables = provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.TableName).ToArray();

        CollectionAssert.IsSubsetOf(new[] { "Websites", "Sessions", "SessionTags", "SessionPages", "SessionById" }, tables);
        Assert.IsEmpty(service.Requests);
    }

    [TestMethod]
    public void ReadsTheSessionsOfAWebsiteSearchingOnTheFilter()
    {
        using var service = new LoopbackService(_ => (200, "application/json",
            """{"response":{"sessions_count":2,"sessions":[{"sid":7,"country":"Germany","num_pages":3},{"sid":8,"country":"Germany","num_pages":1}]}}"""));
        LoopbackInspectletProvider provider = Open(service);
        List<NamedArray> rows = provider.Read("Sessions", "42", provider.Where("Sessions", "country", CompareOperator.Equals, "germany"));

        CollectionAssert.AreEqual(new object[] { 7L, 8L }, rows.Select(r => r["sid"]).ToArray());
        LoopbackRequest request = service.Requests.Single();
        Assert.AreEqual("POST /v1/websites/42/sessions HTTP/1.1", request.RequestLine);
        Assert.AreEqual("Basic " + Convert.ToBase64String("ann@example.test:tok"u8.ToArray()), request.Headers["Authorization"]);
        StringAssert.Contains(request.Body, "\"search\":\"{\\\"country\\\":\\\"DE\\\"}\"");
    }

    [TestMethod]
    public void ARefusedTokenGivesTheProvidersMessage()
    {
        using var service = new LoopbackService(_ => (401, "application/json", """{"meta":{"status":401},"error":"Invalid credentials."}"""));
        LoopbackInspectletProvider provider = Open(service);

        var refusal = Assert.ThrowsExactly<DraritixHttpException>(() => provider.Read("Websites", "42", null));

        Assert.AreEqual("The counterparty answered 'Not signed in' (HTTP 401).", refusal.Message);
        Assert.AreEqual("GET /v1/websites HTTP/1.1", service.Requests[0].RequestLine);
    }
}
