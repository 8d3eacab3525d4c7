using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.OpenBesluitvorming;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The Open Besluitvorming provider, registered and instantiated by name as the program does, against a loopback
/// stand-in of the platform (its base URL points at the stand-in). The rows are read behind the select's checks with
/// the per-partition reader of the provider, as the fetch joins them.
/// </summary>
[TestClass]
public class OpenBesluitvormingProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(OpenBesluitvormingProviderTests));
    /// <summary>
    /// Both tests and the nested provider use this one owner and these options for every call.
    /// </summary>
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(OpenBesluitvormingProviderTests));

    /// <summary>
    /// The provider with the stand-in as the platform.
    /// </summary>
    public sealed class LoopbackOpenBesluitvormingProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : OpenBesluitvormingProvider(owner, executionOptions, sqlExecutionStep)
    {
        internal void UseService(string url) => SetApiBaseUrl(owner, executionOptions, url);

        /// <summary>
        /// Single throws when no definition, or more than one, has the schema and table name; the
        /// cast expects the metadata to hold ODataObjectDefinition values.
        /// </summary>
        internal ODataObjectDefinition Table(string schemaName, string tableName)
            => (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.SchemaName == schemaName && o.TableName == tableName);

        /// <summary>
        /// The rows of the table for the parameters, read as the fetch reads one partition.
        /// </summary>
        internal List<NamedArray> Read(ODataObjectDefinition table, ParameterList parameters)
        {
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, table.GetFullQualifiedName(owner, executionOptions, null));
            // The builder type and its method are looked up by name in the assembly of
            // JsonWalkInfo; if either is not found, the null-forgiving access throws here.
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            return FetchDataOnePartition(owner, executionOptions, table.ServiceUrlForSelect, null, table.BasePath, walkInfos,
                table, fields, null, parameters, null, null, null, NamedArrayPool.NoPooling).ToList();
        }
    }

    private static LoopbackOpenBesluitvormingProvider Open(LoopbackService service)
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        // The registration maps the name OpenBesluitvorming to the loopback subclass, which is why
        // the cast on the next line holds.
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["OpenBesluitvorming"] = typeof(LoopbackOpenBesluitvormingProvider) }));
        var provider = (LoopbackOpenBesluitvormingProvider)connectionManager.InstantiateProvider(owner, executionOptions, "OpenBesluitvorming");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        provider.UseService(service.Url);
        provider.CheckUrls(owner, executionOptions, null);

        return provider;
    }

    /// <summary>
    /// MeetingById takes its entity id from this single entity_id string parameter.
    /// </summary>
    private static ParameterList EntityId(string entityId)
    {
        var parameters = new ParameterList(1);
        parameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "entity_id", "string", entityId));

        return parameters;
    }

    [TestMethod]
    public void ListsItsTablesAndReadsTheSourcesAndOneMeetingByItsId()
    {
        // Only /api/sources answers the source list; any other target, including the meeting's
        // entity path, answers the meeting object.
        using var service = new LoopbackService(request => (200, "application/json", request.Target switch
        {
            "/api/sources" => """{"sources":[{"key":"houten","label":"Houten","supplier":"ibabs","organizationType":"gemeente","implemented":true,"isAggregate":false,"sourceRef":"ibabs:gemeente:houten"},{"key":"ibabs","label":"iBabs","supplier":"ibabs","organizationType":"verzameling","implemented":true,"isAggregate":true}]}""",
            _ => """{"entityId":"meeting:ibabs:gemeente:houten:7","entityType":"Meeting","title":"Gemeenteraad","organization":"Houten","sortDate":"2026-03-05T19:30:00Z","sourceUrl":"https://houten.example/7"}"""
        }));
        LoopbackOpenBesluitvormingProvider provider = Open(service);

        CollectionAssert.IsSubsetOf(new[] { "Catalog.Sources", "Catalog.SourceStatuses", "Export.Meetings", "Export.ExportChanges", "Search.SearchResults", "Entities.MeetingById", "Files.DocumentPdfById" },
            provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.SchemaName + "." + o.TableName).ToArray());

        List<NamedArray> sources = provider.Read(provider.Table("Catalog", "Sources"), null);
        List<NamedArray> meeting = provider.Read(provider.Table("Entities", "MeetingById"), EntityId("meeting:ibabs:gemeente:houten:7"));

        // Each source's key lands in source_key; the second source has isAggregate true, read as
        // is_aggregate.
        CollectionAssert.AreEqual(new object[] { "houten", "ibabs" }, sources.Select(row => row["source_key"]).ToArray());
        Assert.AreEqual(true, sources[1]["is_aggregate"]);
        Assert.AreEqual("Gemeenteraad", meeting.Single()["title"]);
        Assert.AreEqual("Meeting", meeting.Single()["entity_type"]);
        // The entity id goes into the path percent-encoded, so each colon becomes %3A.
        CollectionAssert.AreEqual(new[] { "/api/sources", "/api/entities/meeting%3Aibabs%3Agemeente%3Ahouten%3A7" }, service.Requests.Select(r => r.Target).ToArray());
    }

    [TestMethod]
    public void AnUnknownIdAnswersNoRowsAndARefusalGivesTheProvidersMessage()
    {
        // Entity paths answer 404 with an error body; every other target answers 400 with a hint.
        using var service = new LoopbackService(request => request.Target.StartsWith("/api/entities/")
            ? (404, "application/json", """{"error":"Not found","code":"not_found","request_id":"r1"}""")
            : (400, "application/json", """{"error":"Unknown parameter","code":"invalid_parameter","hint":"Leave it out.","request_id":"r2"}"""));
        LoopbackOpenBesluitvormingProvider provider = Open(service);

        List<NamedArray> meeting = provider.Read(provider.Table("Entities", "MeetingById"), EntityId("meeting:gone"));
        var refusal = Assert.Throws<Exception>(() => provider.Read(provider.Table("Catalog", "Sources"), null));

        // A 404 for an entity gives no rows rather than an exception.
        Assert.IsEmpty(meeting);
        // The message joins the error and the hint with the status, the code and the request id of
        // the body.
        StringAssert.Contains(refusal.Message, "Open Besluitvorming: Unknown parameter Leave it out. (HTTP 400, invalid_parameter, request r2)");
    }

    /// <summary>
    /// A batch of the deleted-documents feed whose write to the log fails once is written with the next batch, so the
    /// index read back from the log after a restart still holds its deletions.
    /// </summary>
    [TestMethod]
    public void DeletionsOfABatchWhoseWriteFailedAreKeptAfterARestart()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        string log = Path.Combine(folder, "houten.deleted.jsonl");
        var index = new DeletedDocumentsIndex("houten", folder);

        // A directory at the log's path makes the first batch's write fail.
        Directory.CreateDirectory(log); // the log cannot be written for now
        index.Apply([new DeletedDocumentsIndex.FeedRecord(1, "delete", "d1", "Document", DateTime.UtcNow, null, null, null)]);
        // With the directory gone, the second Apply can write its batch and the one left over.
        Directory.Delete(log);
        index.Apply([new DeletedDocumentsIndex.FeedRecord(2, "delete", "d2", "Document", DateTime.UtcNow, null, null, null)]);

        // A new index on the same folder reads only what reached the log, as after a restart.
        var (documents, _) = new DeletedDocumentsIndex("houten", folder).Snapshot(null);

        CollectionAssert.AreEquivalent(new[] { "d1", "d2" }, documents.Select(d => d.Id).ToArray());
        Directory.Delete(folder, true);
    }
}
