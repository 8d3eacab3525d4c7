using System.Collections;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Draritix.Basics;

/// <summary>
/// Turning values into text: formatting that never fails, joining that accepts null, line endings,
/// encodings by name, escaped literals, fingerprints and durations.
/// </summary>
public static class StringifyFormat
{
    /// <summary>
    /// The line endings, longest first, to split a text into lines.
    /// </summary>
    public static readonly string[] NextLineOptions = ["\r\n", "\n", "\r"];

    static StringifyFormat()
    {
        // Makes code pages such as Windows-1252 available next to the Unicode encodings.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }

    /// <summary>
    /// Formats like <see cref="string.Format(string, object[])"/>, but never fails: a format that does
    /// not fit its arguments gives the format followed by the arguments, and a null format gives the
    /// arguments alone.
    /// </summary>
    public static string FormatSafe(string format, params object[] args)
    {
        if (format == null)
        {
            return args == null || args.Length == 0 ? null : JoinNull(", ", args);
        }

        if (args == null || args.Length == 0)
        {
            return format;
        }

        try
        {
            return string.Format(format, args);
        }
        catch (FormatException)
        {
            return format + " [" + JoinNull(", ", args) + "]";
        }
    }

    /// <summary>
    /// Joins the values with <paramref name="separator"/>, leaving out null values; null when
    /// <paramref name="values"/> is null.
    /// </summary>
    public static string JoinNull(string separator, params object[] values)
    {
        return JoinNull(separator, (IEnumerable)values);
    }

    /// <summary>
    /// Joins the values with <paramref name="separator"/>, leaving out null values; null when
    /// <paramref name="values"/> is null.
    /// </summary>
    public static string JoinNull<T>(string separator, IEnumerable<T> values)
    {
        return JoinNull(separator, (IEnumerable)values);
    }

    /// <summary>
    /// Joins the texts with <paramref name="separator"/>, leaving out null values; null when
    /// <paramref name="values"/> is null.
    /// </summary>
    public static string JoinNull(string separator, string[] values)
    {
        return JoinNull(separator, (IEnumerable)values);
    }

    private static string JoinNull(string separator, IEnumerable values)
    {
        if (values == null)
        {
            return null;
        }

        StringBuilder result = new StringBuilder();
        bool first = true;

        foreach (object value in values)
        {
            if (value == null)
            {
                continue;
            }

            if (!first)
            {
                result.Append(separator);
            }

            result.Append(value);
            first = false;
        }

        return result.ToString();
    }

    /// <summary>
    /// Replaces every line ending (CR LF, LF or CR) by <paramref name="replacement"/>; null stays null.
    /// </summary>
    public static string ReplaceLineEndings(string text, string replacement)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        return string.Join(replacement ?? string.Empty, text.Split(NextLineOptions, StringSplitOptions.None));
    }

    /// <summary>
    /// The encoding named <paramref name="encodingName"/>, such as "utf-8" or "Windows-1252"; code
    /// pages are accepted by number too.
    /// </summary>
    public static Encoding GetEncoding(GlobalState owner, ExecutionOptions executionOptions, string encodingName)
    {
        try
        {
            return int.TryParse(encodingName, NumberStyles.None, CultureInfo.InvariantCulture, out int codePage)
                ? Encoding.GetEncoding(codePage)
                : Encoding.GetEncoding(encodingName.Trim());
        }
        catch (ArgumentException e)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensfm001", $"The encoding '{encodingName}' is unknown.", "Use a name such as 'utf-8' or 'Windows-1252', or the number of a code page.", null, null, e);
        }
    }

    /// <summary>
    /// The text as a C# string literal, quotes included; "null" for null.
    /// </summary>
    public static string GetCSharpEscaped(GlobalState owner, ExecutionOptions executionOptions, string text)
    {
        if (text == null)
        {
            return "null";
        }

        StringBuilder result = new StringBuilder(text.Length + 2);
        result.Append('"');

        foreach (char c in text)
        {
            switch (c)
            {
                case '"': result.Append("\\\""); break;
                case '\\': result.Append("\\\\"); break;
                case '\0': result.Append("\\0"); break;
                case '\a': result.Append("\\a"); break;
                case '\b': result.Append("\\b"); break;
                case '\f': result.Append("\\f"); break;
                case '\n': result.Append("\\n"); break;
                case '\r': result.Append("\\r"); break;
                case '\t': result.Append("\\t"); break;
                case '\v': result.Append("\\v"); break;
                default:
                    if (char.IsControl(c) || char.IsSurrogate(c))
                    {
                        result.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        result.Append(c);
                    }

                    break;
            }
        }

        result.Append('"');
        return result.ToString();
    }

    /// <summary>
    /// A fingerprint of the values, such as a cache key: the SHA-256 hash, in hexadecimal, of the
    /// values in invariant text. Equal values in the same order give the same fingerprint; null
    /// differs from an empty text.
    /// </summary>
    public static string GetFingerprint(GlobalState owner, ExecutionOptions executionOptions, params object[] values)
    {
        StringBuilder text = new StringBuilder();

        foreach (object value in values ?? [])
        {
            string part = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);

            // The length in front keeps the parts apart, whatever they hold.
            text.Append(part == null ? "-1" : part.Length.ToString(CultureInfo.InvariantCulture)).Append(':').Append(part).Append('|');
        }

        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text.ToString())));
    }

    /// <summary>
    /// The duration in words, for a time span.
    /// </summary>
    public static string GetHumanReadableDurationMs(GlobalState owner, ExecutionOptions executionOptions, TimeSpan duration)
    {
        return GetHumanReadableDurationMs(owner, executionOptions, duration.TotalMilliseconds);
    }

    /// <summary>
    /// A duration in milliseconds as text for people, such as "2 days 3 hours" or "4.2 seconds";
    /// null for null.
    /// </summary>
    public static string GetHumanReadableDurationMs(GlobalState owner, ExecutionOptions executionOptions, double? durationMs)
    {
        if (!durationMs.HasValue)
        {
            return null;
        }

        TimeSpan duration = TimeSpan.FromMilliseconds(Math.Abs(durationMs.Value));
        string sign = durationMs.Value < 0 ? "-" : string.Empty;

        if (duration.TotalSeconds < 1)
        {
            return $"{sign}{duration.TotalMilliseconds:N0} ms";
        }

        if (duration.TotalMinutes < 1)
        {
            return $"{sign}{duration.TotalSeconds:N1} seconds";
        }

        if (duration.TotalHours < 1)
        {
            return $"{sign}{Plural(duration.Minutes, "minute")}{Optional(duration.Seconds, "second")}";
        }

        if (duration.TotalDays < 1)
        {
            return $"{sign}{Plural(duration.Hours, "hour")}{Optional(duration.Minutes, "minute")}";
        }

        return $"{sign}{Plural(duration.Days, "day")}{Optional(duration.Hours, "hour")}";
    }

    private static string Plural(int count, string unit) => count == 1 ? $"1 {unit}" : $"{count:N0} {unit}s";

    private static string Optional(int count, string unit) => count == 0 ? string.Empty : " " + Plural(count, unit);
}
