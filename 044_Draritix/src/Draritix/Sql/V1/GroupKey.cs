/*
 * Builds hashable, comparable keys for grouping rows from selected columns of an ISparseArray row.
 * Create reads each chosen column, applies an optional converter, and reduces the value to a
 * fixed-size Element: a kind plus two long payloads, or a string for text. The constructor folds
 * the element hashes once. Equals uses that cached hash and the element count to reject quickly,
 * then compares elements one by one. Values of different integral types that fit in a long share
 * the Integer kind, so they group together.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// A composite group-key value that compares its component values directly instead of rendering them to a
/// culture text first. Text-typed components are compared with SQL semantics, while boxed primitive values
/// are compared with their zero-allocation equality operators.
/// Source rows are often reused by enumerators, so the key stores only owned primitive values and strings.
/// </summary>
internal sealed class GroupKey : IEquatable<GroupKey>
{
    /// <summary>
    /// Tags what the payload fields of an Element mean and takes part in both equality and hashing,
    /// so equal payloads of different kinds stay distinct; for example char 'a' and the integer 97
    /// both have A = 97 but differ by kind.
    /// </summary>
    private enum ElementKind : byte
    {
        Null,
        Text,
        Integer,
        Decimal,
        Double,
        Single,
        Date,
        Boolean,
        Guid,
        Time,
        Character
    }

    private struct Element
    {
        public ElementKind Kind;

        /// <summary>
        /// Primary payload: the integer value, the raw bits of a double or float, whole seconds of
        /// a DateTime, ticks of a TimeSpan, the low 64 coefficient bits of a decimal, or the first
        /// eight Guid bytes.
        /// </summary>
        public long A;

        /// <summary>
        /// Secondary payload, set only for Decimal (flags word and high coefficient word) and Guid
        /// (last eight bytes); zero for the other kinds.
        /// </summary>
        public long B;

        /// <summary>
        /// Set only for Text elements, whose A and B stay zero, so text equality is decided by
        /// SqlTextComparison.
        /// </summary>
        public string Text;
    }

    private readonly Element[] elements;

    /// <summary>
    /// Computed once in the constructor; no member writes to elements after construction, so the
    /// cached value stays valid.
    /// </summary>
    private readonly int hashCode;

    private GroupKey
    (
        Element[] elements
    )
    {
        this.elements = elements;

        // Seeding with the length makes keys of different arity hash differently; for two elements
        // with hashes h1 and h2 the result is (2 * 31 + h1) * 31 + h2.
        var code = elements.Length;
        for
        (
            var i = 0;
            i < elements.Length;
            i++
        )
        {
            code = (code * 31) + HashOf(ref elements[i]);
        }

        hashCode = code;
    }

    public static GroupKey Create
    (
        ISparseArray row,
        int[]? columns,
        Func<object?, object?>[]? converters = null
    )
    {
        // With no column list every column of the row is used in order; otherwise key position i
        // takes column columns[i].
        var length = columns?.Length ?? row.Length;
        var built = new Element[length];
        for
        (
            var i = 0;
            i < length;
            i++
        )
        {
            var columnIndex = columns == null ? i : columns[i];
            var value = row[columnIndex];
            // Converters are indexed by source column, not key position, and are skipped for null
            // values, for columns past the end of the array and for null entries.
            if
            (
                converters != null
                && value != null
                && columnIndex < converters.Length
                && converters[columnIndex] is { } converter
            )
            {
                value = converter(value);
            }

            built[i] = ElementOf(value);
        }

        return new GroupKey(built);
    }

    private static Element ElementOf
    (
        object? rawValue
    )
    {
        var element = new Element();

        // The value is normalized before it is classified; a null result yields the default
        // element, of kind Null with zero payloads.
        var value = ExpressionUtility.NormalizeTextValue(rawValue);
        if (value == null)
        {
            return element;
        }

        switch (value)
        {
            case string text:
                element.Kind = ElementKind.Text;
                element.Text = text;
                return element;

            // Every integral type that fits in a long becomes Integer, so int 5, byte 5 and long 5
            // produce equal elements.
            case int integer:
                element.Kind = ElementKind.Integer;
                element.A = integer;
                return element;
            case long longValue:
                element.Kind = ElementKind.Integer;
                element.A = longValue;
                return element;
            case short shortValue:
                element.Kind = ElementKind.Integer;
                element.A = shortValue;
                return element;
            case byte byteValue:
                element.Kind = ElementKind.Integer;
                element.A = byteValue;
                return element;
            case sbyte sbyteValue:
                element.Kind = ElementKind.Integer;
                element.A = sbyteValue;
                return element;
            case ushort ushortValue:
                element.Kind = ElementKind.Integer;
                element.A = ushortValue;
                return element;
            case uint uintValue:
                element.Kind = ElementKind.Integer;
                element.A = uintValue;
                return element;
            case ulong ulongValue:
                // A ulong above long.MaxValue goes through SetDecimal, which keeps it as a Decimal
                // because it is outside the long range.
                if (ulongValue <= long.MaxValue)
                {
                    element.Kind = ElementKind.Integer;
                    element.A = (long)ulongValue;

                    return element;
                }
                else
                {
                    SetDecimal(ref element, ulongValue);

                    return element;
                }


            case decimal decimalValue:
                SetDecimal(ref element, decimalValue);

                return element;

            case double doubleValue:
                element.Kind = ElementKind.Double;
                // Every NaN gets the same payload, so all NaN values fall into one group; other
                // doubles compare by exact bit pattern.
                element.A = double.IsNaN(doubleValue) ? long.MinValue : BitConverter.DoubleToInt64Bits(doubleValue);

                return element;

            case float floatValue:
                // Single keeps its own kind, so 1.0f and 1.0d never group together; the payload is
                // the sign-extended 32-bit pattern.
                element.Kind = ElementKind.Single;
                element.A = float.IsNaN(floatValue) ? long.MinValue : BitConverter.SingleToInt32Bits(floatValue);

                return element;

            case DateTime dateTimeValue:
                element.Kind = ElementKind.Date;
                // Integer division truncates to whole seconds, so 10:00:00.2 and 10:00:00.9 on the
                // same day form one group; DateTimeKind is not part of the payload.
                element.A = dateTimeValue.Ticks / TimeSpan.TicksPerSecond;

                return element;

            case bool boolValue:
                element.Kind = ElementKind.Boolean;
                element.A = boolValue ? 1 : 0;

                return element;

            case Guid guidValue:
                element.Kind = ElementKind.Guid;
                SetGuid(ref element, guidValue);

                return element;

            case TimeSpan timeSpanValue:
                element.Kind = ElementKind.Time;
                element.A = timeSpanValue.Ticks;

                return element;

            case char charValue:
                element.Kind = ElementKind.Character;
                element.A = charValue;
                return element;

            default:
                // Other types fall back to their rendered text; a null or empty rendering leaves
                // the element as Null, so it groups with null values.
                var normalized = NormalizeRendering(rawValue);
                if (!string.IsNullOrEmpty(normalized))
                {
                    element.Kind = ElementKind.Text;
                    element.Text = normalized;
                }

                return element;
        }
    }

    private static string? NormalizeRendering
    (
        object? value
    )
    {
        return ExpressionUtility
            .NormalizeTextValue(value)
            ?.ToString();
    }

    private static void SetDecimal
    (
        ref Element element,
        decimal value
    )
    {
        Span<int> bits = stackalloc int[4];
        decimal.GetBits
            (
                value,
                bits
            );
        // bits[3] holds the scale in bits 16 to 23 and the sign in bit 31; for example, 1.50m has
        // coefficient 150 and scale 2.
        var scale = (bits[3] >> 16) & 0xFF;

        // -0m has a zero coefficient with the sign bit set, but numerically equals 0m, so the sign of a
        // zero value never discriminates the group.
        var isZero = bits[0] == 0 && bits[1] == 0 && bits[2] == 0;

        // Whole decimals in the long range share the Integer kind, so 7m becomes A = 7 and equals
        // int 7, while 7.0m has scale 1 and stays Decimal.
        if (scale == 0 && value is >= long.MinValue and <= long.MaxValue)
        {
            element.Kind = ElementKind.Integer;
            element.A = (long)value;
            return;
        }

        element.Kind = ElementKind.Decimal;
        // A holds the low 64 bits of the 96-bit coefficient, and B packs the flags word above the
        // high coefficient word, so Decimal elements are equal only when coefficient, scale and
        // sign all match.
        element.A = ((long)(uint)bits[1] << 32) | (uint)bits[0];
        var normalizedHigh = isZero ? bits[3] & 0x7FFFFFFF : bits[3];
        element.B = ((long)normalizedHigh << 32) | (uint)bits[2];
    }

    private static void SetGuid
    (
        ref Element element,
        Guid value
    )
    {
        Span<byte> bytes = stackalloc byte[16];
        // A Guid is always 16 bytes, so the span is large enough and the return value is not
        // checked.
        value.TryWriteBytes(bytes);
        element.A = BitConverter.ToInt64(bytes
            .Slice(0, 8));
        element.B = BitConverter.ToInt64(bytes
            .Slice(8, 8));
    }

    private static int HashOf
    (
        ref Element element
    )
    {
        if (element.Kind == ElementKind.Text)
        {
            // Because Equals rejects on a hash mismatch before calling AreEqual, texts that
            // SqlTextComparison.AreEqual treats as equal must also get equal GetTextHashCode
            // values.
            return ((SqlTextComparison.GetTextHashCode(element.Text ?? string.Empty) * 17) + 1);
        }

        var state = (element.A * 31L) + element.B;
        // Folds the 64-bit state into 32 bits and mixes in the kind, so Integer 1 and Boolean 1
        // get different hashes; Equals also tells them apart by kind.
        return (int)state ^ (int)(state >> 32) ^ ((byte)element.Kind << 24);
    }

    public bool Equals
    (
        GroupKey? other
    )
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals
                (
                    this,
                    other
                ))
        {
            return true;
        }

        // Equal keys always have equal cached hashes, so a mismatch rejects before any element is
        // compared.
        if (hashCode != other.hashCode || elements.Length != other.elements.Length)
        {
            return false;
        }

        for
        (
            var i = 0;
            i < elements.Length;
            i++
        )
        {
            ref var left = ref elements[i];
            ref var right = ref other.elements[i];

            // For Text elements A and B are zero on both sides, so only the kind check counts here
            // and the text is compared below.
            if (left.Kind != right.Kind || left.A != right.A || left.B != right.B)
            {
                return false;
            }

            if (left.Kind == ElementKind.Text && !SqlTextComparison.AreEqual(left.Text, right.Text))
            {
                return false;
            }
        }

        return true;
    }

    public override bool Equals
    (
        object? obj
    )
    {
        return Equals(obj as GroupKey);
    }

    public override int GetHashCode()
    {
        return hashCode;
    }

    /// <summary>
    /// Joins elements with '|', writing nulls as empty, text as is and other kinds as Kind:A, with
    /// :B added when B is nonzero; for example, (5, null, "x") gives Integer:5||x. Equality never
    /// uses this text.
    /// </summary>
    public override string ToString()
    {
        var result = new StringBuilder();

        foreach
        (
            var element in elements
        )
        {
            if (result.Length > 0)
            {
                result.Append('|');
            }

            var e = element;
            switch (e.Kind)
            {
                case ElementKind.Null:
                    break;
                case ElementKind.Text:
                    result.Append(e.Text);
                    break;
                default:
                    result.Append(e.Kind.ToString())
                        .Append(':')
                        .Append(e.A.ToString(CultureInfo.InvariantCulture));
                    if (e.B != 0)
                    {
                        result.Append(':')
                            .Append(e.B.ToString(CultureInfo.InvariantCulture));
                    }

                    break;
            }
        }

        return result.ToString();
    }
}
