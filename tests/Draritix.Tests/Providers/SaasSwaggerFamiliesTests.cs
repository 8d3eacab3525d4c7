using System.Reflection;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger.Http;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// 021's SaaS families on the Swagger HTTP base: each is registered and instantiated by its name as the program
/// does (the program's registration of the data core), reads its tables from the OpenAPI specification of the setting swagger-specification-file and its rows from a
/// loopback stand-in of the service at the setting api-url. The fetch needs the licensed module DraritixSqlSelect, which no
/// licence grants here: the rows are read behind that check, as the fetch reads one partition.
/// </summary>
[TestClass]
public class SaasSwaggerFamiliesTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(SaasSwaggerFamiliesTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(SaasSwaggerFamiliesTests));

    /// <summary>
    /// The provider of the name, opened with the specification and the URL of the stand-in (and other settings).
    /// </summary>
    internal static SwaggerHttpProvider Open(string name, string specification, string url, string folder, params (string Key, object Value)[] settings)
        => OpenConfigured(Configure(name, specification, url, folder, settings));

    /// <summary>
    /// The provider of the name with the specification, the URL of the stand-in and the other settings, not yet opened.
    /// </summary>
    internal static SwaggerHttpProvider Configure(string name, string specification, string url, string folder, params (string Key, object Value)[] settings)
    {
        string specificationPath = Path.Combine(folder, "specification.json");
        File.WriteAllText(specificationPath, specification);

        var connectionManager = new ConnectionManager(owner, executionOptions);
        Draritix.Data.Core.Providers.Providers.Register(owner, executionOptions, null, connectionManager, false, null);
        var provider = (SwaggerHttpProvider)connectionManager.InstantiateProvider(owner, executionOptions, name);

        var attributes = new ConnectionStringAttributes(owner, executionOptions);
        foreach ((string key, object value) in settings.Append(("swagger-specification-file", specificationPath)).Append(("api-url", url)))
        {
            attributes.AddOrReplace(owner, executionOptions, key, value, nameof(SaasSwaggerFamiliesTests), nameof(SaasSwaggerFamiliesTests), false);
        }

        provider.ProviderAttributes.MergeSettings(owner, executionOptions, null, connectionManager, attributes, ProviderAttributeNewValueOrigin.ConnectionString, true);
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);

        return provider;
    }

    /// <summary>
    /// The configured provider, opened as the program opens it.
    /// </summary>
    internal static SwaggerHttpProvider OpenConfigured(SwaggerHttpProvider provider)
    {
        provider.SetOAuthToken(owner, executionOptions, new OAuthToken(owner, executionOptions, "token-of-the-connection", OAuthTokenType.AccessToken, null, null, null, null, provider));
        // As the program's open: the provider counts as opened before its after-open steps.
        typeof(GenericProvider).GetProperty(nameof(GenericProvider.IsOpened))!.SetValue(provider, true);
        provider.OnAfterOpen(owner, executionOptions, null, "log on");

        return provider;
    }

    /// <summary>
    /// The names of the tables of the provider.
    /// </summary>
    internal static string[] Tables(SwaggerHttpProvider provider)
        => provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.TableName).ToArray();

    /// <summary>
    /// The rows of the table as the fetch reads one partition, with the filters and parameters of the query.
    /// </summary>
    internal static List<NamedArray> Read(SwaggerHttpProvider provider, string tableName, QueryObject queryObject = null, ParameterList parameters = null, string partitionCode = "DEFAULT")
    {
        ObjectDefinition table = provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == tableName);
        string name = table.GetFullQualifiedName(owner, executionOptions, null);
        var fields = (JsonDatabaseColumnDefinitionCollection)typeof(JsonProviderFromHttpBase).GetMethod("GetFieldsForObject", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(provider, [owner, executionOptions, null, name]);
        var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
            .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);
        var rows = (IEnumerable<NamedArray>)typeof(JsonProviderFromHttpBase).GetMethod("FetchDataOnePartition", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(provider, [owner, executionOptions, null, partitionCode, ((ODataObjectDefinition)table).BasePath, walkInfos, table, fields, queryObject ?? new QueryObject(), parameters ?? new ParameterList(), null, null, null, NamedArrayPool.NoPooling]);

        return rows.ToList();
    }

    /// <summary>
    /// A filter on a column of the table.
    /// </summary>
    internal static QueryObject Filter(SwaggerHttpProvider provider, string tableName, string column, CompareOperator compareOperator, object value)
    {
        ObjectDefinition table = provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == tableName);
        var field = new JsonDatabaseColumnDefinition(owner, executionOptions, table.GetFields(owner, executionOptions, null).Fields.Single(c => c.Name == column));

        return new QueryObject(owner, executionOptions, new SimpleFilter(owner, executionOptions, field, compareOperator, value));
    }

    /// <summary>
    /// The exception of the call, with its inner exceptions, as text.
    /// </summary>
    internal static string Failure(Action action)
    {
        try
        {
            action();
        }
        catch (Exception exception)
        {
            return exception.ToString();
        }

        Assert.Fail("The call did not fail.");
        return null;
    }

    /// <summary>
    /// A specification with one GET operation at the path, its query parameters, and items of the properties.
    /// </summary>
    internal static string Specification(string path, string operationId, string tag, string[] queryParameters, string itemsWrapper, params string[] properties)
    {
        string parameters = string.Join(",", queryParameters.Select(p => $$"""{ "name": "{{p}}", "in": "query", "required": false, "schema": { "type": "string" } }"""));
        string item = $$"""{ "type": "object", "properties": { {{string.Join(",", properties.Select(p => p.Split(':')).Select(p => $$""" "{{p[0]}}": { "type": "{{p[1]}}" } """))}} } }""";
        string schema = itemsWrapper == null ? $$"""{ "type": "array", "items": {{item}} }""" : $$"""{ "type": "object", "properties": { "{{itemsWrapper}}": { "type": "array", "items": {{item}} } } }""";

        return $$"""
            {
              "openapi": "3.0.1",
              "info": { "title": "Service", "version": "1.0" },
              "paths": {
                "{{path}}": {
                  "get": {
                    "operationId": "{{operationId}}",
                    "tags": [ "{{tag}}" ],
                    "parameters": [ {{parameters}} ],
                    "responses": { "200": { "description": "OK", "content": { "application/json": { "schema": {{schema}} } } } }
                  }
                }
              }
            }
            """;
    }

    private static string folder;

    [TestInitialize]
    public void CreateFolder() => folder = Directory.CreateTempSubdirectory("draritix-saas-swagger").FullName;

    [TestCleanup]
    public void DeleteFolder() => Directory.Delete(folder, true);

    /// <summary>
    /// GitLab: the projects of the search parameter, page by page as the Link header of the service names the next page;
    /// an unknown path (404) fails the read with the service's answer.
    /// </summary>
    [TestMethod]
    public void GitLabListsItsTablesAndReadsProjectsOfASearch()
    {
        using var service = new LoopbackService(request => request.Target.Contains("search=alpha")
            ? (200, "application/json", """[ { "id": 1, "name": "alpha-api" }, { "id": 2, "name": "alpha-web" } ]""")
            : (404, "application/json", """{ "message": "404 Project Not Found" }"""));
        SwaggerHttpProvider provider = Open("GitLab", Specification("/api/v4/projects", "getApiV4Projects", "Projects", ["search"], null, "id:integer", "name:string"), service.Url, folder);

        string table = Tables(provider).Single();
        var parameters = new ParameterList();
        parameters.Add(owner, executionOptions, "search", "string", "alpha");

        CollectionAssert.AreEqual(new object[] { "alpha-api", "alpha-web" }, Read(provider, table, null, parameters).Select(r => r["name"]).ToArray());
        StringAssert.StartsWith(service.Requests.Single().RequestLine, "GET /api/v4/projects?search=alpha");

        StringAssert.Contains(Failure(() => Read(provider, table)), "404");
    }

    /// <summary>
    /// Autotask: the query of a table is sent as the filter model of the service in the body of a POST (a SQL filter as
    /// its condition, an IN of more than 500 values as their range, none as "exist" on the id); an error of the service
    /// is given the provider's own message code.
    /// </summary>
    [TestMethod]
    public void AutotaskListsItsTablesAndReadsTicketsWithAFilter()
    {
        using var service = new LoopbackService(request => request.Body.Contains("\"eq\"") || request.Body.Contains("\"gte\"")
            ? (200, "application/json", """{ "items": [ { "id": 7, "title": "Printer" } ], "pageDetails": { "count": 1, "nextPageUrl": null } }""")
            : (500, "application/json", """{ "errors": [ "The logged in Resource does not have the adequate permissions to query this entity type." ] }"""));
        SwaggerHttpProvider provider = Open("Autotask", Specification("/V1.0/Tickets/query", "getV1.0TicketsQuery", "Tickets", ["search"], "items", "id:integer", "title:string"), service.Url, folder, ("download-error-500-internal-server-error-max-tries", 1));

        CollectionAssert.Contains(Tables(provider), "Tickets");

        List<NamedArray> rows = Read(provider, "Tickets", Filter(provider, "Tickets", "id", CompareOperator.Equals, 7L));

        Assert.AreEqual("Printer", rows.Single()["title"]);
        LoopbackRequest request = service.Requests.Single();
        StringAssert.StartsWith(request.RequestLine, "POST /V1.0/Tickets/query");
        Assert.AreEqual("{\"filter\":[{\"op\":\"and\",\"items\":[{\"op\":\"eq\",\"field\":\"id\",\"value\":7}]}]}", request.Body.Replace(" ", ""));

        // More than 500 values in an IN are sent as the range of their smallest and largest (the service refuses more
        // than 500 conditions).
        string[] titles = Enumerable.Range(0, 501).Select(i => $"t{i:000}").Reverse().ToArray();
        Read(provider, "Tickets", Filter(provider, "Tickets", "title", CompareOperator.In, titles));
        Assert.AreEqual("{\"filter\":[{\"op\":\"and\",\"items\":[{\"op\":\"and\",\"items\":[{\"op\":\"gte\",\"field\":\"title\",\"value\":\"t000\"},{\"op\":\"lte\",\"field\":\"title\",\"value\":\"t500\"}]}]}]}", service.Requests.Last().Body.Replace(" ", ""));

        StringAssert.Contains(Failure(() => Read(provider, "Tickets")), "itgenatr014");
        StringAssert.Contains(service.Requests.Last().Body.Replace(" ", ""), "{\"op\":\"exist\",\"field\":\"id\"}");
    }

    /// <summary>
    /// Discourse: the table of an operation is named without the "get" and ".json" of its operation (getTags.json gives
    /// Tags), and its rows (the elements of the tags array of the answer) are read page by page as long as the answer
    /// announces more (load_more_tags) and the list of the page is not empty; the next page keeps the path of the request.
    /// </summary>
    [TestMethod]
    public void DiscourseListsItsTablesAndReadsTagsPageByPage()
    {
        using var service = new LoopbackService(request => request.Target.Contains("page=1")
            ? (200, "application/json", """{ "tags": [ { "id": "b", "text": "beta" } ], "load_more_tags": "/tags?page=2" }""")
            : request.Target.Contains("page=2")
                ? (200, "application/json", """{ "tags": [], "load_more_tags": "/tags?page=3" }""")
                : (200, "application/json", """{ "tags": [ { "id": "a", "text": "alpha" } ], "load_more_tags": "/tags?page=1" }"""));
        SwaggerHttpProvider provider = Open("Discourse", Specification("/tags.json", "getTags.json", "Tags", [], "tags", "id:string", "text:string"), service.Url, folder);

        CollectionAssert.AreEqual(new[] { "Tags" }, Tables(provider));

        CollectionAssert.AreEqual(new object[] { "alpha", "beta" }, Read(provider, "Tags").Select(r => r["text"]).ToArray());
        CollectionAssert.AreEqual(new[] { "/tags.json", "/tags.json?page=1", "/tags.json?page=2" }, service.Requests.Select(r => r.Target).ToArray());
    }

    /// <summary>
    /// Visma eAccounting: the open reads the company settings of the signed-in user (its company number names the data
    /// container); the table of an operation is named without its "getV2" and its rows are read with the query parameter;
    /// the error code of the service (3000: an object that does not exist) gives the provider's own message code.
    /// </summary>
    [TestMethod]
    public void VismaEAccountingListsItsTablesAndReadsCustomersOfAFilter()
    {
        using var service = new LoopbackService(request => request.Target switch
        {
            "/v2/companysettings" => (200, "application/json", """{ "Name": "Bakkerij Jansen", "Email": "info@example.org", "CorporateIdentityNumber": "12345678" }"""),
            "/v2/customers?filter=Jansen" => (200, "application/json", """[ { "Id": "c1", "Name": "Jansen" } ]"""),
            _ => (404, "application/json", """{ "ErrorCode": 3000, "DeveloperErrorMessage": "The customer does not exist.", "ErrorId": "e1" }"""),
        });
        SwaggerHttpProvider provider = Open("VismaEAccounting", Specification("/v2/customers", "getV2Customers", "Customers", ["filter"], null, "Id:string", "Name:string"), service.Url + "/", folder);

        Assert.AreEqual("/v2/companysettings", service.Requests.First().Target);
        Assert.AreEqual(service.Url + "/12345678", provider.DataContainerId);
        CollectionAssert.AreEqual(new[] { "Customers" }, Tables(provider));

        var parameters = new ParameterList();
        parameters.Add(owner, executionOptions, "filter", "string", "Jansen");
        Assert.AreEqual("Jansen", Read(provider, "Customers", null, parameters).Single()["Name"]);

        StringAssert.Contains(Failure(() => Read(provider, "Customers")), "itgenveg006");
    }

    /// <summary>
    /// Simplicate: the table of an operation is named as the provider's map names it (getProjectsProject gives Projects);
    /// its rows are the elements of the data array of the answer, read with the query parameter; a full page (100 rows)
    /// asks for the next one, a shorter page ends the read; a refused key (401) fails the read.
    /// </summary>
    [TestMethod]
    public void SimplicateListsItsTablesAndReadsProjectsPageByPage()
    {
        static string Page(int first, int count) => "{ \"data\": [" + string.Join(",", Enumerable.Range(first, count).Select(i => $$"""{ "id": "p{{i}}", "name": "alpha {{i}}" }""")) + "] }";
        using var service = new LoopbackService(request => !request.Target.Contains("q=alpha")
            ? (401, "application/json", """{ "errors": [ { "message": "Unauthorized" } ] }""")
            : (200, "application/json", request.Target.Contains("offset=100") ? Page(100, 1) : Page(0, 100)));
        SwaggerHttpProvider provider = Open("Simplicate", Specification("/projects/project", "getProjectsProject", "Projects", ["q"], "data", "id:string", "name:string"), service.Url, folder);

        CollectionAssert.AreEqual(new[] { "Projects" }, Tables(provider));
        var parameters = new ParameterList();
        parameters.Add(owner, executionOptions, "q", "string", "alpha");
        var rows = Read(provider, "Projects", null, parameters);
        Assert.AreEqual(101, rows.Count);
        CollectionAssert.AreEqual(new[] { "0", "100" }, service.Requests.Select(r => System.Web.HttpUtility.ParseQueryString(new Uri(service.Url + r.Target).Query)["offset"]).ToArray());

        StringAssert.Contains(Failure(() => Read(provider, "Projects")), "401");
    }

    /// <summary>
    /// Visma.net: each page asks for pageSize rows at pageNumber (from 1); the rows of an array answer whose first record
    /// carries the metadata are followed by the next page while a page is full, and a short page ends the read; a refused
    /// token (401) fails the read.
    /// </summary>
    [TestMethod]
    public void VismaNetListsItsTablesAndReadsCustomersPageByPage()
    {
        static string Page(int first, int count) => "[" + string.Join(",", Enumerable.Range(first, count).Select(i => $$"""{ "number": "c{{i}}", "name": "Customer {{i}}", "metadata": { "totalCount": 101 } }""")) + "]";
        using var service = new LoopbackService(request => !request.Target.Contains("name=Customer")
            ? (401, "application/json", """{ "message": "Authorization has been denied for this request." }""")
            : (200, "application/json", request.Target.Contains("pageNumber=2") ? Page(100, 1) : Page(0, 100)));
        SwaggerHttpProvider provider = Open("VismaNet", Specification("/controller/api/v1/customer", "Customer_GetAll", "Customer", ["name", "pageSize", "pageNumber"], null, "number:string", "name:string"), service.Url, folder);

        string table = Tables(provider).Single();
        var parameters = new ParameterList();
        parameters.Add(owner, executionOptions, "name", "string", "Customer");

        Assert.AreEqual(101, Read(provider, table, null, parameters).Count);
        CollectionAssert.AreEqual(new[] { "1", "2" }, service.Requests.Select(r => System.Web.HttpUtility.ParseQueryString(new Uri(service.Url + r.Target).Query)["pageNumber"]).ToArray());

        StringAssert.Contains(Failure(() => Read(provider, table)), "401");
    }

    /// <summary>
    /// LeadDesk: the table of an operation is named without its "Get"; its rows are the elements of the _embedded array of
    /// the answer, read in one page of pageSize rows without a partition (the service lists none); a refused token (401)
    /// fails the read with the service's description.
    /// </summary>
    [TestMethod]
    public void LeadDeskListsItsTablesAndReadsCallsOfAFilter()
    {
        using var service = new LoopbackService(request => request.Target.Contains("agent=7")
            ? (200, "application/json", """{ "_embedded": [ { "id": 1, "number": "+31201234567" }, { "id": 2, "number": "+31207654321" } ] }""")
            : (401, "application/json", """{ "error": "invalid_token", "error_description": "The access token is invalid." }"""));
        SwaggerHttpProvider provider = Open("LeadDesk", Specification("/calls", "GetCalls", "Calls", ["agent", "pageSize"], "_embedded", "id:integer", "number:string"), service.Url, folder);

        CollectionAssert.AreEqual(new[] { "Calls" }, Tables(provider));
        var parameters = new ParameterList();
        parameters.Add(owner, executionOptions, "agent", "string", "7");

        CollectionAssert.AreEqual(new object[] { "+31201234567", "+31207654321" }, Read(provider, "Calls", null, parameters, null).Select(r => r["number"]).ToArray());

        StringAssert.Contains(Failure(() => Read(provider, "Calls", null, null, null)), "The access token is invalid.");
        StringAssert.Contains(service.Requests.First().Target, "pageSize=1000");
    }

    /// <summary>
    /// Nextcloud: the open reads the server's capabilities (version 33 or later) and the enabled applications with the
    /// user's app password (basic authentication and the OCS header); the rows of a table are the elements of the data
    /// array of the OCS envelope, read with the search parameter; a refused sign-in (401) fails the read.
    /// </summary>
    [TestMethod]
    public void NextcloudListsItsTablesAndReadsGroupsOfASearch()
    {
        using var service = new LoopbackService(request => request.Target switch
        {
            var t when t.Contains("/cloud/capabilities") => (200, "application/json", """{ "ocs": { "meta": { "statuscode": 200 }, "data": { "version": { "major": 33, "string": "33.0.1" } } } }"""),
            var t when t.Contains("/config/apps") => (200, "application/json", """{ "ocs": { "meta": { "statuscode": 200 }, "data": { "data": [ "provisioning_api" ] } } }"""),
            var t when t.Contains("search=adm") => (200, "application/json", """{ "ocs": { "meta": { "statuscode": 200 }, "data": [ { "id": "admin", "usercount": 2 }, { "id": "admin-readers", "usercount": 5 } ] } }"""),
            _ => (401, "application/json", """{ "ocs": { "meta": { "status": "failure", "statuscode": 997, "message": "Current user is not logged in" }, "data": [] } }"""),
        });
        SwaggerHttpProvider provider = Configure("Nextcloud", Specification("/ocs/v2.php/cloud/groups/details", "getGroupsDetails", "Groups", ["search"], "data", "id:string", "usercount:integer")
            .Replace("""{ "type": "object", "properties": { "data": """, """{ "type": "object", "properties": { "ocs": { "type": "object", "properties": { "data": """).Replace("""} } } } } } }""", """} } } } } } } } }"""), service.Url, folder);
        typeof(GenericProvider).GetMethod("SetUserLogOnCode", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(provider, [owner, executionOptions, "alice"]);
        typeof(GenericProvider).GetProperty(nameof(GenericProvider.Password))!.SetValue(provider, "app-password");
        OpenConfigured(provider);

        string table = Tables(provider).Single();
        var parameters = new ParameterList();
        parameters.Add(owner, executionOptions, "search", "string", "adm");

        CollectionAssert.AreEqual(new object[] { "admin", "admin-readers" }, Read(provider, table, null, parameters).Select(r => r["id"]).ToArray());
        LoopbackRequest request = service.Requests.Single(r => r.Target.Contains("search=adm"));
        Assert.AreEqual("Basic YWxpY2U6YXBwLXBhc3N3b3Jk", request.Headers["Authorization"]);
        Assert.AreEqual("true", request.Headers["OCS-APIRequest"]);

        StringAssert.Contains(Failure(() => Read(provider, table)), "(HTTP 401)");
    }
}
