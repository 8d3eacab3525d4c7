/*
 * Turns responses from the REST service into streams of JSON rows. The page loop requests pages of
 * 100 and yields each data object until totalPages is reached. A downloaded document becomes one
 * row with base64 contents, and an element becomes either one request row or one row per history
 * entry. All three methods are iterators, so no call runs until enumeration, and stopping early
 * skips later pages.
 */
using System.Globalization;
using System.Text.Json.Nodes;

using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.NmbrsRest;

/// <summary>
/// Provider voor het raadplegen van Nmbrs REST.
/// </summary>
public partial class NmbrsRestProvider: JsonProviderFromHttpWithOAuthBase, IFileManagementProvider {


    internal IEnumerable<JsonObject> EnumeratePages(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string path, ObjectDefinition objectDefinition, QueryObject? queryObject, string? partitionCode, string callSafeName, string? extraQuery = null, CacheSettings? cacheSettings = null) {
        // Resolved once before the loop, so every page call shares the same cache settings.
        cacheSettings ??= GetCacheSettings(owner, executionOptions);
        int currentPage = 1;
        while (true) {
            // For example, path "x" on page 2 with extra query "a=b" gives
            // "x?pageNumber=2&pageSize=100&a=b". An empty extra query appends nothing.
            string pathToCall = $"{path}?pageNumber={currentPage.ToString(CultureInfo.InvariantCulture)}&pageSize={100.ToString(CultureInfo.InvariantCulture)}" + (!String.IsNullOrEmpty(extraQuery) ? "&" + extraQuery : null);
            JsonNode answer = GetJsonAnswer(owner, executionOptions, sqlExecutionStep, pathToCall, cacheSettings, objectDefinition, queryObject, null, partitionCode, callSafeName);
            // A page must carry a "data" key and a "pagination" object; anything else is rejected
            // rather than read as an empty page.
            if (answer is not JsonObject jsonObject || !jsonObject.ContainsKey("data") || jsonObject["pagination"] is not JsonObject) {
                throw new ValidationException(owner, executionOptions, "itgennrs034", Draritix.Basics.StringifyFormat.FormatSafe(GetTranslation(owner, executionOptions, "fenladex_nrs_answer_no_page_par1", "Nmbrs answered {0} without the data and pagination of a page; the answer probably came from a proxy in between. Try again."), pathToCall), null, null, null, null, false, null, true);
            }
            foreach (JsonObject item in JsonDateHelpers.GetDataObjects(answer)) {
                yield return item;
            }
            long? totalPages = JsonDateHelpers.GetPropertyLong(answer["pagination"], "totalPages");
            // A missing or non-integer totalPages stops after the current page. With totalPages 3,
            // pages 1, 2 and 3 are fetched.
            if (!totalPages.HasValue || currentPage >= totalPages.Value) {
                break;
            }
            currentPage++;
        }
    }


    private IEnumerable<JsonObject> EnumerateFileContents(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityRequestSpec table, ObjectDefinition objectDefinition, ParameterList parameters, string? partitionCode) {
        // The positional pattern only matches when the download result and all four elements are
        // non-null; otherwise nothing is yielded.
        if (DownloadDocument(owner, executionOptions, sqlExecutionStep, table, objectDefinition, parameters, partitionCode) is (string taskId, string fileName, string mediaType, byte[] contents)) {
            // sizeBytes counts the raw bytes, not the longer base64 text.
            yield return new JsonObject { ["taskId"] = taskId, ["fileName"] = fileName, ["mediaType"] = mediaType, ["sizeBytes"] = contents.LongLength, ["contents"] = Convert.ToBase64String(contents) };
        }
    }


    private IEnumerable<JsonObject> EnumerateRecords(EntityRequestSpec table, JsonObject element, Dictionary<string, string> requestValues) {
        // Without a history property, the element itself becomes the single row and there is no
        // parent.
        if (table.HistoryProperty is null) {
            JsonObject row = BuildRequestBody(table, element, null, requestValues);
            RememberEmployeeOfRow(table, row);
            yield return row;
            yield break;
        }
        // A missing or non-array history value yields no rows. Non-object entries are skipped, and
        // each entry is built with the element as its parent.
        if (element[table.HistoryProperty] is not JsonArray jsonArray) {
            yield break;
        }
        foreach (JsonObject item in jsonArray.OfType<JsonObject>()) {
            JsonObject jsonObject = BuildRequestBody(table, item, element, requestValues);
            RememberEmployeeOfRow(table, jsonObject);
            yield return jsonObject;
        }
    }
}
