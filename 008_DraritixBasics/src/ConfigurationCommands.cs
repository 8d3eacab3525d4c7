/*
 * Recognises two command-line flags and writes every declared setting of a root type as one JSON
 * object per line. WritePrintRequired gets its settings from ConfigurationDeclarations.Enumerate
 * and serialises each into its own in-memory UTF-8 buffer. It then decodes that buffer and writes
 * it to the text writer as one line. The "default" field is null, a string or an array depending
 * on the defaults and the property type, and "type" comes from DescribeType.
 */
using System.Text;
using System.Text.Json;

namespace Draritix.Basics;

public static class ConfigurationCommands
{
    public const string ENVIRONMENT_VARIABLE_STARTUP_REPORT_FILE = "DRARITIX_STARTUP_REPORT_FILE";

    public static bool IsPrintRequired(string[] args)
    {
        return HasFlag(args, "print-required");
    }

    public static bool IsCheckConfiguration(string[] args)
    {
        return HasFlag(args, "check-configuration");
    }

    /// <summary>
    /// Emits documented configuration declarations as newline-delimited JSON.
    /// </summary>
    public static void WritePrintRequired(
        TextWriter writer,
        string productName,
        Type rootType,
        string sectionName)
    {
        foreach (ConfigurationDeclaredSetting setting in ConfigurationDeclarations.Enumerate(rootType, sectionName))
        {
            using var stream = new MemoryStream();
            using var json = new Utf8JsonWriter(
                stream,
                new JsonWriterOptions {
                    Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
                });
            json.WriteStartObject();
            json.WriteString("product", productName);
            json.WriteString("section", sectionName);
            json.WriteString("key", setting.Key);
            json.WriteString("environmentVariable", setting.EnvironmentVariable);
            json.WriteBoolean("required", setting.IsRequired);
            // No defaults gives null and one default on a scalar property gives a plain string. A
            // collection property always gets an array, so a List<string> whose only default is
            // "a" writes ["a"].
            if (setting.Defaults.Count == 0)
            {
                json.WriteNull("default");
            }
            else if (setting.Defaults.Count == 1 && !IsCollectionProperty(setting.Property.PropertyType))
            {
                json.WriteString("default", setting.Defaults[0]);
            }
            else
            {
                json.WriteStartArray("default");
                foreach (var value in setting.Defaults)
                {
                    json.WriteStringValue(value);
                }
                json.WriteEndArray();
            }
            json.WriteString("type", DescribeType(setting.Property.PropertyType));
            json.WriteBoolean("secret", setting.IsSecret);
            json.WriteString("availableSince", setting.Documentation?.AvailableSince);
            json.WriteString("description", setting.Documentation?.Description);
            json.WriteEndObject();
            // Flushing before ToArray is needed because Utf8JsonWriter buffers internally. Without
            // indentation the object holds no newlines, so WriteLine keeps it to exactly one line.
            json.Flush();
            writer.WriteLine(Encoding.UTF8.GetString(stream.ToArray()));
        }
    }

    private static bool HasFlag(string[] args, string name)
    {
        // A flag matches "--name" or "/name" in any letter case, and a null args array means no
        // flag.
        return args != null && args.Any(
            (arg) => arg.Equals("--" + name, StringComparison.OrdinalIgnoreCase)
                      || arg.Equals("/" + name, StringComparison.OrdinalIgnoreCase));
    }

    private static bool IsCollectionProperty(Type propertyType)
    {
        // String is excluded because it implements IEnumerable and would otherwise count as a
        // collection.
        return propertyType != typeof(string) && typeof(System.Collections.IEnumerable).IsAssignableFrom(propertyType);
    }

    private static string DescribeType(Type type)
    {
        // Nullable wrappers are removed first, so int? describes as "int32".
        var nonNullableType = Nullable.GetUnderlyingType(type) ?? type;
        if (IsCollectionProperty(nonNullableType))
        {
            var argumentType = nonNullableType.IsGenericType
                ? nonNullableType.GetGenericArguments().FirstOrDefault()
                : null;
            // Only the first generic argument is described, so List<int> gives "list of int32". A
            // non-generic collection falls back to "list of text".
            return "list of " + (argumentType == null ? "text" : DescribeType(argumentType));
        }

        return nonNullableType == typeof(string) ? "text" : nonNullableType.Name.ToLowerInvariant();
    }
}
