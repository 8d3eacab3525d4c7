/*
 * Turns OpenBesluitvorming entity data into flat JSON rows. Entity records are split by request
 * mode into agenda items, votes, recording chapters or one record per entity. PDF requests
 * download either a whole document or one rendered page and return the bytes as Base64. The
 * document reader tries the storage URL named on the entity first and falls back to the API's PDF
 * endpoint when that URL is absent, already points at the API, or fails. All three readers are
 * lazy iterators, so no fetch or download starts until the caller enumerates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenBesluitvorming;

public partial class OpenBesluitvormingProvider : JsonProviderFromHttpBase, IFileManagementProvider
{
    /// <summary>
    /// One input item can yield many rows (agenda items, votes, chapters) or exactly one (default
    /// mode), so row count does not match item count.
    /// </summary>
    private IEnumerable<JsonObject> ReadEntityRecords(
        QueryContext2 request, string typePrefix)
    {
        foreach (var item in EnumerateTypedNodes(request, typePrefix))
        {
            // The comparison is ordinal, so only the exact lowercase "delete" is dropped; "Delete"
            // would pass through as a normal item.
            if (string.Equals(OpenBesluitvormingJson.GetString(item, "op"),
                    "delete", StringComparison.Ordinal))
            {
                continue;
            }

            var payload = OpenBesluitvormingJson.Get(item, "payload");
            var entityId = OpenBesluitvormingJson.GetString(item, "entity_id");
            // When the item has no source_key, the query text is used instead, so every emitted
            // row carries a key.
            var sourceKey = OpenBesluitvormingJson.GetString(item, "source_key")
                            ?? request.QueryText;

            switch (request.Mode)
            {
                case ExportEntity.MeetingAgendaItems:
                    // The agenda array is read twice: once to produce the rows and once to look up
                    // the document ids that belong to each row's agenda_item_id.
                    foreach (JsonObject row
                             in AgendaRows(entityId,
                                 OpenBesluitvormingJson.GetArray(payload, "agenda"), null, 0))
                    {
                        row["source_key"] = sourceKey;
                        row["document_entity_ids"] = FindDocumentIds(
                            OpenBesluitvormingJson.GetArray(payload, "agenda"),
                            OpenBesluitvormingJson.GetString(row, "agenda_item_id"));

                        yield return row;
                    }

                    break;

                case ExportEntity.MotionVotes:
                    foreach (var vote
                             in OpenBesluitvormingJson.GetArray(payload, "votes"))
                    {
                        // Each vote becomes its own row, and motion_entity_id ties it back to the
                        // parent entity.
                        yield return new JsonObject
                        {
                            ["motion_entity_id"] = entityId,
                            ["voter_id"] = OpenBesluitvormingJson.GetString(vote, "voter"),
                            ["source_key"] = sourceKey,
                            ["voter_name"] = OpenBesluitvormingJson.GetString(vote,
                                "voter_name"),
                            ["vote_option"] = OpenBesluitvormingJson.GetString(vote,
                                "option"),
                            ["group_id"] = OpenBesluitvormingJson.GetString(vote,
                                "group"),
                            ["group_name"] = OpenBesluitvormingJson.GetString(vote,
                                "group_name"),
                        };
                    }

                    break;

                case ExportEntity.RecordingChapters:
                    foreach (var chapter
                             in OpenBesluitvormingJson.GetArray(payload, "chapters"))
                    {
                        // Chapter start and end are read as decimals, so fractional seconds are
                        // kept.
                        yield return new JsonObject
                        {
                            ["recording_entity_id"] = entityId,
                            ["start_seconds"] = OpenBesluitvormingJson.GetDecimal(
                                chapter, "start_seconds"),
                            ["source_key"] = sourceKey,
                            ["end_seconds"] = OpenBesluitvormingJson.GetDecimal(
                                chapter, "end_seconds"),
                            ["title"] = OpenBesluitvormingJson.GetString(chapter, "title"),
                            ["agenda_item_id"] = OpenBesluitvormingJson.GetString(
                                chapter, "agenda_item"),
                        };
                    }

                    break;

                default:
                    // Every mode not handled above yields exactly one row per item, built by
                    // BuildEntityRecord.
                    yield return BuildEntityRecord(request.Mode,
                        item, payload, entityId, sourceKey);

                    break;
            }
        }
    }

    /// <summary>
    /// Yields at most one row. It yields nothing when the entity is not found or when both the
    /// storage download and the API download fail.
    /// </summary>
    private IEnumerable<JsonObject> ReadPdfDocuments(
        QueryContext2 request)
    {
        var entityId = request.GetRequiredParameter("entity_id");
        var item = FetchEntity(request, entityId);

        if (item == null)
        {
            yield break;
        }

        // pdfUrl takes precedence over downloadUrl, and the resulting storage URL may still be
        // null.
        var storageUrl = GetStorageUrl(
            OpenBesluitvormingJson.GetString(item, "pdfUrl")
                ?? OpenBesluitvormingJson.GetString(item, "downloadUrl"));

        byte[] contents = null;
        string fileUrl = null;
        string contentType = null;

        // Storage URLs that already start with the API's /api/ base skip this branch. They go
        // straight to the API PDF endpoint below, which uses one-day caching instead of immutable
        // caching.
        if (storageUrl != null
            && !storageUrl.StartsWith(BuildApiUrl("/api/"),
                StringComparison.OrdinalIgnoreCase))
        {
            contents = DownloadBytes(request.GlobalState, request.ExecutionOptions, request.SqlStep,
                storageUrl, GetImmutableCacheSettings(request.GlobalState, request.ExecutionOptions),
                request.ObjectDefinition, request.QueryObject, request.Parameters, out var statistics);

            if (contents != null
                && IsSuccessStatus(statistics))
            {
                fileUrl = storageUrl;
                contentType = statistics?.ResponseContentType;
            }
            else
            {
                DraritixTrace.WriteLine(request.GlobalState, request.ExecutionOptions,
                    $"The storage did not answer the file of '{entityId}' (HTTP {(int?)statistics?.ResponseStatusCode}); reading it through the API.",
                    "itgenobv019",
                    LoggingLevel.Warning);

                // The bytes are cleared so the API fallback runs even when storage returned a body
                // with a non-success status.
                contents = null;
            }
        }

        if (contents == null)
        {
            // The entity id is escaped as a single path segment, so characters such as '/' cannot
            // change the route.
            var documentUrl = BuildApiUrl($"/api/entities/{EscapeSegment(entityId)}/pdf");
            var oneDayCache = CreateOneDayCacheSettings(request.GlobalState, request.ExecutionOptions);

            contents = DownloadBytes(request.GlobalState, request.ExecutionOptions, request.SqlStep,
                documentUrl, oneDayCache,
                request.ObjectDefinition, request.QueryObject, request.Parameters, out var apiStatistics);

            if (contents == null
                || !IsSuccessStatus(apiStatistics))
            {
                yield break;
            }

            fileUrl = documentUrl;
            contentType = apiStatistics?.ResponseContentType;
        }

        string fileName = null;

        // A file name is set only when the bytes came from an absolute non-API URL. It is the
        // unescaped last path segment, so ".../files/report%20v2.pdf" gives "report v2.pdf". API
        // downloads leave file_name null.
        if (fileUrl != null
            && Uri.TryCreate(fileUrl, UriKind.Absolute, out var uri)
            && !fileUrl.StartsWith(BuildApiUrl("/api/"),
                StringComparison.OrdinalIgnoreCase))
        {
            var segments = uri.Segments;
            fileName = Uri.UnescapeDataString(segments[segments.Length - 1]);
        }

        yield return new JsonObject
        {
            ["entity_id"] = OpenBesluitvormingJson.GetString(item, "entityId") ?? entityId,
            ["file_name"] = fileName,
            ["content_type"] = contentType ?? OpenBesluitvormingJson.GetString(item, "contentType"),
            ["size_bytes"] = (long)contents.Length,
            ["file_url"] = fileUrl,
            ["contents"] = Convert.ToBase64String(contents),
        };
    }

    /// <summary>
    /// Returns one rendered page image, or nothing if the download fails. An invalid page number
    /// throws before any request is made.
    /// </summary>
    private IEnumerable<JsonObject> ReadPdfPages(
        QueryContext2 request)
    {
        var entityId = request.GetRequiredParameter("entity_id");
        var requestedPageNumber = request.GetRequiredParameter("page_number");
        // The scale is 2 only when the formatted parameter is exactly "2"; any other value,
        // including a missing one, gives 1.
        var scale = request.FormatParameter("scale") == "2"
            ? 2
            : 1;

        // The page number must parse as an invariant-culture integer of at least 1, so "0", "-3"
        // or "abc" raise a validation error.
        if (!int.TryParse(requestedPageNumber, NumberStyles.Integer,
                CultureInfo.InvariantCulture, out var pageNumber)
            || pageNumber < 1)
        {
            throw new ValidationException(request.GlobalState,
                request.ExecutionOptions, "itgenobv024",
                StringifyFormat.FormatSafe(TranslateKey(request.GlobalState, request.ExecutionOptions, "fenladex_obv_page_number_invalid_par1"), requestedPageNumber));
        }

        // For example, page 3 at scale 2 requests /api/entities/{id}/pdf/page/3?scale=2; at scale
        // 1 the query string is omitted.
        var url = BuildApiUrl(
            $"/api/entities/{EscapeSegment(entityId)}/pdf/page/{pageNumber.ToString(CultureInfo.InvariantCulture)}{(scale == 2 ? "?scale=2" : string.Empty)}");
        var contents = DownloadBytes(request.GlobalState, request.ExecutionOptions, request.SqlStep,
            url, GetImmutableCacheSettings(request.GlobalState, request.ExecutionOptions),
            request.ObjectDefinition, request.QueryObject, request.Parameters, out var statistics);

        if (contents == null
            || !IsSuccessStatus(statistics))
        {
            yield break;
        }

        // The total page count arrives in a response header, not in the body.
        var pageCount = GetHeader(statistics?.Headers, PdfPageCountHeader);

        yield return new JsonObject
        {
            ["entity_id"] = entityId,
            ["page_number"] = pageNumber,
            ["scale"] = scale,
            ["page_count"] = long.TryParse(pageCount, NumberStyles.Integer,
                    CultureInfo.InvariantCulture, out var pages)
                ? pages
                : (JsonNode)null,
            ["content_type"] = statistics?.ResponseContentType ?? "image/jpeg",
            ["contents"] = Convert.ToBase64String(contents),
        };
    }
}
