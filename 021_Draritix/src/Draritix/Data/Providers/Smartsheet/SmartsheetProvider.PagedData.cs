/*
 * Reads Smartsheet list endpoints in two paging styles and turns sheet attachments and automation
 * rules into flat JsonObject rows with snake_case names. GetPagedData walks page-numbered
 * responses, and GetCursorItems follows a lastKey cursor. Both are lazy iterators, so the next
 * HTTP request is sent only when the caller enumerates past the items already returned. The
 * attachment and automation-rule readers build on GetPagedData. They parse the sheet id once, copy
 * selected fields through SmartsheetJsonHelpers, and add the numeric sheet id to every row.
 */
using System.Globalization;
using System.Text.Json.Nodes;

using App.Discretion;

using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Smartsheet;

/// <summary>
/// Provider for SmartSheet.
/// </summary>
public partial class SmartsheetProvider : JsonProviderFromHttpBase
{

    /// <summary>
    /// Lists all JSON nodes by reading from the default list detail endpoint.
    /// </summary>
    private IEnumerable<JsonNode> GetPagedData(SheetQueryContext context, string path, int pageSize = 100)
    {
        // Choosing "?" or "&" lets the paging parameters attach correctly whether or not the path
        // already has a query string, so "/sheets/5/attachments" becomes
        // "/sheets/5/attachments?page=1&pageSize=100".
        var queryParameterConcatenator = path.IndexOf('?') < 0 ? "?" : "&";

        // The loop has no upper bound and ends only through the yield break below or an exception.
        for (var page = 1; ; page++)
        {
            // Invariant culture keeps the page numbers free of locale-specific digits or grouping.
            var url = $"{path}{queryParameterConcatenator}page={page.ToString(CultureInfo.InvariantCulture)}&pageSize={pageSize.ToString(CultureInfo.InvariantCulture)}";

            var jsonSourceNode = GetJsonResponse(
                context,
                url
            );

            var jsonObject = jsonSourceNode as JsonObject;

            // A response that is not an object, or has no "data" key, aborts the whole enumeration
            // with an error carrying the URL and at most 256 characters of the response.
            if (jsonObject is null || !jsonObject.ContainsKey("data"))
            {
                throw new DraritixSystemException(context.GlobalState, context.ExecutionOptions, "itgensmk318",
                    StringifyFormat.FormatSafe(
                        GetTranslation(context.GlobalState, context.ExecutionOptions, "fenladex_smk_answer_not_json_par2"),
                        url,
                        jsonSourceNode?.ToJsonString().CutOutWithEllipsis(256) ?? string.Empty));
            }

            var itemsFromJsonEndpoint = SmartsheetJsonHelpers.GetPropertyArray(jsonSourceNode, "data");

            foreach (var item in itemsFromJsonEndpoint)
            {
                yield return item;
            }

            // A missing totalPages becomes 0.
            var totalPages = SmartsheetJsonHelpers.GetPropertyLong(jsonSourceNode, "totalPages") ?? 0;

            // The && binds tighter than ||. With pageSize 100 and totalPages 3, pages 1 and 2
            // continue and page 3 stops. A short page always stops the loop. When totalPages is
            // missing (0), page 1 >= 0 stops after the first page even if it is full.
            if (itemsFromJsonEndpoint.Count < pageSize || page >= totalPages && totalPages >= 0)
            {
                yield break;
            }
        }
    }

