using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Stripo;

using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Encodings.Web;

namespace App.Discretion
{
    /// <summary>
    /// Holds the Stripo provider's pure JSON helper routines.
    /// No HTTP or auth side effects live here — those remain in the provider.
    /// </summary>
    internal static class JsonHelpers
    {
        /// <summary>JSON options that write characters without escaping them.</summary>
        private static readonly JsonSerializerOptions UnsafeRelaxedJsonOptions = new()
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        /// <summary>HTTP method name for GET.</summary>
        internal const string MethodGet = "GET";
        /// <summary>HTTP method name for POST.</summary>
        internal const string MethodPost = "POST";
        /// <summary>HTTP method name for PATCH.</summary>
        internal const string MethodPatch = "PATCH";
        /// <summary>HTTP method name for DELETE.</summary>
        internal const string MethodDelete = "DELETE";

        /// <summary>Serializes a JSON node to UTF-8 bytes.</summary>
        internal static byte[] ToUtf8Bytes(JsonNode node)
        {
            return Encoding.UTF8.GetBytes(node.ToJsonString(UnsafeRelaxedJsonOptions));
        }

        /// <summary>Parses a JSON string to a JsonNode; returns null for empty/whitespace input.</summary>
        internal static JsonNode? ParseNode(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return null;

            // Unlike TryParseNode, malformed JSON throws JsonException here.
            return JsonNode.Parse(json);
        }

        /// <summary>Parses a JSON string to a JsonNode; returns null for empty/whitespace or malformed JSON.</summary>
        internal static JsonNode? TryParseNode(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return null;

            try
            {
                return JsonNode.Parse(json);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>Returns the string value of a named property on a JsonNode, or null.</summary>
        internal static string? GetPropertyString(JsonNode? node, string propertyName)
        {
            return ToScalarString(node is JsonObject o && o.TryGetPropertyValue(propertyName, out var v) ? v : null);
        }

        /// <summary>Converts a JsonNode to its invariant string representation.</summary>
        internal static string? ToScalarString(JsonNode? node)
        {
            if (node is not JsonValue jv)
                return null;

            // Values parsed from text wrap a JsonElement. Numbers keep their raw text, so "1.50"
            // stays "1.50" and large values are not rounded.
            if (jv.TryGetValue<JsonElement>(out var el))
            {
                return el.ValueKind switch
                {
                    JsonValueKind.String => el.GetString(),
                    JsonValueKind.Number => el.GetRawText(),
                    JsonValueKind.True => "true",
                    JsonValueKind.False => "false",
                    _ => null
                };
            }

            if (jv.TryGetValue<string>(out var s))
                return s;

            if (jv.TryGetValue<bool>(out var b))
                return b ? "true" : "false";

            // Values built in code that are neither string nor bool, such as numbers, fall back to
            // their JSON text.
            return jv.ToJsonString();
        }

        /// <summary>Tries to read a named numeric property as a long; returns null when absent or not numeric.</summary>
        internal static long? GetLongProperty(JsonNode? node, string propertyName)
        {
            var s = GetPropertyString(node, propertyName);
            // Float style accepts decimals and exponents, so "1e3" gives 1000. The cast truncates
            // toward zero: "12.7" gives 12 and "-12.7" gives -12. A quoted number such as "42"
            // also parses. A value beyond the long range throws on the cast rather than returning
            // null.
            if (s is not null && decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var dec))
                return (long)dec;

            return null;
        }

        /// <summary>Reads a boolean from a named property; returns null if absent or not boolean.</summary>
        internal static bool? GetBoolProperty(JsonNode? node, string propertyName)
        {
            // Only the exact text "true" or "false" matches, whether it comes from a JSON boolean
            // or a string. "True", 1 or "yes" give null.
            return GetPropertyString(node, propertyName) switch
            {
                "true" => true,
                "false" => false,
                _ => (bool?)null
            };
        }

        /// <summary>Reads a named property and formats it as a UTC timestamp; returns null if absent.</summary>
        internal static string? GetDateProperty(JsonNode? node, string propertyName)
        {
            var s = GetPropertyString(node, propertyName);
            // A string without an offset is read as UTC, and one with an offset is converted to
            // UTC. Output always has millisecond precision and a Z suffix.
            if (s is { } && DateTimeOffset.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var dto))
                return dto.UtcDateTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);

            return null;
        }

