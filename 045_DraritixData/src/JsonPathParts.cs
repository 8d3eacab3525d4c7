using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Nodes;

using Newtonsoft.Json.Linq;

namespace Draritix.Data;

/// <summary>
/// Pre-parsed, immutable representation of a <c>jsonpath-polyfill</c> path.
/// Parsing happens ONCE (<see cref="TryParse"/>) so the per-document / per-row
/// operations (<see cref="Select(JToken)"/>, <see cref="Select(JsonNode)"/>)
/// are pure tree navigation — no regex, no string splitting, no <see cref="JToken.SelectTokens"/>
/// reparse.
/// </summary>
/// <remarks>
/// Supported language:
/// <list type="bullet">
/// <item>Zero or more leading <c>::ancestor</c> steps, each climbing to the nearest
///   enclosing object (<see cref="JsonNode.Parent"/> / <see cref="JToken.Parent"/>),
///   so <c>::ancestor.System</c> selects the <c>System</c> container.</item>
/// <item>Property steps: <c>A.B</c>.</item>
/// <item>Array index: <c>items[2]</c>.</item>
/// <item>Array iteration: <c>items[*]</c> (yields all elements; composes with
///   further property steps and with <c>::ancestor</c>).</item>
/// <item>Array filter: <c>items[?(@.key=='value')]</c> — single equality only.</item>
/// </list>
/// Unsupported input (e.g. functions like <c>x.length()</c>, regex/slice
/// filters) makes <see cref="TryParse"/> return
/// <c>null</c>; callers MUST then fall back to the original semantics.
/// </remarks>
public sealed class JsonPathParts
{
    /// <summary>
    /// Any of these characters in a property segment or filter key makes the parse fail. Space is
    /// included, so names with spaces are rejected rather than trimmed.
    /// </summary>
    private static readonly char[] MetaChars = new[] {'[', ']', '*', '?', '(', ')', '\'', '"', '$', '@', ',', ':', '=', '<', '>', '!', ' '};

    // Memoizes successfully parsed (or definitively unparseable) paths. Nulls are
    // cached too so an unsupported path is not reparsed per call either.
    private static readonly ConcurrentDictionary<string, JsonPathParts> _cache = new();

    /// <summary>Bounded so an adversarial flood of distinct paths cannot grow the cache unbounded.</summary>
    private const int CacheCap = 8192;

    private readonly int _ancestorSteps;
    private readonly JsonPathStep[] _steps;
    private readonly string[]? _plainNames;

    private JsonPathParts(int ancestorSteps, JsonPathStep[] steps, string[]? plainNames)
    {
        _ancestorSteps = ancestorSteps;
        _steps = steps;
        _plainNames = plainNames;
    }

    /// <summary>Number of leading <c>::ancestor</c> steps (nearest-object resolution each).</summary>
    public int AncestorSteps => _ancestorSteps;

    /// <summary>The non-ancestor steps, in evaluation order.</summary>
    public JsonPathStep[] Steps => _steps;

    /// <summary>
    /// Property names for the overwhelmingly common <c>A.B.C</c>
    /// shape (ancestors + property steps only) so
    /// <see cref="Select(JToken)"/> can do a direct, allocation-free, single-result
    /// descent. <c>null</c> when the path uses wildcards/filters/indices.
    /// </summary>
    public string[]? PlainNames => _plainNames;

    /// <summary><c>true</c> when this is a pure dotted property chain (direct descent).</summary>
    [MemberNotNullWhen(true, nameof(PlainNames))]
    public bool IsPlainChain => _plainNames != null;

