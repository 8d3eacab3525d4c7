/*
 * Tests the BWB register provider over a LoopbackService. Open registers a subclass by name, runs
 * CheckUrls and only then points the SRU base URL at the service, so that the provider's own
 * address does not replace it. Read builds the request URL through the server-side filter step and
 * feeds it to the per-partition reader with a walk list built by reflection, returning both so
 * that the URL and the rows can be asserted. Filter builds a query with one SimpleFilter on a
 * named column. Responses are JSON searchRetrieveResponse bodies, and nextRecordPosition drives
 * the paging.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.KoopNl;
using Draritix.Data.Providers.OData;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The KOOP registers (on the SRU service of the Dutch government's publications; here the BWB register on the XML
/// base), registered and instantiated by name as the program does, against a loopback stand-in of the SRU service
/// (the provider's fixed address is set to the stand-in after its own CheckUrls). A select needs a licence that nothing
/// grants here, so the rows are read behind that check with the request URL and the per-partition reader, as the fetch
/// joins them.
/// </summary>
[TestClass]
public class KoopNlProviderTests
{
    /// <summary>
    /// Shared by every test in the class and passed into each provider call.
    /// </summary>
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(KoopNlProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(KoopNlProviderTests));

    /// <summary>
    /// The BWB register with the stand-in as its SRU service.
    /// </summary>
    public sealed class LoopbackKoopNlBwbProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : KoopNlBwbProvider(owner, executionOptions, sqlExecutionStep)
    {
        /// <summary>
        /// Makes the protected SetApiBaseUrl callable from Open.
        /// </summary>
        internal void UseService(string url) => SetApiBaseUrl(owner, executionOptions, url);

        /// <summary>
        /// The request URL of the table for the query, then the rows read from it (following the pages).
        /// </summary>
        internal (string Url, List<NamedArray> Rows) Read(string tableName, QueryObject queryObject)
        {
            // The cast gives access to ServiceUrlForSelect and BasePath; Single throws unless
            // exactly one table has the name.
            var table = (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == tableName);
            string name = table.GetFullQualifiedName(owner, executionOptions, null);
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, name);
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            // The client-side filters are discarded, and the single URL is both returned and read.
            GetServerSideFilters(owner, executionOptions, null, name, name, table, fields, queryObject, null, table.ServiceUrlForSelect, out _, out string[] urls);

            // With no queryObject there is no row limit, so pages are read until an answer has no
            // next position.
            return (urls.Single(), FetchDataOnePartition(owner, executionOptions, urls.Single(), null, table.BasePath, walkInfos,
                table, fields, null, null, null, null, null, NamedArrayPool.NoPooling).ToList());
        }

        internal QueryObject Filter(string tableName, string column, CompareOperator compareOperator, object value)
        {
            var table = GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == tableName);
            // Single throws if the table has no column with that name.
            var field = GetFieldsForObject(owner, executionOptions, null, table.GetFullQualifiedName(owner, executionOptions, null)).Single(c => c.Name == column);

            return new QueryObject(owner, executionOptions, new SimpleFilter(owner, executionOptions, field, compareOperator, value));
        }
    }

    private static LoopbackKoopNlBwbProvider Open(LoopbackService service)
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["KoopNlBwb"] = typeof(LoopbackKoopNlBwbProvider) }));
        var provider = (LoopbackKoopNlBwbProvider)connectionManager.InstantiateProvider(owner, executionOptions, "KoopNlBwb");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        // CheckUrls sets the provider's fixed address, so UseService must come after it.
        provider.CheckUrls(owner, executionOptions, null);
        provider.UseService(service.Url + "/sru");

        return provider;
    }

    /// <summary>
    /// Builds one record in the nesting the provider reads, ending in owmskern, whose identifier
    /// the tests read back as Identifier. The values are not escaped, so they must contain no
    /// quotes.
    /// </summary>
    private static string Record(string identifier, string title)
        => "{\"recordData\":{\"gzd\":{\"originalData\":{\"meta\":{\"owmskern\":{\"identifier\":\"" + identifier + "\",\"title\":\"" + title + "\"}}}}}}";

    [TestMethod]
    public void ListsItsTables()
    {
        // Any request would get a 500, and the test asserts that none is made, so the table list
        // needs no call to the service.
        using var service = new LoopbackService(_ => (500, "text/plain", ""));
        LoopbackKoopNlBwbProvider provider = Open(service);

        string[] tables = provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.TableName).ToArray();

        // IsSubsetOf allows the register to list more tables than these three.
        CollectionAssert.IsSubsetOf(new[] { "Entries", "EntryEnrichments", "EventsByDate" }, tables);
        Assert.IsEmpty(service.Requests);
    }

    [TestMethod]
    public void ReadsTheEntriesOfItsRegisterWithTheFilterAsCqlPageByPage()
    {
        // A request containing startRecord=3 gets the last page, with one record as a plain
        // object. Any other request gets two records in an array and nextRecordPosition 3, so both
        // shapes are read.
        using var service = new LoopbackService(request => (200, "application/json", request.RequestLine.Contains("startRecord=3")
            ? "{\"searchRetrieveResponse\":{\"records\":{\"record\":" + Record("BWBR0003", "Wet C") + "}}}"
            : "{\"searchRetrieveResponse\":{\"nextRecordPosition\":3,\"records\":{\"record\":[" + Record("BWBR0001", "Wet A") + "," + Record("BWBR0002", "Wet B") + "]}}}"));
        LoopbackKoopNlBwbProvider provider = Open(service);

        (string url, List<NamedArray> rows) = provider.Read("Entries", provider.Filter("Entries", "Type", CompareOperator.Equals, "wet"));

        // Only the prefix is fixed; the test does not assert the value of maximumRecords.
        StringAssert.StartsWith(url, service.Url + "/sru?httpAccept=application%2Fjson&maximumRecords=");
        // Type equal to wet becomes dt.type=="wet" joined by "and" to the register's product-area
        // condition; %3D%3D is ==, %22 is a quote and + is a space.
        StringAssert.EndsWith(url, "&query=(c.product-area%3D%3Dbwb+and+(dt.type%3D%3D%22wet%22))");
        CollectionAssert.AreEqual(new object[] { "BWBR0001", "BWBR0002", "BWBR0003" }, rows.Select(r => r["Identifier"]).ToArray());
        // The first request gets the first page, and the second follows it with startRecord=3.
        Assert.HasCount(2, service.Requests);
        StringAssert.Contains(service.Requests[1].RequestLine, "startRecord=3");
    }

    [TestMethod]
    public void ALessThanOnADateSendsThatDayAsTheStrictBound()
    {
        using var service = new LoopbackService(_ => (200, "application/json", "{\"searchRetrieveResponse\":{\"records\":{\"record\":" + Record("BWBR0001", "Wet A") + "}}}"));
        LoopbackKoopNlBwbProvider provider = Open(service);

        (string url, _) = provider.Read("Entries", provider.Filter("Entries", "Modified", CompareOperator.LessThan, new DateTime(2024, 3, 1)));

        // LessThan on a DateTime becomes dt.modified<"day" with the time dropped; %3C is <.
        StringAssert.EndsWith(url, "+and+(dt.modified%3C%222024-03-01%22))");
    }

    [TestMethod]
    public void ADiagnosticOfTheServiceGivesItsMessage()
    {
        // The diagnostic arrives with status 200, so the failure comes from the body and not from
        // the status.
        using var service = new LoopbackService(_ => (200, "application/json",
            """{"searchRetrieveResponse":{"version":2.0,"diagnostics":{"diagnostic":{"uri":"info:srw/diagnostic/1/10","message":"Query syntax error"}}}}"""));
        LoopbackKoopNlBwbProvider provider = Open(service);

        // With a null query the URL carries only the register's own condition.
        var refusal = Assert.Throws<Exception>(() => provider.Read("Entries", null));

        StringAssert.Contains(refusal.Message, "Query syntax error");
    }
}
