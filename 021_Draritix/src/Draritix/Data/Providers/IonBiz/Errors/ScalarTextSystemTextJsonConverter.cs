using System.Text.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.IonBiz.Errors;

/// <summary>
/// Any scalar to text (number, boolean, string), error when the member is not a scalar.
/// </summary>
public class ScalarTextSystemTextJsonConverter : JsonConverter<string>
{
    public override string Read (ref Utf8JsonReader reader,
                                 Type typeToConvert,
                                 JsonSerializerOptions options)
    {
        // JSON null never reaches Read because HandleNull stays false for string, so a null member
        // stays null.
        string? text = Error2ContainerSystemTextJsonConverter.GetTextOfScalar (ref reader);

        if (text == null) {
            // Objects and arrays fail the whole deserialization instead of being skipped.
            throw new JsonException ($"A member of the error answer expected to carry a text arrived as {reader.TokenType}.");
        }

        return text;
    }

    public override void Write (Utf8JsonWriter writer, string value, JsonSerializerOptions options)
    {
        throw new NotSupportedException ();
    }
}
