/*
 * Builds the admin page section on daemon pings. Over the chosen period, it sums the sent, failed
 * and skipped counters that nodes store in the extras JSON of cs_node_states, grouped by time
 * bucket and key. Those sums feed three headline figures, each with a per-minute rate or an
 * ok/warning state, and a stacked bar chart per bucket. When the caller passes a dictionary, they
 * also go into a snapshot object under "DaemonPings". The SiteText fields are the texts the
 * section shows. Of the KEY constants, only the sent, failed and skipped ones are queried here.
 */
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Web.Core.Site;
using Microsoft.AspNetCore.Http;
namespace Draritix.Web.Core.Monitoring;
public static class DaemonPings
{
    public static readonly SiteText Heading = new("fenladex_web_adm_daemon_pings");
    public static readonly SiteText Lead = new("fenladex_web_adm_daemon_pings_lead");
    public static readonly SiteText Sent = new("fenladex_web_adm_daemon_pings_sent");
public static readonly SiteText SentHelp = new ("fenladex_web_adm_daemon_pings_sent_help");
    public static readonly SiteText Failed = new("fenladex_web_adm_daemon_pings_failed");
public static readonly SiteText FailedHelp = new ("fenladex_web_adm_daemon_pings_failed_help");
    public static readonly SiteText Skipped = new("fenladex_web_adm_daemon_pings_skipped");
public static readonly SiteText SkippedHelp = new ("fenladex_web_adm_daemon_pings_skipped_help");
    public static readonly SiteText PerBucket = new("fenladex_web_adm_daemon_pings_per_bucket");
public static readonly SiteText PerBucketHelp = new ("fenladex_web_adm_daemon_pings_per_bucket_help");    
    public static readonly SiteText PerMinutePar1 = new("fenladex_web_adm_daemon_pings_per_minute_par1");
    public static readonly SiteText AllRight = new("fenladex_web_adm_daemon_pings_all_right");
    public static readonly SiteText Look = new("fenladex_web_adm_daemon_pings_look");
 /// <summary>
 /// These are keys in the extras JSON of a node state row, and the query matches e.key against them
 /// exactly.
 /// </summary>
 public const string KEY_SENT = "daemon_pings_sent";
 public const string KEY_FAILED = "daemon_pings_failed";
 public const string KEY_SKIPPED = "daemon_pings_skipped";
 public const string KEY_RECEIVED = "daemon_pings_received";
 public const string KEY_STARTED = "daemon_pings_started";
 public const string KEY_MERGED = "daemon_pings_merged";
 public const string KEY_UNKNOWN = "daemon_pings_unknown";
 public const string KEY_SENDERS = "daemon_pings_senders";


