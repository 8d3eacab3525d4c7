/*
 * Declares the column set for two kinds of JSON record the provider reads: file metadata entries
 * and shared-folder entries. Each method makes a flat run of AddField calls on the same catalog,
 * schema and object, one per column, giving a column name and a type name out of "string",
 * "int64", "datetime", "decimal" and "boolean". Every call passes isKey: true. Where a value sits
 * in a nested object, or under a key that can't serve as a column name, the call also passes
 * serverEquivalentExpression with the JSON path, and the column name is a flattened underscore
 * alias of that path. Neither method keeps state between calls beyond the passed-in
 * dataContainerMetadata.
 */
using Draritix.Basics;

using Draritix.Data.Providers;
using Draritix.Data.Providers.Dropbox;
using Draritix.Data.Providers.OData;
using System.Collections.Concurrent;

#pragma warning disable 1591
namespace Draritix.Data.Providers.Dropbox
{
  public partial class DropboxProvider : JsonProviderFromHttpWithOAuthBase
  {
    /// <summary>
    /// Adds the 31 file-entry columns, all marked as keys. The first eleven and the last two pass
    /// no expression; the nested ones in between come in groups by parent object: media_info,
    /// sharing_info and property_groups.
    /// </summary>
    private void AddFileMetadataFields(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string objectName)
    {
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "name", "string", isKey: true);
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "id", "string", isKey: true);
        // The record's ".tag" key starts with a dot, so the path gives it in bracket form,
        // ['.tag'], rather than as a plain dotted segment, and the column takes the shorter name
        // "tag".
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "tag", "string", isKey: true, serverEquivalentExpression: "['.tag']");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "client_modified", "datetime", isKey: true);
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "server_modified", "datetime", isKey: true);
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "rev", "string", isKey: true);
        // Size is declared as int64 rather than a narrower integer type.
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "size", "int64", isKey: true);
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "path_lower", "string", isKey: true);
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "path_display", "string", isKey: true);
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "parent_shared_folder_id", "string", isKey: true);
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "shared_folder_id", "string", isKey: true);
        // The media_info columns take their names by joining the path segments with underscores.
        // For example, media_info.['.tag'] becomes media_info_tag, with the bracketed key written
        // as a bare "tag".
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "media_info_pending", "string", isKey: true, serverEquivalentExpression: "media_info.pending");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "media_info_tag", "string", isKey: true, serverEquivalentExpression: "media_info.['.tag']");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "media_info_metadata_tag", "string", isKey: true, serverEquivalentExpression: "media_info.metadata.['.tag']");
        // Some aliases hold a segment that the path lacks. Here the column name has "photo" but
        // the path is media_info.metadata.dimensions.height, so renaming the column doesn't change
        // where the value is read from, and editing the path doesn't rename the column.
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "media_info_metadata_photo_dimensions_height", "int64", isKey: true, serverEquivalentExpression: "media_info.metadata.dimensions.height");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "media_info_metadata_photo_dimensions_width", "int64", isKey: true, serverEquivalentExpression: "media_info.metadata.dimensions.width");
        // Latitude and longitude are declared as decimal; they are the only decimal columns in
        // either method.
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "media_info_metadata_photo_location_latitude", "decimal", isKey: true, serverEquivalentExpression: "media_info.metadata.location.latitude");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "media_info_metadata_photo_location_longitude", "decimal", isKey: true, serverEquivalentExpression: "media_info.metadata.location.longitude");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "media_info_metadata_photo_time_taken", "datetime", isKey: true, serverEquivalentExpression: "media_info.metadata.time_taken");
        // The video duration is read from the same media_info.metadata object as the photo columns
        // above. The "video" and "photo" split lives only in the column names; the paths are
        // media_info.metadata.duration and media_info.metadata.dimensions.height, and so on.
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "media_info_metadata_video_duration", "int64", isKey: true, serverEquivalentExpression: "media_info.metadata.duration");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "sharing_info_read_only", "boolean", isKey: true, serverEquivalentExpression: "sharing_info.read_only");
        // This and the next column read their values under sharing_info. They stay separate from
        // the top-level parent_shared_folder_id and shared_folder_id columns declared earlier
        // because their aliases have the sharing_info_ prefix, even though the last path segment
        // is the same.
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "sharing_info_parent_shared_folder_id", "string", isKey: true, serverEquivalentExpression: "sharing_info.parent_shared_folder_id");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "sharing_info_shared_folder_id", "string", isKey: true, serverEquivalentExpression: "sharing_info.shared_folder_id");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "sharing_info_modified_by", "string", isKey: true, serverEquivalentExpression: "sharing_info.modified_by");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "sharing_info_traverse_only", "boolean", isKey: true, serverEquivalentExpression: "sharing_info.traverse_only");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "sharing_info_no_access", "boolean", isKey: true, serverEquivalentExpression: "sharing_info.no_access");
        // The three property_groups columns share the property_groups prefix. Name and value both
        // come from under property_groups.fields, so a change to that part of the path has to be
        // made in both.
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "property_groups_template_id", "string", isKey: true, serverEquivalentExpression: "property_groups.template_id");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "property_groups_fields_name", "string", isKey: true, serverEquivalentExpression: "property_groups.fields.name");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "property_groups_fields_value", "string", isKey: true, serverEquivalentExpression: "property_groups.fields.value");
        // These last two columns read top-level keys like the ones at the start of the method, so
        // they pass no expression.
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "has_explicit_shared_members", "boolean", isKey: true);
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "content_hash", "string", isKey: true);
    }
    /// <summary>
    /// Adds the 16 shared-folder columns in the same way, all marked as keys. The names "name",
    /// "shared_folder_id", "parent_shared_folder_id" and "path_lower" also appear in the file-entry
    /// method; each method is called with its own objectName, so the two uses don't collide.
    /// </summary>
    private void AddSharedFolderFields(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string objectName)
    {
        // access_type is an object whose ".tag" key holds the value, so the column uses the same
        // bracket form as the file-entry "tag" column.
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "access_type_tag", "string", isKey: true, serverEquivalentExpression: "access_type.['.tag']");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "is_inside_team_folder", "boolean", isKey: true);
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "is_team_folder", "boolean", isKey: true);
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "name", "string", isKey: true);
        // The four policy columns each read the ".tag" of a different object under policy. The
        // alias drops the "policy" segment, so policy.acl_update_policy.['.tag'] becomes
        // acl_update_policy_tag.
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "acl_update_policy_tag", "string", isKey: true, serverEquivalentExpression: "policy.acl_update_policy.['.tag']");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "shared_link_policy_tag", "string", isKey: true, serverEquivalentExpression: "policy.shared_link_policy.['.tag']");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "member_policy_tag", "string", isKey: true, serverEquivalentExpression: "policy.member_policy.['.tag']");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "resolved_member_policy_tag", "string", isKey: true, serverEquivalentExpression: "policy.resolved_member_policy.['.tag']");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "preview_url", "string", isKey: true);
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "shared_folder_id", "string", isKey: true);
        // time_invited is the only datetime column in this method.
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "time_invited", "datetime", isKey: true);
        // The owner_team id and name come from one nested object and become two flat columns,
        // owner_team_id and owner_team_name.
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "owner_team_id", "string", isKey: true, serverEquivalentExpression: "owner_team.id");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "owner_team_name", "string", isKey: true, serverEquivalentExpression: "owner_team.name");
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "parent_shared_folder_id", "string", isKey: true);
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "path_lower", "string", isKey: true);
        // permissions is declared as a plain string with no expression, so it is read from the
        // top-level "permissions" key under that name.
        AddField(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, objectName, "permissions", "string", isKey: true);
    }
  }
}
