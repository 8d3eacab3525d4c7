using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Xml;

namespace Draritix.Web.Core.ContentNegotiation;

/// <summary>
/// Representations of a page in which the front matter is preserved, for app pages.
/// </summary>
public static class PageDocument
{
  /// <summary>
  /// Name of the root element in the XML representation.
  /// </summary>
  public const string XmlRootName = "page";

  /// <summary>
  /// Name of the element with the Markdown body, both in the XML representation
  /// and the JSON representation.
  /// </summary>
  public const string MarkdownName = "markdown";

  /// <summary>
  /// Opening fence of the front matter; a page only has front matter when it starts with exactly
  /// these four characters, so a "\r\n" page is treated as plain Markdown.
  /// </summary>
  private const string FrontMatterFence = "---\n";

  /// <summary>
  /// Closing fence, matched with its leading newline so that a "---" inside a row is not taken as
  /// the end.
  /// </summary>
  private const string FrontMatterEnd = "\n---\n";

  /// <summary>
  /// Represents the page as JSON, with the front matter as properties and the Markdown
  /// body in the 'markdown' property.
  /// </summary>
  public static string ToJson(string markdown)
  {
    (var frontMatter, var body) = SplitPage(markdown);

    // The writer must be disposed, which flushes it, before the stream is read below.
    using var stream = new MemoryStream();

    using (var writer = new Utf8JsonWriter(stream))
    {
      writer.WriteStartObject();

      foreach ((var name, var value) in frontMatter)
      {
        writer.WritePropertyName(name);
        value.WriteTo(writer);
      }

      // Written last, so a front matter row named "markdown" yields a duplicate property, and the
      // body property comes after it.
      writer.WriteString(MarkdownName, body);
      writer.WriteEndObject();
    }

    return Encoding.UTF8.GetString(stream.ToArray());
  }

  /// <summary>
  /// Represents the page as XML, with the front matter as elements and the Markdown
  /// body in the '<see cref="MarkdownName"/>' element.
  /// </summary>
  public static string ToXml(string markdown)
  {
    (var frontMatter, var body) = SplitPage(markdown);

    using var stream = new MemoryStream();
    // UTF-8 without a byte order mark, so the returned string does not start with an invisible BOM
    // character.
    var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true };

    using (var writer = XmlWriter.Create(stream, settings))
    {
      writer.WriteStartDocument();
      writer.WriteStartElement(XmlRootName);

      foreach ((var name, var value) in frontMatter)
      {
        // An array becomes one element per item with the same name, since XML has no array; nested
        // arrays or objects fall back to their raw JSON text.
        if (value.ValueKind == JsonValueKind.Array)
        {
          foreach (var element in value.EnumerateArray())
          {
            writer.WriteElementString(name, GetXmlValue(element));
          }

          continue;
        }

        writer.WriteElementString(name, GetXmlValue(value));
      }

      writer.WriteElementString(MarkdownName, body);
      writer.WriteEndElement();
      writer.WriteEndDocument();
    }

    return Encoding.UTF8.GetString(stream.ToArray());
  }

  /// <summary>
  /// Strings are written unquoted; numbers, null and objects keep their JSON text, so null becomes
  /// the text "null".
  /// </summary>
  private static string GetXmlValue(JsonElement value) => value.ValueKind switch
  {
    JsonValueKind.String => value.GetString() ?? string.Empty,
    JsonValueKind.True => "true",
    JsonValueKind.False => "false",
    _ => value.GetRawText()
  };

  // Splits the front matter, one JSON value per 'name: value' row, from the Markdown body;
  // rows without a name are skipped and a page without front matter is returned as Markdown.
  private static (List<(string Name, JsonElement Value)> FrontMatter, string Body) SplitPage(string markdown)
  {
    var frontMatter = new List<(string Name, JsonElement Value)>();

    if (!markdown.StartsWith(FrontMatterFence, StringComparison.Ordinal))
    {
      return (frontMatter, markdown);
    }

    // Searching from one before the opening fence's end lets the closing fence reuse the opening
    // newline, so "---\n---\n" is an empty front matter.
    var endIndex = markdown.IndexOf(FrontMatterEnd, FrontMatterFence.Length - 1, StringComparison.Ordinal);

    if (endIndex < 0)
    {
      return (frontMatter, markdown);
    }

    // The length keeps the newline before the closing fence, so the last row is complete; for
    // "---\na: 1\n---\n" the rows text is "a: 1\n".
    var rows = markdown.Substring(FrontMatterFence.Length, endIndex - FrontMatterFence.Length + 1)
      .Split('\n', StringSplitOptions.RemoveEmptyEntries);

    foreach (var row in rows)
    {
      var splitIndex = row.IndexOf(": ", StringComparison.Ordinal);

      // A row without ": ", or starting with it, has no name and is skipped rather than failing
      // the page.
      if (splitIndex <= 0)
      {
        continue;
      }

      // The value must be valid JSON; a bare word such as "title: Home" makes Parse throw, and
      // quoted strings are required.
      using var jsonDocument = JsonDocument.Parse(row.Substring(splitIndex + 2));

      // Clone is needed because the document is disposed at the end of each iteration, which would
      // invalidate the root element.
      frontMatter.Add((row.Substring(0, splitIndex), jsonDocument.RootElement.Clone()));
    }

    // Blank lines between the closing fence and the body are dropped.
    return (frontMatter, markdown.Substring(endIndex + FrontMatterEnd.Length).TrimStart('\n'));
  }
}
