/*
 * Re-indents JSON text into a leading-comma layout. FormatJson parses it with System.Text.Json,
 * then FormatValue walks the element tree recursively: FormatProperty writes object members, and
 * the separator helpers write the opening bracket before the first child, a newline, indent and
 * comma before each later child, and the closing bracket. Each nesting level adds JsonIndentSize
 * spaces. The class also exposes shared Newtonsoft serializer settings and the relaxed encoder
 * used for property names.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// Utility functions for JSON.
/// </summary>
[SuppressMessage(
    "Design",
    "CA1031:Do not catch general exception types",
    Justification = "Intentional to catch all.")]
[SuppressMessage(
    "ReSharper",
    "CommentTypo")]
public static class BasicJsonUtility
{
    /// <summary>
    /// Indent size used in pretty printing.
    /// </summary>
    public const int JsonIndentSize = 2;

    /// <summary>
    /// Default <see cref="JsonSerializerSettings"/> for the Draritix platform.
    /// </summary>
    public static JsonSerializerSettings DefaultJsonSerializerSettings
        => defaultJsonSerializerSettings;

    /// <summary>
    /// The JSON encoder to use.
    /// </summary>
    public static JavaScriptEncoder DefaultJsonEncoder
        => JavaScriptEncoder.UnsafeRelaxedJsonEscaping;

    /// <summary>
    /// Prettyprints <paramref name="json" />.
    /// </summary>
    public static string FormatJson(
        GlobalState?   owner,
        ExecutionOptions? executionOptions,
        string         json)
    {
        // The owner and executionOptions arguments are not used, so the result equals the
        // single-argument overload.
        return
            FormatJson(json);
    }


    /// <summary>
    /// Prettyprints <paramref name="json" />.
    /// Handles Unicode characters and control characters.
    /// </summary>
    public static string FormatJson(
        string json)
    {

        // Null or empty input comes back unchanged, without a trailing newline and without
        // reaching the parser.
        if (string.IsNullOrEmpty(json))
        {
            return json;
        }

        // Comments are dropped and trailing commas are accepted. Other invalid text makes
        // JsonDocument.Parse throw, and this method does not catch it.
        JsonDocumentOptions options = new()
            {
                CommentHandling      = JsonCommentHandling.Skip,
                AllowTrailingCommas  = true,
            };

        var sb = new StringBuilder(json.Length * 2);

        // The document is disposed once the tree has been written, and no element is used after
        // that.
        using (JsonDocument doc = JsonDocument.Parse(json, options))
        {
            FormatValue(sb, doc.RootElement, indent: 0);
        }

        sb.Append(Environment.NewLine);
        return sb.ToString();
    }

    /// <summary>
    /// The DefaultJsonSerializerSettings property returns this one instance, so a change made
    /// through it is seen by every caller.
    /// </summary>
    private static Newtonsoft.Json.JsonSerializerSettings defaultJsonSerializerSettings = new()
                                           {
                                               NullValueHandling = NullValueHandling.Ignore,

                                               Converters        =
                                                   new JsonConverter[]
                                                       {
                                                           new NSJIPAddressConverter()
                                                       }
                                           };


    private static void FormatValue(
        StringBuilder sb,
        JsonElement   element,
        int           indent)
    {
        // For {"a":1,"b":[1,2]} the output lines are '{ "a": 1', ', "b":', '  [ 1', '  , 2', '  ]'
        // and '}'.
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                var first = true;

                foreach (JsonProperty property in element.EnumerateObject())
                {
                    AppendOpeningSeparator(sb, indent, '{', ref first);
                    FormatProperty(sb, property, indent);
                }

                // If the loop never ran, first is still true and the empty container is written as
                // {} on the current line.
                AppendClosingSeparator(sb, indent, '{', '}', first);
                break;

            case JsonValueKind.Array:
                var firstItem = true;

                foreach (JsonElement item in element.EnumerateArray())
                {
                    AppendOpeningSeparator(sb, indent, '[', ref firstItem);
                    FormatValue(sb, item, indent + JsonIndentSize);
                }

                AppendClosingSeparator(sb, indent, '[', ']', firstItem);
                break;

            default:
                // Scalars are copied as their source text, so escapes and number spellings stay as
                // they were parsed.
                sb.Append(element.GetRawText());
                break;
        }
    }

    private static void AppendOpeningSeparator(
        StringBuilder sb,
        int           indent,
        char          openingSymbol,
        ref bool      first)
    {
        // The first child shares the line with the opening bracket. The ref flag carries that
        // state back to the caller's loop.
        if (first)
        {
            sb.Append(openingSymbol);
            sb.Append(' ');
            first = false;
        }
        else
        {
            sb.Append(Environment.NewLine);
            sb.Append(' ', indent);
            sb.Append(", ");
        }
    }

    private static void AppendClosingSeparator(
        StringBuilder sb,
        int           indent,
        char          openingSymbol,
        char          closingSymbol,
        bool          first)
    {
        if (first)
        {
            sb.Append(openingSymbol);
            sb.Append(closingSymbol);
        }
        else
        {
            sb.Append(Environment.NewLine);
            sb.Append(' ', indent);
            sb.Append(closingSymbol);
        }
    }

    private static void FormatProperty(
        StringBuilder sb,
        JsonProperty  property,
        int           indent)
    {
        sb.Append('"');
        sb.Append(JsonEncodedText.Encode(property.Name, DefaultJsonEncoder).Value);
        sb.Append("\":");

        // A non-empty object or array moves to its own line, one level deeper than the property.
        // Scalars and empty containers follow after a single space.
        if (IsNestedValue(property.Value))
        {
            sb.Append(Environment.NewLine);
            sb.Append(' ', indent + JsonIndentSize);
        }
        else
        {
            sb.Append(' ');
        }

        FormatValue(sb, property.Value, indent + JsonIndentSize);
    }

    private static bool IsNestedValue(JsonElement element)
    {
        if (element.ValueKind == JsonValueKind.Object)
        {
            foreach (var _ in element.EnumerateObject())
            {
                return true;
            }
        }
        else if (element.ValueKind == JsonValueKind.Array)
        {
            return element.GetArrayLength() > 0;
        }

        return false;
    }
}
