/*
 * Turns one register entry answer of Notubiz into the rows of ModuleItems, ModuleItemValues or
 * ModuleItemDocuments, chosen by EntityKind; any other kind yields nothing. The entry,
 * organisation and register ids are read once and copied into every row. The documents of an entry
 * are listed by the same call a in both the entry row and the documents case, so document_count
 * agrees with the number of ModuleItemDocuments rows.
 */
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.Notubiz;

public partial class NotubizProvider
{
  /// <summary>
  /// Iterates over the rows one register entry holds for a table: the entry itself, its values or its documents.
  /// </summary>
  private sealed class ModuleItemRowEnumerator : IEnumerable<JsonObject>
  {
    public JsonNode? RowSource;
    public ObjectKind EntityKind;

    public IEnumerator<JsonObject> GetEnumerator() => Rows(RowSource, EntityKind).GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

    private static IEnumerable<JsonObject> Rows(JsonNode? item, ObjectKind entityKind)
    {
      // Read from the entry itself, so each row can be joined back to ModuleItems and Modules
      // without the request that fetched it.
      var moduleItemId = NotubizJson.GetLong(item, "id");
      var organisationId = NotubizJson.GetLong(item, "organisation_id");
      var moduleId = NotubizJson.GetLong(item, "module_id");

      switch (entityKind)
      {
        case ObjectKind.ModuleItems:
          // Field 1 supplies the title. main_date takes field 15 and falls back to field 44 only
          // when field 15 gives null, then converts the result to a UTC timestamp.
          yield return new JsonObject
          {
            ["id"] = moduleItemId,
            ["organisation_id"] = organisationId,
            ["module_id"] = moduleId,
            ["title"] = NotubizProvider.A(item, 1L),
            ["main_date"] = NotubizJson.ToUtcTimestamp(NotubizProvider.A(item, 15L) ?? NotubizProvider.A(item, 44L)),
            ["confidential"] = NotubizJson.GetLong(item, "confidential"),
            ["permission_group"] = NotubizJson.GetString(item, "permission_group"),
            ["document_count"] = NotubizProvider.a(item).Count,
            ["creation_date"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(item, "creation_date")),
            ["last_modified"] = NotubizJson.ToUtcTimestamp(NotubizJson.GetString(item, "last_modified"))
          };
          break;

        case ObjectKind.ModuleItemValues:
          foreach (var attribute in NotubizJson.GetList(item, "attributes"))
          {
            // Resets for every attribute, so the numbering restarts at 1 per field, as the key of
            // ModuleItemValues requires.
            var valuePosition = 0;
            foreach (var value in NotubizJson.GetList(attribute, "values"))
            {
              var metaData = NotubizJson.Get(value, "meta_data");
              var document = NotubizJson.Get(value, "document");
              var content = NotubizJson.Get(value, "content");
              var valueJsonObject = new JsonObject
              {
                ["module_item_id"] = moduleItemId,
                ["organisation_id"] = organisationId,
                ["module_id"] = moduleId,
                ["field_id"] = NotubizJson.GetLong(attribute, "id"),
                ["label"] = NotubizJson.GetString(attribute, "label"),
                ["data_type"] = NotubizJson.GetString(attribute, "datatype"),
                ["field_order"] = NotubizJson.GetLong(attribute, "order"),
                ["multiple"] = NotubizJson.GetBool(attribute, "multiple"),
                ["visible"] = NotubizJson.GetString(attribute, "visible")
              };
              valuePosition++;
              valueJsonObject["value_position"] = valuePosition;

              string? text;
              // A document value gives the id of the document as text. Otherwise a plain JSON
              // value is read as text, an object or array is kept as its JSON text, and missing
              // content leaves the value null.
              if (document == null)
              {
                text = content is JsonValue ? NotubizJson.AsString(content) : content?.ToJsonString();
              }
              else
              {
                text = NotubizJson.GetString(document, "id");
              }

              valueJsonObject["value"] = text;
              // meta_data names what the value points at; a value that points at nothing carries
              // no meta_data.
              valueJsonObject["reference_model"] = NotubizJson.GetString(metaData, "reference_model");
              valueJsonObject["reference_label"] = NotubizJson.GetString(metaData, "label");
              yield return valueJsonObject;
            }
          }
          break;

        case ObjectKind.ModuleItemDocuments:
          // Each pair gives a document and the field that holds it, with no field for an
          // attachment. The rows are not checked for repeated ids here.
          foreach (var (document, fieldId) in NotubizProvider.a(item))
          {
            var documentJsonObject = NotubizProvider.C(document);
            documentJsonObject["module_item_id"] = moduleItemId;
            documentJsonObject["organisation_id"] = organisationId;
            documentJsonObject["module_id"] = moduleId;
            documentJsonObject["field_id"] = fieldId;
            yield return documentJsonObject;
          }
          break;
      }
    }
  }
}
