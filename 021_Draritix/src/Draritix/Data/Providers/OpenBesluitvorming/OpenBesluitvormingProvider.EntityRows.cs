/*
 * Flattens Open Besluitvorming entity JSON into row objects for the export modes, and pages
 * through the change feed. EnumerateEntityRows fetches one entity by the required entity_id
 * parameter. Depending on the query's Mode, it yields one summary row or one row per nested agenda
 * item, document, motion, recording or transcript segment. EnumerateChanges requests NDJSON pages
 * of the changes endpoint, advancing a cursor taken from response headers until the server signals
 * no more data. Both are iterators, so their HTTP work only happens as the caller enumerates.
 */
using System.Text;
using System.Text.Json.Nodes;

using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenBesluitvorming;

public partial class OpenBesluitvormingProvider : JsonProviderFromHttpBase, IFileManagementProvider
{
    /// <summary>
    /// Because this is an iterator, the parameter lookup and fetch run on the first MoveNext rather
    /// than when the method is called.
    /// </summary>
    private IEnumerable<JsonObject> EnumerateEntityRows(QueryContext2 selectNode)
    {
        string objectName = selectNode.GetRequiredParameter("entity_id");
        JsonNode? entity = FetchEntity(selectNode, objectName);
        // A null result from FetchEntity yields an empty sequence instead of any row.
        if (entity is null)
            yield break;

        // The id written into rows prefers the entity's own entityId and falls back to the
        // requested id, so rows still carry an id when the payload omits it.
        string entityId = OpenBesluitvormingJson.GetString(entity, "entityId") ?? objectName;

        // Modes not listed here reach the default branch and produce no rows.
        switch (selectNode.Mode)
        {
            // Document and meeting lookups each produce exactly one row with the same column set.
            case ExportEntity.DocumentById:
            case ExportEntity.MeetingById:
                yield return new JsonObject
                {
                    ["entity_id"] = entityId,
                    ["entity_type"] = OpenBesluitvormingJson.GetString(entity, "entityType"),
                    ["title"] = OpenBesluitvormingJson.GetString(entity, "title"),
                    ["organization"] = OpenBesluitvormingJson.GetString(entity, "organization"),
                    ["sort_date"] = OpenBesluitvormingJson.GetUtcTimestamp(entity, "sortDate"),
                    ["source_url"] = OpenBesluitvormingJson.GetString(entity, "sourceUrl"),
                    ["content_type"] = OpenBesluitvormingJson.GetString(entity, "contentType"),
                    ["download_url"] = OpenBesluitvormingJson.GetString(entity, "downloadUrl"),
                    ["meeting_entity_id"] = OpenBesluitvormingJson.GetString(entity, "meetingId")
                };

                yield break;

            case ExportEntity.MotionById:
                JsonNode? motion = OpenBesluitvormingJson.Get(entity, "motion");
                // Vote counts sit under motion.tally, so the tally node is looked up from the
                // motion node, while meeting id, PDF id and download URL still come from the
                // top-level entity.
                JsonNode? tally = OpenBesluitvormingJson.Get(motion, "tally");
                yield return new JsonObject
                {
                    ["entity_id"] = entityId,
                    ["entity_type"] = OpenBesluitvormingJson.GetString(entity, "entityType"),
                    ["title"] = OpenBesluitvormingJson.GetString(entity, "title"),
                    ["organization"] = OpenBesluitvormingJson.GetString(entity, "organization"),
                    ["sort_date"] = OpenBesluitvormingJson.GetUtcTimestamp(entity, "sortDate"),
                    ["motion_type"] = OpenBesluitvormingJson.GetString(motion, "motion_type"),
                    ["status"] = OpenBesluitvormingJson.GetString(motion, "status"),
                    ["result"] = OpenBesluitvormingJson.GetString(motion, "result"),
                    ["votes_in_favour"] = OpenBesluitvormingJson.GetLong(tally, "in_favour"),
                    ["votes_against"] = OpenBesluitvormingJson.GetLong(tally, "against"),
                    ["meeting_entity_id"] = OpenBesluitvormingJson.GetString(entity, "meetingId"),
                    ["agenda_item_id"] = OpenBesluitvormingJson.GetString(motion, "agenda_item"),
                    ["pdf_entity_id"] = OpenBesluitvormingJson.GetString(entity, "pdfEntityId"),
                    ["download_url"] = OpenBesluitvormingJson.GetString(entity, "downloadUrl")
                };

                yield break;

            case ExportEntity.MeetingAgendaItemsById:
                // The resolved meeting id is passed to AgendaRows together with the meeting's
                // agenda array.
                foreach (JsonObject row in AgendaRows(entityId, OpenBesluitvormingJson.GetArray(entity, "agenda"), null, 0))
                    yield return row;

                yield break;

            case ExportEntity.MeetingDocumentsById:
                // Meeting documents are not read from a separate array: ListDocumentRows derives
                // them from the same agenda array used for agenda items.
                foreach (JsonObject row in ListDocumentRows(entityId, OpenBesluitvormingJson.GetArray(entity, "agenda")))
                    yield return row;

                yield break;

            case ExportEntity.MeetingMotionsById:
                // One row per element of the meeting's motions array. Unlike MotionById, these
                // rows read the snake_case keys of the nested motion objects, and each row repeats
                // the meeting id.
                foreach (JsonNode member in OpenBesluitvormingJson.GetArray(entity, "motions"))
                {
                    JsonNode? memberTally = OpenBesluitvormingJson.Get(member, "tally");
                    yield return new JsonObject
                    {
                        ["meeting_entity_id"] = entityId,
                        ["motion_entity_id"] = OpenBesluitvormingJson.GetString(member, "id"),
                        ["name"] = OpenBesluitvormingJson.GetString(member, "name"),
                        ["result"] = OpenBesluitvormingJson.GetString(member, "result"),
                        ["votes_in_favour"] = OpenBesluitvormingJson.GetLong(memberTally, "in_favour"),
                        ["votes_against"] = OpenBesluitvormingJson.GetLong(memberTally, "against"),
                        ["agenda_item_id"] = OpenBesluitvormingJson.GetString(member, "agenda_item"),
                        ["attachment_entity_id"] = OpenBesluitvormingJson.GetString(member, "attachment_id"),
                        ["download_url"] = OpenBesluitvormingJson.GetString(member, "download_url")
                    };
                }

                yield break;

            case ExportEntity.MeetingRecordingsById:
                // One row per recording. Duration is read as a whole number via GetLong, while
                // segment times below use GetDecimal to keep fractional seconds.
                foreach (JsonNode recording in OpenBesluitvormingJson.GetArray(entity, "recordings"))
                    yield return new JsonObject
                    {
                        ["meeting_entity_id"] = entityId,
                        ["recording_entity_id"] = OpenBesluitvormingJson.GetString(recording, "id"),
                        ["media_type"] = OpenBesluitvormingJson.GetString(recording, "media_type"),
                        ["stream_url"] = OpenBesluitvormingJson.GetString(recording, "stream_url"),
                        ["player_url"] = OpenBesluitvormingJson.GetString(recording, "player_url"),
                        ["duration_seconds"] = OpenBesluitvormingJson.GetLong(recording, "duration_seconds"),
                        ["transcript_kind"] = OpenBesluitvormingJson.GetString(recording, "transcript_kind")
                    };

                yield break;

            case ExportEntity.RecordingSegmentsById:
                // Segments are flattened across all recordings of the meeting, and each row
                // carries its recording id so segments from different recordings can be told
                // apart.
                foreach (JsonNode recording in OpenBesluitvormingJson.GetArray(entity, "recordings"))
                {
                    string? recordingId = OpenBesluitvormingJson.GetString(recording, "id");
                    // position restarts for each recording and is pre-incremented, so numbering is
                    // 1-based: recordings with 3 and 2 segments yield positions 1, 2, 3 and then
                    // 1, 2.
                    int position = 0;
                    foreach (JsonNode segment in OpenBesluitvormingJson.GetArray(recording, "segments"))
                        yield return new JsonObject
                        {
                            ["meeting_entity_id"] = entityId,
                            ["recording_entity_id"] = recordingId,
                            ["position"] = ++position,
                            ["start_seconds"] = OpenBesluitvormingJson.GetDecimal(segment, "start_seconds"),
                            ["end_seconds"] = OpenBesluitvormingJson.GetDecimal(segment, "end_seconds"),
                            ["text"] = OpenBesluitvormingJson.GetString(segment, "text")
                        };
                }

                yield break;

            case ExportEntity.DocumentTextById:
                // Returns the document's Markdown text as a single row, without the other metadata
                // columns of DocumentById.
                yield return new JsonObject
                {
                    ["entity_id"] = entityId,
                    ["title"] = OpenBesluitvormingJson.GetString(entity, "title"),
                    ["markdown_text"] = OpenBesluitvormingJson.GetString(entity, "markdownText"),
                    ["download_url"] = OpenBesluitvormingJson.GetString(entity, "downloadUrl")
                };
                yield break;

            default:
                yield break;
        }
    }

