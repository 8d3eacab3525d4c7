using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.Webflow;

/// <summary>
/// The JSON readers and writers of the Webflow provider. Written from their callers: the answers of Webflow are read
/// into rows with them (property values as text, moments, switches, numbers and lists), and the requests are written
/// with them.
/// </summary>
internal static class JsonHelper
{
    private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>
    /// The value of a property as text; null when the node is no object, the property is missing or is no scalar.
    /// </summary>
    internal static string Get(this JsonNode node, string name) => Property(node, name).Get();

    /// <summary>
    /// A scalar as text: a string as it is, a number in its JSON form, a switch as true or false; null for JSON null,
    /// an object or an array.
    /// </summary>
    internal static string Get(this JsonNode node)
    {
        if (node is not JsonValue value)
        {
            return null;
        }

        if (value.TryGetValue(out JsonElement element))
        {
            return element.ValueKind switch
            {
                JsonValueKind.String => element.GetString(),
                JsonValueKind.Number => element.GetRawText(),
                JsonValueKind.True => "true",
                JsonValueKind.False => "false",
                _ => null,
            };
        }

        return value.TryGetValue(out string text) ? text : value.ToJsonString(jsonOptions).Trim('"');
    }

    /// <summary>
    /// The elements of an array property; empty when the property is missing or no array.
    /// </summary>
    internal static JsonArray GetArray(this JsonNode node, string name) => Property(node, name) as JsonArray ?? new JsonArray();

    internal static bool? GetBoolean(this JsonNode node, string name) => Property(node, name).GetBoolean();

    internal static bool? GetBoolean(this JsonNode node)
        => node.Get() switch
        {
            "true" => true,
            "false" => false,
            _ => null,
        };

    /// <summary>
    /// A moment (ISO 8601 text) as the row holds it: the ISO 8601 text in UTC; null when missing or no moment.
    /// </summary>
    internal static string GetDateTimeOffset(this JsonNode node, string name) => Property(node, name).GetDateTimeOffset();

    internal static string GetDateTimeOffset(this JsonNode node)
        => DateTimeOffset.TryParse(node.Get(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTimeOffset moment)
            ? moment.UtcDateTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fffffff'Z'", CultureInfo.InvariantCulture)
            : null;

    internal static int? GetInt32(this JsonNode node, string name) => GetInt64(node, name) is long number && number >= int.MinValue && number <= int.MaxValue ? (int)number : null;

    internal static long? GetInt64(this JsonNode node, string name) => Property(node, name).GetNumber() is decimal number && number == decimal.Truncate(number) && number >= long.MinValue && number <= long.MaxValue ? (long)number : null;

    /// <summary>
    /// A number; null when the node is no number.
    /// </summary>
    internal static decimal? GetNumber(this JsonNode node)
        => node is JsonValue value
           && (value.TryGetValue(out JsonElement element) ? element.ValueKind == JsonValueKind.Number : value.GetValueKind() == JsonValueKind.Number)
           && decimal.TryParse(node.Get(), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal number)
            ? number
            : null;

    /// <summary>
    /// The values of an array as a comma separated list (a scalar as its text); null when the node is missing.
    /// </summary>
    internal static string JoinedOrDefault(this JsonNode node)
        => node is JsonArray array
            ? string.Join(",", array.Select(element => element.Get()).Where(text => text != null))
            : node.Get();

    /// <summary>
    /// The node as JSON text; null when missing.
    /// </summary>
    internal static string GetAsString(this JsonNode node) => node?.ToJsonString(jsonOptions);

    internal static string GetAsString(this JsonNode node, string name) => Property(node, name).GetAsString();

    /// <summary>
    /// The entries of a comma separated list, trimmed, without empty ones; empty for no text.
    /// </summary>
    internal static string[] SplitList(string text)
        => string.IsNullOrWhiteSpace(text)
            ? []
            : text.Split(',').Select(entry => entry.Trim()).Where(entry => entry.Length != 0).ToArray();

    /// <summary>
    /// The JSON of a text; null for no text or text that is not JSON.
    /// </summary>
    internal static JsonNode Parse(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return null;
        }

        try
        {
            return JsonNode.Parse(text);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    internal static byte[] WriteToUtf8Bytes(JsonNode node) => Encoding.UTF8.GetBytes(node.ToJsonString(jsonOptions));

    /// <summary>
    /// A moment in UTC as Webflow takes it, such as 2024-01-01T00:00:00Z.
    /// </summary>
    internal static string FormatDateTime(DateTime utc) => utc.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);

    private static JsonNode Property(JsonNode node, string name) => node is JsonObject jsonObject && jsonObject.TryGetPropertyValue(name, out JsonNode value) ? value : null;
}
