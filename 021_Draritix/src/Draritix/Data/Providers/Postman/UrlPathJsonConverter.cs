/*
 * Reads a URL path into a UrlPathList from either a single string or an array whose entries are
 * strings or segment objects. Null stays null, other token types throw, and any write throws.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Converter of a URL path given as text or as an array of segments, each text or an object with type and value.
/// </summary>
public class UrlPathJsonConverter
  : JsonConverter
{
  private static readonly GlobalState globalState = GlobalState.ForAuto(nameof(UrlPathJsonConverter), "_owner");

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

    // The list is created before the type checks so both accepted forms fill the same instance,
    // and an empty array returns an empty list rather than null.
    var urlPath = new UrlPathList();

    if (jToken.Type == JTokenType.String)
    {
      // The whole text becomes one segment without splitting on '/', so "a/b" gives one part whose
      // value is "a/b".
      urlPath.Add(new UrlPathPart { Value = jToken.ToObject<string>() });

      return urlPath;
    }

    if (jToken.Type == JTokenType.Array)
    {
      foreach (var jTokenChild in jToken)
      {
        // Entries keep their order. A string entry sets only Value, and any other entry is
        // deserialized as a UrlPathPart with the same serializer, so one array may mix both kinds.
        urlPath.Add(jTokenChild.Type == JTokenType.String
                    ? new UrlPathPart { Value = jTokenChild.ToObject<string>() }
                    : jTokenChild.ToObject<UrlPathPart>(serializer)!);
      }

      return urlPath;
    }

    throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr015", $"Token type '{jToken.Type}' not supported.");
  }

  public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
  {
    // This converter only reads.
    throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr016", "Write JSON not supported.");
  }
}
