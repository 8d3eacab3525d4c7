/*
 * Reads a JSON value into a string array, so a field may hold one text or several. The whole token
 * is loaded first and its type picks the case: null stays null, a single string is wrapped, an
 * array is deserialized with the same serializer, and any other token type throws. Writing always
 * throws.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Converter of a text or an array of texts into an array of texts.
/// </summary>
public class StringToArrayOfStringJsonConverter
  : JsonConverter
{
  private static readonly GlobalState globalState = GlobalState.ForAuto(nameof(StringToArrayOfStringJsonConverter), "_owner");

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
      // An empty string still gives a one-element array holding "", not an empty array.
      return new[] { jToken.ToObject<string>() };
    }

    if (jToken.Type == JTokenType.Array)
    {
      return jToken.ToObject<string[]>(serializer);
    }

    // For example, the number 5 fails with "Token type 'Integer' not supported."
    throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr013", $"Token type '{jToken.Type}' not supported.");
  }

  public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
  {
    // This converter only reads.
    throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr014", "Write JSON not supported.");
  }
}
