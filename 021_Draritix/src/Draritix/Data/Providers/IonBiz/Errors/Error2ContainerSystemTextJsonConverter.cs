using System.Buffers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.IonBiz.Errors;

/// <summary>
/// System.Text.Json equivalent of <see cref="Error2ContainerConverter"/>. Container object,
/// array of errors (components concatenated as "A, B") or any scalar turned into a container.
/// </summary>
public class Error2ContainerSystemTextJsonConverter : JsonConverter<Error2Container>
{
    public override Error2Container Read (ref Utf8JsonReader reader,
                                          Type typeToConvert,
                                          JsonSerializerOptions options)
    {
        switch (reader.TokenType) {
            case JsonTokenType.StartObject:
                // Standard object container.
                return JsonSerializer.Deserialize<Error2Container> (ref reader, options);

            case JsonTokenType.StartArray:
                // Array of errors; concat to display in a container.
                List<string> components = [];

                // The loop stops on EndArray because a converter must leave the reader on the last
                // token of its value.
                while (reader.Read () && reader.TokenType != JsonTokenType.EndArray) {
                    if (reader.TokenType == JsonTokenType.StartObject ||
                        reader.TokenType == JsonTokenType.StartArray) {
                        // The service seems not to return more than plain errors now.
                        using JsonDocument document = JsonDocument.ParseValue (ref reader);
                        components.Add (document.RootElement.GetRawText ());
                    } else {
                        // Null entries give null and are skipped, so ["A", null, 5] gives "A, 5".
                        string? componentText = GetTextOfScalar (ref reader);

                        if (componentText != null) {
                            components.Add (componentText);
                        }
                    }
                }

                return new Error2Container {
                    Message = string.Join (", ", components)
                };

            case JsonTokenType.Null:
                // Null value.
                return null;

            default:
                // Plain text.
                string? text = GetTextOfScalar (ref reader);

                return new Error2Container {
                    Message = text
                };
        }
    }

    public override void Write (Utf8JsonWriter writer, Error2Container value, JsonSerializerOptions options)
    {
        // Serializing a non-null container with System.Text.Json therefore throws.
        throw new NotSupportedException ();
    }

    // Text of the current scalar token; null when the token is not a scalar (reader is not advanced).
    internal static string? GetTextOfScalar (ref Utf8JsonReader reader)
    {
        if (reader.TokenType == JsonTokenType.String) {
            return reader.GetString ();
        }

        if (reader.TokenType is JsonTokenType.Number or
                               JsonTokenType.True or
                               JsonTokenType.False) {
            // Number and boolean: raw JSON text.
            byte[] utf8Raw = reader.HasValueSequence
                                 ? reader.ValueSequence.ToArray ()
                                 : reader.ValueSpan.ToArray ();

            return Encoding.UTF8.GetString (utf8Raw);
        }

        return null;
    }
}
