/*
 * Checks the NASA provider against a LoopbackService that answers every request alike and records
 * each one. Open registers the subclass under "LoopbackNasa", sets the static BaseUrl and applies
 * it in CheckUrls, with no token and no open step. Read finds a table by name, turns the
 * parameters into a single request URL with GetServerSideFilters and reads it with
 * FetchDataOnePartition, passing no partition code. The tests cover the table list, the URL and
 * row of a picture-of-the-day request, and an HTTP 400 answer surfacing as an exception.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Nasa;
using Draritix.Data.Providers.OData;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The NASA provider, registered and instantiated by name as the program does, against a loopback stand-in of the API
/// (its fixed address is set to the stand-in by the one override of the test's subclass). A select needs a licence that
/// nothing grants here, so the rows are read behind that check with the request URL and the per-partition reader of
/// the provider, as the fetch joins them.
/// </summary>
[TestClass]
public class NasaProviderTests
{
    /// <summary>
    /// One owner and one set of options serve every test; the static helpers pass them to each
    /// framework call.
    /// </summary>
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(NasaProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(NasaProviderTests));

    /// <summary>
    /// The NASA provider with the stand-in as its API.
    /// </summary>
    public sealed class LoopbackNasaProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : NasaProvider(owner, executionOptions, sqlExecutionStep)
    {
        /// <summary>
        /// Static because the manager builds the provider by type; Open sets it before CheckUrls.
        /// </summary>
        internal static string BaseUrl;

        public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            base.CheckUrls(owner, executionOptions, sqlExecutionStep);
            // After the base call, so the loopback address is the last one applied.
            SetApiBaseUrl(owner, executionOptions, BaseUrl);
        }

        /// <summary>
        /// The rows of the table (function) for the parameters: its request URL, then the rows read from it.
        /// </summary>
        internal (string Url, List<NamedArray> Rows) Read(string tableName, ParameterList parameters)
        {
            // Single throws when the name matches no table or several.
            var table = (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.TableName == tableName);
            string name = table.GetFullQualifiedName(owner, executionOptions, null);
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, name);
            // The per-column JSON walk comes from an internal builder reached by reflection; a
            // missing type or method fails on the null result.
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            // Fills urls from the table's select URL and the parameters; Single below demands
            // exactly one.
            GetServerSideFilters(owner, executionOptions, null, name, name, table, fields, null, parameters, table.ServiceUrlForSelect, out _, out string[] urls);

            // The partition code is null, unlike the partitioned providers of the other tests.
            return (urls.Single(), FetchDataOnePartition(owner, executionOptions, urls.Single(), null, table.BasePath, walkInfos,
                table, fields, null, parameters, null, null, null, NamedArrayPool.NoPooling).ToList());
        }
    }

    private static LoopbackNasaProvider Open(LoopbackService service)
    {
        // The trailing slash joins the relative URL: "planetary/apod?..." becomes the request path
        // /planetary/apod?....
        LoopbackNasaProvider.BaseUrl = service.Url + "/";

        var connectionManager = new ConnectionManager(owner, executionOptions);
        // Maps the name "LoopbackNasa" to the subclass, so the cast on the next line holds.
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["LoopbackNasa"] = typeof(LoopbackNasaProvider) }));
        var provider = (LoopbackNasaProvider)connectionManager.InstantiateProvider(owner, executionOptions, "LoopbackNasa");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        // Applies BaseUrl; nothing else is set up before the reads.
        provider.CheckUrls(owner, executionOptions, null);

        return provider;
    }

    /// <summary>
    /// The parameters of the picture-of-the-day function: the date as given, and hd as false.
    /// </summary>
    private static ParameterList PictureOfTheDay(object date)
    {
        var parameters = new ParameterList(2);
        // apod_date is typed datetime, yet the value is passed as given; both callers pass
        // strings.
        parameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "apod_date", "datetime", date));
        parameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "hd", "boolean", false));

        return parameters;
    }

    [TestMethod]
    public void ListsItsTables()
    {
        // Every request gets a 500, so the table list below cannot rest on any successful answer.
        using var service = new LoopbackService(_ => (500, "text/plain", ""));
        LoopbackNasaProvider provider = Open(service);

        string[] tables = provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.TableName).ToArray();

        // Only checks that these names are among the tables.
        CollectionAssert.IsSubsetOf(new[] { "astronomy_pictures_of_day", "astronomy_pictures_of_today", "asteroid_feeds", "mars_rover_photos" }, tables);
    }

    [TestMethod]
    public void ReadsThePictureOfTheDayOfTheDateGiven()
    {
        // Every request gets this one picture record.
        using var service = new LoopbackService(_ => (200, "application/json",
            """{"date":"2024-03-05","title":"Comet","media_type":"image","url":"https://example.test/comet.jpg","service_version":"v1"}"""));
        LoopbackNasaProvider provider = Open(service);

        (string url, List<NamedArray> rows) = provider.Read("astronomy_pictures_of_day", PictureOfTheDay("2024-03-05T21:30:00"));

        // The time of day is dropped and the date written as yyyy-MM-dd; false becomes "False";
        // api_key carries the provider's own value as it stands.
        Assert.AreEqual("planetary/apod?date=2024-03-05&hd=False&&api_key=YOUR_NASA_API_KEY", url);
        Assert.AreEqual("Comet", rows.Single()["title"]);
        // A single request, at the path of that URL under the "/" base.
        Assert.AreEqual("GET /planetary/apod?date=2024-03-05&hd=False&&api_key=YOUR_NASA_API_KEY HTTP/1.1", service.Requests.Single().RequestLine);
    }

    [TestMethod]
    public void AnErrorOfTheApiGivesItsMessage()
    {
        // Every request gets a 400 with a JSON message.
        using var service = new LoopbackService(_ => (400, "application/json", """{"code":400,"msg":"Date must be between Jun 16, 1995 and Mar 05, 2024.","service_version":"v1"}"""));
        LoopbackNasaProvider provider = Open(service);

        // ThrowsExactly demands DraritixHttpException itself, not a subclass.
        var refusal = Assert.ThrowsExactly<DraritixHttpException>(() => provider.Read("astronomy_pictures_of_day", PictureOfTheDay("1990-01-01")));

        // The message is built from the status, not from the msg field of the body.
        Assert.AreEqual("The counterparty answered 'Bad request' (HTTP 400).", refusal.Message);
        // The date is sent as given; the refusal comes only from the answer.
        Assert.AreEqual("GET /planetary/apod?date=1990-01-01&hd=False&&api_key=YOUR_NASA_API_KEY HTTP/1.1", service.Requests.Single().RequestLine);
    }
}
