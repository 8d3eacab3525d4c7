using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.OpenBesluitvorming;

/// <summary>
/// Helpers for reading Begin Open Besluitvorming JSON payloads with <see cref="JsonNode"/>.
/// </summary>
public static class OpenBesluitvormingJson
{
    /// <summary>
    /// Microsoft Windows id of the Amsterdam time zone.
    /// </summary>
    private const string AmsterdamTimeZoneWindowsId = "W. Europe Standard Time";

    /// <summary>
    /// Compact timestamp format emitted by the Begin begin-indexer report endpoints.
    /// </summary>
    private const string CompactTimestampFormat = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";

    /// <summary>
    /// Time zone in which the Begin services report timestamps without an offset.
    /// </summary>
    private static readonly TimeZoneInfo _amsterdamTimeZone = _ResolveAmsterdamTimeZone();

    /// <returns>The Amsterdam time zone, or UTC when the running environment publishes no tz database.</returns>
    private static TimeZoneInfo _ResolveAmsterdamTimeZone()
    {
        // The IANA id is tried first and the Windows id second, so lookup works with either kind
        // of time zone data.
        foreach (string candidateId in new[] { "Europe/Amsterdam", AmsterdamTimeZoneWindowsId })
        {
            try
            {
                return TimeZoneInfo.FindSystemTimeZoneById(candidateId);
            }
            catch (Exception exception) when (exception is TimeZoneNotFoundException or InvalidTimeZoneException)
            {
                // No tz data under this id; try the next candidate.
            }
        }

        // With this fallback, offset-less timestamps are treated as UTC instead of Amsterdam time.
        return TimeZoneInfo.Utc;
    }

    /// <summary>
    /// Parses a JSON body into a node, returning null for empty or invalid input.
    /// </summary>
    /// <param name="text">Raw text.</param>
    /// <returns>Parsed node or null.</returns>
    public static JsonNode? TryParse(string? text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return null;
        }

        try
        {
            // The literal JSON null also yields null here.
            return JsonNode.Parse(text);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>
    /// Parses an NDJSON body - one JSON object per line as produced by the Begin report
    /// endpoints - into a sequence of nodes, skipping empty lines.
    /// </summary>
    /// <param name="text">Raw NDJSON text.</param>
    /// <returns>One node per non-empty line.</returns>
    public static IEnumerable<JsonNode> ParseNdjson(string? text)
    {
        if (string.IsNullOrEmpty(text))
        {
            yield break;
        }

        foreach (string line in text.Split('\n'))
        {
            // Stripping the carriage return makes CRLF bodies parse like LF bodies.
            string trimmedLine = line.TrimEnd('\r');

            if (trimmedLine.Length == 0)
            {
                continue;
            }

            // A malformed line throws here, unlike in TryParse, and enumeration stops at that
            // line.
            JsonNode? node = JsonNode.Parse(trimmedLine);

            // Lines holding the JSON literal null are skipped.
            if (node is not null)
            {
                yield return node;
            }
        }
    }

    /// <summary>
    /// Gets a child node from an object node.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="propertyName">Child property name.</param>
    /// <returns>Child node or null.</returns>
    public static JsonNode? Get(JsonNode? node, string propertyName)
    {
        // A null, array or scalar parent yields null, so chained lookups never throw.
        if (node is not JsonObject jsonObject)
        {
            return null;
        }

        // An explicit JSON null is treated the same as a missing property.
        return jsonObject.TryGetPropertyValue(propertyName, out JsonNode? value)
            ? value
            : null;
    }

    /// <summary>
    /// Gets a scalar child value as a string rendition.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="propertyName">Child property name.</param>
    /// <returns>String rendition or null.</returns>
    public static string? GetString(JsonNode? node, string propertyName)
    {
        return AsString(Get(node, propertyName));
    }

    /// <summary>
    /// Renders a JSON value as an invariant string; objects and arrays render as null.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <returns>String rendition or null.</returns>
    public static string? AsString(JsonNode? node)
    {
        if (node is not JsonValue jsonValue)
        {
            return null;
        }

        // Parsed values wrap a JsonElement. Numbers keep their raw text, so 1.50 stays "1.50" and
        // large integers lose no digits.
        if (jsonValue.TryGetValue(out JsonElement element))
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

        // Values built in code hold CLR values instead of a JsonElement.
        if (jsonValue.TryGetValue(out string? stringValue))
        {
            return stringValue;
        }

        if (jsonValue.TryGetValue(out bool boolValue))
        {
            return boolValue ? "true" : "false";
        }

        // Any other CLR value falls back to its JSON text, e.g. the number 5 becomes "5".
        return jsonValue.ToJsonString();
    }

    /// <summary>
    /// Gets a scalar child value as an integer.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="propertyName">Child property name.</param>
    /// <returns>Integer value or null.</returns>
    public static long? GetLong(JsonNode? node, string propertyName)
    {
        string? value = GetString(node, propertyName);

        // Parsing through decimal accepts forms like "3.0" and "1e3". The cast truncates toward
        // zero, so "2.9" gives 2 and "-2.9" gives -2.
        return value is not null && decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal numericValue)
            ? (long)numericValue
            : null;
    }

