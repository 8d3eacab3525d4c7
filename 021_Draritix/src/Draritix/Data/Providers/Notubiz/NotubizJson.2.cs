using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.Notubiz {

  /// <summary>
  /// Reads Notubiz answers in JSON with System.Text.Json and converts their Dutch local times.
  /// </summary>
  public static class NotubizJson
  {
    /// <summary>
    /// Resolved once per process; every conversion in this class uses this zone.
    /// </summary>
    private static readonly TimeZoneInfo netherlandsTimeZone = ResolveNetherlandsTimeZone();

    private static TimeZoneInfo ResolveNetherlandsTimeZone()
    {
      // Resolved once through the runtime's own time zone data. The IANA zone is tried first.
      var ids = new[] { "Europe/Amsterdam", "W. Europe Standard Time" };

      foreach (var id in ids)
      {
        try
        {
          return TimeZoneInfo.FindSystemTimeZoneById(id);
        }
        catch (TimeZoneNotFoundException)
        {
        }
        catch (InvalidTimeZoneException)
        {
        }
      }

      // With neither id known, UTC is used, so local times then pass through without any shift.
      return TimeZoneInfo.Utc;
    }

    /// <summary>The parsed answer, or null when the text is not a JSON document.</summary>
    public static JsonNode TryParse(string text)
    {
      if (string.IsNullOrWhiteSpace(text))
      {
        return null;
      }

      var trimmed = text.TrimStart();

      // Only an object or an array counts as an answer. A bare scalar such as 5 or "x" gives null
      // even though it is valid JSON.
      if (trimmed.Length == 0 || (trimmed[0] != '{' && trimmed[0] != '['))
      {
        return null;
      }

      try
      {
        return JsonNode.Parse(text);
      }
      catch (JsonException)
      {
        return null;
      }
    }

    public static JsonNode Get(JsonNode node, string propertyName)
    {
      if (node is not JsonObject obj)
      {
        return null;
      }

      // Attributes of an element may sit in a shared "@attributes" container that is still keyed
      // by the attribute name, so a property sitting there reads like the element's own property.
      if (obj.TryGetPropertyValue(propertyName, out var own))
      {
        return own;
      }

      // A property of the element's own wins over an attribute of the same name.
      if (obj.TryGetPropertyValue("@attributes", out var attributes) && attributes is JsonObject attrObj
        && attrObj.TryGetPropertyValue(propertyName, out var attributed))
      {
        return attributed;
      }

      return null;
    }

    /// <summary>Traverses a dotted path of property names.</summary>
    public static JsonNode Select(JsonNode node, string path)
    {
      var current = node;

      // A missing step, or a step through a node that is not an object, ends the walk with null.
      foreach (var segment in path.Split('.'))
      {
        current = Get(current, segment);

        if (current == null)
        {
          return null;
        }
      }

      return current;
    }

    public static string GetString(JsonNode node, string propertyName)
    {
      return AsString(Get(node, propertyName));
    }

    /// <summary>An empty but present string counts as absent.</summary>
    public static string GetTrimmed(JsonNode node, string propertyName)
    {
      var value = GetString(node, propertyName)?.Trim();

      return string.IsNullOrEmpty(value) ? null : value;
    }

    public static string AsString(JsonNode node)
    {
      if (node is not JsonValue value)
      {
        return null;
      }

      // Nodes from JsonNode.Parse hold a JsonElement. The branches after this one cover values
      // built in code.
      if (value.TryGetValue<JsonElement>(out var element))
      {
        // Numbers keep their raw text, so 1.50 stays "1.50" and is not reformatted. Null, objects
        // and arrays give null.
        return element.ValueKind switch
        {
          JsonValueKind.String => element.GetString(),
          JsonValueKind.Number => element.GetRawText(),
          JsonValueKind.True => "true",
          JsonValueKind.False => "false",
          _ => null
        };
      }

      if (value.TryGetValue<string>(out var text))
      {
        return text;
      }

      if (value.TryGetValue<bool>(out var boolean))
      {
        return boolean ? "true" : "false";
      }

      return value.ToJsonString().Trim('"');
    }

    public static long? AsLong(JsonNode node)
    {
      var text = AsString(node);

      // Parsed as decimal, so "12.0" and "1e3" read as 12 and 1000. The cast truncates toward
      // zero, so 12.9 gives 12. A value beyond the long range throws OverflowException.
      return decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)
        ? (long?)number
        : null;
    }

    public static long? GetLong(JsonNode node, string propertyName)
    {
      return AsLong(Get(node, propertyName));
    }

    public static decimal? GetDecimal(JsonNode node, string propertyName)
    {
      var text = GetString(node, propertyName);

      return decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)
        ? (decimal?)number
        : null;
    }

    public static bool? GetBool(JsonNode node, string propertyName)
    {
      return AsBool(Get(node, propertyName));
    }

    public static bool? AsBool(JsonNode node)
    {
      // Only exact lower-case "true"/"false" and 1/0 are recognised. "True", "2" or 1.0 give null.
      return AsString(node) switch
      {
        "true" or "1" => true,
        "false" or "0" => false,
        _ => null
      };
    }

    /// <summary>
    /// A single element comes back as an object and a repeated one as an array; both are handed
    /// back as a list.
    /// </summary>
    public static IEnumerable<JsonNode> AsList(JsonNode node)
    {
      // Null array entries are skipped. A scalar or absent node gives an empty list.
      if (node is JsonArray array)
      {
        foreach (var item in array)
        {
          if (item != null)
          {
            yield return item;
          }
        }

        yield break;
      }

      if (node is JsonObject)
      {
        yield return node;
      }
    }

    public static IEnumerable<JsonNode> GetList(JsonNode node, string propertyName)
    {
      return AsList(Get(node, propertyName));
    }

    /// <summary>
    /// The items named elementName inside the wrapper named propertyName, also when the wrapper
    /// itself is repeated.
    /// </summary>
    public static IEnumerable<JsonNode> GetWrappedList(JsonNode node, string propertyName, string elementName)
    {
      var wrapper = Get(node, propertyName);

      // A repeated wrapper comes back as an array; an entry without the item element is taken as
      // the item itself.
      if (wrapper is JsonArray wrappers)
      {
        foreach (var item in AsList(wrappers))
        {
          if (item is JsonObject obj && obj.ContainsKey(elementName))
          {
            foreach (var inner in GetList(item, elementName))
            {
              yield return inner;
            }
          }
          else
          {
            yield return item;
          }
        }

        yield break;
      }

      foreach (var item in GetList(wrapper, elementName))
      {
        yield return item;
      }
    }

    /// <summary>
    /// The value texts of the attributes whose "id" equals the field id.
    /// </summary>
    public static IEnumerable<string> AttributeValues(JsonNode attributes, long fieldId)
    {
      foreach (var attribute in AsList(attributes))
      {
        // Ids compare as numbers, so "7" and 7 both match field 7. An attribute without a readable
        // id never matches.
        if (AsLong(Get(attribute, "id")) != fieldId)
        {
          continue;
        }

        foreach (var text in ValueTexts(Get(attribute, "value")))
        {
          yield return text;
        }
      }
    }

    public static string AttributeValue(JsonNode attributes, long fieldId)
    {
      // The first value text only, or null when the field is absent or has no value.
      foreach (var value in AttributeValues(attributes, fieldId))
      {
        return value;
      }

      return null;
    }

    /// <summary>
    /// A value is a single text or a list of texts; a value that is itself structured is handed
    /// back as JSON text so the caller can traverse it.
    /// </summary>
    public static IEnumerable<string> ValueTexts(JsonNode value)
    {
      if (value is JsonArray array)
      {
        foreach (var item in array)
        {
          // Nested objects and arrays come back as JSON text. Null items are dropped.
          var text = item is JsonObject || item is JsonArray
            ? item.ToJsonString()
            : AsString(item);

          if (text != null)
          {
            yield return text;
          }
        }

        yield break;
      }

      var single = value is JsonObject ? value.ToJsonString() : AsString(value);

      if (single != null)
      {
        yield return single;
      }
    }

    /// <summary>
    /// A Dutch local timestamp as ISO text in UTC; a bare date stays a date.
    /// </summary>
    public static string ToUtcTimestamp(string text)
    {
      var parsed = ToUtcDateTime(text);

      if (!parsed.HasValue)
      {
        return null;
      }

      // A bare date denotes a calendar day, not an instant, and is shown without an hour.
      return text != null && text.Trim().Length <= 10
        ? parsed.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
        : parsed.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
    }

    /// <summary>The UTC instant, or null when a value cannot be interpreted.</summary>
    public static DateTime? ToUtcDateTime(string text)
    {
      if (string.IsNullOrWhiteSpace(text))
      {
        return null;
      }

      var trimmed = text.Trim();

      // Zero dates are treated as absent and give null, not a parse failure or a year-1 value.
      if (trimmed.StartsWith("-0001-", StringComparison.Ordinal) || trimmed.StartsWith("0000-", StringComparison.Ordinal))
      {
        return null;
      }

      if (!DateTime.TryParse(trimmed, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed))
      {
        return null;
      }

      // A bare date names a whole day with no wall-clock hour. Interpreting it as local time and
      // shifting it would move "1 January" onto 31 December, so a day is returned unchanged.
      if (trimmed.Length <= 10)
      {
        return DateTime.SpecifyKind(parsed.Date, DateTimeKind.Unspecified);
      }

      var local = DateTime.SpecifyKind(parsed, DateTimeKind.Unspecified);

      // A local time in the spring-forward gap does not exist; it is moved one hour forward.
      if (netherlandsTimeZone.IsInvalidTime(local))
      {
        // For example, 02:30 on the spring-forward night becomes 03:30 summer time, which is 01:30
        // UTC.
        local = local.AddHours(1);
      }

      // A time in the repeated autumn hour is ambiguous and is converted as standard time. 02:30
      // on that night gives 01:30 UTC.
      return TimeZoneInfo.ConvertTimeToUtc(local, netherlandsTimeZone);
    }

    /// <summary>A UTC instant as Dutch local filter text.</summary>
    public static string ToLocalFilterText(DateTime utc)
    {
      // A value of Local or Unspecified kind is relabelled as UTC without shifting, so the input
      // is always read as UTC.
      return TimeZoneInfo.ConvertTimeFromUtc(
          utc.Kind == DateTimeKind.Utc ? utc : DateTime.SpecifyKind(utc, DateTimeKind.Utc),
          netherlandsTimeZone)
        .ToString(localFilterFormat, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The value is taken as already Dutch local and is only formatted, never converted.
    /// </summary>
    public static string ToLocalFilterTextFromLocal(DateTime local)
    {
      return local.ToString(localFilterFormat, CultureInfo.InvariantCulture);
    }

    public static DateTime ToLocal(DateTime utc)
    {
      // The result has Unspecified kind, so it can go back into a Dutch-zone conversion.
      // ConvertTimeToUtc rejects a Local value paired with another zone.
      return DateTime.SpecifyKind(
        TimeZoneInfo.ConvertTimeFromUtc(
          utc.Kind == DateTimeKind.Utc ? utc : DateTime.SpecifyKind(utc, DateTimeKind.Utc),
          netherlandsTimeZone),
        DateTimeKind.Unspecified);
    }

    private const string localFilterFormat = "yyyy-MM-dd HH:mm:ss";

    private const string utcTimestampFormat = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";

    public static string FromUnixSeconds(long? seconds)
    {
      // Null, zero and negative seconds give null, so 0 never becomes the Unix epoch. 60 gives one
      // minute past the epoch.
      return seconds is not > 0
        ? null
        : DateTimeOffset.FromUnixTimeSeconds(seconds.Value).UtcDateTime.ToString(utcTimestampFormat, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The address with "https://" in front when it has no scheme, and its spaces escaped.
    /// </summary>
    public static string ToAbsoluteUrl(string address)
    {
      if (string.IsNullOrWhiteSpace(address))
      {
        return null;
      }

      var value = address.Trim();

      if (!value.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
        && !value.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
      {
        value = "https://" + value;
      }

      // Only spaces are escaped. Every other character, including an existing %20, passes through
      // as given.
      return value.Replace(" ", "%20");
    }
  }
}
