using System.Net.Sockets;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.OpenArch;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The OpenArch provider (021's SaaS families on the JSON base): registered and instantiated by its name, it lists its
/// tables, and its search is read from a loopback stand-in of the service that the test starts, through the URL that the
/// provider builds from the parameters and the row limit of the query. The fetch itself needs the licensed module
/// DraritixSqlSelect, which no licence grants here: the rows are read behind that check, as the fetch reads a partition.
/// </summary>
[TestClass]
public class OpenArchProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(OpenArchProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(OpenArchProviderTests));

    /// <summary>
    /// The provider with the steps of its fetch that the test takes behind the licence check.
    /// </summary>
    public sealed class LoopbackOpenArchProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : OpenArchProvider(owner, executionOptions, sqlExecutionStep)
    {
        internal ODataObjectDefinition Table(string name)
            => (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == name);

        /// <summary>
        /// The request URL of the table at the base URL for the parameters and the query, and the filters left to apply here.
        /// </summary>
        internal (string Url, Dictionary<string, List<SimpleFilter>> ClientSideFilters) Url(ODataObjectDefinition table, string baseUrl, ParameterList parameters, QueryObject queryObject)
        {
            string name = table.GetFullQualifiedName(owner, executionOptions, null);

            GetServerSideFilters(owner, executionOptions, null, name, name, table, GetFieldsForObject(owner, executionOptions, null, name), queryObject, parameters, baseUrl, out var clientSideFilters, out var serviceUrls);

            return (serviceUrls.Single(), clientSideFilters);
        }

        /// <summary>
        /// The rows of the table read from the URL, as the fetch reads one partition.
        /// </summary>
        internal List<NamedArray> Read(ODataObjectDefinition table, string url, QueryObject queryObject, ParameterList parameters)
        {
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, table.GetFullQualifiedName(owner, executionOptions, null));
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            return FetchDataOnePartition(owner, executionOptions, url, null, table.BasePath, walkInfos, table, fields, queryObject, parameters, null, null, null, NamedArrayPool.NoPooling).ToList();
        }

        internal ODataErrorProcessingInstructions Error(string answer)
            => GetErrorFromResponseContent(owner, executionOptions, null, answer, null, null, null, null, null, "http://127.0.0.1/", DateTime.UtcNow);
    }

    private static LoopbackOpenArchProvider Open()
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["OpenArch"] = typeof(LoopbackOpenArchProvider) }));
        IConnectionDataProvider provider = connectionManager.InstantiateProvider(owner, executionOptions, "OpenArch");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);

        return (LoopbackOpenArchProvider)provider;
    }

    [TestMethod]
    public async Task ListsItsTablesAndReadsASearchWithItsParametersAndRowLimit()
    {
        (TcpListener listener, int port) = JsonProviderTests.Listen();
        Task<List<string>> server = JsonProviderTests.Serve(listener,
            """{"response":{"number_found":2,"docs":[{"identifier":"a1","archive_code":"ELO","archive":"Erfgoed Leiden","sourcetype":"DTB Dopen"},{"identifier":"b2","archive_code":"RHC","archive":"Regionaal Archief","sourcetype":"BS Geboorte"}]}}""");
        LoopbackOpenArchProvider provider = Open();

        Assert.IsTrue(new[] { "openarch_archives", "openarch_archives_by_name", "openarch_persons", "openarch_weather" }
            .All(name => provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Any(o => o.TableName == name)));

        ODataObjectDefinition search = provider.Table("openarch_archives_by_name");
        ParameterList parameters = new ParameterList();
        parameters.Add(owner, executionOptions, "name", "string", "Jansen");
        JsonDatabaseColumnDefinition archiveCode = new JsonDatabaseColumnDefinition(owner, executionOptions, search.GetFields(owner, executionOptions, null).Fields.Single(c => c.Name == "archive_code"));
        QueryObject queryObject = new QueryObject(owner, executionOptions, new SimpleFilter(owner, executionOptions, archiveCode, CompareOperator.Equals, "ELO")) { MaximumNumberOfRows = 25 };

        (string url, Dictionary<string, List<SimpleFilter>> clientSideFilters) = provider.Url(search, $"http://127.0.0.1:{port}/1.1/records/search.json?", parameters, queryObject);
        List<NamedArray> rows = await Task.Run(() => provider.Read(search, url, null, parameters));

        Assert.AreEqual($"http://127.0.0.1:{port}/1.1/records/search.json?name=Jansen&number_show=25", url);
        Assert.AreEqual("archive_code", clientSideFilters.Single().Value.Single().Field.Name);
        CollectionAssert.AreEqual(new object[] { "ELO", "RHC" }, rows.Select(r => r["archive_code"]).ToArray());
        CollectionAssert.AreEqual(new object[] { "Erfgoed Leiden", "Regionaal Archief" }, rows.Select(r => r["archive"]).ToArray());
        Assert.AreEqual("GET /1.1/records/search.json?name=Jansen&number_show=25 HTTP/1.1", (await server).Single());
    }

    [TestMethod]
    public void AnErrorAnswerOfTheServiceGivesItsDescription()
    {
        ODataErrorProcessingInstructions instructions = Open().Error("""{"error_code":404,"error_description":"Record not found"}""");

        Assert.AreEqual("404", instructions.oData3Error.Error.Code);
        Assert.AreEqual("Record not found", instructions.oData3Error.Error.Message.Value);
    }
}
