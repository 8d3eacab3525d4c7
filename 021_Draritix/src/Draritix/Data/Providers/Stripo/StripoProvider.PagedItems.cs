/*
 * Supplies three helpers for the Stripo data provider. The first lazily reads a paged HTTP JSON
 * listing in pages of 100 items. The second flattens a bulk-operation response into one row per
 * outcome. The third posts MJML markup to a compile endpoint and returns the resulting HTML as a
 * single row. The page counter and running total live inside each enumeration, so separate
 * enumerations never share state.
 */
using App.Discretion;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.Stripo;

/// <summary>
/// Data Provider for Stripo.
/// </summary>
public partial class StripoProvider :
    JsonProviderFromHttpBase,
    IFileManagementProvider,
    IConnectionDataProvider,
    IDataProvider,
    DrabeDexProvider,
    IBasicProviderInfo,
    IDmlProvider,
    IFileManagementWebAddressProvider
{
    /// <summary>
    /// Pages are fetched only as the caller iterates, so a caller that stops early causes no
    /// further requests.
    /// </summary>
    private IEnumerable<JsonNode> EnumeratePagedItems(QueryContext context, string path, string extraQuery)
    {
        // Running count of the items yielded so far, compared against the server's "total" to
        // decide when to stop.
        long total = 0;

        // Page numbers start at zero, and the loop has no bound of its own, so it relies on the
        // break below.
        for (var page = 0; ; page++)
        {
            // extraQuery is appended directly after the page number, so a non-empty value must
            // bring its own separator, such as "&x=1".
            var tableResult =
                GetSingleObject(
                    context,
                    $"{path}?limit={100}&page={page}{extraQuery}");

            var dataContents =
                JsonHelpers.GetArrayProperty(tableResult, "data");

            // API providers indicate the number of total rows.

            foreach (var dataContent in dataContents)
            {
                yield return
                    dataContent;
            }

            total += dataContents.Count;

            var expectedTotal =
                JsonHelpers.GetLongProperty(tableResult, "total");

            // With "total" at 250, pages 0, 1 and 2 yield 100, 100 and 50 items, and the loop
            // stops without fetching page 3. Without a "total", only an empty page ends the loop.
            if (dataContents.Count == 0 || expectedTotal.HasValue && total >= expectedTotal.Value)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Rows come out grouped in this order: updated, copied, moved, then failed, and each row
    /// carries the operationId.
    /// </summary>
    internal static IEnumerable<JsonObject> ParseOperationOutcomes(JsonNode operation)
    {
        var id =
            JsonHelpers.GetPropertyString(operation, "operationId");

        var result =
            operation?["result"];

        foreach (var updated in JsonHelpers.GetArrayProperty(result, "updated"))
        {
            yield return
                new JsonObject
                {
                        ["operation_id"] = id,
                        ["outcome"] = "updated",
                        ["id"] = JsonHelpers.ToScalarString(updated)
                };
        }

        // Copy and failure entries are objects, so their ids come from named properties. Updated
        // and moved entries are scalars turned into strings.
        foreach (var copy in JsonHelpers.GetArrayProperty(result, "copies"))
        {
            yield return
                new JsonObject
                {
                        ["operation_id"] = id,
                        ["outcome"] = "copied",
                        ["id"] = JsonHelpers.GetLongProperty(copy, "sourceId"),
                        ["copy_id"] = JsonHelpers.GetLongProperty(copy, "copyId"),
                        ["copy_name"] = JsonHelpers.GetPropertyString(copy, "name")
                };
        }

        foreach (var moved in JsonHelpers.GetArrayProperty(result, "moved"))
        {
            yield return
                new JsonObject
                {
                        ["operation_id"] = id,
                        ["outcome"] = "moved",
                        ["id"] = JsonHelpers.ToScalarString(moved)
                };
        }

        foreach (var failed in JsonHelpers.GetArrayProperty(result, "failed"))
        {
            yield return
                new JsonObject
                {
                        ["operation_id"] = id,
                        ["outcome"] = "failed",
                        ["id"] = JsonHelpers.GetLongProperty(failed, "id"),
                        ["reason"] = JsonHelpers.GetPropertyString(failed, "reason")
                };
        }
    }

    /// <summary>
    /// Yields exactly one row whose "html" holds the endpoint's text/html response for the required
    /// "mjml" parameter, which is sent as JSON.
    /// </summary>
    private IEnumerable<JsonObject> CompileMjml(QueryContext context)
    {
        yield return
            new JsonObject
            {
                    ["html"] =
                        SendRawRequest(context.Globals, context.Options, context.SqlStep, "POST", "/v1/mjml/compile",
                            JsonHelpers.ToUtf8Bytes(new JsonObject
                            {
                                    ["mjml"] = context.GetRequiredParameter("mjml")
                            }),
                            "application/json; charset=utf-8", false, true, GetUserCacheSettings(
                                context.Globals,
                                context.Options),
                            context.Definition, context.Query, context.Parameters, out _, default, "text/html")
            };
    }
}
