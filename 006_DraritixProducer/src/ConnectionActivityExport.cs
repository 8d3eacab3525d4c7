using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

using Newtonsoft.Json;

using OfficeOpenXml;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// Translates the <see cref="Draritix.Basics.LoggedSessionIO"/> calls of the data connections of the GUI into tabular data which can be saved as a CSV, JSON or a workbook.
/// </summary>
public static class ConnectionActivityExport
{
    /// <summary>
    /// Text of the column indicating reading &amp; writing activity.
    /// </summary>
    public const string ACTION_HEADING = "R/W";

    /// <summary>
    /// The columns for either activity list; the per-call columns begin with the nature of the call, the grouped columns start with the summarising figures instead.
    /// </summary>
    /// <param name="grouped">For the <see cref="ConnectionActivityGroup"/> grouped list: <c>True</c>; otherwise the per-call columns.</param>
    public static IReadOnlyList<ConnectionActivityExportColumn> GetColumns(bool grouped)
    {
        // Headings are looked up in the translations of the current data context, so the column
        // list follows the language active at the moment of the call.
        var translations = DataContext.Current.Translations;

        var columns = new List<ConnectionActivityExportColumn>();

        // The grouped columns hold the group figures in the order of GetRowsOfGroups; adding,
        // removing or moving a column here requires the same change there, since cells are matched
        // to columns by position only.
        if (grouped)
        {
            columns.Add(new ConnectionActivityExportColumn("calls", translations.fenladex_connection_activity_requests));
            columns.Add(new ConnectionActivityExportColumn("failed", translations.fenladex_connection_activity_failed));
            columns.Add(new ConnectionActivityExportColumn("durationMs", translations.fenladex_connection_activity_duration_ms));
            columns.Add(new ConnectionActivityExportColumn("action", ACTION_HEADING));
            columns.Add(new ConnectionActivityExportColumn("rows", translations.fenladex_connection_activity_rows));
            columns.Add(new ConnectionActivityExportColumn("roundTrips", translations.fenladex_connection_activity_round_trips));
            columns.Add(new ConnectionActivityExportColumn("bytesSent", translations.fenladex_connection_activity_bytes_sent));
            columns.Add(new ConnectionActivityExportColumn("bytesReceived", translations.fenladex_connection_activity_bytes_received));
            columns.Add(new ConnectionActivityExportColumn("lastStarted", translations.fenladex_connection_activity_started));
            columns.Add(new ConnectionActivityExportColumn("dataContainer", translations.fenladex_connection_activity_container));
            columns.Add(new ConnectionActivityExportColumn("statement", translations.fenladex_connection_activity_address));

            // Eleven grouped columns, matching the eleven cells of every row of GetRowsOfGroups.
            return columns;
        }

        // Thirteen per-call columns, in the order of the cells of GetRowsOfCalls; the
        // "durationMs", "action", "rows" and "statement" names are shared with the grouped list,
        // so JSON consumers find the same property under either list.
        columns.Add(new ConnectionActivityExportColumn("started", translations.fenladex_connection_activity_started));
        columns.Add(new ConnectionActivityExportColumn("durationMs", translations.fenladex_connection_activity_duration_ms));
        columns.Add(new ConnectionActivityExportColumn("action", ACTION_HEADING));
        columns.Add(new ConnectionActivityExportColumn("rows", translations.fenladex_connection_activity_rows));
        columns.Add(new ConnectionActivityExportColumn("roundTrips", translations.fenladex_connection_activity_round_trips));
        columns.Add(new ConnectionActivityExportColumn("bytesSent", translations.fenladex_connection_activity_bytes_sent));
        columns.Add(new ConnectionActivityExportColumn("bytesReceived", translations.fenladex_connection_activity_bytes_received));
        columns.Add(new ConnectionActivityExportColumn("fromCache", translations.fenladex_connection_activity_cache));
        columns.Add(new ConnectionActivityExportColumn("dataContainer", translations.fenladex_connection_activity_container));
        columns.Add(new ConnectionActivityExportColumn("partition", translations.fenladex_connection_activity_partition));
        columns.Add(new ConnectionActivityExportColumn("errorMessageCode", translations.fenladex_connection_activity_message_code));
        columns.Add(new ConnectionActivityExportColumn("origin", translations.fenladex_connection_activity_origin));
        columns.Add(new ConnectionActivityExportColumn("statement", translations.fenladex_connection_activity_address));

        return columns;
    }

