/*
 * Reads scalar, array and nested values out of System.Text.Json nodes and writes nodes as UTF-8
 * with relaxed escaping. The long, decimal, bool and date getters all go through GetPropertyText,
 * which turns a property's scalar into invariant text, and then parse that text. A missing
 * property, a non-object node, a non-scalar value or unparsable text all yield null.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace BusinessData;

internal static class JsonHelpers
{
    internal const string HttpGet = "GET";
    internal const string HttpPost = "POST";
    internal const string HttpPut = "PUT";
    internal const string HttpPatch = "PATCH";
    internal const string HttpDelete = "DELETE";
    private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };   // To prevent escaping of characters outside basic latin.

    internal static byte[] ToUtf8Bytes(JsonNode p) => Encoding.UTF8.GetBytes(p.ToJsonString(JsonOptions));
    /// <summary>
    /// Counts the bytes of the value written as a JSON string literal, quotes and escapes included,
    /// plus one; for "ab" that is 4 + 1 = 5.
    /// </summary>
    internal static int GetUtf8ByteCount(string p) => Encoding.UTF8.GetByteCount(JsonValue.Create(p).ToJsonString(JsonOptions)) + 1;
    internal static JsonNode ParseJson(string p) => string.IsNullOrWhiteSpace(p) ? (JsonNode)null : JsonNode.Parse(p);
    /// <summary>
    /// Unlike ParseJson, malformed text returns null instead of throwing JsonException.
    /// </summary>
    internal static JsonNode TryParseJson(string p) {
        if (string.IsNullOrWhiteSpace(p))
            return null;
        try {
            return JsonNode.Parse(p);
        } catch (JsonException) {
            return null;
        }
    }

    internal static string GetPropertyText(this JsonNode p, string propertyName) => GetScalarText(p is JsonObject jo && jo.TryGetPropertyValue(propertyName, out JsonNode v) ? v : null);
    /// <summary>
    /// Objects, arrays and JSON null give null, and numbers keep their raw text, so 1.50 stays
    /// "1.50". The later checks handle values built from CLR types that hold no JsonElement.
    /// </summary>
    internal static string GetScalarText(JsonNode p) {
        if (!(p is JsonValue jv))
            return null;
        if (jv.TryGetValue(out JsonElement el))
            return el.ValueKind switch {
                JsonValueKind.String => el.GetString(),
                JsonValueKind.Number => el.GetRawText(),
                JsonValueKind.True => "true",
                JsonValueKind.False => "false",
                _ => null
            };

        if (jv.TryGetValue(out string s))
            return s;
        if (jv.TryGetValue(out bool b))
            return b ? "true" : "false";
        return jv.ToJsonString();
    }

    /// <summary>
    /// Parsing through decimal accepts exponents and fractions, and the cast truncates, so "1e3"
    /// gives 1000 and "2.9" gives 2.
    /// </summary>
    internal static long? GetPropertyLong(this JsonNode node, string p) => !(GetPropertyText(node, p) is { } s && decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal d)) ? null : (long)d;
    internal static decimal? GetPropertyDecimal(JsonNode node, string p) => !(GetPropertyText(node, p) is { } s && decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal d)) ? null : d;
    /// <summary>
    /// Only the exact lowercase text matches, so the string "True" yields null.
    /// </summary>
    internal static bool? GetPropertyBool(this JsonNode node, string p) => GetPropertyText(node, p) switch {
        "true" => true,
        "false" => false,
        _ => null
    };

    /// <summary>
    /// Text without an offset is taken as UTC, and the result is always in UTC.
    /// </summary>
    internal static DateTime? GetPropertyDate(JsonNode node, string p) => GetPropertyText(node, p) is { } v && DateTimeOffset.TryParse(v, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTimeOffset o) ? o.UtcDateTime : null;
    /// <summary>
    /// A missing or non-array property yields a new empty array not attached to the node, so adding
    /// to it changes nothing in the source.
    /// </summary>
    internal static JsonArray GetPropertyArray(this JsonNode node, string p) => node is JsonObject jo && jo.TryGetPropertyValue(p, out JsonNode v) && v is JsonArray ja
        ? ja
        : new JsonArray();
    internal static JsonNode DeepCloneNode(JsonNode p) => p?.DeepClone();
    internal static JsonNode GetPropertyClone(this JsonNode p, string propertyName) => p is JsonObject jo && jo.TryGetPropertyValue(propertyName, out JsonNode v)
        ? DeepCloneNode(v)
        : null;
}
