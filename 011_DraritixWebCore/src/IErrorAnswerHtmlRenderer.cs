using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core;

/// <summary>
/// Renders an <see cref="ErrorAnswer"/> as the HTML error page.
/// </summary>
public interface IErrorAnswerHtmlRenderer
  {
  /// <summary>
  /// Writes the HTML error page into the response body.
  /// </summary>
  /// <param name="httpContext">Context of the web request.</param>
  /// <param name="answer">Error answer to render.</param>
  Task WriteAsync(HttpContext httpContext, ErrorAnswer answer);
  }
