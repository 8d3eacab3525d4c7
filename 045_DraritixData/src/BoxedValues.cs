using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data;

/// <summary>
/// Shared instances of numeric, boolean and temporal values, so that a conversion which has to
/// box - one that needs an <see langword="object"/> rather than just the value - can hand out an
/// existing block of memory instead of allocating a new one.
/// </summary>
/// <remarks>
/// A boxed value is immutable, so a shared instance may be handed to any caller as is.
/// </remarks>
public static class BoxedValues
{
    /// <summary>
    /// Each shared box is created once at type initialisation and handed out as-is, which only
    /// holds because boxed values cannot be changed.
    /// </summary>
    private static readonly object boxedTrue = true;

    private static readonly object boxedFalse = false;

    /// <summary>
    /// Range shared for int, short, double and decimal: -1023 to 1023, which is 2047 slots, with
    /// index = value + 1023.
    /// </summary>
    private const int minInteger = -1023;
    private const int maxInteger = 1023;

    private static readonly object[] smallIntegers = AllSmallIntegers();

    private static readonly DateTime unixEpochUtcValue = new(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private static readonly DateTime minimumUtcValue = new(1, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// The shared decimal zero with one decimal.
    /// </summary>
    public static readonly object DecimalZeroWithOneDecimal = 0.0m;

    /// <summary>
    /// The shared zero time span.
    /// </summary>
    public static readonly object TimeSpanZero = TimeSpan.Zero;

    /// <summary>
    /// The shared start of the Unix epoch in Coordinated Universal Time.
    /// </summary>
    public static readonly object UnixEpochUtc = unixEpochUtcValue;

    /// <summary>
    /// The shared minimum date time in Coordinated Universal Time.
    /// </summary>
    public static readonly object MinimumUtc = minimumUtcValue;

    private const int yearsBack = 20;
    private const int yearsForward = 1;

    // Midnight of the first day of the first year with shared daily date times.
    private static readonly long shortDateTimeBaseTicks = new DateTime(DateTime.UtcNow.Year - yearsBack, 1, 1, 0, 0, 0, DateTimeKind.Unspecified).Ticks;

    /// <summary>
    /// These arrays are built during static initialisation, so the constants they read must be
    /// compile-time constants; the later-declared static fields would still be zero at this point.
    /// </summary>
    private static readonly object[] shortUnspecifiedDateTimes = AllShortDateTimes(DateTimeKind.Unspecified);

    private static readonly object[] shortUtcDateTimes = AllShortDateTimes(DateTimeKind.Utc);

    private static readonly object[] shortSmallIntegers = AllSmallShortIntegers();

    private static readonly object[] longSmallIntegers = AllSmallIntegers64();

    private static readonly object[] smallBytes = AllSmallBytes();

    /// <summary>
    /// Longs share a wider upper bound, -1023 to 4096, giving 5120 slots.
    /// </summary>
    private const int maxLongSmallInteger = 4096;
    private const int maxCharacter = 127;
    private const int maxShortDates = 1000;

    /// <summary>
    /// Negative zero compares equal to 0.0, so it is recognised by its bit pattern to keep it from
    /// being mapped onto the shared positive zero box.
    /// </summary>
    private static readonly long negativeZeroBits = BitConverter.DoubleToInt64Bits(-0d);

    private static readonly object[] shortCharacters = AllSmallCharacters();

    private static readonly object[] shortUnsignedIntegers = AllSmallUnsignedIntegers();

    private static readonly object[] shortDoubles = AllSmallDoubles();

    private static readonly object[] shortDecimals = AllSmallDecimals();

    /// <summary>
    /// Declared after the constant it uses and after the daily arrays, which the lookup checks
    /// first.
    /// </summary>
    private static readonly Dictionary<long, object> shortUnspecifiedDates = AllShortDates(DateTimeKind.Unspecified);

    private static readonly Dictionary<long, object> shortUtcDates = AllShortDates(DateTimeKind.Utc);

    private static object[] AllSmallIntegers()
    {
        var result = new object[maxInteger - minInteger + 1];

        for (int i = 0; i < result.Length; i++)
        {
            result[i] = minInteger + i;
        }

        return result;
    }

    /// <summary>
    /// Returns the shared boxed instance of a boolean.
    /// </summary>
    public static object Of(bool value) => value ? boxedTrue : boxedFalse;

    /// <inheritdoc cref="Of(bool)"/>
    [return: NotNullIfNotNull(nameof(value))]
    public static object? Of(bool? value)
    {
        if (value is null)
        {
            return null;
        }

        return value.Value ? boxedTrue : boxedFalse;
    }

    /// <summary>
    /// Returns a shared boxed instance of a small integer, or a new box otherwise.
    /// </summary>
    public static object Of(int value)
        => value is >= minInteger and <= maxInteger ? smallIntegers[value - minInteger] : value;

    /// <inheritdoc cref="Of(int)"/>
    [return: NotNullIfNotNull(nameof(value))]
    public static object? Of(int? value) => value is null ? null : Of(value.Value);

    /// <summary>
    /// Returns a shared boxed instance of a small short, or a new box otherwise.
    /// </summary>
    public static object Of(short value)
        => value is >= minInteger and <= maxInteger ? shortSmallIntegers[value - minInteger] : value;

    /// <inheritdoc cref="Of(short)"/>
    [return: NotNullIfNotNull(nameof(value))]
    public static object? Of(short? value) => value is null ? null : Of(value.Value);

    /// <summary>
    /// Returns a shared boxed instance of a small long, or a new box otherwise.
    /// </summary>
    public static object Of(long value)
        => value is >= minInteger and <= maxLongSmallInteger ? longSmallIntegers[value - minInteger] : value;

    /// <inheritdoc cref="Of(long)"/>
    [return: NotNullIfNotNull(nameof(value))]
    public static object? Of(long? value) => value is null ? null : Of(value.Value);

    /// <summary>
    /// Returns the shared boxed instance of a byte.
    /// </summary>
    public static object Of(byte value) => smallBytes[value];

    /// <inheritdoc cref="Of(byte)"/>
    [return: NotNullIfNotNull(nameof(value))]
    public static object? Of(byte? value) => value is null ? null : smallBytes[value.Value];

    /// <summary>
    /// Returns the shared boxed zero time span, or a new box for any other time span.
    /// </summary>
    [return: NotNullIfNotNull(nameof(value))]
    public static object? Of(TimeSpan? value)
    {
        if (value is null)
        {
            return null;
        }

        if (value.Value == TimeSpan.Zero)
        {
            return TimeSpanZero;
        }

        return value.Value;
    }

    /// <summary>
    /// Returns a shared boxed instance of a date at midnight within the shared range, or a new
    /// box otherwise.
    /// </summary>
    public static object Of(DateTime value)
    {
        // A midnight inside the daily window maps straight to its array slot, e.g. 3 January of
        // the base year gives index 2.
        if (value.Ticks % TimeSpan.TicksPerDay == 0 && value.Ticks >= shortDateTimeBaseTicks)
        {
            long index = (value.Ticks - shortDateTimeBaseTicks) / TimeSpan.TicksPerDay;

            // Both daily arrays have the same length, so the Unspecified array's length bounds the
            // Utc array too.
            if (index < shortUnspecifiedDateTimes.Length)
            {
                // Local midnights fall through, since only Unspecified and Utc instances are
                // shared.
                switch (value.Kind)
                {
                    case DateTimeKind.Unspecified:
                        return shortUnspecifiedDateTimes[index];

                    case DateTimeKind.Utc:
                        return shortUtcDateTimes[index];
                }
            }
        }

        // Midnights outside the daily window may still match a month's first or last day kept in
        // the dictionaries.
        if (value.Ticks % TimeSpan.TicksPerDay == 0)
        {
            switch (value.Kind)
            {
                case DateTimeKind.Unspecified:
                    if (shortUnspecifiedDates.TryGetValue(value.Ticks, out object? unspecifiedDate))
                    {
                        return unspecifiedDate;
                    }

                    break;

                case DateTimeKind.Utc:
                    if (shortUtcDates.TryGetValue(value.Ticks, out object? utcDate))
                    {
                        return utcDate;
                    }

                    break;
            }
        }

        // Equality on DateTime compares ticks only, so the kind is checked too, keeping a Local or
        // Unspecified midnight of 1970-01-01 from taking the Utc epoch box; the same applies to
        // the minimum value.
        if (value == unixEpochUtcValue && value.Kind == DateTimeKind.Utc)
        {
            return UnixEpochUtc;
        }

        if (value == minimumUtcValue && value.Kind == DateTimeKind.Utc)
        {
            return MinimumUtc;
        }

        return value;
    }

    /// <inheritdoc cref="Of(DateTime)"/>
    [return: NotNullIfNotNull(nameof(value))]
    public static object? Of(DateTime? value) => value is null ? null : Of(value.Value);

    private static object[] AllSmallShortIntegers()
    {
        var result = new object[maxInteger - minInteger + 1];

        for (int i = 0; i < result.Length; i++)
        {
            result[i] = (short) (minInteger + i);
        }

        return result;
    }

    private static object[] AllSmallIntegers64()
    {
        var result = new object[maxLongSmallInteger - minInteger + 1];

        for (int i = 0; i < result.Length; i++)
        {
            result[i] = (long) (minInteger + i);
        }

        return result;
    }

    private static object[] AllSmallBytes()
    {
        var result = new object[byte.MaxValue + 1];

        for (int i = 0; i < result.Length; i++)
        {
            result[i] = (byte) i;
        }

        return result;
    }

    // One midnight per day, from the base year up to the start of the year after next.
    private static object[] AllShortDateTimes(DateTimeKind kind)
    {
        // Read from the clock separately from the base ticks, so both must land in the same year
        // for the indexes to line up.
        DateTime start = new(DateTime.UtcNow.Year - yearsBack, 1, 1, 0, 0, 0, kind);
        DateTime end = new(DateTime.UtcNow.Year + yearsForward + 1, 1, 1, 0, 0, 0, kind);

        // Covers from the base year up to the start of the year after next; a year of 2030 gives
        // 2010-01-01 to 2032-01-01, 7,670 days.
        int count = (int) ((end.Ticks - start.Ticks) / TimeSpan.TicksPerDay);

        var result = new object[count];

        for (int i = 0; i < count; i++)
        {
            result[i] = start.AddDays(i);
        }

        return result;
    }

    /// <summary>
    /// Returns a shared boxed instance of a small character, or a new box otherwise.
    /// </summary>
    public static object Of(char value)
        => value <= maxCharacter ? shortCharacters[value] : value;

    /// <inheritdoc cref="Of(char)"/>
    [return: NotNullIfNotNull(nameof(value))]
    public static object? Of(char? value) => value is null ? null : Of(value.Value);

    /// <summary>
    /// Returns a shared boxed instance of a small unsigned short, or a new box otherwise.
    /// </summary>
    public static object Of(ushort value)
        => value <= maxInteger ? shortUnsignedIntegers[value] : value;

    /// <inheritdoc cref="Of(ushort)"/>
    [return: NotNullIfNotNull(nameof(value))]
    public static object? Of(ushort? value) => value is null ? null : Of(value.Value);

    /// <summary>
    /// Returns a shared boxed instance of a small whole double other than negative zero, or a new
    /// box otherwise.
    /// </summary>
    public static object Of(double value)
    {
        if (IsSharedDouble(value))
        {
            // The cast is exact because IsSharedDouble only lets whole numbers within range
            // through.
            return shortDoubles[(int) value - minInteger];
        }

        return value;
    }

    /// <inheritdoc cref="Of(double)"/>
    [return: NotNullIfNotNull(nameof(value))]
    public static object? Of(double? value) => value is null ? null : Of(value.Value);

    /// <summary>
    /// Returns a shared boxed instance of a small whole decimal without decimals, or a new box
    /// otherwise.
    /// </summary>
    public static object Of(decimal value)
    {
        if (IsSharedDecimal(value))
        {
            // Scale zero is required, so 5.0m, which differs from 5m when formatted, gets its own
            // box instead of sharing the 5m instance.
            return shortDecimals[(int) value - minInteger];
        }

        return value;
    }

    /// <inheritdoc cref="Of(decimal)"/>
    [return: NotNullIfNotNull(nameof(value))]
    public static object? Of(decimal? value) => value is null ? null : Of(value.Value);

    /// <summary>
    /// NaN fails every comparison here and is therefore never shared.
    /// </summary>
    private static bool IsSharedDouble(double value)
        => value >= minInteger
        && value <= maxInteger
        && value == Math.Floor(value)
        && BitConverter.DoubleToInt64Bits(value) != negativeZeroBits;

    private static bool IsSharedDecimal(decimal value)
        => value >= minInteger
        && value <= maxInteger
        && value.Scale == 0;

    /// <summary>
    /// Looks up the shared boxed instance of a value.
    /// </summary>
    /// <param name="value">Value to look up.</param>
    /// <param name="shared">The shared boxed instance when found.</param>
    /// <returns>Whether a shared boxed instance was found.</returns>
    public static bool TryGetShared(object value, [NotNullWhen(true)] out object? shared)
    {
        switch (value)
        {
            case bool b:
                shared = Of(b);
                return true;

            case int i:
                return TryGetShared(i, out shared);

            case long l:
                return TryGetShared(l, out shared);

            case short s:
                return TryGetShared(s, out shared);

            case ushort u:
                return TryGetShared(u, out shared);

            case byte by:
                shared = Of(by);
                return true;

            case char c:
                return TryGetShared(c, out shared);

            case DateTime d:
                return TryGetShared(d, out shared);

            case decimal m:
                return TryGetShared(m, out shared);

            case double f:
                return TryGetShared(f, out shared);

            // Any other time span is not shared, and this branch reports false for it.
            case TimeSpan t when t == TimeSpan.Zero:
                shared = TimeSpanZero;
                return true;

            // Types without shared instances, including float, uint and ulong, report false.
            default:
                shared = null;
                return false;
        }
    }

    public static bool TryGetShared(int value, [NotNullWhen(true)] out object? shared)
    {
        if (value is >= minInteger and <= maxInteger)
        {
            shared = smallIntegers[value - minInteger];
            return true;
        }

        shared = null;
        return false;
    }

    public static bool TryGetShared(long value, [NotNullWhen(true)] out object? shared)
    {
        if (value is >= minInteger and <= maxLongSmallInteger)
        {
            shared = longSmallIntegers[value - minInteger];
            return true;
        }

        shared = null;
        return false;
    }

    public static bool TryGetShared(short value, [NotNullWhen(true)] out object? shared)
    {
        if (value is >= minInteger and <= maxInteger)
        {
            shared = shortSmallIntegers[value - minInteger];
            return true;
        }

        shared = null;
        return false;
    }

    public static bool TryGetShared(ushort value, [NotNullWhen(true)] out object? shared)
    {
        if (value <= maxInteger)
        {
            shared = shortUnsignedIntegers[value];
            return true;
        }

        shared = null;
        return false;
    }

    public static bool TryGetShared(char value, [NotNullWhen(true)] out object? shared)
    {
        if (value <= maxCharacter)
        {
            shared = shortCharacters[value];
            return true;
        }

        shared = null;
        return false;
    }

    public static bool TryGetShared(double value, [NotNullWhen(true)] out object? shared)
    {
        if (IsSharedDouble(value))
        {
            shared = shortDoubles[(int) value - minInteger];
            return true;
        }

        shared = null;
        return false;
    }

    public static bool TryGetShared(decimal value, [NotNullWhen(true)] out object? shared)
    {
        if (IsSharedDecimal(value))
        {
            shared = shortDecimals[(int) value - minInteger];
            return true;
        }

        shared = null;
        return false;
    }

    public static bool TryGetShared(DateTime value, [NotNullWhen(true)] out object? shared)
    {
        // Only midnights are ever shared; any other time of day reports false straight away.
        if (value.Ticks % TimeSpan.TicksPerDay != 0)
        {
            shared = null;
            return false;
        }

        if (value.Ticks >= shortDateTimeBaseTicks)
        {
            long index = (value.Ticks - shortDateTimeBaseTicks) / TimeSpan.TicksPerDay;

            if (index < shortUnspecifiedDateTimes.Length)
            {
                switch (value.Kind)
                {
                    case DateTimeKind.Unspecified:
                        shared = shortUnspecifiedDateTimes[index];
                        return true;

                    case DateTimeKind.Utc:
                        shared = shortUtcDateTimes[index];
                        return true;
                }
            }
        }

        switch (value.Kind)
        {
            case DateTimeKind.Unspecified:
                return shortUnspecifiedDates.TryGetValue(value.Ticks, out shared);

            case DateTimeKind.Utc:
                return shortUtcDates.TryGetValue(value.Ticks, out shared);

            // Local midnights are never shared.
            default:
                shared = null;
                return false;
        }
    }

    private static object[] AllSmallCharacters()
    {
        var result = new object[maxCharacter + 1];

        for (int i = 0; i < result.Length; i++)
        {
            result[i] = (char) i;
        }

        return result;
    }

    private static object[] AllSmallUnsignedIntegers()
    {
        var result = new object[maxInteger + 1];

        for (int i = 0; i < result.Length; i++)
        {
            result[i] = (ushort) i;
        }

        return result;
    }

    private static object[] AllSmallDoubles()
    {
        var result = new object[maxInteger - minInteger + 1];

        for (int i = 0; i < result.Length; i++)
        {
            result[i] = (double) (minInteger + i);
        }

        return result;
    }

    private static object[] AllSmallDecimals()
    {
        var result = new object[maxInteger - minInteger + 1];

        for (int i = 0; i < result.Length; i++)
        {
            result[i] = (decimal) (minInteger + i);
        }

        return result;
    }

    // The first and last day of each month, going back year by year from next year until the
    // maximum number of shared dates is reached.
    private static Dictionary<long, object> AllShortDates(DateTimeKind kind)
    {
        var result = new Dictionary<long, object>(maxShortDates);

        // Stops before a year would push the count over 1000; each year adds up to 24 entries, so
        // this covers about 41 years backwards from next year. Overlapping keys simply overwrite.
        for (int year = DateTime.UtcNow.Year + 1; result.Count + 2 * 12 <= maxShortDates && year > 1; year--)
        {
            for (int month = 1; month <= 12; month++)
            {
                DateTime first = new(year, month, 1, 0, 0, 0, kind);
                // The last day is found by stepping to the next month's first day and back one
                // day, which handles February and leap years.
                DateTime last = first.AddMonths(1).AddDays(-1);
                result[first.Ticks] = first;
                result[last.Ticks] = last;
            }
        }

        return result;
    }
}
