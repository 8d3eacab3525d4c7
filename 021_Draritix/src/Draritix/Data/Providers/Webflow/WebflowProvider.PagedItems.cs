using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

using ArgumentAccess;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Webflow;

public partial class WebflowProvider : JsonProviderFromHttpWithOAuthBase {
  /// <summary>
  /// Describes the columns of a collection field: column name, data type and help text.
  /// Images and files get extra columns for the asset id and the alternative text; options
  /// get an extra read only column for the text of the choice.
  /// </summary>
  internal static IEnumerable<(string, string, string)> DescribeCollectionField(CollectionField field, string helpText) {
    // Blank or whitespace help text drops the colon and keeps only the name and type.
    string description = string.IsNullOrWhiteSpace(helpText)
      ? $"The field {field.DisplayName} ({field.FieldType})."
      : $"The field {field.DisplayName} ({field.FieldType}): {helpText.Trim()}";

    switch (field.FieldType) {
    case "Switch":
      yield return (field.ColumnName, "boolean", description);
      break;

    case "Number": {
        string precision;
        // field.IsInteger selects int64 and takes precedence over any decimal count in field.Decimals.
        if (field.IsInteger) {
          precision = " Whole numbers only.";
        } else if (field.Decimals.HasValue) {
          precision = $" At most {field.Decimals.Value} decimals.";
        } else {
          precision = string.Empty;
        }

        // The sign remark follows the precision remark. With field.IsInteger false, field.Decimals of 2 and
        // field.AllowNegative false, the text ends " At most 2 decimals. Not negative."
        string remark = precision + (field.AllowNegative ? string.Empty : " Not negative.");
        yield return (field.ColumnName, field.IsInteger ? "int64" : "decimal", description + remark);
        break;
      }

    case "DateTime":
      yield return (field.ColumnName, "datetime", description + " UTC.");
      break;

    case "Image":
    case "File":
      // One field gives three columns, named by suffixing the field's column name.
      yield return (field.ColumnName, "string", description + " The address of the file; on a write, Webflow fetches the file from it.");
      yield return (field.ColumnName + "_file_id", "string", "The asset id of the file of the field " + field.DisplayName + ".");
      yield return (field.ColumnName + "_alt", "string", "The alternative text of the image of the field " + field.DisplayName + ".");
      break;

    case "Option":
      yield return (field.ColumnName, "string", description + " The id of the choice; see CollectionFieldOptions.");
      yield return (field.ColumnName + "_label", "string", "The text of the choice of the field " + field.DisplayName + "; read only.");
      break;

    case "Reference":
      yield return (field.ColumnName, "string", description + " The id of the item referred to.");
      break;

    case "MultiReference":
      yield return (field.ColumnName, "string", description + " The ids of the items referred to, comma separated.");
      break;

    case "RichText":
      yield return (field.ColumnName, "string", description + " HTML.");
      break;

    case "MultiImage":
    case "ExtFileRef":
      yield return (field.ColumnName, "string", description + " As JSON.");
      break;

    // Field types not listed here are described as plain strings.
    default:
      yield return (field.ColumnName, "string", description);
      break;
    }
  }

  /// <summary>
  /// Retrieves the elements of an array in the response of a path, optionally paged
  /// by offset and limit until the pagination total has been reached.
  /// </summary>
  internal IEnumerable<JsonNode> GetPagedItems(SiteContext context, string basePath, string arrayPropertyName, bool isPaged, string extraQuery) {
    long offset = 0L;

    while (true) {
      string query = isPaged
        ? $"offset={offset.ToString(CultureInfo.InvariantCulture)}&limit=100"
        : string.Empty;

      if (!string.IsNullOrEmpty(extraQuery)) {
        // The extra query is joined with "&" only when a paging query is already there. Otherwise
        // it becomes the whole query.
        query = query.Length != 0 ? query + "&" + extraQuery : extraQuery;
      }

      // The "?" is added only for a non-empty query, so an unpaged call with no extra query
      // requests the bare path.
      JsonNode response = GetJsonObject(context, query.Length != 0 ? basePath + "?" + query : basePath);
      JsonArray currentPage = ExtractArray(context, response, arrayPropertyName, basePath);

      foreach (JsonNode item in currentPage) {
        yield return item;
      }

      long? total = JsonHelper.GetInt64(response?["pagination"], "total");
      // The offset grows by the count actually returned, not by the limit of 100, so short pages
      // still line up. With a total of 250, requests start at offsets 0, 100 and 200, and after
      // the third page the offset is 250, which ends the loop.
      offset += currentPage.Count;

      // The loop stops after one request when paging is off, on an empty page, when the response
      // has no pagination total, or once the offset reaches the total. The empty-page check ends
      // the loop even if the total is never reached.
      if (!isPaged || currentPage.Count == 0 || !total.HasValue || offset >= total.Value) {
        yield break;
      }
    }
  }

