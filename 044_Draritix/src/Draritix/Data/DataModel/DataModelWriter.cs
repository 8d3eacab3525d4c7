/*
 * Puts a JSON data-model tree into a fixed order and renders it as text with leading commas and
 * CRLF line ends. FormatModel and FormatBundle pass the tree to Normalize, which builds a
 * reordered copy. In that copy, object members come in DataModelFormat's priority order and arrays
 * are sorted. Write then renders the copy. A Query object's "key" column list is resolved by
 * ResolveKey and handed down to its "values" child, so the rows sort by those columns. The public
 * helpers below read scalar text, booleans, numbers and position-ordered column names from nodes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Draritix.Data.DataModel;

/// <summary>
/// Writes a canonical JSON node as Draritix-style JSON:
/// each member on its own line with a leading comma,
/// nested containers appear on new lines at increasing depth, <c>null</c> literal.
/// </summary>
public static class DataModelWriter
{
  /// <summary>
  /// Every line ends with CRLF whatever the platform, so the same model always gives the same
  /// bytes.
  /// </summary>
  private const string Eol = "\r\n";

  /// <summary>
  /// Serializes a normalized data model document as Draritix-style JSON text.
  /// </summary>
  public static string FormatModel(JsonNode model)
  {
    return Write(Normalize(model, DataModelFormat.Kind.Model));
  }

  /// <summary>
  /// Serializes a normalized data model bundle document (array of environment documents) as Draritix-style JSON text.
  /// </summary>
  public static string FormatBundle(JsonNode bundle)
  {
    return Write(Normalize(bundle, DataModelFormat.Kind.Bundle));
  }

  internal static JsonNode Normalize(JsonNode? node, DataModelFormat.Kind format)
  {
    return Normalize(node, format, null);
  }

  private static JsonNode Normalize(JsonNode? node, DataModelFormat.Kind format, IReadOnlyList<string>? recordKey)
  {
    if (node is JsonObject o)
    {
      var result = new JsonObject();

      // Hash-format objects are deep-cloned with their members in their own order and are not
      // recursed into, so arrays nested inside them stay unsorted.
      if (format == DataModelFormat.Kind.Hash)
      {
        foreach (var pair in o)
          result[pair.Key] = pair.Value?.DeepClone();

        return result;
      }

      foreach (string key in OrderedProperties(o, format))
      {
        var child = o[key];
        var childFormat = DataModelFormat.ChildOf(format, key);

        IReadOnlyList<string>? childRecordKey = null;

        // Only a Query object's "values" member gets a record key, taken from its sibling "key".
        // If "key" is absent or not an array, ResolveKey returns an empty list and the rows keep
        // their input order.
        if (format == DataModelFormat.Kind.Query
         && key == "values")
          childRecordKey = ResolveKey(o["key"]);

        result[key] = Normalize(child, childFormat, childRecordKey);
      }

      return result;
    }

    if (node is JsonArray array)
    {
      var items = new List<JsonNode?>(array.Count);

      // Elements are normalized with the array's own format and no record key.
      foreach (var item in array)
        items.Add(Normalize(item, format));

      IEnumerable<JsonNode?> ordered;

      if (format == DataModelFormat.Kind.Hash)
      {
        // Rows are compared column by column with ordinal comparison. OrderBy is stable, so rows
        // with equal keys keep their input order.
        ordered = recordKey is { Count: > 0 }
          ? items.OrderBy(element => KeyValues(element, recordKey), RecordKeyComparer.Instance)
          : items;
      }
      else
      {
        // The second sort on the full JSON text breaks ties between elements with the same sort
        // key. For example, the string "1" and the number 1 both have the sort key 1, and the
        // string comes first because '"' (0x22) is below '1' (0x31).
        ordered = items
          .OrderBy(x => RecordSortKey(x), StringComparer.Ordinal)
          .ThenBy(x => x?.ToJsonString() ?? "null", StringComparer.Ordinal);
      }

      var result = new JsonArray();

      foreach (var item in ordered)
        result.Add(item);

      return result;
    }

    // Scalars are deep-cloned and a null node stays null.
    return node?.DeepClone();
  }

  /// <summary>
  /// Priority keys come first, in the priority list's order, and only if the object has them. All
  /// other members follow in the object's own order.
  /// </summary>
  private static List<string> OrderedProperties(JsonObject o, DataModelFormat.Kind format)
  {
    var result = new List<string>(o.Count);
    var priority = DataModelFormat.PriorityKeys(format);

    if (priority != null)
    {
      foreach (string key in priority)
      {
        if (o.ContainsKey(key))
          result.Add(key);
      }
    }

    foreach (var pair in o)
    {
      if (priority == null
       || System.Array.IndexOf(priority, pair.Key) < 0)
        result.Add(pair.Key);
    }

    return result;
  }

  /// <summary>
  /// Each entry is either an object with a string "name" and an optional string "position", or a
  /// plain string; any other entry is skipped. An entry without a position gets its 1-based ordinal
  /// as four digits. Positions are compared as strings, so an explicit "1" sorts after a generated
  /// "0002", and "10" sorts before "9".
  /// </summary>
  internal static IReadOnlyList<string> ResolveKey(JsonNode? key)
  {
    var names = new List<(string Position, string Name)>();

    if (key is JsonArray arr)
    {
      int ordinal = 0;

      foreach (var entry in arr)
      {
        // The ordinal counts every entry, including skipped ones, so the generated positions match
        // the array indexes.
        ordinal++;

        if (entry is JsonObject keyElement)
        {
          string? name = ScalarText(keyElement["name"]);

          if (name != null)
          {
            names.Add((
                Position: ScalarText(keyElement["position"])
                  ?? ordinal.ToString("D4", CultureInfo.InvariantCulture),
              Name: name));

            continue;
          }
        }

        string? plain = ScalarText(entry);

        if (plain != null)
          names.Add((Position: ordinal.ToString("D4", CultureInfo.InvariantCulture), Name: plain));
      }
    }

    return names.OrderBy(item => item.Position, StringComparer.Ordinal)
                .Select(item => item.Name)
                .ToList();
  }

  /// <summary>
  /// The sort key is the value of the first StableRecordKeys member the object has. Objects with
  /// none of those members, and arrays, get a U+FFFF prefix, so they sort after every key that does
  /// not itself begin with that character.
  /// </summary>
  internal static string RecordSortKey(JsonNode? element)
  {
    if (element is JsonObject o)
    {
      foreach (string recordKey in DataModelFormat.StableRecordKeys)
      {
        if (o.TryGetPropertyValue(recordKey, out var value))
          return ScalarSortText(value);
      }

      return "\uFFFF" + o.ToJsonString();
    }

    if (element is JsonArray)
      return "\uFFFF" + element.ToJsonString();

    return ScalarSortText(element);
  }

  /// <summary>
  /// A row that is not an object, or that lacks a column, gives "" for that column, the same as a
  /// null value, so such rows sort first.
  /// </summary>
  private static string[] KeyValues(JsonNode? row, IReadOnlyList<string> recordKey)
  {
    var result = new string[recordKey.Count];

    for (int index = 0; index < recordKey.Count; index++)
    {
      result[index] = row is JsonObject o && o.TryGetPropertyValue(recordKey[index], out var value)
        ? ScalarSortText(value)
        : "";
    }

    return result;
  }

  /// <summary>
  /// Strings are returned without their quotes and other values as their JSON text, so the string
  /// "true" and the boolean true give the same sort text.
  /// </summary>
  private static string ScalarSortText(JsonNode? value)
  {
    if (value == null)
      return "";

    if (value is JsonValue jv && jv.GetValueKind() == JsonValueKind.String)
      return jv.GetValue<string>();

    return value.ToJsonString();
  }

  /// <summary>
  /// Only JSON strings count, so in ResolveKey a numeric position is ignored (the ordinal is used
  /// instead) and an entry with a numeric name is skipped.
  /// </summary>
  internal static string? ScalarText(JsonNode? node)
  {
    if (node is JsonValue jv && jv.GetValueKind() == JsonValueKind.String)
      return jv.GetValue<string>();

    return null;
  }

  /// <summary>
  /// Serializes a JSON value in Draritix style with deterministic layout.
  /// </summary>
  public static string Write(JsonNode? node)
  {
    var sb = new StringBuilder();

    WriteValue(sb, node, 0);

    sb.Append(Eol);

    return sb.ToString();
  }

  private static void WriteValue(StringBuilder sb, JsonNode? node, int indent)
  {
    // Containers start each of their lines with this pad. Scalars passed in directly get it once.
    string pad = new string(' ', indent);

    switch (node)
    {
      // For example, {"a":1,"b":{"c":2}} at indent 0 is written as the lines '{ "a": 1', ', "b":',
      // '  { "c": 2', '  }', '}'.
      case JsonObject obj when obj.Count > 0:
      {
        bool first = true;

        foreach (var pair in obj)
        {
          sb.Append(pad);
          sb.Append(first ? "{ " : ", ");

          WriteString(sb, pair.Key);
          sb.Append(':');

          if (IsContainer(pair.Value))
          {
            sb.Append(Eol);
            WriteValue(sb, pair.Value, indent + 2);
          }
          else
          {
            sb.Append(' ');
            WriteCompact(sb, pair.Value);
          }

          sb.Append(Eol);
          first = false;
        }

        sb.Append(pad);
        sb.Append('}');
        break;
      }

      case JsonArray arr when arr.Count > 0:
      {
        bool first = true;

        foreach (var item in arr)
        {
          sb.Append(pad);
          sb.Append(first ? "[ " : ", ");

          if (IsContainer(item))
          {
            var nested = new StringBuilder();
            WriteValue(nested, item, indent + 2);

            // The nested container is written at indent + 2 and its leading pad is then cut off.
            // This lets it start right after the two-character "[ " or ", ", in line with its own
            // later lines. The cut is right only because a non-empty container always begins with
            // exactly that pad.
            sb.Append(nested.ToString(), indent + 2, nested.Length - indent - 2);
          }
          else
          {
            WriteCompact(sb, item);
          }

          sb.Append(Eol);
          first = false;
        }

        sb.Append(pad);
        sb.Append(']');
        break;
      }

      default:
        sb.Append(pad);
        WriteCompact(sb, node);
        break;
    }
  }

  /// <summary>
  /// Empty objects and arrays are not containers here; they are written inline as {} or [].
  /// </summary>
  private static bool IsContainer(JsonNode? node)
  {
    return node is JsonObject o && o.Count > 0
        || node is JsonArray a && a.Count > 0;
  }

  /// <summary>
  /// Writes a node on a single line. Within the layout it is reached only for scalars and empty
  /// containers, but it handles nesting at any depth.
  /// </summary>
  private static void WriteCompact(StringBuilder sb, JsonNode? node)
  {
    switch (node)
    {
      case null:
        sb.Append("null");
        break;

      case JsonObject obj:
      {
        if (obj.Count == 0)
        {
          sb.Append("{}");
          break;
        }

        sb.Append("{ ");

        bool first = true;

        foreach (var pair in obj)
        {
          if (!first)
            sb.Append(", ");

          WriteString(sb, pair.Key);
          sb.Append(": ");
          WriteCompact(sb, pair.Value);

          first = false;
        }

        sb.Append(" }");
        break;
      }

      case JsonArray arr:
      {
        if (arr.Count == 0)
        {
          sb.Append("[]");
          break;
        }

        sb.Append("[ ");

        bool first = true;

        foreach (var item in arr)
        {
          if (!first)
            sb.Append(", ");

          WriteCompact(sb, item);

          first = false;
        }

        sb.Append(" ]");
        break;
      }

      case JsonValue value:
        if (value.GetValueKind() == JsonValueKind.String)
        {
          WriteString(sb, value.GetValue<string>());
        }
        else
        {
          sb.Append(value.ToJsonString());
        }

        break;
    }
  }

  private static void WriteString(StringBuilder sb, string value)
  {
    sb.Append('"');

    foreach (char ch in value)
    {
      switch (ch)
      {
        case '"':
          sb.Append("\\\"");
          break;

        case '\\':
          sb.Append("\\\\");
          break;

        case '\n':
          sb.Append("\\n");
          break;

        case '\r':
          sb.Append("\\r");
          break;

        case '\t':
          sb.Append("\\t");
          break;

        case '\b':
          sb.Append("\\b");
          break;

        case '\f':
          sb.Append("\\f");
          break;

        default:
          if (ch < 0x20)
          {
            sb.Append("\\u");
            sb.Append(((int)ch).ToString("x4", CultureInfo.InvariantCulture));
          }
          else
          {
            sb.Append(ch);
          }

          break;
      }
    }

    sb.Append('"');
  }

  /// <summary>
  /// The text of a value: a string as it is, a number or boolean as its JSON text; null for a JSON null, an
  /// absent member, an object or an array.
  /// </summary>
  public static string? Text(JsonNode? node)
  {
    if (node is not JsonValue value)
      return null;

    return value.GetValueKind() switch
    {
      JsonValueKind.String => value.GetValue<string>(),
      JsonValueKind.Number or JsonValueKind.True or JsonValueKind.False => value.ToJsonString(),
      _ => null
    };
  }

  /// <summary>
  /// This and each alias below it return exactly what Text returns.
  /// </summary>
  public static string? AsString(JsonNode? node) => Text(node);

  public static string? OptionalName(JsonNode? node) => Text(node);

  public static string? ReadString(JsonNode? node) => Text(node);

  public static string? GetText(JsonNode? node) => Text(node);

  public static string? TextOf(JsonNode? node) => Text(node);

  public static string? S(JsonNode? node) => Text(node);

  public static string? String(JsonNode? node) => Text(node);

  public static string? GetString(JsonNode? node) => Text(node);

  /// <summary>The text of a scalar value, as <see cref="Text"/>.</summary>
  public static string? AsScalarText(this JsonValue? value) => Text(value);

  /// <summary>A JSON boolean; null for anything else.</summary>
  public static bool? Logical(this JsonNode? node)
  {
    return node is JsonValue value && value.GetValueKind() is JsonValueKind.True or JsonValueKind.False
      ? value.GetValueKind() == JsonValueKind.True
      : null;
  }

  /// <summary>A JSON number; null for anything else.</summary>
  public static decimal? Number(this JsonNode? node)
  {
    // Parsing the JSON text with the invariant culture and NumberStyles.Float accepts exponent
    // forms, so 1e3 gives 1000. A number outside decimal's range fails TryParse and gives null.
    return node is JsonValue value && value.GetValueKind() == JsonValueKind.Number
        && decimal.TryParse(value.ToJsonString(), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal number)
      ? number
      : null;
  }

  /// <summary>A JSON number that is a whole number within the range of an int; null for anything else.</summary>
  public static int? Whole(JsonNode? node)
  {
    // For example, 3.0 gives 3, while 3.5 and 2147483648 give null.
    return node.Number() is { } number && number == decimal.Truncate(number) && number is >= int.MinValue and <= int.MaxValue
      ? (int)number
      : null;
  }

  /// <summary>
  /// The names of a list of column references, in the order of their positions; see <see cref="ResolveKey"/>.
  /// </summary>
  public static IReadOnlyList<string> Names(JsonNode? columns) => ResolveKey(columns);

  /// <summary>
  /// Same result as Names.
  /// </summary>
  public static IReadOnlyList<string> GetNames(JsonNode? columns) => ResolveKey(columns);

  /// <summary>
  /// The elements of a list of column references in the order of their positions: of an object its name, of
  /// anything else the element itself.
  /// </summary>
  public static IEnumerable<JsonNode?> Array(JsonNode? columns)
  {
    if (columns is not JsonArray array)
      return [];

    // Unlike ResolveKey, entries of any kind are kept: an object without "name" is returned as it
    // is, and an object whose "name" is JSON null yields null. A position is used only if it is a
    // string; otherwise the 1-based four-digit ordinal is used.
    return array.Select((entry, index) => (Entry: entry is JsonObject o && o.ContainsKey("name") ? o["name"] : entry,
                                           Position: entry is JsonObject p ? ScalarText(p["position"]) : null,
                                           Ordinal: (index + 1).ToString("D4", CultureInfo.InvariantCulture)))
                .OrderBy(item => item.Position ?? item.Ordinal, StringComparer.Ordinal)
                .Select(item => item.Entry);
  }

  /// <summary>
  /// Compares record-key arrays element by element with ordinal comparison. If one is a prefix of
  /// the other, the shorter sorts first. KeyValues always returns arrays with one entry per key
  /// column, so that length check only decides between arrays of different lengths.
  /// </summary>
  private sealed class RecordKeyComparer : IComparer<string[]>
  {
    public static readonly RecordKeyComparer Instance = new();

    public int Compare(string[]? x, string[]? y)
    {
      // A null array sorts before any non-null array, and two nulls are equal.
      if (x == null || y == null)
        return x == null ? (y == null ? 0 : -1) : 1;

      for (int index = 0; index < x.Length && index < y.Length; index++)
      {
        int cmp = string.CompareOrdinal(x[index], y[index]);

        if (cmp != 0)
          return cmp;
      }

      return x.Length.CompareTo(y.Length);
    }
  }
}
