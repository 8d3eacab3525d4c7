/*
 * Tests a Smartsheet provider subclass against a LoopbackService that answers every request with a
 * status, content type and body picked from the request target, and records each request. Open
 * registers the subclass under the name "Smartsheet" and makes an instance through a
 * ConnectionManager. It then makes that instance the active connection provider, points its API
 * base URL at the loopback and sets the token, all before CheckUrls. The nested class reaches the
 * provider's protected select, update and insert paths directly. Each test checks both what those
 * paths return and the exact targets, request lines, bodies and headers the service recorded.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Smartsheet;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The Smartsheet provider, registered and instantiated by name as the program does, against a loopback stand-in of the
/// API (its base URL points at the stand-in). The rows are read behind the select's checks with the request URL and the
/// per-partition reader, and the insert behind the insert's checks, as the program joins them.
/// </summary>
[TestClass]
public class SmartsheetProviderTests
{
    /// <summary>
    /// Created once for the class; every test and every call of the nested provider shares this
    /// owner and the options below.
    /// </summary>
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(SmartsheetProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(SmartsheetProviderTests));

    /// <summary>
    /// The provider with the stand-in as its API and the token of the connection.
    /// </summary>
    public sealed class LoopbackSmartsheetProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : SmartsheetProvider(owner, executionOptions, sqlExecutionStep)
    {
        /// <summary>
        /// Open calls this before CheckUrls, so the checks run against the loopback URL set here.
        /// The token is stored as Password, and the first test sees it sent as "Bearer token-1".
        /// </summary>
        internal void UseService(string url, string token)
        {
            SetApiBaseUrl(owner, executionOptions, url);
            Password = token;
        }

        /// <summary>
        /// Single throws unless exactly one metadata object has both names, so a missing or
        /// duplicated table fails here rather than in a later read.
        /// </summary>
        internal ODataObjectDefinition Table(string schemaName, string tableName)
            => (ODataObjectDefinition)GetDataContainerMetadata(owner, executionOptions, null).Values.Single(o => o.SchemaName == schemaName && o.TableName == tableName);

        /// <summary>
        /// The rows of the table for the query, read as the fetch reads one partition.
        /// </summary>
        internal List<NamedArray> Read(ODataObjectDefinition table, QueryObject queryObject)
        {
            JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(owner, executionOptions, null, table.GetFullQualifiedName(owner, executionOptions, null));
            // The walk infos come from a static method found by name, by reflection, in the
            // assembly of JsonWalkInfo. If the type or method is missing, the null-forgiving chain
            // fails with a NullReferenceException at this line.
            var walkInfos = (List<JsonWalkInfo>)typeof(JsonWalkInfo).Assembly.GetType("Discretion.ParameterTreeBuilder")!
                .GetMethod("GetJsonWalkInfoList")!.Invoke(null, [owner, executionOptions, fields]);

            // ToList drains the whole fetch inside Read, so every page request has reached the
            // service before Read returns. The request assertions rely on that.
            return FetchDataOnePartition(owner, executionOptions, table.ServiceUrlForSelect, null, table.BasePath, walkInfos,
                table, fields, queryObject, null, null, null, null, NamedArrayPool.NoPooling).ToList();
        }

        /// <summary>
        /// Builds an equality filter on the field whose name matches exactly; Single throws if no
        /// field or several fields have that name.
        /// </summary>
        internal QueryObject Where(ODataObjectDefinition table, string columnName, object value)
            => new QueryObject(owner, executionOptions, new SimpleFilter(owner, executionOptions,
                GetFieldsForObject(owner, executionOptions, null, table.GetFullQualifiedName(owner, executionOptions, null)).Fields.Single(f => f.Name == columnName), CompareOperator.Equals, value));

        /// <summary>
        /// Item2 of the returned pair is the count of changed rows; renaming sheet 42 gives 1.
        /// </summary>
        internal long Update(ODataObjectDefinition table, QueryObject queryObject, ParameterList values)
            => UpdateReturningMessage(owner, executionOptions, new DynamicEntityFieldCollection(table.GetFullQualifiedName(owner, executionOptions, null)), queryObject, values, null, null).Item2;

        /// <summary>
        /// Item2 is the InsertResponse; its PrimaryKey comes from the id in the service's result,
        /// 9001 in the insert test.
        /// </summary>
        internal InsertResponse Insert(ODataObjectDefinition table, ParameterList values)
            => InsertReturningMessage(owner, executionOptions, null, new DynamicEntityFieldCollection(table.GetFullQualifiedName(owner, executionOptions, null)), false, values, null, null).Item2;
    }

    private static LoopbackSmartsheetProvider Open(LoopbackService service)
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["Smartsheet"] = typeof(LoopbackSmartsheetProvider) }));
        var provider = (LoopbackSmartsheetProvider)connectionManager.InstantiateProvider(owner, executionOptions, "Smartsheet");
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        provider.UseService(service.Url, "token-1");
        provider.CheckUrls(owner, executionOptions, null);

        return provider;
    }

    /// <summary>
    /// Sheets(101, 1, 2) yields totalPages 2 and a single entry with id 101 named "Plan 101", the
    /// last row of the second page.
    /// </summary>
    private static string Sheets(int first, int count, int totalPages)
        => "{\"totalPages\":" + totalPages + ",\"data\":[" + string.Join(",", Enumerable.Range(first, count).Select(i => $$"""{"id":{{i}},"name":"Plan {{i}}","accessLevel":"OWNER"}""")) + "]}";

    [TestMethod]
    public void ListsItsTablesAndReadsTheSheetsPageByPageAndOneSheetByItsIdWithItsTimeInUtc()
    {
        // Any target other than the two page URLs, including the single-sheet request, gets sheet
        // 42 with a +01:00 modification time.
        using var service = new LoopbackService(request => (200, "application/json", request.Target switch
        {
            "/sheets?page=1&pageSize=100" => Sheets(1, 100, 2),
            "/sheets?page=2&pageSize=100" => Sheets(101, 1, 2),
            _ => """{"id":42,"name":"Budget","accessLevel":"VIEWER","modifiedAt":"2026-03-01T10:15:00+01:00"}"""
        }));
        LoopbackSmartsheetProvider provider = Open(service);

        // IsSubsetOf only demands that these five tables are listed; any other tables may be
        // listed too.
        CollectionAssert.IsSubsetOf(new[] { "Sheets.Sheets", "Sheets.SheetRows", "Sheets.SheetCells", "Workspaces.Workspaces", "Users.Users" },
            provider.GetDataContainerMetadata(owner, executionOptions, null).Values.Select(o => o.SchemaName + "." + o.TableName).ToArray());
        ODataObjectDefinition sheets = provider.Table("Sheets", "Sheets");

        List<NamedArray> all = provider.Read(sheets, null);
        // Filtering on sheet_id 42 turns the read into /sheets/42 with a page size of 1 instead of
        // paging the list.
        List<NamedArray> one = provider.Read(sheets, provider.Where(sheets, "sheet_id", 42L));

        // 100 rows from page 1 plus 1 row from page 2 gives 101.
        Assert.HasCount(101, all);
        Assert.AreEqual("Plan 101", all.Last()["name"]);
        Assert.AreEqual("Budget", one.Single()["name"]);
        // 10:15 at +01:00 is 09:15 UTC. DateTime equality compares ticks and ignores Kind, so the
        // unspecified-kind value matches.
        Assert.AreEqual(new DateTime(2026, 3, 1, 9, 15, 0), one.Single()["modified_at"]);
        // Exact order: both list pages first, then the single-sheet request.
        CollectionAssert.AreEqual(new[] { "/sheets?page=1&pageSize=100", "/sheets?page=2&pageSize=100", "/sheets/42?page=1&pageSize=1" },
            service.Requests.Select(r => r.Target).ToArray());
        Assert.AreEqual("Bearer token-1", service.Requests.Last().Headers["Authorization"]);
    }

    [TestMethod]
    public void InsertsARowAtTheBottomOfItsSheet()
    {
        // Every request gets the same success body, so the assertions depend only on what the
        // provider sent.
        using var service = new LoopbackService(_ => (200, "application/json", """{"message":"SUCCESS","resultCode":0,"result":[{"id":9001,"rowNumber":7}]}"""));
        LoopbackSmartsheetProvider provider = Open(service);
        var values = new ParameterList();
        // Only the sheet id is given, and it ends up in the path /sheets/42/rows rather than in
        // the body.
        values.Add(owner, executionOptions, "sheet_id", "int64", 42L);

        InsertResponse response = provider.Insert(provider.Table("Sheets", "SheetRows"), values);

        Assert.AreEqual(9001L, response.PrimaryKey);
        Assert.AreEqual("POST /sheets/42/rows HTTP/1.1", service.Requests.Single().RequestLine);
        Assert.AreEqual("""[{"toBottom":true}]""", service.Requests.Single().Body);
    }

    [TestMethod]
    public void RenamesTheSheetOfTheFilterOfItsUpdateAndRefusesAColumnItDoesNotTake()
    {
        using var service = new LoopbackService(_ => (200, "application/json", """{"message":"SUCCESS","resultCode":0,"result":{"id":42,"name":"Budget 2027"}}"""));
        LoopbackSmartsheetProvider provider = Open(service);
        ODataObjectDefinition sheets = provider.Table("Sheets", "Sheets");
        var name = new ParameterList();
        name.Add(owner, executionOptions, "name", "string", "Budget 2027");
        var accessLevel = new ParameterList();
        accessLevel.Add(owner, executionOptions, "access_level", "string", "OWNER");

        long updated = provider.Update(sheets, provider.Where(sheets, "sheet_id", 42L), name);
        // The second update is refused before anything is sent; the Single calls below show that
        // only the first update reached the service.
        var refusal = Assert.ThrowsExactly<ValidationException>(() => provider.Update(sheets, provider.Where(sheets, "sheet_id", 42L), accessLevel));

        Assert.AreEqual(1L, updated);
        Assert.AreEqual("PUT /sheets/42 HTTP/1.1", service.Requests.Single().RequestLine);
        Assert.AreEqual("""{"name":"Budget 2027"}""", service.Requests.Single().Body);
        Assert.AreEqual("itgensmk320", refusal.MessageCode);
    }

    [TestMethod]
    public void ARefusedTokenGivesTheProvidersMessage()
    {
        // Every request is refused with 401 and a Smartsheet error body.
        using var service = new LoopbackService(_ => (401, "application/json", """{"errorCode":1002,"message":"Your Access Token is invalid.","refId":"r-7"}"""));
        LoopbackSmartsheetProvider provider = Open(service);

        var refusal = Assert.ThrowsExactly<ValidationException>(() => provider.Read(provider.Table("Sheets", "Sheets"), null));

        Assert.AreEqual("itgensmk306", refusal.MessageCode);
        // The message combines errorCode, message, HTTP status and refId from the 401 body.
        StringAssert.Contains(refusal.Message, "Smartsheet 1002: Your Access Token is invalid. (HTTP 401, refId r-7)");
    }
}
