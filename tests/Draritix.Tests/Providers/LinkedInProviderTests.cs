using System.Net.Sockets;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.LinkedIn;
using Draritix.Data.Providers.OData;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The LinkedIn provider (021's SaaS families, pointed from the older OAuth base at the JSON base with OAuth): registered
/// and instantiated by its name, it lists its tables and reads the signed-in member from a loopback stand-in of the
/// service (the API URL that its CheckUrls sets on open points at 127.0.0.1, and the access token is the one a sign-in
/// gives). The fetch
/// needs the licensed module DraritixSqlSelect, which no licence grants here: the rows are read behind that check, as
/// the fetch reads a partition.
/// </summary>
[TestClass]
public class LinkedInProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(LinkedInProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(LinkedInProviderTests));

    /// <summary>
    /// The provider at the loopback stand-in, with the steps of its fetch and open that the test takes behind the licence check.
    /// </summary>
    public sealed class LoopbackLinkedInProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : LinkedInProvider(owner, executionOptions, sqlExecutionStep)
    {
        internal ODataObjectDefinition Table(string name)
            => (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == name);

        /// <summary>
        /// The rows of the table as the fetch reads one partition, with the filters left to apply here.
        /// </summary>
        internal (List<NamedArray> Rows, Dictionary<string, List<SimpleFilter>> ClientSideFilters) Read(ODataObjectDefinition table, QueryObject queryObject)
        {
            string name = table.GetFullQualifiedName(owner, executionOptions, null);
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, name);
            GetServerSideFilters(owner, executionOptions, null, name, name, table, fields, queryObject, new ParameterList(), table.ServiceUrlForSelect, out var clientSideFilters, out var serviceUrls);
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            return (FetchDataOnePartition(owner, executionOptions, serviceUrls.Single(), null, table.BasePath, walkInfos, table, fields, queryObject, new ParameterList(), null, null, null, NamedArrayPool.NoPooling).ToList(), clientSideFilters);
        }

        /// <summary>
        /// The step after the sign-in that reads the member's profile.
        /// </summary>
        internal void AfterOpen()
        {
            OnAfterOpenInternal(owner, executionOptions, null, null);
        }
    }

    private static LoopbackLinkedInProvider Open(int port)
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["LinkedIn"] = typeof(LoopbackLinkedInProvider) }));
        IConnectionDataProvider provider = connectionManager.InstantiateProvider(owner, executionOptions, "LinkedIn");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        ((LoopbackLinkedInProvider)provider).SetApiBaseUrl(owner, executionOptions, $"http://127.0.0.1:{port}/v1");
        ((LoopbackLinkedInProvider)provider).SetOAuthToken(owner, executionOptions, new OAuthToken(owner, executionOptions, "token-1", OAuthTokenType.AccessToken, null, null, null, null, provider));

        return (LoopbackLinkedInProvider)provider;
    }

    [TestMethod]
    public async Task ListsItsTablesAndReadsTheMemberWithAFilter()
    {
        (TcpListener listener, int port) = JsonProviderTests.Listen();
        Task<List<string>> server = JsonProviderTests.Serve(listener, """{"headline":"Archivist","firstName":"Anna","lastName":"Jansen"}""");
        LoopbackLinkedInProvider provider = Open(port);

        CollectionAssert.AreEquivalent(new[] { "Me", "MyConnections", "VveCompanyUpdates" },
            provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.TableName).ToArray());

        ODataObjectDefinition me = provider.Table("Me");
        JsonDatabaseColumnDefinition headline = new JsonDatabaseColumnDefinition(owner, executionOptions, me.GetFields(owner, executionOptions, null).Fields.Single(c => c.Name == "headline"));
        QueryObject queryObject = new QueryObject(owner, executionOptions, new SimpleFilter(owner, executionOptions, headline, CompareOperator.Equals, "Archivist"));

        (List<NamedArray> rows, Dictionary<string, List<SimpleFilter>> clientSideFilters) = await Task.Run(() => provider.Read(me, queryObject));

        Assert.AreEqual(0, clientSideFilters.Count);
        Assert.AreEqual("Archivist", rows.Single()["headline"]);
        string request = (await server).Single();
        StringAssert.StartsWith(request, "GET /v1/people/~:(id,first-name,last-name,");
        StringAssert.EndsWith(request, "?format=json&$filter=((headline%20eq%20'Archivist')) HTTP/1.1");
    }

    [TestMethod]
    public async Task AProfileAnswerWithoutAMemberFailsTheOpenWithTheProvidersMessage()
    {
        (TcpListener listener, int port) = JsonProviderTests.Listen();
        Task<List<string>> server = JsonProviderTests.Serve(listener, "null");
        LoopbackLinkedInProvider provider = Open(port);

        Exception exception = await Task.Run(() => { try { provider.AfterOpen(); return null; } catch (Exception e) { return e; } });

        Assert.IsNotNull(exception);
        StringAssert.Contains(exception.ToString(), "itgenlin014");
        StringAssert.StartsWith((await server).Single(), "GET /v1/people/~:(id,num-connections,");
    }
}
