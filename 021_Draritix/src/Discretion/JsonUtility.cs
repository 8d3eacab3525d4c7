/*
 * Reads JSON text into nodes and pulls values out of it. Its readers answer with null when the
 * text is blank or malformed, or when a node is missing or of the wrong kind. GetScalarText is the
 * shared step that turns scalar nodes into invariant text, and the property readers,
 * ConvertToEdmValue and FormatKeyValues all build on it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;

using Draritix.Basics;

namespace Discretion
{
    /// <summary>
    /// Light JSON navigation helpers.
    /// </summary>
    internal static class JsonUtility
    {
        internal const string HttpGet = "GET";
        internal const string HttpPost = "POST";
        internal const string HttpPut = "PUT";
        internal const string HttpPatch = "PATCH";
        internal const string HttpDelete = "DELETE";

        internal static byte[] JsonToUtf8Bytes(JsonNode node)
        {
            // Writes compact JSON, encoded as UTF-8 without a byte order mark.
            return EncodingUtility.Utf8NoBom.GetBytes(node.ToJsonString());
        }

        internal static JsonNode ParseJson(string body)
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                return null;
            }

            // Malformed text also gives null, just like a blank body.
            try
            {
                return JsonNode.Parse(body);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        internal static string GetPropertyText(JsonNode node, string propertyName)
        {
            // Gives null for a non-object node, a missing property, or a property that holds an
            // object or array.
            return (node is JsonObject o) && o.TryGetPropertyValue(propertyName, out JsonNode value)
                ? GetScalarText(value)
                : null;
        }

        /// <summary>
        /// String value of a scalar JSON node; null for objects and arrays.
        /// </summary>
        internal static string GetScalarText(JsonNode node)
        {
            if (node is not JsonValue value)
            {
                return null;
            }

            // Parsed nodes wrap a JsonElement. Numbers keep their raw text, so 1.50 stays "1.50",
            // and JSON null gives null.
            if (value.TryGetValue<JsonElement>(out JsonElement element))
            {
                return element.ValueKind switch
                {
                    JsonValueKind.String => element.GetString(),
                    JsonValueKind.Number => element.GetRawText(),
                    JsonValueKind.True => "true",
                    JsonValueKind.False => "false",
                    _ => null
                };
            }

            if (value.TryGetValue<string>(out string s))
            {
                return s;
            }

            if (value.TryGetValue<bool>(out bool b))
            {
                return b ? "true" : "false";
            }

            // Values built from other CLR types, such as numbers, yield their JSON text.
            return value.ToJsonString();
        }

        internal static long? GetPropertyLong(JsonNode node, string propertyName)
        {
            string s = GetPropertyText(node, propertyName);

            // Parses as an invariant integer: "42" gives 42, while "4.2", "true", an out-of-range
            // number or a missing property give null.
            return (s != null) && long.TryParse(s, NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out long result)
                ? result
                : null;
        }

        internal static JsonNode SelectByPath(JsonNode node, string path)
        {
            // '$' is the root. Otherwise each dot-separated name descends one object member, so
            // "a.b" returns node["a"]["b"], and any step through a missing member or a non-object
            // gives null.
            if (path == "$")
            {
                return node;
            }

            JsonNode current = node;

            foreach (string name in path.Split('.'))
            {
                if ((current is not JsonObject o) || !o.TryGetPropertyValue(name, out current))
                {
                    return null;
                }
            }

            return current;
        }

        /// <summary>
        /// Column value of a JSON node: scalar arrays are joined with ',', datetimes are normalized to UTC and other structures are serialized.
        /// </summary>
        internal static JsonNode ConvertToEdmValue(JsonNode node, string edmDataType)
        {
            switch (node)
            {
                case null:
                    return null;

                // An array of scalars becomes one comma-joined string with nulls dropped, so
                // [1,null,"x"] gives "1,x". Arrays holding objects or arrays fall to default and
                // are serialized.
                case JsonArray array when array.All(x => (x == null) || (x is JsonValue)):
                    return JsonValue.Create(string.Join(",", array.Select(GetScalarText).Where(s => (s != null))));

                // Text without an offset is taken as UTC, and text with one is shifted to UTC, so
                // 02:00+02:00 gives 00:00Z. Unparsable text gives null.
                case JsonValue value when ((edmDataType == "datetime")):
                    string s = GetScalarText(value);

                    return (s != null) && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTime dt)
                        ? JsonValue.Create(FormatIsoUtc(DateTime.SpecifyKind(dt, DateTimeKind.Utc)))
                        : null;

                case JsonValue value:
                    // The clone has no parent, so it can join another tree without detaching the
                    // source.
                    return value.DeepClone();

                default:
                    return JsonValue.Create(node.ToJsonString());
            }
        }

        internal static string FormatIsoUtc(DateTime value)
        {
            // Only Local times are converted; Unspecified ones are treated as UTC already.
            // Fractions of a second are dropped.
            return ((value.Kind == DateTimeKind.Local) ? value.ToUniversalTime() : value)
                .ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// JSON text of a node; null if the node is null.
        /// </summary>
        internal static string ToJsonText(JsonNode node)
        {
            return node?.ToJsonString();
        }

        /// <summary>
        /// Comma separated key=value pairs of the members of an object; null if there are none.
        /// </summary>
        internal static string FormatKeyValues(JsonNode node)
        {
            if ((node is not JsonObject o) || (o.Count == 0))
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();

            foreach (KeyValuePair<string, JsonNode> kvp in o)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }

                sb.Append(kvp.Key);
                sb.Append('=');
                // Nested structures print as JSON and JSON null prints as nothing, so
                // {"a":1,"b":{"c":2},"d":null} gives "a=1, b={"c":2}, d=".
                sb.Append(GetScalarText(kvp.Value) ?? kvp.Value?.ToJsonString());
            }

            return sb.ToString();
        }
    }
}
