using System;

namespace Draritix.Web.Core.ContentNegotiation;

/// <summary>
/// One observation of the Markdown content of a page.
/// </summary>
/// <param name="Path">The page path (e.g. "/" or "/pricing").</param>
/// <param name="LanguageCode">The language code of the content.</param>
/// <param name="ContentHash">Hash of the Markdown content.</param>
/// <param name="UpdatedUtc">When the underlying page was last written.</param>
public sealed record PageContentObservation(
  string Path,
  string LanguageCode,
  string ContentHash,
  DateTime? UpdatedUtc);
