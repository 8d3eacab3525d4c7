/*
 * Turns one Notubiz meeting or module item, given as JSON, into flat JsonObject rows for the
 * object kind chosen by a ColumnKind2 value. GetMeetingRecords flattens the nested agenda items
 * once with WalkNestedItems. Each switch branch then yields rows for the meeting itself, its
 * agenda items, agenda item attributes, meeting or agenda item documents, or module item links,
 * and adds the ids of the enclosing meeting, agenda item or organisation to child rows.
 * GetModuleItemRecords gives a summary row, one row per attribute value, or one row per referenced
 * document. Both are lazy iterators: nothing is read until enumeration, and a kind not listed in a
 * switch yields no rows.
 */
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Web;


using Draritix.Data.Providers.OData;


using Discretion;



namespace Draritix.Data.Providers.Notubiz;

/// <summary>
/// Data access to Notubiz.
/// </summary>
public partial class NotubizProvider
    : JsonProviderFromHttpBase
    , IFileManagementProvider
{
    /// <summary>
    /// Flattens a meeting into the rows of the requested object kind.
    /// </summary>
    static private IEnumerable<JsonObject> GetMeetingRecords(
        ColumnKind2 nbzObject,
        JsonNode meeting)
    {
        // Both ids are read once and copied onto child rows; a missing id is copied as is rather
        // than stopping enumeration.
        var meetingId = NotubizJson.GetLong(meeting, "id");
        var organisationId = NotubizJson.GetLong(NotubizJson.Get(meeting, "organisation"), "id");
        // Top-level items start with no parent at level 0. The list is built before the switch,
        // for every kind, so the meeting row can use its Count and the other branches can iterate
        // it.
        List<(JsonNode Item, long? ParentId, int Level)> agendaItems = WalkNestedItems(
            NotubizJson.GetList(meeting, "agenda_items"),
            null,
            0)
            .ToList();

        switch (nbzObject)
        {
            case ColumnKind2.Value22:
            {
                var row = ToEventRow(meeting);
                row["parent_id"] = NotubizJson.GetLong(NotubizJson.Get(meeting, "parent"), "id");
                row["url"] = NotubizJson.GetString(meeting, "url");
                row["template"] = NotubizJson.GetBool(meeting, "template");
                row["agenda_item_count"] = agendaItems.Count;
                // This counts the raw documents list, including repeated ids and entries without
                // an id, so documents 7, 7 and 9 give a count of 3 while the Value25 branch yields
                // only two rows.
                row["document_count"] = NotubizJson.GetList(meeting, "documents").Count();

                yield return row;
                break;
            }
            
            case ColumnKind2.Value23:
            {
                // Position is 1-based and runs across the whole flattened list rather than
                // restarting per level, because the pre-increment gives 1 to the first item
                // yielded by WalkNestedItems.
                var position = 0;
                foreach (var agendaItem in agendaItems)
                {
                    var row = ToAgendaItemRow(
                        agendaItem.Item,
                        meetingId,
                        organisationId,
                        agendaItem.ParentId,
                        agendaItem.Level,
                        ++position);

                    yield return row;
                }
                break;
            }

            case ColumnKind2.Value24:
            {
                foreach (var agendaItem in agendaItems)
                {
                    var agendaItemId = NotubizJson.GetLong(agendaItem.Item, "id");
                    // Attributes sit under the item's type_data node. Each row from
                    // GetAttributeObjects is changed in place to gain the agenda item and meeting
                    // ids before it is yielded.
                    foreach (var row in GetAttributeObjects(NotubizJson.Get(NotubizJson.Get(agendaItem.Item, "type_data"), "attributes")))
                    {
                        row["agenda_item_id"] = agendaItemId;
                        row["meeting_id"] = meetingId;

                        yield return row;
                    }
                }
                break;
            }

            case ColumnKind2.Value25:
            {
                // Duplicates are removed per meeting, and the first occurrence wins. Entries
                // without an id are skipped, so ids 7, 7 and 9 yield rows for 7 and 9 only.
                var documentIds = new HashSet<long>();
                foreach (var document in NotubizJson.GetList(meeting, "documents"))
                {
                    var documentId = NotubizJson.GetLong(document, "id");
                    if (!documentId.HasValue || !documentIds.Add(documentId.Value))
                    {
                        continue;
                    }

                    var module = ToDocumentRow(document);
                    module["meeting_id"] = meetingId;
                    module["organisation_id"] = organisationId;

                    yield return module;
                }
                break;
            }

            case ColumnKind2.Value26:
            {
                foreach (var agendaItem in agendaItems)
                {
                    var agendaItemId = NotubizJson.GetLong(agendaItem.Item, "id");
                    // The set is rebuilt for each agenda item, so a document attached to two
                    // agenda items yields one row under each; duplicates are dropped only within
                    // one item.
                    var documentIds = new HashSet<long>();
                    foreach (var document in NotubizJson.GetList(agendaItem.Item, "documents"))
                    {
                        var documentId = NotubizJson.GetLong(document, "id");
                        if (!documentId.HasValue || !documentIds.Add(documentId.Value))
                        {
                            continue;
                        }

                        var module = ToDocumentRow(document);
                        module["agenda_item_id"] = agendaItemId;
                        module["meeting_id"] = meetingId;
                        module["organisation_id"] = organisationId;

                        yield return module;
                    }
                }
                break;
            }
            case ColumnKind2.Value27:
            {
                // Link rows are built inline, not through a row helper. Items without an id or
                // with a repeated id are skipped, and field_id stays null when absent.
                var moduleItemIds = new HashSet<long>();
                foreach (var moduleItem in NotubizJson.GetList(meeting, "module_items"))
                {
                    var moduleItemId = NotubizJson.GetLong(moduleItem, "id");
                    if (!moduleItemId.HasValue || !moduleItemIds.Add(moduleItemId.Value))
                    {
                        continue;
                    }

                    yield return new()
                    {
                        ["meeting_id"] = meetingId,
                        ["module_item_id"] = moduleItemId.Value,
                        ["organisation_id"] = organisationId,
                        ["field_id"] = NotubizJson.GetLong(moduleItem, "field_id")
                    };
                }
                break;
            }

            case ColumnKind2.Value28:
            {
                foreach (var agendaItem in agendaItems)
                {
                    var agendaItemId = NotubizJson.GetLong(agendaItem.Item, "id");
                    // As with documents, duplicates are removed only within a single agenda item's
                    // module_items.
                    var moduleItemIds = new HashSet<long>();
                    foreach (var moduleItem in NotubizJson.GetList(agendaItem.Item, "module_items"))
                    {
                        var moduleItemId = NotubizJson.GetLong(moduleItem, "id");
                        if (!moduleItemId.HasValue || !moduleItemIds.Add(moduleItemId.Value))
                        {
                            continue;
                        }

                        yield return new()
                        {
                            ["agenda_item_id"] = agendaItemId,
                            ["module_item_id"] = moduleItemId.Value,
                            ["meeting_id"] = meetingId,
                            ["organisation_id"] = organisationId,
                            ["field_id"] = NotubizJson.GetLong(moduleItem, "field_id")
                        };
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Flattens module-based objects to a module record, one row per field value or one row per document.
    /// </summary>
    static private IEnumerable<JsonObject> GetModuleItemRecords(
        ColumnKind2 nbzObject,
        JsonNode item)
    {
        // These three ids are copied onto every row of every branch below.
        var moduleItemId = NotubizJson.GetLong(item, "id");
        var organisationId = NotubizJson.GetLong(item, "organisation_id");
        var moduleId = NotubizJson.GetLong(item, "module_id");

        switch (nbzObject)
        {
            case ColumnKind2.Value15:
            {
                // A single summary row per module item. The title comes from attribute 1. The main
                // date uses attribute 15's content, or attribute 44's when that gives null, and is
                // then converted to a UTC timestamp.
                yield return new()
                {
                    ["id"] = moduleItemId,
                    ["organisation_id"] = organisationId,
                    ["module_id"] = moduleId,
                    ["title"] = NotubizProvider.GetAttributeContent(item, 1),
                    ["main_date"] = NotubizJson.ToUtcTimestamp(
                        NotubizProvider.GetAttributeContent(item, 15) ??
                        NotubizProvider.GetAttributeContent(item, 44)),
                    ["confidential"] = NotubizJson.GetLong(item, "confidential"),
                    ["permission_group"] = NotubizJson.GetString(item, "permission_group"),
                    ["document_count"] = NotubizProvider.GetDocumentReferences(item).Count(),
                    ["creation_date"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(item, "creation_date")),
                    ["last_modified"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(item, "last_modified"))
                };

                break;
            }
            case ColumnKind2.Value16:
            {
                foreach (var attribute in NotubizJson.GetList(item, "attributes"))
                {
                    // Value positions restart at 1 for each attribute, so an attribute with values
                    // a and b gives positions 1 and 2.
                    var valuePosition = 0;
                    foreach (var value in NotubizJson.GetList(attribute, "values"))
                    {
                        var metaData = NotubizJson.Get(value, "meta_data");
                        var document = NotubizJson.Get(value, "document");
                        var content = NotubizJson.Get(value, "content");

                        // The value is the document id as a string when a document is attached.
                        // Otherwise, scalar content is converted with AsString, objects and arrays
                        // become their JSON text, and missing content becomes null.
                        yield return new()
                        {
                            ["module_item_id"] = moduleItemId,
                            ["organisation_id"] = organisationId,
                            ["module_id"] = moduleId,
                            ["field_id"] = NotubizJson.GetLong(attribute, "id"),
                            ["label"] = NotubizJson.GetString(attribute, "label"),
                            ["data_type"] = NotubizJson.GetString(attribute, "datatype"),
                            ["field_order"] = NotubizJson.GetLong(attribute, "order"),
                            ["multiple"] = NotubizJson.GetBool(attribute, "multiple"),
                            ["visible"] = NotubizJson.GetString(attribute, "visible"),
                            ["value_position"] = ++valuePosition,
                            ["value"] = document != null
                                ? NotubizJson.GetString(document, "id")
                                : content is JsonValue ? NotubizJson.AsString(content) : content?.ToJsonString(),
                            ["reference_model"] = NotubizJson.GetString(metaData, "reference_model"),
                            ["reference_label"] = NotubizJson.GetString(metaData, "label")
                        };
                    }
                }
                break;
            }

            case ColumnKind2.Value17:
            {
                // Documents are not deduplicated here, so one document referenced from two fields
                // yields two rows, each carrying its own field_id.
                foreach (var (document, fieldId) in NotubizProvider.GetDocumentReferences(item))
                {
                    var row = ToDocumentRow(document);
                    row["module_item_id"] = moduleItemId;
                    row["organisation_id"] = organisationId;
                    row["module_id"] = moduleId;
                    row["field_id"] = fieldId;

                    yield return row;
                }
                break;
            }
        }
    }
}
