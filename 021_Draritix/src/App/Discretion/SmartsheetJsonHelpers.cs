namespace App.Discretion
{
 using System;
 using System.Globalization;
 using System.Linq;
 using System.Text;
 using System.Text.Json;
 using System.Text.Json.Nodes;

 /// <summary>
 ///   Small HTTP and JSON primitives used by the Smartsheet API layer.
 ///
 ///   <para>
 ///     The helpers expose named HTTP method constants and wrap a small slice of
 ///     <see cref="JsonNode"/> navigation to deliver typed values with explicit
 ///     fallbacks.
 ///   </para>
 /// </summary>
 internal static class SmartsheetJsonHelpers
 {
  /// <summary> HTTP verbs. </summary>
  internal const string MethodGet = "GET", MethodPost = "POST", MethodPut = "PUT", MethodDelete = "DELETE";


  /// <summary> Serializer options with relaxed escaping for non-ASCII strings. </summary>
  private static readonly JsonSerializerOptions SerializerOptions = 
   new JsonSerializerOptions
     {
      Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
     }; 


  /// <summary> Serialises a node to UTF-8 JSON (relaxed escaping). </summary>
  internal static byte[] JsonNodeToBytes(JsonNode node) {
   return Encoding.UTF8.GetBytes(
    node.ToJsonString(SerializerOptions)
   );
  }


  /// <summary> Parses the supplied JSON string; null on blank. </summary>
  internal static JsonNode ParseJson(String json) {
   // Blank or whitespace-only input returns null instead of letting the parser throw on empty
   // text.
   if (string.IsNullOrWhiteSpace(json)) {
    return null;
   }
   return JsonNode.Parse(json);
  }


  /// <summary> Same as <see cref="ParseJson(String)"/> but swallows parse failures. </summary>
  internal static JsonNode ParseJsonOrNull(String json) {
   if (string.IsNullOrWhiteSpace(json)) {
    return null;
   }
   // Only JsonException is caught. Any other exception still propagates.
   try {
    // The literal text null also parses to a null node.
    return JsonNode.Parse(json);
   } catch (JsonException) {
    return null;
   }
  }


  /// <summary> Returns <c>obj[propertyName]</c> as a string; null when missing or non-scalar. </summary>
  internal static String GetPropertyString(JsonNode node, String propertyName) {
   // A property that is present but holds JSON null reaches GetValueText as null and yields null.
   return GetValueText(node is JsonObject obj ? (obj.TryGetPropertyValue(propertyName, out JsonNode value) ? value : null) : null);

  }


  /// <summary> Returns the textual representation of a scalar node; null when not a value. </summary>
  internal static string GetValueText(JsonNode node) {
   // Parsed nodes take the JsonElement branch, where numbers keep their raw text (1.50 stays
   // "1.50"). Nodes built from CLR values fall through to the string, bool and finally
   // ToJsonString branches. Arrays and objects are not JsonValue and give null.
   return node is not JsonValue value
    ? null
    : (
     value.TryGetValue<JsonElement>(out JsonElement element)
      ? (
       element.ValueKind switch {
        JsonValueKind.String => element.GetString(),
        JsonValueKind.Number => element.GetRawText(),
        JsonValueKind.True => "true",
        JsonValueKind.False => "false",
        _ => null
       })
      : (
       value.TryGetValue<string>(out String text)
        ? text
        : (
         value.TryGetValue<bool>(out bool flag)
          ? (flag ? "true" : "false")
          : value.ToJsonString()
         )
       )
     );

  }


  /// <summary> Reads a numeric property and returns it as a 64-bit integer. </summary>
  internal static Int64? GetPropertyLong(JsonNode node, String propertyName) {
   String text = GetPropertyString(node, propertyName);
   // NumberStyles.Float accepts exponents ("1.5e3" gives 1500). The cast truncates toward zero
   // ("2.9" gives 2, "-2.9" gives -2) and throws OverflowException when the value is outside the
   // Int64 range.
   return (text != null && decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal number)
    ? ((long)number)
    : null);

  }


  /// <summary> Reads a boolean property serialised as <c>"true"</c>/<c>"false"</c>. </summary>
  internal static Boolean? GetPropertyBool(JsonNode node, String propertyName) {
   // The match is exact and case-sensitive, so "True", "1" or "yes" give null.
   return GetPropertyString(
     node,
     propertyName
    ) switch {
    "true" => true, "false" => false, _ => null
   };

  }

  /// <summary> Normalises a date property to the <c>yyyy-MM-dd'T'HH:mm:ss.fff'Z'</c> shape in UTC. </summary>
  internal static String GetPropertyUtcDate(JsonNode node, String propertyName) {
   String text = GetPropertyString(node, propertyName);
   // AssumeUniversal treats text without an offset as UTC, and AdjustToUniversal converts offset
   // text: 10:00+02:00 becomes 08:00:00.000Z. The fff specifier truncates digits beyond
   // milliseconds.
   return (text != null && DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTimeOffset moment)
          ? moment.UtcDateTime.ToString(format: "yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture)
          : null);
  }


  /// <summary> Returns a property of a nested object as a string; null when missing. </summary>
  internal static string GetNestedPropertyString(JsonNode node, String objectName, String propertyName) {
   // If the nested property is JSON null, GetPropertyString receives null and returns null.
   return node is not JsonObject obj
          || !obj.TryGetPropertyValue(objectName, out JsonNode child)
    ? null
    : GetPropertyString(child, propertyName);
  }


  /// <summary> Returns a property of a nested object as a 64-bit integer; null when missing. </summary>
  internal static long? GetNestedPropertyLong(JsonNode node, String objectName, String propertyName) {
   return node is not JsonObject obj
          || !obj.TryGetPropertyValue(objectName, out JsonNode child)
    ? null
    : GetPropertyLong(child, propertyName);
  }


  /// <summary> Returns the array at the requested property; empty array when missing. </summary>
  internal static JsonArray GetPropertyArray(JsonNode node, String propertyName) {
   // A property that exists but is not an array also yields a new, detached empty array, so
   // callers can iterate without null checks.
   return (node is JsonObject obj
            && obj.TryGetPropertyValue(propertyName, out JsonNode child)
            && child is JsonArray array
     ? array
     : [] );

  }


  /// <summary> Serialises the sub-tree at the requested property; null when missing. </summary>
  internal static String GetPropertyJson(JsonNode node, String propertyName) {
   // Checking for null keeps a JSON null property as null instead of the text "null".
   return node is not JsonObject obj
     || !obj.TryGetPropertyValue(propertyName, out JsonNode child)
     || child == null
    ? null
    : child.ToJsonString(SerializerOptions);
  }


  /// <summary> Splits a comma-separated list, trimming entries and filtering empties. </summary>
  internal static String[] SplitCommaList(String commaSeparated) {
   // Null input gives an empty array. Trimming after the split removes whitespace-only entries, so
   // " a, ,b " gives ["a","b"].
   return ((commaSeparated ?? string.Empty)
               .Split([','], StringSplitOptions.RemoveEmptyEntries)
               .Select((String entry) => entry.Trim())
               .Where((String entry) => entry.Length > 0)).ToArray();
  }


  /// <summary> Concatenates an array's values separated by commas; null when empty. </summary>
  internal static string GetPropertyCommaList(JsonNode node, String propertyName) {
   JsonArray array = GetPropertyArray(node, propertyName);
   // A missing, non-array or empty array gives null, not an empty string.
   if (array.Count == 0) {
    return null;
   }

   StringBuilder builder = new StringBuilder();

   foreach (JsonNode element in array) {
    if (builder.Length > 0) {
     builder.Append(',');
    }

    // Numbers and flags use their JSON text, so ["a",2,true] gives "a,2,true".
    builder.Append(GetValueText(element));
   }

   return builder.ToString();
  }
 }
}
