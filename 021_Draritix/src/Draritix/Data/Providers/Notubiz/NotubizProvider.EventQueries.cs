/*
 * Lazily turns Notubiz JSON into flat JsonObject rows for the event, meeting, agenda point and
 * document tables, with ParameterReader.Context choosing the row shape wherever one method serves
 * several tables. Each method reads its ids from the reader and fetches through the provider's
 * helpers. Nested values are read through the NotubizJson getters. Being iterators, none of them
 * requests anything until the caller enumerates, and rows stream out one at a time.
 */
using System.Globalization;
using Draritix.Data.Providers;
using Draritix.Data.Providers.OData;
using System.Text.Json.Nodes;
using Discretion;

namespace Draritix.Data.Providers.Notubiz;

/// <summary>
/// Provider to Notubiz.
/// </summary>
public partial class NotubizProvider :
    JsonProviderFromHttpBase,
    IFileManagementProvider
{
    #region Locals

    /// <summary>
    /// Lazily yields one row per event when the context is Value19, otherwise one row per attribute
    /// of each event. Nothing is fetched until the result is enumerated.
    /// </summary>
    private IEnumerable<JsonObject> GetEvents(
        ParameterReader ctr)
    {
        foreach (JsonNode eventJson in EnumerateEvents(ctr, true))
        {
            if (ctr.Context == ColumnKind2.Value19)
            {
                // ToEventRow supplies the event columns. The three counts are read from the nested
                // event_type_data object and added to the same row.
                JsonObject result = ToEventRow(eventJson);

                JsonNode? eventTypeData = NotubizJson.Get(eventJson, "event_type_data");

                result["agenda_item_count"] = NotubizJson.GetLong(eventTypeData, "agenda_item_count");
                result["document_count"] = NotubizJson.GetLong(eventTypeData, "document_count");
                result["meetings_count"] = NotubizJson.GetLong(eventTypeData, "meetings_count");

                yield return result;

                // Skips the attribute rows, so an event in this context gives exactly one row.
                continue;
            }

            long? eventIdentifier = NotubizJson.GetLong(eventJson, "id");
            // Unlike GetMeetings, which takes organisation_id from the partition, these ids are
            // read from the event's own nested organisation and gremium objects.
            long? organisationIdentifier = NotubizJson.GetLong(NotubizJson.Get(eventJson, "organisation"), "id");
            long? gremiumIdentifier = NotubizJson.GetLong(NotubizJson.Get(eventJson, "gremium"), "id");

            foreach (JsonObject attribute in GetAttributeObjects(NotubizJson.Get(eventJson, "attributes")))
            {
                // The preview field is dropped from every attribute row before it is returned.
                attribute.Remove("preview");

                // Copies the owning event's ids onto each attribute row. An event without
                // attributes yields no rows at all.
                attribute["event_id"] = eventIdentifier;
                attribute["organisation_id"] = organisationIdentifier;
                attribute["gremium_id"] = gremiumIdentifier;

                yield return attribute;
            }
        }
    }

    /// <summary>
    /// Yields one row per meeting of each assembly, making one GetAssemblyMeetings call per
    /// assembly id.
    /// </summary>
    private IEnumerable<JsonObject> GetMeetings(
        ParameterReader ctr)
    {
        long? organisationIdentifier = ParsePartitionId(ctr);

        // Explicit assembly_id filter values win. Without them, assemblies come from
        // municipality-type events.
        List<long>? assemblyIdentifiers = GetIdFilterValues(ctr.State, ctr.Options, ctr.Query, "assembly_id");

        // Distinct keeps an assembly from being fetched twice. For example, filter values 5, 5 and
        // 7 fetch assemblies 5 and 7 once each. On the event path, ids of 0 or below are dropped
        // before any request.
        IEnumerable<long> identifiers =
            assemblyIdentifiers != null
                ? assemblyIdentifiers.Distinct()
                : EnumerateEvents(ctr, false)
                    .Where(o => NotubizJson.GetString(o, "type") == "municipality")
                    .Select(o => NotubizJson.GetLong(o, "id")!.Value)
                    .Where(o => o > 0);

        foreach (var identifier in identifiers)
        {
            foreach (JsonNode meetingJson in GetAssemblyMeetings(ctr, identifier))
            {
                // start_date comes only from the first entry of plannings. Any later plannings are
                // not read.
                yield return new JsonObject
                {
                    ["assembly_id"] = identifier,
                    ["meeting_id"] = NotubizJson.GetLong(meetingJson, "id"),
                    ["organisation_id"] = organisationIdentifier,
                    ["meeting_order"] = NotubizJson.GetLong(meetingJson, "order"),
                    ["start_date"] =
                        NotubizJson.ToUtcTimestamp(
                            NotubizJson.GetString(NotubizJson.GetList(meetingJson, "plannings")
                                .FirstOrDefault(), "start_date"))
                };
            }
        }
    }

    /// <summary>
    /// Fetches one agenda point and yields it followed by its nested sub-items, numbered in walk
    /// order.
    /// </summary>
    private IEnumerable<JsonObject> GetAgendaPoints(
        ParameterReader ctr)
    {
        // As this is an iterator, a missing agenda_item_id surfaces on first enumeration, not at
        // the call.
        long agendaItemIdentifier =
            ctr.ReadRequiredLong("agenda_item_id");

        JsonNode? agendaPoint = NotubizJson.Get(
            FetchJsonContaining(
                ctr,
                BuildQueryUrl($"/agenda_items/agenda_points/{agendaItemIdentifier.ToString(CultureInfo.InvariantCulture)}", []),
                "agenda_point",
                null),
            "agenda_point");

        long? meetingIdentifier = NotubizJson.GetLong(NotubizJson.Get(
            agendaPoint,
            "meeting"),
            "id");

        // 1-based position in walk order. The pre-increment makes the first row 1.
        int i = 0;

        // An absent agenda point gives an empty walk and therefore no rows.
        JsonNode[] agendaPoints = agendaPoint != null ? [agendaPoint] : [];

        // The walk starts at level 0 with the fetched point, even when that point is itself a
        // sub-item in its meeting. It is seeded with the id of the point's parent.
        foreach ((JsonNode node, long? assemblyIdentifier, int level) in WalkNestedItems(
                     agendaPoints,
                     NotubizJson.GetLong(NotubizJson.Get(agendaPoint, "parent"), "id"),
                     0))
        {
            yield return ToAgendaItemRow(
                node,
                meetingIdentifier,
                null,
                assemblyIdentifier,
                level,
                ++i);
        }
    }

    /// <summary>
    /// One document fetch serves three tables. The context picks the document row, one row per
    /// version, or one row per connection.
    /// </summary>
    private IEnumerable<JsonObject> GetDocumentVersions(
        ParameterReader ctr)
    {
        long documentIdentifier = ctr.ReadRequiredLong("document_id");

        JsonNode? jsonAsset = FetchDocument(ctr, documentIdentifier);

        // A document that FetchDocument does not return gives no rows in any context.
        if (jsonAsset == null)
        {
            yield break;
        }

        long? currentVersion = NotubizJson.GetLong(jsonAsset, "version");

        // Contexts other than these three yield no rows.
        switch (ctr.Context)
        {
            case ColumnKind2.Value32:
            {
                yield return ToDocumentRow(jsonAsset);

                break;
            }

            case ColumnKind2.Value33:
            {
                foreach (var jsonVersion in NotubizJson.GetList(
                             jsonAsset,
                             "versions"))
                {
                    long? versionIdentifier = NotubizJson.GetLong(jsonVersion, "id");

                    // is_current compares each version's id with the document's version field. For
                    // example, versions 1, 2 and 3 with version 3 mark only the third row true.
                    yield return new JsonObject
                    {
                        ["document_id"] = documentIdentifier,
                        ["version"] = versionIdentifier,
                        ["is_current"] = (versionIdentifier == currentVersion),
                        ["type"] = NotubizJson.GetString(jsonVersion, "type"),
                        ["file_name"] = NotubizJson.GetString(jsonVersion, "file_name"),
                        ["mime_type"] = NotubizJson.GetString(jsonVersion, "mime_type"),
                        ["file_size"] = (long?)NotubizJson.GetLong(jsonVersion, "file_size")
                    };
                }

                break;
            }

            case ColumnKind2.Value34:
            {
                foreach (var jsonConnection in NotubizJson.GetList(
                             jsonAsset,
                             "connections"))
                {
                    // connection_order is read from the connection's order member. Connections are
                    // copied as listed, whatever their connection_type.
                    yield return new JsonObject
                    {
                        ["document_id"] = documentIdentifier,
                        ["version"] = NotubizJson.GetLong(jsonConnection, "version"),
                        ["connection_type"] = NotubizJson.GetLong(jsonConnection, "connection_type"),
                        ["connection_id"] = NotubizJson.GetLong(jsonConnection, "connection_id"),
                        ["connection_order"] = NotubizJson.GetLong(jsonConnection, "order"),
                    };
                }

                break;
            }
        }
    }

    /// <summary>
    /// Yields at most one row that holds the whole file of a document version as Base64.
    /// </summary>
    private IEnumerable<JsonObject> GetDocumentContents(
        ParameterReader ctr)
    {
        // version may be absent. It is passed on as null, and DownloadDocument decides which
        // version to read.
        long documentIdentifier = ctr.ReadRequiredLong("document_id");

        // The helper's version is reported, which is not necessarily the requested one.
        var (assetData, jsonAsset, version) =
            DownloadDocument(ctr, documentIdentifier, ctr.ReadNullableLong("version"));

        // No downloaded bytes means no row, so an unknown document or version answers an empty
        // result.
        if (assetData == null)
        {
            yield break;
        }

        // file_size is the length of the bytes actually downloaded, not a size from the metadata.
        // For example, a 3-byte file gives file_size 3 and 4 Base64 characters in contents.
        JsonObject jsonAssetContents = new JsonObject
        {
            ["document_id"] = documentIdentifier,
            ["version"] = version,
            ["file_name"] = NotubizJson.GetString(jsonAsset, "file_name"),
            ["mime_type"] = NotubizJson.GetString(jsonAsset, "mime_type"),
            ["file_size"] = (long)assetData.Length,
            ["contents"] = Convert.ToBase64String(assetData)
        };

        yield return jsonAssetContents;
    }

    #endregion
}
