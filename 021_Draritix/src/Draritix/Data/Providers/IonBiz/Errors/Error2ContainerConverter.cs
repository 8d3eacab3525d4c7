/*
 * Newtonsoft.Json reader for Error2Container that accepts every shape the "error" member takes. An
 * object is deserialized as usual, an array is flattened into one comma-separated message, null or
 * undefined gives null, and any other scalar becomes the message. Writing is disabled.
 */
using System.Globalization;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.IonBiz.Errors;

public class Error2ContainerConverter : JsonConverter
{
    public override bool CanConvert (Type objectType)
    {
        return objectType == typeof(Error2Container);
    }

    public override object ReadJson (JsonReader reader, Type objectType, object? currentValue, JsonSerializer serializer)
    {
        switch (reader.TokenType) {
            case JsonToken.StartObject:
                // Standard object container.
                return serializer.Deserialize<Error2Container>(reader);

            case JsonToken.StartArray:
                // Array of errors; concat to display in a container.
                List<string> components = [];

                // The loop stops at the array's closing token, so an empty array gives an empty
                // message. For example, ["A", 5, null, {"x":1}] gives "A, 5, {"x":1}", and the
                // null is skipped.
                while (reader.Read () && reader.TokenType != JsonToken.EndArray) {
                    if (reader.TokenType == JsonToken.StartObject || reader.TokenType == JsonToken.StartArray) {
                        // The service seems not to return more than plain errors now.
                        using StringWriter sw = new (CultureInfo.InvariantCulture);

                        using (JsonTextWriter jsonWriter = new (sw)) {
                            jsonWriter.Formatting = Formatting.None;
                            // WriteToken consumes the whole nested value, leaving the reader on
                            // its end token so the next Read moves on to the following element.
                            jsonWriter.WriteToken (reader);
                        }

                        components.Add (sw.ToString ());
                    } else if (reader.Value != null) {
                        // Scalars such as strings, numbers and booleans are added as text.
                        components.Add (reader.Value.ToString () ?? string.Empty);
                    }
                }

                return new Error2Container  {
                    Message = string.Join (", ", components)
                };

            case JsonToken.Null:
            case JsonToken.Undefined:
                // Not authorized etc.
                return null;

            default:
                // Plain text.
                string? text = reader.Value?.ToString ();

                return new Error2Container {
                    Message = text
                };
        }
    }

    public override void WriteJson (JsonWriter writer, object? value, JsonSerializer serializer)
    {
        throw new NotSupportedException ();
    }

    /// <summary>
    /// With CanWrite false the serializer writes by default means, so WriteJson is not reached
    /// through it.
    /// </summary>
    public override bool CanRead => true;
    public override bool CanWrite => false;
}
