/*
 * Streams JSON records for a query as iterators, so each HTTP page is fetched only when the
 * consumer reads past the records already yielded. Two pagers loop over page numbers with 100
 * records per page, and each decides from the last reply whether to ask for another page. The
 * child-table enumerator either stops early on a mismatched administration filter or walks the
 * parent rows and expands each one. It falls back to a direct fetch of the table's own objects
 * when there is no parent step.
 */
using Draritix.Data.Providers.OData;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Draritix.Basics;
using Newtonsoft.Json;
using Npgsql;
using Discretion;

namespace Draritix.Data.Providers.Moneybird;

public partial class MoneybirdProvider : JsonProviderFromHttpWithOAuthBase, IFileManagementProvider
{
    /// <summary>
    /// Requests pages 1, 2, 3, … in turn and stops when the reply signals no further page, so
    /// abandoning the enumeration sends no more requests.
    /// </summary>
    private IEnumerable<JsonObject> EnumeratePagedByLink(Discretion.RequestContext request)
    {
        var query = BuildQueryString(request, true);
        
        for (int pageNumber = 1; ; pageNumber++)
        {
            // The page and page-size parameters are joined to the query with "&" only when the
            // query is non-empty, and are formatted invariantly so digits never depend on culture.
            var path = BuildRequestPath(request, request.Settings.Path, $"{query}{(query.Length > 0 ? "&" : "")}per_page={100.ToString(CultureInfo.InvariantCulture)}&page={pageNumber.ToString(CultureInfo.InvariantCulture)}");

            // The out statistics carry the response headers that the stop test below reads.
            var answer = SendJsonRequestWithStatistics(request.GlobalState, request.ExecutionOptions, request.SqlStep, "GET", path, null, false, true, GetAdministrationCacheSettings(request.GlobalState, request.ExecutionOptions, request.Settings, request.OperationName), request.ObjectDefinition, request.QueryObject,                request.Parameters, request.OperationName, out Draritix.Data.ExecutionStatistics executionStatistics, null);

            // The records are materialized so their count can be checked after they have been
            // yielded.
            var records = ToJsonObjects(answer)
                                                                         .ToList();
            
            foreach (var record in records)
            {
                yield return record;
            }

            var linkHeader = FindHeaderValue(executionStatistics?.Headers, "link");

            // Without a link header, a full page of 100 records is taken to mean more may follow,
            // while a page of 37 ends the loop. With a link header, only a rel="next" entry
            // continues.
            if ((linkHeader == null && records.Count == 100) ||
                (linkHeader != null && linkHeader.Contains("rel=\"next\"", StringComparison.OrdinalIgnoreCase)))
            {
                // An empty page ends the loop even when the header still advertises a next page,
                // which keeps it from spinning on empty replies.
                if (!(records.Count > 0))
                {
                    yield break;
                }
            }
            else
            {
                yield break;
            }
        }
    }

    private IEnumerable<JsonObject> EnumerateRootPaged(Discretion.RequestContext request)
    {
        var entityPath = BuildEntityPath(request);
        
        for (int pageNumber = 1; ; pageNumber++)
        {
            // Page parameters are appended only when Settings.IsHidden is set, using "&" if the
            // entity path already has a query and "?" otherwise. In every other case the bare path
            // is requested once.
            var answer = SendJsonRequest(request.GlobalState, request.ExecutionOptions, request.SqlStep, "GET",                                                                                                                                                          request.Settings.IsHidden 
                                                                                                                                                               ? $"{entityPath}{(entityPath.Contains('?') ? "&" : "?")}per_page={100.ToString(CultureInfo.InvariantCulture)}&page={pageNumber.ToString(CultureInfo.InvariantCulture)}" 
                                                                                                                                                               : entityPath, null, false, true, GetAdministrationCacheSettings(request.GlobalState, request.ExecutionOptions, request.Settings, request.OperationName), request.ObjectDefinition, request.QueryObject,                request.Parameters, request.OperationName, null);

            // When an alias is set, the records are read from that property of the reply rather
            // than from its root.
            var records = ToJsonObjects(request.Settings.Alias != null ? answer?[request.Settings.Alias] : answer)
                                                                         .ToList();
            
            foreach (var record in records)
            {
                yield return record;
            }

            // Only the paged form continues, and only after a page of 100 or more records. Any
            // shorter page, or the unpaged form, stops after one request.
            if (request.Settings.IsHidden && records.Count >= 100)
            {
                continue;
            }
            
            yield break;
        }
    }

    private IEnumerable<JsonObject> EnumerateChildTable(Discretion.RequestContext request)
    {
        // The administration_id filter value, if any, is compared ordinally with the operation
        // name.
        var administrationId = GetFilterValue(request.GlobalState, request.ExecutionOptions, request.QueryObject, "administration_id");

        if (request.Settings.HasContext)
        {
            // A filter naming a different administration yields nothing without sending any
            // request.
            if (administrationId != null && !String.Equals(administrationId, request.OperationName, StringComparison.Ordinal))
            {
                yield break;
            }
        }
        
        if (request.Settings.Context == NumberKind.Value5)
        {
            // The parent-expansion branch needs a parent table and throws error itgenmbd022 when
            // it is missing.
            var parentTable = request.Settings.ParentTable ??
                     throw new Draritix.Basics.DraritixSystemException(request.GlobalState,
                                                                         request.ExecutionOptions,
                                                                         "itgenmbd022",
                                                                         $"The child table '{request.Settings.TableName}' has no parent.");

            var parentId = request.Settings.TitleText != null ? GetFilterValue(request.GlobalState, request.ExecutionOptions, request.QueryObject, request.Settings.TitleText) : null;

            var parentRequest = new Discretion.RequestContext(request.GlobalState, request.ExecutionOptions, request.SqlStep, parentTable, request.ObjectDefinition, null, null, request.OperationName);
            
            // A parent filter value narrows the walk to GetBalanceSides only when the parent
            // table's IsVisible is set. Otherwise every parent object is produced, and each parent
            // is then expanded through EnumerateRows.
            var parents = parentId != null && parentTable.IsVisible
                ? GetBalanceSides(parentRequest, parentId)
                : ProduceObjects(parentRequest);
            
            foreach (var parent in parents)
            {
                foreach (var row in EnumerateRows(request, parent))
                {
                    yield return row;
                }
            }

            yield break;
        }

        // The id filter is consulted only when Settings.IsVisible is set, and each object is then
        // passed through NormalizeAnswerObject before it is yielded.
        var id = request.Settings.IsVisible ? GetFilterValue(request.GlobalState, request.ExecutionOptions, request.QueryObject, "id") : null;
        var objects = id != null ? GetBalanceSides(request, id) : ProduceObjects(request);
            
        foreach (var item in objects)
        {
            yield return NormalizeAnswerObject(request, request.Settings, item);
        }
    }
}
