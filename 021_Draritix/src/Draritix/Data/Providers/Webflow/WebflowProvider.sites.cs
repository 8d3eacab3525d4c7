/*
 * Reads site-level data from the Webflow REST API and turns each response into flat JsonObject
 * rows with snake_case keys. Every method is an iterator, so its HTTP request is only sent once
 * enumeration begins. GetCustomCodeScripts, GetLocales and GetSiteInfo take the site id from the
 * SiteContext and fetch through GetJsonObject. GetTokenInfo calls SendJsonRequest directly on an
 * endpoint that is not tied to a site. Each row mostly copies scalar fields across, with dedicated
 * helpers for timestamps, booleans, integers and joined arrays.
 */
using ArgumentAccess;
using Draritix.Data.Providers.OData;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.Webflow;

public partial class WebflowProvider
  : JsonProviderFromHttpWithOAuthBase
{
  /// <summary>
  /// Executes REST API GET /sites/{site_id}/custom_code.
  /// </summary>
  /// <param name="queryParameters">Parameters of the query.</param>
  /// <returns>JSON nodes containing the response rows.</returns>
  private IEnumerable<JsonObject> GetCustomCodeScripts(SiteContext queryParameters)
  {
    // The site id goes through EscapeSegment before it is put into the path. The unescaped
    // template is passed to the next call as a separate literal.
    var siteIdNode = GetJsonObject(queryParameters, $"/sites/{EscapeSegment(queryParameters.SiteId)}/custom_code");
    var dataNodes = ExtractArray(queryParameters, siteIdNode, "scripts", @"/sites/{site_id}/custom_code");

    foreach (var dataNode in dataNodes)
    {
      // Every script row gets the same site id and the same fixed null and false arguments, so
      // rows differ only by the script node.
      yield return ScriptToJson(queryParameters.SiteId, null, false, dataNode);
    }
  }

  /// <summary>
  /// Executes REST API GET /sites/{site_id} and returns its locales.
  /// </summary>
  /// <param name="queryParameters">Parameters of the query.</param>
  /// <returns>JSON nodes containing the response rows.</returns>
  private IEnumerable<JsonObject> GetLocales(SiteContext queryParameters)
  {
    var resourceNode = GetJsonObject(queryParameters, $"/sites/{EscapeSegment(queryParameters.SiteId)}");
    var resourceProjection = RequireProperty(queryParameters, resourceNode, "/sites/{site_id}", "id");

    // The null-conditional chain means a missing "locales" object or a missing "primary" entry
    // produces no primary row, without an exception.
    var dataNodePrimary = resourceProjection["locales"]?["primary"];

    // The primary locale is yielded first with true, then the secondaries with false. One primary
    // and two secondaries give three rows, and only the first is flagged primary.
    if (dataNodePrimary != null)
    {
      yield return LocaleToJson(queryParameters.SiteId, dataNodePrimary, true);

    }

    var dataNodes = JsonHelper.GetArray(resourceProjection["locales"], "secondary");

    foreach (var dataNode in dataNodes)
    {
      yield return LocaleToJson(queryParameters.SiteId, dataNode, false);
    }
  }

  /// <summary>
  /// Executes REST API GET /sites/{site_id}.
  /// </summary>
  /// <param name="queryParameters">Parameters of the query.</param>
  /// <returns>JSON nodes containing the response rows.</returns>
  private IEnumerable<JsonObject> GetSiteInfo(SiteContext queryParameters)
  {
    // This sends the same request as GetLocales. Each method fetches on its own, so using both
    // means two requests.
    var siteIdNode = GetJsonObject(queryParameters, $"/sites/{EscapeSegment(queryParameters.SiteId)}");
    var resourceProjection = RequireProperty(queryParameters, siteIdNode, "/sites/{site_id}", "id");

    // Exactly one row is produced per site. Timestamp fields go through GetDateTimeOffset and
    // dataCollectionEnabled through GetBoolean, not the plain Get.
    yield return new JsonObject
    {
      ["id"] = JsonHelper.Get(resourceProjection, "id"),
      ["workspace_id"] = JsonHelper.Get(resourceProjection, "workspaceId"),
      ["display_name"] = JsonHelper.Get(resourceProjection, "displayName"),
      ["short_name"] = JsonHelper.Get(resourceProjection, "shortName"),
      ["preview_url"] = JsonHelper.Get(resourceProjection, "previewUrl"),
      ["time_zone"] = JsonHelper.Get(resourceProjection, "timeZone"),
      ["created_on"] = JsonHelper.GetDateTimeOffset(resourceProjection, "createdOn"),
      ["last_updated"] = JsonHelper.GetDateTimeOffset(resourceProjection, "lastUpdated"),
      ["last_published"] = JsonHelper.GetDateTimeOffset(resourceProjection, "lastPublished"),
      ["full_site_compiled_at"] = JsonHelper.GetDateTimeOffset(resourceProjection, "fullSiteCompiledAt"),
      ["parent_folder_id"] = JsonHelper.Get(resourceProjection, "parentFolderId"),
      ["data_collection_enabled"] = JsonHelper.GetBoolean(resourceProjection, "dataCollectionEnabled"),
      ["data_collection_type"] = JsonHelper.Get(resourceProjection, "dataCollectionType")
    };
  }

  /// <summary>
  /// Executes REST API GET /token/introspect.
  /// </summary>
  /// <param name="queryParameters">Parameters of the query.</param>
  /// <returns>JSON nodes containing the response rows.</returns>
  private IEnumerable<JsonObject> GetTokenInfo(SiteContext queryParameters)
  {
    // This endpoint has no site id in its path. The cache settings come from
    // GetUserDisabledCacheSettings rather than a fixed value.
    var resourceNode = SendJsonRequest(
      queryParameters.GlobalState,
      queryParameters.Options,
      queryParameters.Step,
      "GET",
      "/token/introspect",
      null,
      false,
      true,
      GetUserDisabledCacheSettings(queryParameters.GlobalState, queryParameters.Options),
      queryParameters.ObjectDefinition,
      queryParameters.QueryObject,
      queryParameters.Parameters,
      null);

    var authorization = resourceNode?["authorization"];
    var authorizationTo = authorization?["authorizedTo"];

    // A null response or one without an "authorization" object yields no rows at all, even if
    // "application" data is present.
    if( authorization == null )
    {
      yield break;
    }
    else
    {
      // The siteIds and workspaceIds arrays are each collapsed by JoinedOrDefault into one column.
      // If "authorizedTo" is absent, null is passed in.
      yield return new JsonObject
      {
        ["authorization_id"] = JsonHelper.Get(resourceNode?["authorization"], "id"),
        ["grant_type"] = JsonHelper.Get(authorization, "grantType"),
        ["rate_limit"] = JsonHelper.GetInt64(authorization, "rateLimit"),
        ["scope"] = JsonHelper.Get(authorization, "scope"),
        ["site_ids"] = JsonHelper.JoinedOrDefault(authorizationTo?["siteIds"]),
        ["workspace_ids"] = JsonHelper.JoinedOrDefault(authorizationTo?["workspaceIds"]),
        ["created_on"] = JsonHelper.GetDateTimeOffset(authorization, "createdOn"),
        ["last_used"] = JsonHelper.GetDateTimeOffset(authorization, "lastUsed"),
        ["application_id"] = JsonHelper.Get(resourceNode?["application"], "id"),
        ["application_name"] = JsonHelper.Get(resourceNode?["application"], "displayName")
      };
    }
  }

  /// <summary>
  /// LayoutKind.Auto lets the runtime choose the field layout; the struct only wraps a single
  /// StringBuilder.
  /// </summary>
  [StructLayout(LayoutKind.Auto)]
  private struct QueryStringBuilder
  {
    public StringBuilder builder;
  }
}
