using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Draritix.Data;

/// <summary>
/// Date and date/time formats of a data provider's text representation of dates.
/// </summary>
public static class TextDateFormats
{
    /// <summary>
    /// Exactly 'yyyy-MM-dd'.
    /// </summary>
    public const string Date = "yyyy-MM-dd";

    /// <summary>
    /// Exactly 'yyyy-MM-dd HH:mm:ss'.
    /// </summary>
    public const string DateTime = "yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// Separator between multiple formats.
    /// </summary>
    public const char Separator = '|';

    /// <summary>
    /// Exactly 'yyyy-MM-dd|yyyy-MM-dd HH:mm:ss'.
    /// </summary>
    public const string DateOrDateTime = "yyyy-MM-dd|yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// Splits the formats on the separator. Yields Null when no formats are given or when
    /// any of them is not a supported format.
    /// </summary>
    public static String[]? GetFormats(string? formats)
    {
        if (string.IsNullOrEmpty(formats))
        {
            return null;
        }

        // Empty pieces, as from "yyyy-MM-dd|", match neither format and make the whole input
        // unsupported.
        var all = formats.Split(Separator);

        foreach (var format in all)
        {
            if (format != Date && format != DateTime)
            {
                return null;
            }
        }

        return all;
    }

    /// <summary>
    /// With or without time. These are the only data provider date formats within Draritix.Data.
    /// </summary>
    public static bool IsSupported(string? formats)
    {
        return GetFormats(formats) is not null;
    }

