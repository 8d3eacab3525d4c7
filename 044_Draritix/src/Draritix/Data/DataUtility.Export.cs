
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;

namespace Draritix.Data;

/// <summary>
/// Export of a result set to a text writer, in the formats of <see cref="ExportFormats"/> that are text: the columns and
/// rows that the export settings select, with a header as the settings tell.
/// </summary>
public static partial class DataUtility
{
    /// <summary>
    /// Comma separated values (and the other separated text formats): the fields as
    /// <see cref="ExtensionMethods.ToCsv"/> writes them, the header first when the settings ask for it.
    /// </summary>
    public static void ExportToCsv(GlobalState owner, ExecutionOptions executionOptions, ResultSet resultSet, TextWriter writer, ExportSettings exportSettings)
    {
        DatabaseColumn[] columns = GetExportColumns(resultSet, exportSettings);
        string fieldSeparator = exportSettings?.FieldSeparator ?? ",";
        string recordSeparator = exportSettings?.RecordSeparators?.FirstOrDefault(separator => !string.IsNullOrEmpty(separator)) ?? Environment.NewLine;

        if (exportSettings?.IncludeHeaders ?? true)
        {
            writer.Write(string.Join(fieldSeparator, columns.Select(column => GetExportHeader(column, exportSettings).ToCsv(owner, executionOptions, exportSettings))));
            writer.Write(recordSeparator);
        }

        foreach (ISparseArray row in GetExportRows(resultSet, exportSettings))
        {
            writer.Write(string.Join(fieldSeparator, columns.Select(column => GetExportValue(row, column).ToCsv(owner, executionOptions, exportSettings))));
            writer.Write(recordSeparator);
        }
    }

    /// <summary>
    /// JSON: an array with an object per row, its properties named after the columns.
    /// </summary>
    public static void ExportToJson(GlobalState owner, ExecutionOptions executionOptions, ResultSet resultSet, TextWriter writer, ExportSettings exportSettings)
    {
        DatabaseColumn[] columns = GetExportColumns(resultSet, exportSettings);

        writer.Write('[');

        bool first = true;

        foreach (ISparseArray row in GetExportRows(resultSet, exportSettings))
        {
            writer.Write(first ? Environment.NewLine : "," + Environment.NewLine);
            writer.Write(ToJsonObject(row, columns, exportSettings));
            first = false;
        }

        writer.Write(Environment.NewLine + "]");
    }

    /// <summary>
    /// Newline delimited JSON: a line with an object per row.
    /// </summary>
    public static void ExportToNdJson(GlobalState owner, ExecutionOptions executionOptions, ResultSet resultSet, TextWriter writer, ExportSettings exportSettings)
    {
        DatabaseColumn[] columns = GetExportColumns(resultSet, exportSettings);

        foreach (ISparseArray row in GetExportRows(resultSet, exportSettings))
        {
            writer.Write(ToJsonObject(row, columns, exportSettings));
            writer.Write('\n');
        }
    }

    /// <summary>
    /// JSON of a data set, as Newtonsoft.Json writes a <see cref="System.Data.DataSet"/>: an object with the table, named after the
    /// target table, as an array of rows.
    /// </summary>
    public static void ExportToJsonDataSet(GlobalState owner, ExecutionOptions executionOptions, ResultSet resultSet, TextWriter writer, ExportSettings exportSettings)
    {
        writer.Write(Newtonsoft.Json.JsonConvert.SerializeObject(ToDataSet(resultSet, exportSettings), Newtonsoft.Json.Formatting.Indented));
    }

    /// <summary>
    /// XML of a data set, as <see cref="System.Data.DataSet.WriteXml(TextWriter)"/> writes it: an element per row, holding an
    /// element per column.
    /// </summary>
    public static void ExportToXml(GlobalState owner, ExecutionOptions executionOptions, ResultSet resultSet, TextWriter writer, ExportSettings exportSettings)
    {
        ToDataSet(resultSet, exportSettings).WriteXml(writer);
    }