    /// <summary>
    /// Returns the cached parse of <paramref name="path"/> (or the cached "not
    /// parseable" sentinel as <c>null</c> on a repeat), parsing it once on first
    /// use.
    /// </summary>
    public static JsonPathParts? TryParseCached(string path)
    {
        if (string.IsNullOrEmpty(path))
            return null;

        // A cached null means "known unparseable"; it is returned as null without reparsing. The
        // dictionary cannot tell it apart from a successful parse by the value alone, and nothing
        // else depends on telling them apart.
        if (_cache.TryGetValue(path, out JsonPathParts? cached))
        {
            return cached;
        }

        JsonPathParts? parsed = TryParse(path);

        // Bounded against an adversarial flood of distinct paths. Concurrent
        // writers store identical values (TryParse is a pure function of the string).
        if (_cache.Count < CacheCap)
        {
            // Once the cap is reached, new paths are still parsed and returned but never stored.
            // They are reparsed on every call, and entries already cached are never evicted.
            _cache[path] = parsed;
        }

        return parsed;
    }

    /// <summary>Number of memoized parsed/unparseable paths (diagnostics / tests).</summary>
    public static int ParsedPathCount => _cache.Count;

    /// <summary>
    /// Parses a jsonpath-polyfill path once. Returns <c>null</c> for empty
    /// input or any construct outside the documented sub-grammar — callers
    /// later fall back to a runtime originalPath interpretation in that case.
    /// </summary>
    public static JsonPathParts? TryParse(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        int ancestorSteps = 0;
        int pos = 0;

        // Each "::ancestor." prefix adds one climb. For example, "::ancestor::ancestor.X" fails,
        // because the character after the first "::ancestor" is ':' rather than '.'.
        while (string.CompareOrdinal(path, pos, "::ancestor", 0, "::ancestor".Length) == 0)
        {
            int e = pos + "::ancestor".Length;

            // A bare "::ancestor" or one not followed by '.' is rejected, so every ancestor prefix
            // must be followed by at least one real step.
            if (e >= path.Length || path[e] != '.')
            {
                return null;
            }

            ancestorSteps++;
            pos = e + 1;
        }

        // A path made only of ancestor prefixes, such as "::ancestor.", has nothing left to select
        // and is rejected.
        if (pos >= path.Length)
        {
            return null;
        }

        List<JsonPathStep> steps = new(4);
        // This becomes false after the first bracket step of any kind. After that, only SelectCore
        // is used and the direct-descent fast path is skipped.
        bool prefixIsPlain = true;
        int i = pos;

        while (i < path.Length)
        {
            char c = path[i];

            if (c == '[')
            {
                // On success, TryParseBracket advances i past the closing ']'. The code below then
                // accepts an optional '.', so both "a[0].b" and "a[0]b" reach the property branch.
                if (!TryParseBracket(
                        path,
                        ref i,
                        out JsonPathStep step))
                {
                    return null;
                }

                steps.Add(step);
                prefixIsPlain = false;
            }
            else
            {
                int start = i;

                while (i < path.Length && path[i] != '.' && path[i] != '[')
                {
                    i++;
                }

                string name = path.Substring(
                    start,
                    i - start);

                // An empty name rejects "a..b", a leading '.', and ".[". An all-digit name such as
                // "0" is also rejected so that it is not taken for an index.
                if (name.Length == 0 || !IsPlainIdentifier(name))
                {
                    return null;
                }

                steps.Add(
                    new JsonPathStep(
                        JsonPathStepKind.Property,
                        name,
                        null,
                        null,
                        0));
            }

            // After a bracket with no following '.', the loop continues at the current character.
            // "a[0][1]" therefore chains two bracket steps directly.
            if (i < path.Length && path[i] == '.')
            {
                i++;

                if (i >= path.Length)
                {
                    // Trailing '.' -> the polyfill treats this as a parse error.
                    return null;
                }
            }
        }

        if (steps.Count == 0)
            return null;

        string[]? plainNames = null;

        if (prefixIsPlain)
        {
            plainNames = new string[steps.Count];

            for (int k = 0; k < steps.Count; k++)
            {
                // Name is non-null here because, with prefixIsPlain still true, every step is a
                // Property step.
                plainNames[k] = steps[k].Name!;
            }
        }

        return new JsonPathParts(
            ancestorSteps,
            steps.ToArray(),
            plainNames);
    }

