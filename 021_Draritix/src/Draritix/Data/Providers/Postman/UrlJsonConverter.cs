/*
 * Reads a URL from JSON in either of two forms. A bare string becomes a Url with only Raw set, and
 * an object is deserialized through the same serializer. Null stays null, and any other token
 * type, such as an array or a number, throws. Writing always throws.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Converter of a URL given as text (kept as the raw URL) or as an object with its parts.
/// </summary>
public class UrlJsonConverter
  : JsonConverter
{
  private static readonly GlobalState globalState = GlobalState.ForAuto(nameof(UrlJsonConverter), "_owner");

  private static ExecutionOptions? executionOptions;

  private static ExecutionOptions DefaultExecutionOptions
  {
    get
    {
      return ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(globalState, ref executionOptions, "_executionOptions");
    }
  }

  public override bool CanConvert(Type objectType)
  {
    return true;
  }

  public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
  {
    var jToken = JToken.Load(reader);

    if (jToken.Type == JTokenType.Null)
    {
      return null;
    }

    if (jToken.Type == JTokenType.String)
    {
      // The text is kept whole: nothing splits it into host, path or query parts, so those members
      // keep their defaults.
      return new Url { Raw = jToken.ToObject<string>() };
    }

    if (jToken.Type == JTokenType.Object)
    {
      // Passing the serializer applies its settings and converters to the nested members too.
      return jToken.ToObject<Url>(serializer);
    }

    throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr011", $"Token type '{jToken.Type}' not supported.");
  }

  public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
  {
    // This converter only reads.
    throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr012", "Write JSON not supported.");
  }
}
