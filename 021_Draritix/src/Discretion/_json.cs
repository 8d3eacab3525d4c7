/*
 * Converts between JSON nodes and strings, UTF-8 bytes and CLR values, and reads values out of
 * parsed JSON. Parsing and serialization go through one shared set of options, so the text and
 * byte output match. RequestContext bundles the eight values that one request call needs, so they
 * can travel as a single argument.
 */
using System;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Draritix.Basics;
using Draritix.Data;

namespace Discretion
{
  internal static class JsonNodeHelpers
  {
    #region Constants
    internal const string GetMethod = "GET";
    internal const string PostMethod = "POST";
    internal const string PutMethod = "PUT";
    internal const string PatchMethod = "PATCH";
    internal const string DeleteMethod = "DELETE";
    #endregion Constants

    #region Serialization
    internal static byte[] ToUtf8Bytes(JsonNode document) =>
      System.Text.Encoding.UTF8.GetBytes(document.ToJsonString(ApiJsonSerializerOptions));

    internal static string ToJsonText(JsonNode aJsonNode) =>
      aJsonNode.ToJsonString(ApiJsonSerializerOptions);

    /// <summary>
    /// Blank or whitespace input gives null. Malformed text throws the JsonException from
    /// JsonNode.Parse, and trailing commas count as malformed.
    /// </summary>
    internal static JsonNode? ParseJson(string? json) 
    {
      if (string.IsNullOrWhiteSpace(json))
      {
        return null;
      }

      var jsonNode = JsonNode.Parse(
        json,
        nodeOptions: null,
        documentOptions: new JsonDocumentOptions
        {
          AllowTrailingCommas = false,
        });

      return jsonNode;
    }

    /// <summary>
    /// Uses the same parse rules as ParseJson, but a JsonException becomes null. A caller therefore
    /// can't tell malformed input from blank input.
    /// </summary>
    internal static JsonNode? TryParseJson(string? json)
    {
      if (string.IsNullOrWhiteSpace(json))
      {
        return null;
      }

      try
      {
        var jsonNode = JsonNode.Parse(
          json,
          nodeOptions: null,
          documentOptions: new JsonDocumentOptions
          {
            AllowTrailingCommas = false,
          });

        return jsonNode;
      }
      catch (JsonException)
      {
        return null;
      }
    }

    /// <summary>
    /// Gives null when the node is not an object, the property is missing, or its value is JSON
    /// null. A nested object or array also gives null, because GetValueText only reads JsonValue
    /// nodes.
    /// </summary>
    internal static string? GetPropertyText(JsonNode? aJsonNode, string propertyName) =>
      GetValueText((aJsonNode as JsonObject)?.TryGetPropertyValue(propertyName,
        out var nodeValue) == true
          ? nodeValue
          : null);

    /// <summary>
    /// A value backed by a JsonElement is read by its kind. Numbers keep their raw text, so "1.50"
    /// stays "1.50" and isn't reformatted. A JSON null inside an element gives null. Other values
    /// fall back to string, then bool, then their JSON text.
    /// </summary>
    internal static string? GetValueText(JsonNode? aJsonNode)
    {
      if (aJsonNode is not JsonValue jsonValue)
        return null;

      // Try to get raw JsonElement first (for numbers, booleans)
      if (jsonValue.TryGetValue<JsonElement>(out var element))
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

      // Fallbacks voor andere types
      if (jsonValue.TryGetValue<string>(out var stringValue))
        return stringValue;

      if (jsonValue.TryGetValue<bool>(out var boolValue))
        return boolValue ? "true" : "false";

      return jsonValue.ToJsonString();
    }

    internal static bool IsValueNode(JsonNode? aJsonNode) => 
      aJsonNode is JsonValue;

