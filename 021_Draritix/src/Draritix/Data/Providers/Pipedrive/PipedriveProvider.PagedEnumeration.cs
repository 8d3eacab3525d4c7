/*
 * Streams Pipedrive records as JSON objects by following paged API answers. EnumerateDealProducts
 * walks every deal page, gathers deal ids and, for each full batch of 100 ids, fetches the
 * products of those deals, then flushes any remaining ids once the deals run out.
 * EnumeratePagedResponses sends one GET per page and passes each answer to EnumerateAnswerFields,
 * which reads the endpoint's result path and either yields each record or splits options or
 * per-currency totals into separate records before normalizing them. All three methods are lazy
 * iterators, so requests are made only as the caller enumerates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Pipedrive
{
    /// <summary>
    /// Data provider for the Pipedrive API.
    /// </summary>
    public partial class PipedriveProvider : JsonProviderFromHttpWithOAuthBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
    {
        /// <summary>
        /// Fetches the products of all deals, asking for the deal products in batches of deal identifiers.
        /// </summary>
        /// <param name="context">Context in which the request runs.</param>
        private IEnumerable<JsonObject> EnumerateDealProducts(EndpointQueryContext context)
        {
            // Get all Pipedrive deal identifiers.

            var dealIds = new List<string>(100);

            // Deals are listed 500 per page; only their ids are kept.
            var dealsUrl = "/api/v2/deals?limit=500";

            // The deal listing runs on a copy of the context whose last two constructor arguments
            // are null, while the product requests below use the caller's context unchanged.
            foreach (var dealJson in EnumeratePagedResponses(new EndpointQueryContext(context.State,
                                                                               context.Options,
                                                                               context.Step,
                                                                               context.Endpoint,
                                                                               context.Definition,
                                                                               null,
                                                                               null),
                                                             dealsUrl))
            {
                var singleDeal = JsonHelper.GetPropertyText(dealJson, "id");

                // Deals without an id text are skipped and never reach a product request.
                if (singleDeal != null)
                {
                    dealIds.Add(singleDeal);
                }

                // Because the iterator is lazy, the deal paging pauses here while a batch's
                // products are fetched and yielded. Example: 250 deals give two batches of 100
                // inside the loop and a final batch of 50 below.
                if (dealIds.Count == 100)
                {
                    foreach (var jo in EnumeratePagedResponses(context,
                                                               "/api/v2/deals/products?limit=500&deal_ids=" + string.Join(",", dealIds)))
                    {
                        yield return jo;
                    }

                    // Clearing the list starts the next batch empty; without it, earlier ids would
                    // be requested again.
                    dealIds.Clear();
                }
            }

            // Sends the leftover ids; with no deals at all, no product request is made.
            if (dealIds.Count > 0)
            {
                foreach (var jo in EnumeratePagedResponses(context,
                                                           "/api/v2/deals/products?limit=500&deal_ids=" + string.Join(",", dealIds)))
                {
                    yield return jo;
                }
            }
        }

        /// <summary>
        /// Fetches all pages starting at the first URL.
        /// </summary>
        /// <param name="context">Context in which the request runs.</param>
        /// <param name="firstUrl">URL of the first page.</param>
        private IEnumerable<JsonObject> EnumeratePagedResponses(EndpointQueryContext context,
                                                                string        firstUrl)
        {
            // The loop ends when GetNextPageUrl returns null.
            string? link = firstUrl;

            while (link != null)
            {
                // Every page is a GET that uses the cache settings configured for this state and
                // options.
                var response = ExecuteJsonRequest(context.State,
                                                  context.Options,
                                                  context.Step,
                                                  "GET",
                                                  link,
                                                  null,
                                                  false,
                                                  true,
                                                  GetConfiguredCacheSettings(context.State, context.Options),
                                                  context.Definition,
                                                  context.Query,
                                                  context.Parameters,
                                                  null);

                foreach (var jo in EnumerateAnswerFields(context, response))
                {
                    yield return jo;
                }

                // The next URL is derived from the first URL together with the current answer.
                link = GetNextPageUrl(firstUrl, response);
            }
        }

        /// <summary>
        /// Extracts the records from an answer, exploding options or totals per currency when needed.
        /// </summary>
        /// <param name="context">Context in which the request runs.</param>
        /// <param name="answer">JSON answer.</param>
        private IEnumerable<JsonObject> EnumerateAnswerFields(EndpointQueryContext context,
                                                              JsonNode      answer)
        {
            var definition = context.Endpoint;

            var resultNode = JsonHelper.GetNodeAtPath(answer, definition.ResultPath);

            // An array at the result path gives its elements, a single object gives one record,
            // and anything else, including a missing node, gives no records.
            var localValues =
                    (IEnumerable<JsonNode>)(resultNode as JsonArray)
                    ?? (resultNode is JsonObject resultObject
                        ? new JsonNode[] { resultObject }
                        : Array.Empty<JsonNode>());

            foreach (var jon in localValues.ToList())
            {
                // Elements that are not objects are skipped.
                if (jon is not JsonObject localNestedJo)
                    continue;

                if (definition.Explode == "options")
                {
                    // In options mode, each option becomes its own record tagged with its parent's
                    // field_code; a parent without an options array yields nothing.
                    var fieldCode = JsonHelper.GetPropertyText(localNestedJo, "field_code");

                    if (localNestedJo["options"] is not JsonArray options)
                        continue;

                    foreach (var optionNode in options.ToList())
                    {
                        if (optionNode is not JsonObject option)
                            continue;

                        // The option is cloned so that adding field_code leaves the parsed answer
                        // untouched and the new node has no parent.
                        var jo2 = (JsonObject)option.DeepClone();

                        jo2["field_code"] = fieldCode;

                        yield return NormalizeRecord(context, jo2);
                    }

                    continue;
                }

                if (definition.Explode == "values_total")
                {
                    // Each key of values_total is a currency. Example: {"EUR": {...}, "USD":
                    // {...}} yields two records, with currency set to "EUR" and "USD".
                    if (localNestedJo["values_total"] is not JsonObject cumulative)
                        continue;

                    foreach (var kvp in cumulative.ToList())
                    {
                        // A non-object total still yields a record, one that holds only the
                        // currency.
                        var jo2 = kvp.Value is JsonObject item
                            ? (JsonObject)item.DeepClone()
                            : new JsonObject();

                        jo2["currency"] = kvp.Key;

                        yield return NormalizeRecord(context, jo2);
                    }

                    continue;
                }

                // Without an explode mode, each record is cloned whole before normalizing.
                yield return NormalizeRecord(context, (JsonObject)localNestedJo.DeepClone());
            }
        }
    }
}
