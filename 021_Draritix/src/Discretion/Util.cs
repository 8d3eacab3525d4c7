/*
 * Reads text, integers and nested nodes out of System.Text.Json trees, unwraps an optional "data"
 * envelope into objects, and converts date-time strings between one fixed local time zone and UTC.
 * The time zone is resolved once, when the class is first used, and is shared by both date
 * conversions.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Text.Json;

using Draritix.Data.Providers.OData;

namespace Discretion;

internal static class JsonDateHelpers {
    /// <summary>
    /// Blank or whitespace input gives null instead of a parse error, but malformed JSON still
    /// throws JsonException.
    /// </summary>
    internal static JsonNode? ParseJson(string? aa) { if (String.IsNullOrWhiteSpace(aa)) return null; return JsonNode.Parse(aa); }
    internal static JsonNode? ParseJsonOrNull(string? aa) { try { return ParseJson(aa); } catch (JsonException) { return null; } }
    internal static string? GetPropertyText(JsonNode? aa, string name) { return aa is not JsonObject ab || !ab.TryGetPropertyValue(name, out JsonNode? ac) ? null : GetNodeText(ac); }
    /// <summary>
    /// A quoted "12" and a bare 12 both parse, because GetNodeText returns the raw text for
    /// numbers. Values such as 12.5 or true give null.
    /// </summary>
    internal static long? GetPropertyLong(JsonNode? node, string aa) { if (!Int64.TryParse(GetPropertyText(node, aa), global::System.Globalization.NumberStyles.Integer, global::System.Globalization.CultureInfo.InvariantCulture, out var ab)) return null; return ab; }
    /// <summary>
    /// String values come back unquoted. Numbers, booleans, objects and arrays come back as compact
    /// JSON text, so 42 becomes "42".
    /// </summary>
    internal static string? GetNodeText(JsonNode? aa) { if (aa is null) return null; if (aa is JsonValue ab) { if (ab.TryGetValue<string>(out string? ac)) return ac; return ab.ToJsonString(null); }; return aa.ToJsonString(null); }
    /// <summary>
    /// An object without a "data" key is returned whole as one item. A data array yields only its
    /// object elements, and anything else yields nothing.
    /// </summary>
    internal static IEnumerable<JsonObject> GetDataObjects(JsonNode answer) { JsonNode? jsonNode; if (answer is JsonObject ab && ab.ContainsKey("data")) { JsonObject jsonObject = ab; jsonNode = jsonObject["data"]; } else jsonNode = answer; if (jsonNode is JsonArray ac) return ac.OfType<JsonObject>(); if (jsonNode is JsonObject ad) return new JsonObject[1] { ad }; return System.Linq.Enumerable.Empty<JsonObject>(); }
    /// <summary>
    /// Tries the IANA id first and then the Windows id, so lookup works on either platform. If
    /// neither is found, it falls back to UTC.
    /// </summary>
    private static TimeZoneInfo GetLocalTimeZone() { 
        foreach (string item in new string[2] { "Europe/Amsterdam", "W. Europe Standard Time" }) {
            TimeZoneInfo ad;
            try {
                ad = TimeZoneInfo.FindSystemTimeZoneById(item);
            } catch (TimeZoneNotFoundException) {
                continue;
            } catch (InvalidTimeZoneException) {
                continue;
            }

            return ad;
        }

        return TimeZoneInfo.Utc;
    }

    private static readonly TimeZoneInfo localTimeZone = GetLocalTimeZone();

    /// <summary>
    /// The trailing Z is stripped, so the text is always read as local wall-clock time. For
    /// example, 12:00 at offset +02:00 becomes 10:00Z. A time inside a clock-change gap uses the
    /// base offset. Null, unparseable or pre-1900 input is returned unchanged.
    /// </summary>
    internal static string? ToUtcIsoString(string? aa) { if (aa is null || !DateTime.TryParse(aa.TrimEnd('Z'), CultureInfo.InvariantCulture, DateTimeStyles.None, out var ab) || ab.Year < 1900) return aa; ab = DateTime.SpecifyKind(ab, DateTimeKind.Unspecified); TimeSpan ac = localTimeZone.IsInvalidTime(ab) ? localTimeZone.BaseUtcOffset : localTimeZone.GetUtcOffset(ab); return ab.Subtract(ac).ToString("yyyy-MM-dd'T'HH:mm:ss.FFFFFFF'Z'", CultureInfo.InvariantCulture); }
    /// <summary>
    /// The Kind is overwritten as UTC without converting, so a local DateTime is treated as if it
    /// held UTC. Years before 1900 are clamped to 1900-01-01 UTC.
    /// </summary>
    internal static string FormatLocalDateTime(DateTime aa) { if (aa.Year < 1900) aa = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc); DateTime ab = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(aa, DateTimeKind.Utc), localTimeZone); return ab.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture); }
    /// <summary>
    /// Returns null as soon as a step meets a non-object or a missing key. An empty path returns
    /// the starting node.
    /// </summary>
    internal static JsonNode? GetNodeByPath(JsonNode? aa, string[] parts) { foreach (string ad in parts) { if (aa is not JsonObject ae || !ae.TryGetPropertyValue(ad, out aa)) return null; }; return aa; }
}

internal sealed class ParameterDefinition {
    internal ParameterDefinition(string name, string label, bool isRequired, string template, ParameterLocation definition, string sample) {
        Name = name;
        Label = label;
        IsRequired = isRequired;
        Template = template;
        Definition = definition;
        Sample = sample;
    }

    internal string Name { get; }
    internal string Label { get; }
    internal bool IsRequired { get; }
    internal string Template { get; }
    internal ParameterLocation Definition { get; }
    internal string Sample { get; }
    /// <summary>
    /// Any template starting with "{" counts as a placeholder, while only the exact text
    /// "{companyId}" counts as the company placeholder.
    /// </summary>
    internal bool IsPlaceholder => Template.StartsWith("{", StringComparison.Ordinal);
    internal bool IsCompanyPlaceholder => Template == "{companyId}";
}
