/*
 * Turns three OpenBesluitvorming HTTP endpoints (search, sources and stats) into lazily yielded
 * flat JsonObject rows with snake_case keys. Search copies the optional request parameters into a
 * query-string fragment, then pages through /api/search in blocks of 100. It numbers each result
 * with a running rank and writes a trace warning when the server reports more matches than were
 * yielded. Sources and stats each make a single request through GetRequiredJson, and stats yields
 * exactly one row. Because these are iterator methods, no request is made until the caller
 * enumerates.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.Json.Nodes;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenBesluitvorming;

/// <summary>
/// Provides access to OpenBesluitvorming over the Draritix HTTP provider foundation.
/// </summary>
public partial class OpenBesluitvormingProvider : JsonProviderFromHttpBase, IFileManagementProvider
{
    /// <summary>
    /// Implements http api search.
    /// </summary>
    private IEnumerable<JsonObject> EnumerateSearchResults(QueryContext2 request)
    {
        var queryBuilder = new StringBuilder();

        // Pairs the provider's parameter names with the API's camelCase names. A pair is added
        // only when FormatParameter returns non-null.
        foreach ((string parameterName, string apiName) in new[]
                 {
                     ("query", "query"),
                     ("organization", "organization"),
                     ("entity_type", "entityType"),
                     ("sort", "sort"),
                     ("date_from", "dateFrom"),
                     ("date_to", "dateTo")
                 })
        {
            var value = request.FormatParameter(parameterName);

            if (value is not null)
            {
                // Each pair starts with '&' because the base URL below already carries limit and
                // offset, so the whole fragment can be appended after them unchanged.
                queryBuilder.Append('&').Append(apiName).Append('=').Append(EscapeSegment(value));
            }
        }

        // The rank runs across pages rather than restarting, so the first result of the second
        // page gets rank 101.
        var rankCounter = 0;

        // The loop has no condition and ends only at the yield break below. The offset step
        // matches the fixed limit of 100 in the URL.
        for (var offset = 0;; offset += 100)
        {
            var response = GetRequiredJson(
                request,
                $"/api/search?limit=100&offset={offset}{queryBuilder}",
                "results",
                null);

            var results = OpenBesluitvormingJson.GetArray(response, "results");

            foreach (var result in results)
            {
                rankCounter++;

                yield return new JsonObject
                {
                    ["rank"] = rankCounter,
                    ["entity_id"] = OpenBesluitvormingJson.GetString(result, "entityId"),
                    ["entity_type"] = OpenBesluitvormingJson.GetString(result, "entityType"),
                    ["entity_type_label"] = OpenBesluitvormingJson.GetString(result, "entityTypeLabel"),
                    ["organization"] = OpenBesluitvormingJson.GetString(result, "organization"),
                    ["sort_date"] = OpenBesluitvormingJson.GetUtcTimestamp(result, "sortDate"),
                    ["title"] = OpenBesluitvormingJson.GetString(result, "title"),
                    ["summary"] = OpenBesluitvormingJson.GetString(result, "summary"),
                    ["download_url"] = OpenBesluitvormingJson.GetString(result, "downloadUrl"),
                    ["matched_page"] = OpenBesluitvormingJson.GetLong(result, "matchedPage"),
                    ["page_count"] = OpenBesluitvormingJson.GetLong(result, "pageCount"),
                    ["preview_image_url"] = OpenBesluitvormingJson.GetString(result, "previewImageUrl")
                };
            }

            // A missing or null hasMore counts as false, because only an explicit true keeps
            // paging.
            var hasMore = OpenBesluitvormingJson.GetBool(response, "hasMore") == true;

            // Paging stops on a short page or when hasMore is not true. For example, 250 matches
            // give pages of 100, 100 and 50, and the loop stops after the third. A full page with
            // hasMore true triggers another request.
            if (results.Count != 100 || !hasMore)
            {
                var totalCount = OpenBesluitvormingJson.GetLong(response, "totalCount");

                // The warning fires only when totalCount is present and exceeds what was yielded.
                // For example, if the server stops after 1000 results but reports a totalCount of
                // 5000, the message receives 1000 and 5000.
                if (
                    totalCount is not null &&
                    totalCount.GetValueOrDefault() > rankCounter
                    )
                {
                    DraritixTrace.WriteLine(
                                             request.GlobalState,
                                             request.ExecutionOptions,
                                             StringifyFormat.FormatSafe(
                                                                        TranslateKey(
                                                                                     request.GlobalState,
                                                                                     request.ExecutionOptions,
                                                                                     "fenladex_obv_search_depth_reached_par2"),
                                                                        rankCounter,
                                                                        totalCount.GetValueOrDefault()),
                                             "itgenobv017",
                                             LoggingLevel.Warning
                                            );
                }

                yield break;
            }
        }
    }

    /// <summary>
    /// Implements http api source.
    /// </summary>
    private IEnumerable<JsonObject> EnumerateSources(QueryContext2 request)
    {
        // One request returns all sources, with no paging. Each entry becomes one row, and
        // implemented and is_aggregate become false when missing or not true.
        foreach (var source in OpenBesluitvormingJson.GetArray(GetRequiredJson(request, "/api/sources", "sources", null), "sources"))
        {
            yield return new JsonObject
            {
                ["source_key"] = OpenBesluitvormingJson.GetString(source, "key"),
                ["label"] = OpenBesluitvormingJson.GetString(source, "label"),
                ["supplier"] = OpenBesluitvormingJson.GetString(source, "supplier"),
                ["organization_type"] = OpenBesluitvormingJson.GetString(source, "organizationType"),
                ["implemented"] = OpenBesluitvormingJson.GetBool(source, "implemented") == true,
                ["is_aggregate"] = OpenBesluitvormingJson.GetBool(source, "isAggregate") == true,
                ["source_ref"] = OpenBesluitvormingJson.GetString(source, "sourceRef")
            };
        }
    }

    /// <summary>
    /// Implements http api stat.
    /// </summary>
    private IEnumerable<JsonObject> EnumerateStats(QueryContext2 request)
    {
        // Exactly one row is yielded. Any count that GetLong cannot read is stored as its nullable
        // result rather than stopping the row.
        var stats = GetRequiredJson(request, "/api/stats", "documentCount", null);

        yield return new JsonObject
        {
            ["document_count"] = OpenBesluitvormingJson.GetLong(stats, "documentCount"),
            ["organization_count"] = OpenBesluitvormingJson.GetLong(stats, "organizationCount"),
            ["municipality_count"] = OpenBesluitvormingJson.GetLong(stats, "municipalityCount"),
            ["water_board_count"] = OpenBesluitvormingJson.GetLong(stats, "waterBoardCount"),
            ["province_count"] = OpenBesluitvormingJson.GetLong(stats, "provinceCount")
        };
    }
}
