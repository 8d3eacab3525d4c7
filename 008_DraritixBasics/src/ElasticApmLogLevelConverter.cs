using Elastic.Apm.Logging;

using Newtonsoft.Json;

using System;

namespace Draritix.Basics;

/// <summary>
/// Converter to Newtonsoft.Json from Elastic.Apm.Logging.LogLevel as ranges are not official enumeration values, the
/// built-in converter cannot be used.
/// </summary>
public class ElasticApmLogLevelConverter : JsonConverter
{
  public override bool CanConvert(Type objectType)
  {
    return typeof(LogLevel).IsAssignableFrom(objectType);
  }

  /// <summary>
  /// An empty or null string gives null; any other text that is not a LogLevel name makes
  /// Enum.Parse throw.
  /// </summary>
  public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
  {
    var logLevelText = reader.Value as string;

    if (string.IsNullOrEmpty(logLevelText))
    {
      return null;
    }

    return Enum.Parse(typeof(LogLevel), logLevelText);
  }

  public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
  {
    // Values that are not a LogLevel write nothing.
    if (value is LogLevel logLevel)
    {
      writer.WriteValue(logLevel.ToString());
    }
  }
}
