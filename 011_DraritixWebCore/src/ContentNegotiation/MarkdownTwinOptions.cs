using System;

namespace Draritix.Web.Core.ContentNegotiation;

/// <summary>
/// Options for the markdown-twin middleware.
/// </summary>
public class MarkdownTwinOptions
{
  /// <summary>
  /// Predicate that decides whether a given page path should be considered
  /// for a Markdown twin. Default returns false.
  /// </summary>
  public Func<string, bool> IsPage { get; set; } = _ => false;

  /// <summary>
  /// URL path on which llms.txt is served.
  /// Default is "/llms.txt".
  /// </summary>
  public string LlmsTxtPath { get; set; } = "/llms.txt";

  /// <summary>
  /// Optional callback invoked with an observation of a page's Markdown content.
  /// </summary>
  public Action<PageContentObservation>? OnPageContent { get; set; }
}
