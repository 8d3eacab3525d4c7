using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.IonBiz.Errors
{
  /// <summary>
  /// Reads a text member from a scalar token of any kind; a structural token is rejected.
  /// </summary>
  public class ScalarTextSystemTextJsonConverter
    : JsonConverter<string>
  {
    /// <summary>
    /// Reads the text of a scalar.
    /// </summary>
    /// <param name="reader">Reader to consume.</param>
    /// <param name="typeToConvert">Expected type.</param>
    /// <param name="options">Options to apply.</param>
    /// <returns>Text of the scalar.</returns>
    public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      // A JSON null does not reach here because HandleNull is not overridden; the member is simply
      // left null.
      string result = Error2ContainerSystemTextJsonConverter.GetTextOfScalar(ref reader);
      // Only an object or an array gets here, and it fails the whole error answer rather than
      // being dumped as raw text.
      if (result is null)
      {
        throw new JsonException($"A member of the error answer expected to carry a text arrived as {reader.TokenType}.");
      }

      return result;
    }

    /// <summary>
    /// Serialization is not supported.
    /// </summary>
    /// <param name="writer">Writer; ignored.</param>
    /// <param name="value">Value; ignored.</param>
    /// <param name="options">Options; ignored.</param>
    public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
    {
      throw new NotSupportedException();
    }
  }
}