    /// <summary>
    /// Lists all JSON nodes by reading from an item oriented JSON endpoint.
    /// </summary>
    private IEnumerable<JsonNode> GetCursorItems(SheetQueryContext context, string path)
    {
        var queryParameterConcatenator = path.IndexOf('?') < 0 ? "?" : "&";
        // Null on the first request, so no lastKey parameter is sent.
        string? lastKey = null;

        do
        {
            var jsonSourceNode = GetJsonResponse(
                context,
                $"{path}{queryParameterConcatenator}maxItems=100" +
                (lastKey == null ? String.Empty : $"&lastKey={UrlEncode(lastKey)}")
            );

            var itemsFromJsonEndpoint = SmartsheetJsonHelpers.GetPropertyArray(jsonSourceNode, "data");

            // When "data" gives no elements, the same response is read again under "items".
            if (itemsFromJsonEndpoint.Count == 0)
            {
                itemsFromJsonEndpoint = SmartsheetJsonHelpers.GetPropertyArray(jsonSourceNode, "items");
            }

            foreach (var item in itemsFromJsonEndpoint)
            {
                yield return item;
            }

            // An empty or missing lastKey ends the loop after the current batch has been yielded.
            lastKey = SmartsheetJsonHelpers.GetPropertyString(jsonSourceNode, "lastKey");
        } while (!String.IsNullOrEmpty(lastKey));
    }
    /// <summary>
    /// Lists all JSON nodes from attachments of a sheet.
    /// </summary>
    private IEnumerable<JsonObject> GetSheetAttachments(SheetQueryContext context, string sheetId)
    {
        // Because this is an iterator, the parse runs on the first MoveNext. A non-numeric id then
        // throws before any request is made.
        var sheetIdInt64 = long.Parse(sheetId, CultureInfo.InvariantCulture);

        foreach (var item in GetPagedData(context, $"/sheets/{UrlEncode(sheetId)}/attachments"))
        {
            // Each row is a new object whose values come straight from the helper calls, so a
            // field missing from the item gets whatever the helper returns for it.
            yield return new JsonObject
            {
                ["sheet_id"] = sheetIdInt64,
                ["attachment_id"] = SmartsheetJsonHelpers.GetPropertyLong(item, "id"),
                ["name"] = SmartsheetJsonHelpers.GetPropertyString(item, "name"),
                ["attachment_type"] = SmartsheetJsonHelpers.GetPropertyString(item, "attachmentType"),
                ["attachment_sub_type"] = SmartsheetJsonHelpers.GetPropertyString(item, "attachmentSubType"),
                ["mime_type"] = SmartsheetJsonHelpers.GetPropertyString(item, "mimeType"),
                ["parent_type"] = SmartsheetJsonHelpers.GetPropertyString(item, "parentType"),
                ["parent_id"] = SmartsheetJsonHelpers.GetPropertyLong(item, "parentId"),
                ["size_in_kb"] = SmartsheetJsonHelpers.GetPropertyLong(item, "sizeInKb"),
                ["created_at"] = SmartsheetJsonHelpers.GetPropertyUtcDate(item, "createdAt"),
                ["created_by_email"] = SmartsheetJsonHelpers.GetNestedPropertyString(item, "createdBy", "email"),
            };
        }
    }

    /// <summary>
    /// Lists all JSON nodes from automation rules of a sheet.
    /// </summary>
    private IEnumerable<JsonObject> GetAutomationRules(SheetQueryContext context, string sheetId)
    {
        // Parsed once per enumeration and repeated on every row as sheet_id.
        var sheetIdInt64 = long.Parse(sheetId, CultureInfo.InvariantCulture);

        foreach (var item in GetPagedData(context, $"/sheets/{UrlEncode(sheetId)}/automationrules"))
        {
            // The action type and frequency come from the nested "action" object, and the editor
            // emails come from "createdBy" and "modifiedBy".
            yield return new JsonObject
            {
                ["sheet_id"] = sheetIdInt64,
                ["automation_rule_id"] = SmartsheetJsonHelpers.GetPropertyLong(item, "id"),
                ["name"] = SmartsheetJsonHelpers.GetPropertyString(item, "name"),
                ["enabled"] = SmartsheetJsonHelpers.GetPropertyBool(item, "enabled"),
                ["action_type"] = SmartsheetJsonHelpers.GetNestedPropertyString(item, "action", "type"),
                ["action_frequency"] = SmartsheetJsonHelpers.GetNestedPropertyString(item, "action", "frequency"),
                ["disabled_reason"] = SmartsheetJsonHelpers.GetPropertyString(item, "disabledReason"),
                ["user_can_modify"] = SmartsheetJsonHelpers.GetPropertyBool(item, "userCanModify"),
                ["created_by_email"] = SmartsheetJsonHelpers.GetNestedPropertyString(item, "createdBy", "email"),
                ["created_at"] = SmartsheetJsonHelpers.GetPropertyUtcDate(item, "createdAt"),
                ["modified_by_email"] = SmartsheetJsonHelpers.GetNestedPropertyString(item, "modifiedBy", "email"),
                ["modified_at"] = SmartsheetJsonHelpers.GetPropertyUtcDate(item, "modifiedAt"),
            };
        }
    }
}
