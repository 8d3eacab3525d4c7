using System.Text.Json;
using System.Text.Json.Serialization;

namespace Draritix.Web.Core;

/// <summary>
/// DateTime converter to UTC
/// Should we want a custom format, we have a choice of changing only one of reading or writing to/from a different type, e.g. string.
/// 
/// Handles null values (which might be entered in input controls) by not converting.
/// </summary>
public class STJDateTimeConverter : JsonConverter<DateTime?>
{
    public override DateTime? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // GetString also returns null for a JSON null token, which lands in the null branch.
        string? textValue = reader.GetString();

        return string.IsNullOrEmpty(textValue)
            ? null
            : DateTime.Parse(textValue).ToUniversalTime();
    }

    public override void Write(Utf8JsonWriter writer, DateTime? value, JsonSerializerOptions options)
    {
        if (value.HasValue)
        {
            // A value of Unspecified kind is treated as local time by ToUniversalTime.
            writer.WriteStringValue(value.Value.ToUniversalTime());
        }
        else
        {
            writer.WriteNullValue();
        }
    }
}
