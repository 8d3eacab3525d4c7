/*
 * Turns Smartsheet API responses into flat JSON rows: a folder tree per workspace, the members of
 * each group, and two generic helpers that either map a paged listing or fan out over sheets.
 * Every method is a lazy iterator, so requests are sent only as the caller enumerates. The folder
 * and group readers take one id from the query when it parses as a whole number, and otherwise
 * list all workspaces or groups first and process each in turn.
 */
using System.Text.Json;
using System.Text.Json.Nodes;

using App.Discretion;

using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Smartsheet;

public partial class SmartsheetProvider : JsonProviderFromHttpBase
{
    /// <summary>
    /// Walks each workspace depth-first with an explicit stack rather than recursion. In folder
    /// sessions it emits only folders, with a narrower set of columns. In other sessions it emits
    /// every child item.
    /// </summary>
    private IEnumerable<JsonObject> GetFolderRows(
        SheetQueryContext query
        )
    {
        var foldersOnly = query.Session == ObjectKind.Folder;
        // The filter is appended to the workspace path and to every nested folder path, so the API
        // is asked for folders at every level.
        var childrenQuery = foldersOnly
            ? "?childrenResourceTypes=folders"
            : string.Empty;

        var workspaceId = query.ResolveQueryValue("workspace_id");
        // A missing or non-numeric value, such as "abc", falls back to listing every workspace
        // through the cursor endpoint.
        var workspaceIds =
            workspaceId is null || !long.TryParse(workspaceId, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out _)
                ? GetCursorItems(query, "/workspaces")
                    .Select(o => o["id"]?.ToString())
                    .Where(o => o is not null)
                    .Cast<string>()
                    .ToList()
                : [workspaceId];

        foreach (var currentWorkspaceId in workspaceIds)
        {
            var workspaceIdValue = long.Parse(currentWorkspaceId, System.Globalization.CultureInfo.InvariantCulture);
            // Each entry holds the children path to fetch, the id of the folder that owns those
            // children, and their depth. The workspace root has no parent and depth 0.
            var stack = new Stack<(string Path, long? ParentFolderId, int Depth)>();

            stack.Push(("/workspaces/" + UrlEncode(currentWorkspaceId) + "/children" + childrenQuery, null, 0));

            while (stack.Count > 0)
            {
                // Every item of the popped listing is yielded before the next pop. If a workspace
                // holds folders A then B, rows for A and B come out at depth 0, then B's children
                // at depth 1, and then A's.
                var (path, parentFolderId, depth) = stack.Pop();

                foreach (var subFolder in GetCursorItems(query, path))
                {
                    var resourceType = SmartsheetJsonHelpers.GetPropertyString(subFolder, "resourceType");
                    var folderId = SmartsheetJsonHelpers.GetPropertyLong(subFolder, "id");

                    // A folder is queued for descent in both modes. A folder without an id is
                    // still emitted but its contents are never fetched.
                    if (string.Equals(resourceType, "folder", StringComparison.Ordinal) && folderId is not null)
                    {
                        stack.Push(
                            (
                                "/folders/" + folderId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "/children" + childrenQuery,
                                folderId.Value,
                                depth + 1
                            )
                        );
                    }

                    if (foldersOnly)
                    {
                        // Non-folder items are skipped here even though the query string already
                        // asks the API for folders only.
                        if (!string.Equals(resourceType, "folder", StringComparison.Ordinal))
                        {
                            continue;
                        }

                        yield return new JsonObject
                        {
                            ["folder_id"] = folderId,
                            ["name"] = SmartsheetJsonHelpers.GetPropertyString(subFolder, "name"),
                            ["workspace_id"] = workspaceIdValue,
                            ["parent_folder_id"] = parentFolderId,
                            ["depth"] = depth,
                            ["permalink"] = SmartsheetJsonHelpers.GetPropertyString(subFolder, "permalink")
                        };

                        continue;
                    }

                    // In the full listing the item's own id goes under "id", whatever its resource
                    // type.
                    yield return new JsonObject
                    {
                        ["resource_type"] = resourceType,
                        ["id"] = folderId,
                        ["name"] = SmartsheetJsonHelpers.GetPropertyString(subFolder, "name"),
                        ["workspace_id"] = workspaceIdValue,
                        ["parent_folder_id"] = parentFolderId,
                        ["depth"] = depth,
                        ["access_level"] = SmartsheetJsonHelpers.GetPropertyString(subFolder, "accessLevel"),
                        ["permalink"] = SmartsheetJsonHelpers.GetPropertyString(subFolder, "permalink"),
                        ["created_at"] = SmartsheetJsonHelpers.GetPropertyUtcDate(subFolder, "createdAt"),
                        ["modified_at"] = SmartsheetJsonHelpers.GetPropertyUtcDate(subFolder, "modifiedAt")
                    };
                }
            }
        }
    }

    /// <summary>
    /// Lists groups 100 per page unless one numeric group_id is given. It then makes one request
    /// per group and yields one row for each entry in that response's "members" array.
    /// </summary>
    private IEnumerable<JsonObject> GetGroupMemberRows(
        SheetQueryContext generalQuery
        )
    {
        var groupId = generalQuery.ResolveQueryValue("group_id");
        var groupIds =
            groupId is null || !long.TryParse(groupId, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out _)
                ? GetPagedData(generalQuery, "/groups", 100)
                    .Select(o => o["id"]?.ToString())
                    .Where(o => o is not null)
                    .Cast<string>()
                    .ToList()
                : [groupId];

        foreach (var currentGroupId in groupIds)
        {
            var group = GetJsonResponse(generalQuery, "/groups/" + UrlEncode(currentGroupId));
            var groupIdValue = long.Parse(currentGroupId, System.Globalization.CultureInfo.InvariantCulture);

            foreach (var member in SmartsheetJsonHelpers.GetPropertyArray(group, "members"))
            {
                yield return new JsonObject
                {
                    ["group_id"] = groupIdValue,
                    ["user_id"] = SmartsheetJsonHelpers.GetPropertyLong(member, "id"),
                    ["email"] = SmartsheetJsonHelpers.GetPropertyString(member, "email"),
                    ["name"] = SmartsheetJsonHelpers.GetPropertyString(member, "name"),
                    ["first_name"] = SmartsheetJsonHelpers.GetPropertyString(member, "firstName"),
                    ["last_name"] = SmartsheetJsonHelpers.GetPropertyString(member, "lastName")
                };
            }
        }
    }

    /// <summary>
    /// Yields one row per item of a listing fetched 100 per page, converting each item with the
    /// caller's mapper.
    /// </summary>
    private IEnumerable<JsonObject> GetPagedRows(
        SheetQueryContext generalQuery,
        string path,
        Func<JsonNode, JsonObject> toRow
        )
    {
        foreach (var row in GetPagedData(generalQuery, path, 100))
        {
            yield return toRow(row);
        }
    }

    private IEnumerable<JsonObject> GetRowsPerSheet(
        SheetQueryContext query,
        Func<SheetQueryContext, string, IEnumerable<JsonObject>> perSheet
        )
    {
        foreach (var sheetId in GetSheetIds(query))
        {
            // ToList runs one sheet's query to completion before any of its rows are yielded. A
            // failure therefore surfaces before that sheet contributes any partial output.
            foreach (var row in perSheet(query, sheetId).ToList())
            {
                yield return row;
            }
        }
    }
}
