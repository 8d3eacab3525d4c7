/*
 * Pairs string constants for five HTTP verbs with static helpers. The helpers serialize JSON nodes
 * to text or bytes, parse text, read scalars as plain strings, walk dot-separated property paths
 * and turn CLR values into JSON nodes. All serialization shares one relaxed-escaping options
 * object.
 */
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace App.Discretion;

/// <summary>
/// Shared helpers: HTTP verbs, JSON navigation, JSON-to-text coersion,
/// CLR-value-to-JSON conversion and ISO date formatting.
/// </summary>
internal static class JsonHelper
{
    internal const string GetVerb = "GET";

    internal const string PostVerb = "POST";

    internal const string PutVerb = "PUT";

    internal const string PatchVerb = "PATCH";

    internal const string DeleteVerb = "DELETE";

    #region JSON navigation and coersion

    private static readonly JsonSerializerOptions RelaxedJsonOptions = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    internal static byte[] ToUtf8Bytes(JsonNode node) => System.Text.Encoding.UTF8.GetBytes(node.ToJsonString(RelaxedJsonOptions));

    internal static string ToJsonText(JsonNode node) => node.ToJsonString(RelaxedJsonOptions);

    internal static JsonNode ParseJson(string text)
    {
        return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
    }

    /// <summary>
    /// Blank text gives null in both parse methods, but only this one also turns malformed JSON
    /// into null where ParseJson throws JsonException.
    /// </summary>
    internal static JsonNode TryParseJson(string text)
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

    internal static string GetPropertyText(JsonNode node, string propertyName)
    {
        // The result is null for a non-object node, a missing property, a JSON null, or a property
        // holding an object or array.
        return node is JsonObject jsonObject && jsonObject.TryGetPropertyValue(propertyName, out JsonNode property) ? ToPlainString(property) : null;
    }

    internal static string ToPlainString(JsonNode node)
    {
        if (node is not JsonValue jsonValue)
        {
            return null;
        }

        // Parsed nodes wrap a JsonElement. Numbers keep their raw text, so 1.50 stays "1.50".
        if (jsonValue.TryGetValue<JsonElement>(out JsonElement element))
        {
            return element.ValueKind switch
            {
                JsonValueKind.String => element.GetString(),
                JsonValueKind.Number => element.GetRawText(),
                JsonValueKind.True => "true",
                JsonValueKind.False => "false",
                _ => null
            };
        }

        // Values created from CLR numbers fall through to ToJsonString, so 42 becomes "42".
        if (jsonValue.TryGetValue<string>(out string text))
        {
            return text;
        }

        if (jsonValue.TryGetValue<bool>(out bool flag))
        {
            return flag ? "true" : "false";
        }

        return jsonValue.ToJsonString();
    }

    internal static bool IsJsonValue(JsonNode node) => node is JsonValue;

    internal static JsonNode GetNodeAtPath(JsonNode node, string path)
    {
        JsonNode current = node;
        // Only object properties are followed, never array indexes: "data.items" on
        // {"data":{"items":[1]}} returns the array. A missing key, an array or a null along the
        // way gives null.
        foreach (string segment in path.Split('.'))
        {
            if (current is not JsonObject jsonObject || !jsonObject.TryGetPropertyValue(segment, out current))
            {
                return null;
            }
        }

        return current;
    }

    #endregion

    #region CLR value to JSON conversion

    /// <summary>
    /// DateTimeOffset always gets a UTC time with Z, even at midnight. Unlisted types such as byte
    /// become JSON strings, so byte 5 yields "5".
    /// </summary>
    internal static JsonNode ToJsonNode(object value) => value switch
    {
        null => null,
        string stringValue => JsonValue.Create(stringValue),
        bool boolValue => JsonValue.Create(boolValue),
        int intValue => JsonValue.Create(intValue),
        long longValue => JsonValue.Create(longValue),
        short shortValue => JsonValue.Create(shortValue),
        decimal decimalValue => JsonValue.Create(decimalValue),
        double doubleValue => JsonValue.Create(doubleValue),
        float floatValue => JsonValue.Create(floatValue),
        DateTime dateTimeValue => JsonValue.Create(FormatDate(dateTimeValue)),
        DateTimeOffset dateTimeOffsetValue => JsonValue.Create(dateTimeOffsetValue.UtcDateTime.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture)),
        Guid guidValue => JsonValue.Create(guidValue.ToString()),
        _ => JsonValue.Create(Convert.ToString(value, CultureInfo.InvariantCulture))
    };

    /// <summary>
    /// Format a <see cref="DateTime"/> as ISO8601 (Zulu).
    /// Non-UTC values at midnight stay as yyyy-MM-dd.
    /// </summary>
    internal static string FormatDate(DateTime value)
    {
        // Midnight means a TimeOfDay of exactly zero, so one tick later keeps the full timestamp;
        // a Utc midnight still gets T00:00:00Z.
        if (value.TimeOfDay == TimeSpan.Zero && value.Kind != DateTimeKind.Utc)
        {
            // ISO date only.
            return value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        // Only Local values are converted, while Unspecified ones get Z unchanged. The format
        // drops fractional seconds.
        DateTime utcValue = value.Kind == DateTimeKind.Local ? value.ToUniversalTime() : value;
        return utcValue.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
    }

    #endregion
}