    /// <summary>
    /// HTML: a page with a table, the header in its head when the settings ask for it.
    /// </summary>
    public static void ExportToHtml(GlobalState owner, ExecutionOptions executionOptions, ResultSet resultSet, TextWriter writer, ExportSettings exportSettings)
    {
        DatabaseColumn[] columns = GetExportColumns(resultSet, exportSettings);

        writer.WriteLine("<!DOCTYPE html>");
        writer.WriteLine("<html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(exportSettings?.NameTargetTable ?? string.Empty) + "</title></head><body>");
        writer.WriteLine("<table>");

        if (exportSettings?.IncludeHeaders ?? true)
        {
            writer.WriteLine("<thead><tr>" + string.Concat(columns.Select(column => "<th>" + WebUtility.HtmlEncode(GetExportHeader(column, exportSettings)) + "</th>")) + "</tr></thead>");
        }

        writer.WriteLine("<tbody>");

        foreach (ISparseArray row in GetExportRows(resultSet, exportSettings))
        {
            writer.WriteLine("<tr>" + string.Concat(columns.Select(column => "<td>" + WebUtility.HtmlEncode(ToExportText(GetExportValue(row, column))) + "</td>")) + "</tr>");
        }

        writer.WriteLine("</tbody>");
        writer.WriteLine("</table>");
        writer.WriteLine("</body></html>");
    }

    /// <summary>
    /// Rich text: a document with a table row per row, the header first when the settings ask for it.
    /// </summary>
    public static void ExportToRtf(GlobalState owner, ExecutionOptions executionOptions, ResultSet resultSet, TextWriter writer, ExportSettings exportSettings)
    {
        DatabaseColumn[] columns = GetExportColumns(resultSet, exportSettings);

        // Each column is equally wide: 2000 twips.
        string rowDefinition = @"\trowd" + string.Concat(Enumerable.Range(1, columns.Length).Select(index => @"\cellx" + (index * 2000).ToString(CultureInfo.InvariantCulture)));

        void WriteRow(IEnumerable<string> cells, bool bold)
        {
            writer.Write(rowDefinition);
            writer.Write(bold ? @"\b " : " ");

            foreach (string cell in cells)
            {
                writer.Write(@"\intbl " + ToRtfText(cell) + @"\cell ");
            }

            writer.WriteLine((bold ? @"\b0" : string.Empty) + @"\row");
        }

        writer.WriteLine(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Calibri;}}\f0\fs20");

        if (exportSettings?.IncludeHeaders ?? true)
        {
            WriteRow(columns.Select(column => GetExportHeader(column, exportSettings)), true);
        }

        foreach (ISparseArray row in GetExportRows(resultSet, exportSettings))
        {
            WriteRow(columns.Select(column => ToExportText(GetExportValue(row, column))), false);
        }

        writer.WriteLine("}");
    }

    /// <summary>
    /// The columns of the result set that the settings include, in their order.
    /// </summary>
    private static DatabaseColumn[] GetExportColumns(ResultSet resultSet, ExportSettings exportSettings)
    {
        IEnumerable<DatabaseColumn> columns = resultSet.Fields;

        if (exportSettings?.IncludedColumnNames != null)
        {
            var included = new HashSet<string>(exportSettings.IncludedColumnNames, StringComparer.OrdinalIgnoreCase);

            columns = columns.Where(column => included.Contains(column.Name));
        }

        return columns.ToArray();
    }

    /// <summary>
    /// The rows of the result set that the settings select: from the first to the last row (counted from 1), at most
    /// the maximum number of rows when rows are limited.
    /// </summary>
    private static IEnumerable<ISparseArray> GetExportRows(ResultSet resultSet, ExportSettings exportSettings)
    {
        IEnumerable<ISparseArray> rows = resultSet.Data ?? Enumerable.Empty<ISparseArray>();

        long first = Math.Max(1, exportSettings?.FirstRow ?? 1);

        rows = rows.Skip((int)Math.Min(int.MaxValue, first - 1));

        if (exportSettings?.LastRow != null)
        {
            rows = rows.Take((int)Math.Max(0, Math.Min(int.MaxValue, exportSettings.LastRow.Value - first + 1)));
        }

        if (exportSettings?.LimitRows == true && exportSettings.MaxExportingRows != null)
        {
            rows = rows.Take((int)Math.Max(0, Math.Min(int.MaxValue, exportSettings.MaxExportingRows.Value)));
        }

        return rows;
    }

