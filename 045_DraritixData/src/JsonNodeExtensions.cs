using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Helpers for reading <see cref="JsonNode"/> values in a JSON-syntax-agnostic manner, regardless of the
/// value type the underlying parser assigned (strict <see cref="JsonDocument"/> distinguishes
/// <c>String</c>, <c>Number</c> and <c>True</c>/<c>False</c>, while lenient readers such as the
/// JSON.NET bridge can surface every scalar as a string).
/// </summary>
public static class JsonNodeExtensions
{
    /// <summary>
    /// Tolerant document options used when strict JsonDocumentOptions would reject valid input.
    /// Comment-aware and allows trailing commas and a higher depth limit than the .NET default.
    /// </summary>
    public static readonly JsonDocumentOptions TolerantDocumentOptions = new()
    {
        AllowTrailingCommas = true,
        CommentHandling = JsonCommentHandling.Skip,
        MaxDepth = 256
    };

    /// <summary>
    /// Tolerant serialization options used when strict serialization would reject valid input.
    /// Comment-aware, allows trailing commas, case-insensitive property names and numbers written as strings,
    /// as well as a higher depth limit than the .NET default.
    /// </summary>
    public static readonly JsonSerializerOptions TolerantSerializerOptions = new()
    {
        AllowTrailingCommas       = true,
        ReadCommentHandling       = JsonCommentHandling.Skip,
        PropertyNameCaseInsensitive = true,
        NumberHandling             = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString,
        MaxDepth                   = 256
    };

    public static JsonValueKind Kind(this JsonNode node) =>
        node?.GetValueKind() ?? JsonValueKind.Null;

    public static bool IsNullValue([NotNullWhen(false)] this JsonNode node) =>
        node is null ||
         node.GetValueKind() == JsonValueKind.Null ||
         node.GetValueKind() == JsonValueKind.Undefined;

    public static object RawValue(this JsonNode node)
    {
        if (node is null) return null;

        // Integer kinds are widened to long and float to double, so callers only ever see long,
        // decimal, double, string or bool, matching the JsonElement overload.
        return node.GetValueKind() switch
                   {
                       JsonValueKind.String => node.GetValue<string>(),
                       JsonValueKind.True   => BoxedValues.Of(true),
                       JsonValueKind.False  => BoxedValues.Of(false),
                       JsonValueKind.Number =>
                           node is JsonValue jv
                               ? jv.TryGetValue<long>(out long l)
                                     ? BoxedValues.Of(l)
                                     : jv.TryGetValue<int>(out int i)
                                         ? BoxedValues.Of((long)i)
                                         : jv.TryGetValue<short>(out short s)
                                             ? BoxedValues.Of((long)s)
                                             : jv.TryGetValue<byte>(out byte b)
                                                 ? BoxedValues.Of((long)b)
                                                 : jv.TryGetValue<uint>(out uint u)
                                                     ? BoxedValues.Of((long)u)
                                                     : jv.TryGetValue<decimal>(out decimal dec)
                                                         ? BoxedValues.Of(dec)
                                                         : jv.TryGetValue<double>(out double d)
                                                             ? BoxedValues.Of(d)
                                                             : jv.TryGetValue<float>(out float f)
                                                                 ? BoxedValues.Of((double)f)
                                                                 : null
                               : null,
                       _ => null
                   };
    }

    /// <summary>
    /// Reads a <see cref="JsonElement"/> scalar as a tagged value (<see cref="long"/>,
    /// <see cref="decimal"/>, <see cref="double"/>, <see cref="string"/>, <see langword="true"/>,
    /// <see langword="false"/>), or <see langword="null"/> for non-scalar / null kinds.
    /// </summary>
    public static object RawValue(this JsonElement element)
    {
        // Integers that fit in a long come back as long; larger or fractional numbers try decimal
        // before double, so 0.1 stays exact and only values outside the decimal range fall back to
        // double.
        return element.ValueKind switch
               {
                   JsonValueKind.String =>
                       element.GetString(),
                   JsonValueKind.True  => BoxedValues.Of(true),
                   JsonValueKind.False => BoxedValues.Of(false),
                   JsonValueKind.Number =>
                       element.TryGetInt64(out long l)
                           ? BoxedValues.Of(l)
                           : element.TryGetDecimal(out decimal dec)
                               ? BoxedValues.Of(dec)
                               : element.TryGetDouble(out double d)
                                   ? BoxedValues.Of(d)
                                   : (object)null,
                   _ => null
               };
    }

