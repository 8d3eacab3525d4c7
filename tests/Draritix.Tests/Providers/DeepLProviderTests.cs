/*
 * Tests of the DeepL provider, reached through the connection manager by its registered name. Open
 * registers the subclass under "DeepL", instantiates it, makes it the active connection provider,
 * points it at the loopback service with a key, sets a budget of 1000 billed characters and then
 * checks the URLs. Read resolves a table's fields, builds their walk infos by reflection and runs
 * the provider's one-partition fetch, so each test can assert both the rows and the requests the
 * service recorded. The tests cover the table list, a translation POST, a GET keyed by job id, a
 * refusal before any request, and an error message passed through from the service.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.DeepL;
using Draritix.Data.Providers.OData;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The DeepL provider, registered and instantiated by name as the program does, against a loopback stand-in of the API
/// (its base URL points at the stand-in, its key is the connection's). The rows are read behind the select's checks
/// with the per-partition reader of the provider, as the fetch joins them.
/// </summary>
[TestClass]
public class DeepLProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(DeepLProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(DeepLProviderTests));

    /// <summary>
    /// The provider with the stand-in as its API and the key of the connection.
    /// </summary>
    public sealed class LoopbackDeepLProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : DeepLProvider(owner, executionOptions, sqlExecutionStep)
    {
        /// <summary>
        /// Sets the API base URL and the key, which is kept as the Password; the translate test
        /// expects that key after "DeepL-Auth-Key " in the Authorization header.
        /// </summary>
        internal void UseService(string url, string key)
        {
            SetApiBaseUrl(owner, executionOptions, url);
            Password = key;
        }

        /// <summary>
        /// Single throws unless exactly one definition matches both the schema and the table name,
        /// so a missing or renamed table fails here rather than inside the fetch.
        /// </summary>
        internal ODataObjectDefinition Table(string schemaName, string tableName)
            => (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.SchemaName == schemaName && o.TableName == tableName);

        /// <summary>
        /// The rows of the table function for the parameters, read as the fetch reads one partition.
        /// </summary>
        internal List<NamedArray> Read(ODataObjectDefinition table, ParameterList parameters)
        {
            // The fields are resolved by the table's fully qualified name, and this one collection
            // feeds both the walk info list and the fetch.
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, table.GetFullQualifiedName(owner, executionOptions, null));
            // The type is looked up by name in the assembly of JsonWalkInfo and its method is
            // invoked with a null target, so it must be static; if either lookup returns null, the
            // next member access throws a NullReferenceException.
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            // The table's select URL is passed as is, with the parameters and no query object;
            // ToList runs the whole enumeration inside Read, so every request is recorded before
            // the test asserts.
            return FetchDataOnePartition(owner, executionOptions, table.ServiceUrlForSelect, null, table.BasePath, walkInfos,
                table, fields, null, parameters, null, null, null, NamedArrayPool.NoPooling).ToList();
        }
    }

    private static LoopbackDeepLProvider Open(LoopbackService service)
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["DeepL"] = typeof(LoopbackDeepLProvider) }));
        var provider = (LoopbackDeepLProvider)connectionManager.InstantiateProvider(owner, executionOptions, "DeepL");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        // The service checks this exact key in the Authorization header.
        provider.UseService(service.Url, "key-1:fx");
        // The budget of billed characters is 0 until the connection sets one.
        provider.ProviderAttributes.Single(a => a.Code == "max-billed-characters").SetValue(owner, executionOptions, null, provider.Manager, 1000L, ProviderAttributeNewValueOrigin.ConnectionString);
        // CheckUrls runs last, after the base URL, the key and the budget are all in place.
        provider.CheckUrls(owner, executionOptions, null);

        return provider;
    }

    /// <summary>
    /// The translate test expects "text" to arrive as a one-element JSON array and "target_lang" as
    /// a plain string.
    /// </summary>
    private static ParameterList Text(string text, string targetLanguage)
    {
        var parameters = new ParameterList(2);
        parameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "text", "string", text));
        parameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "target_lang", "string", targetLanguage));

        return parameters;
    }

    [TestMethod]
    public void ListsItsTablesAndTranslatesTheTextOfItsParameters()
    {
        // The handler ignores the request and always returns one translation; billed_characters 12
        // is read back as the long 12L.
        using var service = new LoopbackService(_ => (200, "application/json",
            """{"translations":[{"detected_source_language":"EN","text":"Goedemorgen","billed_characters":12}]}"""));
        LoopbackDeepLProvider provider = Open(service);

        // IsSubsetOf lets the provider list more tables than these; each name is built as
        // schema.table.
        CollectionAssert.IsSubsetOf(new[] { "Translate.TranslationsByText", "Translate.TranslationsByTextList", "Write.TextCorrectionsByText", "Documents.DocumentStatusesByDocumentId", "StyleRules.StyleRuleLists", "Admin.DeveloperKeys" },
            provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.SchemaName + "." + o.TableName).ToArray());

        NamedArray row = provider.Read(provider.Table("Translate", "TranslationsByText"), Text("Good morning", "NL")).Single();

        // The JSON field "text" comes back in the column translated_text.
        Assert.AreEqual("Goedemorgen", row["translated_text"]);
        Assert.AreEqual("EN", row["detected_source_language"]);
        Assert.AreEqual(12L, row["billed_characters"]);
        // Single also asserts that the read sent exactly one request.
        LoopbackRequest request = service.Requests.Single();
        Assert.AreEqual("POST /v2/translate HTTP/1.1", request.RequestLine);
        Assert.AreEqual("DeepL-Auth-Key key-1:fx", request.Headers["Authorization"]);
        StringAssert.Contains(request.Body, "\"text\":[\"Good morning\"]");
        StringAssert.Contains(request.Body, "\"target_lang\":\"NL\"");
    }

    [TestMethod]
    public void TheSegmentsOfAQualityEvaluationCarryItsJobId()
    {
        using var service = new LoopbackService(_ => (200, "application/json",
            """{"job_id":"job-1","status":"done","segments":[{"segment_index":0,"segment_score":90,"source":"Hallo","target":"Hello","errors":[]}]}"""));
        LoopbackDeepLProvider provider = Open(service);
        var parameters = new ParameterList(1);
        parameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "job_id", "string", "job-1"));

        // The job_id parameter ends up in both the request path and the row, even though each
        // segment in the response lacks a job_id of its own.
        NamedArray row = provider.Read(provider.Table("Documents", "QualityEvaluationSegmentsByJobId"), parameters).Single();

        Assert.AreEqual("job-1", row["job_id"]);
        Assert.AreEqual("GET /v1/quality-evaluations/job-1 HTTP/1.1", service.Requests.Single().RequestLine);
    }

    [TestMethod]
    public void ATextBeyondTheBudgetOfBilledCharactersIsRefusedBeforeAnyRequest()
    {
        using var service = new LoopbackService(_ => (200, "application/json", "{}"));
        LoopbackDeepLProvider provider = Open(service);

        // The text is 1001 characters, one more than the budget of 1000 set in Open; ThrowsExactly
        // rejects subclasses of ValidationException.
        var refusal = Assert.ThrowsExactly<ValidationException>(() => provider.Read(provider.Table("Translate", "TranslationsByText"), Text(new string('a', 1001), "NL")));

        Assert.AreEqual("itgendpl031", refusal.MessageCode);
        // No request was recorded, so the budget check runs before any HTTP call.
        Assert.IsEmpty(service.Requests);
    }

    [TestMethod]
    public void ARefusedRequestGivesTheProvidersMessage()
    {
        using var service = new LoopbackService(_ => (400, "application/json", """{"message":"Value for 'target_lang' not supported."}"""));
        LoopbackDeepLProvider provider = Open(service);

        // Assert.Throws accepts any type derived from Exception, so only the message is pinned: it
        // must contain the service's own text.
        var refusal = Assert.Throws<Exception>(() => provider.Read(provider.Table("Translate", "TranslationsByText"), Text("Good morning", "XX")));

        StringAssert.Contains(refusal.Message, "Value for 'target_lang' not supported.");
    }
}
