/*
 * Tests the Webflow provider against a local HTTP listener that answers by request path. Open
 * registers a subclass under the name Webflow and instantiates it through the connection manager.
 * It then points the API URL at the listener and gives the provider a bearer access token, so no
 * sign-in runs. AfterOpen runs the post-open step, whose requests for the token, sites and
 * collections the listener answers, and which lists a table per CMS collection beside the fixed
 * tables. Read performs a one-partition fetch with the site as the partition, so the tests can
 * check rows, recorded requests and the errors a refused request raises.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Webflow;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The Webflow provider (021's SaaS families on the JSON base with OAuth): registered and instantiated by its name, after
/// the step that follows the sign-in (the token's introspection) it lists its fixed tables and a table per CMS collection
/// of the sites, and reads the items of a collection of a site with the filter sent to a loopback stand-in of the service
/// (its API URL points at the stand-in, the access token is the one a sign-in gives). The fetch needs the licensed module
/// DraritixSqlSelect, which no licence grants here: the rows are read behind that check, as the fetch reads a partition.
/// </summary>
[TestClass]
public class WebflowProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(WebflowProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(WebflowProviderTests));

    /// <summary>
    /// The provider with the steps of its open and fetch that the test takes behind the licence check.
    /// </summary>
    public sealed class LoopbackWebflowProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : WebflowProvider(owner, executionOptions, sqlExecutionStep)
    {
        /// <summary>
        /// Runs the post-open step with no execution step; the collection tables depend on it, and
        /// the third test skips it because it reads only a fixed table.
        /// </summary>
        internal void AfterOpen() => OnAfterOpenInternal(owner, executionOptions, null, null);

        /// <summary>
        /// Single throws unless exactly one table has that schema and table name.
        /// </summary>
        internal ODataObjectDefinition Table(string schemaName, string tableName)
            => (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.SchemaName == schemaName && o.TableName == tableName);

        /// <summary>
        /// The rows of the table as the fetch reads the partition (the site).
        /// </summary>
        internal List<NamedArray> Read(ODataObjectDefinition table, string site, QueryObject queryObject)
        {
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, table.GetFullQualifiedName(owner, executionOptions, null));
            // The walk infos come by reflection, by type and method name; a renamed type or method
            // fails here with a null reference.
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            // The site goes in as the partition code and the table's own select URL is used; the
            // query object goes straight to the fetch, which in the first test puts the equality
            // on the URL as name=Hello.
            return FetchDataOnePartition(owner, executionOptions, table.ServiceUrlForSelect, site, table.BasePath, walkInfos, table, fields, queryObject, new ParameterList(), null, null, null, NamedArrayPool.NoPooling).ToList();
        }

        /// <summary>
        /// Builds an equality filter on the named field; Single throws if the table has no field of
        /// that name.
        /// </summary>
        internal QueryObject Where(ODataObjectDefinition table, string columnName, object value)
            => new QueryObject(owner, executionOptions, new SimpleFilter(owner, executionOptions,
                GetFieldsForObject(owner, executionOptions, null, table.GetFullQualifiedName(owner, executionOptions, null)).Fields.Single(f => f.Name == columnName), CompareOperator.Equals, value));
    }

    private static LoopbackWebflowProvider Open(LoopbackService service)
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["Webflow"] = typeof(LoopbackWebflowProvider) }));
        var provider = (LoopbackWebflowProvider)connectionManager.InstantiateProvider(owner, executionOptions, "Webflow");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        // Set after instantiation through the public setter, so no override of the URL check is
        // needed.
        provider.SetApiBaseUrl(owner, executionOptions, service.Url);
        // An access token with no further data, owned by this provider; each request then carries
        // it as a bearer header, as the first test checks.
        provider.SetOAuthToken(owner, executionOptions, new OAuthToken(owner, executionOptions, "token-1", OAuthTokenType.AccessToken, null, null, null, null, provider));

        return provider;
    }

    [TestMethod]
    public void ListsATablePerCollectionAndReadsTheItemsOfASiteWithTheFilterSentToWebflow()
    {
        // Every path gets 200 JSON. The listed paths answer the introspection, the user, the site
        // list, the site's collections and the collection schema, and any other path answers one
        // page of items.
        using var service = new LoopbackService(request => (200, "application/json", request.Target switch
        {
            "/token/introspect" => """{"authorization":{"id":"auth-1","authorizedTo":{"siteIds":["site-1"]}}}""",
            "/token/authorized_by" => """{"id":"u-1","email":"anna@example.com","firstName":"Anna","lastName":"Jansen"}""",
            "/sites" => """{"sites":[{"id":"site-1","displayName":"Shop"}]}""",
            "/sites/site-1/collections" => """{"collections":[{"id":"col-1","slug":"blog-posts"}]}""",
            "/collections/col-1" => """
                {"id":"col-1","displayName":"Blog Posts","slug":"blog-posts","fields":[
                  {"id":"f1","slug":"name","displayName":"Name","type":"PlainText","isRequired":true},
                  {"id":"f2","slug":"rating","displayName":"Rating","type":"Number","validations":{"format":"integer"}},
                  {"id":"f3","slug":"category","displayName":"Category","type":"Option","validations":{"options":[{"id":"o-1","name":"News"}]}}]}
                """,
            _ => """
                {"items":[{"id":"i-1","cmsLocaleId":"l-1","lastUpdated":"2026-03-01T10:15:00+01:00","isDraft":false,
                  "fieldData":{"name":"Hello","slug":"hello","rating":4.0,"category":"o-1"}}],"pagination":{"total":1}}
                """
        }));
        LoopbackWebflowProvider provider = Open(service);
        provider.AfterOpen();

        // The collection appears under both Collections and LiveCollections, its slug blog-posts
        // becoming BlogPosts; Components and Ecommerce are fixed tables.
        CollectionAssert.IsSubsetOf(new[] { "Collections.BlogPosts", "LiveCollections.BlogPosts", "Components.Components", "Ecommerce.Orders" },
            provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.SchemaName + "." + o.TableName).ToArray());
        ODataObjectDefinition blogPosts = provider.Table("Collections", "BlogPosts");

        // Reads site-1 with the filter name = Hello.
        NamedArray item = provider.Read(blogPosts, "site-1", provider.Where(blogPosts, "name", "Hello")).Single();

        Assert.AreEqual("i-1", item["id"]);
        Assert.AreEqual("Hello", item["name"]);
        // A Number field with integer format reads 4.0 as the long 4.
        Assert.AreEqual(4L, item["rating"]);
        // The option id o-1 is resolved through the schema's options to its name, in an extra
        // column with the _label suffix.
        Assert.AreEqual("News", item["category_label"]);
        // 10:15 at +01:00 arrives as a DateTime of 09:15, the offset applied and dropped.
        Assert.AreEqual(new DateTime(2026, 3, 1, 9, 15, 0), item["last_updated"]);
        // Paging starts at offset 0 with limit 100, and the filter is sent as a query parameter.
        Assert.AreEqual("/collections/col-1/items?offset=0&limit=100&name=Hello", service.Requests.Last().Target);
        Assert.AreEqual("Bearer token-1", service.Requests.Last().Headers["Authorization"]);
    }

    [TestMethod]
    public void PublishSiteWithoutASitePublishesTheSelectedSiteOfTheConnection()
    {
        // /sites lists two sites; any other path answers an empty custom-domain list.
        using var service = new LoopbackService(request => (200, "application/json", request.Target == "/sites"
            ? """{"sites":[{"id":"site-1","displayName":"Shop"},{"id":"site-2","displayName":"Blog"}]}"""
            : """{"customDomains":[]}"""));
        LoopbackWebflowProvider provider = Open(service);
        // IsOpened is set by reflection to mark the provider open without running AfterOpen.
        typeof(GenericProvider).GetProperty(nameof(GenericProvider.IsOpened))!.SetValue(provider, true);
        // Selects the second site, so the default must come from this selection rather than from
        // the first listed site.
        provider.SelectedPartitionCodes = ["site-2"];
        // Loads the sites as partitions into the provider's cache before the function runs.
        provider.GetPartitionsCached(owner, executionOptions, null);

        // Calls publish_site of the webflow package with an empty argument dictionary, that is,
        // with no site named.
        provider.GetPsqlPackages(owner, executionOptions, null)["webflow"].Functions["publish_site"].FunctionProjection(owner, executionOptions, null, SparseArrayPool.NoPooling, null, new Dictionary<string, object>(), provider, null);

        // The publish goes to site-2, the selected site.
        Assert.AreEqual("POST /sites/site-2/publish HTTP/1.1", service.Requests.Last().RequestLine);
    }

    [TestMethod]
    public void ARefusedRequestGivesTheProvidersMessageAndASiteWithoutECommerceReadsNoOrders()
    {
        // Paths under site-1 answer 409 ecommerce_not_enabled; any other path answers 400
        // validation_error with details.
        using var service = new LoopbackService(request => request.Target.StartsWith("/sites/site-1/")
            ? (409, "application/json", """{"code":"ecommerce_not_enabled","message":"Ecommerce is not enabled for this site"}""")
            : (400, "application/json", """{"code":"validation_error","message":"Validation Error","details":[{"param":"limit"}]}"""));
        LoopbackWebflowProvider provider = Open(service);
        // Ecommerce.Orders is found without AfterOpen because it is a fixed table.
        ODataObjectDefinition orders = provider.Table("Ecommerce", "Orders");

        // On site-2 the 400 becomes a ValidationException.
        var refusal = Assert.ThrowsExactly<ValidationException>(() => provider.Read(orders, "site-2", null));

        Assert.AreEqual("itgenwfl312", refusal.MessageCode);
        // The message joins the service's message and details, the status, the error code and the
        // x-request-id, here a dash.
        StringAssert.Contains(refusal.Message, """Webflow: Validation Error [{"param":"limit"}] (HTTP 400, code validation_error, x-request-id -)""");
        // On site-1 the 409 for a site without e-commerce gives no rows instead of an error.
        Assert.IsEmpty(provider.Read(orders, "site-1", null));
        // The orders read uses the same paging parameters as the collection read.
        Assert.AreEqual("/sites/site-1/orders?offset=0&limit=100", service.Requests.Last().Target);
    }
}