    /// <summary>
    /// Reads a Microsoft JSON date literal (e.g. <c>/Date(1594632600000)/</c> or
    /// <c>/Date(1594632600000+0200)/</c>) and returns the corresponding UTC <see cref="DateTime"/>
    /// when the text matches the legacy AJAX date format; otherwise returns <see langword="null"/>.
    /// </summary>
    public static DateTime? TryReadMicrosoftDate(string text)
    {
        // Eight is the shortest text that holds both the "/Date(" prefix and the ")/" suffix;
        // anything shorter cannot match.
        if (text is null || text.Length < 8 ||
            !text.StartsWith("/Date(", StringComparison.Ordinal) ||
            !text.EndsWith(")/", StringComparison.Ordinal))
        {
            return null;
        }

        // Drops the six-character prefix and the two-character suffix, leaving e.g.
        // "1594632600000+0200".
        string body = text[6..^2];
        if (body.Length == 0)
        {
            return null;
        }

        // Strip optional timezone offset like '+0200' or '-0530' that may follow the ticks.
        int splitIndex = body.IndexOfAny(new[] { '+', '-' }, 1);
        if (splitIndex > 0)
        {
            body = body[..splitIndex];
        }

        // The milliseconds must be a plain integer in invariant culture; text such as "abc" or a
        // decimal point makes the whole literal unreadable.
        if (!long.TryParse(body, NumberStyles.Integer, CultureInfo.InvariantCulture, out long ticks))
        {
            return null;
        }

        var dateTime1970             = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Upper bound in milliseconds since 1970 that AddMilliseconds can add without passing
        // DateTime.MaxValue; values beyond it would throw instead of returning null.
        long totalMilliseconds       = (DateTime.MaxValue.Ticks - dateTime1970.Ticks) / 10_000L;

        // Lower bound is the same calculation toward DateTime.MinValue and comes out negative, so
        // dates before 1970 such as /Date(-86400000)/ are still accepted.
        if (ticks < (DateTime.MinValue.Ticks - dateTime1970.Ticks) / 10_000L ||
            ticks > totalMilliseconds)
        {
            return null;
        }

        // Any offset was dropped above, so the result is the UTC instant the milliseconds
        // describe, e.g. /Date(1594632600000+0200)/ and /Date(1594632600000)/ give the same
        // DateTime.
        return DateTime.SpecifyKind(dateTime1970.AddMilliseconds(ticks), DateTimeKind.Utc);
    }

    /// <summary>
    /// Returns a value converted to the requested type, or the type's default when absent or null.
    /// Works on any <see cref="JsonNode"/> regardless of whether the underlying parser produced
    /// strongly typed scalars or strings.
    /// </summary>
    public static T ValueOrDefault<T>(this JsonNode node, GlobalState owner, ExecutionOptions executionOptions)
    {
        object raw = node.RawValue();
        if (raw is null) return default;
        // An exact type match returns at once, so a string asked for as string never reaches
        // conversion.
        if (raw is T typed) return typed;

        // Legacy date strings are handled here because the general conversion is not relied on to
        // parse the /Date(...)/ form; other strings fall through to it.
        if (typeof(T) == typeof(DateTime) || typeof(T) == typeof(DateTime?))
        {
            if (raw is string text && TryReadMicrosoftDate(text) is DateTime legacy)
            {
                return (T)(object)legacy;
            }
        }

        // Numbers count as true when non-zero, so 0 gives false and 2 or -0.5 give true; booleans
        // already returned through the exact-match check.
        if (typeof(T) == typeof(bool) || typeof(T) == typeof(bool?))
        {
            switch (raw)
            {
                case long l: return (T)(object)(l != 0L);
                case decimal dec: return (T)(object)(dec != 0m);
                case double d: return (T)(object)(d != 0d);
            }
        }

        // Everything not handled above, including strings asked for as numbers or bools, goes
        // through the shared conversion.
        return DataUtility.ConvertTo<T>(owner, executionOptions, raw, null, false);
    }

