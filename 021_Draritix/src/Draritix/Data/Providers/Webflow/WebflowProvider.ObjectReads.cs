/*
 * Turns Webflow API answers into flat JSON rows, one shape per object kind, and builds the query
 * text and count URLs those reads use. ReadObjects is the entry point: it picks a reader from the
 * context's Target and either hands off to a dedicated reader or calls EnumerateRows with a
 * site-scoped path, the answer's list property and a mapper that renames camelCase fields to
 * snake_case columns. The static mappers are also reachable from other parts of the provider.
 * BuildQueryString and GetDateFilterValue turn a query's AND-only filters into Webflow query
 * parameters, and GetUrlForCount picks the endpoints whose counts can be read with a one-row page.
 */
using ArgumentAccess;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Mime;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Web;

namespace Draritix.Data.Providers.Webflow;

/// <summary>
/// Supports reading Webflow.
///
/// Provider-specific full name: webflow
/// </summary>
public partial class WebflowProvider : JsonProviderFromHttpWithOAuthBase
{
  /// <summary>
  /// Dispatches a read on the context's Target, which holds either a RequestOptions (a collection
  /// table with its own schema) or a boxed EndpointKind. The RequestOptions test must come first,
  /// because the cast to EndpointKind below only succeeds on a boxed enum value.
  /// </summary>
  private IEnumerable<JsonObject> ReadObjects(SiteContext context)
  {
    SiteContext feature = context;

    if (feature.Target is RequestOptions table)
    {
      return GetTableItems(feature, table);
    }

    // Most cases share one pattern: the path is "/sites/{escaped site id}/..." and the third
    // argument names the property in the answer that holds the array. The mapper fills "site_id"
    // from the context for kinds whose answers carry no site id.
    switch ((EndpointKind)feature.Target)
    {
      case EndpointKind.Site: return GetSiteInfo(feature);
      case EndpointKind.Locale: return GetLocales(feature);

      case EndpointKind.Site_CustomDomain:
        return EnumerateRows(
          feature,
          @"/sites/" + EscapeSegment(feature.SiteId) + @"/custom_domains",
          "customDomains",
          false,
          domain =>
          new JsonObject
          {
            ["site_id"] = feature.SiteId,
            ["id"] = domain.Get("id"),
            ["url"] = domain.Get("url"),
            ["last_published"] = domain.GetDateTimeOffset("lastPublished"),
          },
          null);

      case EndpointKind.Site_Webhook:
        return
          EnumerateRows(feature,
               @"/sites/" + EscapeSegment(feature.SiteId) + @"/webhooks",
               "webhooks",
               false,
               ReadSites,
               null);

      case EndpointKind.Page:
        return EnumerateRows(
          feature,
          @"/sites/" + EscapeSegment(feature.SiteId) + @"/pages",
          "pages",
          true,
          page => PageToJson(feature.SiteId, page),
          null);

      case EndpointKind.Collection:
        return EnumerateRows(
          feature,
          @"/sites/" + EscapeSegment(feature.SiteId) + @"/collections",
          "collections",
          false,
          col =>
          new JsonObject
          {
            ["site_id"] = feature.SiteId,
            ["id"] = col.Get("id"),
            ["display_name"] = col.Get("displayName"),
            ["singular_name"] = col.Get("singularName"),
            ["slug"] = col.Get("slug"),
            ["created_on"] = col.GetDateTimeOffset("createdOn"),
            ["last_updated"] = col.GetDateTimeOffset("lastUpdated"),
          },
          null);

      // The plain and Live field kinds share one reader, which tells them apart through Target.
      case EndpointKind.Collection_Field:
      case EndpointKind.Collection_Field_Live:
        {
          return GetCollectionFieldRows(feature);
        }

      // Both item kinds go to the same reader; the flag is true only for the Live kind.
      case EndpointKind.Collection_Item:
      case EndpointKind.Collection_Item_Live:
        {
          return GetCollectionItems(feature, (EndpointKind)feature.Target == EndpointKind.Collection_Item_Live);
        }

      case EndpointKind.Asset:
        {
          // An optional folder_id argument becomes an escaped "folderId=" query string; without
          // it, null is passed and every asset of the site is read.
          string folderId = feature.GetArgumentValue("folder_id");

          return
            EnumerateRows(
              feature,
              @"/sites/" + EscapeSegment(feature.SiteId) + @"/assets",
              "assets",
              true,
              asset => AssetToJson(feature.SiteId, asset),
              folderId == null
                ? null
                : "folderId=" + EscapeSegment(folderId));
        }

      case EndpointKind.AssetFolder:
        return
          EnumerateRows(
               feature,
               @"/sites/" + EscapeSegment(feature.SiteId) + @"/asset_folders",
               "assetFolders",
               true,
               folder =>
               new JsonObject
               {
                 ["site_id"] = feature.SiteId,
                 ["id"] = folder.Get("id"),
                 ["display_name"] = folder.Get("displayName"),
                 ["parent_folder"] = folder.Get("parentFolder"),
                 ["asset_count"] = folder.GetArray("assets").Count,
                 ["created_on"] = folder.GetDateTimeOffset("createdOn"),
                 ["last_updated"] = folder.GetDateTimeOffset("lastUpdated"),
               },
               null);

      case EndpointKind.Form:
        return EnumerateRows(
          feature,
          @"/sites/" + EscapeSegment(feature.SiteId) + @"/forms",
          "forms",
          true,
          form => FormToJson(feature.SiteId, form),
          null);

      case EndpointKind.Form_Field:
        return GetFormFields(feature);

      case EndpointKind.Form_Submission:
      case EndpointKind.Form_Submission_Detail:
        return GetFormSubmissions(feature, (EndpointKind)feature.Target == EndpointKind.Form_Submission_Detail);

      case EndpointKind.Component:
        return
          EnumerateRows(feature,
               @"/sites/" + EscapeSegment(feature.SiteId) + @"/components",
               "components",
               true,
               component =>
               new JsonObject
               {
                 ["id"] = component.Get("id"),
                 ["name"] = component.Get("name"),
                 ["group_name"] = component.Get("group"),
                 ["description"] = component.Get("description"),
                 ["read_only"] = component.GetBoolean("readonly"),
               },
               null);

      case EndpointKind.Comment:
        return
          EnumerateRows(feature,
               @"/sites/" + EscapeSegment(feature.SiteId) + @"/comments",
               "comments",
               true,
               comment =>
               new JsonObject
               {
                 ["id"] = comment.Get("id"),
                 ["page_id"] = comment.Get("pageId"),
                 ["item_id"] = comment.Get("itemId"),
                 ["locale_id"] = comment.Get("localeId"),
                 ["breakpoint"] = comment.Get("breakpoint"),
                 ["url"] = comment.Get("url"),
                 ["content"] = comment.Get("content"),
                 ["is_resolved"] = comment.GetBoolean("isResolved"),
                 ["author_user_id"] = comment?["author"]?.Get("userId"),
                 ["author_name"] = comment?["author"]?.Get("name"),
                 ["author_email"] = comment?["author"]?.Get("email"),
                 ["created_on"] = comment.GetDateTimeOffset("createdOn"),
                 ["last_updated"] = comment.GetDateTimeOffset("lastUpdated"),
               },
               null);

      case EndpointKind.CustomFont:
        return
          EnumerateRows(feature,
               @"/sites/" + EscapeSegment(feature.SiteId) + @"/custom_fonts",
               "customFonts",
               true,
               font =>
               new JsonObject
               {
                 ["id"] = font.Get("id"),
                 ["font_family"] = font.Get("fontFamily"),
                 ["format"] = font.Get("format"),
                 ["file_name"] = font.Get("fileName"),
                 ["weight"] = font.GetInt32("weight"),
                 ["italic"] = font.GetBoolean("italic"),
                 ["font_display"] = font.Get("fontDisplay"),
                 ["is_variable"] = font.GetArray("axes").Count > 0,
                 ["hosted_url"] = font.Get("hostedUrl"),
               },
               null);

      case EndpointKind.RegisteredScript:
        return
          EnumerateRows(feature,
               @"/sites/" + EscapeSegment(feature.SiteId) + @"/registered_scripts",
               "registeredScripts",
               false,
               script =>
               new JsonObject
               {
                 ["id"] = script.Get("id"),
                 ["display_name"] = script.Get("displayName"),
                 ["version"] = script.Get("version"),
                 ["hosted_location"] = script.Get("hostedLocation"),
                 ["integrity_hash"] = script.Get("integrityHash"),
                 ["can_copy"] = script.GetBoolean("canCopy"),
                 ["created_on"] = script.GetDateTimeOffset("createdOn"),
                 ["last_updated"] = script.GetDateTimeOffset("lastUpdated"),
               },
               null);

      case EndpointKind.Site_Script:
        return GetCustomCodeScripts(feature);

      case EndpointKind.Page_Script:
        return GetPageCustomCodeScripts(feature);

      case EndpointKind.Product:
      case EndpointKind.Product_Sku:
        return EnumerateProducts(feature, (EndpointKind)feature.Target == EndpointKind.Product_Sku);

      case EndpointKind.Order:
      case EndpointKind.Order_Item:
        return EnumerateOrders(feature, (EndpointKind)feature.Target == EndpointKind.Order_Item);

      case EndpointKind.Ecommerce_Settings:
        return GetEcommerceSettings(feature);

      case EndpointKind.Token_Info:
        return GetTokenInfo(feature);

      case EndpointKind.Authorized_User:
        return GetAuthorizedUser(feature);

      // Any EndpointKind without a case ends here with error code itgenwfl320, naming the
      // unhandled Target.
      default:
        throw new DraritixSystemException
          (
           feature.GlobalState,
           feature.Options,
           "itgenwfl320",
           $"No reader for Webflow object '{feature.Target}'.");
    }
  }

