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
    private static (ObjectDefinition Table, List<Dictionary<string, object>> Rows) ReadOrders(string ordersJson, Dictionary<string, object>? extraSettings = null)
    {
        string folder = Directory.CreateTempSubdirectory("draritix-swagger").FullName;

        try
        {
            string specificationPath = Path.Combine(folder, "shop.json");
            File.WriteAllText(specificationPath, Specification);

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
}
