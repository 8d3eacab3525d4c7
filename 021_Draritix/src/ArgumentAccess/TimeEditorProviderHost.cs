/*
 * Provides JSON helpers that serialize nodes with relaxed escaping, parse text leniently and read
 * typed values from JsonObject properties, plus a column descriptor. Every typed getter first
 * turns the property into text through GetStringProperty and then parses it, so a number sent as a
 * JSON string reads the same as a bare number.
 */
namespace ArgumentAccess;

internal static class JsonUtility
{
    internal const string MethodGet = "GET";
    internal const string MethodPost = "POST";
    internal const string MethodPatch = "PATCH";
    internal const string MethodPut = "PUT";
    internal const string MethodDelete = "DELETE";

    /// <summary>
    /// UnsafeRelaxedJsonEscaping leaves characters such as &lt;, &gt; and &amp; and non-ASCII
    /// letters unescaped.
    /// </summary>
    private static readonly System.Text.Json.JsonSerializerOptions SerializerOptions = new()
    { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    internal static byte[] SerializeToUtf8Bytes(System.Text.Json.Nodes.JsonNode node) => Draritix.Basics.EncodingUtility.Utf8NoBom.GetBytes(node.ToJsonString(SerializerOptions));

    internal static string SerializeToString(System.Text.Json.Nodes.JsonNode node) => node?.ToJsonString(SerializerOptions);

    internal static System.Text.Json.Nodes.JsonNode ParseJson(string json)
    {
        // Empty or whitespace input and malformed JSON both give null, as does the literal text
        // null.
        if (string.IsNullOrWhiteSpace(json)) return null;
        try
        {
            return System.Text.Json.Nodes.JsonNode.Parse(json ?? string.Empty);
        }
        catch (System.Text.Json.JsonException)
        {
            return null;
        }
    }

    internal static string GetStringProperty(System.Text.Json.Nodes.JsonNode node, string propertyName)
    {
        var value = node is System.Text.Json.Nodes.JsonObject jsonObject && jsonObject.TryGetPropertyValue(propertyName, out var propertyValue) ? propertyValue : null;
        // Nested objects and arrays come back as serialized JSON text; a missing property, a JSON
        // null or a non-object node gives null.
        return value is System.Text.Json.Nodes.JsonObject or System.Text.Json.Nodes.JsonArray ? SerializeToString(value) : GetJsonValueText(value);
    }

    internal static string GetJsonValueText(System.Text.Json.Nodes.JsonNode node)
    {
        if (node is not System.Text.Json.Nodes.JsonValue jsonValue) return null;
        // Values parsed from text are backed by a JsonElement: numbers keep their raw text, so
        // 1.50 stays "1.50", and JSON null yields null. Values built from CLR objects fall through
        // to the string, bool and ToJsonString checks.
        if (jsonValue.TryGetValue<System.Text.Json.JsonElement>(out var element)) return element.ValueKind switch
        {
            System.Text.Json.JsonValueKind.String => element.GetString(),
            System.Text.Json.JsonValueKind.Number => element.GetRawText(),
            System.Text.Json.JsonValueKind.True => "true",
            System.Text.Json.JsonValueKind.False => "false",
            _ => null,
        };
        if (jsonValue.TryGetValue<string>(out var text)) return text;
        if (jsonValue.TryGetValue<bool>(out var flag)) return flag ? "true" : "false";
        return jsonValue.ToJsonString();
    }

    internal static long? GetLongProperty(System.Text.Json.Nodes.JsonNode node, string propertyName)
    {
        var text = GetStringProperty(node, propertyName);
        // The text is parsed as a decimal that may have an exponent, then cast, which truncates
        // toward zero: "12.9" gives 12 and "1e3" gives 1000. A value beyond the long range makes
        // the cast throw OverflowException.
        return text is not null && decimal.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var number)
            ? (long)number
            : null;
    }

    internal static decimal? GetDecimalProperty(System.Text.Json.Nodes.JsonNode node, string propertyName)
    {
        var text = GetStringProperty(node, propertyName);
        return text is not null && decimal.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var number)
            ? number
            : null;
    }

    internal static bool? GetBoolProperty(System.Text.Json.Nodes.JsonNode node, string propertyName)
    {
        var text = GetStringProperty(node, propertyName);
        // Only "true", in any letter case, gives true; any other present text, such as "1" or
        // "yes", gives false.
        return text is not null
            ? string.Equals(text, "true", System.StringComparison.OrdinalIgnoreCase)
            : null;
    }

    internal static System.DateTime? GetDateTimeProperty(System.Text.Json.Nodes.JsonNode node, string propertyName)
    {
        var text = GetStringProperty(node, propertyName);
        // Text without an offset is taken as UTC, and text with an offset is converted, so +02:00
        // moves the time back two hours.
        return text is not null && System.DateTime.TryParse(
            text,
            System.Globalization.CultureInfo.InvariantCulture,
            System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal,
            out var dateTime)
            ? System.DateTime.SpecifyKind(dateTime, System.DateTimeKind.Utc)
            : null;
    }

    /// <summary>
    /// Elements are copied into a new array and are not checked to be objects.
    /// </summary>
    internal static System.Text.Json.Nodes.JsonNode[] GetObjectArrayProperty(System.Text.Json.Nodes.JsonNode node, string propertyName) =>
        node is System.Text.Json.Nodes.JsonObject jsonObject
            && jsonObject.TryGetPropertyValue(propertyName, out var propertyValue)
            && propertyValue is System.Text.Json.Nodes.JsonArray jsonArray
                ? [.. jsonArray]
                : [];

    /// <summary>
    /// Local times are converted first, while Utc and Unspecified values are formatted unchanged;
    /// fractional seconds are dropped.
    /// </summary>
    internal static string FormatIsoUtc(System.DateTime dateTime) => (dateTime.Kind == System.DateTimeKind.Local ? dateTime.ToUniversalTime() : dateTime).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", System.Globalization.CultureInfo.InvariantCulture);
}

/// <summary>
/// By default a column is visible, not a key, writable, and of kind Value0.
/// </summary>
internal sealed class ColumnDefinition(
    string name,
    string label,
    string json,
    bool isVisible = true,
    bool isKey = false,
    bool isReadOnly = false,
    ColumnFlags kind = ColumnFlags.Value0)
{
    internal string Name => name;
    internal string Label => label;
    internal string JsonText => json;
    internal bool IsVisible => isVisible;
    internal bool IsKey => isKey;

    internal bool IsReadOnly => isReadOnly;

    internal ColumnFlags Kind => kind;
}