        /// <summary>Reads a named property that contains epoch milliseconds and formats it as a UTC timestamp.</summary>
        internal static string? GetUnixTimeProperty(JsonNode? node, string propertyName)
        {
            var ms = GetLongProperty(node, propertyName);
            // Zero and negative values mean "not set" and give null rather than the epoch. Values
            // past the range DateTimeOffset supports throw.
            if (ms is null or <= 0)
                return null;

            var utc = DateTimeOffset.FromUnixTimeMilliseconds(ms.Value).UtcDateTime;
            return utc.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
        }

        /// <summary>Reads a named property as a JsonArray, returning an empty array if absent or not an array.</summary>
        internal static JsonArray GetArrayProperty(JsonNode? node, string propertyName)
        {
            // When present, the node's own array is returned, so changes to it alter the source.
            // The fallback is a new, unattached array.
            return (node is JsonObject o && o.TryGetPropertyValue(propertyName, out var v) && v is JsonArray arr)
                ? arr
                : new JsonArray();
        }

        /// <summary>Reads a named property and serializes it back to a JSON string; returns null if absent.</summary>
        internal static string? GetJsonProperty(JsonNode? node, string propertyName)
        {
            // A property holding JSON null returns null, the same as an absent one.
            if (node is not JsonObject o || !o.TryGetPropertyValue(propertyName, out var v) || v is null)
                return null;

            return v.ToJsonString(UnsafeRelaxedJsonOptions);
        }

        /// <summary>Splits a comma-separated string into a trimmed, non-empty string array.</summary>
        internal static string[] SplitCommaList(string? commaSeparated)
        {
            // The Where drops entries left empty after trimming: " a, ,b ," gives ["a","b"].
            return (commaSeparated ?? string.Empty)
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Trim())
                .Where(s => s.Length > 0)
                .ToArray();
        }

        /// <summary>Reads a JsonArray property from a node and joins its string values with commas.</summary>
        internal static string? JoinArrayProperty(JsonNode? node, string propertyName)
        {
            var arr = GetArrayProperty(node, propertyName);
            // A missing or empty array gives null, not an empty string.
            if (arr.Count == 0)
                return null;

            var sb = new StringBuilder();
            foreach (var item in arr)
            {
                if (sb.Length > 0)
                    sb.Append(',');

                // Objects, arrays and nulls become empty entries, so [1,null,"x"] joins to "1,,x".
                sb.Append(ToScalarString(item));
            }

            return sb.ToString();
        }
    }

    /// <summary>
    /// Holds the parameters of one query execution that are passed to the fetch routines.
    /// </summary>
    internal sealed class QueryContext
    {
        private readonly GlobalState globals;
        private readonly ExecutionOptions options;
        private readonly SqlExecutionStep sqlStep;
        private readonly TableKind session;
        private readonly ObjectDefinition definition;
        private readonly QueryObject query;
        private readonly ParameterList? parameters;

        internal QueryContext(
            GlobalState globals,
            ExecutionOptions options,
            SqlExecutionStep sqlStep,
            TableKind session,
            ObjectDefinition definition,
            QueryObject query,
            ParameterList? parameters)
        {
            this.globals = globals;
            this.options = options;
            this.sqlStep = sqlStep;
            this.session = session;
            this.definition = definition;
            this.query = query;
            this.parameters = parameters;
        }

        internal GlobalState Globals => globals;

        internal ExecutionOptions Options => options;

        internal SqlExecutionStep SqlStep => sqlStep;

        internal TableKind Session => session;

        internal ObjectDefinition Definition => definition;

        internal QueryObject Query => query;

        internal ParameterList? Parameters => parameters;

        /// <summary>Returns the string value of the named parameter; throws if missing or empty.</summary>
        internal string GetRequiredParameter(string name)
        {
            var s = DataBasicUtility.ConvertToString(Globals, Options, Parameters?.GetValueOrDefault(Globals, Options, name), CultureInfo.InvariantCulture);
            // An empty value counts as missing, but whitespace-only values pass through.
            if (string.IsNullOrEmpty(s))
                throw new ValidationException(Globals, Options, "itgenstp313", StringifyFormat.FormatSafe(StripoProvider.Translate(Globals, Options, "fenladex_stp_parameter_required_par1"), name));

            return s;
        }

        /// <summary>Returns the filter value of the named column from the query, or null when absent.</summary>
        internal string? GetQueryValue(string name) => StripoProvider.GetFilterValue(Globals, Options, Query, name);
    }
}
