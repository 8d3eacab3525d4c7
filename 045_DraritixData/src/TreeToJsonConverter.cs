using System.Collections;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data;

/// <summary>
/// Converter between the tree with key-values to JSON.
/// </summary>
public class TreeToJsonConverter : JsonConverter
{
  private readonly GlobalState _owner;
  private readonly ExecutionOptions _executionOptions;

  /// <summary>
  /// Constructor.
  /// </summary>
  public TreeToJsonConverter(GlobalState owner, ExecutionOptions executionOptions)
  {
    this._owner = owner;
    this._executionOptions = executionOptions;
  }

  /// <summary>
  /// Defines the allowed types for this converter.
  /// </summary>
  /// <param name="objectType">Any object type.</param>
  /// <returns>Can convert.</returns>
  public override bool CanConvert(Type objectType)
  {
    if (typeof(ITree).IsAssignableFrom(objectType))
    {
      return true;
    }

    if (typeof(IEnumerable<ITree>).IsAssignableFrom(objectType))
    {
      return true;
    }

    return false;
  }

  /// <summary>
  /// Read a value.
  /// </summary>
  /// <param name="reader">JSON Reader.</param>
  /// <param name="objectType">Type of node.</param>
  /// <param name="existingValue">Already existing value.</param>
  /// <param name="serializer">JSON Serializer.</param>
  /// <returns>Not used/supported/.</returns>
  public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
  {
    // Reading is not supported; any JSON handed to this converter deserializes to null.
    return null;
  }

  /// <summary>
  /// Write a value.
  /// </summary>
  /// <param name="writer">JSON Writer.</param>
  /// <param name="value">Value to write.</param>
  /// <param name="serializer">JSON Serializer.</param>
  public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
  {
    if (value is ITree tree)
    {
      var key = tree.Key?.ToString();
      var localValue = tree.Value;

      if (!string.IsNullOrEmpty(key))
      {
        writer.WritePropertyName(key);
      }

      // A node without children is written as a plain value, or serialized whole when it holds a
      // list or array.
      if (tree.Items is null || !tree.Items.Any())
      {
        if (localValue is IEnumerable<ITree>)
        {
          serializer.Serialize(writer, localValue);
          return;
        }

        if (localValue is Array)
        {
          serializer.Serialize(writer, localValue);
          return;
        }

        if (localValue is IEnumerable and not string)
        {
          serializer.Serialize(writer, localValue);
          return;
        }

        writer.WriteValue(localValue);
        return;
      }

      writer.WriteStartObject();

      // Each child is serialized through the serializer, which calls back into this converter, so
      // the child writes its own property name inside this object.
      foreach (var keyValue in tree.Items)
      {
        serializer.Serialize(writer, keyValue.Value);
      }

      writer.WriteEndObject();
      return;
    }

    if (value is IEnumerable<ITree> list)
    {
      writer.WriteStartArray();

      foreach (var nVal in list)
      {
        writer.WriteStartObject();

        // Items is assumed non-null for every element of a list; an element without items throws
        // here.
        foreach (var keyValue in nVal.Items!)
        {
          var key = DataBasicUtility.ConvertToString(this._owner, this._executionOptions, keyValue.Key);
          var localValue = keyValue.Value;

          // Entries whose key converts to an empty string are skipped, since a JSON object
          // property needs a name.
          if (!string.IsNullOrEmpty(key))
          {
            writer.WritePropertyAndValue(key, localValue!.Value, serializer);
          }
        }

        writer.WriteEndObject();
      }

      writer.WriteEndArray();
    }
  }
}
