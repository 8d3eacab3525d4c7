/*
 * Turns JSON from the Notubiz HTTP API into flat JsonObject rows, one row shape per kind of
 * object. GetRows reads reader.Context and hands the request to a fetcher for that kind. Each
 * fetcher builds a query URL, fetches and unwraps the JSON, and maps each node to a row through
 * one of the static To…Row helpers. Document helpers pick a version node from a document's
 * versions list, and DownloadDocument fetches the document's metadata before its content bytes.
 * Timestamps are passed through NotubizJson.ToUtcTimestamp, and relative links through
 * NotubizJson.ToAbsoluteUrl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

using Discretion;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Notubiz
{
    public partial class NotubizProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, IFileManagementWebAddressProvider
    {
        /// <summary>
        /// Chooses the row source from reader.Context. Several contexts share one fetcher, and some
        /// fetchers read reader.Context again to pick their row shape (see GetMeetingAgendaItems).
        /// Every case returns, so control only reaches the exception below when the context matches
        /// no case.
        /// </summary>
        private IEnumerable<JsonObject> GetRows(ParameterReader reader)
        {
            switch (reader.Context)
            {
                case ColumnKind2.Value0:
                {
                    return GetOrganisations(reader);
                }

                case ColumnKind2.Value1:
                case ColumnKind2.Value2:
                case ColumnKind2.Value3:
                case ColumnKind2.Value4:
                {
                    return this.FlattenJsonProperties(reader);
                }

                case ColumnKind2.Value5:
                case ColumnKind2.Value6:
                case ColumnKind2.Value7:
                {
                    return EnumerateGremia(reader);
                }

                case ColumnKind2.Value8:
                case ColumnKind2.Value9:
                case ColumnKind2.Value10:
                case ColumnKind2.Value11:
                case ColumnKind2.Value12:
                case ColumnKind2.Value13:
                {
                    return EnumerateEntitySettings(reader);
                }

                case ColumnKind2.Value14:
                {
                    return ListOrganisationSummaries(reader);
                }

                case ColumnKind2.Value15:
                case ColumnKind2.Value16:
                case ColumnKind2.Value17:
                {
                    return ListAllRecords(reader);
                }

                case ColumnKind2.Value18:
                {
                    return GetModuleItem(reader);
                }

                case ColumnKind2.Value19:
                case ColumnKind2.Value20:
                {
                    return GetEvents(reader);
                }

                case ColumnKind2.Value21:
                {
                    return GetMeetings(reader);
                }

                case ColumnKind2.Value22:
                case ColumnKind2.Value23:
                case ColumnKind2.Value24:
                case ColumnKind2.Value25:
                case ColumnKind2.Value26:
                case ColumnKind2.Value27:
                case ColumnKind2.Value28:
                {
                    return ListMeetingDetails(reader);
                }

                case ColumnKind2.Value29:
                case ColumnKind2.Value30:
                {
                    return GetMeetingAgendaItems(reader);
                }

                case ColumnKind2.Value31:
                {
                    return GetAgendaPoints(reader);
                }

                case ColumnKind2.Value32:
                case ColumnKind2.Value33:
                case ColumnKind2.Value34:
                {
                    return GetDocumentVersions(reader);
                }

                case ColumnKind2.Value35:
                {
                    return GetDocumentContents(reader);
                }

                case ColumnKind2.Value36:
                {
                    return ListEventItems(reader);
                }

                case ColumnKind2.Value37:
                {
                    // The event id is required here, so a missing event_id parameter fails inside
                    // ReadRequiredLong before anything is fetched; the last argument is passed as
                    // default.
                    return ListItemsForEvent(reader, reader.ReadRequiredLong("event_id"), default);
                }

                case ColumnKind2.Value38:
                {
                    return GetCues(reader);
                }

                case ColumnKind2.Value39:
                {
                    return GetSpeakers(reader);
                }

                case ColumnKind2.Value40:
                case ColumnKind2.Value41:
                {
                    return GetParties(reader);
                }

                case ColumnKind2.Value42:
                {
                    return GetSpeakerIndexations(reader);
                }

                case ColumnKind2.Value43:
                case ColumnKind2.Value44:
                {
                    return EnumerateFolders(reader);
                }
            }

            // Raised for any context without a case, with the context value in the message so the
            // unsupported kind can be identified.
            throw new DraritixSystemException(
                reader.State,
                reader.Options,
                "itgennbz013",
                $"No reader for Notubiz object '{reader.Context}'.",
                null,
                null,
                null,
                null,
                false);
        }

        /// <summary>
        /// Maps one field-setting node to a row. Source keys are renamed: "id" becomes setting_id
        /// and "order" becomes field_order, and last_modified is converted to a UTC timestamp.
        /// </summary>
        private static JsonObject ToFieldSettingRow(JsonNode node)
        {
            return new JsonObject
            {
                ["field_id"] = NotubizJson.GetLong(node, "field_id"),
                ["setting_id"] = NotubizJson.GetLong(node, "id"),
                ["label"] = NotubizJson.GetString(node, "label"),
                ["data_type"] = NotubizJson.GetString(node, "data_type"),
                ["field_order"] = NotubizJson.GetLong(node, "order"),
                ["multiple"] = NotubizJson.GetBool(node, "multiple"),
                ["last_modified"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(node, "last_modified"))
            };
        }

        internal List<JsonNode> GetModules(ParameterReader reader)
        {
            var organisationCode = GetOrganisationCode(reader);
            // The organisation code is resolved first because it is part of the URL path;
            // "modules" is both the key passed to TryFetchJson and the list read from its result,
            // and ToList materialises the sequence so callers can enumerate it more than once.
            return NotubizJson.GetList(TryFetchJson(reader, BuildQueryUrl("/organisations/" + organisationCode + "/modules"), "modules"), "modules").ToList();
        }

        /// <summary>
        /// Formats one end of a date filter at whole-second precision. A lower bound is truncated
        /// down and an upper bound is rounded up, so the filter still covers the given instant. For
        /// example, local 12:00:00.3 gives 12:00:00 as a lower bound and 12:00:01 as an upper
        /// bound. A value already on a whole second stays unchanged, because (TicksPerSecond - 0) %
        /// TicksPerSecond is 0.
        /// </summary>
        private static string ToFilterText(System.DateTime? date, bool isLowerBound)
        {
            if (!date.HasValue)
            {
                // With no date, fixed far-past and far-future texts stand in so the filter stays
                // open on that side.
                return isLowerBound ? "1900-01-01 00:00:00" : "2999-12-31 23:59:59";
            }

            var local = NotubizJson.ToLocal(date.Value);
            return NotubizJson.ToLocalFilterTextFromLocal(isLowerBound
                ? new System.DateTime(local.Ticks - local.Ticks % TimeSpan.TicksPerSecond)
                : new System.DateTime(local.Ticks + (TimeSpan.TicksPerSecond - local.Ticks % TimeSpan.TicksPerSecond) % TimeSpan.TicksPerSecond));
        }

        /// <summary>
        /// Fetches a single module item by its required module_item_id and maps it with the Value15
        /// record shape, the same shape as one of the ListAllRecords contexts. The "item" argument
        /// to FetchJsonContaining names the property that is then read from the response.
        /// </summary>
        private IEnumerable<JsonObject> GetModuleItem(ParameterReader reader)
        {
            var itemId = reader.ReadRequiredLong("module_item_id");
            var item = FetchJsonContaining(reader, BuildQueryUrl("/modules/0/items/" + itemId.ToString(System.Globalization.CultureInfo.InvariantCulture)), "item", null);
            return GetModuleItemRecords(ColumnKind2.Value15, NotubizJson.Get(item, "item"));
        }

        /// <summary>
        /// Collects the documents a node refers to, without duplicates by id. Attachments come
        /// first and get null as the second tuple item. Documents found in attribute values follow
        /// and carry the id of their attribute. Because one seenIds set spans both loops, a
        /// document already listed as an attachment is not added again from an attribute. Entries
        /// without an id are skipped.
        /// </summary>
        private static List<(JsonNode Document, long? Version)> GetDocumentReferences(JsonNode node)
        {
            var documents = new List<(JsonNode Document, long? Version)>();
            var seenIds = new HashSet<long>();
            foreach (var attachment in NotubizJson.GetWrappedList(node, "attachments", "document"))
            {
                var attachmentId = NotubizJson.GetLong(attachment, "id");
                if (attachmentId.HasValue && seenIds.Add(attachmentId.Value))
                {
                    documents.Add((attachment, null));
                }
            }

            foreach (var attribute in NotubizJson.GetList(node, "attributes"))
            {
                foreach (var value in NotubizJson.GetList(attribute, "values"))
                {
                    var document = NotubizJson.Get(value, "document");
                    var documentId = NotubizJson.GetLong(document, "id");
                    // The document null check and the id check both guard the Add; seenIds.Add
                    // returns false for an id already taken, which is what drops duplicates while
                    // keeping first-seen order.
                    if (document != null && documentId.HasValue && seenIds.Add(documentId.Value))
                    {
                        documents.Add((document, NotubizJson.GetLong(attribute, "id")));
                    }
                }
            }

            return documents;
        }

        /// <summary>
        /// Returns the first non-empty content among the values of the attribute with the given id.
        /// If several attributes share that id, scanning goes on into the later ones, and null is
        /// returned when none has content.
        /// </summary>
        private static string GetAttributeContent(JsonNode node, long attributeId)
        {
            foreach (var attribute in NotubizJson.GetList(node, "attributes"))
            {
                var id = NotubizJson.GetLong(attribute, "id");
                if (id == attributeId)
                {
                    foreach (var value in NotubizJson.GetList(attribute, "values"))
                    {
                        var content = NotubizJson.GetString(value, "content");
                        if (!string.IsNullOrEmpty(content))
                        {
                            return content;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Maps an event node to a row. Title, description and location are read from the
        /// attributes object by attribute ids 1, 3 and 50. Only the first entry of plannings
        /// supplies start_date and end_date, and organisation_id and gremium_id come from nested
        /// objects.
        /// </summary>
        private static JsonObject ToEventRow(JsonNode e)
        {
            var attributes = NotubizJson.Get(e, "attributes");
            var planning = NotubizJson.GetList(e, "plannings").FirstOrDefault();
            return new JsonObject
            {
                ["id"] = NotubizJson.GetLong(e, "id"),
                ["organisation_id"] = NotubizJson.GetLong(NotubizJson.Get(e, "organisation"), "id"),
                ["gremium_id"] = NotubizJson.GetLong(NotubizJson.Get(e, "gremium"), "id"),
                ["type"] = NotubizJson.GetString(e, "type"),
                ["title"] = NotubizJson.AttributeValue(attributes, 1),
                ["description"] = NotubizJson.AttributeValue(attributes, 3),
                ["location"] = NotubizJson.AttributeValue(attributes, 50),
                ["start_date"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(planning, "start_date")),
                ["end_date"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(planning, "end_date")),
                ["permission_group"] = NotubizJson.GetString(e, "permission_group"),
                ["body"] = NotubizJson.GetString(e, "body"),
                ["confidential"] = NotubizJson.GetLong(e, "confidential"),
                ["announcement"] = NotubizJson.GetBool(e, "announcement"),
                ["canceled"] = NotubizJson.GetBool(e, "canceled"),
                ["inactive"] = NotubizJson.GetBool(e, "inactive"),
                ["live"] = NotubizJson.GetBool(e, "live"),
                ["archive_state"] = NotubizJson.GetString(e, "archive_state"),
                ["archive_state_last_modified"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(e, "archive_state_last_modified")),
                ["allow_subscriptions"] = NotubizJson.GetBool(e, "allow_subscriptions"),
                ["event_order"] = NotubizJson.GetLong(e, "order"),
                ["creation_date"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(e, "creation_date")),
                ["last_modified"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(e, "last_modified"))
            };
        }

        /// <summary>
        /// Returns the meetings listed under an assembly event. When the request fails as no-rights
        /// or not-found, a warning is traced and an empty list is returned, so the caller carries
        /// on without that assembly. Any other exception propagates.
        /// </summary>
        private List<JsonNode> GetAssemblyMeetings(ParameterReader reader, long assemblyEventId)
        {
            var url = BuildQueryUrl("/events/assemblies/" + assemblyEventId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            try
            {
                return NotubizJson.GetList(NotubizJson.Get(FetchJsonContaining(reader, url, "assembly", null), "assembly"), "meetings").ToList();
            }
            catch (Exception e) when (IsNoRights(e) || IsNotFound(e))
            {
                DraritixTrace.WriteLine(
                    reader.State,
                    reader.Options,
                    StringifyFormat.FormatSafe(Translate(reader.State, reader.Options, "fenladex_nbz_meeting_skipped_par1", "The meeting {0} is left out: only members of the council may see it."), assemblyEventId),
                    "itgennbz009",
                    LoggingLevel.Warning);
                // A new empty list rather than null, so callers can enumerate the result without a
                // check.
                return new List<JsonNode>();
            }
        }

        /// <summary>
        /// Fetches the meeting named by the required meeting_id. A meeting that could not be
        /// fetched yields no rows rather than an error.
        /// </summary>
        private IEnumerable<JsonObject> GetMeetingAgendaItems(ParameterReader reader)
        {
            var meeting = FetchMeeting(reader, reader.ReadRequiredLong("meeting_id"));
            if (meeting == null)
            {
                return Array.Empty<JsonObject>();
            }

            // Value29 is served with the Value22 record shape; every other context routed here,
            // which from GetRows is Value30, uses Value23.
            return GetMeetingRecords(reader.Context == ColumnKind2.Value29 ? ColumnKind2.Value22 : ColumnKind2.Value23, meeting);
        }

        /// <summary>
        /// Builds one agenda-item row. The caller supplies parentId, depth and position, which
        /// describe where the item sits in the tree it is walking. A non-null meetingId overrides
        /// the meeting id nested in the node, and document_count is the number of entries in the
        /// node's documents list.
        /// </summary>
        private static JsonObject ToAgendaItemRow(
            JsonNode node,
            long? meetingId,
            long? organisationId,
            long? parentId,
            int depth,
            int position)
        {
            var typeData = NotubizJson.Get(node, "type_data");
            var attributes = NotubizJson.Get(typeData, "attributes");
            return new JsonObject
            {
                ["id"] = NotubizJson.GetLong(node, "id"),
                ["meeting_id"] = meetingId ?? NotubizJson.GetLong(NotubizJson.Get(node, "meeting"), "id"),
                ["organisation_id"] = organisationId,
                ["parent_id"] = parentId,
                ["depth"] = depth,
                ["position"] = position,
                ["type"] = NotubizJson.GetString(node, "type"),
                ["heading"] = NotubizJson.GetBool(typeData, "heading"),
                ["title_prefix"] = NotubizJson.GetString(typeData, "title_prefix"),
                ["title"] = NotubizJson.AttributeValue(attributes, 1),
                ["description"] = NotubizJson.AttributeValue(attributes, 3),
                ["item_order"] = NotubizJson.GetLong(node, "order"),
                ["start_offset_seconds"] = NotubizJson.GetLong(node, "start_offset"),
                ["end_offset_seconds"] = NotubizJson.GetLong(node, "end_offset"),
                ["start_date"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(node, "start_date")),
                ["end_date"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(node, "end_date")),
                ["confidential"] = NotubizJson.GetLong(node, "confidential"),
                ["permission_group"] = NotubizJson.GetString(node, "permission_group"),
                ["document_count"] = NotubizJson.GetList(node, "documents").Count(),
                ["last_modified"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(node, "last_modified"))
            };
        }

        /// <summary>
        /// Gives the Value23 agenda-item rows for a meeting node the caller already holds, the same
        /// shape GetMeetingAgendaItems produces for Value30 but without fetching.
        /// </summary>
        public static IEnumerable<JsonObject> AgendaItemRowsOfMeeting(JsonNode meeting)
        {
            return GetMeetingRecords(ColumnKind2.Value23, meeting);
        }

        /// <summary>
        /// Maps a document node to a row. File name, mime type and size come from the version node
        /// that matches the document's own "version" value, or from the first version when none
        /// matches. document_type is the first type with a non-null value, falling back to its
        /// name. Empty description and case_code become null.
        /// </summary>
        internal static JsonObject ToDocumentRow(JsonNode node)
        {
            var version = NotubizJson.GetLong(node, "version");
            var versionNode = GetDocumentVersion(node, version);
            return new JsonObject
            {
                ["document_id"] = NotubizJson.GetLong(node, "id"),
                ["title"] = NotubizJson.GetString(node, "title"),
                ["description"] = NullIfEmpty(NotubizJson.GetString(node, "description")),
                ["document_type"] = NotubizJson.GetList(node, "types")
                    .Select(type => NotubizJson.GetString(type, "value") ?? NotubizJson.GetString(type, "name"))
                    .FirstOrDefault(type => type != null),
                ["version"] = version,
                ["file_name"] = NotubizJson.GetString(versionNode, "file_name"),
                ["mime_type"] = NotubizJson.GetString(versionNode, "mime_type"),
                ["file_size"] = NotubizJson.GetLong(versionNode, "file_size"),
                ["confidential"] = NotubizJson.GetLong(node, "confidential"),
                ["case_code"] = NullIfEmpty(NotubizJson.GetString(node, "case_code")),
                ["publication_date"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(node, "publication_date")),
                ["last_modified"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(node, "last_modified")),
                ["url"] = NotubizJson.ToAbsoluteUrl(NotubizJson.GetString(node, "url"))
            };
        }

        /// <summary>
        /// Returns the entry of the document's versions list whose id equals versionId. If
        /// versionId is null or matches nothing, the first entry is returned, and null when the
        /// list is empty. For example, with version ids [4, 7], asking for 7 gives the second
        /// entry, while asking for 9 or null gives the first.
        /// </summary>
        internal static JsonNode GetDocumentVersion(JsonNode document, long? versionId)
        {
            JsonNode first = null;
            foreach (var version in NotubizJson.GetList(document, "versions"))
            {
                if (first == null)
                {
                    first = version;
                }

                if (versionId.HasValue)
                {
                    var id = NotubizJson.GetLong(version, "id");
                    if (id == versionId)
                    {
                        return version;
                    }
                }
            }

            return first;
        }

        private static string NullIfEmpty(string text)
        {
            return string.IsNullOrEmpty(text) ? null : text;
        }

        internal JsonNode FetchDocument(ParameterReader reader, long documentId)
        {
            // The document id is formatted with the invariant culture so the path never picks up
            // culture-specific digits or separators.
            var json = FetchJsonContaining(reader, BuildQueryUrl("/document/" + documentId.ToString(System.Globalization.CultureInfo.InvariantCulture)), "document", null);
            return NotubizJson.Get(json, "document");
        }

        /// <summary>
        /// Downloads a document's content. The metadata is fetched first, both to learn the current
        /// version and to return the matching version node alongside the bytes. The content path is
        /// built directly as /document/{id}/{version}, not through BuildQueryUrl as the metadata
        /// request is.
        /// </summary>
        internal (byte[] Content, JsonNode Version, long VersionInt64) DownloadDocument(ParameterReader reader, long documentId, long? versionId)
        {
            var document = FetchDocument(reader, documentId);
            // Version choice: the explicit versionId, else the document's own "version", else 1.
            // For example, with a null versionId and "version": 3 on document 42, the bytes come
            // from /document/42/3.
            var version = versionId ?? NotubizJson.GetLong(document, "version") ?? 1;
            var versionNode = GetDocumentVersion(document, version);
            return (
                      GetResponseBytes(
                          reader.State,
                          reader.Options,
                          reader.ExecutionStep,
                          "/document/" + documentId.ToString(System.Globalization.CultureInfo.InvariantCulture) + "/" + version.ToString(System.Globalization.CultureInfo.InvariantCulture),
                          GetPredefinedCacheSettings(reader.State, reader.Options),
                          reader.Definition,
                          reader.Query,
                          reader.Parameters,
                          out _),
                      versionNode,
                      version);
        }

        /// <summary>
        /// Media is queried through a filter parameter, not a path segment: BuildQueryUrl receives
        /// event_id as a name/value pair for the /media endpoint.
        /// </summary>
        internal List<JsonNode> GetEventMedia(ParameterReader reader, long eventId)
        {
            var json = FetchJsonContaining(reader, BuildQueryUrl("/media", ("event_id", eventId.ToString(System.Globalization.CultureInfo.InvariantCulture))), "media", null);
            return NotubizJson.GetList(json, "media").ToList();
        }

        /// <summary>
        /// Maps a media node to a row. The node's own event_id is preferred over the eventId
        /// argument. Source "filename" and "subtitles" become file_name and subtitles_file_name,
        /// and the download and subtitle links are made absolute.
        /// </summary>
        private static JsonObject ToMediaRow(JsonNode node, long eventId, long? organisationId)
        {
            return new JsonObject
            {
                ["id"] = NotubizJson.GetLong(node, "id"),
                ["event_id"] = NotubizJson.GetLong(node, "event_id") ?? eventId,
                ["organisation_id"] = organisationId,
                ["media_type"] = NotubizJson.GetString(node, "media_type"),
                ["file_name"] = NotubizJson.GetString(node, "filename"),
                ["file_size"] = NotubizJson.GetLong(node, "file_size"),
                ["download_url"] = NotubizJson.ToAbsoluteUrl(NotubizJson.GetString(node, "download_url")),
                ["subtitles_file_name"] = NotubizJson.GetString(node, "subtitles"),
                ["subtitles_url"] = NotubizJson.ToAbsoluteUrl(NotubizJson.GetString(node, "subtitles_url")),
                ["streamer"] = NotubizJson.GetString(node, "streamer"),
                ["stream_name"] = NotubizJson.GetString(node, "stream_name"),
                ["audio_encoding"] = NotubizJson.GetString(node, "audio_encoding"),
                ["video_encoding"] = NotubizJson.GetString(node, "video_encoding"),
                ["aspect_ratio"] = NotubizJson.GetString(node, "aspect_ratio"),
                ["last_modified"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(node, "last_modified"))
            };
        }

        /// <summary>
        /// Returns only the path and query of the subtitles link, dropping scheme and host, so the
        /// result can be requested as a relative path. It returns null when the link is missing or
        /// does not form an absolute URI.
        /// </summary>
        internal static string GetSubtitlesPathAndQuery(JsonNode node)
        {
            var url = NotubizJson.ToAbsoluteUrl(NotubizJson.GetString(node, "subtitles_url"));
            if (url == null || !System.Uri.TryCreate(url, System.UriKind.Absolute, out var uri))
            {
                return null;
            }

            return uri.PathAndQuery;
        }
    }

}
