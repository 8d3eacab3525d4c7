/*
 * Turns one meeting answer of Notubiz into the rows of one of six meeting tables, chosen by
 * RowKind. The caller sets SourceNode and RowKind. Each enumeration then walks the JSON again,
 * lazily, and yields nothing for any other kind. The meeting id, the organisation id and the
 * flattened agenda items are read once per walk and shared by every case. The document and module
 * item cases drop a repeated id, so the keys of the link tables stay unique.
 */
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.Notubiz;

public partial class NotubizProvider
{
  /// <summary>
  /// Iterates over the rows one meeting holds for a table: the meeting itself, its agenda items, their attributes, documents or register entries.
  /// </summary>
  private sealed class MeetingRowEnumerator : IEnumerable<JsonObject>
  {
    public JsonNode? SourceNode;
    public ObjectKind RowKind;

    public IEnumerator<JsonObject> GetEnumerator() => Rows(SourceNode, RowKind).GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

    private static IEnumerable<JsonObject> Rows(JsonNode? meeting, ObjectKind rowKind)
    {
      // Both ids may be empty; they are copied into the rows as they are.
      var meetingId = NotubizJson.GetLong(meeting, "id");
      var organisationId = NotubizJson.GetLong(NotubizJson.Get(meeting, "organisation"), "id");
      // Materialised into a list so that Meetings can count it and the agenda cases can walk it
      // without repeating the flattening.
      var agendaItems = NotubizProvider.A(NotubizJson.GetList(meeting, "agenda_items"), (long?)null, 0).ToList();

      switch (rowKind)
      {
        case ObjectKind.Meetings:
          {
            var meetingJsonObject = NotubizProvider.B(meeting);
            meetingJsonObject["parent_id"] = NotubizJson.GetLong(NotubizJson.Get(meeting, "parent"), "id");
            meetingJsonObject["url"] = NotubizJson.GetString(meeting, "url");
            meetingJsonObject["template"] = NotubizJson.GetBool(meeting, "template");
            // Counts the same flattened list that the AgendaItems case turns into rows.
            meetingJsonObject["agenda_item_count"] = agendaItems.Count;
            meetingJsonObject["document_count"] = NotubizJson.GetList(meeting, "documents").Count();
            yield return meetingJsonObject;
            break;
          }

        case ObjectKind.AgendaItems:
          {
            // Counts from 1 in the order of the flattened list. It is passed next to the position
            // given by the flattening.
            var sequence = 0;
            foreach (var (node, parentId, position) in agendaItems)
            {
              sequence++;
              yield return NotubizProvider.A(node, meetingId, organisationId, parentId, position, sequence);
            }
            break;
          }

        case ObjectKind.AgendaItemAttributes:
          {
            foreach (var agendaItem in agendaItems)
            {
              var agendaItemId = NotubizJson.GetLong(agendaItem.Item1, "id");
              foreach (var attributeJsonObject in NotubizProvider.b(NotubizJson.Get(NotubizJson.Get(agendaItem.Item1, "type_data"), "attributes")))
              {
                attributeJsonObject["agenda_item_id"] = agendaItemId;
                attributeJsonObject["meeting_id"] = meetingId;
                yield return attributeJsonObject;
              }
            }
            break;
          }

        case ObjectKind.MeetingDocuments:
          {
            // Skips documents without an id and ids already seen; for example ids 5, 7, 5 yield
            // rows for 5 and 7.
            var seen = new HashSet<long>();
            foreach (var document in NotubizJson.GetList(meeting, "documents"))
            {
              var documentId = NotubizJson.GetLong(document, "id");
              if (documentId.HasValue && seen.Add(documentId.GetValueOrDefault()))
              {
                var documentJsonObject = NotubizProvider.C(document);
                documentJsonObject["meeting_id"] = meetingId;
                documentJsonObject["organisation_id"] = organisationId;
                yield return documentJsonObject;
              }
            }
            break;
          }

        case ObjectKind.AgendaItemDocuments:
          {
            foreach (var agendaItem in agendaItems)
            {
              var agendaItemId = NotubizJson.GetLong(agendaItem.Item1, "id");
              // A fresh set for each agenda item, so a document shared by two items gives a row
              // under each. This matches the key of agenda_item_id and document_id.
              var seen = new HashSet<long>();
              foreach (var document in NotubizJson.GetList(agendaItem.Item1, "documents"))
              {
                var documentId = NotubizJson.GetLong(document, "id");
                if (documentId.HasValue && seen.Add(documentId.GetValueOrDefault()))
                {
                  var documentJsonObject = NotubizProvider.C(document);
                  documentJsonObject["agenda_item_id"] = agendaItemId;
                  documentJsonObject["meeting_id"] = meetingId;
                  documentJsonObject["organisation_id"] = organisationId;
                  yield return documentJsonObject;
                }
              }
            }
            break;
          }

        case ObjectKind.MeetingModuleItems:
          {
            var seen = new HashSet<long>();
            foreach (var moduleItem in NotubizJson.GetList(meeting, "module_items"))
            {
              var moduleItemId = NotubizJson.GetLong(moduleItem, "id");
              if (moduleItemId.HasValue && seen.Add(moduleItemId.GetValueOrDefault()))
              {
                // Built directly rather than copied from the answer, so only these four columns
                // appear. field_id stays empty when the answer has none.
                yield return new JsonObject
                {
                  ["meeting_id"] = meetingId,
                  ["module_item_id"] = moduleItemId.GetValueOrDefault(),
                  ["organisation_id"] = organisationId,
                  ["field_id"] = NotubizJson.GetLong(moduleItem, "field_id")
                };
              }
            }
            break;
          }

        case ObjectKind.AgendaItemModuleItems:
          {
            foreach (var agendaItem in agendaItems)
            {
              var agendaItemId = NotubizJson.GetLong(agendaItem.Item1, "id");
              var seen = new HashSet<long>();
              foreach (var moduleItem in NotubizJson.GetList(agendaItem.Item1, "module_items"))
              {
                var moduleItemId = NotubizJson.GetLong(moduleItem, "id");
                if (moduleItemId.HasValue && seen.Add(moduleItemId.GetValueOrDefault()))
                {
                  yield return new JsonObject
                  {
                    ["agenda_item_id"] = agendaItemId,
                    ["module_item_id"] = moduleItemId.GetValueOrDefault(),
                    ["meeting_id"] = meetingId,
                    ["organisation_id"] = organisationId,
                    ["field_id"] = NotubizJson.GetLong(moduleItem, "field_id")
                  };
                }
              }
            }
            break;
          }
      }
    }
  }
}
