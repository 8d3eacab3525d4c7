using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Draritix.Data.Providers.IonBiz.Errors
{
  /// <summary>
  /// Newtonsoft converter for <see cref="Error2Container"/>; the <c>Json.NET</c> counterpart
  /// of <see cref="Error2ContainerSystemTextJsonConverter"/>.
  /// </summary>
  public class Error2ContainerConverter
    : JsonConverter
  {
    /// <summary>
    /// Indicates whether this converter handles reading.
    /// </summary>
    public override bool CanRead
    {
      get { return true; }
    }

    /// <summary>
    /// Indicates whether this converter handles writing.
    /// </summary>
    public override bool CanWrite
    {
      get { return false; }
    }

    /// <summary>
    /// Returns whether the converter can handle target type.
    /// </summary>
    /// <param name="objectType">Type of object to convert.</param>
    /// <returns>True when this converter handles target type.</returns>
    public override bool CanConvert(Type objectType)
    {
      return objectType == typeof(Error2Container);
    }

    /// <summary>
    /// Reads an error container.
    /// </summary>
    /// <param name="reader">Reader to consume.</param>
    /// <param name="objectType">Expected type.</param>
    /// <param name="currentValue">Existing value; has no meaning here.</param>
    /// <param name="serializer">Serializer to use.</param>
    /// <returns>Error container, or null for a JSON null or undefined.</returns>
    public override object ReadJson(JsonReader reader, Type objectType, object currentValue, JsonSerializer serializer)
    {
      JsonToken tokenType = reader.TokenType;

      switch (tokenType)
      {
        case JsonToken.StartObject:
          // The object form binds its members through the serializer, which leaves the reader on
          // the closing EndObject as Json.NET expects of a converter.
          return serializer.Deserialize<Error2Container>(reader);
        case JsonToken.StartArray:
          {
            // Join the entries of the array into one message; nested entries are written as raw JSON.
            var contents = new List<string>();

            // Stopping on EndArray leaves the reader on the array's last token, so the caller's
            // next Read moves past the whole value.
            while (reader.Read() && reader.TokenType != JsonToken.EndArray)
            {
              if (reader.TokenType == JsonToken.StartObject ||
                  reader.TokenType == JsonToken.StartArray)
              {
                using (var writer = new StringWriter(CultureInfo.InvariantCulture))
                {
                  using (var jsonWriter = new JsonTextWriter(writer))
                  {
                    jsonWriter.Formatting = Formatting.None;
                    // WriteToken copies the whole nested value and advances the reader to its
                    // closing token, so the loop does not read into the nested entries.
                    jsonWriter.WriteToken(reader);
                  }

                  contents.Add(writer.ToString());
                }
              }
              else if (reader.Value is not null)
              {
                // Null entries are dropped, so ["a", null, 3] gives "a, 3".
                contents.Add(reader.Value.ToString() ?? String.Empty);
              }
            }

            // An empty array yields an empty message, not null.
            return new Error2Container
            {
              Message = String.Join(", ", contents)
            };
          }
        case JsonToken.Null:
        // A JSON undefined is treated like null, so the member stays null.
        case JsonToken.Undefined:
          return null;
      }

      // Any other token is a scalar; its .NET value is printed, so 404 gives "404" and true gives
      // "True".
      string message = reader.Value?.ToString();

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
    /// <param name="serializer">Serializer; ignored.</param>
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      throw new NotSupportedException();
    }
  }
}
