/*
 * Converts nullable Elastic APM log levels to and from JSON strings holding the enum member name,
 * reading null or empty strings back as null.
 */
using Elastic.Apm.Logging;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Draritix.Web.Core;


public class STJElasticApmLogLevelConverter : JsonConverter<LogLevel?>
{
  public override LogLevel? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
  {
    var readString = reader.GetString();
    if (string.IsNullOrEmpty(readString))

    {
      return null;
    }
    // The parse is case-sensitive, and a name that matches no member throws ArgumentException.
    return (LogLevel)Enum.Parse(typeof(LogLevel), readString);
  }

  public override void Write(Utf8JsonWriter writer, LogLevel? logLevel, JsonSerializerOptions options)
  {
    if (logLevel.HasValue)
    {
      writer.WriteStringValue(logLevel.ToString());
    }
    else
    {
      writer.WriteNullValue();
    }
  }
}
