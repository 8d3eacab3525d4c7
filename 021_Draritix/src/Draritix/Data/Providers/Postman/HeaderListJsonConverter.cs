/*
 * Reads a JSON header field into a HeaderList, accepting either an array of header objects or one
 * string of raw header lines. A JSON null yields null. Any other token kind, and any attempt to
 * write, raises a DraritixSystemException built with the shared static state.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Converter of a header list given as an array of headers or as the raw header text, one "key: value" a line.
/// </summary>
public class HeaderListJsonConverter
  : JsonConverter
{
  private static readonly GlobalState globalState = GlobalState.ForAuto(nameof(HeaderListJsonConverter), "_owner");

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

    // Built before the branches so the array form and the string form fill the same list.
    var headers = new HeaderList();

    if (jToken.Type == JTokenType.Array)
    {
      foreach (var jTokenChild in jToken)
      {
        headers.Add(jTokenChild.ToObject<Header>(serializer)!);
      }

      return headers;
    }

    if (jToken.Type == JTokenType.String)
    {
      foreach (var line in jToken.ToObject<string>()!.Split('\n'))
      {
        // Trim also drops the carriage return of CRLF text, since the split is on line feeds only;
        // blank lines are then skipped.
        var text = line.Trim();

        if (text.Length == 0)
        {
          continue;
        }

        // Only the first colon splits the line, so "Host: a:8080" gives key "Host" and value
        // "a:8080".
        var separator = text.IndexOf(':');

        // A line without a colon, such as "X-Flag", becomes a key with an empty value.
        headers.Add(separator < 0
                    ? new Header { Key = text, Value = "" }
                    : new Header { Key = text.Substring(0, separator).Trim(), Value = text.Substring(separator + 1).Trim() });
      }

      return headers;
    }

    throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr009", $"Token type '{jToken.Type}' not supported.");
  }

  public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
  {
    // This converter only reads.
    throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr010", "Write JSON not supported.");
  }
}
