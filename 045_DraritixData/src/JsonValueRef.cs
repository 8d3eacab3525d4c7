using Draritix.Basics;

using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

using JsonProperty = System.Text.Json.JsonProperty;
using JsonValueKind = System.Text.Json.JsonValueKind;

namespace Draritix.Data;

/// <summary>
/// A view on a position in a json document, independent of the json library which parsed it.
///
/// The view holds either a Newtonsoft 'JToken', a System.Text.Json 'JsonNode' or a System.Text.Json 'JsonElement'
/// and offers the same accessors over each of them: the kind of value, the members of an object, the items of an
/// array, selection by path and conversion to .NET types.
///
/// A view on an element does not own the document the element was read from; the element stays valid only as long
/// as that document is not disposed.
/// </summary>
public sealed partial class JsonValueRef
{
    private readonly JToken jToken;
    private readonly JsonNode jsonNode;
    private readonly JsonElement? jsonElement;
    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;
    private IReadOnlyList<JsonValueRef> cachedChildren;
    private IReadOnlyList<KeyValuePair<string, JsonValueRef>> cachedProperties;

    private JsonValueRef(GlobalState owner, ExecutionOptions executionOptions, JToken token)
    {
        this.owner = owner;
        this.executionOptions = executionOptions;
        jToken = token;
    }

    private JsonValueRef(GlobalState owner, ExecutionOptions executionOptions, JsonNode node)
    {
        this.owner = owner;
        this.executionOptions = executionOptions;
        jsonNode = node;
    }

    private JsonValueRef(GlobalState owner, ExecutionOptions executionOptions, JsonElement element)
    {
        this.owner = owner;
        this.executionOptions = executionOptions;
        jsonElement = element;
    }

    /// <summary>
    /// A view on a 'JToken'; 'null' for a 'null' token.
    /// </summary>
    [return: NotNullIfNotNull("token")]
    public static JsonValueRef Of(GlobalState owner, ExecutionOptions executionOptions, JToken token)
    {
        return token is null ? null : new JsonValueRef(owner, executionOptions, token);
    }

    /// <summary>
    /// A view on a 'JsonNode'; 'null' for a 'null' node.
    /// </summary>
    [return: NotNullIfNotNull("node")]
    public static JsonValueRef Of(GlobalState owner, ExecutionOptions executionOptions, JsonNode node)
    {
        return node is null ? null : new JsonValueRef(owner, executionOptions, node);
    }

    /// <summary>
    /// A view on a 'JsonElement'; 'null' when no element is given. The view does not extend the lifetime of the
    /// document the element belongs to.
    /// </summary>
    [return: NotNullIfNotNull("element")]
    public static JsonValueRef Of(GlobalState owner, ExecutionOptions executionOptions, JsonElement? element)
    {
        return element.HasValue ? new JsonValueRef(owner, executionOptions, element.Value) : null;
    }

    /// <summary>
    /// The 'JsonElement' behind this view; Null when it was created over a Newtonsoft token or over a JsonNode.
    /// </summary>
    public JsonElement? AsElement
    {
        get { return jsonElement; }
    }

    /// <summary>
    /// The 'JToken' behind this view; Null when it was created over a System.Text.Json element or over a JsonNode.
    /// </summary>
    public JToken AsToken
    {
        get { return jToken; }
    }

    /// <summary>
    /// The 'JsonNode' behind this view; Null when it was created over a Newtonsoft token or over an element.
    /// </summary>
    public JsonNode AsNode
    {
        get { return jsonNode; }
    }

    /// <summary>
    /// The 'JsonNode' behind this view; for a view on an element, a node converted from that element. Null for a
    /// view on a Newtonsoft token.
    /// </summary>
    public JsonNode AsNodeOrConverted
    {
        get
        {
            if (jsonNode is not null)
            {
                return jsonNode;
            }

            if (jsonElement is not null)
            {
                // A new node is built on every read, so changes made to it are not kept and do not
                // reach the element.
                return NodeOf(jsonElement.Value);
            }

            return null;
        }
    }

