/*
 * Renders two admin usage pages as HTML strings: the executions running now and the backend I/O
 * per provider. For the running page, RunningBody reads the running executions once, Intensity
 * reads each one's progress into counters, and RunningTable lays them out; the same rows then go
 * into a JSON copy with the user masked. For the I/O page, BackendIOBody takes totals for the last
 * 24 hourly buckets and since process start, sets the providers in OwnAnswerProviderNames apart,
 * charts the eight largest of the rest per hour and lists each group through BackendIOTable. Each
 * page takes one UtcNow and uses it for both its update marker and its JSON timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Web.Core.Site;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// The usage pages of the admin pages: the running executions, the backend I/O.
/// </summary>
public static class AdminUsagePages
{
    /// <summary>The page identifier of the backend I/O page.</summary>
    public const string PAGE_IO = "io";

    /// <summary>The page identifier of the running executions page.</summary>
    public const string PAGE_RUNNING = "running";

    /// <summary>The maximum number of running executions shown.</summary>
    private const int SHOWN_AT_MAX = 100;

    /// <summary>The texts of the usage pages.</summary>
    public static class Texts
    {
        /// <summary>
        /// Each field holds a key, not the wording; the wording is looked up when a page is built,
        /// through Text or the AdminSite helpers that take a SiteText.
        /// </summary>
        public static readonly SiteText RunningNow = new("fenladex_web_adm_use_running_now");

        public static readonly SiteText RunningNowLead = new("fenladex_web_adm_use_running_now_lead");

        public static readonly SiteText NothingRunning = new("fenladex_web_adm_use_nothing_running");

        /// <summary>
        /// RunningTable fills this with two values: the number of rows shown, then the total number
        /// running.
        /// </summary>
        public static readonly SiteText NotAllShownPar2 = new("fenladex_web_adm_use_not_all_shown_par2");

        public static readonly SiteText Kind = new("fenladex_web_adm_use_kind");

        public static readonly SiteText User = new("fenladex_web_adm_use_user");

        public static readonly SiteText Database = new("fenladex_web_adm_use_database");

        public static readonly SiteText What = new("fenladex_web_adm_use_what");

        public static readonly SiteText Duration = new("fenladex_web_adm_use_duration");

        public static readonly SiteText Calls = new("fenladex_web_adm_use_calls");

        public static readonly SiteText InFlight = new("fenladex_web_adm_use_in_flight");

        public static readonly SiteText Failed = new("fenladex_web_adm_use_failed");

        public static readonly SiteText ReceivedKib = new("fenladex_web_adm_use_received_kib");

        public static readonly SiteText SentKib = new("fenladex_web_adm_use_sent_kib");

        public static readonly SiteText RateKib = new("fenladex_web_adm_use_rate_kib");

        public static readonly SiteText Rows = new("fenladex_web_adm_use_rows");

        public static readonly SiteText Request = new("fenladex_web_adm_use_request");

        public static readonly SiteText BackendIO = new("fenladex_web_adm_use_backend_io");

        public static readonly SiteText BackendIOLead = new("fenladex_web_adm_use_backend_io_lead");

        /// <summary>
        /// BackendIOBody fills this with one value: the process start time from
        /// ProcessBackendIOTotals, formatted by AdminPageKit.Seconds.
        /// </summary>
        public static readonly SiteText CountedSincePar1 = new("fenladex_web_adm_use_counted_since_par1");

        public static readonly SiteText Last24Hours = new("fenladex_web_adm_use_last_24_hours");

        public static readonly SiteText SinceStart = new("fenladex_web_adm_use_since_start");

        public static readonly SiteText Platform = new("fenladex_web_adm_use_platform");

        public static readonly SiteText FromCache = new("fenladex_web_adm_use_from_cache");

        public static readonly SiteText ReceivedMib = new("fenladex_web_adm_use_received_mib");

        public static readonly SiteText SentMib = new("fenladex_web_adm_use_sent_mib");

        public static readonly SiteText RoundTrips = new("fenladex_web_adm_use_round_trips");

        public static readonly SiteText LastUtc = new("fenladex_web_adm_use_last_utc");

        public static readonly SiteText VolumeChart = new("fenladex_web_adm_use_volume_chart");

        public static readonly SiteText CallsChart = new("fenladex_web_adm_use_calls_chart");

        public static readonly SiteText OwnAnswers = new("fenladex_web_adm_use_own_answers");

        public static readonly SiteText OwnAnswersLead = new("fenladex_web_adm_use_own_answers_lead");

        public static readonly SiteText NoIO = new("fenladex_web_adm_use_no_io");
    }

    /// <summary>The providers whose backend I/O is our own answering, shown apart from the platforms.</summary>
    public static readonly IReadOnlyCollection<string> OwnAnswerProviderNames =
        new HashSet<string>(StringComparer.Ordinal)
        {
            "AppOnlineData", "BridgeOnlineOdata4", "BridgeOnlineOdata4ZipOutCache",
            "CloudData", "CloudZipOutCache",
            "DataAccessPointData", "DataAccessPointZipOutCache",
            "McpOdata4", "McpOdata4ZipOutCache",
            "UniversalSQLServerData"
        };

    /// <summary>The text of a site text, filled with its values.</summary>
    private static string Text(SiteText text, params object[] values) => AdminSite.T(text, values);

    /// <summary>
    /// The intensity of the running executions, at most a hundred: calls, bytes and rows
    /// read from the progress of each.
    /// </summary>
    public static IReadOnlyList<ExecutionIntensity> Intensity(
        GlobalState owner, ExecutionOptions executionOptions,
        IEnumerable<RunningExecution> executions, DateTime nowUtc)
    {
        // Rows are added in the order the executions are enumerated, one per execution, whether or
        // not its progress could be read.
        var result = new List<ExecutionIntensity>();

        // The cap is applied here, so the caller must pass the full count to RunningTable
        // separately; with 250 running, 100 rows come back and the table notes 100 of 250.
        foreach (var execution in executions.Take(AdminUsagePages.SHOWN_AT_MAX))
        {
            double seconds = 0;
            // Clamps the duration at zero: an execution whose StartedUtc is 2 seconds after nowUtc
            // gives -2, which becomes 0, so TimeSpan.FromSeconds later never gets a negative
            // value.
            seconds = Math.Max(seconds, (nowUtc - execution.StartedUtc).TotalSeconds);
            try
            {
                // A new reader per execution reads the progress under the execution's root,
                // counted from its start time, with the other arguments left null.
                var snapshot = new ProgressSnapshotReader().Read(
                    owner, executionOptions, execution.Root, null, execution.StartedUtc, null, null);
                result.Add(new ExecutionIntensity(
                    execution, seconds, snapshot.Calls, snapshot.CallsInFlight, snapshot.CallsFailed,
                    snapshot.BytesReceived, snapshot.BytesSent, snapshot.BytesPerSecond, snapshot.RowsOut));
            }
            catch (Exception ex) when (ex is InvalidOperationException or ArgumentException)
            {
                // Only these two exception types are caught; the execution still gets a row with
                // all counters at zero so it stays listed, while any other exception leaves this
                // method and fails the page.
                result.Add(new ExecutionIntensity(execution, seconds, 0, 0, 0, 0, 0, 0, 0));
            }
        }

        return result;
    }

    /// <summary>
    /// A table of the executions with their intensity, noting when not all are shown.
    /// </summary>
    public static string RunningTable(IReadOnlyList<ExecutionIntensity> rows, int total)
    {
        // With no rows the page shows the nothing-running lead instead of a table, and no
        // not-all-shown note.
        if (rows.Count == 0)
        {
            return AdminSite.Lead(Texts.NothingRunning);
        }

        // The 13 headings must stay in the same order as the 13 cells built for each row below.
        var header = new[]
        {
            Text(Texts.Kind), Text(Texts.User), Text(Texts.Database), Text(Texts.What), Text(Texts.Duration), Text(Texts.Calls),
            Text(Texts.InFlight), Text(Texts.Failed), Text(Texts.ReceivedKib), Text(Texts.SentKib), Text(Texts.RateKib),
            Text(Texts.Rows), Text(Texts.Request)
        };
        var ordered = rows.Select(_ => new object[]
        {
            _.Execution.Kind, _.Execution.User, _.Execution.Database, _.Execution.What, TimeSpan.FromSeconds(_.Seconds),
            _.Calls, _.CallsInFlight, _.CallsFailed, Kibibytes(_.BytesReceived), Kibibytes(_.BytesSent),
            Kibibytes(_.BytesPerSecond), _.RowsOut, "\u0002" + _.Execution.RequestId
        });

        // The note appears only when total exceeds the rows shown; both counts go through
        // AdminPageKit.Number and the table is built with the "full" argument.
        return (total > rows.Count ? AdminSite.Lead(Texts.NotAllShownPar2, AdminPageKit.Number(rows.Count), AdminPageKit.Number(total)) : string.Empty)
            + AdminPageKit.RichTable(header, ordered, "full");
    }

    /// <summary>The intensity of what runs now - one refresh per five seconds.</summary>
    public static string RunningBody(HttpContext http)
    {
        // The owner and options from the request are used both to read progress and to mask the
        // user in the JSON copy.
        var (owner, executionOptions) = AdminSite.OwnerOf(http);
        var now = DateTime.UtcNow;

        // The executions are read once, so the rows and the total passed to RunningTable come from
        // the same moment.
        var executions = RunningExecutions.Now();
        var rows = AdminUsagePages.Intensity(owner, executionOptions, executions, now);
        // The 5 is the refresh interval in seconds; in the JSON copy the user goes through
        // PersonalDataMasking.MaskText and the request id is left out.
        return AdminMonitoringPages.Updated(now, 5)
            + AdminSite.Heading(Texts.RunningNow, Texts.RunningNowLead)
            + AdminUsagePages.RunningTable(rows, executions.Count)
            + AdminSite.CopyAsJson(new RunningSnapshot
            {
                DataOfUtc = now,
                Executions = rows.Select(_ => new RunningExecutionSnapshot
                {
                    Kind = _.Execution.Kind, User = PersonalDataMasking.MaskText(owner, executionOptions, _.Execution.User), Database = _.Execution.Database,
                    What = _.Execution.What, Seconds = _.Seconds, Calls = _.Calls, CallsInFlight = _.CallsInFlight, CallsFailed = _.CallsFailed,
                    BytesReceived = _.BytesReceived, BytesSent = _.BytesSent, BytesPerSecond = _.BytesPerSecond, RowsOut = _.RowsOut
                }).ToList()
            });
    }

    /// <summary>
    /// Builds one table of provider totals; an empty list gives the no-I/O lead instead of a table.
    /// </summary>
    private static string BackendIOTable(IReadOnlyList<BackendIOTotal> rows)
    {
        if (rows.Count == 0)
        {
            return AdminSite.Lead(Texts.NoIO);
        }

        var header = new[]
        {
            Text(Texts.Platform), Text(Texts.Calls), Text(Texts.FromCache), Text(Texts.Failed),
            Text(Texts.ReceivedMib), Text(Texts.SentMib), Text(Texts.RoundTrips), Text(Texts.Rows), Text(Texts.LastUtc)
        };
        // Sorts by bytes received plus sent, largest first, then by calls; two providers with 4
        // MiB each are ordered by whichever has more calls.
        var ordered = rows
            .OrderByDescending(_ => _.BytesReceived + _.BytesSent)
            .ThenByDescending(_ => _.Calls)
            .Select(_ => new object[]
            {
                _.ProviderName, _.Calls, _.FromCache, _.Failed,
                Mebibytes(_.BytesReceived), Mebibytes(_.BytesSent), _.RoundTrips, _.Rows, _.LastUtc
            });

        return AdminPageKit.RichTable(header, ordered, "full");
    }

    /// <summary>
    /// The backend I/O per platform, over the last twenty-four hours and since the process
    /// started, with hourly charts of the eight largest platforms. The providers answering
    /// on our own behalf are shown apart.
    /// </summary>
    public static string BackendIOBody(AdminSite site)
    {
        var now = DateTime.UtcNow;
        // One 24-hour period split into 24 hourly buckets; each bucket's Item1 is its start and
        // Item2 its label, used as the chart's x-axis.
        var day = new AdminPageKit.Period("24h", TimeSpan.FromHours(24), "hour", 24);
        var buckets = AdminPageKit.BucketsOf(day, now);
        var hours = buckets.Select(_ => _.Item2).ToArray();
        // The first bucket's start bounds all the 24-hour queries; without buckets it falls back
        // to 24 hours before now.
        var since = buckets.Count == 0 ? now.AddHours(-24) : buckets[0].Item1;

        // The 24-hour totals exclude the providers in OwnAnswerProviderNames; they feed both the
        // chart ranking and the 24-hour table.
        var dayTotals = ProcessBackendIOTotals.Totals(since).Where(_ => !OwnAnswerProviderNames.Contains(_.ProviderName)).ToList();
        // Totals since start keep every provider; they are split into two tables below and go
        // whole into the JSON copy.
        var sinceStart = ProcessBackendIOTotals.Totals().ToList();
        // Hourly entries pair an hour (Item1) with that hour's totals (Item2), with the same
        // providers excluded as in the 24-hour totals.
        var perHour = ProcessBackendIOTotals.Hourly(since).Where(_ => !OwnAnswerProviderNames.Contains(_.Item2.ProviderName)).ToList();
        // Only these eight providers are charted; smaller ones still appear in the tables.
        var largest = dayTotals
            .OrderByDescending(_ => _.BytesReceived + _.BytesSent)
            .ThenByDescending(_ => _.Calls)
            .Take(8)
            .Select(_ => _.ProviderName)
            .ToArray();

        // Builds one dataset per charted provider by summing its hourly values into the buckets
        // through AdminPageKit.Total; value picks the measure, and Stack "p" puts all datasets in
        // one stack, so both charts share the provider order.
        ChartDataSet[] serie(Func<BackendIOTotal, decimal> value) => largest.Select(_name
            => new ChartDataSet(_name,
                AdminPageKit.Total(buckets,
                    perHour.Where(_h => _h.Item2.ProviderName == _name).Select(_h => (_h.Item1, value(_h.Item2))))) { Stack = "p" }).ToArray();

        var body = new StringBuilder();
        // The 60 is the refresh interval in seconds.
        body.Append(AdminMonitoringPages.Updated(now, 60));
        body.Append(AdminSite.Heading(Texts.BackendIO, Texts.BackendIOLead));
        body.Append(AdminSite.Lead(Texts.CountedSincePar1, AdminPageKit.Seconds(ProcessBackendIOTotals.StartedUtc)));
        body.Append("<div class=\"cards\">");
        // Volume per hour is bytes received plus sent, in MiB.
        body.Append(site.Chart("io-volume", Texts.VolumeChart, "bar", hours,
            serie(_ => Mebibytes(_.BytesReceived + _.BytesSent)), new AdminChartView { Stacked = true }));
        body.Append(site.Chart("io-calls", Texts.CallsChart, "bar", hours,
            serie(_ => _.Calls), new AdminChartView { Stacked = true }));
        body.Append("</div>");
        body.Append(AdminSite.Heading(Texts.Last24Hours))
            .Append(BackendIOTable(dayTotals));
        // The since-start table excludes the providers in OwnAnswerProviderNames; the next table
        // shows only those providers.
        body.Append(AdminSite.Heading(Texts.SinceStart))
            .Append(BackendIOTable(sinceStart.Where(_ => !OwnAnswerProviderNames.Contains(_.ProviderName)).ToList()));
        body.Append(AdminSite.Heading(Texts.OwnAnswers, Texts.OwnAnswersLead))
            .Append(BackendIOTable(sinceStart.Where(_ => OwnAnswerProviderNames.Contains(_.ProviderName)).ToList()));
        // Last24Hours here lacks the providers in OwnAnswerProviderNames, while SinceStart
        // includes them.
        body.Append(AdminSite.CopyAsJson(new IoSnapshot
        {
            DataOfUtc = now, CountedSinceUtc = ProcessBackendIOTotals.StartedUtc,
            Last24Hours = dayTotals, SinceStart = sinceStart
        }));

        return body.ToString();
    }

    /// <summary>
    /// The shape written by CopyAsJson for the running page; Page defaults to PAGE_RUNNING so the
    /// JSON names the page it came from.
    /// </summary>
    private sealed class RunningSnapshot
    {
        public DateTime DataOfUtc { get; init; }

        public string Page { get; init; } = PAGE_RUNNING;

        public List<RunningExecutionSnapshot> Executions { get; init; } = [];
    }

    private sealed class RunningExecutionSnapshot
    {
        public string Kind { get; init; } = string.Empty;

        public string? User { get; init; }

        public string Database { get; init; } = string.Empty;

        public string What { get; init; } = string.Empty;

        public double Seconds { get; init; }

        public long Calls { get; init; }

        public long CallsInFlight { get; init; }

        public long CallsFailed { get; init; }

        public long BytesReceived { get; init; }

        public long BytesSent { get; init; }

        public double BytesPerSecond { get; init; }

        public long RowsOut { get; init; }
    }

    /// <summary>
    /// The shape written by CopyAsJson for the I/O page; CountedSinceUtc is the process start time
    /// that the since-start totals count from.
    /// </summary>
    private sealed class IoSnapshot
    {
        public DateTime DataOfUtc { get; init; }

        public DateTime CountedSinceUtc { get; init; }

        public string Page { get; init; } = PAGE_IO;

        public List<BackendIOTotal> Last24Hours { get; init; } = [];

        public List<BackendIOTotal> SinceStart { get; init; } = [];
    }

    /// <summary>
    /// Takes a double because bytes per second is a double; 1536 bytes gives 1.5, and Math.Round on
    /// decimal rounds a midpoint to even.
    /// </summary>
    private static decimal Kibibytes(double bytes) => Math.Round((decimal)bytes / 1024M, 1);

    /// <summary>
    /// 3,000,000 bytes divided by 1,048,576 is 2.861, shown as 2.86.
    /// </summary>
    private static decimal Mebibytes(long bytes) => Math.Round(bytes / (1024M * 1024M), 2);
}