  /// <summary>
  /// Sends a single GET for the URI with the context's cache settings and step, and returns the
  /// parsed answer as is, without checking its shape.
  /// </summary>
  private JsonNode GetJsonObject(SiteContext context, string requestUri)
  {
    return SendJsonRequest(context.GlobalState, context.Options, context.Step, "GET", requestUri, null, false, true, GetCacheSettings(context.GlobalState, context.Options), context.ObjectDefinition, context.QueryObject, context.Parameters, null);
  }

  /// <summary>
  /// Returns the array only when the answer is a JSON object whose named property holds an array. A
  /// missing property, a non-array value or a non-object answer all throw itgenwfl325, and the
  /// exception carries at most 512 characters of the answer's text, or "(none)" when there is no
  /// text.
  /// </summary>
  private JsonArray ExtractArray(SiteContext context, JsonNode answer, string preferredListProperty, string requestedObject)
  {
    if (answer is JsonObject o && o.TryGetPropertyValue(preferredListProperty, out JsonNode arrayNode) &&
        arrayNode is JsonArray array)
    {
      return array;
    }

    throw new DraritixSystemException
    (
     context.GlobalState,
     context.Options,
     "itgenwfl325",
     StringifyFormat.FormatSafe(Translate(context.GlobalState, context.Options, "fenladex_wfl_answer_without_list_par2"), requestedObject, preferredListProperty),
     "Answer: " + (answer.GetAsString()?.CutOutWithEllipsis(512) ?? "(none)")
    );
  }

