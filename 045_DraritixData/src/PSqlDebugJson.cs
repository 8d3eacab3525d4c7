namespace Draritix.Data;

using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// System.Text.Json settings for the debug wire format.
/// </summary>
public static class PSqlDebugJson
{
    /// <summary>
    /// Both option sets are built once and shared; changing one after first use throws, because
    /// System.Text.Json locks options once they have been used.
    /// </summary>
    public static JsonSerializerOptions Options { get; } = Create(indent: false);

    public static JsonSerializerOptions IndentedOptions { get; } = Create(indent: true);

    /// <summary>
    /// Both sets use camelCase names, leave null properties out and write enums as camelCase
    /// strings, so renaming a C# member or enum value changes the wire format.
    /// </summary>
    private static JsonSerializerOptions Create(bool indent)
    {
        JsonSerializerOptions result = new()
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase
            , DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
            , WriteIndented = indent
        };

        // Only the indented set relaxes escaping, so compact output still escapes non-ascii and
        // HTML-sensitive characters.
        if (indent)
        {
            // Relaxed escaping keeps non-ascii source text readable on disk.
            result.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
        }

        result.Converters.Add(new JsonStringEnumConverter(JsonNamingPolicy.CamelCase));

        return result;
    }

    /// <summary>
    /// This always uses the compact options; indented output must pass IndentedOptions to
    /// JsonSerializer itself.
    /// </summary>
    public static string Serialize<T>(T value)
    {
        return JsonSerializer.Serialize(value, Options);
    }

    /// <summary>
    /// Throws a <see cref="JsonException"/> if the text holds no value.
    /// </summary>
    public static T Deserialize<T>(string json)
    {
        T? result = JsonSerializer.Deserialize<T>(json, Options);

        // The literal text null deserializes to a null reference for class types, and this turns
        // it into an error; malformed text already throws inside JsonSerializer.
        if (result is null)
        {
            throw new JsonException($"No {typeof(T).Name} in the JSON.");
        }

        return result;
    }
}
