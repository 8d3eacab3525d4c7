/*
 * Turns Webflow site resources (page custom code blocks, ecommerce settings, form fields, form
 * submissions and collection items) into flat JsonObject rows with snake_case column names. Each
 * method takes a SiteContext and builds a path from the escaped site or collection id. It reads
 * either pages through GetPagedItems or one object through GetJsonObject, then yields one row per
 * nested element. Because every method is an iterator, no request is made until the caller
 * enumerates the result.
 */
using System.Collections.Generic;

using Draritix.Data.Providers.OData;
using System.Text.Json.Nodes;

using ArgumentAccess;

namespace Draritix.Data.Providers.Webflow;

/// <summary>
/// Read Webflow for free using a SQL data extension.
/// </summary>
public
  partial class WebflowProvider 
  : 
    JsonProviderFromHttpWithOAuthBase 
{
  /// <summary>
  /// Webflow custom code scripts.
  /// </summary>
  /// <param name="context">Query conditions.</param>
  /// <returns>Rows with custom code scripts.</returns>
  IEnumerable<JsonObject> GetPageCustomCodeScripts(
    SiteContext context
  )
  {
    foreach (
      var block
      in
      GetPagedItems(
        context,
        $"/sites/{EscapeSegment(context.SiteId)}/custom_code/blocks",
        "blocks",
        true,
        null
      )
    )
    {
      var pageId = JsonHelper.Get(block, "pageId");

      // Each script in a block becomes its own row carrying the block's pageId, so a block with
      // two scripts yields two rows that share one page_id.
      foreach (
        var script in JsonHelper.GetArray(block, "scripts")
      )
      {
        yield return ScriptToJson(context.SiteId, pageId, true, script);
      }
    }
  }

  /// <summary>
  /// Webflow ecommerce settings.
  /// </summary>
  /// <param name="context">Query conditions.</param>
  /// <returns>Rows with ecommerce settings.</returns>
  IEnumerable<JsonObject> GetEcommerceSettings(
    SiteContext context
  )
  {
    // The response must contain defaultCurrency; the unexpanded path template is passed alongside
    // the property name for this check.
    var settings =
      RequireProperty(
        context,
        GetJsonObject(context,
          $"/sites/{EscapeSegment(context.SiteId)}/ecommerce/settings"
        ),
        "/sites/{site_id}/ecommerce/settings",
        "defaultCurrency"
      );

    // Exactly one row is produced for the site, unlike the other methods here, which yield one row
    // per paged element.
    yield return
      new JsonObject
      {
        ["site_id"] = context.SiteId,
        ["default_currency"] = JsonHelper.Get(settings, "defaultCurrency"),
        ["created_on"]  = JsonHelper.GetDateTimeOffset(settings, "createdOn")
      };
  }

  /// <summary>
  /// Webflow form fields.
  /// </summary>
  /// <param name="context">Query conditions.</param>
  /// <returns>Rows with form field.</returns>
  IEnumerable<JsonObject> GetFormFields(
    SiteContext context
  )
  {
    foreach (
      var form
      in
      GetPagedItems(
        context,
        $"/sites/{EscapeSegment(context.SiteId)}/forms",
        "forms",
        true,
        null
      )
    )
    {
      var formId = JsonHelper.Get(form, "id");

      // Fields come as a JSON object keyed by field id rather than as an array, so a form whose
      // fields are missing or not an object adds no rows.
      if (
        form?["fields"] is not JsonObject fields
      )
      {
        continue;
      }

      // The property key becomes field_id and its value supplies the attributes; a form with three
      // fields yields three rows.
      foreach (var field in fields)
      {
        yield return
          new JsonObject
          {
            ["site_id"] = context.SiteId,
            ["form_id"] = formId,
            ["field_id"] = field.Key,
            ["display_name"]  = JsonHelper.Get(field.Value, "displayName"),
            ["type"] = JsonHelper.Get(field.Value, "type"),
            ["placeholder"]  = JsonHelper.Get(field.Value, "placeholder"),
            ["user_visible"]  = JsonHelper.GetBoolean(field.Value, "userVisible")
          };
      }
    }
  }

  /// <summary>
  /// Webflow form submissions.
  /// </summary>
  /// <param name="context">Query conditions.</param>
  /// <param name="values">Included unnested form response fields into separate rows?</param>
  /// <returns>Rows with form submissions.</returns>
  IEnumerable<JsonObject> GetFormSubmissions(
        SiteContext context,
        bool values
      )
  {
    foreach (
      var submission
      in
      GetPagedItems(
        context,
        $"/sites/{EscapeSegment(context.SiteId)}/form_submissions",
        "formSubmissions",
        true,
        null
      )
    )
    {
      var submissionId = JsonHelper.Get(submission, "id");

      var formResponse = submission?["formResponse"];

      // The flag chooses the output shape: true gives one name/value row per formResponse
      // property, and false gives one row per submission with the whole response serialized.
      if (
        values)
      {
        // In the unnested mode, a submission without an object formResponse yields nothing, while
        // the other mode still emits a row for it.
        if (formResponse is not JsonObject responseObject)
        {
          continue;
        }

        foreach (var response in responseObject)
        {
          // Scalar answers are read through JsonHelper.Get, while arrays or objects are turned
          // into text by GetAsString.
          yield return
            new JsonObject
            {
              ["site_id"] = context.SiteId,
              ["form_submission_id"] = submissionId,
              ["name"]  = response.Key,
              ["value"] =
                response.Value is JsonValue
                    ? JsonHelper.Get(response.Value)
                    : JsonHelper.GetAsString(response.Value)
            };
        }
      }
      else
      {
        // site_id prefers the submission's own siteId and falls back to the context's site when it
        // is absent.
        yield return
          new JsonObject
          {
            ["site_id"] =
              JsonHelper.Get(submission, "siteId")
              ??
              context.SiteId,
            ["id"] = submissionId,
            ["display_name"] =
              JsonHelper.Get(submission, "displayName"),
            ["date_submitted"] =
              JsonHelper.GetDateTimeOffset(submission, "dateSubmitted"),
            ["locale_id"] =
                JsonHelper.Get(submission, "localeId"),
            ["workspace_id"] =
                JsonHelper.Get(submission, "workspaceId"),
            ["form_response_json"] =
                JsonHelper.GetAsString(formResponse)
          };
      }
    }
  }

  /// <summary>
  /// Webflow collection items.
  /// </summary>
  /// <param name="context">Query conditions.</param>
  /// <param name="isLive">Only from live or including staged?</param>
  /// <returns>Rows with items.</returns>
  IEnumerable<JsonObject>
  GetCollectionItems(
    SiteContext
      context,
    bool
      isLive
  )
  {
    // The query string is built once and passed to the paging of every collection.
    var parentPath =
      BuildQueryString(
        context.GlobalState, context.Options, context.QueryObject
      );

    foreach (
      var collectionId
      in
      GetCollectionIds(context)
      )
    {
      // When isLive is false, concatenating null adds nothing, so the plain items path is used.
      foreach (
        var item
        in
          GetPagedItems(
            context,
            $"/collections/{EscapeSegment(collectionId)}/items"
            +
            (isLive ? "/live" : null),
            "items",
            true,
            parentPath
          )
        )
      {
        var row = CollectionItemToJson(context.SiteId, collectionId, item);

        // fieldData may be absent; name and slug are lifted into columns while the full fieldData
        // is also kept serialized.
        var fieldData = item?["fieldData"];

        row["name"] = JsonHelper.Get(fieldData, "name");
        row["slug"] = JsonHelper.Get(fieldData, "slug");
        row["field_data_json"] = JsonHelper.GetAsString(fieldData);

        yield return row;
      }
    }
  }
}
