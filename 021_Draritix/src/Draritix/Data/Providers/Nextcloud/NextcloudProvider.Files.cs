/*
 * Builds the column schemas and parameters for several Nextcloud-backed tables: file listings,
 * sharee search results and their details, email contacts and federated remote users. Each
 * Add*Fields method appends to the definition passed in through repeated AddField calls. Each call
 * gives a column name, a type name, a flag that is false only for path and label, and the source
 * location in the server response. Files read WebDAV property names, while the other methods read
 * dotted JSON paths. The methods share no state beyond the definition they receive.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger.Http;

namespace Draritix.Data.Providers.Nextcloud;

public partial class NextcloudProvider
{
    /// <summary>
    /// File columns come from WebDAV properties in three namespace prefixes: d: for the standard
    /// DAV properties, and oc: and nc: for server-specific ones such as fileid and has-preview.
    /// </summary>
    private void AddFileFields(GlobalState context, ExecutionOptions options,
        SqlExecutionStep sqlExecutionStep, ODataObjectDefinition result)
    {
        // Path is taken from d:href, the resource URL that each WebDAV response entry carries.
        AddField(context, options, sqlExecutionStep, result, "path", "string", false, null, null, null,
            "d:href", null, null, null, null, true, null,
            "Path relative to the connected account's own root.");
        // The slash marks a nested element: the column reads d:collection inside d:resourcetype,
        // which is present for collections, that is folders.
        AddField(context, options, sqlExecutionStep, result, "is_folder", "boolean", true, null, null, null,
            "d:resourcetype/d:collection", null, null, null, null, true, null,
            "Whether the entry is a folder rather than a file.");
        AddField(context, options, sqlExecutionStep, result, "last_modified", "datetime", true, null, null, null,
            "d:getlastmodified", null, null, null, null, true, null,
            "Moment last modified.");
        // The type is int64 because an int32 tops out at 2,147,483,647 bytes, about 2 GiB, and a
        // file larger than that would not fit.
        AddField(context, options, sqlExecutionStep, result, "size_bytes", "int64", true, null, null, null,
            "d:getcontentlength", null, null, null, null, true, null,
            "Size in bytes; empty for a folder.");
        AddField(context, options, sqlExecutionStep, result, "content_type", "string", true, null, null, null,
            "d:getcontenttype", null, null, null, null, true, null,
            "MIME type; empty for a folder.");
        AddField(context, options, sqlExecutionStep, result, "etag", "string", true, null, null, null,
            "d:getetag", null, null, null, null, true, null,
            "Entity tag: the version Nextcloud gives this file, changing whenever its content changes.");
        // The oc:fileid value is likewise held as int64 rather than int32.
        AddField(context, options, sqlExecutionStep, result, "file_id", "int64", true, null, null, null,
            "oc:fileid", null, null, null, null, true, null,
            "Identifier stable across a rename or move.");
        AddField(context, options, sqlExecutionStep, result, "permissions", "string", true, null, null, null,
            "oc:permissions", null, null, null, null, true, null,
            "Permission letters the connected account has on the entry.");
        AddField(context, options, sqlExecutionStep, result, "owner_id", "string", true, null, null, null,
            "oc:owner-id", null, null, null, null, true, null,
            "Login name of the entry's owner.");
        AddField(context, options, sqlExecutionStep, result, "has_preview", "boolean", true, null, null, null,
            "nc:has-preview", null, null, null, null, true, null,
            "Whether the server can generate a thumbnail for the entry.");
    }

    /// <summary>
    /// Returns the parameter list for the search table function, with search text and item type in
    /// that order.
    /// </summary>
    private TableFunctionParameterList GetSearchParameters(GlobalState context, ExecutionOptions options)
    {
        // Capacity 2 matches the two parameters added below.
        var result = new TableFunctionParameterList(2);

        // Each parameter carries both a general type name, string, and a second type name,
        // varchar2, alongside its description.
        result.Add(new TableFunctionParameter(context, options, "search", "string", "varchar2",
            false, null, "Text to search for."));
        result.Add(new TableFunctionParameter(context, options, "item_type", "string", "varchar2",
            false, null, "What the result will be shared onto, such as file."));

        return result;
    }

    /// <summary>
    /// Unlike file fields, these sources are dotted JSON paths: value.shareType reads shareType
    /// inside the entry's value object. The definition type here is ObjectDefinition rather than
    /// ODataObjectDefinition.
    /// </summary>
    private void AddSearchResultFields(GlobalState context, ExecutionOptions options,
        SqlExecutionStep sqlExecutionStep, ObjectDefinition result)
    {
        // Label is read from the top level of each result entry and is the only column here whose
        // flag is false.
        AddField(context, options, sqlExecutionStep, result, "label", "string", false, null, null, null,
            "label", null, null, null, null, true, null,
            "Display text of the search result.");
        // Share type is a number rather than a name: 0 stands for a user and 1 for a group.
        AddField(context, options, sqlExecutionStep, result, "share_type", "int32", true, null, null, null,
            "value.shareType", null, null, null, null, true, null,
            "Numeric share type this entry would be shared with, such as 0 for a user or 1 for a group.");
        AddField(context, options, sqlExecutionStep, result, "share_with", "string", true, null, null, null,
            "value.shareWith", null, null, null, null, true, null,
            "Identifier to pass as share_with when creating a share through Shares.");
    }

    /// <summary>
    /// Detail columns sit beside the core search result columns, with the status fields flattened
    /// from the nested status object into status_ prefixed columns.
    /// </summary>
    private void AddSearchDetailFields(GlobalState context, ExecutionOptions options,
        SqlExecutionStep sqlExecutionStep, ObjectDefinition result)
    {
        AddField(context, options, sqlExecutionStep, result, "subline", "string", true, null, null, null,
            "subline", null, null, null, null, true, null,
            "Secondary text shown beneath the label, such as an email address.");
        AddField(context, options, sqlExecutionStep, result, "icon", "string", true, null, null, null,
            "icon", null, null, null, null, true, null,
            "CSS icon class shown beside the entry.");
        AddField(context, options, sqlExecutionStep, result, "share_with_display_name_unique", "string", true, null, null, null,
            "shareWithDisplayNameUnique", null, null, null, null, true, null,
            "Display name disambiguated where two users would otherwise show identically.");
        AddField(context, options, sqlExecutionStep, result, "status_status", "string", true, null, null, null,
            "status.status", null, null, null, null, true, null,
            "User status, such as online or away; blank where the user status app answers nothing.");
        AddField(context, options, sqlExecutionStep, result, "status_message", "string", true, null, null, null,
            "status.message", null, null, null, null, true, null,
            "Free-text status message.");
        AddField(context, options, sqlExecutionStep, result, "status_icon", "string", true, null, null, null,
            "status.icon", null, null, null, null, true, null,
            "Emoji icon of the status.");
        // This uses int64 because clearAt is a count of epoch seconds.
        AddField(context, options, sqlExecutionStep, result, "status_clear_at", "int64", true, null, null, null,
            "status.clearAt", null, null, null, null, true, null,
            "Epoch second the status clears at; null where it does not expire.");
    }

    /// <summary>
    /// The source keys name and type are exposed as contact_name and email_type.
    /// AddRemoteUserFields maps the same keys to remote_name and remote_type.
    /// </summary>
    private void AddContactFields(GlobalState context, ExecutionOptions options,
        SqlExecutionStep sqlExecutionStep, ObjectDefinition result)
    {
        AddField(context, options, sqlExecutionStep, result, "uuid", "string", true, null, null, null,
            "uuid", null, null, null, null, true, null,
            "Identifier of the contact.");
        AddField(context, options, sqlExecutionStep, result, "contact_name", "string", true, null, null, null,
            "name", null, null, null, null, true, null,
            "Display name of the contact.");
        AddField(context, options, sqlExecutionStep, result, "email_type", "string", true, null, null, null,
            "type", null, null, null, null, true, null,
            "Kind of email entry, such as Contact or User.");
        // The column name and source key are the same as in AddSearchDetailFields, but the
        // description here refers to contacts.
        AddField(context, options, sqlExecutionStep, result, "share_with_display_name_unique", "string", true, null, null, null,
            "shareWithDisplayNameUnique", null, null, null, null, true, null,
            "Display name disambiguated where two contacts would otherwise show identically.");
    }

    /// <summary>
    /// Remote-user columns reuse the top-level keys uuid, name and type, and add the server read
    /// from inside value.
    /// </summary>
    private void AddRemoteUserFields(GlobalState context, ExecutionOptions options,
        SqlExecutionStep sqlExecutionStep, ObjectDefinition result)
    {
        AddField(context, options, sqlExecutionStep, result, "uuid", "string", true, null, null, null,
            "uuid", null, null, null, null, true, null,
            "Identifier of the remote user.");
        AddField(context, options, sqlExecutionStep, result, "remote_name", "string", true, null, null, null,
            "name", null, null, null, null, true, null,
            "Display name of the remote user.");
        AddField(context, options, sqlExecutionStep, result, "remote_type", "string", true, null, null, null,
            "type", null, null, null, null, true, null,
            "Kind of remote entry.");
        // The column name is taken from ServerKey rather than a literal, so this column follows
        // whatever value that member holds.
        AddField(context, options, sqlExecutionStep, result, ServerKey, "string", true, null, null, null,
            "value.server", null, null, null, null, true, null,
            "Federated server the remote user belongs to.");
    }
}