  /// <summary>
  /// Passes the answer through unchanged when it is an object that has the property, whatever that
  /// property's value is, including JSON null. Otherwise it throws the same error code and message
  /// key as ExtractArray, with the property name in place of the list name.
  /// </summary>
  private JsonNode RequireProperty(SiteContext context, JsonNode answer, string requestedObject, string requiredProperty)
  {
    if ((answer is JsonObject o && o.ContainsKey(requiredProperty)))
    {
      return answer;
    }

    throw new DraritixSystemException
    (
     context.GlobalState,
     context.Options,
     "itgenwfl325",
     StringifyFormat.FormatSafe(Translate(context.GlobalState, context.Options, "fenladex_wfl_answer_without_list_par2"), requestedObject, requiredProperty),
     "Answer: " + (answer.GetAsString()?.CutOutWithEllipsis(512) ?? "(none)")
    );
  }

  /// <summary>
  /// The caller decides is_primary, since the flag is not read from the locale node.
  /// </summary>
  private static JsonObject LocaleToJson(string siteId, JsonNode locale, bool isPrimaryLocale)
  {
    return new JsonObject
    {
      ["site_id"] = siteId,
      ["locale_id"] = locale.Get("id"),
      ["cms_locale_id"] = locale.Get("cmsLocaleId"),
      ["is_primary"] = isPrimaryLocale,
      ["display_name"] = locale.Get("displayName"),
      ["tag"] = locale.Get("tag"),
      ["subdirectory"] = locale.Get("subdirectory"),
      ["enabled"] = locale.GetBoolean("enabled"),
      ["redirect"] = locale.GetBoolean("redirect"),
    };
  }

