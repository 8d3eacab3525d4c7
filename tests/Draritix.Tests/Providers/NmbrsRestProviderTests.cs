using System.Net;
using System.Net.Sockets;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.NmbrsRest;
using Draritix.Data.Providers.OData;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The Nmbrs REST provider (021's SaaS families on the JSON base with OAuth): registered and instantiated by its name, it
/// lists the tables of its request specifications and reads the rows of a company's table page by page from a loopback
/// stand-in of the service, with the year of the filter in the request, the values of the request in the rows and the times
/// of the service (Dutch local time) in UTC. The access token is the one a sign-in gives and the subscription key is set as
/// the provider's setting. The fetch needs the licensed module DraritixSqlSelect, which no licence grants here: the rows are
/// read behind that check, as the fetch reads a partition.
/// </summary>
[TestClass]
public class NmbrsRestProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(NmbrsRestProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(NmbrsRestProviderTests));

    /// <summary>
    /// The company of the partition read.
    /// </summary>
    private const string Company = "6c0f3a52-9d41-4e7b-b2a8-1f5e7d903c64";

    /// <summary>
    /// The provider with the steps of its fetch that the test takes behind the licence check.
    /// </summary>
    public sealed class LoopbackNmbrsRestProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : NmbrsRestProvider(owner, executionOptions, sqlExecutionStep)
    {
        internal ODataObjectDefinition Table(string name)
            => (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == name);

        /// <summary>
        /// The rows of the table as the fetch reads the partition.
        /// </summary>
        internal List<NamedArray> Read(ODataObjectDefinition table, string partitionCode, QueryObject queryObject)
        {
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, table.GetFullQualifiedName(owner, executionOptions, null));
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            return FetchDataOnePartition(owner, executionOptions, table.ServiceUrlForSelect, partitionCode, table.BasePath, walkInfos, table, fields, queryObject, new ParameterList(), null, null, null, NamedArrayPool.NoPooling).ToList();
        }
    }

    private static LoopbackNmbrsRestProvider Open(int port)
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["NmbrsRest"] = typeof(LoopbackNmbrsRestProvider) }));
        var provider = (LoopbackNmbrsRestProvider)connectionManager.InstantiateProvider(owner, executionOptions, "NmbrsRest");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);

        provider.SetApiBaseUrl(owner, executionOptions, $"http://127.0.0.1:{port}");
        provider.SetOAuthToken(owner, executionOptions, new OAuthToken(owner, executionOptions, "token-1", OAuthTokenType.AccessToken, null, null, null, null, provider));
        provider.ProviderAttributes.Single(a => a.Code == "api-subscription-key").SetValue(owner, executionOptions, null, provider.Manager, "key-1", ProviderAttributeNewValueOrigin.ConnectionString);

        return provider;
    }

    [TestMethod]
    public async Task ListsItsTablesAndReadsTheSchedulesOfACompanyForTheYearPageByPageWithTheDutchTimesInUtc()
    {
        (TcpListener listener, int port) = JsonProviderTests.Listen();
        Task<List<string>> server = JsonProviderTests.Serve(listener,
            """{"data":[{"scheduleNumber":1,"hours":{"monday":8,"friday":4},"createdAt":"2026-07-01T12:00:00"}],"pagination":{"totalPages":2}}""",
            """{"data":[{"scheduleNumber":2,"hours":{"monday":6},"createdAt":"2026-01-05T12:00:00"}],"pagination":{"totalPages":2}}""");
        LoopbackNmbrsRestProvider provider = Open(port);

        Assert.IsTrue(new[] { "Debtors", "Companies", "Employees", "CompanySchedules", "PayrollRunEmployees" }
            .All(name => provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Any(o => o.TableName == name)));

        ODataObjectDefinition schedules = provider.Table("CompanySchedules");
        JsonDatabaseColumnDefinition year = new JsonDatabaseColumnDefinition(owner, executionOptions, schedules.GetFields(owner, executionOptions, null).Fields.Single(c => c.Name == "year"));
        QueryObject queryObject = new QueryObject(owner, executionOptions, new SimpleFilter(owner, executionOptions, year, CompareOperator.Equals, 2026));

        List<NamedArray> rows = await Task.Run(() => provider.Read(schedules, Company, queryObject));

        CollectionAssert.AreEqual(new object[] { 1, 2 }, rows.Select(r => r["schedule_number"]).ToArray());
        CollectionAssert.AreEqual(new object[] { 8m, 6m }, rows.Select(r => r["hours_monday"]).ToArray());
        CollectionAssert.AreEqual(new object[] { new Guid(Company), new Guid(Company) }, rows.Select(r => r["company_id"]).ToArray());
        CollectionAssert.AreEqual(new object[] { 2026, 2026 }, rows.Select(r => r["year"]).ToArray());
        CollectionAssert.AreEqual(new object[] { new DateTime(2026, 7, 1, 10, 0, 0), new DateTime(2026, 1, 5, 11, 0, 0) }, rows.Select(r => r["created_at"]).ToArray());
        CollectionAssert.AreEqual(new[]
        {
            $"GET /api/companies/{Company}/schedules?pageNumber=1&pageSize=100&year=2026 HTTP/1.1",
            $"GET /api/companies/{Company}/schedules?pageNumber=2&pageSize=100&year=2026 HTTP/1.1"
        }, await server);
    }

    [TestMethod]
    public void ARefusalForTooManyRequestsWaitsAsTheServiceTellsAtMost65Seconds()
    {
        LoopbackNmbrsRestProvider provider = Open(1);
        var headers = new WebHeaderCollection { ["Retry-After"] = "120", ["X-Correlation-ID"] = "abc" };

        ODataErrorProcessingInstructions instructions = provider.GetErrorFromResponseContent(owner, executionOptions, null,
            """{"code":"42910","title":"Too many requests"}""", null, null, "c1",
            new HttpWebResponsePayload(HttpStatusCode.TooManyRequests, "Too Many Requests", "GET", new Uri("http://127.0.0.1:1/api/debtors"), headers, null),
            null, "http://127.0.0.1:1/api/debtors", DateTime.UtcNow);

        Assert.AreEqual("itgennrs007", instructions.oData4Error.Error.Code);
        StringAssert.EndsWith(instructions.oData4Error.Error.Message, "Nmbrs: Too many requests (HTTP 429, code 42910, X-Correlation-ID abc)");
        Assert.AreEqual(65000d, instructions.MinimumBackoffTimeMs);
    }
}
