using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Web.Core.Site;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// Shared rendering for the administration pages: periods, tables, terms and number formats.
/// </summary>
public static partial class AdminPageKit
{
    /// <summary>The style of centred and unwrapped cells, of the hover help and of section leads.</summary>
    public const string GridCss = "th.cc,td.cc{text-align:center;white-space:nowrap;overflow-wrap:normal}th.nw,td.nw{white-space:nowrap;overflow-wrap:normal}.qh{position:relative;display:inline-block;width:16px;height:16px;margin-inline-start:5px;vertical-align:middle;cursor:help;background:url(\"data:image/svg+xml,%3Csvg id=%22Layer_1%22 xmlns=%22http://www.w3.org/2000/svg%22 xmlns:xlink=%22http://www.w3.org/1999/xlink%22 width=%2215.764%22 height=%2215.764%22 viewBox=%220 0 15.764 15.764%22 enable-background=%22new 0 0 15.764 15.764%22%3E%3Ccircle fill=%22%2347aff3%22 cx=%227.882%22 cy=%227.882%22 r=%227.882%22/%3E%3Cg%3E%3Cpath fill=%22%23fff%22 d=%22M8.931 3.657c0 .547-.411 1.003-1.064 1.003-.623.0-1.034-.456-1.034-1.003.0-.578.426-1.018 1.049-1.018C8.52 2.639 8.915 3.079 8.931 3.657zM6.939 13.125V5.724h1.87v7.401H6.939z%22/%3E%3C/g%3E%3C/svg%3E\") center/cover no-repeat;flex:none}.qh>span{position:absolute;inset-inline-start:26px;top:-10px;z-index:999;min-width:250px;max-width:360px;padding:10px;background:#74beef;color:#fff;border-radius:5px;box-shadow:2px 2px 0 #177dbf;font-size:.85rem;font-weight:400;line-height:1.4;text-align:start;text-transform:none;white-space:normal;opacity:0;visibility:hidden;transition:opacity .3s}.qh>span::after{content:'';position:absolute;inset-inline-start:-8px;top:15px;border-style:solid;border-color:transparent #74beef;border-width:5px 8px 5px 0}.qh:hover>span,.qh:focus>span{opacity:1;visibility:visible;transition:opacity .6s}p.sectionlead{margin:-4px 0 12px;color:var(--muted,inherit);font-size:.9rem;line-height:1.5}";

    /// <summary>The name of a table region for a screen reader.</summary>
    public static readonly SiteText TableRegion = new("fenladex_cloud_adm_table_region");

    /// <summary>The fixed periods a chart can be shown over.</summary>
    public sealed record Period(string Code, TimeSpan Length, string Bucket, int Buckets);

    /// <summary>
    /// The periods offered, first the default; each bucket count times the bucket size equals the
    /// length, e.g. 24 hours in 24 buckets.
    /// </summary>
    public static readonly IReadOnlyList<Period> Periods =
    [
        new("24h", TimeSpan.FromHours(24), "hour", 24),
        new("7d", TimeSpan.FromDays(7), "day", 7),
        new("30d", TimeSpan.FromDays(30), "day", 30)
    ];

    /// <summary>
    /// An unknown or missing period code falls back to the first period, so a hand-typed query
    /// never fails.
    /// </summary>
    public static Period PeriodOf(HttpContext context)
    {
        var code = context.Request.Query["period"].ToString();
        return Periods.FirstOrDefault(p => p.Code == code)
               ?? Periods[0];
    }

    /// <summary>The bucket starts, oldest first, each with its label.</summary>
    public static IReadOnlyList<(DateTime Start, string Label)> BucketsOf(Period period, DateTime nowUtc)
    {
        var list = new List<(DateTime, string)>();
        // Hourly buckets start at the whole hour of now, daily ones at midnight UTC; the current,
        // unfinished bucket is the last one.
        DateTime first = period.Bucket == "hour"
            ? new DateTime(nowUtc.Year, nowUtc.Month, nowUtc.Day, nowUtc.Hour, 0, 0, DateTimeKind.Utc)
            : nowUtc.Date;
        // Counts down so the list runs oldest first: for 24h at 14:25 the buckets start at 15:00
        // yesterday and end at 14:00 today.
        for (int i = period.Buckets - 1; i >= 0; i--)
        {
            DateTime start = period.Bucket == "hour" ? first.AddHours(-i) : first.AddDays(-i);
            list.Add((
                DateTime.SpecifyKind(start, DateTimeKind.Utc),
                period.Bucket == "hour"
                    ? start.ToString("HH:mm", CultureInfo.InvariantCulture)
                    : start.ToString("dd-MM", CultureInfo.InvariantCulture)));
        }

        return list;
    }

