using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Converter of a request given as a URL text (a GET of that raw URL; an empty text gives no request) or as an object.
/// </summary>
public class RequestJsonConverter
  : JsonConverter
{
  private static readonly GlobalState globalState = GlobalState.ForAuto(nameof(RequestJsonConverter), "_owner");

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
      var url = jToken.ToObject<string>();

      return string.IsNullOrEmpty(url) ? null : new Request { Url = new Url { Raw = url }, Method = "GET" };
    }

    return jToken.ToObject<Request>(serializer);
  }

  public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
  {
    // This converter only reads.
    throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr017", "Write JSON not supported.");
  }
}
