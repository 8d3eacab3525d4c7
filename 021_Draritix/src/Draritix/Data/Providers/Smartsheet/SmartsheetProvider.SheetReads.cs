/*
 * Reads sheet-level Smartsheet data (rows, columns, the calling user, discussions or their
 * comments, and cross-sheet references) and turns each API object into a flat JsonObject row with
 * snake_case keys. Every reader is a lazy iterator, so no HTTP request is sent until the caller
 * enumerates the result. Each reader gets its JSON from GetJsonResponse, GetPagedData or
 * GetCursorItems using the caller's SheetQueryContext. Field values are pulled out through
 * SmartsheetJsonHelpers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;
using App.Discretion;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Smartsheet;

/// <summary>
/// Retrieves Smartsheet metadata from the Smartsheet API.
/// </summary>
public partial class SmartsheetProvider : JsonProviderFromHttpBase
{
    /// <summary>
    /// Shared row reader: if the query fixes a value for idColumn, it fetches that one object by
    /// id; otherwise it lists every object under listPath. toRow maps each raw node to an output
    /// row in both cases.
    /// </summary>
    private IEnumerable<JsonObject> ReadRows(
      SheetQueryContext sheet,
      string idColumn,
      Func<string, string> pathOfId,
      string listPath,
      bool isTokenPaged,
      Func<JsonNode, JsonObject> toRow
    )
    {
      var predefinedId = sheet.ResolveQueryValue(idColumn);

      if (predefinedId != null)
      {
        // A fixed id that is not an integer yields an empty sequence and sends no request. For
        // example, "abc" returns nothing, while "123" fetches pathOfId("123").
        if (Int64.TryParse(predefinedId, NumberStyles.Integer, CultureInfo.InvariantCulture, out _))
        {
          yield return toRow.Invoke(GetJsonResponse(sheet, pathOfId(UrlEncode(predefinedId))));
        }
      }
      else
      {
        // Token-paged endpoints are walked with a cursor; all others use page-based paging with
        // 100 items per page.
        var items = isTokenPaged
          ? GetCursorItems(sheet, listPath)
          : GetPagedData(sheet, listPath, 100);

        foreach (var currentRow in items)
        {
          yield return toRow.Invoke(currentRow);
        }
      }
    }


    private IEnumerable<JsonObject> ReadColumns(
      SheetQueryContext sheet,
      string sheetId
    )
    {
      // Columns come from a single request rather than through GetPagedData, and every entry in
      // "data" is mapped with the owning sheet id.
      var node = GetJsonResponse(sheet, $"/sheets/{UrlEncode(sheetId)}/columns?includeAll=true");
      var data = SmartsheetJsonHelpers.GetPropertyArray(node, "data");

      foreach (var column in data)
      {
        yield return MapColumn(sheetId, column);
      }
    }

    private IEnumerable<JsonObject> ReadCurrentUser(
      SheetQueryContext sheet
    )
    {
      var node = GetJsonResponse(sheet, "/users/me");
      // The user row starts from the shared MapUser mapping. It then drops the status and seat
      // fields and adds account and profile fields from the /users/me response.
      var row = MapUser(node);

      row.Remove("status");
      row.Remove("seat_type");
      row["account_id"] = SmartsheetJsonHelpers.GetNestedPropertyLong(node, "account", "id");
      row["account_name"] = SmartsheetJsonHelpers.GetNestedPropertyString(node, "account", "name");
      row["locale"] = SmartsheetJsonHelpers.GetPropertyString(node, "locale");
      row["time_zone"] = SmartsheetJsonHelpers.GetPropertyString(node, "timeZone");
      row["company"] = SmartsheetJsonHelpers.GetPropertyString(node, "company");
      row["department"] = SmartsheetJsonHelpers.GetPropertyString(node, "department");
      row["title"] = SmartsheetJsonHelpers.GetPropertyString(node, "title");
      row["role"] = SmartsheetJsonHelpers.GetPropertyString(node, "role");

      yield return row;
    }


    private IEnumerable<JsonObject> ReadDiscussions(
      SheetQueryContext sheet,
      string sheetId
    )
    {
      // Throws on a non-numeric sheetId when enumeration starts, before any request is made.
      var sheetNumericId = long.Parse(sheetId, CultureInfo.InvariantCulture);
      // A Comment session yields one row per comment instead of one per discussion and adds
      // include=comments to the URL. Interpolating null leaves the path with no query string.
      var includeComments = sheet.Session == ObjectKind.Comment;

      foreach (var currentDiscussion in GetPagedData(sheet, $"/sheets/{UrlEncode(sheetId)}/discussions{(includeComments ? "?include=comments" : null)}", 100))
      {
        var currentId = SmartsheetJsonHelpers.GetPropertyLong(currentDiscussion, "id");

        if (includeComments)
        {
          // Each comment row carries both the sheet id and the discussion id, so it can be joined
          // back to its discussion row.
          foreach (var currentComment in SmartsheetJsonHelpers.GetPropertyArray(currentDiscussion, "comments"))
          {
            yield return
              new JsonObject
              {
                ["sheet_id"] = sheetNumericId,
                ["discussion_id"] = currentId,
                ["comment_id"] = SmartsheetJsonHelpers.GetPropertyLong(currentComment, "id"),
                ["text"] = SmartsheetJsonHelpers.GetPropertyString(currentComment, "text"),
                ["created_by_name"] = SmartsheetJsonHelpers.GetNestedPropertyString(currentComment, "createdBy", "name"),
                ["created_by_email"] = SmartsheetJsonHelpers.GetNestedPropertyString(currentComment, "createdBy", "email"),
                ["created_at"] = SmartsheetJsonHelpers.GetPropertyUtcDate(currentComment, "createdAt"),
                ["modified_at"] = SmartsheetJsonHelpers.GetPropertyUtcDate(currentComment, "modifiedAt")
              };
          }
        }
        else
        {
          // Discussion rows hold summary data only, namely the parent, the comment count and the
          // last comment, and no comment text.
          yield return
            new JsonObject
            {
              ["sheet_id"] = sheetNumericId,
              ["discussion_id"] = currentId,
              ["title"] = SmartsheetJsonHelpers.GetPropertyString(currentDiscussion, "title"),
              ["parent_type"] = SmartsheetJsonHelpers.GetPropertyString(currentDiscussion, "parentType"),
              ["parent_id"] = SmartsheetJsonHelpers.GetPropertyLong(currentDiscussion, "parentId"),
              ["comment_count"] = SmartsheetJsonHelpers.GetPropertyLong(currentDiscussion, "commentCount"),
              ["read_only"] = SmartsheetJsonHelpers.GetPropertyBool(currentDiscussion, "readOnly"),
              ["last_commented_at"] = SmartsheetJsonHelpers.GetPropertyUtcDate(currentDiscussion, "lastCommentedAt"),
              ["last_commented_by_email"] = SmartsheetJsonHelpers.GetNestedPropertyString(currentDiscussion, "lastCommentedUser", "email"),
              ["created_by_email"] = SmartsheetJsonHelpers.GetNestedPropertyString(currentDiscussion, "createdBy", "email")
            };
        }
      }
    }

    private IEnumerable<JsonObject> ReadCrossSheetReferences(
      SheetQueryContext sheet,
      string sheetId
    )
    {
      // Parsed once before paging, so every reference row carries the same numeric sheet id.
      var sheetNumericId = long.Parse(sheetId, CultureInfo.InvariantCulture);

      foreach (var crossSheetRef in GetPagedData(sheet, $"/sheets/{UrlEncode(sheetId)}/crosssheetreferences", 100))
      {
        // One row per reference, recording the source sheet and its row and column id bounds as
        // raw ids.
        yield return
          new JsonObject
          {
            ["sheet_id"] = sheetNumericId,
            ["cross_sheet_reference_id"] = SmartsheetJsonHelpers.GetPropertyLong(crossSheetRef, "id"),
            ["name"] = SmartsheetJsonHelpers.GetPropertyString(crossSheetRef, "name"),
            ["source_sheet_id"] = SmartsheetJsonHelpers.GetPropertyLong(crossSheetRef, "sourceSheetId"),
            ["start_row_id"] = SmartsheetJsonHelpers.GetPropertyLong(crossSheetRef, "startRowId"),
            ["end_row_id"] = SmartsheetJsonHelpers.GetPropertyLong(crossSheetRef, "endRowId"),
            ["start_column_id"] = SmartsheetJsonHelpers.GetPropertyLong(crossSheetRef, "startColumnId"),
            ["end_column_id"] = SmartsheetJsonHelpers.GetPropertyLong(crossSheetRef, "endColumnId"),
            ["status"] = SmartsheetJsonHelpers.GetPropertyString(crossSheetRef, "status")
          };
      }
    }
}
