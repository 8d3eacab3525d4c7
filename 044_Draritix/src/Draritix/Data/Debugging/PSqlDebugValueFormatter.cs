using System.Globalization;
using Draritix.Sql.V1.Debugging;

namespace Draritix.Data.Debugging;

/// <summary>
/// Formats the values which the PSQL engine passes around for display in the IDE, both plainly
/// and as the literal a PSQL statement reads back as the same value.
/// </summary>
public static class PSqlDebugValueFormatter
{
    /// <summary>
    /// Formats a value as the literal a PSQL statement reads back as the same value.
    /// </summary>
    public static string FormatLiteral(object? value)
    {
        return value switch
        {
            null or DBNull => "null",
            string s => "'" + s.Replace("'", "''") + "'",
            char c => "'" + (c == '\'' ? "''" : c.ToString()) + "'",
            DateTime or DateTimeOffset => "'" + FormatPlain(value) + "'",
            byte[] bytes => "hex_to_blob('" + Convert.ToHexString(bytes) + "')",
            _ => FormatPlain(value)
        };
    }

    /// <summary>
    /// Formats a value the way the IDE shows it: no quotes around text, for instance.
    /// </summary>
    public static string FormatPlain(object? value)
    {
        return value switch
        {
            null or DBNull => "null",
            string s => s,
            true => "true",
            false => "false",
            DateTime dt => dt.TimeOfDay == TimeSpan.Zero
                ? dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                : dt.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture),
            DateTimeOffset dto => dto.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFFzzz", CultureInfo.InvariantCulture),
            byte[] bytes => FormattableString.Invariant($"binary, {bytes.Length:N0} bytes"),
            IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString() ?? string.Empty
        };
    }
}