    /// <summary>
    /// Returns false when the element's kind does not fit the requested type or the number does not
    /// fit its range, e.g. 3000000000 requested as int; unlisted types always return false.
    /// </summary>
    public static bool TryValueAs(this JsonElement element, Type type, out object value)
    {
        if (type == typeof(bool) || type == typeof(bool?))
        {
            if (element.ValueKind is JsonValueKind.True or JsonValueKind.False)
            {
                value = BoxedValues.Of(element.GetBoolean());
                return true;
            }

            value = null;
            return false;
        }

        if (type == typeof(int) || type == typeof(int?))
        {
            if (element.ValueKind == JsonValueKind.Number && element.TryGetInt32(out int i))
            {
                value = BoxedValues.Of(i);
                return true;
            }

            value = null;
            return false;
        }

        if (type == typeof(long) || type == typeof(long?))
        {
            if (element.ValueKind == JsonValueKind.Number && element.TryGetInt64(out long l))
            {
                value = BoxedValues.Of(l);
                return true;
            }

            value = null;
            return false;
        }

        if (type == typeof(short) || type == typeof(short?))
        {
            if (element.ValueKind == JsonValueKind.Number && element.TryGetInt16(out short s))
            {
                value = BoxedValues.Of(s);
                return true;
            }

            value = null;
            return false;
        }

        if (type == typeof(double) || type == typeof(double?))
        {
            if (element.ValueKind == JsonValueKind.Number && element.TryGetDouble(out double d))
            {
                value = BoxedValues.Of(d);
                return true;
            }

            value = null;
            return false;
        }

        if (type == typeof(string))
        {
            switch (element.ValueKind)
            {
                // Objects and arrays are returned as their raw JSON text instead of failing.
                case JsonValueKind.Object or JsonValueKind.Array:
                    value = element.GetRawText();
                    return true;
                case JsonValueKind.String:
                    // An empty JSON string is reported as null rather than as an empty string,
                    // while still counting as success.
                    value = element.ValueEquals(ReadOnlySpan<char>.Empty)
                              ? null
                              : element.GetString();
                    return true;
                default:
                    value = null;
                    return false;
            }
        }

        value = null;
        return false;
    }

    /// <summary>
    /// Returns a value converted to the requested type, or <see langword="null"/> when absent or null.
    /// Works on any <see cref="JsonNode"/> regardless of whether the underlying parser produced
    /// strongly typed scalars or strings.
    /// <para>
    /// A non-null <paramref name="format"/> skips the direct scalar extraction, so that
    /// <see cref="DataUtility.ConvertTo(GlobalState, ExecutionOptions, Type, object, string, bool)"/> converts the value and honors <paramref name="format"/>.
    /// </para>
    /// </summary>
    public static object ValueAs(this JsonNode node, GlobalState owner, ExecutionOptions executionOptions, Type type, string format = null)
    {
        // Direct scalar extraction path. Only taken when no explicit format hint is supplied, so
        // format-driven outputs keep using the DataUtility.ConvertTo pipeline below.
        if (format is null &&
            node is JsonValue jv)
        {
            // Each branch returns only when the requested type matches and the value fits;
            // otherwise it breaks to the general path below, so a number too large for int still
            // gets converted there.
            switch (node.GetValueKind())
            {
                case JsonValueKind.True:
                case JsonValueKind.False:
                    if ((type == typeof(bool) || type == typeof(bool?)) && jv.TryGetValue(out bool bv))
                    {
                        return BoxedValues.Of(bv);
                    }

                    break;
                case JsonValueKind.Number:
                    if ((type == typeof(int) || type == typeof(int?)) && jv.TryGetValue(out int i))
                    {
                        return BoxedValues.Of(i);
                    }

                    if ((type == typeof(long) || type == typeof(long?)) && jv.TryGetValue(out long l))
                    {
                        return BoxedValues.Of(l);
                    }

                    if ((type == typeof(short) || type == typeof(short?)) && jv.TryGetValue(out short s))
                    {
                        return BoxedValues.Of(s);
                    }

                    if ((type == typeof(double) || type == typeof(double?)) && jv.TryGetValue(out double d))
                    {
                        return BoxedValues.Of(d);
                    }

                    break;
                case JsonValueKind.String:
                    if (type == typeof(string))
                    {
                        return jv.GetValue<string>();
                    }

                    break;
            }
        }

        // Fallback to tagged conversion for bool/Date and format-driven paths.
        object raw = node.RawValue();
        // A null type returns the raw scalar unconverted.
        if (raw is null || type is null)
        {
            return raw;
        }

        // Same legacy date and non-zero-number bool rules as ValueOrDefault, so both methods agree
        // on these inputs.
        if (type == typeof(DateTime) || type == typeof(DateTime?))
        {
            if (raw is string text && TryReadMicrosoftDate(text) is DateTime legacy)
            {
                return legacy;
            }
        }

        if (type == typeof(bool) || type == typeof(bool?))
        {
            switch (raw)
            {
                case long l: return BoxedValues.Of(l != 0L);
                case decimal dec: return BoxedValues.Of(dec != 0m);
                case double d: return BoxedValues.Of(d != 0d);
            }
        }

        // Format is passed on only here, which is why a non-null format skips the direct
        // extraction above.
        return DataUtility.ConvertTo(owner, executionOptions, type, raw, format, false);
    }
}
