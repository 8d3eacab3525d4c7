/*
 * Tests the Tweede Kamer OData provider against a local HTTP listener. Open registers a subclass
 * under the provider name and instantiates it through the connection manager. The subclass's
 * CheckUrls then repoints the API base URL, so every $metadata and entity-set request reaches the
 * listener. Read walks the steps of a one-partition fetch itself: the table, its fields, the
 * server-side filter split and the walk infos. The tests can then inspect the rows, the filters
 * left over and the request lines the listener recorded. The SyncFeed test needs no listener and
 * reads one entry's XML directly.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.TweedeKamerV2;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The Tweede Kamer provider (OData version 4), registered and instantiated by its name as the program does, against a
/// loopback stand-in of the register: its fixed OData URL (set by CheckUrls on open) is pointed at 127.0.0.1. Its tables
/// come from the service's $metadata; the rows are read behind the licence check of the fetch, as the fetch reads a
/// partition.
/// </summary>
[TestClass]
public class TweedeKamerV2ProviderTests
{
    /// <summary>
    /// Shared by every test in the class; the execution options below are built once from this
    /// owner.
    /// </summary>
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(TweedeKamerV2ProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(TweedeKamerV2ProviderTests));

    /// <summary>
    /// Declares one entity type keyed by a Guid Id, with a text surname, a DateTimeOffset change
    /// time and a Boolean withdrawal flag, and one entity set of the same name; the tests expect it
    /// to be listed as the table Personen.
    /// </summary>
    private const string Metadata = """
        <?xml version="1.0" encoding="utf-8"?>
        <edmx:Edmx Version="4.0" xmlns:edmx="http://docs.oasis-open.org/odata/ns/edmx">
          <edmx:DataServices>
            <Schema Namespace="tkData" xmlns="http://docs.oasis-open.org/odata/ns/edm">
              <EntityType Name="Persoon">
                <Key><PropertyRef Name="Id"/></Key>
                <Property Name="Id" Type="Edm.Guid" Nullable="false"/>
                <Property Name="Achternaam" Type="Edm.String"/>
                <Property Name="GewijzigdOp" Type="Edm.DateTimeOffset"/>
                <Property Name="Verwijderd" Type="Edm.Boolean"/>
              </EntityType>
              <EntityContainer Name="Container">
                <EntitySet Name="Persoon" EntityType="tkData.Persoon"/>
              </EntityContainer>
            </Schema>
          </edmx:DataServices>
        </edmx:Edmx>
        """;

    /// <summary>
    /// The provider at the loopback stand-in, with the step of its fetch that the test takes behind the licence check.
    /// </summary>
    public sealed class LoopbackTweedeKamerV2Provider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : TweedeKamerV2Provider(owner, executionOptions, sqlExecutionStep)
    {
        /// <summary>
        /// Static because the connection manager constructs the provider itself, so there is no
        /// constructor argument to carry it; Open sets it before the provider exists. The third
        /// test also builds its nextLink from it, so it must end with a slash for base plus
        /// "Persoon?$skiptoken=2" to form a valid URL.
        /// </summary>
        internal static string BaseUrl;

        public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // The base call runs first, so the fixed URL it sets is then replaced by the
            // listener's; in the reverse order the fixed URL would remain.
            base.CheckUrls(owner, executionOptions, sqlExecutionStep);
            SetApiBaseUrl(owner, executionOptions, BaseUrl);
        }

        /// <summary>
        /// The rows of the table as the fetch reads one partition, with the filters left to apply here.
        /// </summary>
        internal (List<NamedArray> Rows, Dictionary<string, List<SimpleFilter>> ClientSideFilters) Read(string tableName, QueryObject queryObject)
        {
            // Looks the table up by its listed name (Personen), not by the entity set name; Single
            // throws unless exactly one table carries that name.
            var table = (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == tableName);
            // The qualified name keys both the field lookup and the filter split below.
            string name = table.GetFullQualifiedName(owner, executionOptions, null);
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, name);
            // Filters the service can take go into the URLs returned in serviceUrls, and the rest
            // come back in clientSideFilters for the caller to apply.
            GetServerSideFilters(owner, executionOptions, null, name, name, table, fields, queryObject, new ParameterList(), table.ServiceUrlForSelect, out var clientSideFilters, out var serviceUrls);
            // The walk infos come by reflection, by type and method name; the ! operators mean a
            // renamed type or method fails here with a null reference rather than at compile time.
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            // Expects exactly one service URL, so the tests must use filters that yield one;
            // ToList forces the whole read, following pages included, before Read returns.
            return (FetchDataOnePartition(owner, executionOptions, serviceUrls.Single(), null, table.BasePath, walkInfos, table, fields, queryObject, new ParameterList(), null, null, null, NamedArrayPool.NoPooling).ToList(), clientSideFilters);
        }
    }

    private static LoopbackTweedeKamerV2Provider Open(LoopbackService service)
    {
        // Set first because CheckUrls, called at the end of Open, reads it.
        LoopbackTweedeKamerV2Provider.BaseUrl = service.Url + "/OData/v5/";

        var connectionManager = new ConnectionManager(owner, executionOptions);
        // Registers the subclass under the real provider name, so the name-based
        // InstantiateProvider builds the overriding type.
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["TweedeKamerV2"] = typeof(LoopbackTweedeKamerV2Provider) }));
        var provider = (LoopbackTweedeKamerV2Provider)connectionManager.InstantiateProvider(owner, executionOptions, "TweedeKamerV2");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        // Called with no execution step; this is where the base URL is replaced.
        provider.CheckUrls(owner, executionOptions, null);

        return provider;
    }

    [TestMethod]
    public async Task ListsTheTablesOfItsMetadataAndReadsRowsWithoutTheWithdrawnOnes()
    {
        // Answers $metadata with the XML above, and any other request with one JSON row whose
        // Verwijderd is false.
        using var service = new LoopbackService(request => request.Target.EndsWith("/$metadata")
            ? (200, "application/xml", Metadata)
            : (200, "application/json", """{"value":[{"Id":"0b1c5a43-7e0e-4d1b-9a57-4e0b8f6b2c11","Achternaam":"Jansen","GewijzigdOp":"2024-03-01T10:15:00+01:00","Verwijderd":false}]}"""));
        LoopbackTweedeKamerV2Provider provider = Open(service);

        // The entity set Persoon is listed under the table name Personen.
        CollectionAssert.Contains(provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.TableName).ToArray(), "Personen");

        var table = provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == "Personen");
        var surname = new JsonDatabaseColumnDefinition(owner, executionOptions, table.GetFields(owner, executionOptions, null).Fields.Single(c => c.Name == "Achternaam"));
        var queryObject = new QueryObject(owner, executionOptions, new SimpleFilter(owner, executionOptions, surname, CompareOperator.Equals, "Jansen"));

        (List<NamedArray> rows, Dictionary<string, List<SimpleFilter>> clientSideFilters) = await Task.Run(() => provider.Read("Personen", queryObject));

        Assert.AreEqual("Jansen", rows.Single()["Achternaam"]);
        // No filters are left over: the equality went to the server.
        Assert.AreEqual(0, clientSideFilters.Count);
        // The last request is the data read; it is unescaped so the $filter text can be matched as
        // written.
        string read = Uri.UnescapeDataString(service.Requests.Last().RequestLine);
        StringAssert.StartsWith(read, "GET /OData/v5/Persoon?");
        StringAssert.Contains(read, "Achternaam eq 'Jansen'");
        // The provider adds the exclusion of withdrawn rows on its own, though the query names
        // only the surname.
        StringAssert.Contains(read, "Verwijderd eq false");
    }

    [TestMethod]
    public async Task AnUnknownEntitySetGivesTheProvidersMessage()
    {
        // Any request other than $metadata gets a 404 with an OData error body.
        using var service = new LoopbackService(request => request.Target.EndsWith("/$metadata")
            ? (200, "application/xml", Metadata)
            : (404, "application/json", """{"error":{"code":"","message":"No HTTP resource was found that matches the request URI."}}"""));
        LoopbackTweedeKamerV2Provider provider = Open(service);

        // Read with no query; the 404 surfaces as the provider's HTTP exception, whose message is
        // its own rather than the body's text.
        DraritixHttpException refusal = await Assert.ThrowsExactlyAsync<DraritixHttpException>(() => Task.Run(() => provider.Read("Personen", null)));

        Assert.AreEqual("The counterparty answered 'Not found' (HTTP 404).", refusal.Message);
    }

    [TestMethod]
    public async Task FiltersOnATimeWithItsOffsetAndFollowsTheNextPages()
    {
        // The first data request gets one row plus an @odata.nextLink back to the listener; a
        // request carrying skiptoken gets the second row and no link, which ends the paging.
        using var service = new LoopbackService(request => request.Target.EndsWith("/$metadata")
            ? (200, "application/xml", Metadata)
            : request.Target.Contains("skiptoken")
                ? (200, "application/json", """{"value":[{"Id":"5f0e1a2b-0000-4000-8000-000000000002","Achternaam":"Visser","GewijzigdOp":"2024-07-01T08:00:00Z","Verwijderd":false}]}""")
                : (200, "application/json", $$"""{"value":[{"Id":"5f0e1a2b-0000-4000-8000-000000000001","Achternaam":"Jansen","GewijzigdOp":"2024-03-01T10:15:00+01:00","Verwijderd":false}],"@odata.nextLink":"{{LoopbackTweedeKamerV2Provider.BaseUrl}}Persoon?$skiptoken=2"}"""));
        LoopbackTweedeKamerV2Provider provider = Open(service);
        var table = provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == "Personen");
        var changed = new JsonDatabaseColumnDefinition(owner, executionOptions, table.GetFields(owner, executionOptions, null).Fields.Single(c => c.Name == "GewijzigdOp"));
        // Midnight at +01:00, handed to the filter below as a machine-local DateTime, which
        // carries no offset of its own.
        var since = new DateTimeOffset(2024, 2, 1, 0, 0, 0, TimeSpan.FromHours(1));
        var queryObject = new QueryObject(owner, executionOptions, new SimpleFilter(owner, executionOptions, changed, CompareOperator.MoreThanOrEqual, since.LocalDateTime));

        (List<NamedArray> rows, _) = await Task.Run(() => provider.Read("Personen", queryObject));

        // Rows from both pages, in page order.
        CollectionAssert.AreEqual(new[] { "Jansen", "Visser" }, rows.Select(r => r["Achternaam"]).ToArray());
        // The read time keeps its instant: 10:15 at +01:00 equals 09:15 at offset zero.
        Assert.AreEqual(new DateTimeOffset(2024, 3, 1, 9, 15, 0, TimeSpan.Zero), (DateTimeOffset)rows[0]["GewijzigdOp"]);
        // Requests[0] is the $metadata read, [1] the first page and [2] the page from the
        // nextLink.
        string first = Uri.UnescapeDataString(service.Requests[1].RequestLine);
        // The filter must carry the local time with its offset in zzz form, so on a machine at
        // +01:00 the time part reads 00:00:00+01:00.
        StringAssert.Contains(first, "GewijzigdOp ge " + since.ToLocalTime().ToString("yyyy-MM-ddTHH:mm:sszzz"));
        // The link's query is matched as sent, without unescaping.
        StringAssert.Contains(service.Requests[2].RequestLine, "$skiptoken=2");
    }

    /// <summary>
    /// A property of a SyncFeed entity that holds markup, such as the note of an activity, is read as its text.
    /// </summary>
    [TestMethod]
    public void ASyncFeedPropertyWithNestedMarkupIsReadAsItsText()
    {
        // The entry's XML nests a b element inside noot.
        var entry = new TweedeKamerV2SyncFeedEntry
        {
            Id = "a-1",
            Category = "activiteit",
            EntityXml = """<activiteit id="a-1" xmlns="http://www.tweedekamer.nl/xsd/tkData/v1-0"><noot>Zie <b>bijlage</b>.</noot><onderwerp>Debat</onderwerp></activiteit>"""
        };

        // Both delegates answer false and null for every call, so the reader gets nothing from
        // them; the ! asserts that an entity comes back.
        TweedeKamerV2SyncFeedEntity entity = TweedeKamerV2SyncFeedEntityReader.ReadEntity(owner, executionOptions, entry, (_, _) => false, (_, _) => null)!;

        // The nested element's text is joined into its parent's with the markup dropped, and noot
        // is read into the column Notitie.
        Assert.AreEqual("Zie bijlage.", entity.ColumnValues["Notitie"]);
        // The other property is read under its element name.
        Assert.AreEqual("Debat", entity.ColumnValues["onderwerp"]);
    }
}