  /// <summary>
  /// Maps one webhook node to a row. site_id comes from the node itself, and filter_name is null
  /// when the webhook has no "filter" object.
  /// </summary>
  internal static JsonObject ReadSites(JsonNode webhook)
  {
    return new JsonObject
    {
      ["site_id"] = webhook.Get("siteId"),
      ["id"] = webhook.Get("id"),
      ["trigger_type"] = webhook.Get("triggerType"),
      ["url"] = webhook.Get("url"),
      ["workspace_id"] = webhook.Get("workspaceId"),
      ["filter_name"] = webhook?["filter"]?.Get("name"),
      ["last_triggered"] = webhook.GetDateTimeOffset("lastTriggered"),
      ["created_on"] = webhook.GetDateTimeOffset("createdOn"),
    };
  }

  /// <summary>
  /// site_id prefers the page's own "siteId" and falls back to the given site id only when the node
  /// has none. The SEO and Open Graph columns stay null when their nested objects are missing.
  /// </summary>
  internal static JsonObject PageToJson(string siteId, JsonNode page)
  {
    return new JsonObject
    {
      ["site_id"] = page.Get("siteId") ?? siteId,
      ["id"] = page.Get("id"),
      ["parent_id"] = page.Get("parentId"),
      ["collection_id"] = page.Get("collectionId"),
      ["title"] = page.Get("title"),
      ["slug"] = page.Get("slug"),
      ["published_path"] = page.Get("publishedPath"),
      ["created_on"] = page.GetDateTimeOffset("createdOn"),
      ["last_updated"] = page.GetDateTimeOffset("lastUpdated"),
      ["archived"] = page.GetBoolean("archived"),
      ["draft"] = page.GetBoolean("draft"),
      ["can_branch"] = page.GetBoolean("canBranch"),
      ["is_branch"] = page.GetBoolean("isBranch"),
      ["branch_id"] = page.Get("branchId"),
      ["locale_id"] = page.Get("localeId"),
      ["seo_title"] = page?["seo"]?.Get("title"),
      ["seo_description"] = page?["seo"]?.Get("description"),
      ["open_graph_title"] = page?["openGraph"]?.Get("title"),
      ["open_graph_description"] = page?["openGraph"]?.Get("description"),
      ["open_graph_image_url"] = page?["openGraph"]?.Get("imageUrl"),
    };
  }

