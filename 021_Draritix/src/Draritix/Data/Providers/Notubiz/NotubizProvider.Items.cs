/*
 * Streams the items of each Notubiz module that passes the module filter. Items are fetched
 * lazily, so requests happen only as the caller enumerates and stop when it stops. When item ids
 * are given, requests are batched by id; otherwise items are read page by page, with a main_date
 * range applied when the query context is ColumnKind2.Value15. Each page read is written to the
 * trace.
 */
using System.Globalization;
using System.Text.Json.Nodes;
using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Notubiz;

public partial class NotubizProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, IFileManagementWebAddressProvider
{
    private IEnumerable<JsonNode> EnumerateItems(ParameterReader query)
    {
        var organisationId16 = GetOrganisationCode(query);
        // A null result means no filter is applied, while an empty list means the filter can match
        // nothing.
        var moduleIds = GetIdFilterValues(
            query.State, query.Options, query.Query, "module_id");
        // In the Value15 context the item ids come from the "id" column; everywhere else they come
        // from "module_item_id".
        var moduleItemIds = GetIdFilterValues(
            query.State, query.Options, query.Query,
            query.Context != ColumnKind2.Value15 ? "module_item_id" : "id");

        DateTime? mainDateFrom = null;
        DateTime? mainDateTo = null;
        if (query.Context == ColumnKind2.Value15)
        {
            (mainDateFrom, mainDateTo) = GetDateRange(query.State, query.Options, query.Query, "main_date");
        }

        // An empty id list can't match anything, so no request is sent at all.
        if ((moduleIds != null && moduleIds.Count == 0) ||
            (moduleItemIds != null && moduleItemIds.Count == 0))
        {
            yield break;
        }

        foreach (var module in GetModules(query))
        {
            var currentId = NotubizJson.GetLong(module, "id");
            if (currentId == null || (moduleIds != null && !moduleIds.Contains(currentId.Value)))
            {
                continue;
            }

            string? moduleIdText = currentId.Value.ToString(CultureInfo.InvariantCulture);

            if (moduleItemIds != null)
            {
                // Duplicate ids are removed and the rest are sent 500 per request, so 1200 ids
                // give batches of 500, 500 and 200.
                var distinctModuleIds = moduleItemIds.Distinct().ToList();
                for (int batchIndex = 0; batchIndex < distinctModuleIds.Count; batchIndex += 500)
                {
                    var page = distinctModuleIds.GetRange(batchIndex, Math.Min(500, distinctModuleIds.Count - batchIndex));
                    string relativeAddress = BuildQueryUrl(
                        "/modules/" + moduleIdText + "/items",
                        ("organisation", organisationId16!),
                        ("ids", string.Join(",", page.Select(id => id.ToString(CultureInfo.InvariantCulture)))));

                    foreach (var item in NotubizJson.GetList(FetchJsonContaining(query, relativeAddress, "items", null), "items"))
                    {
                        var itemModule = NotubizJson.GetLong(item, "module_id");
                        // Items without a module_id are kept, and items that name another module
                        // are dropped.
                        if (itemModule == null || itemModule == currentId)
                        {
                            yield return item;
                        }
                    }
                }

                // Id batches replace paging, so the date range is not applied on this path.
                continue;
            }

            // As soon as either bound is set, both bounds go through ToFilterText, with true for
            // the lower bound and false for the upper. With no range, both parameters stay null.
            var dateFromText = mainDateFrom != null || mainDateTo != null
                ? ToFilterText(mainDateFrom, true)
                : null;
            var dateToText = mainDateFrom != null || mainDateTo != null
                ? ToFilterText(mainDateTo, false)
                : null;

            long pageOffset = 0;
            long? totalResults = null;
            do
            {
                string relativeAddress = BuildQueryUrl(
                    "/modules/" + moduleIdText + "/items",
                    ("organisation", organisationId16!),
                    ("date_from", dateFromText),
                    ("date_to", dateToText),
                    ("limit", 500.ToString(CultureInfo.InvariantCulture)),
                    ("start", pageOffset.ToString(CultureInfo.InvariantCulture)));

                JsonNode? response = FetchJsonContaining(query, relativeAddress, "items", null);

                // A missing total counts as 0, which ends the loop after the first page.
                totalResults = NotubizJson.GetLong(NotubizJson.Get(response, "pagination"), "total_results") ?? 0;
                int rows = 0;
                foreach (var item in NotubizJson.GetList(response, "items"))
                {
                    rows++;
                    yield return item;
                }

                DraritixTrace.WriteLine(
                    query.State, query.Options,
                    $"Read {rows:N0} entries of register {moduleIdText} of organisation {organisationId16} from position {pageOffset:N0} of {totalResults:N0}.",
                    "itgennbz016", LoggingLevel.Info);

                // An empty page stops paging even when the reported total is larger, so a total
                // that is too high can't keep the loop running.
                if (rows == 0)
                {
                    break;
                }

                // With 1200 total results the offsets are 0, 500 and 1000; at 1500 the loop
                // condition fails and paging ends.
                pageOffset += 500;
            } while (totalResults == null || pageOffset < totalResults);
        }
    }
}
