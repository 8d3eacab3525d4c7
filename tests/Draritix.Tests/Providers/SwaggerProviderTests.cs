using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Swagger.BigData;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The Swagger file provider (BigDataJson): its tables come from an OpenAPI specification file and its rows from the JSON
/// files under its directory, one subdirectory per partition. As in FileProviderTests, the provider is registered and
/// instantiated by name and given what its open gives behind the licence check.
/// </summary>
[TestClass]
public class SwaggerProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(SwaggerProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(SwaggerProviderTests));

    private const string Specification = """
        {
          "openapi": "3.0.1",
          "info": { "title": "Shop", "version": "1.0" },
          "paths": {
            "/orders": {
              "get": {
                "operationId": "Orders",
                "responses": {
                  "200": {
                    "description": "The orders.",
                    "content": {
                      "application/json": {
                        "schema": { "type": "array", "items": { "$ref": "#/components/schemas/Order" } }
                      }
                    }
                  }
                }
              }
            }
          },
          "components": {
            "schemas": {
              "Order": {
                "type": "object",
                "required": [ "id" ],
                "properties": {
                  "id": { "type": "integer", "format": "int64" },
                  "customer": { "type": "string" },
                  "amount": { "type": "number", "format": "double" }
                }
              }
            }
          }
        }
        """;

    /// <summary>
    /// The provider with the read of its files that a select reaches after its licence check.
    /// </summary>
    private sealed class OrdersProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : SwaggerBigDataFileProvider(owner, executionOptions, sqlExecutionStep)
    {
        public PartitionData[] Read(ObjectDefinition objectDefinition) => FetchData(owner, executionOptions, null, objectDefinition, new QueryObject(), null);
    }

    /// <summary>
    /// Writes the specification and the order files of partition "acme", opens the provider on them with the extra
    /// settings, and gives the table of the orders with its rows by column name.
    /// </summary>
    private static (ObjectDefinition Table, List<Dictionary<string, object>> Rows) ReadOrders(string ordersJson, Dictionary<string, object>? extraSettings = null, string specification = Specification)
    {
        string folder = Directory.CreateTempSubdirectory("draritix-swagger").FullName;

        try
        {
            string specificationPath = Path.Combine(folder, "shop.json");
            File.WriteAllText(specificationPath, specification);

            string dataFolder = Path.Combine(folder, "data");
            Directory.CreateDirectory(Path.Combine(dataFolder, "acme", "orders"));
            File.WriteAllText(Path.Combine(dataFolder, "acme", "orders", "orders1.json"), ordersJson);

            var settings = new Dictionary<string, object> { ["swagger-specification-files"] = specificationPath, ["directories"] = dataFolder, ["extension"] = "*.json", ["file-index-maintain"] = false, ["file-index-use"] = false };
            foreach (KeyValuePair<string, object> setting in extraSettings ?? [])
            {
                settings[setting.Key] = setting.Value;
            }

            var provider = (OrdersProvider)FileProviderTests.OpenBehindLicenceCheck("BigDataJson", typeof(OrdersProvider), settings);

            ObjectDefinition table = provider.GetObjectMetadata(owner, executionOptions, null, "Orders", true).Item2.Values.Single();
            IReadOnlyList<DatabaseColumn> columns = table.GetFields(owner, executionOptions, null).Fields;

            List<Dictionary<string, object>> rows = provider.Read(table)
                .SelectMany(c => c.Data.ToBlockingEnumerable())
                .Select(row => columns.Select((column, position) => (column.Name, Value: row[position])).ToDictionary(c => c.Name, c => c.Value))
                .ToList();

            return (table, rows);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// The GET operation of the specification becomes a table with the properties of its response items as columns, and
    /// the records of the files under the partition are its rows, each with the file it came from.
    /// </summary>
    [TestMethod]
    public void SpecificationGivesTableAndFilesGiveRows()
    {
        (ObjectDefinition table, List<Dictionary<string, object>> rows) =
            ReadOrders("""[ { "id": 1, "customer": "Jansen", "amount": 12.5 }, { "id": 2, "customer": "De Vries", "amount": 7 } ]""");

        CollectionAssert.IsSubsetOf(new[] { "id", "customer", "amount", "file_name", "file_row_number" }, table.GetFields(owner, executionOptions, null).Fields.Select(f => f.Name).ToArray());
        Assert.AreEqual(2, rows.Count);
        Assert.AreEqual("Jansen", rows[0]["customer"]);
        Assert.AreEqual(2L, Convert.ToInt64(rows[1]["id"]));
        Assert.AreEqual("orders1.json", rows[1]["file_name"]);
    }

    /// <summary>
    /// With duplicate-row-mode Skip a record that repeats an earlier one (the table has no key, as no update or delete
    /// operation names one) is left out; with Error it stops the read; an unknown mode is refused.
    /// </summary>
    [TestMethod]
    public void DuplicateRowModeSkipsOrRefusesRepeatedRecords()
    {
        const string ordersWithRepeat = """[ { "id": 1, "customer": "Jansen" }, { "id": 1, "customer": "Jansen" }, { "id": 3, "customer": "Bakker" } ]""";

        List<Dictionary<string, object>> rows = ReadOrders(ordersWithRepeat, new Dictionary<string, object> { ["duplicate-row-mode"] = "Skip" }).Rows;
        CollectionAssert.AreEqual(new[] { "Jansen", "Bakker" }, rows.Select(r => r["customer"]).ToArray());

        Assert.ThrowsExactly<DraritixSqlException>(() => ReadOrders(ordersWithRepeat, new Dictionary<string, object> { ["duplicate-row-mode"] = "Error" }));
        Assert.ThrowsExactly<DraritixSystemException>(() => ReadOrders(ordersWithRepeat, new Dictionary<string, object> { ["duplicate-row-mode"] = "Sometimes" }));
    }

    /// <summary>
    /// A success response declared by its range ("2XX", as OpenAPI 3 allows) gives the table and its rows as "200" does.
    /// </summary>
    [TestMethod]
    public void RangeSuccessResponseGivesTable()
    {
        List<Dictionary<string, object>> rows = ReadOrders("""[ { "id": 1, "customer": "Jansen" } ]""", null, Specification.Replace("\"200\"", "\"2XX\"")).Rows;

        Assert.AreEqual("Jansen", rows.Single()["customer"]);
    }

    /// <summary>
    /// A property of the response items that is a list of lists gives a table of the inner lists' items on a path with one
    /// array level for each list.
    /// </summary>
    [TestMethod]
    public void ListOfListsGivesTableOnItsPath()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-swagger").FullName;

        try
        {
            string specificationPath = Path.Combine(folder, "shop.json");
            File.WriteAllText(specificationPath, Specification.Replace("""
                "customer": { "type": "string" },
                """, """
                "customer": { "type": "string" }, "lines": { "type": "array", "items": { "type": "array", "items": { "type": "object", "properties": { "sku": { "type": "string" } } } } },
                """));
            string dataFolder = Directory.CreateDirectory(Path.Combine(folder, "data")).FullName;

            var provider = (OrdersProvider)FileProviderTests.OpenBehindLicenceCheck("BigDataJson", typeof(OrdersProvider), new Dictionary<string, object> { ["swagger-specification-files"] = specificationPath, ["directories"] = dataFolder, ["extension"] = "*.json", ["file-index-maintain"] = false, ["file-index-use"] = false });

            string[] basePaths = provider.GetDataContainerMetadata(owner, executionOptions, null).Values.OfType<Draritix.Data.Providers.OData.ODataObjectDefinition>().Select(o => o.BasePath).ToArray();

            CollectionAssert.Contains(basePaths, "[*].lines[*][*]");
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}

/// <summary>
/// The Swagger HTTP provider: its tables come from an OpenAPI specification file and its rows from the GET operations
/// of the API, here a web server on 127.0.0.1 that the test starts. The program's class is abstract (its subclasses are
/// the SaaS providers), so the provider here is its smallest subclass, registered and instantiated by name as the
/// program does and granted no licence: the rows are read behind the licence check, with the per-partition reader.
/// </summary>
[TestClass]
public class SwaggerHttpProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(SwaggerHttpProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(SwaggerHttpProviderTests));

    public class LoopbackSwaggerProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : Draritix.Data.Providers.Swagger.Http.SwaggerHttpProvider(owner, executionOptions, sqlExecutionStep)
    {
        public override Guid DiscoveryGroupId => Guid.Empty;
        public override string DiscoveryGroupName => nameof(LoopbackSwaggerProvider);
        public override int DiscoveryGroupSortingOrder => 0;
        public override string DiscoveryGroupIconResourceName16 => null;
        public override string DiscoveryGroupIconResourceName32 => null;
        public override int DiscoveryDatabaseSortingOrder => 0;

        public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;

        protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials) => true;

        protected override bool IncludeHttpPatchEndpoints => true;

        /// <summary>
        /// The rows of a table as the fetch reads one partition.
        /// </summary>
        internal List<NamedArray> Read(ObjectDefinition table)
        {
            string name = table.GetFullQualifiedName(owner, executionOptions, null);
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, name);
            var walkInfos = (List<Draritix.Data.Providers.OData.JsonWalkInfo>)typeof(Draritix.Data.Providers.OData.JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            return FetchDataOnePartition(owner, executionOptions, null, "DEFAULT", ((Draritix.Data.Providers.OData.ODataObjectDefinition)table).BasePath, walkInfos,
                table, fields, new QueryObject(), new ParameterList(), null, null, null, NamedArrayPool.NoPooling).ToList();
        }
    }

    /// <summary>
    /// The provider of a connection with two specifications, that of the file and one with the POST bill_order, whose
    /// POSTs that no table takes become package functions.
    /// </summary>
    public sealed class TwoSpecificationsProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : LoopbackSwaggerProvider(owner, executionOptions, sqlExecutionStep)
    {
        private const string Second = """{ "openapi": "3.0.1", "info": { "title": "Billing", "version": "1.0" }, "paths": { "/invoices": { "post": { "operationId": "bill_order", "tags": [ "billing" ], "responses": { "204": { "description": "Billed." } } } } } }""";

        protected override bool AddPackageFunctionForTableFunctionDmlActions => true;

        protected override bool IncludeHttpPostEndpointsAsPackageFunction => true;

        protected override Draritix.Data.Providers.Swagger.Http.SwaggerSpecification[] GetSwaggerSpecificationOverride(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionStringAttributes connectionAttributes)
            => [.. base.GetSwaggerSpecificationOverride(owner, executionOptions, sqlExecutionStep, connectionAttributes)!,
                new("second", null, Second, App.Discretion.SwaggerSchemaImporter.LoadDocumentWithVersion(owner, executionOptions, this, null, Second).Item1, null)];
    }

    private const string Specification = """
        {
          "openapi": "3.0.1",
          "info": { "title": "Shop", "version": "1.0" },
          "paths": {
            "/orders": {
              "get": {
                "operationId": "Orders",
                "responses": {
                  "200": {
                    "description": "The orders.",
                    "content": { "application/json": { "schema": { "type": "array", "items": { "$ref": "#/components/schemas/Order" } } } }
                  }
                }
              }
            }
          },
          "components": {
            "schemas": {
              "Order": {
                "type": "object",
                "properties": { "id": { "type": "integer", "format": "int64" }, "customer": { "type": "string" } }
              }
            }
          }
        }
        """;

    /// <summary>
    /// The provider, registered and opened with the specification and the URL of the API.
    /// </summary>
    private static LoopbackSwaggerProvider Open(string folder, string specification, string url, Type? providerType = null)
    {
        string specificationPath = Path.Combine(folder, "shop.json");
        File.WriteAllText(specificationPath, specification);

        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["LoopbackSwagger"] = providerType ?? typeof(LoopbackSwaggerProvider) }));
        var provider = (LoopbackSwaggerProvider)connectionManager.InstantiateProvider(owner, executionOptions, "LoopbackSwagger");

        var attributes = new ConnectionStringAttributes(owner, executionOptions);
        attributes.AddOrReplace(owner, executionOptions, "swagger-specification-file", specificationPath, nameof(SwaggerHttpProviderTests), nameof(SwaggerHttpProviderTests), false);
        attributes.AddOrReplace(owner, executionOptions, "api-url", url, nameof(SwaggerHttpProviderTests), nameof(SwaggerHttpProviderTests), false);
        provider.ProviderAttributes.MergeSettings(owner, executionOptions, null, connectionManager, attributes, ProviderAttributeNewValueOrigin.ConnectionString, true);
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        provider.OnAfterOpen(owner, executionOptions, null, "log on");
        provider.SetOAuthToken(owner, executionOptions, new OAuthToken(owner, executionOptions, "token-of-the-connection", OAuthTokenType.AccessToken, null, null, null, null, provider));

        return provider;
    }

    /// <summary>
    /// Answers one request on the listener with the JSON body; returns the request line.
    /// </summary>
    private static async Task<string> Serve(System.Net.Sockets.TcpListener listener, string body)
    {
        try
        {
            using System.Net.Sockets.TcpClient client = await listener.AcceptTcpClientAsync();
            using System.Net.Sockets.NetworkStream stream = client.GetStream();
            using StreamReader reader = new StreamReader(stream, System.Text.Encoding.ASCII, false, 1024, true);

            string requestLine = await reader.ReadLineAsync();
            while (!string.IsNullOrEmpty(await reader.ReadLineAsync()))
            {
            }

            byte[] content = System.Text.Encoding.UTF8.GetBytes(body);
            await stream.WriteAsync(System.Text.Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n"));
            await stream.WriteAsync(content);

            return requestLine;
        }
        finally
        {
            listener.Stop();
        }
    }

    /// <summary>
    /// The GET operation of the specification becomes a table with the properties of its response items as columns, and
    /// the answer of the API to the GET on its path gives its rows.
    /// </summary>
    [TestMethod]
    public async Task SpecificationGivesTableAndGetGivesRows()
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        Task<string> server = Serve(listener, """[ { "id": 1, "customer": "Jansen" }, { "id": 2, "customer": "De Vries" } ]""");

        string folder = Directory.CreateTempSubdirectory("draritix-swagger-http").FullName;

        try
        {
            LoopbackSwaggerProvider provider = Open(folder, Specification, $"http://127.0.0.1:{port}");

            ObjectDefinition table = provider.GetObjectMetadata(owner, executionOptions, null, "Orders", true).Item2.Values.Single();
            CollectionAssert.IsSubsetOf(new[] { "id", "customer" }, table.GetFields(owner, executionOptions, null).Fields.Select(f => f.Name).ToArray());

            List<NamedArray> rows = await Task.Run(() => provider.Read(table));

            CollectionAssert.AreEqual(new object[] { "Jansen", "De Vries" }, rows.Select(r => r["customer"]).ToArray());
            Assert.AreEqual(2L, Convert.ToInt64(rows[1]["id"]));
            Assert.AreEqual("GET /orders HTTP/1.1", await server);
        }
        finally
        {
            listener.Stop();
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// A PATCH on the item path of the GET's collection, with no PUT, becomes the update of the table.
    /// </summary>
    [TestMethod]
    public void PatchBecomesUpdateOfTable()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-swagger-http").FullName;
        using var service = new LoopbackService(request => (200, "application/json", "[]"));

        try
        {
            string specification = Specification.Replace("\"paths\": {", """
                "paths": {
                  "/orders/{id}": {
                    "patch": {
                      "operationId": "UpdateOrder",
                      "parameters": [ { "name": "id", "in": "path", "required": true, "schema": { "type": "integer" } } ],
                      "responses": { "204": { "description": "Updated." } }
                    }
                  },
                """);

            var table = (Draritix.Data.Providers.Swagger.SwaggerObjectDefinition)Open(folder, specification, service.Url).GetObjectMetadata(owner, executionOptions, null, "Orders", true).Item2.Values.Single();

            Assert.AreEqual("patch", table.UpdateOperation?.Method);
            Assert.IsTrue(table.CanUpdate);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// With two specifications the package functions of both are kept: the POST of the first with those of the second.
    /// </summary>
    [TestMethod]
    public void PackageFunctionsOfEverySpecificationAreKept()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-swagger-http").FullName;
        using var service = new LoopbackService(request => (200, "application/json", "[]"));

        try
        {
            string specification = Specification.Replace("\"paths\": {", """
                "paths": {
                  "/shipments": { "post": { "operationId": "ship_order", "tags": [ "shipping" ], "responses": { "204": { "description": "Shipped." } } } },
                """);

            LoopbackSwaggerProvider provider = Open(folder, specification, service.Url, typeof(TwoSpecificationsProvider));
            provider.GetDataContainerMetadata(owner, executionOptions, null);

            string[] functions = provider.GetPsqlPackages(owner, executionOptions, null).Values.SelectMany(p => p.Functions.Keys).ToArray();

            CollectionAssert.IsSubsetOf(new[] { "ship_order", "bill_order" }, functions);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// A success response declared by its range ("2XX", as OpenAPI 3 allows) gives the table as "200" does.
    /// </summary>
    [TestMethod]
    public void RangeSuccessResponseGivesTable()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-swagger-http").FullName;
        using var service = new LoopbackService(request => (200, "application/json", "[]"));

        try
        {
            string specification = SaasSwaggerFamiliesTests.Specification("/orders", "getOrders", "Orders", [], null, "id:integer").Replace("\"200\"", "\"2XX\"");

            Assert.AreEqual(1, SaasSwaggerFamiliesTests.Tables(SaasSwaggerFamiliesTests.Open("GitLab", specification, service.Url, folder)).Length);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// A next-page link that gives only a query, relative to the request, keeps the address of the request; its
    /// parameters replace those of the same name and the others stay.
    /// </summary>
    [TestMethod]
    public void RelativeNextPageKeepsAddressAndTakesQuery()
    {
        var request = new Draritix.Data.Providers.Swagger.SwaggerRequest { Url = "https://service.example/orders" };
        request.QueryString["page"] = "1";
        request.QueryString["size"] = "50";

        Draritix.Data.Providers.Swagger.SwaggerRequest next = request.Clone(owner, executionOptions, "?page=2");

        Assert.AreEqual("https://service.example/orders", next.Url);
        CollectionAssert.AreEquivalent(new Dictionary<string, string> { ["page"] = "2", ["size"] = "50" }, next.QueryString);
    }
}