    /// <summary>
    /// Gets a scalar child value as a decimal.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="propertyName">Child property name.</param>
    /// <returns>Decimal value or null.</returns>
    public static decimal? GetDecimal(JsonNode? node, string propertyName)
    {
        string? value = GetString(node, propertyName);

        // NumberStyles.Float accepts no thousands separator, so "1,5" gives null.
        return value is not null && decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal numericValue)
            ? numericValue
            : null;
    }

    /// <summary>
    /// Gets a scalar child value as a boolean.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="propertyName">Child property name.</param>
    /// <returns>Boolean value or null.</returns>
    public static bool? GetBool(JsonNode? node, string propertyName)
    {
        string? value = GetString(node, propertyName);

        // Only lowercase true and false match, which is how AsString renders JSON booleans. The
        // string "True" gives null.
        return value switch
        {
            "true" => true,
            "false" => false,
            _ => null,
        };
    }

    /// <summary>
    /// Gets a child array node, returning an empty array when the child is absent or not an array.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="propertyName">Child property name.</param>
    /// <returns>Array node.</returns>
    public static JsonArray GetArray(JsonNode? node, string propertyName)
    {
        // Returning a fresh empty array lets callers enumerate without checking for null.
        return Get(node, propertyName) as JsonArray ?? new JsonArray();
    }

    /// <summary>
    /// Gets a timestamp as a UTC timestamp string.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="propertyName">Child property name.</param>
    /// <returns>Timestamp string or null.</returns>
    public static string? GetUtcTimestamp(JsonNode? node, string propertyName)
    {
        return ToUtcTimestamp(GetString(node, propertyName));
    }

    /// <summary>
    /// Normalizes a Begin timestamp rendition to a UTC timestamp string in the begin-indexer
    /// report format. Offset-aware values are converted exactly; offset-less values are
    /// interpreted in Amsterdam time, the time zone in which the Begin services report
    /// timestamps without an offset. Date-only values are returned as a date.
    /// </summary>
    /// <param name="text">Timestamp rendition.</param>
    /// <returns>UTC timestamp string or null.</returns>
    public static string? ToUtcTimestamp(string? text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return null;
        }

        // The match ignores case, so a lowercase z also counts as UTC.
        bool hasUtcSuffix = text.EndsWith("Z", StringComparison.OrdinalIgnoreCase);
        // The last '+' or '-' is taken as the offset sign, but it may also be a date dash.
        int offsetSignPosition = hasUtcSuffix ? -1 : Math.Max(text.LastIndexOf('+'), text.LastIndexOf('-'));
        // Position > 10 excludes the dashes at index 4 and 7 of yyyy-MM-dd. Length > 19 requires
        // text beyond yyyy-MM-ddTHH:mm:ss. For example, yyyy-MM-ddTHH:mm:ss+01:00 is 25 characters
        // with '+' at index 19, so it counts as an offset.
        bool hasOffset = hasUtcSuffix || (text.Length > 19 && offsetSignPosition > 10);

        if (hasOffset)
        {
            // Output is always UTC with millisecond precision and a Z suffix. Unparsable text
            // gives null.
            return DateTimeOffset.TryParse(
                text,
                CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal,
                out DateTimeOffset offsetAwareDateTime)
                    ? offsetAwareDateTime.UtcDateTime.ToString(CompactTimestampFormat, CultureInfo.InvariantCulture)
                    : null;
        }

        if (!DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime localDateTime))
        {
            return null;
        }

        // Text of up to 10 characters is treated as a date only and gets no zone conversion, so it
        // never shifts to a neighbouring day.
        if (text.Length <= 10)
        {
            return localDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        // ConvertTimeToUtc throws when the kind is Local or Utc and the source zone differs, so
        // the kind is cleared first.
        DateTime unspecifiedLocalDateTime = DateTime.SpecifyKind(localDateTime, DateTimeKind.Unspecified);

        // ConvertTimeToUtc throws on a time that does not exist. For example, 02:30 in the gap
        // becomes 03:30, which converts to 01:30Z.
        if (_amsterdamTimeZone.IsInvalidTime(unspecifiedLocalDateTime))
        {
            // DST spring-forward gap: the value does not exist in Amsterdam; shift past the gap.
            unspecifiedLocalDateTime = unspecifiedLocalDateTime.AddHours(1);
        }

        // An ambiguous autumn time is converted as standard time.
        return TimeZoneInfo.ConvertTimeToUtc(unspecifiedLocalDateTime, _amsterdamTimeZone)
            .ToString(CompactTimestampFormat, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Renders an array of scalar or <c>name</c>-bearing object entries as a comma-separated string.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="propertyName">Child property name.</param>
    /// <returns>Comma-separated string or null.</returns>
    public static string? GetCommaSeparated(JsonNode? node, string propertyName)
    {
        JsonArray array = GetArray(node, propertyName);

        // An absent or empty array gives null, not an empty string.
        if (array.Count == 0)
        {
            return null;
        }

        var builder = new StringBuilder();

        foreach (JsonNode? element in array)
        {
            // Objects contribute name, falling back to id. For example, ["a", {"name":"b"},
            // {"id":"7"}, {}] gives "a, b, 7".
            string? text = element is JsonObject elementObject
                ? GetString(elementObject, "name") ?? GetString(elementObject, "id")
                : AsString(element);

            if (string.IsNullOrEmpty(text))
            {
                continue;
            }

            if (builder.Length > 0)
            {
                builder.Append(", ");
            }

            builder.Append(text);
        }

        // When every entry was skipped, the result is null rather than an empty string.
        return builder.Length == 0 ? null : builder.ToString();
    }

    /// <summary>
    /// Gets a child node rendered as compact JSON text.
    /// </summary>
    /// <param name="node">Parent node.</param>
    /// <param name="propertyName">Child property name.</param>
    /// <returns>JSON text or null.</returns>
    public static string? GetJsonText(JsonNode? node, string propertyName)
    {
        // Both an absent property and an explicit null give null. Strings come back with their
        // JSON quotes.
        return Get(node, propertyName)?.ToJsonString();
    }
}
