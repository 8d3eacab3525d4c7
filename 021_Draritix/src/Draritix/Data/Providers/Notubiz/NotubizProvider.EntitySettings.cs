/*
 * Turns organisation-level JSON from the API into flat JsonObject rows for three groups: entity
 * type field settings, folders with their attributes, and gremia with their permission groups and
 * retention periods. Each method reads the organisation id from the partition parameter and gets
 * its source nodes, either by one fetch or, for folders, from EnumerateFolderNodes. It then
 * branches on notubiz.Context to choose which row shape to yield. All three are iterators, so no
 * fetch or parsing happens until a caller starts enumerating. Every row carries organisation_id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Notubiz;

public partial class NotubizProvider : JsonProviderFromHttpBase, IFileManagementProvider, IFileManagementWebAddressProvider
{
    /// <summary>
    /// Fetches entity_type_settings once and yields one row per field setting, with Context
    /// choosing which settings section is read; contexts not handled below still perform the fetch
    /// on first enumeration and then yield nothing.
    /// </summary>
    private IEnumerable<JsonObject> EnumerateEntitySettings(
      ParameterReader notubiz)
    {
        string organisationCode = NotubizProvider.GetOrganisationCode(notubiz);
        long? organisationId = NotubizProvider.ParsePartitionId(notubiz);
        // The organisation code goes into the URL path and no query pairs are added; the third
        // argument names the resource being fetched.
        JsonNode entityTypeSettingsResponse = this.TryFetchJson(notubiz, NotubizProvider.BuildQueryUrl("/organisations/" + organisationCode + "/entity_type_settings", Array.Empty<(string, string)>()), "entity_type_settings");
        JsonNode entityTypeSettings = NotubizJson.Get(entityTypeSettingsResponse, "entity_type_settings");
        switch (notubiz.Context)
        {
            case ColumnKind2.Value8:
            case ColumnKind2.Value9:
            case ColumnKind2.Value10:
                (string, string)[] propertySpecifications;
                // Context is switched on again to pick the settings properties; the second tuple
                // item is an entity label, and null means no entity column is written.
                switch (notubiz.Context)
                {
                    case ColumnKind2.Value8:
                        propertySpecifications = [("events_settings", null)];
                        break;
                    case ColumnKind2.Value9:
                        propertySpecifications = [("agenda_points_settings", null)];
                        break;
                    default:
                        // Value10 reads two sections into one stream, so rows are tagged
                        // "resolution" or "resolution_agenda_point" to tell their source apart.
                        propertySpecifications = [("resolutions_settings", "resolution"), ("resolution_agenda_points_settings", "resolution_agenda_point")];
                        break;
                }
                foreach (var (propertyName, entityName) in propertySpecifications)
                {
                    // Field settings are grouped per gremium here, so the group's gremium_id is
                    // copied onto every field row inside it.
                    foreach (JsonNode gremiumFieldSetting in NotubizJson.GetList(NotubizJson.Get(entityTypeSettings, propertyName), "gremium_field_settings"))
                    {
                        long? gremiumId = NotubizJson.GetLong(gremiumFieldSetting, "gremium_id");
                        foreach (JsonNode fieldSetting in NotubizJson.GetList(gremiumFieldSetting, "fields_settings"))
                        {
                            JsonObject fieldRow = NotubizProvider.ToFieldSettingRow(fieldSetting);
                            fieldRow["organisation_id"] = organisationId;
                            fieldRow["gremium_id"] = gremiumId;
                            if (entityName != null)
                                fieldRow["entity"] = entityName;
                            // Only agenda point settings (Value9) add the two preview flags, read
                            // from each field setting's nested preview object.
                            if (notubiz.Context == ColumnKind2.Value9)
                            {
                                JsonNode preview = NotubizJson.Get(fieldSetting, "preview");
                                fieldRow["preview_enabled"] = NotubizJson.GetBool(preview, "enabled");
                                fieldRow["preview_checked"] = NotubizJson.GetBool(preview, "checked");
                            }
                            yield return fieldRow;
                        }
                    }
                }
                // Ends the iterator so this case never reaches the folder and document handling
                // below.
                yield break;
            case ColumnKind2.Value11:
            case ColumnKind2.Value12:
                string settingsName;
                // Value12 reads folder settings and Value11 document settings; these rows get
                // neither gremium_id nor entity.
                if (notubiz.Context != ColumnKind2.Value11)
                    settingsName = "organisation_folders_settings";
                else
                    settingsName = "organisation_documents_settings";
                string folderDocumentPropertyName = settingsName;
                foreach (JsonNode fieldSetting in NotubizJson.GetList(NotubizJson.Get(entityTypeSettings, folderDocumentPropertyName), "fields_settings"))
                {
                    JsonObject fieldRow = NotubizProvider.ToFieldSettingRow(fieldSetting);
                    fieldRow["organisation_id"] = organisationId;
                    yield return fieldRow;
                }
                break;
            case ColumnKind2.Value13:
                // Each module's id, name and custom name are repeated on every field row of that
                // module, flattening the nested structure.
                foreach (JsonNode moduleSetting in NotubizJson.GetList(entityTypeSettings, "modules_settings"))
                {
                    foreach (JsonNode fieldSetting in NotubizJson.GetList(moduleSetting, "fields_settings"))
                    {
                        JsonObject fieldRow = NotubizProvider.ToFieldSettingRow(fieldSetting);
                        fieldRow["organisation_id"] = organisationId;
                        fieldRow["module_id"] = NotubizJson.GetLong(moduleSetting, "module_id");
                        fieldRow["module_name"] = NotubizJson.GetString(moduleSetting, "name");
                        fieldRow["module_custom_name"] = NotubizJson.GetString(moduleSetting, "custom_name");
                        yield return fieldRow;
                    }
                }
                break;
            default:
                yield break;
        }
    }

    /// <summary>
    /// For Value43 yields one summary row per folder node; for any other context yields one row per
    /// attribute object of each folder, tagged with the folder id.
    /// </summary>
    private IEnumerable<JsonObject> EnumerateFolders(
      ParameterReader notubiz)
    {
        long? organisationId = NotubizProvider.ParsePartitionId(notubiz);
        foreach (JsonNode folderDocumentResource in this.EnumerateFolderNodes(notubiz))
        {
            long? folderId = NotubizJson.GetLong(folderDocumentResource, "id");
            // The attributes node is read in both branches: as numbered values for the summary
            // row, and as whole objects for attribute rows.
            JsonNode attributes = NotubizJson.Get(folderDocumentResource, "attributes");
            if (notubiz.Context == ColumnKind2.Value43)
            {
                // Title and description are looked up in attributes by numeric key, while the
                // other columns come from the folder node itself; the two last_modified strings
                // are converted to UTC timestamps.
                yield return new JsonObject()
       {
         ["id"] = (JsonNode) folderId,
         ["organisation_id"] = (JsonNode) organisationId,
         ["title"] = (JsonNode) NotubizJson.AttributeValue(attributes, 1L),
         ["description"] = (JsonNode) NotubizJson.AttributeValue(attributes, 3L),
         ["connection_type"] = (JsonNode) NotubizJson.GetLong(folderDocumentResource, "connection_type"),
         ["connection_id"] = (JsonNode) NotubizJson.GetLong(folderDocumentResource, "connection_id"),
         ["document_count"] = (JsonNode) NotubizJson.GetLong(folderDocumentResource, "document_count"),
         ["folder_count"] = (JsonNode) NotubizJson.GetLong(folderDocumentResource, "folder_count"),
         ["confidential"] = (JsonNode) NotubizJson.GetLong(folderDocumentResource, "confidential"),
         ["folder_order"] = (JsonNode) NotubizJson.GetLong(folderDocumentResource, "order"),
         ["body"] = (JsonNode) NotubizJson.GetString(folderDocumentResource, "body"),
         ["permission_group"] = (JsonNode) NotubizJson.GetString(folderDocumentResource, "permission_group"),
         ["last_modified"] = (JsonNode) NotubizJson.ToUtcTimestamp(NotubizJson.GetString(folderDocumentResource, "last_modified")),
         ["last_modified_entity"] = (JsonNode) NotubizJson.ToUtcTimestamp(NotubizJson.GetString(folderDocumentResource, "last_modified_entity"))
       };
            }
            else
            {
                foreach (JsonObject folderDocumentAttribute in NotubizProvider.GetAttributeObjects(attributes))
                {
                    // The preview property is dropped from each attribute object before it is
                    // yielded, so attribute rows never include it, and the folder and organisation
                    // ids are added as join columns.
                    folderDocumentAttribute.Remove("preview");
                    folderDocumentAttribute["folder_id"] = (JsonNode) folderId;
                    folderDocumentAttribute["organisation_id"] = (JsonNode) organisationId;
                    yield return folderDocumentAttribute;
                }
            }
        }
    }

    /// <summary>
    /// Fetches the gremia list once and, for each gremium, yields rows whose shape depends on
    /// Context: one detail row, permission group rows, or retention period rows.
    /// </summary>
    private IEnumerable<JsonObject> EnumerateGremia(
      ParameterReader notubiz)
    {
        string organisationCode = NotubizProvider.GetOrganisationCode(notubiz);
        long? organisationId = NotubizProvider.ParsePartitionId(notubiz);
        JsonNode gremiaResponse = this.TryFetchJson(notubiz, NotubizProvider.BuildQueryUrl("/organisations/" + organisationCode + "/gremia", Array.Empty<(string, string)>()), "gremia");
        foreach (JsonNode gremium in NotubizJson.GetList(gremiaResponse, "gremia"))
        {
            long? gremiumId = NotubizJson.GetLong(gremium, "id");
            // Contexts other than Value5, Value6 and Value7 yield nothing, although the loop still
            // walks every gremium.
            switch (notubiz.Context)
            {
                case ColumnKind2.Value5:
                    yield return new JsonObject()
       {
         ["id"] = (JsonNode) gremiumId,
         ["organisation_id"] = (JsonNode) organisationId,
         ["title"] = NotubizJson.GetString(gremium, "title"),
         ["abbreviation"] = NotubizJson.GetString(gremium, "abbreviation"),
         ["body"] = NotubizJson.GetString(gremium, "body"),
         ["type_id"] = (JsonNode) NotubizJson.GetLong(gremium, "type_id"),
         ["active"] = (JsonNode) NotubizJson.GetBool(gremium, "active"),
         ["assemblies"] = (JsonNode) NotubizJson.GetBool(gremium, "assemblies"),
         ["record_management"] = (JsonNode) NotubizJson.GetBool(gremium, "record_management"),
         ["creation_date"] = (JsonNode) NotubizJson.ToUtcTimestamp(NotubizJson.GetString(gremium, "creation_date")),
         ["last_modified"] = (JsonNode) NotubizJson.ToUtcTimestamp(NotubizJson.GetString(gremium, "last_modified"))
       };
                    break;
                case ColumnKind2.Value6:
                    // permission_groups must be a JSON object; if it is missing or has another
                    // shape, this gremium yields no permission rows and the loop moves to the next
                    // gremium.
                    if (!(NotubizJson.Get(gremium, "permission_groups") is JsonObject permissionGroups))
                        break;
                    foreach (KeyValuePair<string, JsonNode> permissionGroup in permissionGroups)
                    {
                        // Each object key becomes body and each distinct value text becomes
                        // permission_group; for example, texts a, a, b under one key give two
                        // rows, because duplicates are removed with ordinal comparison.
                        foreach (string body in NotubizJson.ValueTexts(permissionGroup.Value).Distinct<string>(StringComparer.Ordinal))
                        {
                            JsonObject jsonObject = new JsonObject();
                            jsonObject["gremium_id"] = (JsonNode) gremiumId;
                            jsonObject["organisation_id"] = (JsonNode) organisationId;
                            jsonObject["body"] = (JsonNode) permissionGroup.Key;
                            jsonObject["permission_group"] = (JsonNode) body;
                            yield return jsonObject;
                        }
                    }
                    break;
                case ColumnKind2.Value7:
                    // One row per retention period entry, each tagged with the gremium and
                    // organisation ids; the start date is converted to a UTC timestamp and a
                    // gremium without entries yields nothing.
                    foreach (JsonNode retentionPeriod in NotubizJson.GetList(gremium, "retention_periods"))
                    {
                        yield return new JsonObject()
        {
          ["gremium_id"] = (JsonNode) gremiumId,
          ["organisation_id"] = (JsonNode) organisationId,
          ["selection_list_id"] = (JsonNode) NotubizJson.GetLong(retentionPeriod, "selection_list_id"),
          ["selection_list_description"] = (JsonNode) NotubizJson.GetString(retentionPeriod, "selection_list_description"),
          ["selection_list_start_date"] = (JsonNode) NotubizJson.ToUtcTimestamp(NotubizJson.GetString(retentionPeriod, "selection_list_start_date")),
          ["selection_list_number_id"] = (JsonNode) NotubizJson.GetLong(retentionPeriod, "selection_list_number_id"),
          ["selection_list_number"] = (JsonNode) NotubizJson.GetString(retentionPeriod, "selection_list_number"),
          ["selection_list_retention_period"] = (JsonNode) NotubizJson.GetString(retentionPeriod, "selection_list_retention_period")
        };
                    }
                    break;
            }
        }
    }
}