  /// <summary>
  /// A "collection_id" argument short-circuits to that single id without any request. Otherwise
  /// every collection of the site is listed, entries without an id are dropped, and ToList fixes
  /// the result so the listing is not requested again on each enumeration.
  /// </summary>
  private IEnumerable<string> GetCollectionIds(SiteContext context)
  {
    if (context.GetArgumentValue("collection_id") is string singleCollectionId)
    {
      return new[] { singleCollectionId };
    }

    return GetPagedItems
        (context,
         @"/sites/" + EscapeSegment(context.SiteId) + @"/collections",
         "collections",
         false,
         null)
      .Select(c => c.Get("id"))
      .Where(id => id != null)
      .Cast<string>()
      .ToList();
  }

  /// <summary>
  /// Returns null when there is no filter or when any filter is joined by something other than AND.
  /// An OR filter cannot be sent as query parameters, so the whole set is then left unsent.
  /// </summary>
  internal static string BuildQueryString(GlobalState globalState, ExecutionOptions queryOptions, QueryObject queryObject)
  {
    if (queryObject?.HasAnyFilter != true || !queryObject.AreAllFiltersAnd)
    {
      return null;
    }

    // The builder is a struct passed by ref, so every append below updates this same local
    // instance.
    QueryStringBuilder queryBuilder;
    queryBuilder.builder = new StringBuilder();

    // Only equality filters are used for these three fields. cms_locale_id is renamed to Webflow's
    // cmsLocaleId, while name and slug keep their names.
    foreach (string field in new[] { "name", "slug", "cms_locale_id" })
    {
      string value = FindFilterValue(globalState, queryOptions, queryObject, field, CompareOperator.Equals);

      if (value != null)
      {
        AppendQueryParameter(field == "cms_locale_id" ? "cmsLocaleId" : field, value, ref queryBuilder);
      }
    }

    (string, string)[] dateFields = new[]
    {
      ("created_on", "createdOn"),
      ("last_updated", "lastUpdated"),
      ("last_published", "lastPublished"),
    };

    // Each date column can add a lower bound as "[gte]" and an upper bound as "[lte]". For
    // example, created_on = X adds both createdOn[gte]=X and createdOn[lte]=X, because Equals
    // counts for both sides. created_on > X adds only createdOn[gte]=X, so the strict bound is
    // sent as inclusive.
    foreach ((string snake, string camel) in dateFields)
    {
      string from = GetDateFilterValue(globalState, queryOptions, queryObject, snake, true);

      if (from != null)
      {
        AppendQueryParameter(camel + "[gte]", from, ref queryBuilder);
      }

      string to = GetDateFilterValue(globalState, queryOptions, queryObject, snake, false);

      if (to != null)
      {
        AppendQueryParameter(camel + "[lte]", to, ref queryBuilder);
      }
    }

    // An empty builder gives null rather than an empty string, which matches the early return when
    // no filters apply.
    return queryBuilder.builder.Length > 0 ? queryBuilder.builder.ToString() : null;
  }

  /// <summary>
  /// Finds the first filter on the field, matched case-insensitively, whose operator gives a bound
  /// on the asked side, and returns its value formatted as a UTC date-time. A filter whose value
  /// does not convert to a date is skipped and the search goes on. Null is returned when nothing
  /// fits.
  /// </summary>
  private static string GetDateFilterValue(GlobalState globalState, ExecutionOptions queryOptions, QueryObject queryObject, string field, bool lower)
  {
    foreach (SimpleFilter filter in queryObject.GetAllFilters())
    {
      if (!string.Equals(filter.Field?.Name, field, StringComparison.OrdinalIgnoreCase))
      {
        continue;
      }

      bool positive = lower
        ? filter.CompareOperator == CompareOperator.Equals ||
          filter.CompareOperator == CompareOperator.MoreThan ||
          filter.CompareOperator == CompareOperator.MoreThanOrEqual
        : filter.CompareOperator == CompareOperator.Equals ||
          filter.CompareOperator == CompareOperator.LessThan ||
          filter.CompareOperator == CompareOperator.LessThanOrEqual;

      if (!positive)
      {
        continue;
      }

      DateTime? date = DataUtility.ConvertToDateTime(globalState, queryOptions, filter.Value);

      if (date != null)
      {
        DateTime instant = date.Value;
        // Local times are shifted to UTC. Unspecified and Utc values are only relabelled as UTC
        // with no shift, so an unspecified time is read as already being UTC.
        DateTime utc = instant.Kind == DateTimeKind.Local ? instant.ToUniversalTime() : DateTime.SpecifyKind(instant, DateTimeKind.Utc);
        return JsonHelper.FormatDateTime(utc);
      }
    }

    return null;
  }