    /// <summary>
    /// Returns a 'JsonNode' with the value of <paramref name="element" />: an object node for an object, an array
    /// node for an array, 'null' for a 'null' or undefined element and a value node for a scalar.
    /// </summary>
    public static JsonNode NodeOf(JsonElement element)
    {
        return element.ValueKind switch
        {
            JsonValueKind.Object    => JsonObject.Create(element),
            JsonValueKind.Array     => JsonArray.Create(element),
            JsonValueKind.Undefined => null,
            JsonValueKind.Null      => null,
            _                       => JsonValue.Create(element),
        };
    }

    /// <summary>
    /// The 'JToken' behind this view; throws when the view was not created over a Newtonsoft token.
    /// </summary>
    public JToken AsTokenOrRefuse(GlobalState owner, ExecutionOptions executionOptions, string what)
    {
        if (jToken is not null)
        {
            return jToken;
        }

        // Raised for views over an element or a node; callers that need Newtonsoft-only features
        // hit this when a driver reads with System.Text.Json.
        throw new
            DraritixSystemException(
                                     owner,
                                     executionOptions,
                                     "itgenjuy040",
                                     StringifyFormat.FormatSafe(
                                                                "'{0}' is written over a Newtonsoft token and this answer was read with System.Text.Json, so it cannot be served. Move it onto the neutral place, or leave this driver reading with Newtonsoft.",
                                                                what));
    }