    public static async Task<string> SectionAsync(AdminSite site, IMonitoringHost host, HttpContext http,
        AdminPageKit.Period period, AdminExplanations explained, ICollection<string> notices,
        IDictionary<string, object>? snapshot = null)
    {
        // Taken once so the buckets and the per-minute rate are measured from the same instant.
        DateTime now = DateTime.UtcNow;
        IReadOnlyList<(DateTime, string)> buckets = AdminPageKit.BucketsOf(period, now);
        string[] labels = buckets.Select(_b => _b.Item2).ToArray();
        string bucket = AdminSite.Bucket(period, "s.minute_at");
        // The node filter names npr_id bare, while the query aliases cs_node_states as s, so the
        // column is qualified with that alias.
        string scope = site.ThisNode.Replace("npr_id", "s.npr_id", StringComparison.Ordinal);
        // Each extras object is expanded into key and text-value pairs; a null extras becomes {}
        // and adds no pairs. Each value is cast to bigint and summed per bucket and key, so rows
        // come back as bucket, key, sum.
        List<object[]> sums = await AdminMonitoringPages.RowsAsync(host,
            $"select {bucket}, e.key, sum(e.value::bigint) "
            + $"from cs_node_states s cross join lateral jsonb_each_text(coalesce(s.extras, '{{}}')::jsonb) e "
            + $"where {scope} and s.minute_at >= @since and s.minute_at < @until "
            + $"and e.key in ('{KEY_SENT}', '{KEY_FAILED}', '{KEY_SKIPPED}') group by 1, 2",
            site.Since(period), notices, http).ConfigureAwait(false);
        // Series of one key's sums laid out over the period's buckets by AdminSite.PerBucket.
        decimal[] Of(string _key)
        {
            return AdminSite.PerBucket(buckets, sums.Where(_d => AdminPageKit.Text(_d[1]) == _key), 0, 2);
        }
        // Total of one key over the whole period, adding every bucket's sum.
        long Sum(string _key)
        {
            return sums.Where(_d => AdminPageKit.Text(_d[1]) == _key).Sum(_e => AdminPageKit.Long(_e[2]));
        }
        // Minutes since the first bucket's start, floored at 1 so the rate never divides by zero;
        // with no buckets it is 1. Example: first bucket 120 minutes ago and 600 sent gives 5 per
        // minute.
        double minutes = Math.Max(1, (now - (buckets.Count == 0 ? now : buckets[0].Item1)).TotalMinutes);
        long sent = Sum(KEY_SENT), failed = Sum(KEY_FAILED), skipped = Sum(KEY_SKIPPED);
        System.Text.StringBuilder html = new();
        html.Append(explained.Heading(Heading, Lead)).Append("<div class=\"figs\">");
        html.Append(AdminCharts.Figure(AdminSite.T(Sent), AdminPageKit.Number(sent),
            AdminSite.T(PerMinutePar1, AdminPageKit.Number(Math.Round(sent / minutes, 1))),
            AdminState.None, string.Empty, Of(KEY_SENT), null, explained.Of(Sent, SentHelp)));
        // Failed and skipped show no rate; zero means Ok with the all-right text, anything above
        // zero means Warning with the look text.
        html.Append(AdminCharts.Figure(AdminSite.T(Failed), AdminPageKit.Number(failed), string.Empty,
            failed == 0 ? AdminState.Ok : AdminState.Warning, failed == 0 ? AdminSite.T(AllRight) : AdminSite.T(Look),
            Of(KEY_FAILED), null, explained.Of(Failed, FailedHelp)));
        html.Append(AdminCharts.Figure(AdminSite.T(Skipped), AdminPageKit.Number(skipped), string.Empty,
            skipped == 0 ? AdminState.Ok : AdminState.Warning,
            skipped == 0 ? AdminSite.T(AllRight) : AdminSite.T(Look), Of(KEY_SKIPPED), null, explained.Of(Skipped, SkippedHelp)));
        html.Append("</div><div class=\"cards\">");
        // One bar per bucket, labelled by the bucket labels, with the three series stacked on each
        // other.
        html.Append(site.Chart("daemonpings", PerBucket, "bar", labels, new[]
            {
                AdminSite.Set(Sent, Of(KEY_SENT), "p"),
                AdminSite.Set(Failed, Of(KEY_FAILED), "p"),
                AdminSite.Set(Skipped, Of(KEY_SKIPPED), "p")
            },
            new AdminChartView { Stacked = true }, false, explained.Chart(PerBucket, PerBucketHelp)));
        html.Append("</div>");
        // Filled only when the caller passes a dictionary; its rate is rounded to two places
        // against the page's one, and the per-bucket series are computed again.
        if (snapshot is not null)
        {
            snapshot["DaemonPings"] = new PingsSnapshot
            {
                Sent = sent,
                Failed = failed,
                Skipped = skipped,
                SentPerMinute = Math.Round(sent / minutes, 2),
                Buckets = labels,
                SentPerBucket = Of(KEY_SENT),
                FailedPerBucket = Of(KEY_FAILED),
                SkippedPerBucket = Of(KEY_SKIPPED)
            };
        }
        return html.ToString();
    }

    /// <summary>
    /// Shape stored in the snapshot; its arrays default to empty so an unset one is never null.
    /// </summary>
    private sealed class PingsSnapshot
    {
        public long Sent { get; init; }
        public long Failed { get; init; }
        public long Skipped { get; init; }
        public double SentPerMinute { get; init; }
        public string[] Buckets { get; init; } = Array.Empty<string>();
        public decimal[] SentPerBucket { get; init; } = Array.Empty<decimal>();
        public decimal[] FailedPerBucket { get; init; } = Array.Empty<decimal>();
        public decimal[] SkippedPerBucket { get; init; } = Array.Empty<decimal>();
    }
}
