using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Builder for simple <c>multipart/form-data</c> request bodies.
/// </summary>
public static class MultipartFormData
{
  /// <summary>
  /// CR LF ends each part's content before the next delimiter.
  /// </summary>
  private static readonly byte[] CrLf = { 13, 10 };

  /// <summary>
  /// Assembles <paramref name="parts" /> into a single multipart body and reports the boundary it
  /// uses.
  /// </summary>
  /// <param name="parts">Parts in the order they are to appear.</param>
  /// <param name="contentType">
  /// The <c>Content-Type</c> for the assembled body, including the boundary parameter.
  /// </param>
  /// <returns>The assembled body.</returns>
  public static byte[] Build(IEnumerable<MultipartFormDataPart> parts, out string contentType)
  {
    // The "N" format gives 32 hex digits with no hyphens. This makes the boundary unlikely to
    // appear in any part's content.
    var boundary = $"----DraritixFormBoundary{Guid.NewGuid():N}";
    using var body = new MemoryStream();

    // With no parts, the body holds only the closing delimiter.
    foreach (var part in parts)
    {
      StringBuilder header = new StringBuilder();

      header.Append("--")
            .Append(boundary)
            .Append("\r\n");
      header.Append("Content-Disposition: form-data; name=\"")
            .Append(Quote(part.Name))
            .Append('"');

      if (part.FileName != null)
      {
        header.Append("; filename=\"")
              .Append(Quote(part.FileName))
              .Append('"');
      }

      header.Append("\r\n");

      if (part.ContentType != null)
      {
        header.Append("Content-Type: ")
              .Append(part.ContentType)
              .Append("\r\n");
      }

      // The empty line separates the part headers from the raw content.
      header.Append("\r\n");

      byte[] headerBytes = Encoding.UTF8.GetBytes(header.ToString());
      body.Write(headerBytes, 0, headerBytes.Length);
      // A part with null Content throws here.
      body.Write(part.Content, 0, part.Content.Length);
      body.Write(CrLf, 0, CrLf.Length);
    }

    // The trailing "--" marks this as the closing delimiter.
    byte[] terminator = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
    body.Write(terminator, 0, terminator.Length);

    contentType = "multipart/form-data; boundary=" + boundary;
    return body.ToArray();
  }

  /// <summary>
  /// Escapes <paramref name="value" /> for use inside a header parameter's quotes.
  /// </summary>
  private static string Quote(string value)
  {
    // Backslashes are doubled first, so the backslashes added before quotes are not doubled again.
    // For example, a"b becomes a\"b. CR and LF are removed so a value cannot end the header line
    // early.
    return value.Replace("\\", "\\\\")
                .Replace("\"", "\\\"")
                .Replace("\r", string.Empty)
                .Replace("\n", string.Empty);
  }
}
