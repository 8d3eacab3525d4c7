using System;
using System.Buffers;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.IonBiz.Errors
{
  /// <summary>
  /// Conversion of the error container, which can arrive as an object, as an array of errors
  /// or as a scalar.
  /// </summary>
  public class Error2ContainerSystemTextJsonConverter
    : JsonConverter<Error2Container>
  {
    /// <summary>
    /// Reads the error container.
    /// </summary>
    /// <param name="reader">Reader to consume.</param>
    /// <param name="typeToConvert">Expected type.</param>
    /// <param name="options">Options to apply.</param>
    /// <returns>Error container, or null for a JSON null.</returns>
    public override Error2Container Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      JsonTokenType tokenType = reader.TokenType;

      switch (tokenType)
      {
        case JsonTokenType.StartObject:
          // The object form binds normally; Deserialize consumes through EndObject, which
          // satisfies the converter's rule to end on the value's last token.
          return JsonSerializer.Deserialize<Error2Container>(ref reader, options);
        case JsonTokenType.StartArray:
          {
            // Iterate the array directly instead of deserializing it as a string list because the
            // entries may themselves be objects; dump each as it stands.
            var contents = new List<string>();

            // The loop ends with the reader on EndArray, the array's last token, as
            // System.Text.Json requires of a converter.
            while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
            {
              if (reader.TokenType == JsonTokenType.StartObject ||
                  reader.TokenType == JsonTokenType.StartArray)
              {
                using JsonDocument document = JsonDocument.ParseValue(ref reader);
                // ParseValue consumes the nested value up to its closing token; the raw text keeps
                // its original spacing and escaping. The document is disposed because it holds
                // pooled memory.
                contents.Add(document.RootElement.GetRawText());
              }
              else
              {
                string contentText = GetTextOfScalar(ref reader);
                // A null entry gives no text and is skipped, so ["a", null, 3] gives "a, 3".
                if (contentText is not null)
                {
                  contents.Add(contentText);
                }
              }
            }

            // An empty array yields an empty message, not null.
            return new Error2Container
                     {
                       Message = String.Join(", ", contents)
                     };
          }
        case JsonTokenType.Null:
          return null;
      }

      // A scalar; use its text as the message.
      string message = GetTextOfScalar(ref reader);

      return new Error2Container
               {
                 Message = message
               };
    }

    /// <summary>
    /// Serialization is not supported.
    /// </summary>
    /// <param name="writer">Writer; ignored.</param>
    /// <param name="value">Value; ignored.</param>
    /// <param name="options">Options; ignored.</param>
    public override void Write(Utf8JsonWriter writer, Error2Container value, JsonSerializerOptions options)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Reads the text of a scalar token, whether its value is held in
    /// <see cref="Utf8JsonReader.ValueSequence"/> or in <see cref="Utf8JsonReader.ValueSpan"/>.
    /// </summary>
    /// <param name="reader">Reader positioned on a scalar token.</param>
    /// <returns>Text of the scalar, or null when the token is not a scalar.</returns>
    internal static string GetTextOfScalar(ref Utf8JsonReader reader)
    {
      switch (reader.TokenType)
      {
        case JsonTokenType.String:
          return reader.GetString();
        case JsonTokenType.Number:
        case JsonTokenType.True:
        case JsonTokenType.False:
          // Numbers and booleans keep their raw JSON text, so 1.50 stays "1.50" and true stays
          // "true". ValueSpan is empty when the token is held in a multi-segment sequence, hence
          // the check.
          byte[] spanBytes = reader.HasValueSequence
                               ? reader.ValueSequence
                                       .ToArray()
                               : reader.ValueSpan
                                       .ToArray();

          return Encoding.UTF8.GetString(spanBytes);
      }

      // Null, comments and structural tokens have no scalar text.
      return null;
    }
  }
}
