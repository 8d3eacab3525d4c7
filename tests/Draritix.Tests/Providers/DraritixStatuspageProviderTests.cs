/*
 * Tests of the status page provider, reached through the connection manager by its registered
 * name. Open sets the url attribute to the loopback service and the token as the Password, then
 * checks the URLs. Read turns a query object into request URLs with the provider's server-side
 * filter step, then fetches one partition from that URL, returning the URL along with the rows.
 * The token's /tenant/me answer decides which schemas are listed: a write-role tenant gets Public
 * and Tenant tables, while a 403 yields Public and Superuser. Components are read page by page
 * with a $top of 500, and inserts send only the given columns in camel case.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.DraritixStatuspage;
using Draritix.Data.Providers.OData;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The Draritix Statuspage provider, registered and instantiated by name as the program does, against a loopback
/// stand-in of the status service (its url setting points at the stand-in). The rows are read behind the select's
/// checks with the request URL and the per-partition reader, and the insert behind the insert's checks, as the program
/// joins them.
/// </summary>
[TestClass]
public class DraritixStatuspageProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(DraritixStatuspageProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(DraritixStatuspageProviderTests));

    /// <summary>
    /// The provider with the token of the connection, reading and inserting as the fetch and the insert do.
    /// </summary>
    public sealed class LoopbackStatuspageProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : DraritixStatuspageProvider(owner, executionOptions, sqlExecutionStep)
    {
        /// <summary>
        /// The token is kept as the Password; requests carry it as "Bearer " plus the token.
        /// </summary>
        internal void UseToken(string token) => Password = token;

        /// <summary>
        /// The rows of the table for the query, read as the fetch reads one partition, with the URL asked.
        /// </summary>
        internal (string Url, List<NamedArray> Rows) Read(string schemaAndTable, QueryObject queryObject)
        {
            // Every lookup uses the same name, "DraritixStatuspage." followed by schema.table, for
            // the definition, the fields and the filter.
            string name = "DraritixStatuspage." + schemaAndTable;
            var table = (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).GetObjectDefinitionByName(owner, executionOptions, null, name);
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, name);
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            // The filter step starts from the table's select URL and appends the query as $filter;
            // the first out value is discarded, and Single below throws unless exactly one URL
            // comes back.
            GetServerSideFilters(owner, executionOptions, null, name, name, table, fields, queryObject, null, table.ServiceUrlForSelect, out _, out string[] urls);

            // The query object is passed to the fetch as well; paging is added per request, so the
            // returned URL holds only $filter, while the recorded requests add $top=500 and
            // $skip=500.
            return (urls.Single(), FetchDataOnePartition(owner, executionOptions, urls.Single(), null, table.BasePath, walkInfos,
                table, fields, queryObject, null, null, null, null, NamedArrayPool.NoPooling).ToList());
        }

        /// <summary>
        /// Builds a single comparison on the named column; Single throws if the table has no such
        /// column.
        /// </summary>
        internal QueryObject Where(string schemaAndTable, string columnName, CompareOperator compareOperator, object value)
            => new QueryObject(owner, executionOptions, new SimpleFilter(owner, executionOptions,
                GetFieldsForObject(owner, executionOptions, null, "DraritixStatuspage." + schemaAndTable).Fields.Single(f => f.Name == columnName), compareOperator, value));

        /// <summary>
        /// Item2 of the tuple returned by the insert is its InsertResponse.
        /// </summary>
        internal InsertResponse Insert(string schemaAndTable, ParameterList values)
            => InsertReturningMessage(owner, executionOptions, null, new DynamicEntityFieldCollection("DraritixStatuspage." + schemaAndTable), false, values, null, null).Item2;
    }

    /// <summary>
    /// The order is register, instantiate, make active, set url, set token, and only then check
    /// URLs.
    /// </summary>
    private static LoopbackStatuspageProvider Open(LoopbackService service, string token)
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["DraritixStatuspage"] = typeof(LoopbackStatuspageProvider) }));
        var provider = (LoopbackStatuspageProvider)connectionManager.InstantiateProvider(owner, executionOptions, "DraritixStatuspage");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        provider.ProviderAttributes.Single(a => a.Code == "url").SetValue(owner, executionOptions, null, provider.Manager, service.Url, ProviderAttributeNewValueOrigin.ConnectionString);
        provider.UseToken(token);
        provider.CheckUrls(owner, executionOptions, null);

        return provider;
    }

    /// <summary>
    /// The /tenant/me answer for a tenant token with the write role, which makes the Tenant schema
    /// appear in the table list.
    /// </summary>
    private const string Me = """{"role":"write","tenantCode":"acme","name":"Acme"}""";

    [TestMethod]
    public void ListsTheTablesOfTheScopeOfItsTokenAndReadsTheComponentsWithAFilterPageByPage()
    {
        // Exactly 500 rows, equal to the page size $top=500, so a full page makes the reader ask
        // for the next one.
        string fullPage = "{\"value\":[" + string.Join(",", Enumerable.Range(0, 500).Select(i => $$"""{"code":"c{{i}}","name":"API","state":"operational"}""")) + "]}";
        // /tenant/me returns Me; the $skip=500 page holds one row, fewer than 500, so reading
        // stops after it; any other request gets the full page. Total rows: 500 + 1 = 501.
        using var service = new LoopbackService(request => request.RequestLine.Contains("/tenant/me")
            ? (200, "application/json", Me)
            : (200, "application/json", request.RequestLine.Contains("$skip=500")
                ? """{"value":[{"code":"api","name":"API","state":"degraded","tags":["core"],"version":3}]}"""
                : fullPage));
        LoopbackStatuspageProvider provider = Open(service, "token-1");

        string[] tables = provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.SchemaName + "." + o.TableName).ToArray();
        CollectionAssert.IsSubsetOf(new[] { "Public.Components", "Tenant.Components", "Tenant.Incidents" }, tables);
        // A tenant token with the write role lists no Superuser tables.
        Assert.IsFalse(tables.Any(t => t.StartsWith("Superuser.")));

        (string url, List<NamedArray> rows) = provider.Read("Tenant.Components", provider.Where("Tenant.Components", "name", CompareOperator.Equals, "API"));

        Assert.HasCount(501, rows);
        Assert.AreEqual("api", rows.Last()["code"]);
        Assert.AreEqual("degraded", rows.Last()["state"]);
        // The URL is unescaped before comparing; the filter keeps its double parentheses.
        Assert.AreEqual($"{service.Url}/api/v1/tenant/components?$filter=((name eq 'API'))", Uri.UnescapeDataString(url));
        // Exactly three requests, in this order: the tenant lookup during listing, then the first
        // and second pages.
        CollectionAssert.AreEqual(new[]
        {
            "GET /api/v1/tenant/me HTTP/1.1",
            "GET /api/v1/tenant/components?$filter=((name eq 'API'))&$top=500 HTTP/1.1",
            "GET /api/v1/tenant/components?$filter=((name eq 'API'))&$top=500&$skip=500 HTTP/1.1"
        }, service.Requests.Select(r => Uri.UnescapeDataString(r.RequestLine)).ToArray());
        Assert.AreEqual("Bearer token-1", service.Requests.Last().Headers["Authorization"]);
    }

    [TestMethod]
    public void ASuperuserTokenWithoutATenantListsTheSuperuserTablesAndNotTheTenants()
    {
        // Every request gets a 403 carrying its own messageCode, and yet listing does not throw.
        using var service = new LoopbackService(_ => (403, "application/json", """{"messageCode":"itgensts005","title":"Name a tenant with Status-Tenant."}"""));
        LoopbackStatuspageProvider provider = Open(service, "token-9");

        // Distinct and Order make the comparison independent of how many tables there are and of
        // their order.
        string[] schemas = provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.SchemaName).Distinct().Order().ToArray();

        // No Tenant schema appears when /tenant/me is refused.
        CollectionAssert.AreEqual(new[] { "Public", "Superuser" }, schemas);
    }

    [TestMethod]
    public void InsertsAComponentWithItsWritableColumns()
    {
        using var service = new LoopbackService(request => request.RequestLine.Contains("/tenant/me")
            ? (200, "application/json", Me)
            : (201, "application/json", """{"code":"api","name":"API","version":1}"""));
        LoopbackStatuspageProvider provider = Open(service, "token-1");
        var values = new ParameterList();
        values.Add(owner, executionOptions, "code", "string", "api");
        values.Add(owner, executionOptions, "name", "string", "API");
        // The column is_internal is sent as isInternal; false is kept in the body rather than
        // dropped.
        values.Add(owner, executionOptions, "is_internal", "boolean", false);

        InsertResponse response = provider.Insert("Tenant.Components", values);

        // The primary key "api" is read from the code field of the 201 response.
        Assert.AreEqual("api", response.PrimaryKey);
        LoopbackRequest insert = service.Requests.Last();
        Assert.AreEqual("POST /api/v1/tenant/components HTTP/1.1", insert.RequestLine);
        // The body must match exactly: only the three given columns, in the order they were added,
        // with no version field.
        Assert.AreEqual("""{"code":"api","name":"API","isInternal":false}""", insert.Body);
    }

    [TestMethod]
    public void ARefusedTokenGivesTheProvidersMessage()
    {
        using var service = new LoopbackService(_ => (401, "application/json", """{"title":"The token is not valid.","traceId":"t-9"}"""));
        LoopbackStatuspageProvider provider = Open(service, "token-2");

        // Listing itself sends /tenant/me, so the 401 surfaces there, as exactly a
        // ValidationException.
        var refusal = Assert.ThrowsExactly<ValidationException>(() => provider.GetDataContainerMetadata(owner, executionOptions, null));

        Assert.AreEqual("itgenics309", refusal.MessageCode);
        // The message joins the service's title, the HTTP status and the traceId.
        StringAssert.Contains(refusal.Message, "The token is not valid. (HTTP 401, trace id t-9)");
    }
}