    /// <summary>
    /// Links naming the page per period; the active one is marked with aria-current, and the group
    /// is named by the label.
    /// </summary>
    public static string PeriodLinks(Period current, string path, string label, IReadOnlyList<string> labels)
    {
        var html = new StringBuilder($"<div class=\"period\" role=\"group\" aria-label=\"{HtmlEncoder.Default.Encode(label)}\">");
        for (int i = 0; i < Periods.Count; i++)
        {
            Period period = Periods[i];
            // The path goes in unencoded, so callers pass a fixed page path; labels must have one
            // entry per period, in the order of Periods.
            html.Append($"<a href=\"{path}?period={period.Code}\"{(period.Code == current.Code ? " aria-current=\"true\"" : string.Empty)}>")
                .Append(HtmlEncoder.Default.Encode(labels[i]))
                .Append("</a>");
        }

        return html.Append("</div>").ToString();
    }

    /// <summary>
    /// Reads every row as an array of column values, with null for a database null. Without a
    /// database the list is just empty. A missing table, column or grant adds a notice, each only
    /// once, instead of failing the page; any other error is passed on.
    /// </summary>
    public static async Task<List<object[]>> RowsAsync(
        IMonitoringHost host, string sql, Action<DbCommand>? parameters, ICollection<string> notices,
        string tableMissing, CancellationToken cancellationToken, string? tableOutdated = null,
        string? tableNotGranted = null)
    {
        var rows = new List<object[]>();
        if (!host.HasDatabase)
        {
            return rows;
        }

        try
        {
            await using var connection = await host.OpenAsync(cancellationToken)
                .ConfigureAwait(false);
            await using var command = MonitoringSql.Command(connection, sql);
            parameters?.Invoke(command);
            await using var reader = await command.ExecuteReaderAsync(cancellationToken)
                .ConfigureAwait(false);
            while (await reader.ReadAsync(cancellationToken)
                       .ConfigureAwait(false))
            {
                var row = new object[reader.FieldCount];
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    row[i] = reader.IsDBNull(i) ? null! : reader.GetValue(i);
                }

                rows.Add(row);
            }
        }
        catch (Exception e) when (MonitoringSql.IsUndefinedTable(e))
        {
            if (!notices.Contains(tableMissing))
            {
                notices.Add(tableMissing);
            }
        }
        catch (Exception e) when (MonitoringSql.IsUndefinedColumn(e))
        {
            // A missing column reads as an outdated table; without a separate text, the
            // missing-table notice stands in.
            string text = tableOutdated ?? tableMissing;
            if (!notices.Contains(text))
            {
                notices.Add(text);
            }
        }
        catch (Exception e) when (MonitoringSql.IsInsufficientPrivilege(e))
        {
            // Falls back along the more specific texts, so a caller that gives only the
            // missing-table text still shows one notice.
            string text = tableNotGranted ?? tableOutdated ?? tableMissing;
            if (!notices.Contains(text))
            {
                notices.Add(text);
            }
        }

        return rows;
    }

    public static void Parameter(DbCommand command, string name, object? value)
    {
        DbParameter parameter = command.CreateParameter();
        parameter.ParameterName = name;
        // A null value is sent as a database null, which providers need instead of a null
        // reference.
        parameter.Value = value ?? DBNull.Value;
        command.Parameters.Add(parameter);
    }

    /// <summary>Each notice as a lead paragraph, marked as a warning.</summary>
    public static string Notices(IEnumerable<string> notices)
    {
        var html = new StringBuilder();
        foreach (string notice in notices)
            html.Append("<p class=\"lead\">").Append(AdminCharts.StateWord(AdminState.Warning, notice))
                .Append("</p>");
        return html.ToString();
    }

    /// <summary>The number as a number, locale-independent, nothing to nothing.</summary>
    public static string Number(object? value)
    {
        // N0 rounds to whole numbers and groups by comma: 1234.6 gives "1,235".
        return value == null ? string.Empty : Convert.ToDecimal(value, CultureInfo.InvariantCulture)
            .ToString("N0", CultureInfo.InvariantCulture);
    }

    public static string Text(object? value) => Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;

    /// <summary>
    /// Null reads as zero, so summing rows with empty cells needs no checks.
    /// </summary>
    public static long Long(object? value) => value == null ? 0 : Convert.ToInt64(value, CultureInfo.InvariantCulture);

    public static decimal Dec(object? value) =>
        value == null ? 0 : Convert.ToDecimal(value, CultureInfo.InvariantCulture);

    public static DateTime? Moment(object? value)
    {
        return value switch
        {
            DateTime d => DateTime.SpecifyKind(d.ToUniversalTime(), DateTimeKind.Utc),
            DateTimeOffset o => o.UtcDateTime,
            _ => null
        };
    }

    /// <summary>The moment as day, month, year and time to the second, in UTC.</summary>
    public static string Seconds(DateTime? utc) =>
        utc == null
            ? string.Empty
            : utc.Value.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " UTC";

    /// <summary>
    /// A span as a clock: minutes, seconds and milliseconds below an hour, hours, minutes and seconds
    /// from an hour on.
    /// </summary>
    public static string Clock(TimeSpan span)
    {
        // A negative span shows as zero. Below an hour: 83.5 seconds gives "1:23.500"; from an
        // hour on, 3725 seconds gives "1:02:05".
        if (span < TimeSpan.Zero) span = TimeSpan.Zero;
        return span.TotalHours < 1
            ? string.Format(CultureInfo.InvariantCulture, "{0}:{1:00}.{2:000}", (long)span.TotalMinutes, span.Seconds, span.Milliseconds)
            : string.Format(CultureInfo.InvariantCulture, "{0}:{1:00}:{2:00}", (long)span.TotalHours, span.Minutes, span.Seconds);
    }

    /// <summary>A span in its two largest time units.</summary>
    public static string Duration(TimeSpan span)
    {
        if (span < TimeSpan.Zero) span = TimeSpan.Zero;
        // Only the two largest units: 90,061 seconds gives "1 d 1 h", the minutes and seconds
        // dropped.
        if (span.TotalDays >= 1) return $"{(int)span.TotalDays} d {span.Hours} h";
        if (span.TotalHours >= 1) return $"{(int)span.TotalHours} h {span.Minutes} min";
        if (span.TotalMinutes >= 1) return $"{(int)span.TotalMinutes} min {span.Seconds} s";
        return $"{Math.Max(0, (int)span.TotalSeconds)} s";
    }

    /// <summary>The share of an amount of work that the tally covers; less than the minimum becomes the raw count.</summary>
    public static (string Text, bool IsShare) Share(long part, long total, int minimum)
    {
        // A minimum below 1 counts as 1, so a zero total never divides. 3 of 8 with minimum 5
        // gives "37.50 %"; with minimum 10 it gives "3 of 8".
        return total >= Math.Max(1, minimum)
            ? ((100m * part / total).ToString("0.00", CultureInfo.InvariantCulture) + " %", true)
            : (part.ToString("N0", CultureInfo.InvariantCulture) + " of " +
               total.ToString("N0", CultureInfo.InvariantCulture), false);
    }

    /// <summary>The index of the last bucket starting at or before the moment; -1 when it precedes all.</summary>
    public static int BucketIndex(IReadOnlyList<(DateTime Start, string Label)> buckets, DateTime atUtc)
    {
        // Searches from the newest bucket, as buckets are ordered oldest first; a moment after the
        // last start lands in the last bucket.
        for (int i = buckets.Count - 1; i >= 0; i--)
        {
            if (atUtc >= buckets[i].Start) return i;
        }

        return -1;
    }

    /// <summary>What a minute contributes to each bucket, summed.</summary>
    public static decimal[] Sum(
        IReadOnlyList<(DateTime Start, string Label)> buckets,
        IEnumerable<(DateTime Start, string Kind, MinuteBucket Data)> minutes,
        Func<string, bool> kind,
        Func<MinuteBucket, decimal> value)
    {
        var result = new decimal[buckets.Count];
        foreach ((DateTime start, string k, MinuteBucket data) in minutes)
        {
            // Minutes before the first bucket are dropped rather than counted in it.
            int index = BucketIndex(buckets, start);
            if (index >= 0 && kind(k))
            {
                result[index] += value(data);
            }
        }

        return result;
    }

    /// <summary>The largest value per bucket.</summary>
    public static decimal[] Largest(
        IReadOnlyList<(DateTime Start, string Label)> buckets,
        IEnumerable<(DateTime Start, decimal Value)> series)
    {
        var result = new decimal[buckets.Count];
        foreach ((DateTime start, decimal value) in series)
        {
            int index = BucketIndex(buckets, start);
            if (index >= 0)
            {
                // Starts from zero, so a bucket with only negative values shows 0.
                result[index] = Math.Max(result[index], value);
            }
        }

        return result;
    }

    /// <summary>What a minute contributes to each bucket, summed: a count accumulates.</summary>
    public static decimal[] Total(
        IReadOnlyList<(DateTime Start, string Label)> buckets,
        IEnumerable<(DateTime Start, decimal Value)> series)
    {
        var result = new decimal[buckets.Count];
        foreach ((DateTime start, decimal value) in series)
        {
            int index = BucketIndex(buckets, start);
            if (index >= 0)
            {
                result[index] += value;
            }
        }

        return result;
    }

    /// <summary>The messages that occur the most in the events, each with the highest level it was seen at.</summary>
    public static List<object[]> TopCodes(IEnumerable<MemoryEvent> events, int take)
    {
        // Codes compare ordinally, so differing case gives separate rows. Each row is the linked
        // code, its most severe level, occurrences plus suppressed repeats, and the last time
        // seen.
        return events.GroupBy(e => e.MessageCode, StringComparer.Ordinal)
            .Select(g => new object[]
                { "\u0003" + g.Key, g.Select(e => e.Level).OrderBy(Rank).First(), g.LongCount() + g.Sum(e => e.Suppressed), g.Max(e => e.OccurredUtc) })
            .OrderByDescending(i => i[2] is long n ? n : 0)
            .Take(take)
            .ToList();

        // Unknown levels rank below warning, so any known level wins the First above.
        static int Rank(string level) => level switch
        {
            "critical" => 0,
            "error" => 1,
            "warning" => 2,
            _ => 3
        };
    }

    /// <summary>The request times of one request kind, one histogram and highest value per bucket.</summary>
    public static (long[] Counts, long HighestMs)[] Histograms(
        IReadOnlyList<(DateTime Start, string Label)> buckets,
        IEnumerable<(DateTime Start, string Kind, MinuteBucket Data)> minutes,
        Func<string, bool> kind)
    {
        var result = new (long[] Counts, long HighestMs)[buckets.Count];
        for (int i = 0; i < result.Length; i++)
        {
            // One slot per upper bound plus a last one for everything above the highest bound.
            result[i] = (new long[MinuteBucket.UpperBoundsMs.Length + 1], 0);
        }

        foreach ((DateTime start, string k, MinuteBucket data) in minutes)
        {
            int index = BucketIndex(buckets, start);
            if (index < 0 || !kind(k))
            {
                continue;
            }

            long[] counts = data.Histogram;
            // Guards against histograms of another length; extra slots of a longer one are
            // ignored.
            for (int i = 0; i < counts.Length && i < result[index].Counts.Length; i++)
            {
                result[index].Counts[i] += counts[i];
            }

            result[index].Item2 = Math.Max(result[index].Item2, data.MaxMs);
        }

        return result;
    }

    /// <summary>A percentile read from the histogram; past the highest bound the largest value counts.</summary>
    public static decimal Percentile(long[] histogram, long maxMs, decimal percentile,
        int[]? upperBoundsMs = null)
    {
        int[] upper = upperBoundsMs ?? MinuteBucket.UpperBoundsMs;
        long total = 0;
        foreach (long count in histogram)
            total += count;
        if (total == 0)
            return 0;
        // The first slot whose running count reaches percentile times total holds the answer: with
        // counts 5, 3, 2 and percentile 0.9, the target 9 is reached in the third slot.
        decimal target = percentile * total;
        long accumulated = 0;
        for (int i = 0; i < histogram.Length; i++)
        {
            accumulated += histogram[i];
            if (accumulated >= target)
                return i < upper.Length ? Math.Min(upper[i], Math.Max(maxMs, 1L)) : maxMs;
        }

        return maxMs;
    }

    /// <summary>Renders an IP address as its network, not as a person: the personal host bits are replaced.</summary>
    public static string MaskAddress(string? address)
    {
        if (string.IsNullOrEmpty(address) || !IPAddress.TryParse(address, out IPAddress? ip))
            return string.Empty;
        byte[] maskedBytes;
        if (ip.IsIPv4MappedToIPv6 || ip.AddressFamily == AddressFamily.InterNetwork)
        {
            byte[] v4 = ip.MapToIPv4()
                .GetAddressBytes();
            return $"::ffff:{v4[0]}.{v4[1]}.{v4[2]}.0/120";
        }

        maskedBytes = ip.MapToIPv6()
            .GetAddressBytes();
        // Other IPv6 keeps its first 8 bytes, the /64 network prefix, and zeroes the interface
        // part.
        for (int i = 8; i < maskedBytes.Length; i++)
            maskedBytes[i] = 0;
        return new IPAddress(maskedBytes)
                   .ToString() + "/64";
    }

    /// <summary>The serializer settings of the data a page draws its charts from.</summary>
    public static readonly JsonSerializerOptions SnapshotJson = new() { WriteIndented = true };

    /// <summary>The data the page draws itself, as JSON, for the script.</summary>
    public static string Snapshot(string json) =>
        "<script type=\"application/json\" id=\"snapshot\">" + json + "</script>";

    /// <summary>A term and its explanation, as one row of a definition list.</summary>
    public static void Term(
        StringBuilder html,
        string term,
        string value,
        bool encoded = false,
        string? help = null)
    {
        html.Append("<dt>").Append(HtmlEncoder.Default.Encode(term))
            .Append(Help(help)).Append("</dt><dd>")
            .Append(encoded ? value : HtmlEncoder.Default.Encode(value)).Append("</dd>");
    }

    /// <summary>The hover help beside a label, reachable by keyboard and screen reader; nothing without a text.</summary>
    public static string Help(string? help)
    {
        if (string.IsNullOrWhiteSpace(help))
        {
            return string.Empty;
        }

        string encoded = HtmlEncoder.Default.Encode(help);
        // The inner text is hidden from screen readers because the aria-label already reads it;
        // tabindex lets keyboard focus show it by the :focus style.
        return $"<span class=\"qh\" tabindex=\"0\" role=\"img\" aria-label=\"{encoded}\"><span aria-hidden=\"true\">{encoded}</span></span>";
    }

    /// <summary>When the data was read and, with a positive interval, how often the page refreshes.</summary>
    public static string Updated(DateTime nowUtc, int seconds, string dataOf, string refreshedEvery)
    {
        string text = dataOf + " " + Seconds(nowUtc) +
                      (seconds > 0
                          ? ", " + string.Format(CultureInfo.InvariantCulture, refreshedEvery, seconds)
                          : string.Empty);
        // The refresh interval goes into data-refresh even when zero, which shows no refresh text.
        return $"<p class=\"updated\" data-refresh=\"{seconds.ToString(CultureInfo.InvariantCulture)}\">{HtmlEncoder.Default.Encode(text)}</p>";
    }

    /// <summary>An explanation below a section heading; nothing without a text.</summary>
    public static string SectionLead(string? explanation)
    {
        return string.IsNullOrWhiteSpace(explanation)
            ? string.Empty
            : "<p class=\"sectionlead\">" + HtmlEncoder.Default.Encode(explanation) + "</p>";
    }

    /// <summary>Whether a value is of a numeric type.</summary>
    public static bool IsNumber(object? value) =>
        value is sbyte or byte or short or ushort or int or uint or long or ulong or float or double or decimal
            or BigInteger;

    /// <summary>
    /// A cell value as display text: numbers, moments in UTC, spans as a clock and marked texts
    /// without their markers.
    /// </summary>
    public static string CellText(object? value)
    {
        return value switch
        {
            decimal d when d != decimal.Truncate(d) => d.ToString("#,##0.0##",
                CultureInfo.InvariantCulture),
            double or float => Convert.ToDecimal(value, CultureInfo.InvariantCulture)
                .ToString("#,##0.###", CultureInfo.InvariantCulture),
            BigInteger b => b.ToString("N0", CultureInfo.InvariantCulture),
            _ when IsNumber(value) => AdminPageKit.Number(value),
            DateTime moment => (moment.Kind == DateTimeKind.Local ? moment.ToUniversalTime() : moment)
                .ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture),
            DateTimeOffset offset => offset.UtcDateTime.ToString("dd-MM-yyyy HH:mm:ss",
                CultureInfo.InvariantCulture),
            TimeSpan span => Clock(span),
            string s when s.StartsWith('\u0001') => s[(s.IndexOf(':') + 1)..],
            string s when s.StartsWith('\u0005') && s.IndexOf('\u0005', 1) > 0 =>
                s.Substring(1, s.IndexOf('\u0005', 1) - 1),
            string s when s.StartsWith('\u0002') || s.StartsWith('\u0003') => s[1..],
            string s when s.StartsWith('\u0004') && s.IndexOf('\u0004', 1) > 1 =>
                s[(s.IndexOf('\u0004', 1) + 1)..],
            _ => Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty
        };
    }

    /// <summary>A table by hand, for the views that direct its cells; <paramref name="name"/> names that region for a screen reader.</summary>
    /// <param name="kinds">How each column is placed; left unset, the values decide.</param>
    /// <param name="help">The hover help of each header; missing hints add nothing.</param>
    public static string RichTable(IReadOnlyList<string> headers, IEnumerable<object[]> rows,
        string cssClass, string? name = null, IReadOnlyList<AdminColumnKind>? kinds = null,
        IReadOnlyList<string?>? help = null)
    {
        HtmlEncoder encoder = HtmlEncoder.Default;
        // Materialized because the rows are walked once per column to place it and again to
        // render.
        List<object[]> all = rows.ToList();
        var html = new StringBuilder(
            $"<div class=\"tscroll\" tabindex=\"0\" role=\"region\" aria-label=\"{encoder.Encode(name ?? TableRegion.In(SiteLanguage.Current))}\"><table class=\"{cssClass}\"><thead><tr>");
        // Computed once: the header and the cells of a column share its class.
        var classes = new string[headers.Count];
        for (int i = 0; i < headers.Count; i++)
        {
            int at = i;
            classes[i] = ColumnClass(
                all.Select(row => at < row.Length ? row[at] : null).ToList(),
                i == 0, kinds is not null && i < kinds.Count ? kinds[i] : AdminColumnKind.Auto);
            html.Append("<th scope=\"col\"")
                .Append(classes[i].Length == 0 ? string.Empty : $" class=\"{classes[i]}\"")
                .Append('>').Append(encoder.Encode(headers[i]))
                .Append(Help(help is not null && i < help.Count ? help[i] : null)).Append("</th>");
        }

        html.Append("</tr></thead><tbody>");
        foreach (object[] row in all)
        {
            html.Append("<tr>");
            for (int i = 0; i < headers.Count; i++)
            {
                // Every row needs at least as many cells as there are headers.
                object? value = row[i];
                string cls = classes[i];
                string open = cls.Length == 0 ? "<td>" : $"<td class=\"{cls}\">";
                if (IsNumber(value))
                {
                    html.Append(open).Append(CellText(value)).Append("</td>");
                    continue;
                }

                if (value is string marked && marked.StartsWith('\u0001'))
                {
                    html.Append(open).Append(AdminCharts.MarkedState(marked))
                        .Append("</td>");
                    continue;
                }

                if (value is string code && code.StartsWith('\u0003'))
                {
                    string name2 = code[1..];
                    html.Append(open)
                        .Append("<a href=\"/admin/events?code=")
                        .Append(Uri.EscapeDataString(name2)).Append("\">")
                        .Append(encoder.Encode(name2)).Append("</a></td>");
                    continue;
                }

                if (value is string linked && linked.StartsWith('\u0004') &&
                    linked.IndexOf('\u0004', 1) > 1 &&
                    (linked.AsSpan(1)
                         .StartsWith("/admin") ||
                     linked.AsSpan(1)
                         .StartsWith("https://")))
                {
                    int split = linked.IndexOf('\u0004', 1);
                    html.Append($"<td class=\"mono {cls}\"><a href=\"{encoder.Encode(linked.Substring(1, split - 1))}\">{encoder.Encode(linked.Substring(split + 1))}</a></td>");
                    continue;
                }

                // A text with an explanation gets its hover help.
                if (value is string tip && tip.StartsWith('\u0005') && tip.IndexOf('\u0005', 1) > 0)
                {
                    int split = tip.IndexOf('\u0005', 1);
                    html.Append(open).Append(encoder.Encode(tip.Substring(1, split - 1)))
                        .Append(Help(tip[(split + 1)..])).Append("</td>");
                    continue;
                }

                if (value is string request && request.StartsWith('\u0002'))
                {
                    string id = request[1..];
                    html.Append($"<td class=\"mono {cls}\">");
                    html.Append(id.Length == 0
                        ? string.Empty
                        : $"<a href=\"/admin/requests/{Uri.EscapeDataString(id)}\">{encoder.Encode(id)}</a>");
                    html.Append("</td>");
                    continue;
                }

                html.Append(open).Append(encoder.Encode(CellText(value)))
                    .Append("</td>");
            }

            html.Append("</tr>");
        }

        return html.Append("</tbody></table></div>").ToString();
    }

    /// <summary>
    /// How a column is placed: an explicit kind wins; otherwise moments, spans and similar values are
    /// centred, numbers go to the trailing end and short single words stay on one line.
    /// </summary>
    public static string ColumnClass(IReadOnlyList<object?> values, bool first,
        AdminColumnKind kind = AdminColumnKind.Auto)
    {
        ArgumentNullException.ThrowIfNull(values);
        // Numeric when at least one value is a number and all the others are numbers or empty.
        bool levelled = values.Any(IsNumeric) &&
                        values.All(v => v == null || IsNumeric(v));
        bool centered = IsCentredColumn(values.Select(CellText));
        if (kind == AdminColumnKind.Auto)
        {
            // An empty cell marks nothing: a column of dates with some not yet set is dates.
            var typed = values.OfType<object>()
                .Where(v => !EmptyText(CellText(v)))
                .ToList();
            // Dates, spans, flags and identifiers centre a column except the first, which centres
            // only for dates and spans.
            if (!first && typed.Count > 0 &&
                typed.All(v => v is DateTime or DateTimeOffset or TimeSpan or bool or Guid))
            {
                kind = AdminColumnKind.Centre;
            }

            if (first && typed.Count > 0 &&
                typed.All(v => v is DateTime or DateTimeOffset or TimeSpan ||
                               v is string s && IsDateLike(CellText(s))))
            {
                kind = AdminColumnKind.Centre;
            }
        }

        return kind switch
        {
            AdminColumnKind.Start => string.Empty,
            AdminColumnKind.Centre => "cc",
            AdminColumnKind.End => "num",
            _ when first => (centered && !levelled) ? "nw" : (levelled ? "num" : string.Empty),
            _ => centered ? "cc" : (levelled ? "num" : string.Empty)
        };
    }

    /// <summary>Where a text column stands: all its texts decide; a leading column of dates is centred.</summary>
    public static string TextColumnClass(IReadOnlyList<string?> texts, bool first,
        bool? numeric = null)
    {
        ArgumentNullException.ThrowIfNull(texts);
        // An explicit numeric flag wins over the guess from the texts.
        bool number = numeric ??
                      (texts.Any(v => !EmptyText(v ?? string.Empty)) &&
                       texts.All(v => EmptyText(v ?? string.Empty) || NumberLike.IsMatch((v ?? string.Empty).Trim())));
        bool centered = IsCentredColumn(texts!);
        if (first && texts.Any(v => !EmptyText(v ?? string.Empty)) &&
            texts.All(v => EmptyText(v ?? string.Empty) || IsDateLike(v ?? string.Empty)))
        {
            return "cc";
        }

        return first
            ? (centered && !number ? "nw" : (number ? "num" : string.Empty))
            : (centered ? "cc" : (number ? "num" : string.Empty));
    }

    /// <summary>Whether a text is kept on one line and centred: empty, a date or time, a short number or a short word.</summary>
    public static bool IsCentredValue(string text)
    {
        string value = (text ?? string.Empty)
            .Trim();
        if (value.Length == 0 || value == "-" || value == "—")
        {
            return true;
        }

        if (DateLike.IsMatch(value))
        {
            return true;
        }

        if (NumberLike.IsMatch(value))
        {
            // Dot-separated groups that are not thousands, like a version, stay centred; a plain number only when short.
            string[] groups = value.Split('.');
            // "1.2.10" has three groups and a non-three-digit group, so it is centred as a
            // version; "1.234.567" reads as thousands and falls to the digit count.
            bool part = groups.Length >= 3 && !value.Contains(',') &&
                        groups.Skip(1)
                            .Any(g =>
                                g.Length != 3);
            return part
                ? true
                : value.Count(char.IsDigit) <= SHORT_NUMBER_DIGITS;
        }

        if (value.Contains('/'))
        {
            return false;
        }

        if (CompositeValue.IsMatch(value))
        {
            return false;
        }

        // Short texts stay on one line; a longer single word up to 40 characters too, anything else is left to wrap.
        if (value.Length > SHORT_TEXT_LENGTH)
        {
            // Values above 16 characters stay centred only as a single word of at most 40.
            return value.Length <= 40 && !value.Any(char.IsWhiteSpace);
        }

        return true;
    }

    /// <summary>A block of HTML as plain text: the tags taken away, the entities interpreted.</summary>
    public static string PlainText(string html)
    {
        // A naive tag strip: a > inside an attribute value ends the tag early.
        return WebUtility.HtmlDecode(Regex.Replace(html ?? string.Empty, "<[^>]*>",
            string.Empty));
    }

    /// <summary>
    /// Whether a column is centred: it holds at least one value, and all its values are centred.
    /// </summary>
    /// <param name="texts">Every value of the column, headers excluded.</param>
    public static bool IsCentredColumn(IEnumerable<string> texts)
    {
        ArgumentNullException.ThrowIfNull(texts);
        List<string> values = texts.Select(t => (t ?? string.Empty).Trim()).ToList();
        // A column of only empty cells or dashes is never centred.
        return values.Any(t => t.Length > 0 && t != "-" && t != "—") &&
               values.All(IsCentredValue);
    }

    /// <summary>Whether a text is a date, a time or both.</summary>
    private static bool IsDateLike(string text)
    {
        string value = text.Trim();
        return value.Length > 0 && DateLike.IsMatch(value);
    }

    /// <summary>Whether a value reads as a number: a number itself, or a marked state whose text is a number.</summary>
    private static bool IsNumeric(object? value)
    {
        return IsNumber(value) ||
               value is string s && s.StartsWith('\u0001') && NumberLike.IsMatch(CellText(s));
    }

    /// <summary>
    /// Matches day-month-year in any order of separators, optional time, and plain clock values
    /// such as "1:23.500", with an optional UTC or Z suffix.
    /// </summary>
    private static readonly Regex DateLike = new(
        @"^(\d{1,4}[-/. ](\d{1,2}|\p{L}{3,9}\.?)[-/. ]\d{2,4}(,? \d{1,2}:\d{2}(:\d{2}(\.\d+)?)?)?|\d{1,5}:\d{2}(:\d{2})?(\.\d+)?)( ?(UTC|Z)([+-]\d{2}:?\d{2})?)?$",
        RegexOptions.CultureInvariant);

    /// <summary>A number with optional sign, group separators and a percent sign.</summary>
    private static readonly Regex NumberLike = new(
        @"^[-+]?\d(?:[\d.,\u00A0\u202F ]*\d)?( ?%)?$",
        RegexOptions.CultureInvariant);

    /// <summary>
    /// A word@word value, such as an e-mail address, is not kept on one line.
    /// </summary>
    private static readonly Regex CompositeValue =
        new(@"^[^\s@]+@[^\s@]+$", RegexOptions.CultureInvariant);
}
