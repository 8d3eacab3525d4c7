using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.MicrosoftOneNote;
using Draritix.Data.Providers.OData;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The Microsoft OneNote provider (OData version 4 with OAuth), registered and instantiated by its name as the program
/// does, against a loopback stand-in of the service: its API URL (which CheckUrls sets on open) points at 127.0.0.1 and the
/// access token is the one a sign-in gives. Its tables come from the service's $metadata; the rows are read behind the
/// licence check of the fetch, as the fetch reads a partition.
/// </summary>
[TestClass]
public class MicrosoftOneNoteProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(MicrosoftOneNoteProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(MicrosoftOneNoteProviderTests));

    private const string Metadata = """
        <?xml version="1.0" encoding="utf-8"?>
        <edmx:Edmx Version="4.0" xmlns:edmx="http://docs.oasis-open.org/odata/ns/edmx">
          <edmx:DataServices>
            <Schema Namespace="microsoft.graph" xmlns="http://docs.oasis-open.org/odata/ns/edm">
              <EntityType Name="notebook">
                <Key><PropertyRef Name="id"/></Key>
                <Property Name="id" Type="Edm.String" Nullable="false"/>
                <Property Name="displayName" Type="Edm.String"/>
                <Property Name="isDefault" Type="Edm.Boolean"/>
              </EntityType>
              <EntityContainer Name="GraphService">
                <EntitySet Name="notebooks" EntityType="microsoft.graph.notebook"/>
              </EntityContainer>
            </Schema>
          </edmx:DataServices>
        </edmx:Edmx>
        """;

    /// <summary>
    /// The provider at the loopback stand-in, with the steps of its fetch and open that the test takes behind the licence check.
    /// </summary>
    public sealed class LoopbackOneNoteProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : MicrosoftOneNoteProvider(owner, executionOptions, sqlExecutionStep)
    {
        /// <summary>
        /// The rows of the table as the fetch reads one partition, with the filters left to apply here.
        /// </summary>
        internal (List<NamedArray> Rows, Dictionary<string, List<SimpleFilter>> ClientSideFilters) Read(string tableName, QueryObject queryObject)
        {
            var table = (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == tableName);
            string name = table.GetFullQualifiedName(owner, executionOptions, null);
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, name);
            GetServerSideFilters(owner, executionOptions, null, name, name, table, fields, queryObject, new ParameterList(), table.ServiceUrlForSelect, out var clientSideFilters, out var serviceUrls);
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            return (FetchDataOnePartition(owner, executionOptions, serviceUrls.Single(), null, table.BasePath, walkInfos, table, fields, queryObject, new ParameterList(), null, null, null, NamedArrayPool.NoPooling).ToList(), clientSideFilters);
        }

        /// <summary>
        /// The step after the sign-in that reads the signed-in user.
        /// </summary>
        internal void AfterOpen() => OnAfterOpenInternal(owner, executionOptions, null, null);
    }

    private static LoopbackOneNoteProvider Open(LoopbackService service)
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["MicrosoftCloudOneNote"] = typeof(LoopbackOneNoteProvider) }));
        var provider = (LoopbackOneNoteProvider)connectionManager.InstantiateProvider(owner, executionOptions, "MicrosoftCloudOneNote");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        provider.SetApiBaseUrl(owner, executionOptions, service.Url + "/v1.0");
        provider.SetOAuthToken(owner, executionOptions, new OAuthToken(owner, executionOptions, "token-1", OAuthTokenType.AccessToken, null, null, null, null, provider));

        return provider;
    }

    [TestMethod]
    public async Task ListsTheTablesOfItsMetadataAndReadsRowsWithAFilter()
    {
        using var service = new LoopbackService(request => request.Target.EndsWith("/$metadata")
            ? (200, "application/xml", Metadata)
            : (200, "application/json", """{"value":[{"id":"1-a","displayName":"Work","isDefault":true}]}"""));
        LoopbackOneNoteProvider provider = Open(service);

        CollectionAssert.Contains(provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.TableName).ToArray(), "notebooks");

        var table = provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == "notebooks");
        var displayName = new JsonDatabaseColumnDefinition(owner, executionOptions, table.GetFields(owner, executionOptions, null).Fields.Single(c => c.Name == "displayName"));
        var queryObject = new QueryObject(owner, executionOptions, new SimpleFilter(owner, executionOptions, displayName, CompareOperator.Equals, "Work"));

        (List<NamedArray> rows, Dictionary<string, List<SimpleFilter>> clientSideFilters) = await Task.Run(() => provider.Read("notebooks", queryObject));

        Assert.AreEqual("1-a", rows.Single()["id"]);
        Assert.AreEqual(0, clientSideFilters.Count);
        LoopbackRequest read = service.Requests.Last();
        StringAssert.StartsWith(read.RequestLine, "GET /v1.0/notebooks?");
        StringAssert.Contains(read.RequestLine, "$filter=");
        Assert.AreEqual("Bearer token-1", read.Headers["Authorization"]);
    }

    [TestMethod]
    public async Task ARefusedSignInGivesTheProvidersMessage()
    {
        using var service = new LoopbackService(_ => (401, "application/json", """{"error":{"code":"InvalidAuthenticationToken","message":"Access token has expired."}}"""));
        LoopbackOneNoteProvider provider = Open(service);

        Exception exception = await Task.Run(() => { try { provider.AfterOpen(); return null; } catch (Exception e) { return e; } });

        Assert.IsNotNull(exception);
        StringAssert.Contains(exception.ToString(), "itgenmoe003");
        StringAssert.StartsWith(service.Requests[0].RequestLine, "GET /v1.0/me");
    }
}