    private static bool TryParseBracket(string path, ref int i, out JsonPathStep step)
    {
        step = default;

        // This takes the first ']' after the '['. A filter value that itself contains ']' is cut
        // short and then fails the quote or ')' checks.
        int close = path.IndexOf(']', i);

        if (close < 0)
            return false;

        string inner = path.Substring(i + 1, close - i - 1);

        if (inner == "*")
        {
            step = new JsonPathStep(JsonPathStepKind.ArrayWildcard, null, null, null, 0);
            i = close + 1;
            return true;
        }

        // Filter form: ?(@.key=='value')
        if (inner.StartsWith("?(@.", StringComparison.Ordinal) && inner.EndsWith(")", StringComparison.Ordinal))
        {
            // This strips the "?(@." prefix (4 chars) and the trailing ")" (1 char). For example,
            // "?(@.a.b=='x')" gives the body "a.b=='x'".
            string body = inner.Substring(4, inner.Length - 5);
            // Only the first "==" splits the body, so a value containing "==" stays intact inside
            // the quotes. Other operators such as "!=" contain a meta character in the key and
            // fail.
            int eq = body.IndexOf("==", StringComparison.Ordinal);

            if (eq < 0)
                return false;

            string propPath = body.Substring(0, eq).Trim();
            string valPart = body.Substring(eq + 2).Trim();

            // The value must be single-quoted. It is taken literally with no escape handling, so
            // the empty value "''" is allowed.
            if (valPart.Length < 2 || valPart[0] != '\'' || valPart[valPart.Length - 1] != '\'')
                return false;

            string value = valPart.Substring(1, valPart.Length - 2);
            string[] propParts = propPath.Split('.');

            foreach (string seg in propParts)
            {
                if (seg.Length == 0 || !IsPlainIdentifier(seg))
                    return false;
            }

            step = new JsonPathStep(JsonPathStepKind.ArrayFilter, null, propParts, value, 0);
            i = close + 1;
            return true;
        }

        // IsDigits rules out signs and whitespace that int.TryParse would accept. TryParse still
        // fails on overflow, and an empty "[]" passes IsDigits but fails TryParse.
        if (IsDigits(inner) && int.TryParse(inner, out int idx))
        {
            step = new JsonPathStep(JsonPathStepKind.ArrayIndex, null, null, null, idx);
            i = close + 1;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Resolves the single matching value from a Newtonsoft <see cref="JToken"/>
    /// using the polyfill's <c>FindToken(...)?.Value</c> first-match semantics.
    /// No match yields <c>null</c>.
    /// </summary>
    public JToken? Select(JToken token)
    {
        JToken? start = WalkAncestors(token);

        if (start == null)
            return null;

        if (_plainNames != null)
        {
            foreach (string name in _plainNames)
            {
                // A non-object anywhere in the chain, including an array, ends the descent with no
                // match rather than throwing.
                if (start is not JObject obj)
                {
                    return null;
                }

                JToken? value = obj[name];

                // A missing key ends the descent. An explicit JSON null is a JValue rather than a
                // C# null, so it does not stop here and can be returned.
                if (value == null)
                {
                    return null;
                }

                start = value;
            }

            return start;
        }

        // SelectCore is lazy, so only the first match is computed. Later array elements are never
        // visited.
        foreach (JToken match in SelectCore(start, 0))
        {
            return match;
        }

        return null;
    }

    /// <summary>
    /// Resolves all matching Newtonsoft values. Yields nothing for a
    /// <c>null</c> token.
    /// </summary>
    public IEnumerable<JToken> SelectAll(JToken token)
    {
        JToken? start = WalkAncestors(token);

        if (start == null)
            return Array.Empty<JToken>();

        return SelectCore(start, 0);
    }

    private JToken? WalkAncestors(JToken? token)
    {
        JToken? current = token;

        if (current == null)
            return null;

        // Each step climbs to the nearest enclosing object; when there is none
        // the topmost token reached is kept.
        for (int i = 0; i < _ancestorSteps; i++)
        {
            // The first Parent of a property value is its JProperty, which is not an object. The
            // loop therefore climbs past it to the owning JObject, so one step from a value
            // reaches the object that holds it.
            while (current.Parent != null)
            {
                current = current.Parent;

                // Stopping at the first object means that, starting from an object, one step
                // reaches the next enclosing object, not the object itself.
                if (current.Type == JTokenType.Object)
                {
                    break;
                }
            }
        }

        return current;
    }

    private IEnumerable<JToken> SelectCore(JToken current, int stepIndex)
    {
        if (stepIndex == _steps.Length)
        {
            yield return current;
            yield break;
        }

        JsonPathStep step = _steps[stepIndex];

        switch (step.Kind)
        {
            case JsonPathStepKind.Property:
            {
                if (current is not JObject obj)
                {
                    break;
                }

                JToken? value = obj[step.Name!];

                if (value == null)
                {
                    break;
                }

                foreach (JToken match in SelectCore(
                    value,
                    stepIndex + 1))
                {
                    yield return match;
                }

                break;
            }

            case JsonPathStepKind.ArrayWildcard:
            {
                if (current is not JArray array)
                {
                    break;
                }

                foreach (JToken element in array)
                {
                    foreach (JToken match in SelectCore(element, stepIndex + 1))
                    {
                        yield return match;
                    }
                }

                break;
            }

            case JsonPathStepKind.ArrayFilter:
            {
                if (current is not JArray array)
                {
                    break;
                }

                foreach (JToken element in array)
                {
                    if (!MatchesFilter(element, step))
                    {
                        continue;
                    }

                    foreach (JToken match in SelectCore(element, stepIndex + 1))
                    {
                        yield return match;
                    }
                }

                break;
            }

            case JsonPathStepKind.ArrayIndex:
            {
                if (current is not JArray array)
                {
                    break;
                }

                // A negative index cannot come from the parser, but the check also guards against
                // reading past the end of the array.
                if (step.Index < 0 || step.Index >= array.Count)
                {
                    break;
                }

                foreach (JToken match in SelectCore(array[step.Index], stepIndex + 1))
                {
                    yield return match;
                }

                break;
            }
        }
    }

    /// <summary>
    /// Conservative filter check for intermediate array steps. Checks that the
    /// element at the filter path equals the expected string value.
    /// </summary>
    private static bool MatchesFilter(JToken element, JsonPathStep step)
    {
        JToken? current = element;

        foreach (string name in step.FilterProperty!)
        {
            if (current is not JObject obj)
            {
                return false;
            }

            current = obj[name];

            if (current == null)
            {
                return false;
            }
        }

        // ToString on a string JValue gives its raw text, so 'x' matches "x". Non-string values
        // are compared by their text form.
        string? value = current.ToString();

        return string.Equals(value, step.FilterValue, StringComparison.Ordinal);
    }

    /// <summary>
    /// Resolves the single matching value from a <see cref="JsonNode"/>
    /// using the polyfill's <c>FindToken(...)?.Value</c> first-match semantics.
    /// </summary>
    public JsonNode? Select(JsonNode? node)
    {
        JsonNode? start = WalkAncestors(node);

        if (start == null)
            return null;

        if (_plainNames != null)
        {
            foreach (string name in _plainNames)
            {
                // Unlike the JToken path, a JSON null value is stored as a C# null here and counts
                // as no match.
                if (start is not JsonObject obj || !obj.TryGetPropertyValue(name, out JsonNode? value) || value == null)
                {
                    return null;
                }

                start = value;
            }

            return start;
        }

        foreach (JsonNode? match in SelectCore(start, 0))
        {
            return match;
        }

        return null;
    }

    /// <summary>
    /// Parity with the polyfill's ContainsKey path: <c>true</c> when the
    /// target key exists (even with a <c>null</c> value).
    /// </summary>
    public bool Exists(JsonNode? node)
    {
        JsonNode? start = WalkAncestors(node);

        if (start == null)
            return false;

        // Non-plain paths report existence only when a non-null value is found. A key that is
        // present with a null value reads as absent here.
        if (_plainNames == null)
            // Wildcard/filter paths: keep only the first-match (containment is
            // reported for the FIRST element context, as the polyfill did).
            return Select(node) != null;

        for (int i = 0; i < _plainNames.Length; i++)
        {
            if (start is not JsonObject obj || !obj.TryGetPropertyValue(_plainNames[i], out JsonNode? value))
            {
                return false;
            }

            // A null value counts as existing only at the last key. In the middle of the chain
            // there is nothing to descend into.
            if (value == null)
                return i == _plainNames.Length - 1; // terminal key absent vs null value

            start = value;
        }

        return true;
    }

    /// <summary>
    /// Resolves all matching <see cref="JsonNode"/>s. Yields nothing for a
    /// <c>null</c> node.
    /// </summary>
    public IEnumerable<JsonNode?> SelectAll(JsonNode? node)
    {
        JsonNode? start = WalkAncestors(node);

        if (start == null)
            return Array.Empty<JsonNode?>();

        return SelectCore(start, 0);
    }

    private JsonNode? WalkAncestors(JsonNode? node)
    {
        JsonNode? current = node;

        if (current == null)
            return null;

        // Each step climbs to the nearest enclosing object; when there is none
        // the topmost node reached is kept.
        for (int i = 0; i < _ancestorSteps; i++)
        {
            while (current.Parent != null)
            {
                current = current.Parent;

                if (current is JsonObject)
                {
                    break;
                }
            }
        }

        return current;
    }

    private IEnumerable<JsonNode?> SelectCore(JsonNode? current, int stepIndex)
    {
        if (stepIndex == _steps.Length)
        {
            yield return current;
            yield break;
        }

        JsonPathStep step = _steps[stepIndex];

        switch (step.Kind)
        {
            case JsonPathStepKind.Property:
            {
                if (current is not JsonObject obj || !obj.TryGetPropertyValue(step.Name!, out JsonNode? value) || value == null)
                {
                    break;
                }

                foreach (JsonNode? match in SelectCore(value, stepIndex + 1))
                    yield return match;

                break;
            }

            case JsonPathStepKind.ArrayWildcard:
            {
                if (current is not JsonArray array)
                {
                    break;
                }

                foreach (JsonNode? element in array)
                {
                    // A null element cannot be descended into or filtered, so it is skipped.
                    if (element == null)
                    {
                        continue;
                    }

                    foreach (JsonNode? match in SelectCore(element, stepIndex + 1))
                        yield return match;
                }

                break;
            }

            case JsonPathStepKind.ArrayFilter:
            {
                if (current is not JsonArray array)
                {
                    break;
                }

                foreach (JsonNode? element in array)
                {
                    if (element == null || !MatchesFilter(element, step))
                    {
                        continue;
                    }

                    foreach (JsonNode? match in SelectCore(element, stepIndex + 1))
                        yield return match;
                }

                break;
            }

            case JsonPathStepKind.ArrayIndex:
            {
                // The pattern check also rejects a JSON null at a valid index.
                if (current is not JsonArray array || step.Index < 0 || step.Index >= array.Count || array[step.Index] is not JsonNode element)
                {
                    break;
                }

                foreach (JsonNode? match in SelectCore(element, stepIndex + 1))
                    yield return match;

                break;
            }
        }
    }

    private static bool MatchesFilter(JsonNode element, JsonPathStep step)
    {
        JsonNode? current = element;

        foreach (string name in step.FilterProperty!)
        {
            if (current is not JsonObject obj || !obj.TryGetPropertyValue(name, out JsonNode? value) || value == null)
            {
                return false;
            }

            current = value;
        }

        // A string JsonValue's ToString gives its raw text without quotes. Objects and arrays give
        // JSON text, which a quoted filter value is unlikely to equal.
        return string.Equals(current.ToString(), step.FilterValue, StringComparison.Ordinal);
    }

    private static bool IsPlainIdentifier(string s)
    {
        // Digit-only names are rejected so that the meaning of "items[2]" stays with the index
        // form.
        return s.IndexOfAny(MetaChars) < 0 && !IsDigits(s);
    }

    private static bool IsDigits(string s)
    {
        // This returns true for an empty string, which is why callers check the length separately.
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] < '0' || s[i] > '9')
                return false;
        }

        return true;
    }
}
