/*
 * Turns a JSON value that is either a plain string or an object with content, type and version
 * fields into a Description, and refuses to write. ReadJson loads the whole token and returns null
 * for JSON null. A string becomes the Content alone, an object has its three fields copied across,
 * and any other token type throws a DraritixSystemException. Every error is built from the
 * class-level globalState and DefaultExecutionOptions.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Hybrid converter of string or complex type.
/// </summary>
public class DescriptionConverter
  : JsonConverter
{
  private static readonly GlobalState globalState = GlobalState.ForAuto(nameof(DescriptionConverter), "_owner");

  /// <summary>
  /// Passed by reference to GetDefaultExecutionOptionsWithoutWaiting in DefaultExecutionOptions,
  /// and used nowhere else in this class.
  /// </summary>
  private static ExecutionOptions? executionOptions;

  private static ExecutionOptions DefaultExecutionOptions
  {
    get
    {
      return ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(globalState, ref executionOptions, "_executionOptions");
    }
  }

  /// <summary>
  /// Returns true for every type, so the converter should only be applied to members that hold a
  /// description.
  /// </summary>
  public override bool CanConvert(Type objectType)
  {
    return true;
  }

  public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
  {
    // Loading the full token consumes the value from the reader, so its shape can be tested before
    // choosing a branch.
    var jToken = JToken.Load(reader);

    if (jToken.Type == JTokenType.Null)
    {
      return null;
    }

    Description? description;

    if (jToken.Type == JTokenType.String)
    {
      description = new Description
        {
          Content = jToken.ToObject<string>()
        };
    }
    else if (jToken.Type == JTokenType.Object)
    {
      // A missing key gives null through the ?. operator, so {"content":"x"} yields Content "x"
      // with Type and Version left null.
      var content = jToken["content"]?.ToObject<string>();
      var type = jToken["type"]?.ToObject<string>();
      var version = jToken["version"]?.ToObject<string>();

      description = new Description
        {
          Content = content,
          Type = type,
          Version = version,
        };
    }
    else
    {
      // Numbers, booleans and arrays reach this branch.
      throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr019", "Unsupported condition.");
    }

    return description;
  }

  public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
  {
    // The converter is read-only, and any attempt to serialize through it fails here.
    throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr005", "Write JSON not supported.");
  }
}