  /// <summary>
  /// Builds only the fixed system columns of an item; the schema-driven columns are added by
  /// ItemToJsonWithFields.
  /// </summary>
  internal static JsonObject CollectionItemToJson(string siteId, string collectionId, JsonNode item)
  {
    return new JsonObject
    {
      ["site_id"] = siteId,
      ["collection_id"] = collectionId,
      ["id"] = item.Get("id"),
      ["cms_locale_id"] = item.Get("cmsLocaleId"),
      ["last_published"] = item.GetDateTimeOffset("lastPublished"),
      ["last_updated"] = item.GetDateTimeOffset("lastUpdated"),
      ["created_on"] = item.GetDateTimeOffset("createdOn"),
      ["is_archived"] = item.GetBoolean("isArchived"),
      ["is_draft"] = item.GetBoolean("isDraft"),
    };
  }

  /// <summary>
  /// Adds one column per schema field to the base item row, reading each value from the item's
  /// "fieldData" object by the field's slug. A missing slug, or a missing fieldData object, gives a
  /// null raw value, which each branch then maps in its own way.
  /// </summary>
  internal static JsonObject ItemToJsonWithFields(string siteId, string collectionId, RequestOptions schema, JsonNode item)
  {
    JsonObject row = CollectionItemToJson(siteId, collectionId, item);
    JsonNode fieldData = item?["fieldData"];

    foreach (CollectionField field in schema.Items)
    {
      JsonNode raw = fieldData is JsonObject fd && fd.TryGetPropertyValue(field.Slug, out JsonNode value) ? value : null;

      switch (field.FieldType)
      {
        case "Number":
          {
            decimal? number = raw.GetNumber();
            // Integer fields are truncated toward zero and stored as long, so 3.9 gives 3 and -3.9
            // gives -3. Other numbers keep their decimal value, and a missing number stays null.
            row[field.ColumnName] = field.IsInteger && number != null ? JsonValue.Create((long)decimal.Truncate(number.Value)) : number;
            break;
          }

        case "Switch":
          row[field.ColumnName] = raw.GetBoolean();
          break;

        case "DateTime":
          row[field.ColumnName] = raw.GetDateTimeOffset();
          break;

        // An Image or File value stored as an object gives its "url", and a scalar is used
        // directly. Extra "_file_id" and "_alt" columns come from the same node.
        case "Image":
        case "File":
          row[field.ColumnName] = raw is JsonObject ? raw.Get("url") : raw.Get();
          row[field.ColumnName + "_file_id"] = raw.Get("fileId");
          row[field.ColumnName + "_alt"] = raw.Get("alt");
          break;

        // The option id is stored as is, and its "_label" column comes from the schema's
        // OptionLabels. The label is null when the id is null or not among the known labels.
        case "Option":
          string optionId = raw.Get();
          row[field.ColumnName] = optionId;
          row[field.ColumnName + "_label"] = optionId != null && field.OptionLabels.TryGetValue(optionId, out string label) ? label : null;
          break;

        case "MultiReference":
          row[field.ColumnName] = raw.JoinedOrDefault();
          break;

        // Scalars keep their value, while objects and arrays are stored as their JSON text so they
        // fit in a single column.
        default:
          row[field.ColumnName] = raw is JsonValue ? raw.Get() : raw.GetAsString();
          break;
      }
    }

    return row;
  }

