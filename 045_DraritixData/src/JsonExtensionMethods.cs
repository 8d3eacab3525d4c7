namespace Draritix.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.Json.Nodes;

    using Basics;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Extension methods for JSON types.
    /// </summary>
    public static class JsonExtensionMethods
    {
        /// <summary>
        /// Write a property and value, typically not allowing disk references when writing.
        /// </summary>
        /// <param name="writer">Writer to send to.</param>
        /// <param name="propertyName">Name of the property to create.</param>
        /// <param name="value">Value to write.</param>
        /// <param name="serializer">JSON (de)serializer for the remainder of properties (references).</param>
        public static void WritePropertyAndValue<T>(this JsonWriter writer, String propertyName, T value, JsonSerializer serializer)
        {
            Boolean doWrite;

            // Null values follow NullValueHandling; default non-null values such as 0 or false
            // follow DefaultValueHandling.
            if (value == null)
            {
                // NullValueHandling.Include: all, NullValueHandling.Ignore: none   
                doWrite =
                    serializer.NullValueHandling == NullValueHandling.Include;
            }
            else
            {
                if (EqualityComparer<T>.Default.Equals(value, default(T)))
                {
                    // DefaultValueHandling.Include: all, DefaultValueHandling.Ignore: none   
                    // DefaultValueHandling.IgnoreAndPopulate, DefaultValueHandling.Populate are related to property getters discussed at https://www.newtonsoft.com/json/help/html/DefaultValueHandling.htm.
                    doWrite =
                        serializer.DefaultValueHandling == DefaultValueHandling.Include;
                }
                else
                {
                    doWrite = true;
                }
            }

            if (doWrite)
            {
                writer.WritePropertyName(propertyName);

                // Arrays and byte facades go through the caller's serializer so its settings and
                // references apply; exceptions use a fresh serializer.
                if (value is Array || value is FileToByteFacade)
                {
                    serializer.Serialize(writer, value);
                }
                else
                if (value is Exception)
                {
                    new JsonSerializer().Serialize(writer, value);
                }
                else
                {
                    writer.WriteValue(value);
                }
            }
        }

        /// <summary>
        /// Like SelectToken but with support for extraction of parent elements using '::ancestor'.
        /// </summary>
        /// <param name="token">Token to use (root below which to search for).</param>
        /// <param name="owner">Owner of the background activity.</param>
        /// <param name="executionOptions">Options to use throughout the execution.</param>
        /// <param name="path">Path with dots and/or ::ancestors. Use '::self' to self-select the token.</param>
        /// <returns>A token if it exists, otherwise 'null'.</returns>
        public static JToken SelectTokenIncludingAncestors(this JToken token, GlobalState owner, ExecutionOptions executionOptions, String path)
        {
            try
            {
                if (token == null)
                {
                    return null;
                }

                if (String.IsNullOrEmpty(path))
                {
                    return token;
                }

                // A successfully parsed cached path takes precedence over the ancestor handling
                // below.
                if (JsonPathParts.TryParseCached(path) is { } parsed)
                {
                    return parsed.Select(token);
                }

                JToken result = token;

                // Each "::ancestor" climbs to the nearest enclosing object, skipping properties
                // and arrays; at the root the token stays itself. The first other part ends the
                // loop, and the rest of the path is resolved from there.
                if (path.StartsWith("::ancestor"))
                {
                    String[] parts = path.Split('.');

                    for (Int32 p = 0; p < parts.Length; p++)
                    {
                        if (parts[p] == "::ancestor")
                        {
                            // Get a parent element.
                            while (result.Parent != null)
                            {
                                // Normalize/skip parent.
                                result = result.Parent;

                                if (result.Type == JTokenType.Object)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            String srt = StringifyFormat.JoinNull(".", parts.Skip(p));

                            // Not clear if there are more parts to come with future documents.
                            if (!String.IsNullOrEmpty(srt))
                            {
                                result = result.SelectToken(srt);
                            }
                            else
                            {
                                // If not, no values can be found.
                                result = null;
                            }

                            break;
                        }
                    }
                }
                else
                if (path == "::self")
                {
                    // JSon implementation takes '::self' as literal value, not as directive.
                    // Just return itself.
                }
                else
                {
                    result = result.SelectToken(path);
                }

                return
                    result;
            }
            catch (Exception exception)
            {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-json-select-path", path);

                throw;
            }
        }

        /// <summary>
        /// Like SelectToken but uses cached parsed paths.
        /// </summary>
        public static JToken? SelectTokenCached(this JToken token, String path)
        {
            if (token == null || path == null)
            {
                return null;
            }

            // An unparsable path falls back to Newtonsoft's own SelectToken, which may throw on
            // invalid syntax.
            if (JsonPathParts.TryParseCached(path) is not { } parsed)
            {
                return token.SelectToken(path);
            }

            return parsed.Select(token);
        }

        /// <summary>
        /// Like SelectTokens but uses cached parsed paths.
        /// </summary>
        public static IEnumerable<JToken> SelectTokensCached(this JToken token, String path)
        {
            if (token == null || path == null)
            {
                return Array.Empty<JToken>();
            }

            if (JsonPathParts.TryParseCached(path) is not { } parsed)
            {
                return token.SelectTokens(path);
            }

            return parsed.SelectAll(token);
        }

        /// <summary>
        /// Cached JSON path select for <see cref="JsonNode"/>. Returns null when the path can not be parsed or a property is missing.
        /// </summary>
        public static JsonNode? SelectNodeCached(this JsonNode node, String path)
        {
            if (node == null)
            {
                return null;
            }

            // Unlike the JToken variant there is no fallback: an unparsable path gives null.
            return JsonPathParts.TryParseCached(path)?.Select(node);
        }

        /// <summary>
        /// Cached JSON path select across all matching nodes. Returns no nodes when the path can not be parsed.
        /// </summary>
        public static IEnumerable<JsonNode> SelectNodesCached(this JsonNode node, String path)
        {
            if (node == null)
            {
                return [];
            }

            return JsonPathParts.TryParseCached(path) is { } parsed
                ? parsed.SelectAll(node)
                : Array.Empty<JsonNode>();
        }

        /// <summary>
        /// System.Text.Json counterpart of <see cref="SelectTokenIncludingAncestors"/>: cached path select.
        /// Supports "::self" to select the node itself.
        /// </summary>
        public static JsonNode SelectNodeIncludingAncestors(this JsonNode node, GlobalState owner, ExecutionOptions executionOptions, String path)
        {
            if (node == null)
            {
                return null;
            }

            // No ancestor support here; only empty path and "::self" are special.
            if (String.IsNullOrEmpty(path) || path == "::self")
            {
                return node;
            }

            if (JsonPathParts.TryParseCached(path) is not { } parsed)
            {
                return null;
            }

            return parsed.Select(node);
        }

        /// <summary>
        /// Determine a list of all values below this token.
        /// </summary>
        /// <param name="token">Token to flatten below.</param>
        /// <returns>All non-container values below.</returns>
        public static IEnumerable<String> Flatten(this JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Array:
                case JTokenType.Object:
                case JTokenType.Property:
                    // Containers recurse into their children depth-first, so the property order of
                    // the document is kept; empty containers yield nothing.
                    foreach (String result in token.Children().SelectMany(Flatten))
                    {
                        yield return result;
                    }
                    break;
                default:
                    yield return token.ToString();
                    break;
            }
        }
    }
}
