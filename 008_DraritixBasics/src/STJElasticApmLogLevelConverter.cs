using Elastic.Apm.Logging;

using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Draritix.Basics
{
  /// <summary>
  /// Converter to System.Text.Json from Elastic.Apm.Logging.LogLevel as ranges are not official enumeration values, the built-in converter
  /// cannot be used.
  /// </summary>
  public class STJElasticApmLogLevelConverter : System.Text.Json.Serialization.JsonConverter<LogLevel?>
  {
    /// <inheritdoc />
    public override LogLevel? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      // A JSON null or empty string yields null; an unknown name makes Enum.Parse throw.
      string logLevelText = reader.GetString();
      if (string.IsNullOrEmpty(logLevelText))
      {
        return null;
      }

      return (LogLevel)Enum.Parse(typeof(LogLevel), logLevelText);
    }

    /// <inheritdoc />
    public override void Write(Utf8JsonWriter writer, LogLevel? logLevel, JsonSerializerOptions options)
    {
      if (logLevel.HasValue)
      {
        // Writes the name when it is a defined member, otherwise the number as text, which
        // Enum.Parse also accepts on reading.
        writer.WriteStringValue(logLevel.ToString());
        return;
      }

      writer.WriteNullValue();
    }
  }
}