    /// <summary>
    /// Translates the given calls, in the order supplied, into rows following the per-call columns.
    /// </summary>
    /// <param name="calls">The calls to export, as supplied by <see cref="ConnectionActivity.GetMaintainedCalls()"/>.</param>
    /// <param name="nowUtc">Moment at which a call still open is measured; fixed once before iterating all calls.</param>
    public static List<object[]> GetRowsOfCalls(IEnumerable<LoggedSessionIO> calls, DateTime nowUtc)
    {
        var rows = new List<object[]>();

        foreach (var call in calls)
        {
            // The cell order must stay in line with the per-call columns of GetColumns; ToJson and
            // ToWorkbook pair cells to columns by index and silently drop any cell beyond the
            // column count.
            rows.Add(
                new object[]
                {
                    call.ExecutionDateUtc,
                    ConnectionActivityFigures.GetDurationMs(call, nowUtc),
                    ConnectionActivityCalls.GetActionLetter(call.Action),
                    ConnectionActivityFigures.GetRowCount(call),
                    call.RoundTrips,
                    ConnectionActivityFigures.GetBytesSent(call),
                    ConnectionActivityFigures.GetBytesReceived(call),
                    call.FromCache,
                    call.DataContainerAlias,
                    call.Partition,
                    call.ErrorMessageCode,
                    ConnectionActivityOrigins.GetText(call.Origin),
                    ConnectionActivityCalls.GetFullAddress(call)
                });
        }

        return rows;
    }

    /// <summary>
    /// Translates the given groups into rows following the grouped columns.
    /// </summary>
    /// <param name="groups">The groups, as supplied by <see cref="ConnectionActivityGroup.Group"/>.</param>
    public static List<object[]> GetRowsOfGroups(IEnumerable<ConnectionActivityGroup> groups)
    {
        var rows = new List<object[]>();

        foreach (var group in groups)
        {
            // The cell order must stay in line with the grouped columns of GetColumns.
            rows.Add(
                new object[]
                {
                    group.CallCount,
                    group.FailedCount,
                    group.DurationMs,
                    group.ActionLetters,
                    group.RowCount,
                    group.RoundTrips,
                    group.BytesSent,
                    group.BytesReceived,
                    group.LastUtc,
                    group.DataContainerAlias,
                    group.Address
                });
        }

        return rows;
    }

    /// <summary>
    /// Translates the given columns and rows into CSV text; a comma between the quoted fields of a row and a line end behind them.
    /// </summary>
    public static string ToSeparatedValues(IReadOnlyList<ConnectionActivityExportColumn> columns, IReadOnlyList<object[]> rows)
    {
        var buffer = new StringBuilder(1024);

        var headings = new List<string>(columns.Count);

        foreach (var column in columns)
        {
            // Every field is quoted, headings included, so a translated heading holding a comma or
            // quotation mark cannot split a column.
            headings.Add(Quote(column.Heading));
        }

        buffer.AppendLine(string.Join(",", headings.ToArray()));

        // Each row is written completely, even when longer or shorter than the headings; the
        // column count of the CSV then differs per line.
        foreach (var row in rows)
        {
            var fields = new List<string>(row.Length);

            foreach (var cell in row)
            {
                // Each cell passes Stringify first, so dates, booleans and doubles come out
                // culture-independent, e.g. 12.6 ms as "13".
                fields.Add(Quote(Stringify(cell)));
            }

            buffer.AppendLine(string.Join(",", fields.ToArray()));
        }

        return buffer.ToString();
    }

    /// <summary>
    /// Translates the given rows into JSON text; either the rows enclosed in a list, or one JSON object per line.
    /// </summary>
    /// <param name="columns">The columns of the rows; taken as the names (<see cref="ConnectionActivityExportColumn.Name"/>) of the JSON object properties.</param>
    /// <param name="rows">The rows to translate.</param>
    /// <param name="perLine"><c>True</c> places each JSON object on its own line; otherwise all objects are written as one indented list.</param>
    /// <param name="lineEnd">Text used to end a JSON object on a line when <paramref name="perLine"/> is <c>True</c>; normally set to <see cref="Environment.NewLine"/>.</param>
    public static string ToJson(IReadOnlyList<ConnectionActivityExportColumn> columns, IReadOnlyList<object[]> rows, bool perLine, string lineEnd)
    {
        var objects = new List<Dictionary<string, object>>();

        foreach (var row in rows)
        {
            var object_ = new Dictionary<string, object>(columns.Count, StringComparer.Ordinal);

            // A row shorter than the columns yields an object lacking the remaining properties;
            // cells beyond the columns are left out.
            for (var iColumn = 0; iColumn < columns.Count && iColumn < row.Length; iColumn++)
            {
                // Add throws on a duplicate key, so the column names of one list must be unique.
                object_.Add(columns[iColumn].Name, row[iColumn]);
            }

            objects.Add(object_);
        }

        // The indented list is one JSON document; the per-line form writes each object unindented
        // on one line, for line-by-line readers.
        if (!perLine)
        {
            return JsonConvert.SerializeObject(objects, Formatting.Indented);
        }

        var buffer = new StringBuilder(1024);

        foreach (var object_ in objects)
        {
            // Formatting.None keeps each object on a single line; the JSON escaping of line ends
            // inside values keeps a statement from breaking the line.
            buffer.Append(JsonConvert.SerializeObject(object_, Formatting.None))
                  .Append(lineEnd);
        }

        return buffer.ToString();
    }

