/*
 * Tests the Knack provider over a LoopbackService. Open registers a subclass by name that
 * redirects the API base URL in CheckUrls. It then merges the application id and API key, marks
 * the provider opened and runs its after-open step, which reads the application and turns its
 * objects into tables. Read reaches the non-public filter and per-partition methods of
 * JsonProviderFromHttpBase through reflection and passes the URL produced by the filter step to
 * the reader. The tests check the table list, a filtered read, the headers sent, and how an error
 * answer surfaces.
 */
using System.Reflection;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Knack;
using Draritix.Data.Providers.OData;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The Knack provider, registered and instantiated by its name as the program does, against a loopback stand-in of the
/// Knack API that the test starts: the open reads the application, whose objects become its tables, and the records of
/// an object are its rows. A select needs a licence that nothing grants here, so the rows are read behind that check,
/// as the fetch reads one partition.
/// </summary>
[TestClass]
public class KnackProviderTests
{
    /// <summary>
    /// Shared by every test in the class and passed into each provider call.
    /// </summary>
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(KnackProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(KnackProviderTests));

    /// <summary>
    /// The Knack provider with the stand-in as its API.
    /// </summary>
    public sealed class LoopbackKnackProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : KnackProvider(owner, executionOptions, sqlExecutionStep)
    {
        /// <summary>
        /// CheckUrls reads this, so Open sets it before calling CheckUrls.
        /// </summary>
        internal static string BaseUrl;

