/*
 * Turns a ListApiResponse into a plain table for export. Columns of type "post-action" are left
 * out. Each row becomes an object array in the same order as the kept columns. Date-type cells
 * that DataBuilder wrote as RFC 3339 strings are parsed back into UTC DateTime values, so
 * CsvListWriter can format them by data type. A separate helper builds a file name from a title.
 */
using System.Globalization;

namespace Draritix.Web.Core.Lists;

public sealed class ListExportTable
{
    private static readonly char[] InvalidFileNameChars = { '<', '>', ':', '"', '/', '\\', '|', '?', '*' };

    public ListExportTable(
        string title,
        IReadOnlyList<IListColumn> columns,
        IReadOnlyList<object[]> rows)
    {
        Title = title;
        Columns = columns;
        Rows = rows;
    }

    public string Title { get; }

    public IReadOnlyList<IListColumn> Columns { get; }

    public IReadOnlyList<object[]> Rows { get; }

    /// <summary>
    /// Returns null when the response has no columns, as with ListApiResponse.Failed. A key missing
    /// from a row leaves that cell null.
    /// </summary>
    public static ListExportTable From(string title, ListApiResponse response)
    {
        if (response.Columns == null)
        {
            return null;
        }

        IListColumn[] columns = response.Columns.Where(
            b => b.DataType != "post-action"
        ).ToArray();

        List<object[]> rows = new List<object[]>();

        // For a response built by FromRows, this enumeration runs the column generators again.
        foreach (Dictionary<string, object> rowData in response.Data ?? Enumerable.Empty<Dictionary<string, object>>())
        {
            object[] row = new object[columns.Length];

            for (int i = 0; i < columns.Length; i++)
            {
                rowData.TryGetValue(columns[i].Key, out object value);

                row[i] = IsExportableDateColumn(columns[i].DataType) && value is string text && TryParseRfc3339UtcDateTime(text) is { } dateTime
                    ? (object)dateTime
                    : value;
            }

            rows.Add(row);
        }

        return new ListExportTable(title, columns, rows);
    }

    private static bool IsExportableDateColumn(string dataType)
    {
        return dataType == "date" ||
               dataType == "datetime" ||
               dataType == "datetimehp" ||
               dataType == "time";
    }

    private static DateTime? TryParseRfc3339UtcDateTime(string text)
    {
        // The text must be at least 19 characters long with 'T' at index 10, in the shape
        // yyyy-MM-ddTHH:mm:ss. Otherwise null is returned and the original string stays in the
        // cell. Text without an offset is read as UTC, and text with an offset is converted to
        // UTC.
        if (text.Length < 19 || text[10] != 'T' ||
            !DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTime result))
        {
            return null;
        }

        return result;
    }

    public static string ToFileName(string title, string extension)
    {
        // A blank title becomes "list". Control characters and the listed characters become '_',
        // and the name is cut to 100 characters before the extension. For example, "a/b:c" with
        // "csv" gives "a_b_c.csv".
        char[] characters = (string.IsNullOrWhiteSpace(title) ? "list" : title.Trim()).ToCharArray();

        for (int i = 0; i < characters.Length; i++)
        {
            if (char.IsControl(characters[i]) || Array.IndexOf(InvalidFileNameChars, characters[i]) >= 0)
            {
                characters[i] = '_';
            }
        }

        string fileName = new string(characters);

        if (fileName.Length > 100)
        {
            fileName = fileName.Substring(0, 100);
        }

        return fileName + "." + extension;
    }
}