    /// <summary>
    /// Walks a dot-separated path through nested objects, so "a.b" on {"a":{"b":1}} returns the
    /// value node 1. A missing segment, a JSON null, or a non-object on the way (arrays can't be
    /// indexed) gives null. An empty path looks up the property named "".
    /// </summary>
    internal static JsonNode? GetNodeAtPath(JsonNode? aJsonNode, string path) 
    {
      JsonNode? node = aJsonNode;
      foreach (var part in path.Split('.'))
      {
        if (node is JsonObject obj 
            && obj.TryGetPropertyValue(part, out node) 
            && node is not null)
          continue;

        return null;
      }

      return node;
    }

    /// <summary>
    /// Numbers and booleans keep their JSON type. Dates become strings: a DateTimeOffset is
    /// converted to UTC at whole-second precision with a Z suffix, and a Guid uses its default
    /// hyphenated form. Any other type becomes its invariant-culture string.
    /// </summary>
    internal static JsonNode? ToJsonNode(object? aObject) =>
      aObject switch
      {
        null => null,
        string s => JsonValue.Create(s),
        bool b => JsonValue.Create(b),
        int i => JsonValue.Create(i),
        long l => JsonValue.Create(l),
        short sh => JsonValue.Create(sh),
        decimal d => JsonValue.Create(d),
        double d => JsonValue.Create(d),
        float f => JsonValue.Create(f),
        DateTime dt => JsonValue.Create(FormatDate(dt)),
        DateTimeOffset dto => JsonValue.Create(dto.UtcDateTime.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture)),
        Guid g => JsonValue.Create(g.ToString()),
        _ => JsonValue.Create(
          Convert.ToString(aObject, CultureInfo.InvariantCulture))
      };

    /// <summary>
    /// A midnight time that is not UTC is written as "yyyy-MM-dd" only. Every other value gets a
    /// full timestamp with whole seconds: Local is converted to UTC first, while UTC and
    /// Unspecified are written as they stand. Each gets the Z suffix.
    /// </summary>
    internal static string FormatDate(DateTime dt) =>
      dt.TimeOfDay == TimeSpan.Zero && dt.Kind != DateTimeKind.Utc
        ? dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
        : ((dt.Kind == DateTimeKind.Local ? dt.ToUniversalTime() : dt).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture));

    /// <summary>
    /// The relaxed encoder writes non-ASCII characters and characters such as &lt; &gt; &amp;
    /// without escaping them. Both ToUtf8Bytes and ToJsonText use these options.
    /// </summary>
    private static readonly JsonSerializerOptions ApiJsonSerializerOptions = new()
    {
      Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };
    #endregion Serialization
  }

  /// <summary>
  /// Read-only bundle; every field is set once in the constructor.
  /// </summary>
  internal sealed class RequestContext
  {
    private readonly GlobalState globalState;
    private readonly ExecutionOptions executionOptions;
    private readonly SqlExecutionStep sqlStep;
    private readonly TableDescriptor settings;
    private readonly ObjectDefinition objectDefinition;
    private readonly QueryObject queryObject;
    private readonly ParameterList parameters;
    private readonly string operationName;

    internal RequestContext(
      GlobalState globalState,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      TableDescriptor settings,
      ObjectDefinition objectDefinition,
      QueryObject queryObject,
      ParameterList parameters,
      string operationName)
    {
      this.globalState = globalState;
      this.executionOptions = executionOptions;
      this.sqlStep = sqlExecutionStep;
      this.settings = settings;
      this.objectDefinition = objectDefinition;
      this.queryObject = queryObject;
      this.parameters = parameters;
      this.operationName = operationName;
    }

    internal GlobalState GlobalState => this.globalState;

    internal ExecutionOptions ExecutionOptions => this.executionOptions;

    internal SqlExecutionStep SqlStep => this.sqlStep;

    internal TableDescriptor Settings => this.settings;

    internal ObjectDefinition ObjectDefinition => this.objectDefinition;

    internal QueryObject QueryObject => this.queryObject;

    internal ParameterList Parameters => this.parameters;

    internal string OperationName => this.operationName;
  }
}