        public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // The base runs first and the API URL is set after it, so the base's own URL does not
            // replace the loopback one.
            base.CheckUrls(owner, executionOptions, sqlExecutionStep);
            SetApiBaseUrl(owner, executionOptions, BaseUrl);
        }
    }

    /// <summary>
    /// The application has one object, key object_1 named Customers, with two text fields; the
    /// tests expect that key in the records path.
    /// </summary>
    private const string Application = """
        {"application":{"name":"Shop","objects":[{"key":"object_1","name":"Customers","identifier":"field_1","inflections":{"singular":"Customer","plural":"Customers"},
          "fields":[{"key":"field_1","name":"Name","type":"short_text"},{"key":"field_2","name":"Email","type":"short_text"}]}],"scenes":[],"counts":{"object_1":2}}}
        """;

    private static KnackProvider Open(LoopbackService service)
    {
        // The "/v1" suffix matches the paths the tests expect, /v1/applications/ and /v1/objects/.
        LoopbackKnackProvider.BaseUrl = service.Url + "/v1";

        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["Knack"] = typeof(LoopbackKnackProvider) }));
        var provider = (KnackProvider)connectionManager.InstantiateProvider(owner, executionOptions, "Knack");

        var attributes = new ConnectionStringAttributes(owner, executionOptions);
        // These values come back as app1 in /v1/applications/app1 and as the
        // X-Knack-Application-Id and X-Knack-REST-API-Key headers asserted in the first test.
        attributes.AddOrReplace(owner, executionOptions, "application-id", "app1", nameof(KnackProviderTests), nameof(KnackProviderTests), false);
        attributes.AddOrReplace(owner, executionOptions, "api-key", "key1", nameof(KnackProviderTests), nameof(KnackProviderTests), false);
        provider.ProviderAttributes.MergeSettings(owner, executionOptions, null, connectionManager, attributes, ProviderAttributeNewValueOrigin.ConnectionString, true);
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);

        // CheckUrls must come before OnAfterOpen so that the application request goes to the
        // loopback URL.
        provider.CheckUrls(owner, executionOptions, null);
        // As the program's open: the provider counts as opened before its after-open steps.
        typeof(GenericProvider).GetProperty(nameof(GenericProvider.IsOpened))!.SetValue(provider, true);
        // This step sends the application request, which is why it is the first request the
        // service records.
        provider.OnAfterOpen(owner, executionOptions, null, "log on");

        return provider;
    }

    /// <summary>
    /// The rows of the table as the fetch reads one partition, with the filters of the query.
    /// </summary>
    private static List<NamedArray> Read(KnackProvider provider, string tableName, QueryObject queryObject)
    {
        ObjectDefinition table = provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == tableName);
        string name = table.GetFullQualifiedName(owner, executionOptions, null);
        // Reflection is needed because these base methods are not public and this static helper is
        // outside the provider's class hierarchy.
        var fields = (JsonDatabaseColumnDefinitionCollection)typeof(JsonProviderFromHttpBase).GetMethod("GetFieldsForObject", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(provider, [owner, executionOptions, null, name]);
        var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
            .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);
        // The arguments are kept in an array because reflection writes out parameters back into
        // it: slot 10 receives the client-side filters and slot 11 the request URLs.
        var filterArguments = new object[] { owner, executionOptions, null, name, name, table, fields, queryObject, new ParameterList(), ((ODataObjectDefinition)table).ServiceUrlForSelect, null, null };
        typeof(JsonProviderFromHttpBase).GetMethod("GetServerSideFilters", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(provider, filterArguments);
        // Single requires the filter step to have built exactly one URL.
        var rows = (IEnumerable<NamedArray>)typeof(JsonProviderFromHttpBase).GetMethod("FetchDataOnePartition", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(provider, [owner, executionOptions, ((string[])filterArguments[11]).Single(), "DEFAULT", ((ODataObjectDefinition)table).BasePath, walkInfos, table, fields, queryObject, new ParameterList(), null, null, null, NamedArrayPool.NoPooling]);

        return rows.ToList();
    }

    [TestMethod]
    public void ListsTheObjectsOfTheApplicationAndReadsTheRecordsOfOneWithAFilter()
    {
        // The application path gets Application, and any other target gets one page of two
        // records, so the answer does not depend on the filter.
        using var service = new LoopbackService(request => (200, "application/json", request.Target.StartsWith("/v1/applications/")
            ? Application
            : """{"total_pages":1,"current_page":1,"total_records":2,"records":[{"id":"r1","field_1_raw":"Ann","field_2_raw":"ann@example.com"},{"id":"r2","field_1_raw":"Bob","field_2_raw":"bob@example.com"}]}"""));
        KnackProvider provider = Open(service);

        CollectionAssert.Contains(provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.TableName).ToArray(), "Customers");

        ObjectDefinition customers = provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == "Customers");
        var name = new JsonDatabaseColumnDefinition(owner, executionOptions, customers.GetFields(owner, executionOptions, null).Fields.Single(c => c.Name == "Name"));
        List<NamedArray> rows = Read(provider, "Customers", new QueryObject(owner, executionOptions, new SimpleFilter(owner, executionOptions, name, CompareOperator.Equals, "Bob")));

        // Because both records are returned whatever the filter, the test asserts only that r2 is
        // present; its record_id comes from "id" and Email from field_2_raw.
        CollectionAssert.Contains(rows.Select(r => r["record_id"]).ToArray(), "r2");
        Assert.AreEqual("bob@example.com", rows.Single(r => (string)r["record_id"] == "r2")["Email"]);
        // The first request reads the application whose id came from the merged attributes.
        Assert.AreEqual("GET /v1/applications/app1 HTTP/1.1", service.Requests[0].RequestLine);
        // The last request reads the records of object_1.
        StringAssert.StartsWith(service.Requests.Last().Target, "/v1/objects/object_1/records");
        Assert.AreEqual("app1", service.Requests.Last().Headers["X-Knack-Application-Id"]);
        Assert.AreEqual("key1", service.Requests.Last().Headers["X-Knack-REST-API-Key"]);
    }

    [TestMethod]
    public void AnErrorAnswerOfKnackFailsTheReadAndGivesItsMessages()
    {
        const string Refusal = """{"errors":[{"message":"Invalid filter","field":"field_1"}]}""";
        // Every target other than the application path gets a 400 with an errors array.
        using var service = new LoopbackService(request => request.Target.StartsWith("/v1/applications/")
            ? (200, "application/json", Application)
            : (400, "application/json", Refusal));
        KnackProvider provider = Open(service);

        // Assert.Throws accepts derived exception types; the text must carry the HTTP status.
        StringAssert.Contains(Assert.Throws<Exception>(() => Read(provider, "Customers", new QueryObject())).ToString(), "(HTTP 400)");

        // The errors of the answer, as the provider maps them.
        Exception error = provider.GetErrorFromResponseContent(owner, executionOptions, null, Refusal, null, null, null, null, null, "/objects/object_1/records", DateTime.UtcNow).GetException(owner, executionOptions, null);
        // The mapped error keeps the service's own message.
        StringAssert.Contains(error.ToString(), "Invalid filter");
    }
}
