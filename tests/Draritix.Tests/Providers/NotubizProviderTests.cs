/*
 * Checks the Notubiz provider against a LoopbackService. Open registers the subclass under
 * "Notubiz" and points it at the service with UseService. It then sets the events date window
 * through two provider attributes and runs CheckUrls. Filter builds a one-condition QueryObject on
 * a named column, and Read passes an organisation id as the partition code to
 * FetchDataOnePartition. The tests assert on the resulting row, on the query string of the events
 * request and on the error text of a 400 answer.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Notubiz;
using Draritix.Data.Providers.OData;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The Notubiz provider, registered and instantiated by name as the program does, against a loopback stand-in of the
/// Notubiz API (its base address points at the stand-in; the API needs no log-on). An organisation is a partition; the
/// rows are read behind the select's checks with the per-partition reader of the provider, as the fetch joins them.
/// </summary>
[TestClass]
public class NotubizProviderTests
{
    /// <summary>
    /// One owner and one set of options serve every test; the static helpers pass them to each
    /// framework call.
    /// </summary>
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(NotubizProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(NotubizProviderTests));

    /// <summary>
    /// The provider with the stand-in as its API.
    /// </summary>
    public sealed class LoopbackNotubizProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : NotubizProvider(owner, executionOptions, sqlExecutionStep)
    {
        /// <summary>
        /// Sets the address and marks the connection open directly, with no log-on request.
        /// </summary>
        internal void UseService(string url)
        {
            SetApiBaseUrl(owner, executionOptions, url);
            IsOpened = true;
        }

        /// <summary>
        /// The rows of the table of the organisation for the query, read as the fetch reads one partition.
        /// </summary>
        internal List<NamedArray> Read(string schemaName, string tableName, string organisation, QueryObject queryObject)
        {
            // Matched on schema and table together, since "Events" is both a schema and a table
            // name.
            var table = (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.SchemaName == schemaName && o.TableName == tableName);
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, table.GetFullQualifiedName(owner, executionOptions, null));
            // The per-column JSON walk comes from an internal builder reached by reflection; a
            // missing type or method fails on the null result.
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            // The organisation id is the partition code; parameters are null and only the query
            // object, which may also be null, shapes the request.
            return FetchDataOnePartition(owner, executionOptions, table.ServiceUrlForSelect, organisation, table.BasePath, walkInfos,
                table, fields, queryObject, null, null, null, null, NamedArrayPool.NoPooling).ToList();
        }

        /// <summary>
        /// Builds a QueryObject with a single SimpleFilter on the named column.
        /// </summary>
        internal QueryObject Filter(string schemaName, string tableName, string column, CompareOperator compareOperator, object value)
        {
            var table = GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.SchemaName == schemaName && o.TableName == tableName);
            // The field comes from the same field list Read uses, so the filter names a column the
            // read knows; Single throws if the column is absent.
            var field = GetFieldsForObject(owner, executionOptions, null, table.GetFullQualifiedName(owner, executionOptions, null)).Single(c => c.Name == column);

            return new QueryObject(owner, executionOptions, new SimpleFilter(owner, executionOptions, field, compareOperator, value));
        }
    }

    /// <summary>
    /// Answer to the organisations request; its id 1550 is the organisation both tests read.
    /// </summary>
    private const string Organisations = """{"organisations":{"organisation":[{"id":1550,"name":"Ermelo ","logo":"https://example.invalid/logo.png","latitude":"52.3","longitude":"5.6","last_change":1700000000,"modules":{"written_question":{"enabled":true}}}]}}""";

    private static LoopbackNotubizProvider Open(LoopbackService service)
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["Notubiz"] = typeof(LoopbackNotubizProvider) }));
        var provider = (LoopbackNotubizProvider)connectionManager.InstantiateProvider(owner, executionOptions, "Notubiz");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        // Before the attributes and CheckUrls, so both work on the loopback address.
        provider.UseService(service.Url);
        // The window of the events: one calendar year, so one request per organisation.
        provider.ProviderAttributes.Single(a => a.Code == "events-from-date").SetValue(owner, executionOptions, null, provider.Manager, "2024-01-01", ProviderAttributeNewValueOrigin.ConnectionString);
        // Together with the from-date this bounds the events request to the window of one year.
        provider.ProviderAttributes.Single(a => a.Code == "events-to-date").SetValue(owner, executionOptions, null, provider.Manager, "2024-12-31", ProviderAttributeNewValueOrigin.ConnectionString);
        // Runs last, with the address and both dates in place.
        provider.CheckUrls(owner, executionOptions, null);

        return provider;
    }

    [TestMethod]
    public void ListsItsTablesAndReadsTheEventsOfAnOrganisationWithTheFilterOnTheGremium()
    {
        // Requests starting with "GET /organisations?" get the organisation list, all others the
        // single event. has_more_pages false stops the read after one page.
        using var service = new LoopbackService(request => (200, "application/json", request.RequestLine.StartsWith("GET /organisations?") ? Organisations :
            """{"events":[{"id":901,"type":"meeting","organisation":{"id":1550},"gremium":{"id":7},"permission_group":"public","attributes":[{"id":1,"value":"Gemeenteraad"}],"plannings":[{"start_date":"2024-03-05 19:30:00"}],"event_type_data":{"agenda_item_count":12}}],"pagination":{"has_more_pages":false}}"""));
        LoopbackNotubizProvider provider = Open(service);

        // Schema and table are joined with a dot; this only checks that these are among the
        // tables.
        CollectionAssert.IsSubsetOf(new[] { "Directory.Organisations", "Events.Events", "Events.MeetingById", "Documents.DocumentFileById", "Media.Media", "People.Parties", "Folders.Folders" },
            provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.SchemaName + "." + o.TableName).ToArray());

        // 7L is a long, the value compared with gremium_id.
        NamedArray row = provider.Read("Events", "Events", "1550", provider.Filter("Events", "Events", "gremium_id", CompareOperator.Equals, 7L)).Single();

        // The id is read as a long.
        Assert.AreEqual(901L, row["id"]);
        // "Gemeenteraad" occurs in the answer only as the value of the first attribute, so title
        // is filled from the attributes.
        Assert.AreEqual("Gemeenteraad", row["title"]);
        // Convert lets the assert hold whatever integral type the column uses.
        Assert.AreEqual(12, Convert.ToInt32(row["agenda_item_count"]));
        // The last request is the events read.
        LoopbackRequest request = service.Requests.Last();
        // organisation_id comes from the partition code, and date_from from the events-from-date
        // attribute.
        StringAssert.StartsWith(request.RequestLine, "GET /events?format=json&version=1.17.0&organisation_id=1550&date_from=2024-01-01");
        // The filter on gremium_id becomes gremia_ids[]=7. The trailing space, from the "
        // HTTP/1.1" that follows, shows it ends the query string.
        StringAssert.Contains(request.RequestLine, "&gremia_ids[]=7 ");
    }

    [TestMethod]
    public void AnErrorAnswerOfNotubizGivesItsMessage()
    {
        // The organisation list still succeeds; every other request gets a 400 with a message and
        // an error code.
        using var service = new LoopbackService(request => request.RequestLine.StartsWith("GET /organisations?") ? (200, "application/json", Organisations)
            : (400, "application/json", """{"message":"The parameter gremia_ids must be a list of numbers.","error_code":"invalid_parameter"}"""));
        LoopbackNotubizProvider provider = Open(service);

        // Even with no filter, the loopback answer refuses the events request.
        var refusal = Assert.Throws<Exception>(() => provider.Read("Events", "Events", "1550", null));

        // The message text of the body reaches the exception.
        StringAssert.Contains(refusal.Message, "The parameter gremia_ids must be a list of numbers.");
    }
}
