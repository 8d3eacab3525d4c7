using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Web.Core.ContentNegotiation;

/// <summary>
/// Chooses the representation of a page, such as the HTML web page or the Markdown text.
/// </summary>
public static class PageRepresentation
{
  private static readonly string[] AcceptedPageTypes = ["text/html", "text/markdown", "text/plain", "application/json", "application/xml", "text/xml"];

  private static readonly string[] XmlTypes = ["application/xml", "text/xml"];

  private static readonly string[] XhtmlTypes = ["application/xhtml+xml"];

  private static readonly string[] MarkdownTypes = ["text/markdown", "text/plain"];

  /// <summary>
  /// Media type of the Markdown representation, as described in RFC 7763.
  /// </summary>
  public const string MediaTypeMarkdown = "text/markdown";

  /// <summary>
  /// Media type of the XHTML representation, as described in http://www.w3.org/TR/xhtml-media-types/#applxml
  /// </summary>
  public const string MediaTypeXhtml = "application/xhtml+xml";

  /// <summary>
  /// Content type of the Markdown representation, with the charset in which it is written.
  /// </summary>
  public const string ContentTypeMarkdown = MediaTypeMarkdown + "; charset=utf-8";

  /// <summary>
  /// Content type of the plain text representation, with the charset in which it is written.
  /// </summary>
  public const string ContentTypeText = "text/plain" + "; charset=utf-8";

  /// <summary>
  /// Content type of the JSON representation, with the charset in which it is written.
  /// </summary>
  public const string ContentTypeJson = "application/json" + "; charset=utf-8";

  /// <summary>
  /// Media types offered for content negotiation;
  /// the priority of the request follows from the client's quality 'q=' parameter.
  /// </summary>
  public static IReadOnlyList<string> OfferedMediaTypes { get; } = ["text/html", "text/markdown", "text/plain", "application/json", "application/xml", "text/xml"];

  /// <summary>
  /// Chooses the representation based on the client's accept-header and whether the request
  /// ended on '.md'; 'null' when the client does not accept any of the offered media types.
  /// </summary>
  public static PageRepresentationType? Choose(string? accept, bool isMarkdownAddress)
  {
    // The address ending wins over the accept header, so JSON or XML is never returned for a '.md'
    // address.
    if (isMarkdownAddress)
    {
      // A '.md' address always gets Markdown, as plain text when the client prefers that.
      return string.Equals(AcceptHeaderUtility.Choose(accept, MarkdownTypes, MediaTypeMarkdown), "text/plain", StringComparison.OrdinalIgnoreCase)
        ? PageRepresentationType.Text
        : PageRepresentationType.Markdown;
    }

    // The third argument is passed along with the types offered; when nothing offered is
    // acceptable the result is null.
    var chosen = AcceptHeaderUtility.Choose(accept, AcceptedPageTypes, "text/html");

    // A client accepting only XHTML gets the HTML page.
    if (chosen is null && AcceptHeaderUtility.Choose(accept, XhtmlTypes, MediaTypeXhtml) is not null)
    {
      return PageRepresentationType.Html;
    }

    // Any other chosen value, including "text/html", maps to the HTML page.
    return chosen switch
    {
      MediaTypeMarkdown => PageRepresentationType.Markdown,
      "text/plain" => PageRepresentationType.Text,
      "application/json" => PageRepresentationType.Json,
      "application/xml" or "text/xml" => PageRepresentationType.Xml,
      null => null,
      _ => PageRepresentationType.Html
    };
  }

  /// <summary>
  /// Content type of the XML representation, using the XML media type preferred
  /// by the client's 'accept'-header.
  /// </summary>
  public static string GetXmlContentType(string? accept) =>
    (AcceptHeaderUtility.Choose(accept, XmlTypes, "application/xml") ?? "application/xml") + "; charset=utf-8";
}
