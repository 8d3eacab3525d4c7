/*
 * Reads loosely shaped Notubiz JSON and converts its dates and addresses. Every lookup goes
 * through Get, which falls back to the "@attributes" object, so callers see attribute values and
 * element values alike. AsString then turns any scalar into text, and the numeric, boolean and
 * list helpers all build on it. AsList merges properties that hold one object or an array into a
 * single sequence, which GetWrappedList and AttributeValues rely on. The date helpers read local
 * wall-clock text in the Amsterdam zone, held in a shared static field, and produce UTC; they also
 * turn UTC back into local text for filters.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.Notubiz;

public static class NotubizJson
{
    private const string TimestampFormat = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";
    private const string LocalFilterFormat = "yyyy-MM-dd HH:mm:ss";
    private const string AttributesPropertyName = "@attributes";
    private const string ZeroDatePrefix = "-0001-";

    /// <summary>
    /// Resolved once per process, and every date conversion below uses it.
    /// </summary>
    private static readonly TimeZoneInfo Amsterdam = ResolveAmsterdam();

    /// <summary>
    /// Tries the IANA id first and then the Windows id, so it resolves on either kind of host. If
    /// neither is found, UTC is used and every local/UTC conversion leaves the clock time
    /// unchanged.
    /// </summary>
    private static TimeZoneInfo ResolveAmsterdam()
    {
        foreach (var id in new[] { "Europe/Amsterdam", "W. Europe Standard Time" })
        {
            try
            {
                return TimeZoneInfo.FindSystemTimeZoneById(id);
            }
            catch (TimeZoneNotFoundException)
            {
            }
            catch (InvalidTimeZoneException)
            {
            }
        }

        return TimeZoneInfo.Utc;
    }

    /// <summary>
    /// Returns null instead of throwing in three cases: blank text, text that doesn't start with an
    /// object or array (such as a bare number), and malformed JSON.
    /// </summary>
    public static JsonNode? TryParse(string? text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return null;
        }

        var first = text.TrimStart();
        if (first.Length == 0 || (first[0] != '{' && first[0] != '['))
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

    public static JsonNode? Get(JsonNode? node, string propertyName)
    {
        if (node is not JsonObject jsonObject)
        {
            return null;
        }

        if (jsonObject.TryGetPropertyValue(propertyName, out var direct))
        {
            return direct;
        }

        if (jsonObject.TryGetPropertyValue("@attributes", out var attributes) &&
            attributes is JsonObject attributesObject &&
            attributesObject.TryGetPropertyValue(propertyName, out var attribute))
        {
            return attribute;
        }

        return null;
    }

    /// <summary>
    /// Walks a dot-separated path with Get at each step, for example "pagination.total_results". A
    /// missing step gives null, and names that contain dots can't be reached.
    /// </summary>
    public static JsonNode? Select(JsonNode? node, string path)
    {
        var current = node;
        foreach (var part in path.Split('.'))
        {
            current = Get(current, part);
            if (current == null)
            {
                return null;
            }
        }

        return current;
    }

    public static string? GetString(JsonNode? node, string propertyName) => AsString(Get(node, propertyName));

    /// <summary>
    /// Empty or whitespace-only values come back as null, so callers need only a null check.
    /// </summary>
    public static string? GetTrimmed(JsonNode? node, string propertyName)
    {
        var s = GetString(node, propertyName)?.Trim();
        return string.IsNullOrEmpty(s) ? null : s;
    }

    /// <summary>
    /// Parsed documents hold values backed by JsonElement, and these are handled by kind. Numbers
    /// keep their raw text, so "1.50" stays "1.50", while JSON null, objects and arrays give null.
    /// The later branches cover values created in code rather than parsed.
    /// </summary>
    public static string? AsString(JsonNode? node)
    {
        if (node is not JsonValue value)
        {
            return null;
        }

        if (value.TryGetValue<JsonElement>(out var element))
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

        if (value.TryGetValue<string>(out var text))
        {
            return text;
        }

        if (value.TryGetValue<bool>(out var boolean))
        {
            return boolean ? "true" : "false";
        }

        return value.ToJsonString().Trim('"');
    }

    /// <summary>
    /// Parses through decimal, so numbers given as strings, with a fraction or with an exponent
    /// still work. The cast truncates toward zero: "12.9" gives 12 and "-1.5" gives -1. A value
    /// beyond the long range makes the cast throw OverflowException.
    /// </summary>
    public static long? AsLong(JsonNode? node)
    {
        var text = AsString(node);
        return text != null && decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)
            ? (long)number
            : null;
    }

    public static long? GetLong(JsonNode? node, string propertyName) => AsLong(Get(node, propertyName));

    public static decimal? GetDecimal(JsonNode? node, string propertyName)
    {
        var text = GetString(node, propertyName);
        return text != null && decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)
            ? number
            : null;
    }

    public static bool? GetBool(JsonNode? node, string propertyName) => AsBool(Get(node, propertyName));

    /// <summary>
    /// Matches the flattened text exactly and case-sensitively. true, "1" or 1 give true; "True",
    /// "yes" or "1.0" give null.
    /// </summary>
    public static bool? AsBool(JsonNode? node)
    {
        return AsString(node) switch
        {
            "true" or "1" => true,
            "false" or "0" => false,
            _ => null
        };
    }

    /// <summary>
    /// Arrays yield their non-null elements, a lone object yields itself, and scalars or null yield
    /// nothing.
    /// </summary>
    public static IEnumerable<JsonNode> AsList(JsonNode? node)
    {
        if (node is JsonArray array)
        {
            foreach (var element in array)
            {
                if (element != null)
                {
                    yield return element;
                }
            }
        }
        else if (node is JsonObject)
        {
            yield return node;
        }
    }

    public static IEnumerable<JsonNode> GetList(JsonNode? node, string propertyName) => AsList(Get(node, propertyName));

    /// <summary>
    /// Accepts both wrapper shapes. If the property is an array, each element that has elementName
    /// is unwrapped and the rest pass through unchanged, so {"items":[{"item":a},b]} yields a then
    /// b. Otherwise the property is read as an object that holds elementName, so
    /// {"items":{"item":[a,b]}} yields a and b.
    /// </summary>
    public static IEnumerable<JsonNode> GetWrappedList(JsonNode? node, string propertyName, string elementName)
    {
        var value = Get(node, propertyName);
        if (value is JsonArray array)
        {
            foreach (var element in AsList(array))
            {
                if (element is JsonObject jsonObject && jsonObject.ContainsKey(elementName))
                {
                    foreach (var nested in GetList(element, elementName))
                    {
                        yield return nested;
                    }
                }
                else
                {
                    yield return element;
                }
            }
        }
        else
        {
            foreach (var element in GetList(value, elementName))
            {
                yield return element;
            }
        }
    }

    /// <summary>
    /// Compares ids numerically through AsLong, so "12" and 12 both match field 12. Every entry
    /// with that id contributes its values, in document order.
    /// </summary>
    public static IEnumerable<string> AttributeValues(JsonNode? attributes, long fieldId)
    {
        foreach (var attribute in AsList(attributes))
        {
            if (AsLong(Get(attribute, "id")) == fieldId)
            {
                foreach (var text in ValueTexts(Get(attribute, "value")))
                {
                    yield return text;
                }
            }
        }
    }

    public static string? AttributeValue(JsonNode? attributes, long fieldId) =>
        AttributeValues(attributes, fieldId).FirstOrDefault();

    /// <summary>
    /// Objects and arrays are returned as their JSON text instead of being dropped, and JSON nulls
    /// are skipped.
    /// </summary>
    public static IEnumerable<string> ValueTexts(JsonNode? value)
    {
        if (value is JsonArray array)
        {
            foreach (var element in array)
            {
                var text = element is JsonObject or JsonArray ? element.ToJsonString() : AsString(element);
                if (text != null)
                {
                    yield return text;
                }
            }
        }
        else
        {
            var text = value is JsonObject ? value.ToJsonString() : AsString(value);
            if (text != null)
            {
                yield return text;
            }
        }
    }

    /// <summary>
    /// Input of ten characters or fewer is treated as a bare date and returned as "yyyy-MM-dd" with
    /// no zone shift. Longer input becomes a UTC timestamp with milliseconds and a Z suffix.
    /// </summary>
    public static string? ToUtcTimestamp(string? text)
    {
        var value = ToUtcDateTime(text);
        if (value == null)
        {
            return null;
        }

        var trimmed = text?.Trim();
        var isDateOnly = trimmed != null && trimmed.Length <= 10;
        return isDateOnly
            ? value.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
            : value.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
    }

    public static DateTime? ToUtcDateTime(string? text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return null;
        }

        var trimmed = text.Trim();
        // Zero-date placeholders count as no value.
        if (trimmed.StartsWith(ZeroDatePrefix, StringComparison.Ordinal) ||
            trimmed.StartsWith("0000-", StringComparison.Ordinal))
        {
            return null;
        }

        if (!DateTime.TryParse(trimmed, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed))
        {
            return null;
        }

        // Ten characters fit "yyyy-MM-dd", so such input keeps only the calendar date, with
        // Unspecified kind and no zone conversion.
        if (trimmed.Length <= 10)
        {
            return DateTime.SpecifyKind(parsed.Date, DateTimeKind.Unspecified);
        }

        // The kind must be Unspecified so that ConvertTimeToUtc takes the value as Amsterdam
        // wall-clock time.
        var local = DateTime.SpecifyKind(parsed, DateTimeKind.Unspecified);
        if (Amsterdam.IsInvalidTime(local))
        {
            // Spring-forward gap, e.g. 02:30 when the clock jumps 02:00 → 03:00.
            local = local.AddHours(1);
        }

        // For example, 2024-07-01 12:00:00 in summer time (UTC+2) gives 10:00 UTC. A time inside
        // the gap, such as 2024-03-31 02:30, has been moved to 03:30 and gives 01:30 UTC.
        return TimeZoneInfo.ConvertTimeToUtc(local, Amsterdam);
    }

    /// <summary>
    /// Formats an internal UTC instant as the local wall clock expected by Notubiz <c>date_from</c> / <c>date_to</c>.
    /// </summary>
    public static string ToLocalFilterText(DateTime utc)
    {
        // A value not marked Utc is relabelled as UTC without shifting its ticks, so Local or
        // Unspecified input is taken as already being UTC. For example, 2024-01-15 09:00Z becomes
        // "2024-01-15 10:00:00" in winter time.
        var source = utc.Kind == DateTimeKind.Utc ? utc : DateTime.SpecifyKind(utc, DateTimeKind.Utc);
        var local = TimeZoneInfo.ConvertTimeFromUtc(source, Amsterdam);
        return local.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Formats a local wall clock value directly as a Notubiz <c>date_from</c> / <c>date_to</c> bound.
    /// </summary>
    public static string ToLocalFilterTextFromLocal(DateTime local)
    {
        // No zone conversion is done; the value's own digits are formatted as they are.
        return local.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Returns the local wall clock portion of an internal UTC instant for SQL query generation.
    /// </summary>
    public static DateTime ToLocal(DateTime utc)
    {
        // Uses the same relabelling as ToLocalFilterText. The result is marked Unspecified so it
        // isn't taken for server-local or UTC time.
        var source = utc.Kind == DateTimeKind.Utc ? utc : DateTime.SpecifyKind(utc, DateTimeKind.Utc);
        return DateTime.SpecifyKind(TimeZoneInfo.ConvertTimeFromUtc(source, Amsterdam), DateTimeKind.Unspecified);
    }

    /// <summary>
    /// Zero or negative seconds give null. For example, 86400 gives "1970-01-02T00:00:00.000Z".
    /// </summary>
    public static string? FromUnixSeconds(long? seconds)
    {
        return seconds is null or <= 0
            ? null
            : DateTimeOffset.FromUnixTimeSeconds(seconds.Value).UtcDateTime.ToString(
                "yyyy-MM-dd'T'HH:mm:ss.fff'Z'",
                CultureInfo.InvariantCulture);
    }

    public static string? ToAbsoluteUrl(string? address)
    {
        if (string.IsNullOrWhiteSpace(address))
        {
            return null;
        }

        var trimmed = address.Trim();
        if (!trimmed.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
            !trimmed.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            trimmed = "https://" + trimmed;
        }

        return trimmed.Replace(" ", "%20");
    }
}
