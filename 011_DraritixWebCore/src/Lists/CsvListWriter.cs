/*
 * Writes a ListExportTable to a stream as CSV: a header line of column titles, then one line per
 * row, with every line ended by CRLF. The output starts with a UTF-8 byte order mark, and the
 * stream is left open for the caller. The delimiter comes from the ListFormat. FormatCell turns
 * each value into text: numbers use the list's decimal separator and no grouping, dates follow the
 * column's data type, and other values use the invariant culture. WriteCell then separates, guards
 * and quotes each cell.
 */
using System.Globalization;
using System.Text;

namespace Draritix.Web.Core.Lists;

public static class CsvListWriter
{
    public static void Write(ListExportTable table, ListFormat format, Stream output)
    {
        // A comma decimal separator would clash with a comma delimiter, so the delimiter becomes
        // ';'. ListFormat.EU gives ';' and ListFormat.US gives ','.
        char delimiter = format.DecimalSeparator == "," ? ';' : ',';
        // The group separator is empty, so 1234.5 with ListFormat.EU is written as 1234,5 and not
        // as 1.234,5.
        NumberFormatInfo numberFormat = new NumberFormatInfo
        {
            NumberDecimalSeparator = format.DecimalSeparator,
            NumberGroupSeparator = string.Empty
        };

        using StreamWriter writer = new StreamWriter(output, new UTF8Encoding(true), bufferSize: 65536, leaveOpen: true);

        for (int i = 0; i < table.Columns.Count; i++)
        {
            // Titles count as strings, so a title starting with '=' gets the same apostrophe
            // prefix as a string cell.
            WriteCell(writer, i, delimiter, table.Columns[i].Title, isString: true);
        }

        writer.Write("\r\n");

        foreach (object[] row in table.Rows)
        {
            for (int i = 0; i < table.Columns.Count; i++)
            {
                object value = row[i];
                // Only values that were already strings get the leading-character guard, so an int
                // -5 is written as -5 while the string "-5" becomes '-5.
                WriteCell(writer, i, delimiter, FormatCell(value, table.Columns[i].DataType, numberFormat), value is string);
            }

            writer.Write("\r\n");
        }
    }

    private static string FormatCell(object value, string dataType, NumberFormatInfo numberFormat)
    {
        // A null value yields null, which WriteCell writes as an empty field. A DateTimeOffset is
        // moved to UTC before formatting. The type test limits custom number formatting to the
        // built-in numeric types.
        return value switch
        {
            null => null,
            DateTime dateTime => FormatDateTimeCell(dateTime, dataType),
            DateTimeOffset dateTimeOffset => FormatDateTimeCell(dateTimeOffset.UtcDateTime, dataType),
            bool boolean => boolean ? "true" : "false",
            IFormattable formattable when value is byte or sbyte or short or ushort or int or uint or long or ulong or float or double or decimal
                => formattable.ToString(null, numberFormat),
            _ => Convert.ToString(value, CultureInfo.InvariantCulture)
        };
    }

    private static string FormatDateTimeCell(DateTime dateTime, string dataType)
    {
        // "date" keeps only day-month-year and "time" keeps only the 24-hour clock. Any other data
        // type, including null, gets both.
        return dataType switch
        {
            "date" => dateTime.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture),
            "time" => dateTime.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
            _ => dateTime.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture)
        };
    }

    private static void WriteCell(StreamWriter writer, int index, char delimiter, string value, bool isString)
    {
        // The delimiter goes before every cell except the first, so empty cells still keep the
        // column positions.
        if (index > 0)
        {
            writer.Write(delimiter);
        }

        if (string.IsNullOrEmpty(value))
        {
            return;
        }

        // A string starting with one of these characters gets an apostrophe in front, so a
        // spreadsheet does not read "=A1" as a formula.
        if (isString && Array.IndexOf(MalignantLeadingCharacters, value[0]) >= 0)
        {
            value = "'" + value;
        }

        // A cell holding the delimiter, a quote or a line break is wrapped in quotes, with inner
        // quotes doubled. For example, a"b becomes "a""b".
        if (value.IndexOfAny(new[] { delimiter, '"', '\r', '\n' }) >= 0)
        {
            writer.Write('"');
            writer.Write(value.Replace("\"", "\"\""));
            writer.Write('"');
        }
        else
        {
            writer.Write(value);
        }
    }

    private static readonly char[] MalignantLeadingCharacters = { '=', '+', '-', '@', '\t', '\r' };
}
