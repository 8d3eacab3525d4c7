/*
 * System.Text.Json converter that reads values typed as object into plain .NET values instead of
 * raw JSON elements: booleans, null, strings and the narrowest fitting number. Arrays and objects
 * come back as cloned JsonElement trees. Only reading is supported. The owner and execution
 * options are kept solely to build the exception that Write throws.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

public class ObjectDeserializer : JsonConverter<object>
{
  private readonly GlobalState _owner;
  private readonly ExecutionOptions _executionOptions;

  /// <summary>
  /// Object deserializer
  /// </summary>
  public ObjectDeserializer(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    _owner = owner;
    _executionOptions = executionOptions;
  }

  /// <summary>
  /// Reads a value.
  /// </summary>
  public override object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
  {
    switch (reader.TokenType)
    {
      case JsonTokenType.False:
        return BoxedValues.Of(reader.GetBoolean());
      case JsonTokenType.Null:
        return null;
      case JsonTokenType.Number:
        // Tries the narrowest number type first: 42 becomes int, 3000000000 exceeds int and
        // becomes long, and 1.5 fails both integer reads and becomes double.
        if (reader.TryGetInt32(out int intValue))
        {
          return BoxedValues.Of(intValue);
        }
        else if (reader.TryGetInt64(out long longValue))
        {
          return BoxedValues.Of(longValue);
        }
        else if (reader.TryGetDouble(out double doubleValue))
        {
          return BoxedValues.Of(doubleValue);
        }
        break;
      case JsonTokenType.String:
        return reader.GetString();
      case JsonTokenType.True:
        return BoxedValues.Of(reader.GetBoolean());
    }

    // Arrays, objects and any number the reads above reject are parsed whole, which moves the
    // reader past the value; Clone keeps the element usable on its own after parsing.
    return JsonDocument.ParseValue(ref reader).RootElement.Clone();
  }

  /// <summary>
  /// Writes a value.
  /// </summary>
  public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
  {
    throw new DraritixSystemException(
      _owner,
      _executionOptions,
      "itgenodr033", // Not available.
      "Not available."
    );
  }
}