    /// <summary>
    /// Is the value readable as a date or date/time in exactly one of the formats, with
    /// matching length, digits on the format's letter positions and the same other characters?
    /// </summary>
    public static bool IsValid(string? value, string? formats)
    {
        var all = GetFormats(formats);

        if (value is null || all is null)
        {
            return false;
        }

        foreach (var format in all)
        {
            // The length and character checks come before parsing, so single-digit months or days
            // and other separators are refused even where parsing alone would accept them.
            if (value.Length == format.Length
                && IsAsFormat(value, format)
                && System.DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
            {
                return true;
            }
        }

        return false;
    }

    private static bool IsAsFormat(string value, string format)
    {
        for (var i = 0; i < format.Length; i++)
        {
            var letter = char.IsLetter(format[i]);
            var character = value[i];

            // A letter position in the format requires an ASCII digit; any other position requires
            // the same character as the format.
            if (letter ? character is < '0' or > '9' : character != format[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Zero values are no dates and thus belong to the non-matching result.
    /// </summary>
    public static bool IsZeroDate(string? value)
    {
        return value == "0000-00-00" || value == "0000-00-00 00:00:00";
    }

    /// <summary>
    /// Sample values of the formats, such as "'2026-12-31' or '2026-12-31 23:59:59'".
    /// </summary>
    public static string Describe(string? formats)
    {
        var all = GetFormats(formats) ?? Array.Empty<string>();

        // A fixed moment with every field at its two-digit maximum shows the full width of each
        // format; unsupported formats give an empty string.
        return string.Join(" or ", all.Select(f => $"'{new DateTime(2026, 12, 31, 23, 59, 59).ToString(f, CultureInfo.InvariantCulture)}'"));
    }

    /// <summary>
    /// Translates a comparison against a moment into a comparison against its text in the given formats.
    /// A moment with a fraction of a second can not be written exactly: equality never holds and
    /// a greater than or equal becomes a strictly greater.
    /// </summary>
    public static bool TryGetComparison(CompareOperator compareOperator, DateTime moment, string? formats, out CompareOperator textOperator, out string[] texts)
    {
        textOperator = compareOperator;
        texts = Array.Empty<string>();

        var all = GetFormats(formats);

        if (all is null)
        {
            return false;
        }

        // Cuts the moment down to whole seconds in its own Kind; for 2026-12-31 23:59:59.5 the
        // value is 23:59:59, and the lost half second makes hasTime true.
        var value = new DateTime(moment.Ticks - moment.Ticks % TimeSpan.TicksPerSecond, moment.Kind);
        var hasTime = value != moment;
        var text = value.ToString(DateTime, CultureInfo.InvariantCulture);

        // A cut-off fraction lies strictly between the second written and the next one, so a
        // greater than or equal becomes a strictly greater than the text, a less than becomes a
        // less than or equal, and equality and inequality are refused.
        if (hasTime)
        {
            switch (compareOperator)
            {
                case CompareOperator.MoreThan:
                case CompareOperator.MoreThanOrEqual:
                    textOperator = CompareOperator.MoreThan;
                    texts = [text];
                    return true;

                case CompareOperator.LessThan:
                case CompareOperator.LessThanOrEqual:
                    textOperator = CompareOperator.LessThanOrEqual;
                    texts = [text];
                    return true;

                default:
                    return false;
            }
        }

        // A time of day can only be compared as date/time text.
        if (value.TimeOfDay != TimeSpan.Zero)
        {
            if (compareOperator == CompareOperator.Equals
                || compareOperator == CompareOperator.MoreThan
                || compareOperator == CompareOperator.MoreThanOrEqual
                || compareOperator == CompareOperator.NotEqual
                || compareOperator == CompareOperator.LessThan
                || compareOperator == CompareOperator.LessThanOrEqual)
            {
                texts = [text];
                return true;
            }

            return false;
        }

        // From here the moment is exactly midnight, so the date text and the date/time text name
        // the same point.
        var date = value.ToString(Date, CultureInfo.InvariantCulture);
        var supportsDate = all.Contains(Date);
        var supportsDateTime = all.Contains(DateTime);

        switch (compareOperator)
        {
            case CompareOperator.Equals:
            case CompareOperator.NotEqual:
                // Equality lists one text for each supported format, so a stored value in either
                // format can match; the caller decides how to combine them.
                var equalities = new List<string>(2);

                if (supportsDate)
                {
                    equalities.Add(date);
                }

                if (supportsDateTime)
                {
                    equalities.Add(text);
                }

                texts = equalities.ToArray();
                return true;

            // Strictly earlier than midnight is the day before.
            case CompareOperator.LessThan:
            case CompareOperator.MoreThanOrEqual:
                // A plain date sorts before its own midnight date/time text, so the date form
                // gives the right bound whenever the date format is supported.
                texts = [supportsDate ? date : text];
                return true;

            // Midnight matches a date and a date/time equally.
            case CompareOperator.MoreThan:
            case CompareOperator.LessThanOrEqual:
                // A date/time text sorts after its date-only text, so a strictly greater than or a
                // less than or equal on the date/time text also treats the date-only value
                // correctly.
                texts = [supportsDateTime ? text : date];
                return true;
        }

        return false;
    }

    /// <summary>
    /// Translates a comparison against a moment into one or two comparisons against whole days.
    /// The second comparison is only filled for equality and inequality; <paramref name="both"/>
    /// tells whether both comparisons must hold or either one suffices.
    /// </summary>
    public static bool TryGetDayComparison(CompareOperator compareOperator, DateTime moment, out (CompareOperator, DateTime) first, out (CompareOperator, DateTime)? second, out bool both)
    {
        first = default;
        second = default;
        both = true;

        // Whole-day bounds: dayZero is the first midnight at or after the moment, next is the
        // midnight after the moment's day.
        var day = moment.Date;

        // There is no day after the last representable day.
        if (day >= System.DateTime.MaxValue.Date)
        {
            return false;
        }

        var next = day.AddDays(1);
        // For 2026-12-31 10:00 dayZero is 2027-01-01; for 2026-12-31 00:00 it stays 2026-12-31.
        var dayZero = moment == day ? day : next;

        switch (compareOperator)
        {
            case CompareOperator.MoreThanOrEqual:
                first = (CompareOperator.MoreThanOrEqual, dayZero);
                return true;

            case CompareOperator.MoreThan:
                // Greater than any moment of a day means starting from the next day, since days
                // are compared whole.
                first = (CompareOperator.MoreThanOrEqual, next);
                return true;

            case CompareOperator.LessThan:
                first = (CompareOperator.LessThan, dayZero);
                return true;

            case CompareOperator.LessThanOrEqual:
                first = (CompareOperator.LessThan, next);
                return true;

            case CompareOperator.Equals:
                // Equality holds only for a moment that is exactly midnight; otherwise dayZero
                // equals next and the range is empty.
                first = (CompareOperator.MoreThanOrEqual, dayZero);
                second = (CompareOperator.LessThan, next);
                return true;

            case CompareOperator.NotEqual:
                first = (CompareOperator.LessThan, dayZero);
                second = (CompareOperator.MoreThanOrEqual, next);
                // Inequality is the complement of the equality range, so either bound is enough.
                both = false;
                return true;
        }

        return false;
    }
}