  /// <summary>
  /// site_id prefers the asset's own "siteId", and variant_count is the length of the "variants"
  /// array.
  /// </summary>
  internal static JsonObject AssetToJson(string siteId, JsonNode asset)
  {
    return new JsonObject
    {
      ["site_id"] = asset.Get("siteId") ?? siteId,
      ["id"] = asset.Get("id"),
      ["display_name"] = asset.Get("displayName"),
      ["original_file_name"] = asset.Get("originalFileName"),
      ["content_type"] = asset.Get("contentType"),
      ["size"] = asset.GetInt32("size"),
      ["hosted_url"] = asset.Get("hostedUrl"),
      ["alt_text"] = asset.Get("altText"),
      ["folder_id"] = asset.Get("folderId"),
      ["variant_count"] = asset.GetArray("variants").Count,
      ["created_on"] = asset.GetDateTimeOffset("createdOn"),
      ["last_updated"] = asset.GetDateTimeOffset("lastUpdated"),
    };
  }

  /// <summary>
  /// The redirect and confirmation columns come from the nested "responseSettings" object and are
  /// null when it is missing.
  /// </summary>
  internal static JsonObject FormToJson(string siteId, JsonNode form)
  {
    return new JsonObject
    {
      ["site_id"] = form.Get("siteId") ?? siteId,
      ["id"] = form.Get("id"),
      ["display_name"] = form.Get("displayName"),
      ["page_id"] = form.Get("pageId"),
      ["page_name"] = form.Get("pageName"),
      ["form_element_id"] = form.Get("formElementId"),
      ["site_domain_id"] = form.Get("siteDomainId"),
      ["workspace_id"] = form.Get("workspaceId"),
      ["redirect_url"] = form?["responseSettings"]?.Get("redirectUrl"),
      ["send_email_confirmation"] = form?["responseSettings"]?.GetBoolean("sendEmailConfirmation"),
      ["created_on"] = form.GetDateTimeOffset("createdOn"),
      ["last_updated"] = form.GetDateTimeOffset("lastUpdated"),
    };
  }

  /// <summary>
  /// The page_id column is added only for scripts read through a page. Site-level rows lack the key
  /// altogether rather than holding null, and "attributes" is kept as its JSON text.
  /// </summary>
  private static JsonObject ScriptToJson(string siteId, string pageId, bool viaPage, JsonNode script)
  {
    JsonObject row = new()
    {
      ["site_id"] = siteId,
      ["script_id"] = script.Get("id"),
      ["location"] = script.Get("location"),
      ["version"] = script.Get("version"),
      ["attributes_json"] = script.GetAsString("attributes"),
    };

    if (viaPage)
    {
      row["page_id"] = pageId;
    }

    return row;
  }

  public override string ServiceUrlPartitionPlaceHolder => "{site_id}";

  /// <summary>
  /// Returns null, meaning no cheap count URL, when a filter is present or when the template still
  /// holds an unresolved "{collection_id}". Item lists under a collection and the site endpoints
  /// listed in SiteEndpointTemplates get a one-row page instead, for example
  /// ".../collections/abc/items" becomes ".../collections/abc/items?offset=0&amp;limit=1".
  /// </summary>
  protected override string GetUrlForCount(string baseUrl, string filterQueryParameter)
  {
    if (!string.IsNullOrEmpty(filterQueryParameter) || baseUrl.Contains("{collection_id}", StringComparison.Ordinal))
    {
      return null;
    }

    if ((baseUrl.Contains("/collections/", StringComparison.Ordinal) && baseUrl.EndsWith("/items", StringComparison.Ordinal)) || SiteEndpointTemplates.Any(p => baseUrl.EndsWith(p, StringComparison.Ordinal)))
    {
      return baseUrl + "?offset=0&limit=1";
    }

    return null;
  }

  protected override string AcceptHeaderForCount => "application/json";
}