    /// <summary>
    /// Builds the rows into an XLSX workbook (https://learn.microsoft.com/en-us/previous-versions/office/developer/office-2007/aa338205(v=office.12)) and supplies its binary content.
    /// </summary>
    /// <param name="owner">To resolve the workbook settings of the active module.</param>
    /// <param name="executionOptions">Execution options, possibly overruled by the workbook settings.</param>
    /// <param name="columns">The columns, as supplied by <see cref="GetColumns"/>; written as the headings of the workbook.</param>
    /// <param name="rows">The rows to write.</param>
    [ExcludeFromCodeCoverage]
    public static byte[] ToWorkbook(GlobalState owner, ExecutionOptions executionOptions, IReadOnlyList<ConnectionActivityExportColumn> columns, IReadOnlyList<object[]> rows)
    {
        // The package is disposed by the using declaration once the byte array is taken.
        using var excelPackage = ExcelExport.CreateExcelPackage(owner, executionOptions, (Stream?)null, (string?)null);

        var worksheet = excelPackage.Workbook.Worksheets.Add("ConnectionActivity");

        for (var iColumn = 0; iColumn < columns.Count; iColumn++)
        {
            // Row 1 holds the headings; worksheet cells are 1-based, hence the offset of one for
            // the column index.
            worksheet.Cells[1, iColumn + 1].Value = columns[iColumn].Heading;
        }

        for (var iRow = 0; iRow < rows.Count; iRow++)
        {
            var row = rows[iRow];

            for (var iColumn = 0; iColumn < columns.Count && iColumn < row.Length; iColumn++)
            {
                // Data starts at worksheet row 2, below the headings: row index 0 lands on row 2.
                var cell = worksheet.Cells[iRow + 2, iColumn + 1];

                cell.Value = row[iColumn];

                // A date cell would otherwise show as a bare serial number; the format shows
                // milliseconds, as the CSV does.
                if (row[iColumn] is DateTime)
                {
                    cell.Style.Numberformat.Format = "yyyy-mm-dd hh:mm:ss.000";
                }
            }
        }

        return excelPackage.GetAsByteArray();
    }

    /// <summary>
    /// Tells the given value as a piece of text; <paramref name="value"/> is an element of a row, e.g. an <see cref="int"/>, a <see cref="DateTime"/> or a <see langword="null"/>.
    /// </summary>
    public static string Stringify(object? value)
    {
        // Null, e.g. an absent row count, becomes an empty field rather than the text of null.
        if (value == null)
        {
            return string.Empty;
        }

        if (value is DateTime dateTime)
        {
            // Invariant culture and a fixed pattern with milliseconds keep the text the same
            // whatever the user's regional settings, e.g. 2.5 s past noon as "12:00:02.500".
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        if (value is bool boolean)
        {
            // Booleans as 1 and 0 keep the CSV numeric, e.g. for the cache column.
            return boolean ? "1" : "0";
        }

        if (value is double d)
        {
            // F0 rounds to whole units with no group separator, e.g. a duration of 1234.56 ms
            // becomes "1235".
            return d.ToString("F0", CultureInfo.InvariantCulture);
        }

        // Other values, e.g. longs, are written invariantly; a null result of Convert.ToString
        // still yields an empty field.
        return Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
    }

    /// <summary>
    /// Places the given text between quotation marks, doubling every quotation mark the text contains; so a quotation mark, a comma or a line end within the value remain within their field.
    /// </summary>
    public static string Quote(string value)
    {
        // A null text is written as an empty quoted field.
        return $"\"{(value ?? string.Empty).Replace("\"", "\"\"")}\"";
    }
}
