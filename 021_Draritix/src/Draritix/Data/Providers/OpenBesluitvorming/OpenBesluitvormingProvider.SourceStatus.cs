/*
 * Turns the service's status report into flat rows for export and walks paged snapshot data.
 * EnumerateSourceStatus fetches the report from the status endpoint once. Depending on the
 * context's export entity, it yields one row per supplier, one row per source, or one row per
 * missing-coverage sample id, with snake-case column names. EnumerateTypedNodes reads snapshot
 * pages, passing each returned continuation token into the next read until none comes back. Both
 * are iterators, so no request is made until a caller starts enumerating, and each new enumeration
 * starts over.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenBesluitvorming;

/// <summary>
/// Provides access to Begin Open Besluitvorming data.
/// Begin Open Besluitvorming provider.
/// </summary>
public partial class OpenBesluitvormingProvider :
    JsonProviderFromHttpBase,
    IFileManagementProvider
{
    /// <summary>
    /// Returns the supplier rows, the source rows or the missing coverage sample rows of the status report.
    /// </summary>
    private IEnumerable<JsonObject> EnumerateSourceStatus(QueryContext2 context)
    {
        // Every mode reads from this one response; the request runs on the first MoveNext, not
        // when the method is called.
        JsonNode sourcesResponse = GetRequiredJson(context, "/api/status", "sources", null);

        // Supplier rows come only from the suppliers array, and the sources array is ignored in
        // this mode. Missing properties become null columns rather than errors, because the JSON
        // helpers return null for them.
        if (context.Mode == ExportEntity.SupplierStatuses)
        {
            foreach (JsonNode supplierStatus in OpenBesluitvormingJson.GetArray(sourcesResponse, "suppliers"))
            {
                yield return new JsonObject
                {
                    ["supplier"] = OpenBesluitvormingJson.GetString(supplierStatus, "supplier"),
                    ["label"] = OpenBesluitvormingJson.GetString(supplierStatus, "label"),
                    ["state"] = OpenBesluitvormingJson.GetString(supplierStatus, "state"),
                    ["source_count"] = OpenBesluitvormingJson.GetLong(supplierStatus, "sourceCount"),
                    ["ok_source_count"] = OpenBesluitvormingJson.GetLong(supplierStatus, "okSourceCount"),
                    ["run_count"] = OpenBesluitvormingJson.GetLong(supplierStatus, "runCount"),
                    ["succeeded_count"] = OpenBesluitvormingJson.GetLong(supplierStatus, "succeededCount"),
                    ["failed_count"] = OpenBesluitvormingJson.GetLong(supplierStatus, "failedCount"),
                    ["last_success_at"] = OpenBesluitvormingJson.GetUtcTimestamp(supplierStatus, "lastSuccessAt"),
                    ["last_error_message"] = OpenBesluitvormingJson.GetString(supplierStatus, "lastErrorMessage"),
                };
            }

            // Ends here so supplier mode never falls into the per-source loop below.
            yield break;
        }

        // Read once from the top level and repeated on every full source row, so each row carries
        // the report's generation time and window size.
        string generatedAt = OpenBesluitvormingJson.GetUtcTimestamp(sourcesResponse, "generatedAt");
        long? windowHours = OpenBesluitvormingJson.GetLong(sourcesResponse, "windowHours");

        foreach (JsonNode source in OpenBesluitvormingJson.GetArray(sourcesResponse, "sources"))
        {
            string currentSourceKey = OpenBesluitvormingJson.GetString(source, "sourceKey");
            // May be null when a source has no coverage object. GetArray and the Get helpers then
            // give an empty array and null values, so such a source yields no sample rows and null
            // coverage columns.
            JsonNode coverage = OpenBesluitvormingJson.Get(source, "coverage");

            // Any export entity other than SupplierStatuses and SourceCoverageMissingSamples
            // reaches the else branch and yields full source rows.
            if (context.Mode == ExportEntity.SourceCoverageMissingSamples)
            {
                // Reset for each source, so positions restart at 1: a source with three sample ids
                // yields positions 1, 2 and 3.
                int missingSamplePosition = 0;

                foreach (JsonNode missingSampleEntityId in OpenBesluitvormingJson.GetArray(coverage, "missingSample"))
                {
                    yield return new JsonObject
                    {
                        ["source_key"] = currentSourceKey,
                        ["position"] = ++missingSamplePosition,
                        ["entity_id"] = OpenBesluitvormingJson.AsString(missingSampleEntityId),
                    };
                }
            }
            else
            {
                // Null when absent, which leaves the three succeeded_by columns null.
                JsonNode succeededBy = OpenBesluitvormingJson.Get(source, "succeededBy");

                // Timestamp properties pass through GetUtcTimestamp and come out normalized to
                // UTC. The discontinuedAt value and the coverage window bounds are copied as
                // given.
                yield return new JsonObject
                {
                    ["source_key"] = currentSourceKey,
                    ["source_ref"] = OpenBesluitvormingJson.GetString(source, "sourceRef"),
                    ["label"] = OpenBesluitvormingJson.GetString(source, "label"),
                    ["supplier"] = OpenBesluitvormingJson.GetString(source, "supplier"),
                    ["organization_type"] = OpenBesluitvormingJson.GetString(source, "organizationType"),
                    ["cbs_id"] = OpenBesluitvormingJson.GetString(source, "cbsId"),
                    ["state"] = OpenBesluitvormingJson.GetString(source, "state"),
                    ["last_success_at"] = OpenBesluitvormingJson.GetUtcTimestamp(source, "lastSuccessAt"),
                    ["last_run_at"] = OpenBesluitvormingJson.GetUtcTimestamp(source, "lastRunAt"),
                    ["last_run_status"] = OpenBesluitvormingJson.GetString(source, "lastRunStatus"),
                    ["last_error_message"] = OpenBesluitvormingJson.GetString(source, "lastErrorMessage"),
                    ["latest_content_date"] = OpenBesluitvormingJson.GetUtcTimestamp(source, "latestContentDate"),
                    ["last_indexed_at"] = OpenBesluitvormingJson.GetUtcTimestamp(source, "lastIndexedAt"),
                    ["indexed_documents"] = OpenBesluitvormingJson.GetLong(source, "indexedDocuments"),
                    ["discontinued_at"] = OpenBesluitvormingJson.GetString(source, "discontinuedAt"),
                    ["succeeded_by_cbs_id"] = OpenBesluitvormingJson.GetString(succeededBy, "cbsId"),
                    ["succeeded_by_label"] = OpenBesluitvormingJson.GetString(succeededBy, "label"),
                    ["succeeded_by_source_key"] = OpenBesluitvormingJson.GetString(succeededBy, "sourceKey"),
                    ["coverage_checked_at"] = OpenBesluitvormingJson.GetUtcTimestamp(coverage, "checkedAt"),
                    ["coverage_window_from"] = OpenBesluitvormingJson.GetString(coverage, "windowFrom"),
                    ["coverage_window_to"] = OpenBesluitvormingJson.GetString(coverage, "windowTo"),
                    ["coverage_supplier_documents"] = OpenBesluitvormingJson.GetLong(coverage, "supplierDocuments"),
                    ["coverage_held_documents"] = OpenBesluitvormingJson.GetLong(coverage, "heldDocuments"),
                    ["coverage_missing_documents"] = OpenBesluitvormingJson.GetLong(coverage, "missingDocuments"),
                    ["coverage_ratio"] = OpenBesluitvormingJson.GetDecimal(coverage, "ratio"),
                    ["coverage_lower_bound"] = OpenBesluitvormingJson.GetBool(coverage, "lowerBound"),
                    ["coverage_error"] = OpenBesluitvormingJson.GetString(coverage, "error"),
                    ["generated_at"] = generatedAt,
                    ["window_hours"] = windowHours,
                };
            }
        }
    }

    /// <summary>
    /// Returns all nodes of the given type prefix, following continuation tokens page by page.
    /// </summary>
    private IEnumerable<JsonNode> EnumerateTypedNodes(QueryContext2 context, string prefix)
    {
        // Seeded with the prefix so the first page is read; a null prefix yields nothing because
        // the loop never runs.
        string? continuationToken = prefix;

        while (continuationToken != null)
        {
            // The same prefix is passed on every call while the token changes per page; the
            // statistics out value is discarded.
            List<JsonNode> page = ReadSnapshotPage(
                context.GlobalState,
                context.ExecutionOptions,
                context.SqlStep,
                context.ObjectDefinition,
                context.QueryObject,
                context.Parameters,
                context.QueryText,
                prefix,
                continuationToken,
                out string? nextContinuationToken,
                out ExecutionStatistics _);

            foreach (JsonNode value in page)
            {
                yield return value;
            }

            // A null next token ends the loop after the current page has been yielded.
            continuationToken = nextContinuationToken;
        }
    }
}
