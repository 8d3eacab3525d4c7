using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Web.Core.ContentNegotiation;

/// <summary>
/// Facets of a page, which are added to the page as meta elements.
/// </summary>
public sealed class PageFacets
{
  /// <summary>
  /// Prefix of the 'name' attribute of the meta elements added to a page.
  /// </summary>
  public const string MetaPrefix = "draritix:";

  /// <summary>
  /// Content type of the start page.
  /// </summary>
  public const string ContentTypeStartPage = "start page";

  /// <summary>
  /// Content type of product pages.
  /// </summary>
  public const string ContentTypeProductPage = "product page";

  /// <summary>
  /// Content type of specific connector pages.
  /// </summary>
  public const string ContentTypeConnectorPage = "connector page";

  /// <summary>
  /// Content type of - rare - generic setup pages, read: install and connectivity pages.
  /// </summary>
  public const string ContentTypeSetupPage = "setup page";

  /// <summary>
  /// Content type of generic download pages.
  /// </summary>
  public const string ContentTypeDownloadPage = "download page";

  /// <summary>
  /// Content type of CLI tool pages.
  /// </summary>
  public const string ContentTypeToolPage = "tool page";

  // Key under which the facets are kept in the items of the HTTP context.
  private const string ItemsKey = "draritix-page-facets";

  /// <summary>
  /// Product(s), such as Draritix Virtuals or Draritix Control.
  /// </summary>
  public List<string> Products { get; } = new();

  /// <summary>
  /// Provider(s), what is queried by the product, such as Microsoft 365 or Inmanta.
  /// </summary>
  public List<string> Providers { get; } = new();

  /// <summary>
  /// Tool(s), such as VScode, Retool, PowerBi, Postman or Microsoft Excel.
  /// </summary>
  public List<string> Tools { get; } = new();

  /// <summary>
  /// Topic(s) of the page, such as libraries or authorization.
  /// </summary>
  public List<string> Topics { get; } = new();

  /// <summary>
  /// Release(s) the page applies to.
  /// </summary>
  public List<string> Releases { get; } = new();

  /// <summary>
  /// Content type of the page
  /// </summary>
  public string? ContentType { get; set; }

  // Name of the meta element, key of the facet within the front matter and whether the facet
  // may have multiple values; entries match the order of the facet lists above, to which the
  // content type is added as a single valued facet.
  internal static readonly IReadOnlyList<(string Name, string Key, bool Multivalued)> MetaElements = new[]
  {
    (MetaPrefix + "product", "product", true),
    (MetaPrefix + "provider", "provider", true),
    (MetaPrefix + "tool", "tool", true),
    (MetaPrefix + "topic", "topic", true),
    (MetaPrefix + "release", "release", true),
    (MetaPrefix + "content-type", "content_type", false)
  };

  /// <summary>
  /// Get the meta element values of the facets.
  /// </summary>
  public IEnumerable<(string Name, string Value)> GetMetaElements()
  {
    // The order must match the first five entries of MetaElements, which are addressed by the same
    // index.
    var lists = new[] { Products, Providers, Tools, Topics, Releases };

    for (var index = 0; index < lists.Length; index++)
    {
      // Blank values are dropped and duplicates are emitted once, compared case-sensitively.
      foreach (var value in lists[index].Where(value => !string.IsNullOrWhiteSpace(value)).Distinct(System.StringComparer.Ordinal))
      {
        yield return (MetaElements[index].Name, value);
      }
    }

    if (!string.IsNullOrWhiteSpace(ContentType))
    {
      // The last entry of MetaElements is the single valued content type.
      yield return (MetaElements[^1].Name, ContentType!);
    }
  }

  /// <summary>
  /// Stores the facets in the 'HttpContext' to be read back later.
  /// </summary>
  public static void Set(HttpContext context, PageFacets facets) => context.Items[ItemsKey] = facets;

  /// <summary>
  /// Gets the meta elements of the facets of the current page, if any were added before
  /// and the response is successful.
  /// </summary>
  public static IEnumerable<(string Name, string Value)> GetMetaElements(HttpContext context)
  {
    // Facets are only exposed on a 200 response, so error pages rendered for the same request get
    // no meta elements.
    if (context.Response.StatusCode == StatusCodes.Status200OK
      && context.Items.TryGetValue(ItemsKey, out var value)
      && value is PageFacets facets)
    {
      return facets.GetMetaElements();
    }

    // An empty result when no facets were stored, so callers need no null check.
    return [];
  }
}
