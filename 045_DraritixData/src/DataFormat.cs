namespace Draritix.Data;

/// <summary>
/// Supported data formats.
/// </summary>
public enum DataFormat
{
    /// <summary>
    /// Convert a UNIX epoch (seconds since January 1, 1970 at 0:00 AM UTC) into a local date and time.
    /// </summary>
    DateTimeAsUnixEpoch,

    /// <summary>
    /// Convert a UNIX epoch in milliseconds (since January 1, 1970 at 0:00 AM UTC) into a local date and time.
    /// </summary>
    DateTimeAsUnixMilliEpoch,

    /// <summary>
    /// Textual date with day, separator (e.g. '-'), month separator (e.g. '-'), full year.
    /// </summary>
    DateTimeAsDDMMYYYY,

    /// <summary>
    /// Convert from MM-DD-YYYY.
    /// </summary>
    DateTimeAsMMDDYYYY,

    /// <summary>
    /// Convert from YYYYMMDD.
    /// </summary>
    DateTimeAsYYYYMMDD,

    /// <summary>
    /// Convert from YYYY-MM-DD.
    /// </summary>
    DateTimeAsYYYYMMDDDashed,

    /// <summary>
    /// Convert from RFC3339 definition (https://datatracker.ietf.org/doc/html/rfc3339).
    /// </summary>
    DateTimeAsRfc3339,

    /// <summary>
    /// Convert from textual numeric expression with , as decimal separator to a numeric with a dot.
    /// </summary>
    DecimalCommaAsSeparator,

    /// <summary>
    /// Convert an HTML-encoded string into its actual contents.
    /// </summary>
    HtmlDecode,

    /// <summary>
    /// Convert an array into a comma-separated string.
    /// </summary>
    ArrayAsCommaSeparatedString,

    /// <summary>
    /// Convert an array into a comma-separated string with sorted values.
    /// </summary>
    ArrayAsSortedCommaSeparatedString,

    /// <summary>
    /// Convert an array of 64-bit integers into a comma-separated string.
    /// </summary>
    ArrayAsCommaSeparatedInt64,

    /// <summary>
    /// Convert an array of 64-bit integers into a sorted comma-separated string.
    /// </summary>
    ArrayAsSortedCommaSeparatedInt64,

    /// <summary>
    /// Convert a boolean value into a character '0' or '1'.
    /// </summary>
    BooleanAs01String,

    /// <summary>
    /// Convert a Cents value into the value in Euro by representing them as a decimal
    /// and dividing it by a 100 to reach the Euro value.
    /// </summary>
    CentsToDecimal,

    /// <summary>
    /// Convert a Base64-encoded value into its decoded value.
    /// </summary>
    Base64Decode,

    /// <summary>
    /// Custom transform, not contained in one of the other formats.
    /// </summary>
    Custom,

    /// <summary>
    /// Convert a textual duration into a value in seconds.
    /// </summary>
    DurationToSeconds
}