  /// <summary>
  /// Retrieves the user who authorized the token.
  /// </summary>
  private IEnumerable<JsonObject> GetAuthorizedUser(SiteContext context) {
    JsonNode user = GetJsonObject(context, "/token/authorized_by");

    // A null response yields no row rather than a row of nulls.
    if (user == null) {
      yield break;
    }

    yield return new JsonObject {
      ["id"] = JsonHelper.Get(user, "id"),
      ["email"] = JsonHelper.Get(user, "email"),
      ["first_name"] = JsonHelper.Get(user, "firstName"),
      ["last_name"] = JsonHelper.Get(user, "lastName")
    };
  }

  /// <summary>
  /// Retrieves the fields of all collections of the site or, for the options endpoint,
  /// the options of those fields.
  /// </summary>
  private IEnumerable<JsonObject> GetCollectionFieldRows(SiteContext context) {
    bool includeOptions = context.Target is EndpointKind.Collection_Field_Live;

    foreach (string collectionId in GetCollectionIds(context)) {
      JsonNode collection = RequireProperty(context, GetJsonObject(context, "/collections/" + EscapeSegment(collectionId)), "/collections/{collection_id}", "fields");

      foreach (JsonNode field in JsonHelper.GetArray(collection, "fields")) {
        string fieldId = JsonHelper.Get(field, "id");
        JsonNode validations = field?["validations"];

        if (includeOptions) {
          foreach (JsonNode option in JsonHelper.GetArray(validations, "options")) {
            yield return new JsonObject {
              ["site_id"] = context.SiteId,
              ["collection_id"] = collectionId,
              ["field_id"] = fieldId,
              ["option_id"] = JsonHelper.Get(option, "id"),
              ["name"] = JsonHelper.Get(option, "name")
            };
          }
        } else {
          yield return new JsonObject {
            ["site_id"] = context.SiteId,
            ["collection_id"] = collectionId,
            ["field_id"] = fieldId,
            ["slug"] = JsonHelper.Get(field, "slug"),
            ["display_name"] = JsonHelper.Get(field, "displayName"),
            ["type"] = JsonHelper.Get(field, "type"),
            ["is_required"] = JsonHelper.GetBoolean(field, "isRequired"),
            ["is_editable"] = JsonHelper.GetBoolean(field, "isEditable"),
            ["help_text"] = JsonHelper.Get(field, "helpText"),
            ["referenced_collection_id"] = JsonHelper.Get(validations, "collectionId"),
            ["validations_json"] = JsonHelper.GetAsString(validations)
          };
        }
      }
    }
  }

  /// <summary>
  /// Retrieves the items of the collection of a table for the site, staged or live.
  /// </summary>
  private IEnumerable<JsonObject> GetTableItems(SiteContext context, RequestOptions table) {
    // A table without an entry for context.SiteId in its headers yields no items.
    if (!table.Headers.TryGetValue(context.SiteId, out string collectionId)) {
      yield break;
    }

    string query = BuildQueryString(context.GlobalState, context.Options, context.QueryObject);

    // Adding null leaves the path unchanged, so only authenticated tables read the live items.
    foreach (JsonNode item in GetPagedItems(context, "/collections/" + EscapeSegment(collectionId) + "/items" + (table.Authenticated ? "/live" : null), "items", true, query)) {
      yield return ItemToJsonWithFields(context.SiteId, collectionId, table, item);
    }
  }
}
