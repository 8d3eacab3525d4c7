/*
 * Reads the JSON form parameters of a request body into a FormParameter array, using each
 * element's type field to pick the concrete class. A JSON null yields null, and an array yields
 * one parameter per element. Any other token kind, an unknown type, or any attempt to write raises
 * a DraritixSystemException. The static state and cached execution options are shared by all
 * instances and are used only to build those exceptions.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Converter of the form parameters of a body: each element becomes a text or file parameter by its "type" (text when absent).
/// </summary>
public class FormParameterJsonConverter
  : JsonConverter
{
  private static readonly GlobalState globalState = GlobalState.ForAuto(nameof(FormParameterJsonConverter), "_owner");

  /// <summary>
  /// Starts null; the getter below passes it by reference so the options are cached here.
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
  /// Accepts any type, so the place where the converter is registered decides which members it
  /// reads.
  /// </summary>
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

    if (jToken.Type == JTokenType.Array)
    {
      var formParameters = new System.Collections.Generic.List<FormParameter>();

      foreach (var jTokenChild in jToken)
      {
        // A missing type and a JSON-null type both give null and fall back to text; for example,
        // an element with only key and value becomes a TextFormParameter.
        var type = jTokenChild["type"]?.ToObject<string>();

        switch (type ?? FormParameterTypes.Text)
        {
          case FormParameterTypes.Text:
            formParameters.Add(jTokenChild.ToObject<TextFormParameter>(serializer)!);
            break;
          case FormParameterTypes.File:
            formParameters.Add(jTokenChild.ToObject<FileFormParameter>(serializer)!);
            break;
          default:
            // An unknown type stops the whole read, so no partial array is returned.
            throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr006", $"Form parameter type '{type}' not supported.");
        }
      }

      return formParameters.ToArray();
    }

    throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr007", $"Token type '{jToken.Type}' not supported.");
  }

  public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
  {
    // This converter only reads.
    throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr008", "Write JSON not supported.");
  }
}
