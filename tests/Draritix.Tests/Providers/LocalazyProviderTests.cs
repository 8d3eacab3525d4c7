using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Localazy;
using Draritix.Data.Providers.OData;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The Localazy provider, registered and instantiated by name as the program does, against a loopback stand-in of the
/// API (its api-url points at the stand-in). A select needs a licence that nothing grants here, so the rows are read
/// behind that check with the request URL and the per-partition reader, as the fetch joins them.
/// </summary>
[TestClass]
public class LocalazyProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(LocalazyProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(LocalazyProviderTests));

    /// <summary>
    /// The Localazy provider with the stand-in as its API and the token of the connection.
    /// </summary>
    public sealed class LoopbackLocalazyProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : LocalazyProvider(owner, executionOptions, sqlExecutionStep)
    {
        internal void UseService(string url, string token)
        {
            SetApiBaseUrl(owner, executionOptions, url);
            Password = token;
        }

        /// <summary>
        /// The rows of the table for the parameters, read as the fetch reads one partition.
        /// </summary>
        internal (string Url, List<NamedArray> Rows) Read(string tableName, ParameterList parameters)
        {
            // Single throws unless exactly one metadata object has this table name.
            var table = (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == tableName);
            string name = table.GetFullQualifiedName(owner, executionOptions, null);
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, name);
            // Looks up ParameterTreeBuilder by its full name in the assembly of JsonWalkInfo and
            // invokes its static GetJsonWalkInfoList on the fields. A missing type or method ends
            // in a NullReferenceException.
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            // The query object is null, so only the parameters shape the URLs; urls.Single() below
            // requires that they give exactly one.
            GetServerSideFilters(owner, executionOptions, null, name, name, table, fields, null, parameters, table.ServiceUrlForSelect, out _, out string[] urls);

            return (urls.Single(), FetchDataOnePartition(owner, executionOptions, urls.Single(), null, table.BasePath, walkInfos,
                table, fields, null, parameters, null, null, null, NamedArrayPool.NoPooling).ToList());
        }
    }

    private static LoopbackLocalazyProvider Open(LoopbackService service)
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["Localazy"] = typeof(LoopbackLocalazyProvider) }));
        // The cast holds because the registration above maps Localazy to LoopbackLocalazyProvider.
        var provider = (LoopbackLocalazyProvider)connectionManager.InstantiateProvider(owner, executionOptions, "Localazy");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        provider.UseService(service.Url, "token-1");
        provider.CheckUrls(owner, executionOptions, null);

        return provider;
    }

    [TestMethod]
    public void ListsItsTablesAndReadsTheLanguagesOfEachProjectWithItsToken()
    {
        using var service = new LoopbackService(_ => (200, "application/json",
            """[{"id":"p1","name":"App","slug":"app","languages":[{"id":"l1","code":"nl","name":"Dutch","active":10},{"id":"l2","code":"de","name":"German","active":7}]},{"id":"p2","name":"Site","slug":"site","languages":[{"id":"l3","code":"fr","name":"French","active":3}]}]"""));
        LoopbackLocalazyProvider provider = Open(service);

        CollectionAssert.IsSubsetOf(new[] { "Projects", "ProjectLanguages", "ProjectWebhooksByProjectId", "ImportFormats" },
            provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.TableName).ToArray());

        (string url, List<NamedArray> rows) = provider.Read("ProjectLanguages", null);

        Assert.AreEqual("/projects?organization=true&languages=true", url);
        // Each language becomes its own row, giving three rows in the order of the projects and
        // their languages.
        CollectionAssert.AreEqual(new object[] { "nl", "de", "fr" }, rows.Select(r => r["code"]).ToArray());
        // Each language row carries the id of its project, so p1 appears twice.
        CollectionAssert.AreEqual(new object[] { "p1", "p1", "p2" }, rows.Select(r => r["project_id"]).ToArray());
        // Single means that Open and the metadata listing sent no request, leaving the read as the
        // only one.
        Assert.AreEqual("GET /projects?organization=true&languages=true HTTP/1.1", service.Requests.Single().RequestLine);
        Assert.AreEqual("Bearer token-1", service.Requests.Single().Headers["Authorization"]);
    }

    [TestMethod]
    public void ReadsTheWebhooksOfTheProjectOfItsParameter()
    {
        using var service = new LoopbackService(_ => (200, "application/json",
            """{"enabled":true,"items":[{"id":"w1","enabled":true,"url":"https://example.test/hook","description":"CI"}]}"""));
        LoopbackLocalazyProvider provider = Open(service);
        var parameters = new ParameterList();
        // The id parameter p1 becomes a path segment of the URL, as the next assertion shows.
        parameters.Add(owner, executionOptions, "id", "string", "p1");

        (string url, List<NamedArray> rows) = provider.Read("ProjectWebhooksByProjectId", parameters);

        Assert.AreEqual("/projects/p1/webhooks", url);
        Assert.AreEqual("https://example.test/hook", rows.Single()["url"]);
        Assert.AreEqual("GET /projects/p1/webhooks HTTP/1.1", service.Requests.Single().RequestLine);
    }

    [TestMethod]
    public void AnUnauthorizedAnswerGivesTheProvidersMessage()
    {
        using var service = new LoopbackService(_ => (401, "application/json", """{"success":false,"error":"Unauthorized","code":401}"""));
        LoopbackLocalazyProvider provider = Open(service);

        // Assert.Throws also accepts types derived from Exception, so any refusal type passes as
        // long as its message names the status.
        var refusal = Assert.Throws<Exception>(() => provider.Read("Projects", null));

        StringAssert.Contains(refusal.Message, "401");
    }
}
