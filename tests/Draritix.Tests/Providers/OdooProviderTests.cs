using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Odoo;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The Odoo provider, registered and instantiated by name as the program does, against a loopback stand-in of an Odoo
/// server's JSON-RPC endpoint (the server setting names the stand-in, the database and the credentials are the
/// connection's). The open logs on and reads the languages, the schema is read from ir.model and ir.model.fields, and
/// the rows are read behind the select's checks with the per-partition reader of the provider, as the fetch joins them.
/// </summary>
[TestClass]
public class OdooProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(OdooProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(OdooProviderTests));

    /// <summary>
    /// The provider with the stand-in as its server.
    /// </summary>
    public sealed class LoopbackOdooProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : OdooProvider(owner, executionOptions, sqlExecutionStep)
    {
        /// <summary>
        /// The credentials of the connection, as the open sets them, and the steps after the open.
        /// </summary>
        internal void OpenWith(string logOnCode, string password)
        {
            SetUserLogOnCode(owner, executionOptions, logOnCode);
            Password = password;
            IsOpened = true;
            OnAfterOpenInternal(owner, executionOptions, null, null);
            IsAfterOpened = true;
        }

        /// <summary>
        /// The rows of the table for the query, read as the fetch reads one partition.
        /// </summary>
        internal List<NamedArray> Read(string schemaName, string tableName, QueryObject queryObject)
        {
            var table = (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.SchemaName == schemaName && o.TableName == tableName);
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, table.GetFullQualifiedName(owner, executionOptions, null));
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            return FetchDataOnePartition(owner, executionOptions, table.ServiceUrlForSelect, null, table.BasePath, walkInfos,
                table, fields, queryObject, null, null, null, null, NamedArrayPool.NoPooling).ToList();
        }

        internal QueryObject Filter(string schemaName, string tableName, string column, CompareOperator compareOperator, object value)
        {
            var table = GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.SchemaName == schemaName && o.TableName == tableName);
            var field = GetFieldsForObject(owner, executionOptions, null, table.GetFullQualifiedName(owner, executionOptions, null)).Single(c => c.Name == column);

            return new QueryObject(owner, executionOptions, new SimpleFilter(owner, executionOptions, field, compareOperator, value));
        }

        /// <summary>
        /// The rows of the table function model.translations for the field of one row, as the fetch reads it.
        /// </summary>
        internal List<NamedArray> ReadTranslations(string modelName, string fieldName, int id)
        {
            var table = GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.SchemaName == "model" && o.TableName == "translations");
            var parameters = new ParameterList();
            parameters.Add(owner, executionOptions, "model_name", "string", modelName);
            parameters.Add(owner, executionOptions, "field_name", "string", fieldName);
            parameters.Add(owner, executionOptions, "id", "int64", id);

            return GetDataForAddedApplicationTables(owner, executionOptions, null, table, GetFieldsForObject(owner, executionOptions, null, table.GetFullQualifiedName(owner, executionOptions, null)),
                null, null, parameters, null, NamedArrayPool.NoPooling, null).ToList();
        }

        /// <summary>
        /// The count of the values of the column of the table, as the aggregate of a query asks Odoo for it.
        /// </summary>
        internal object[] CountValues(string schemaName, string tableName, string column)
        {
            var table = GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.SchemaName == schemaName && o.TableName == tableName);
            var field = GetFieldsForObject(owner, executionOptions, null, table.GetFullQualifiedName(owner, executionOptions, null)).Single(c => c.Name == column);

            return FetchAggregatesInternal(owner, executionOptions, null, new DynamicEntityFieldCollection(owner, executionOptions, null, table), null, null, [new AggregateRequest(AggregateFunction.Count, field)]).Item2;
        }
    }

    private const string Models = """{"jsonrpc":"2.0","id":1,"result":[{"id":80,"model":"res.partner","name":"Contact","info":"Partners"},{"id":81,"model":"res.company","name":"Companies"}]}""";

    private const string Fields = """
        {"jsonrpc":"2.0","id":1,"result":[
         {"id":1,"model":"res.partner","name":"id","ttype":"integer","field_description":"ID","readonly":true},
         {"id":2,"model":"res.partner","name":"name","ttype":"char","field_description":"Name","required":true},
         {"id":3,"model":"res.partner","name":"is_company","ttype":"boolean","field_description":"Is a Company"},
         {"id":4,"model":"res.partner","name":"country_id","ttype":"many2one","field_description":"Country","relation":"res.country"},
         {"id":5,"model":"res.company","name":"id","ttype":"integer","field_description":"ID"},
         {"id":6,"model":"res.company","name":"name","ttype":"char","field_description":"Company Name"}]}
        """;

    /// <summary>
    /// The answers of the stand-in: the endpoint refuses a GET as Odoo does, and answers the calls of the JSON-RPC
    /// requests by their model; the partners with what the test gives.
    /// </summary>
    private static Func<LoopbackRequest, (int, string, string)> Server(Func<LoopbackRequest, (int, string, string)> partners)
        => request => request.RequestLine.StartsWith("GET ") ? (400, "text/html", "Invalid JSON data")
            : request.Body.Contains("\"login\"") ? (200, "application/json", """{"jsonrpc":"2.0","id":1,"result":7}""")
            : request.Body.Contains("\"res.lang\"") ? (200, "application/json", """{"jsonrpc":"2.0","id":1,"result":[{"id":1,"name":"English (US)","code":"en_US","iso_code":"en"}]}""")
            : request.Body.Contains("\"ir.model.fields\"") ? (200, "application/json", Fields)
            : request.Body.Contains("\"ir.model\"") ? (200, "application/json", Models)
            : partners(request);

    private static LoopbackOdooProvider Open(LoopbackService service)
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["Odoo"] = typeof(LoopbackOdooProvider) }));
        var provider = (LoopbackOdooProvider)connectionManager.InstantiateProvider(owner, executionOptions, "Odoo");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        provider.ProviderAttributes.Single(a => a.Code == "server").SetValue(owner, executionOptions, null, provider.Manager, service.Url, ProviderAttributeNewValueOrigin.ConnectionString);
        provider.ProviderAttributes.Single(a => a.Code == "database").SetValue(owner, executionOptions, null, provider.Manager, "shop-" + Guid.NewGuid().ToString("N"), ProviderAttributeNewValueOrigin.ConnectionString);
        provider.CheckUrls(owner, executionOptions, null);
        provider.OpenWith("admin", "secret");

        return provider;
    }

    [TestMethod]
    public void ListsTheModelsOfTheServerAsTablesAndReadsTheRowsOfOneWithAFilter()
    {
        using var service = new LoopbackService(Server(_ => (200, "application/json",
            """{"jsonrpc":"2.0","id":99,"result":[{"id":3,"name":"Acme","is_company":true,"country_id":[166,"Netherlands"]}]}""")));
        LoopbackOdooProvider provider = Open(service);

        CollectionAssert.IsSubsetOf(new[] { "res.partner", "res.company", "model.translations" },
            provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.SchemaName + "." + o.TableName).ToArray());

        NamedArray row = provider.Read("res", "partner", provider.Filter("res", "partner", "is_company", CompareOperator.Equals, true)).Single();

        Assert.AreEqual("Acme", row["name"]);
        Assert.AreEqual(166L, row["country_id"]);
        Assert.AreEqual("Netherlands", row["country_id_label"]);
        LoopbackRequest request = service.Requests.Last();
        Assert.AreEqual("POST /jsonrpc HTTP/1.1", request.RequestLine);
        StringAssert.Contains(request.Body, "\"args\":[");
        StringAssert.Contains(request.Body, ",7,\"secret\",\"res.partner\",\"search_read\",[[[\"is_company\",\"=\",true]]]");
    }

    [TestMethod]
    public void AnErrorAnswerOfTheServerGivesItsMessage()
    {
        using var service = new LoopbackService(Server(_ => (200, "application/json",
            """{"jsonrpc":"2.0","id":1,"error":{"code":200,"message":"Odoo Server Error","data":{"name":"odoo.exceptions.UserError","debug":"","message":"The operation cannot be completed: the partner is archived."}}}""")));
        LoopbackOdooProvider provider = Open(service);

        var refusal = Assert.Throws<Exception>(() => provider.Read("res", "partner", null));

        StringAssert.Contains(refusal.Message, "the partner is archived");
    }

    /// <summary>
    /// A count of a column counts its values, not the rows: Odoo is asked for the count of the field by read_group, not
    /// for the number of rows by search_count.
    /// </summary>
    [TestMethod]
    public void ACountOfAColumnCountsItsValuesNotTheRows()
    {
        using var service = new LoopbackService(Server(request =>
            request.Body.Contains("\"search_count\"") ? (200, "application/json", """{"jsonrpc":"2.0","id":1,"result":5}""")
            : request.Body.Contains("\"read_group\"") ? (200, "application/json", """{"jsonrpc":"2.0","id":1,"result":[{"__count":5,"country_id:count":3}]}""")
            : (200, "application/json", """{"jsonrpc":"2.0","id":1,"result":{"server_version_info":[17,0,0,"final",0]}}""")));
        LoopbackOdooProvider provider = Open(service);

        Assert.AreEqual(3L, provider.CountValues("res", "partner", "country_id").Single());
    }

    /// <summary>
    /// The translations of a field are read a page at a time: after a full page the next asks for the rows from where
    /// it ended.
    /// </summary>
    [TestMethod]
    public void TheTranslationsOfAFieldAreReadPageAfterPage()
    {
        static string Page(int rows) => """{"jsonrpc":"2.0","id":1,"result":[""" + string.Join(",", Enumerable.Repeat("""[{"lang":"nl_NL","source":"Chair","value":"Stoel"}]""", rows)) + "]}";
        using var service = new LoopbackService(Server(request => (200, "application/json", Page(request.Body.Contains("\"offset\":0,") ? 500 : 1))));
        LoopbackOdooProvider provider = Open(service);

        provider.ReadTranslations("res.partner", "name", 3);

        string[] calls = service.Requests.Select(r => r.Body).Where(b => b.Contains("\"get_field_translations\"")).ToArray();
        Assert.AreEqual(2, calls.Length);
        StringAssert.Contains(calls[1], "\"offset\":500,");
    }
}