    /// <summary>
    /// Lazily pages the change feed for one source. Each loop iteration fetches one page of at most
    /// 1000 entries, yields its rows, then uses that response's headers to decide whether to
    /// request another page.
    /// </summary>
    private IEnumerable<JsonObject> EnumerateChanges(QueryContext2 selectNode)
    {
        string source = selectNode.GetRequiredParameter("source_key");
        // The optional from_seq parameter seeds the cursor; when it is absent, the first request
        // carries no cursor parameter.
        string? cursor = selectNode.FormatParameter("from_seq");
        while (true)
        {
            // Both the source and the cursor are escaped before being placed in the query string.
            string url = $"/api/export/changes?source={EscapeSegment(source)}&limit=1000" + (cursor is null ? string.Empty : "&cursor=" + EscapeSegment(cursor));
            string content = GetResponseText(selectNode.GlobalState, selectNode.ExecutionOptions, selectNode.SqlStep, url, "application/x-ndjson", GetDisabledCacheSettings(selectNode.GlobalState, selectNode.ExecutionOptions), selectNode.ObjectDefinition, selectNode.QueryObject, selectNode.Parameters, selectNode.QueryText, out ExecutionStatistics? executionStatistics, null);
            // A response without the has-more header is treated as not being a change-feed page
            // and raises an exception before any of its lines are yielded.
            if (GetHeader(executionStatistics?.Headers, HasMoreHeader) is null)
                throw CreateUnexpectedAnswerException(selectNode, url, content);

            // Each NDJSON line becomes one row. source_key falls back to the requested source.
            foreach (JsonNode item in OpenBesluitvormingJson.ParseNdjson(content))
            {
                // The payload node, if present, is kept as a serialized JSON string rather than
                // expanded into columns; an absent payload gives a null column.
                JsonNode? payload = OpenBesluitvormingJson.Get(item, "payload");
                yield return new JsonObject
                {
                    ["seq"] = OpenBesluitvormingJson.GetLong(item, "seq"),
                    ["source_key"] = OpenBesluitvormingJson.GetString(item, "source_key") ?? source,
                    ["operation"] = OpenBesluitvormingJson.GetString(item, "op"),
                    ["changed_at"] = OpenBesluitvormingJson.GetUtcTimestamp(item, "time"),
                    ["entity_id"] = OpenBesluitvormingJson.GetString(item, "entity_id"),
                    ["entity_type"] = OpenBesluitvormingJson.GetString(item, "entity_type"),
                    ["supplier"] = OpenBesluitvormingJson.GetString(item, "supplier"),
                    ["commit_id"] = OpenBesluitvormingJson.GetString(item, "commit_id"),
                    ["content_hash"] = OpenBesluitvormingJson.GetString(item, "content_hash"),
                    ["schema_version"] = OpenBesluitvormingJson.GetString(item, "schema_version"),
                    ["removal_reason"] = OpenBesluitvormingJson.GetString(item, "reason"),
                    ["removed_from_meeting_entity_id"] = OpenBesluitvormingJson.GetString(item, "meeting_id"),
                    ["payload"] = payload?.ToJsonString()
                };
            }

            // The next cursor and has-more flag are read only after all of this page's rows have
            // been yielded, from the same response's headers.
            string? next = GetHeader(executionStatistics?.Headers, "X-Next-Cursor");
            string? more = GetHeader(executionStatistics?.Headers, HasMoreHeader);
            // Paging stops when the has-more header is not "true" (compared case-insensitively),
            // when no next cursor is given, or when the next cursor equals the current one, which
            // avoids requesting the same page forever. For example, a first request without a
            // cursor returns next "c1" and more "true", so the second request sends cursor=c1; if
            // that reply names "c1" again, enumeration ends.
            if (!string.Equals(more, "true", StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(next) || string.Equals(next, cursor, StringComparison.Ordinal))
                yield break;
            cursor = next;
        }
    }
}
