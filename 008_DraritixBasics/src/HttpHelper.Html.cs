using System.Globalization;

namespace Draritix.Basics;

/// <summary>
/// The values of HTML input elements of type date, datetime-local and time (RFC 3339 forms without offset), and the
/// URIs and query parameters of web pages; written from their callers in the web front end (061).
/// </summary>
public static partial class HttpHelper
{
    private const string Rfc3339Date = "yyyy'-'MM'-'dd";
    private const string Rfc3339DateTimeLocal = "yyyy'-'MM'-'dd'T'HH':'mm':'ss";
    private const string Rfc3339Time = "HH':'mm':'ss";

    /// <summary>The date of a moment as an HTML date input value, such as '2020-01-31'; null for no moment.</summary>
    public static string ConvertToRfc3339Date(DateTime? value) => value?.ToString(Rfc3339Date, CultureInfo.InvariantCulture);

    /// <summary>A moment as an HTML datetime-local input value, such as '2020-01-31T12:00:00'; null for no moment.</summary>
    public static string ConvertToRfc3339DateTimeLocal(DateTime? value) => value?.ToString(Rfc3339DateTimeLocal, CultureInfo.InvariantCulture);

    /// <summary>The time of a moment as an HTML time input value, such as '12:00:00'; null for no moment.</summary>
    public static string ConvertToRfc3339Time(DateTime? value) => value?.ToString(Rfc3339Time, CultureInfo.InvariantCulture);

    /// <summary>The moment of an HTML date input value; null when empty.</summary>
    public static DateTime? ConvertFromRfc3339Date(string value) => Parse(value, Rfc3339Date);

    /// <summary>The moment of an HTML datetime-local input value (seconds optional); null when empty.</summary>
    public static DateTime? ConvertFromRfc3339DateTimeLocal(string value) => Parse(value, Rfc3339DateTimeLocal, "yyyy'-'MM'-'dd'T'HH':'mm");

    /// <summary>The time of an HTML time input value (seconds optional) on 1 January of year 1; null when empty.</summary>
    public static DateTime? ConvertFromRfc3339Time(string value) => Parse(value, Rfc3339Time, "HH':'mm");

    private static DateTime? Parse(string value, params string[] formats) =>
        string.IsNullOrEmpty(value) ? null : DateTime.ParseExact(value, formats, CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault);

    /// <summary>The parameters of the query of a URI by name (the last value of a repeated name); empty for no URI.</summary>
    public static Dictionary<string, string> ExtractUrlParametersFromUrl(GlobalState owner, ExecutionOptions executionOptions, Uri uri)
    {
        var result = new Dictionary<string, string>();

        foreach (string pair in (uri?.Query ?? string.Empty).TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int equals = pair.IndexOf('=');
            string name = Uri.UnescapeDataString(equals < 0 ? pair : pair.Substring(0, equals));
            result[name] = equals < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(equals + 1).Replace('+', ' '));
        }

        return result;
    }
}