    /// <summary>
    /// The header of a column as the header format tells: {name}, {labelsingular}, {labelsingularcomposed} (with its
    /// prefix and postfix), {labelplural} and {labelheading} are filled in; a label that is empty gives the name.
    /// </summary>
    private static string GetExportHeader(DatabaseColumn column, ExportSettings exportSettings)
    {
        string format = string.IsNullOrEmpty(exportSettings?.HeaderFormat) ? "{name}" : exportSettings.HeaderFormat;

        string OrName(string label) => string.IsNullOrEmpty(label) ? column.Name : label;

        return format
            .Replace("{name}", column.Name, StringComparison.OrdinalIgnoreCase)
            .Replace("{labelsingularcomposed}", string.IsNullOrEmpty(column.LabelSingular) ? column.Name : column.LabelSingularPrefix + column.LabelSingular + column.LabelSingularPostfix, StringComparison.OrdinalIgnoreCase)
            .Replace("{labelsingular}", OrName(column.LabelSingular), StringComparison.OrdinalIgnoreCase)
            .Replace("{labelplural}", OrName(column.LabelPlural), StringComparison.OrdinalIgnoreCase)
            .Replace("{labelheading}", OrName(column.LabelHeading), StringComparison.OrdinalIgnoreCase);
    }

    private static object GetExportValue(ISparseArray row, DatabaseColumn column)
    {
        return row != null && column.Position >= 0 && column.Position < row.Length ? row[column.Position] : null;
    }

    private static string ToExportText(object value)
    {
        return value switch
        {
            null => string.Empty,
            byte[] bytes => Convert.ToBase64String(bytes),
            IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString()
        };
    }

    private static string ToJsonObject(ISparseArray row, DatabaseColumn[] columns, ExportSettings exportSettings)
    {
        using var stream = new MemoryStream();

        using (var json = new Utf8JsonWriter(stream))
        {
            json.WriteStartObject();

            foreach (DatabaseColumn column in columns)
            {
                json.WritePropertyName(column.Name);
                JsonSerializer.Serialize(json, GetExportValue(row, column));
            }

            json.WriteEndObject();
        }

        return Encoding.UTF8.GetString(stream.ToArray());
    }

    private static System.Data.DataSet ToDataSet(ResultSet resultSet, ExportSettings exportSettings)
    {
        DatabaseColumn[] columns = GetExportColumns(resultSet, exportSettings);

        var table = new System.Data.DataTable(string.IsNullOrEmpty(exportSettings?.NameTargetTable) || exportSettings.NameTargetTable.StartsWith(':') ? "Table" : exportSettings.NameTargetTable);

        foreach (DatabaseColumn column in columns)
        {
            table.Columns.Add(column.Name, typeof(string));
        }

        foreach (ISparseArray row in GetExportRows(resultSet, exportSettings))
        {
            table.Rows.Add(columns.Select(column => GetExportValue(row, column) is { } value ? (object)ToExportText(value) : DBNull.Value).ToArray());
        }

        var dataSet = new System.Data.DataSet("Export");

        dataSet.Tables.Add(table);

        return dataSet;
    }

    private static string ToRtfText(string text)
    {
        var builder = new StringBuilder(text?.Length ?? 0);

        foreach (char character in text ?? string.Empty)
        {
            switch (character)
            {
                case '\\':
                case '{':
                case '}':
                    builder.Append('\\').Append(character);
                    break;
                case '\n':
                    builder.Append(@"\line ");
                    break;
                case '\r':
                    break;
                default:
                    if (character > 127)
                    {
                        builder.Append(@"\u").Append(((int)(short)character).ToString(CultureInfo.InvariantCulture)).Append('?');
                    }
                    else
                    {
                        builder.Append(character);
                    }

                    break;
            }
        }

        return builder.ToString();
    }
}
