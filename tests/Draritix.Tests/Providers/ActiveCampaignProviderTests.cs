using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.ActiveCampaign;
using Draritix.Data.Providers.OData;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The ActiveCampaign provider (021's SaaS families, on the JSON base), registered and instantiated by name as the
/// program does, against a loopback stand-in of the API of the account. Its tables are the custom objects of the
/// account; a select needs a licence that nothing grants here, so the rows are read behind that check with the request
/// URL and the per-partition reader, as the fetch joins them.
/// </summary>
[TestClass]
public class ActiveCampaignProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(ActiveCampaignProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(ActiveCampaignProviderTests));

    /// <summary>
    /// The ActiveCampaign provider with the stand-in as the API of the account.
    /// </summary>
    public sealed class LoopbackActiveCampaignProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : ActiveCampaignProvider(owner, executionOptions, sqlExecutionStep)
    {
        internal static string BaseUrl;

        public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            base.CheckUrls(owner, executionOptions, sqlExecutionStep);
            SetApiBaseUrl(owner, executionOptions, BaseUrl);
        }

        /// <summary>
        /// The account and API token of the connection, as the open sets them, and the steps after the open.
        /// </summary>
        internal void OpenWith(string account, string token)
        {
            AccountName = account;
            CheckUrls(owner, executionOptions, null);
            Password = token;
            IsOpened = true;
            OnAfterOpenInternal(owner, executionOptions, null, null);
            IsAfterOpened = true;
        }

        /// <summary>
        /// The rows of the table for the query, read as the fetch reads one partition.
        /// </summary>
        internal (string Url, List<NamedArray> Rows) Read(string tableName, QueryObject queryObject)
        {
            var table = (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == tableName);
            string name = table.GetFullQualifiedName(owner, executionOptions, null);
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, name);
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            GetServerSideFilters(owner, executionOptions, null, name, name, table, fields, queryObject, null, table.ServiceUrlForSelect, out _, out string[] urls);

            return (urls.Single(), FetchDataOnePartition(owner, executionOptions, urls.Single(), null, table.BasePath, walkInfos,
                table, fields, queryObject, null, null, null, null, NamedArrayPool.NoPooling).ToList());
        }
    }

    /// <summary>
    /// The open asks the user of the token (/users/me) with the token in the Api-Token header; the custom objects of the
    /// account (/customObjects/schemas) are its tables; the records of one are read page by page of 100 (limit); a filter
    /// on a column that the table does not have fails with the provider's own message (itgenacn046); an error answer fails
    /// the read, and its errors array gives the provider's message code and the column that the error points at.
    /// </summary>
    [TestMethod]
    public void ListsItsCustomObjectsAndReadsTheirRecords()
    {
        const string Refusal = """{ "errors": [ { "title": "Missing", "detail": "give an e-mail address", "code": "field_missing", "source": { "pointer": "/data/attributes/email" } } ] }""";
        using var service = new LoopbackService(request => request.Target switch
        {
            var t when t.StartsWith("/api/3/users/me") => (200, "application/json", """{ "user": { "id": "1", "username": "admin", "firstName": "Ada", "lang": "english" } }"""),
            var t when t.StartsWith("/api/3/customObjects/schemas") => (200, "application/json", """{ "schemas": [ { "id": "sch-1", "labels": { "singular": "Vehicle", "plural": "Vehicles" }, "fields": [] } ] }"""),
            var t when t.StartsWith("/api/3/customObjects/records/sch-1") && !t.Contains("offset=") => (200, "application/json", """{ "records": [ { "id": "r-1", "schemaId": "sch-1" }, { "id": "r-2", "schemaId": "sch-1" } ], "meta": { "total": 2 } }"""),
            _ => (422, "application/json", Refusal),
        });
        LoopbackActiveCampaignProvider.BaseUrl = service.Url + "/api/3";

        var programConnectionManager = new ConnectionManager(owner, executionOptions);
        Draritix.Data.Core.Providers.Providers.Register(owner, executionOptions, null, programConnectionManager, false, null);
        Assert.IsInstanceOfType<ActiveCampaignProvider>(programConnectionManager.InstantiateProvider(owner, executionOptions, "ActiveCampaign"));

        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["ActiveCampaign"] = typeof(LoopbackActiveCampaignProvider) }));
        var provider = (LoopbackActiveCampaignProvider)connectionManager.InstantiateProvider(owner, executionOptions, "ActiveCampaign");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        provider.OpenWith("acme", "api-token");

        Assert.AreEqual("api-token", service.Requests.Single().Headers["Api-Token"]);
        CollectionAssert.AreEqual(new[] { "Vehicles" }, provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.TableName).ToArray());

        (string url, List<NamedArray> rows) = provider.Read("Vehicles", null);

        StringAssert.Contains(url, "limit=100");
        CollectionAssert.AreEqual(new object[] { "r-1", "r-2" }, rows.Select(r => r["id"]).ToArray());

        var unknown = new QueryObject(owner, executionOptions, new SimpleFilter(owner, executionOptions, new JsonDatabaseColumnDefinition(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "colour", "string")), CompareOperator.Equals, "red"));
        StringAssert.Contains(Assert.Throws<ValidationException>(() => provider.Read("Vehicles", unknown)).MessageCode, "itgenacn046");

        LoopbackActiveCampaignProvider.BaseUrl = service.Url + "/api/3/refused";
        provider.CheckUrls(owner, executionOptions, null);
        StringAssert.Contains(Assert.Throws<Exception>(() => provider.Read("Vehicles", null)).Message, "(HTTP 422)");

        // The errors array of an answer, as the writes report it.
        Exception error = provider.GetErrorFromResponseContent(owner, executionOptions, null, Refusal, null, null, null, null, null, "/contacts", DateTime.UtcNow).GetException(owner, executionOptions, null);
        StringAssert.Contains(error.ToString(), "itgenacn043");
        StringAssert.Contains(error.Message, "Value missing for required column 'email'. Missing (give an e-mail address)");
    }
}
