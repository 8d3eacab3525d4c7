using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

using Draritix.Basics;

namespace Draritix.Sql.V1;

/// <summary>
/// Oracle date format mask, such as <c>DD-MON-YYYY HH24:MI:SS</c>, to format a date with and to
/// read a date by. Elements are matched without regard to case; text between double quotes and
/// the punctuation - / , . ; : and space are taken literally.
/// </summary>
internal sealed class DateFormatMask
{
    private static readonly ConcurrentDictionary<string, DateFormatMask> masks = new(StringComparer.Ordinal);

    /// <summary>
    /// Elements, longest first where one starts with another.
    /// </summary>
    private static readonly string[] elementNames =
    [
        "YYYY", "RRRR", "YY", "RR", "Y",
        "MONTH", "MON", "MM", "Q",
        "DAY", "DDD", "DD", "DY", "D",
        "HH24", "HH12", "HH",
        "MI", "SS",
        "FF1", "FF2", "FF3", "FF4", "FF5", "FF6", "FF7", "FF",
        "A.M.", "P.M.", "AM", "PM",
        "IW", "WW"
    ];

    private readonly List<(string element, string literal)> parts;

    private readonly Regex parser;

    private DateFormatMask(string mask, List<(string element, string literal)> parts)
    {
        Mask       = mask;
        this.parts = parts;
        parser     = new Regex("^" + BuildPattern() + "$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant, TimeSpan.FromSeconds(1));
    }

    public string Mask { get; }

    /// <summary>
    /// The mask, or an error when it holds an element that is not supported.
    /// </summary>
    public static DateFormatMask Get(GlobalState owner, ExecutionOptions executionOptions, string mask)
        => Find(owner, executionOptions, mask)
           ?? throw new ValidationException(owner, executionOptions, "itgenfmk001", $"'{mask}' is no date format mask.");

    /// <summary>
    /// The mask, or null when it holds an element that is not supported.
    /// </summary>
    public static DateFormatMask Find(GlobalState owner, ExecutionOptions executionOptions, string mask)
    {
        if (string.IsNullOrEmpty(mask))
        {
            return null;
        }

        if (masks.TryGetValue(mask, out var known))
        {
            return known;
        }

        var parts = Split(mask);

        if (parts == null)
        {
            return null;
        }

        return masks.GetOrAdd(mask, m => new DateFormatMask(m, parts));
    }

    private static List<(string element, string literal)> Split(string mask)
    {
        var parts = new List<(string, string)>();
        int i = 0;

        while (i < mask.Length)
        {
            char c = mask[i];

            if (c == '"')
            {
                int end = mask.IndexOf('"', i + 1);

                if (end < 0)
                {
                    return null;
                }

                parts.Add((null, mask.Substring(i + 1, end - i - 1)));
                i = end + 1;
                continue;
            }

            if ("-/,.;: ".IndexOf(c) >= 0)
            {
                parts.Add((null, c.ToString()));
                i++;
                continue;
            }

            string found = null;

            foreach (var name in elementNames)
            {
                if (string.Compare(mask, i, name, 0, name.Length, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    found = name;
                    break;
                }
            }

            if (found == null)
            {
                return null;
            }

            parts.Add((found, null));
            i += found.Length;
        }

        return parts;
    }

    /// <summary>
    /// The date formatted by the mask, with English month and day names.
    /// </summary>
    public string Format(GlobalState owner, ExecutionOptions executionOptions, DateTime value)
    {
        var culture = CultureInfo.InvariantCulture;
        var sb      = new StringBuilder();

        foreach (var (element, literal) in parts)
        {
            sb.Append(element switch
            {
                null             => literal,
                "YYYY" or "RRRR" => value.Year.ToString("0000", culture),
                "YY" or "RR"     => (value.Year % 100).ToString("00", culture),
                "Y"              => (value.Year % 10).ToString(culture),
                "MONTH"          => culture.DateTimeFormat.GetMonthName(value.Month).ToUpperInvariant(),
                "MON"            => culture.DateTimeFormat.GetAbbreviatedMonthName(value.Month).ToUpperInvariant(),
                "MM"             => value.Month.ToString("00", culture),
                "Q"              => ((value.Month + 2) / 3).ToString(culture),
                "DAY"            => value.DayOfWeek.ToString().ToUpperInvariant(),
                "DY"             => culture.DateTimeFormat.GetAbbreviatedDayName(value.DayOfWeek).ToUpperInvariant(),
                "DDD"            => value.DayOfYear.ToString("000", culture),
                "DD"             => value.Day.ToString("00", culture),
                // Day of the week counted from Sunday as 1.
                "D"              => ((int)value.DayOfWeek + 1).ToString(culture),
                "HH24"           => value.Hour.ToString("00", culture),
                "HH12" or "HH"   => (value.Hour % 12 == 0 ? 12 : value.Hour % 12).ToString("00", culture),
                "MI"             => value.Minute.ToString("00", culture),
                "SS"             => value.Second.ToString("00", culture),
                "FF"             => value.ToString("fffffff", culture),
                "AM" or "PM"     => value.Hour < 12 ? "AM" : "PM",
                "A.M." or "P.M." => value.Hour < 12 ? "A.M." : "P.M.",
                "IW"             => ISOWeek.GetWeekOfYear(value).ToString("00", culture),
                "WW"             => ((value.DayOfYear - 1) / 7 + 1).ToString("00", culture),
                _                => value.ToString(new string('f', element[2] - '0'), culture)
            });
        }

        return sb.ToString();
    }

    private string BuildPattern()
    {
        var sb = new StringBuilder();
        int index = 0;

        foreach (var (element, literal) in parts)
        {
            if (element == null)
            {
                sb.Append(Regex.Escape(literal));
                continue;
            }

            string group = "g" + index++;

            sb.Append("(?<").Append(group).Append('>').Append(element switch
            {
                "YYYY" or "RRRR"                     => @"\d{4}",
                "YY" or "RR"                         => @"\d{2}",
                "Y" or "Q" or "D"                    => @"\d",
                "MONTH" or "DAY"                     => @"[A-Za-z]+",
                "MON" or "DY"                        => @"[A-Za-z]{3}",
                "DDD"                                => @"\d{1,3}",
                "AM" or "PM"                         => @"[AaPp][Mm]",
                "A.M." or "P.M."                     => @"[AaPp]\.[Mm]\.",
                "FF"                                 => @"\d{1,7}",
                _ when element.StartsWith("FF")      => @"\d{1," + element[2] + "}",
                _                                    => @"\d{1,2}"
            }).Append(')');
        }

        return sb.ToString();
    }

    /// <summary>
    /// The date the text gives by the mask; the parts the mask does not give come from
    /// <paramref name="now"/> (year and month) or are the first day and midnight.
    /// </summary>
    public DateTime Parse(GlobalState owner, ExecutionOptions executionOptions, string text, DateTime now)
    {
        var match = parser.Match(text?.Trim() ?? string.Empty);

        if (!match.Success)
        {
            throw new ValidationException(owner, executionOptions, "itgenfmk002", $"'{text}' does not match the date format mask '{Mask}'.");
        }

        int year = now.Year, month = now.Month, day = 1, hour = 0, minute = 0, second = 0, dayOfYear = 0;
        long ticks = 0;
        bool? pm = null;
        int index = 0;
        var culture = CultureInfo.InvariantCulture;

        foreach (var (element, _) in parts)
        {
            if (element == null)
            {
                continue;
            }

            string value = match.Groups["g" + index++].Value;

            switch (element)
            {
                case "YYYY" or "RRRR": year = int.Parse(value, culture); break;
                case "YY": year = now.Year / 100 * 100 + int.Parse(value, culture); break;
                // RR takes the century that brings the year nearest to now.
                case "RR":
                    year = now.Year / 100 * 100 + int.Parse(value, culture);
                    if (year - now.Year > 50) year -= 100; else if (now.Year - year >= 50) year += 100;
                    break;
                case "Y": year = now.Year / 10 * 10 + int.Parse(value, culture); break;
                case "MM": month = int.Parse(value, culture); break;
                case "MON": month = MonthOf(value, true); break;
                case "MONTH": month = MonthOf(value, false); break;
                case "DD": day = int.Parse(value, culture); break;
                case "DDD": dayOfYear = int.Parse(value, culture); break;
                case "HH24": hour = int.Parse(value, culture); break;
                case "HH12" or "HH": hour = int.Parse(value, culture) % 12; break;
                case "MI": minute = int.Parse(value, culture); break;
                case "SS": second = int.Parse(value, culture); break;
                case "AM" or "PM" or "A.M." or "P.M.": pm = char.ToUpperInvariant(value[0]) == 'P'; break;
                default:
                    if (element.StartsWith("FF"))
                    {
                        ticks = long.Parse(value.PadRight(7, '0'), culture);
                    }

                    // Q, D, DY, DAY, IW and WW are read but do not set the date.
                    break;
            }
        }

        if (month == 0)
        {
            throw new ValidationException(owner, executionOptions, "itgenfmk003", $"'{text}' holds no month of the date format mask '{Mask}'.");
        }

        if (pm == true)
        {
            hour += 12;
        }

        try
        {
            var date = dayOfYear > 0
                ? new DateTime(year, 1, 1).AddDays(dayOfYear - 1)
                : new DateTime(year, month, day);

            return date.AddHours(hour).AddMinutes(minute).AddSeconds(second).AddTicks(ticks);
        }
        catch (ArgumentOutOfRangeException)
        {
            throw new ValidationException(owner, executionOptions, "itgenfmk004", $"'{text}' is no valid date for the date format mask '{Mask}'.");
        }
    }

    private static int MonthOf(string name, bool abbreviated)
    {
        var format = CultureInfo.InvariantCulture.DateTimeFormat;

        for (int month = 1; month <= 12; month++)
        {
            var candidate = abbreviated ? format.GetAbbreviatedMonthName(month) : format.GetMonthName(month);

            if (string.Equals(candidate, name, StringComparison.OrdinalIgnoreCase))
            {
                return month;
            }
        }

        return 0;
    }
}

/// <summary>
/// Oracle number format mask, such as <c>FM999G999D99</c> or <c>S0000.00</c>, to read a number by:
/// digits 9 and 0, the decimal separator D or <c>.</c>, the group separator G or <c>,</c>, a sign
/// S, MI or PR, a currency $ or L, and FM.
/// </summary>
internal sealed class NumberFormatMask
{
    private readonly int integerDigits;

    private readonly int fractionDigits;

    private readonly string mask;

    private NumberFormatMask(string mask, int integerDigits, int fractionDigits)
    {
        this.mask           = mask;
        this.integerDigits  = integerDigits;
        this.fractionDigits = fractionDigits;
    }

    /// <summary>
    /// Whether the value is a number, which a number mask can format.
    /// </summary>
    public static bool SupportsMask(object value)
        => value is decimal or double or float or int or long or short or byte or sbyte or uint or ulong or ushort;

    /// <summary>
    /// The number formatted by the mask: 9 a digit (leading zeros left out), 0 a digit, D or . the
    /// decimal point, G or , a group separator, S a leading sign, MI a trailing minus, PR angle
    /// brackets around a negative number, $ a dollar sign; a number with more integer digits
    /// than the mask gives # signs, as in SQL.
    /// </summary>
    public string FormatValue(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        decimal number = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        var upper = mask.ToUpperInvariant();
        bool trailingMinus = upper.Contains("MI"), brackets = upper.Contains("PR"), sign = upper.Contains('S');
        var digits = new StringBuilder();

        foreach (char c in upper.Replace("FM", string.Empty).Replace("MI", string.Empty).Replace("PR", string.Empty))
        {
            switch (c)
            {
                case '9': digits.Append('#'); break;
                case '0': digits.Append('0'); break;
                case 'D' or '.': digits.Append('.'); break;
                case 'G' or ',': digits.Append(','); break;
            }
        }

        var rounded = Math.Round(Math.Abs(number), fractionDigits, MidpointRounding.AwayFromZero);

        if (decimal.Truncate(rounded).ToString(CultureInfo.InvariantCulture).TrimStart('0').Length > integerDigits)
        {
            return new string('#', integerDigits + fractionDigits + (fractionDigits > 0 ? 2 : 1));
        }

        var text = rounded.ToString(digits.ToString(), CultureInfo.InvariantCulture);

        if (text.Length == 0 || text.StartsWith('.'))
        {
            text = "0" + text;
        }

        if (upper.Contains('$'))
        {
            text = "$" + text;
        }

        if (number < 0)
        {
            return brackets ? "<" + text + ">" : trailingMinus ? text + "-" : "-" + text;
        }

        return sign ? "+" + text : trailingMinus ? text + " " : text;
    }

    /// <summary>
    /// The mask, or a validation error when it holds a character that is no number mask element.
    /// </summary>
    public static NumberFormatMask Create(GlobalState owner, ExecutionOptions executionOptions, string mask)
    {
        if (string.IsNullOrEmpty(mask))
        {
            throw new ValidationException(owner, executionOptions, "itgenfmk010", "A number mask can not be empty.");
        }

        var upper = mask.ToUpperInvariant().Replace("FM", string.Empty).Replace("MI", string.Empty).Replace("PR", string.Empty);
        int integerDigits = 0, fractionDigits = 0;
        bool inFraction = false;

        foreach (char c in upper)
        {
            switch (c)
            {
                case '9' or '0':
                    if (inFraction) fractionDigits++; else integerDigits++;
                    break;
                case 'D' or '.':
                    if (inFraction)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenfmk011", $"The number mask '{mask}' has more than one decimal separator.");
                    }

                    inFraction = true;
                    break;
                case 'G' or ',' or 'S' or '$' or 'L':
                    break;
                default:
                    throw new ValidationException(owner, executionOptions, "itgenfmk012", $"'{c}' in '{mask}' is no number mask element.");
            }
        }

        return new NumberFormatMask(mask, integerDigits, fractionDigits);
    }

    /// <summary>
    /// Reads the text as a number of the mask: at most as many digits before and after the
    /// decimal point as the mask has, with optional group separators, currency and sign.
    /// </summary>
    public bool TryParse(string text, out decimal value)
    {
        value = 0;

        if (string.IsNullOrWhiteSpace(text))
        {
            return false;
        }

        var s = text.Trim();
        bool negative = false;

        if (s.StartsWith('<') && s.EndsWith('>'))
        {
            negative = true;
            s = s[1..^1];
        }
        else if (s.EndsWith('-'))
        {
            negative = true;
            s = s[..^1];
        }
        else if (s.EndsWith('+'))
        {
            s = s[..^1];
        }

        if (s.StartsWith('-'))
        {
            negative = !negative;
            s = s[1..];
        }
        else if (s.StartsWith('+'))
        {
            s = s[1..];
        }

        s = s.Trim().TrimStart('$').Replace(",", string.Empty);

        var point = s.IndexOf('.');
        var integerPart = point < 0 ? s : s[..point];
        var fractionPart = point < 0 ? string.Empty : s[(point + 1)..];

        if (integerPart.TrimStart('0').Length > Math.Max(integerDigits, 1) || fractionPart.Length > fractionDigits)
        {
            return false;
        }

        if (!decimal.TryParse(s, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out value))
        {
            return false;
        }

        if (negative)
        {
            value = -value;
        }

        return true;
    }
}
