using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared;

/// <summary>
/// Serializes (read-only) primitive values.
/// </summary>
class PrimitiveJsonConverter : JsonConverter
{
  /// <summary>
  /// CanConvert needs an exact type match, so only these types use this converter.
  /// </summary>
  private static readonly Type[]
    SupportedTypes = new Type[]
    {
      typeof(string), typeof(short), typeof(int), typeof(long), typeof(short?), typeof(int?), typeof(long?),
      typeof(object[])
    };

  /// <summary>
  /// True when this converter can read JSON.
  /// </summary>
  public override bool CanRead { get { return true; } }

  /// <summary>
  /// True when this converter can write JSON.
  /// </summary>
  public override bool CanWrite { get { return false; } }

  /// <summary>
  /// Determines whether the type can be converted.
  /// </summary>
  /// <param name="objectType">Type to check.</param>
  /// <returns>True when the type is supported.</returns>
  public override bool CanConvert(Type objectType)
  {
    return SupportedTypes.Contains(objectType);
  }

  /// <summary>
  /// Reads it.
  /// </summary>
  public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
  {
    {
      // A JSON false becomes null for every supported type. A JSON true is returned later as a
      // bool.
      var
        result = reader.Value;

      if (result is bool b)
      {
        if (!b)
        {
          return null;
        }
      }
    }

    {
      // Newtonsoft reads JSON integers as long, so they are narrowed here with a plain cast. In an
      // unchecked context 4294967297 becomes 1 for int.
      if (reader.TokenType == JsonToken.Integer)
      {
        var result = reader.Value;

        if (result is long num)
        {
          if (objectType == typeof(int) || objectType == typeof(int?))
          {
            return (int)num;
          }
        }
      }
    }

    {
      if (reader.TokenType == JsonToken.Integer)
      {
        var result = reader.Value;

        if (result is long num)
        {
          if (objectType == typeof(short) || objectType == typeof(short?))
          {
            return (short)num;
          }
        }
      }
    }

    {
      // Collects each element's raw Value into an object[]. An empty array gives an empty array,
      // and the reader is left on EndArray as the serializer expects.
      if (reader.TokenType == JsonToken.StartArray)
      {
        reader.Read();

        List<object>
          l = new List<object>();

        while (reader.TokenType != JsonToken.EndArray)
        {
          l.Add(reader.Value);
          reader.Read();
          // We have to read it again to be compatible with the default reader. It
          // will then advance to the new value or returning a end of collection.
        }

        return l.ToArray();
      }
    }

    // Anything else is returned as read, e.g. a long for long targets, a string, or true.
    switch (reader.TokenType)
    {
      default:
        return reader.Value;
    }
  }

  /// <summary>
  /// Write it.
  /// </summary>
  public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
  {
    // The serializer never calls this because CanWrite is false.
    throw new DraritixSystemException(
      GlobalState.ForMethod("WriteJson"),
      null,
      "itgenojr001",
      "Not available.");
  }
}
