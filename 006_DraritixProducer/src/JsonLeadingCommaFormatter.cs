/*
 * Rewrites JSON text in a leading-comma layout, where each object property or array item after the
 * first begins its own line with ", " under the opening bracket. Format parses the input once and
 * passes the root to WriteElement. WriteElement recurses through objects and arrays, writing into
 * one shared StringBuilder. WritePropertyValue decides whether a property value stays on the line
 * of its key.
 */
using System;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Draritix.Producer;

public static class JsonLeadingCommaFormatter
{
    private static readonly JsonSerializerOptions _JsonSerializerOptions = new JsonSerializerOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    /// <summary>
    /// Equals the width of the "[ " and ", " prefixes, so the lines of nested items line up under
    /// their bracket.
    /// </summary>
    private const int _IndentStep = 2;

    public static string Format(string json)
    {
        // Malformed input makes Parse throw before anything is written, and the using releases the
        // document's pooled buffers once the builder is filled.
        using var document = JsonDocument.Parse(json);
        var       builder  = new StringBuilder();

        WriteElement(builder, document.RootElement, indent: 0);

        return builder.ToString();
    }

    private static void WriteElement(StringBuilder builder, JsonElement element, int indent)
    {
        var pad = new string(' ', indent);

        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
            {
                var first = true;

                foreach (var property in element.EnumerateObject())
                {
                    // Example: {"a":1,"b":[2,3]} becomes the lines `{ "a": 1`, `, "b":`, `  [ 2`,
                    // `  , 3`, `  ]` and `}`, with no newline after the root.
                    builder.Append(first ? "{ " : pad + ", ");
                    builder.Append(JsonSerializer.Serialize(property.Name, _JsonSerializerOptions));
                    builder.Append(':');
                    WritePropertyValue(builder, property.Value, indent);
                    builder.Append(Environment.NewLine);
                    first = false;
                }

                // If the loop never ran, first is still true, so an empty object is written as
                // "{}" on one line.
                builder.Append(first ? "{}" : pad + "}");
                break;
            }

            case JsonValueKind.Array:
            {
                var first = true;

                foreach (var item in element.EnumerateArray())
                {
                    builder.Append(first ? "[ " : pad + ", ");
                    WriteElement(builder, item, indent + _IndentStep);
                    builder.Append(Environment.NewLine);
                    first = false;
                }

                builder.Append(first ? "[]" : pad + "]");
                break;
            }

            case JsonValueKind.String:
                builder.Append(JsonSerializer.Serialize(element.GetString(), _JsonSerializerOptions));
                break;

            case JsonValueKind.True:
                builder.Append("true");
                break;

            case JsonValueKind.False:
                builder.Append("false");
                break;

            case JsonValueKind.Null:
                builder.Append("null");
                break;

            // Numbers land here and keep their raw source text, so 1.0 is not shortened to 1.
            default:
                builder.Append(element.GetRawText());
                break;
        }
    }

    private static void WritePropertyValue(StringBuilder builder, JsonElement value, int indent)
    {
        var isEmptyContainer =
            (value.ValueKind == JsonValueKind.Object && !value.EnumerateObject().MoveNext()) ||
            (value.ValueKind == JsonValueKind.Array  && value.GetArrayLength() == 0);

        // Only a non-empty container moves to a new line one step deeper. An empty one prints as
        // "{}" or "[]" after the colon, like a scalar.
        if (value.ValueKind is JsonValueKind.Object or JsonValueKind.Array && !isEmptyContainer)
        {
            builder.Append(Environment.NewLine);
            builder.Append(new string(' ', indent + _IndentStep));
            WriteElement(builder, value, indent + _IndentStep);
        }
        else
        {
            builder.Append(' ');
            WriteElement(builder, value, indent + _IndentStep);
        }
    }
}