    /// <summary>
    /// The value of the member named <paramref name="name" /> of an object; Null when there is no such member.
    /// </summary>
    public JsonValueRef this[string name]
    {
        get
        {
            if (jToken is not null)
            {
                return Of(owner, executionOptions, jToken[name]);
            }

            if (jsonElement is { } element)
            {
                // TryGetProperty throws on anything but an object, so the kind is checked first; a
                // missing member or a non-object gives null, not an error.
                return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out JsonElement member)
                    ? Of(owner, executionOptions, member)
                    : null;
            }

            // A member which exists but holds json null comes back as a null JsonNode, and so as a
            // null view, the same as a missing member.
            return jsonNode is JsonObject obj && obj.TryGetPropertyValue(name, out JsonNode member2)
                ? Of(owner, executionOptions, member2)
                : null;
        }
    }

    /// <summary>
    /// The kind of value held by the view.
    /// </summary>
    public JsonRefKind Kind
    {
        get
        {
            if (jToken is not { } token)
            {
                // Only one of the three fields is set per view; with no token, either the element
                // or the node holds the value, so a view reaching here always has one of them.
                JsonValueKind k = jsonElement is { } element ? element.ValueKind : jsonNode.Kind();
                return k switch
                {
                    JsonValueKind.Object => JsonRefKind.Object,
                    JsonValueKind.Array  => JsonRefKind.Array,
                    JsonValueKind.String => JsonRefKind.Text,
                    JsonValueKind.Number => jsonElement is { } number
                        ? number.TryGetInt64(out _) ? JsonRefKind.Integer : JsonRefKind.Float
                        : jsonNode.RawValue() is long ? JsonRefKind.Integer : JsonRefKind.Float,
                    JsonValueKind.True or JsonValueKind.False => JsonRefKind.Boolean,
                    JsonValueKind.Undefined or JsonValueKind.Null => JsonRefKind.Null,
                    _ => JsonRefKind.Other,
                };
            }

            return token.Type switch
            {
                JTokenType.Object                         => JsonRefKind.Object,
                JTokenType.Array                          => JsonRefKind.Array,
                JTokenType.String                         => JsonRefKind.Text,
                JTokenType.Integer                        => JsonRefKind.Integer,
                JTokenType.Float                          => JsonRefKind.Float,
                JTokenType.Boolean                        => JsonRefKind.Boolean,
                JTokenType.Date                           => JsonRefKind.Date,
                JTokenType.Null or JTokenType.Undefined   => JsonRefKind.Null,
                _                                         => JsonRefKind.Other,
            };
        }
    }

    /// <summary>
    /// True when the held value is a json 'null'.
    /// </summary>
    public bool IsNull
    {
        get
        {
            if (jToken is not null)
            {
                return jToken.Type == JTokenType.Null;
            }

            return jsonElement is { } element
                ? element.ValueKind == JsonValueKind.Null || element.ValueKind == JsonValueKind.Undefined
                : jsonNode is null || jsonNode.IsNullValue();
        }
    }

    /// <summary>
    /// True when the held value is an object - one without members included.
    /// </summary>
    public bool IsObject
    {
        get
        {
            if (jToken is not null)
            {
                return jToken is JObject;
            }

            return jsonElement is { } element ? element.ValueKind == JsonValueKind.Object : jsonNode is JsonObject;
        }
    }

    /// <summary>
    /// True when the held value is a Newtonsoft property of an object.
    /// </summary>
    public bool IsProperty => jToken is JProperty;

    /// <summary>
    /// True when the held value is an array - one without items included.
    /// </summary>
    public bool IsArray
    {
        get
        {
            if (jToken is not null)
            {
                return jToken is JArray;
            }

            return jsonElement is { } element ? element.ValueKind == JsonValueKind.Array : jsonNode is JsonArray;
        }
    }

    /// <summary>
    /// True when the held value is a value - a 'null', a string, a number or a boolean - and not a container.
    /// </summary>
    public bool IsScalar
    {
        get
        {
            if (jToken is not null)
            {
                return jToken is JValue;
            }

            if (jsonElement is { } element)
            {
                return element.ValueKind is not JsonValueKind.Object and not JsonValueKind.Array;
            }

            return jsonNode is JsonValue;
        }
    }

    /// <summary>
    /// The first value which matches <paramref name="path" />; Null when none does.
    /// </summary>
    public JsonValueRef Select(string path)
    {
        if (jToken is not null)
        {
            return Of(owner, executionOptions, JsonExtensionMethods.SelectTokenCached(jToken, path));
        }

        if (jsonElement is { } element)
        {
            return Of(owner, executionOptions, SelectFromElement(owner, executionOptions, element, path));
        }

        return jsonNode is not null ? Of(owner, executionOptions, JsonExtensionMethods.SelectNodeCached(jsonNode, path)) : null;
    }

    /// <summary>
    /// Follows a plain chain of member names over an element, one 'TryGetProperty' per step. An empty path or
    /// '::self' returns the element itself. Paths with an ancestor step, a filter or a wildcard are refused.
    /// </summary>
    public static JsonElement? SelectFromElement(GlobalState owner, ExecutionOptions executionOptions, JsonElement element, string path)
    {
        if (string.IsNullOrEmpty(path) || path == "::self")
        {
            return element;
        }

        JsonPathParts parts = JsonPathParts.TryParseCached(path);
        // An element has no parent and no node model, so only a chain of member names can be
        // answered; anything else is refused rather than answered wrongly.
        if (parts is null || !parts.IsPlainChain || parts.AncestorSteps > 0)
        {
            throw
                new
                    DraritixSystemException(
                                             owner,
                                             executionOptions,
                                             "itgenjuy041",
                                             StringifyFormat.FormatSafe(
                                                                        "The path '{0}' asks for something a parsed document cannot answer - a step to an ancestor, a filter or a wildcard. A driver whose fields need such a path reads with a document model which builds nodes.",
                                                                        path));
        }

        JsonElement current = element;
        foreach (string name in parts.PlainNames)
        {
            // A step onto a non-object or a missing member ends the walk with null instead of
            // throwing, e.g. "a.b" over {"a":5} gives null.
            if (current.ValueKind != JsonValueKind.Object || !current.TryGetProperty(name, out JsonElement member))
            {
                return null;
            }

            current = member;
        }

        return current;
    }

    /// <summary>
    /// The first value which matches <paramref name="path" />, even with an ancestor step; Null when none does.
    /// </summary>
    public JsonValueRef SelectIncludingAncestors(string path)
    {
        if (jToken is not null)
        {
            return Of(owner, executionOptions, JsonExtensionMethods.SelectTokenIncludingAncestors(jToken, owner, executionOptions, path));
        }

        if (jsonElement is { } element)
        {
            // Over an element the same plain-chain selection as Select is used, so a path with an
            // ancestor step throws here as well.
            return Of(owner, executionOptions, SelectFromElement(owner, executionOptions, element, path));
        }

        return jsonNode is not null ? Of(owner, executionOptions, JsonExtensionMethods.SelectNodeIncludingAncestors(jsonNode, owner, executionOptions, path)) : null;
    }

    /// <summary>
    /// All values which match <paramref name="path" />, in document order; none - not a 'null' row - when none does.
    /// </summary>
    public IEnumerable<JsonValueRef> SelectAll(string path)
    {
        if (jToken is not null)
        {
            foreach (JToken item in JsonExtensionMethods.SelectTokensCached(jToken, path))
            {
                JsonValueRef view = Of(owner, executionOptions, item);
                if (view is not null)
                {
                    yield return view;
                }
            }
        }
        else if (jsonElement is { } element)
        {
            JsonElement? found = SelectFromElement(owner, executionOptions, element, path);
            if (found is not null)
            {
                // Over an element a found array is spread into its items, so "items" over
                // {"items":[1,2]} yields two rows. Over a token or a node, SelectTokensCached and
                // SelectNodesCached decide what yields.
                if (found.Value.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in found.Value.EnumerateArray())
                    {
                        JsonValueRef view = Of(owner, executionOptions, item);
                        if (view is not null)
                        {
                            yield return view;
                        }
                    }
                }
                else
                {
                    JsonValueRef view = Of(owner, executionOptions, found);
                    if (view is not null)
                    {
                        yield return view;
                    }
                }
            }
        }
        else if (jsonNode is not null)
        {
            foreach (JsonNode item in JsonExtensionMethods.SelectNodesCached(jsonNode, path))
            {
                JsonValueRef view = Of(owner, executionOptions, item);
                if (view is not null)
                {
                    yield return view;
                }
            }
        }
    }

    /// <summary>
    /// The children of the held value - the member values of an object, the items of an array and nothing for a
    /// value. The list is built once and then cached.
    /// </summary>
    public IReadOnlyList<JsonValueRef> Children
    {
        get
        {
            if (cachedChildren is null)
            {
                var children = new List<JsonValueRef>();

                if (jToken is JObject obj)
                {
                    // For a Newtonsoft object the member values are taken, not the JProperty
                    // wrappers that enumerating the container would give.
                    foreach (JProperty property in obj.Properties())
                    {
                        children.Add(new JsonValueRef(owner, executionOptions, property.Value));
                    }
                }
                else if (jToken is JContainer container)
                {
                    foreach (JToken child in container)
                    {
                        children.Add(new JsonValueRef(owner, executionOptions, child));
                    }
                }
                else if (jsonNode is JsonArray arr)
                {
                    foreach (JsonNode child in arr)
                    {
                        // A json null inside a JsonArray or JsonObject is a null JsonNode and is
                        // left out, so Count and indices over a node can be smaller than over a
                        // token or element for the same text, e.g. [1,null,2] gives 2 children
                        // here but 3 over an element.
                        if (child is not null)
                        {
                            children.Add(new JsonValueRef(owner, executionOptions, child));
                        }
                    }
                }
                else if (jsonNode is JsonObject obj2)
                {
                    foreach (KeyValuePair<string, JsonNode> property in obj2)
                    {
                        if (property.Value is not null)
                        {
                            children.Add(new JsonValueRef(owner, executionOptions, property.Value));
                        }
                    }
                }
                else if (jsonElement is { } element)
                {
                    if (element.ValueKind == JsonValueKind.Array)
                    {
                        foreach (JsonElement child in element.EnumerateArray())
                        {
                            children.Add(new JsonValueRef(owner, executionOptions, child));
                        }
                    }
                    else if (element.ValueKind == JsonValueKind.Object)
                    {
                        foreach (JsonProperty property in element.EnumerateObject())
                        {
                            children.Add(new JsonValueRef(owner, executionOptions, property.Value));
                        }
                    }
                }

                // The list is cached on first use and never rebuilt, so later changes to an
                // underlying JToken or JsonNode are not seen through Children or Count.
                cachedChildren = children;
            }

            return cachedChildren;
        }
    }

    /// <summary>
    /// The path of the held value in its document; empty for a root and for a view on an element.
    /// </summary>
    public string Path
    {
        get
        {
            if (jToken is not null)
            {
                return jToken.Path;
            }

            if (jsonElement is not null)
            {
                return string.Empty;
            }

            return jsonNode?.GetPath() ?? string.Empty;
        }
    }

    /// <summary>
    /// The view on the parent of the held value; 'null' at the root of a document and for a view on an element,
    /// since an element has no parent.
    /// </summary>
    public JsonValueRef Parent
    {
        get
        {
            if (jToken is not null)
            {
                // For a member value of a Newtonsoft object the parent is the JProperty, not the
                // object, so IsProperty is true on that parent.
                return Of(owner, executionOptions, jToken.Parent);
            }

            if (jsonElement is not null)
            {
                return null;
            }

            return Of(owner, executionOptions, jsonNode?.Parent);
        }
    }

    /// <summary>
    /// The members of an object as name and view on the value; empty for anything but an object. The list is built
    /// once and then cached.
    /// </summary>
    public IReadOnlyList<KeyValuePair<string, JsonValueRef>> Properties
    {
        get
        {
            if (cachedProperties is null)
            {
                var properties = new List<KeyValuePair<string, JsonValueRef>>();

                if (jToken is JObject obj)
                {
                    foreach (JProperty property in obj.Properties())
                    {
                        properties.Add(new KeyValuePair<string, JsonValueRef>(property.Name, new JsonValueRef(owner, executionOptions, property.Value)));
                    }
                }
                else if (jsonNode is JsonObject obj2)
                {
                    foreach (KeyValuePair<string, JsonNode> property in obj2)
                    {
                        // Members holding json null are left out for a node but kept for a token
                        // or element, so the member counts differ by library.
                        if (property.Value is not null)
                        {
                            properties.Add(new KeyValuePair<string, JsonValueRef>(property.Key, new JsonValueRef(owner, executionOptions, property.Value)));
                        }
                    }
                }
                else if (jsonElement is { } element)
                {
                    if (element.ValueKind == JsonValueKind.Object)
                    {
                        foreach (JsonProperty property in element.EnumerateObject())
                        {
                            properties.Add(new KeyValuePair<string, JsonValueRef>(property.Name, new JsonValueRef(owner, executionOptions, property.Value)));
                        }
                    }
                }

                // Cached like Children; built once and not refreshed when the underlying value
                // changes.
                cachedProperties = properties;
            }

            return cachedProperties;
        }
    }

    /// <summary>
    /// The first child of the held value as it stands in the document - the first member value of an object or the
    /// first item of an array; Null for a value or an empty container.
    /// </summary>
    public JsonValueRef FirstChildRaw
    {
        get
        {
            if (jToken is not null)
            {
                // For a Newtonsoft object the first child is a JProperty, unlike the member value
                // a System.Text.Json object gives.
                return Of(owner, executionOptions, jToken.FirstOrDefault());
            }

            if (jsonElement is { } element)
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.Object:
                        // The loop returns on its first pass, taking only the first member; an
                        // empty object falls through to null.
                        foreach (JsonProperty property in element.EnumerateObject())
                        {
                            return Of(owner, executionOptions, property.Value);
                        }

                        return null;
                    case JsonValueKind.Array:
                        foreach (JsonElement item in element.EnumerateArray())
                        {
                            return Of(owner, executionOptions, item);
                        }

                        return null;
                    default:
                        return null;
                }
            }

            switch (jsonNode)
            {
                case JsonObject o:
                    // FirstOrDefault on an empty JsonObject gives a default pair whose Value is
                    // null, which yields a null view.
                    return Of(owner, executionOptions, o.FirstOrDefault().Value);
                case JsonArray a:
                    // A leading json null item is a null node and gives a null view, so an array
                    // starting with null reads like an empty one here.
                    return Of(owner, executionOptions, a.FirstOrDefault());
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// The values of the 'Children', each converted to 'T'.
    /// </summary>
    public IEnumerable<T> Values<T>()
    {
        foreach (JsonValueRef child in Children)
        {
            yield return child.ToObject<T>();
        }
    }

    /// <summary>
    /// The number of 'Children'.
    /// </summary>
    public int Count => Children.Count;

    /// <summary>
    /// The child at position <paramref name="index" /> of 'Children'; Null when there is none.
    /// </summary>
    public JsonValueRef this[int index]
    {
        get
        {
            IReadOnlyList<JsonValueRef> children = Children;
            // Out-of-range indices, negative ones included, give null instead of throwing.
            return index < 0 || index >= children.Count ? null : children[index];
        }
    }

    /// <summary>
    /// The held value, converted to a new instance of 'T'.
    /// </summary>
    public T ToObject<T>()
    {
        object value = ToObject(typeof(T));
        // A null result becomes default(T), so for a value type a json null turns into e.g. 0 or
        // false rather than failing.
        return value is null ? default(T) : (T)value;
    }

    /// <summary>
    /// The held value, converted to a new instance of the type <paramref name="type" />.
    /// </summary>
    public object ToObject(Type type)
    {
        if (jToken is not null)
        {
            return jToken.ToObject(type);
        }

        if (jsonElement is { } element)
        {
            // An object or array is deserialized into a new instance; a scalar is turned into a
            // node so both System.Text.Json paths share one conversion through ValueAs, and a json
            // null or undefined element gives null.
            return element.ValueKind is JsonValueKind.Object or JsonValueKind.Array
                ? element.Deserialize(type, JsonNodeExtensions.TolerantSerializerOptions)
                : NodeOf(element).ValueAs(owner, executionOptions, type);
        }

        // A view over a node always has a non-null node, so no null check is needed here.
        return jsonNode.ValueAs(owner, executionOptions, type);
    }

    /// <summary>
    /// True when the held value has children.
    /// </summary>
    public bool HasValues => jToken is not null ? jToken.HasValues : Children.Count > 0;

    /// <summary>
    /// The held value without conversion - the 'Value' of a 'JValue' or the raw scalar of a System.Text.Json value.
    /// </summary>
    public object RawValue
    {
        get
        {
            if (jToken is not null)
            {
                // Containers are not JValue and give null, the same as a json null.
                return (jToken as JValue)?.Value;
            }

            return jsonElement is { } element
                ? element.ValueKind == JsonValueKind.Undefined ? null : JsonValue.Create(element).RawValue()
                : jsonNode.RawValue();
        }
    }

    /// <summary>
    /// The text of all non-null scalars below the held value, in document order.
    /// </summary>
    public IEnumerable<string> Flatten()
    {
        if (jToken is not null)
        {
            return JsonExtensionMethods.Flatten(jToken);
        }

        return FlattenElement();
    }

    private IEnumerable<string> FlattenElement()
    {
        // Containers are walked depth first, so scalars come out in document order; nulls give no
        // text at all, not an empty string.
        if (IsObject || IsArray)
        {
            foreach (JsonValueRef child in Children)
            {
                // child.Flatten is used, not FlattenElement, so each child picks its own route by
                // library.
                foreach (string item in child.Flatten())
                {
                    yield return item;
                }
            }
        }
        else if (!IsNull)
        {
            yield return ToString();
        }
    }

    /// <summary>
    /// The text of a scalar, or the compact json text of a container; empty for a 'null'.
    /// </summary>
    public override string ToString()
    {
        if (jToken is not null)
        {
            // Value<string>() gives the scalar as text; a json null gives null and turns into an
            // empty string, matching the other two branches.
            return jToken is JValue ? jToken.Value<string>() ?? string.Empty : jToken.ToString(Newtonsoft.Json.Formatting.None);
        }

        if (jsonElement is { } element)
        {
            return element.ValueKind switch
            {
                JsonValueKind.Undefined => string.Empty,
                JsonValueKind.Null      => string.Empty,
                JsonValueKind.Object    => element.GetRawText(),
                JsonValueKind.Array     => element.GetRawText(),
                _                       => JsonValue.Create(element).RawValue()?.ToString() ?? string.Empty,
            };
        }

        if (jsonNode is null)
        {
            return string.Empty;
        }

        return jsonNode is JsonValue value
            ? value.RawValue()?.ToString() ?? string.Empty
            : jsonNode.ToJsonString();
    }
}
