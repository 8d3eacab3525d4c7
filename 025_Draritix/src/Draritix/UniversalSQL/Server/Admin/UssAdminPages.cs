/*
 * Builds the administration pages of one server node on the shared AdminSite shell, and keeps the
 * data they show. Create checks that the node runs in Cloud mode with the Draritix pool, then
 * builds the monitoring host, the process monitoring, the minute history and the site, and
 * registers one builder per page. Startup calls them in this order: AddUssAdminSignIn on the
 * services, UseUssAdminCounters before the server listens, UseUssAdminPages after routing and
 * authentication, and Start to launch monitoring and the background sampler. Each page reads the
 * node's static statistics and sessions and the minute history, renders HTML, records an
 * explanation for every term in a help dictionary, and ends with a JSON copy built from the
 * private snapshot classes.
 */
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.UniversalSQL.Server.Statistics;
using Draritix.Web.Core.Monitoring;
using Draritix.Web.Core.Site;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using Microsoft.Data.Tools.TdsLib;

namespace Draritix.UniversalSQL.Server.Admin;

/// <summary>
/// The administration pages of the server node, on the shared administration shell.
/// </summary>
public static class UssAdminPages
{
  /// <summary>
  /// The name of the product, as shown in the administration pages.
  /// </summary>
  public const string ProductName = "Draritix UniversalSQL Server";

  /// <summary>
  /// The scheme of the administration cookie.
  /// </summary>
  public const string COOKIE_SCHEME = "DraritixUniversalSqlServerAdmin";

  /// <summary>
  /// The series of the open connections.
  /// </summary>
  public const string SERIES_CONNECTIONS = "connections_open";

  /// <summary>
  /// The series of the open data contexts.
  /// </summary>
  public const string SERIES_DATA_CONTEXTS = "data_contexts";

  /// <summary>
  /// The series of the open sessions.
  /// </summary>
  public const string SERIES_SESSIONS = "sessions";

  /// <summary>
  /// The series of the open connection tasks.
  /// </summary>
  public const string SERIES_TASKS = "connection_tasks";

  /// <summary>
  /// The section of the configuration that originates the configuration page.
  /// </summary>
  public const string CONFIGURATION_SECTION = "Server";

  /// <summary>
  /// The current administration pages, set when the pages started.
  /// </summary>
  public static Context? Current { get; private set; }

  /// <summary>
  /// Applies the configured bounds of the statistics, each with its minimum.
  /// </summary>
  public static void ApplyBounds(StatisticsConfig config)
  {
    // Each bound is raised to its floor before it is stored in the static limits of the statistics
    // classes. A configured 0 ended-connection minutes becomes 1, and a negative count of kept
    // connections becomes 0.
    ServerConnectionStatisticsList.ended_connection_minutes = Math.Max(1, config.EndedConnectionMinutes);
    ServerConnectionStatisticsList.ended_connections_kept  = Math.Max(0, config.EndedConnectionsKept);
    ServerConnectionStatistics.sql_statements_s   = Math.Max(1, config.StatementsPerConnection);
    ServerConnectionStatistics.errors_s           = Math.Max(1, config.ErrorsPerConnection);
    // The client keys per minute have a floor of 10 rather than 1, so a configured 3 still keeps
    // 10 keys per minute.
    UssMinuteCounters.MaxClientsPerMinute = Math.Max(10, config.ClientKeysPerMinute);
    UssMinuteCounters.MaxUnrecognisedShapes = Math.Max(0, config.UnrecognisedShapesPerMinute);
  }

  /// <summary>
  /// Whether the administration pages are in use, which only happens in the Cloud mode with a pool of Draritix.
  /// </summary>
  public static bool IsAllowed(ServerConfig config)
    => config.IsCloudMode && config.Admin.IsConfiguredForDraritix;

  /// <summary>
  /// Creates the administration pages of the node.
  /// </summary>
  public static Context? Create(GlobalState owner, ExecutionOptions executionOptions, ServerConfig config, string nodeName)
  {
    // The admin settings are read once here and used for the warning, the monitoring sizes and the
    // site.
    UssAdminConfig admin = config.Admin;

    // When the pages are not allowed, nothing is built, no builder is registered and the caller
    // gets null.
    if (!IsAllowed(config))
    {
      // The warning is written only when admin settings exist but cannot be used. A node with no
      // admin configuration at all stays silent.
      if (admin.IsConfigured)
      {
        DraritixTrace.WriteLine(owner, executionOptions,
          $"The admin pages stay off: they need Cloud mode and a user pool of Draritix Cloud, and the authority is '{admin.Authority}' in mode '{config.Mode}'. The admin pages are for operators of Draritix only.",
          "itgenpgm233", LoggingLevel.Warning, null, admin.Authority);
      }

      // A null Context tells the caller to skip the sign-in, the counters, the mapping and Start.
      return null;
    }

    // The host, the monitoring and the history are created here and are not active yet.
    // UseUssAdminCounters activates them later.
    UssMonitoringHost host = new(nodeName);
    ProcessMonitoring monitoring = new(host, new NodeIdentity(nodeName, "web", UssMonitoringHost.ProductVersion),
      admin.Monitoring);
    // The history keeps minute buckets for the configured hours and hour buckets for the
    // configured days, as given by the monitoring settings.
    UssHistory history = new(admin.Monitoring.MinuteBucketsHours, admin.Monitoring.HourBucketsDays);

    // The shell gets the texts, message codes and navigation from the static fields of this class.
    // The navigation ids must match the keys of the Builders dictionary filled below.
    AdminSite site = new(ProductName, "universalsqlserver", UssMonitoringHost.ProductVersion, COOKIE_SCHEME, host, admin,
      nodeName, Texts, Codes, Navigation)
    {
      PartOfDraritixCloud = true
    };

    // The Context is created before the builders are registered because each builder lambda
    // captures it and passes it to its page method.
    Context result = new(site, host, admin, monitoring, history);

    // Dashboard, Activity, Clients and Configuration are synchronous, so their strings are wrapped
    // in finished tasks. Only the data contexts page awaits real work.
    site.Builders["dashboard"] = (_) => Task.FromResult(Dashboard(_, result));
    site.Builders["activity"] = (_) => Task.FromResult(Activity(_, result));
    site.Builders["clients"] = (_) => Task.FromResult(Clients(_, result));
    // The data contexts page is asynchronous because it awaits the list of open data contexts.
    site.Builders["datacontexts"] = (_) => DataContextsAsync(_, result);
    site.Builders["configuration"] = (_) => Task.FromResult(Configuration(_, result));

    // The defences page uses the node's IP validation settings. It is told where the allowed IPv6
    // addresses live in the configuration so that it can point the operator to that setting.
    AdminDefencesPage.Register(site, monitoring, config.IpValidationConfig,
      new AdminDefencesOptions
      {
        KnownAddressesSetting = "Server:IpValidation:AllowedIpV6Addresses"
      });

    AdminCentralMonitoringPage.Register(site, null, 120);

    // The dependencies page gets two callbacks. One reads the data guard counters when the page is
    // built, and one adds the identity provider card and its JSON entry.
    AdminDependenciesPage.Register(site, new AdminDependenciesOptions
    {
      DataGuard = () => UssAdminPages.DataGuardFigures(config),
      ProductCards = (_http, _explained, _cards, _snapshot) => IdentityProviderCard(_http, config, _explained, _cards, _snapshot)
    });

    return result;
  }

  /// <summary>
  /// Adds the sign-in flow of the administration pages, on the cookie scheme of these pages alone.
  /// </summary>
  public static void AddUssAdminSignIn(IServiceCollection services, ServerConfig config)
  {
    // Sign-in is registered only under the same rule as Create. A node without the admin pages
    // adds no cookie scheme and no sign-in flow.
    if (IsAllowed(config))
    {
      AdminSite.AddSignIn(services, config.Admin, COOKIE_SCHEME, ProductName, Codes);
    }
  }

  /// <summary>
  /// Starts the counters of the administration pages, which has to happen before the server listens.
  /// </summary>
  public static void UseUssAdminCounters(this IApplicationBuilder app, Context context)
  {
    // The history and the monitoring are activated before the counters are hooked into the
    // pipeline, so the first counted request already has somewhere to go.
    context.History.Activate();
    context.Monitoring.Activate();
    // Hooks the monitoring counters into the application pipeline at the point where this
    // extension is called.
    context.Monitoring.UseCounters(app);

    // Current is set only after activation, so any code that reads Current sees active counters or
    // null.
    Current = context;
  }

  /// <summary>
  /// Maps the administration pages, which has to happen after routing and authentication were set up.
  /// </summary>
  public static void UseUssAdminPages(this IApplicationBuilder app, Context context)
  {
    // Only requests whose path starts with the /admin segment, in any letter case, branch into
    // this pipeline. Every other request continues on the main pipeline untouched.
    app.MapWhen(c => c.Request.Path.StartsWithSegments("/admin", StringComparison.OrdinalIgnoreCase), b =>
      {
        // The branch runs its own routing, authentication and authorization, so the admin cookie
        // scheme and the admin endpoints apply only inside /admin.
        b.UseRouting();
        b.UseAuthentication();
        b.UseAuthorization();
        // The shell maps its page endpoints, which call the builders registered in Create.
        b.UseEndpoints(endpoints => context.Site.Map(endpoints));
      });
  }

  /// <summary>
  /// Starts the monitoring and samples the counters at the heartbeat interval, beside the server itself.
  /// </summary>
  public static void Start(GlobalState owner, ExecutionOptions executionOptions, Context context, CancellationToken stopping)
  {
    // The monitoring is started without being awaited and runs on its own until the token is
    // cancelled.
    context.Monitoring.StartAsync(owner, executionOptions, stopping);

    // The heartbeat is clamped to 5 to 300 seconds. A configured 2 samples every 5 seconds and a
    // configured 600 every 300 seconds.
    TimeSpan interval = TimeSpan.FromSeconds(Math.Clamp(context.Config.Monitoring.HeartbeatSeconds, 5, 300));
    // The sampler runs on the thread pool, so Start returns at once and the server can keep
    // starting.
    Task.Run(() => SampleAsync(owner, executionOptions, context, interval, stopping));
  }

  /// <summary>
  /// Until stopped, takes the history of the minute and, when kept in memory, the gauges of the monitor.
  /// </summary>
  private static async Task SampleAsync(GlobalState owner, ExecutionOptions executionOptions, Context context, TimeSpan interval, CancellationToken stopping)
  {
    // The loop checks the token before each round, so a cancellation during a round ends the loop
    // after that round's delay is interrupted.
    while (!stopping.IsCancellationRequested)
    {
      // The sampling work sits in its own try, so a failed round is logged and the next round
      // still runs after the delay.
      try
      {
        // One timestamp is used for the history and for all four gauges, so the points of one
        // round line up on the charts.
        DateTime now = DateTime.UtcNow;
        // The history takes the minute on every round, even when the monitoring keeps no data in
        // memory.
        context.History.Take(now);

        // The gauges are recorded only when the monitoring keeps a memory store. Without one, only
        // the history is sampled.
        MemoryMonitoringStore? memory = context.Monitoring.Memory;
        if (memory != null)
        {
          // A missing statistics list counts as no connections. Only active connections count
          // toward the open-connections series.
          ServerConnectionStatistics[] connections = StaticContext.statistics?.Snapshot() ?? [];
          memory.Observe(SERIES_CONNECTIONS, now, connections.Count(_c => _c.Active));
          // The connection task count comes from an optional callback. When that callback is not
          // set, 0 is recorded.
          memory.Observe(SERIES_TASKS, now, StaticContext.GetConnectedClientCount?.Invoke() ?? 0);
          memory.Observe(SERIES_SESSIONS, now, UssStateHelper.DataContextSessions.Count());
          // The data-contexts series counts the rows of the same list the data contexts page
          // shows, so the chart and the page agree.
          memory.Observe(SERIES_DATA_CONTEXTS, now, (await DataContextRowsAsync(owner, executionOptions).ConfigureAwait(false)).Count);
        }
      }
      catch (Exception ex)
      {
        // The whole exception is traced with the retry interval, and the loop goes on.
        DraritixTrace.WriteLine(owner, executionOptions,
          $"The sampler of the admin pages failed and tries again in {interval.TotalSeconds:N0} seconds: {ex}",
          "itgenpgm234", LoggingLevel.Warning);
      }

      try
      {
        // The delay observes the token, so stopping does not wait for the full interval.
        await Task.Delay(interval, stopping).ConfigureAwait(false);
      }
      catch (OperationCanceledException)
      {
        // Cancellation during the wait is the normal way out of the loop and is not logged.
        break;
      }
    }
  }

  #region Pages

  /// <summary>
  /// The language of the current request, for the monitoring pages which are not built for the language of the administration.
  /// </summary>
  private static string L => AdminSite.L;

  /// <summary>
  /// Delegates to the administration shell, which has the words of its own.
  /// </summary>
  private static string T(SiteText text, params object[] values)
    => AdminSite.T(text, values);

  /// <summary>
  /// The note shown when the history started after the start of the period, so that the totals are not taken to cover all of it.
  /// </summary>
  private static string SinceNotice(UssHistory history, DateTime sinceUtc)
    => history.StartedUtc <= sinceUtc
      ? string.Empty
      : AdminSite.Lead(UssAdminTexts.DataSincePar1, AdminPageKit.Seconds(history.StartedUtc));

  /// <summary>
  /// The minutes per bucket of the charts.
  /// </summary>
  private static List<UssMinute>[] PerBucket(IReadOnlyList<(DateTime Start, string Label)> buckets, IReadOnlyList<UssMinute> minutes)
  {
    // One empty list is created per bucket, in the same order as the buckets, so that bucket index
    // i and result index i match.
    List<UssMinute>[] result = [.. buckets.Select(_b => new List<UssMinute>())];

    // Each minute belongs to the last bucket which starts at or before it.
    foreach (UssMinute minute in minutes)
    {
      // The buckets must be in ascending start order. The search goes backwards and stops at the
      // first bucket that starts at or before the minute. With buckets at 10:00, 10:15 and 10:30,
      // a minute at 10:20 goes to index 1, and a minute at 09:59 goes to no bucket.
      for (int i = buckets.Count - 1; i >= 0; i--)
      {
        if (minute.MinuteUtc >= buckets[i].Start)
        {
          result[i].Add(minute);
          break;
        }
      }
    }
    // Empty buckets stay as empty lists, so the sums and percentiles give 0 for them.
    return result;
  }

  /// <summary>
  /// The total, per bucket, of a counter of the minutes.
  /// </summary>
  private static decimal[] Sum(List<UssMinute>[] buckets, Func<UssMinute, long> value)
    => [.. buckets.Select(_b => (decimal)_b.Sum(value))];

  /// <summary>
  /// The counted statement durations per bound, of all the minutes together.
  /// </summary>
  private static long[] Histogram(IEnumerable<UssMinute> minutes)
  {
    // There is one slot per upper bound plus one more slot for durations above the last bound.
    long[] result = new long[UssMinute.UpperBoundsMs.Length + 1];

    foreach (UssMinute minute in minutes)
    {
      for (int i = 0; i < result.Length; i++)
      {
        // Each minute's counters are read with Interlocked.Read, so a minute that is still being
        // counted gives whole 64-bit values, and the slots are added across all minutes.
        result[i] += Interlocked.Read(ref minute.DurationHistogram[i]);
      }
    }
    return result;
  }

  /// <summary>
  /// The requested percentile of the statement durations of the minutes, taken from their histogram.
  /// </summary>
  private static decimal Percentile(IReadOnlyCollection<UssMinute> minutes, decimal percentile)
    => minutes.Count == 0
      ? 0m
      : AdminPageKit.Percentile(Histogram(minutes), minutes.Max(m => m.DurationMaxMs), percentile, UssMinute.UpperBoundsMs);

  /// <summary>
  /// A stretch of time as shown on the pages, never negative.
  /// </summary>
  private static string Age(TimeSpan span)
    => AdminPageKit.Duration(span < TimeSpan.Zero ? TimeSpan.Zero : span);

  /// <summary>
  /// Explains a term of the pages on the page itself, so that the pages stand alone, and returns the explanation.
  /// </summary>
  private static string Explain(IDictionary<string, string> help, string label, SiteText explanation)
  {
    // The explanation is translated once. It is stored under the label and also returned for the
    // caller's help attribute.
    string result = T(explanation);
    // Writing into the dictionary replaces any earlier explanation with the same label, so a term
    // explained twice keeps its last text.
    help[label] = result;
    return result;
  }

  /// <summary>
  /// Translates the label first, so the help dictionary is keyed by the text shown on the page, not
  /// by the SiteText.
  /// </summary>
  private static string Explain(IDictionary<string, string> help, SiteText label, SiteText explanation)
    => Explain(help, T(label), explanation);

  /// <summary>
  /// Explains a term of the pages on the page itself and returns its explanation, so that the code places the explanation once, beside the data.
  /// </summary>
  private static SiteText Noted(IDictionary<string, string> help, SiteText label, SiteText explanation)
  {
    // The returned value is the SiteText, not the translated string, because the chart helpers
    // translate it themselves.
    Explain(help, label, explanation);
    return explanation;
  }

  /// <summary>
  /// Explains a term of the pages and adds the term to a list of the page, so that the layout does not have to repeat the term.
  /// </summary>
  private static void Line(StringBuilder list, IDictionary<string, string> help, SiteText term, SiteText explanation, string value, bool encoded = false)
  {
    // The term is translated once and used as the list caption and as the help key, so both always
    // match.
    string text = T(term);
    // When encoded is true, the value already holds markup, such as the state word, and is passed
    // on as it is.
    AdminPageKit.Term(list, text, value, encoded, Explain(help, text, explanation));
  }

  /// <summary>
  /// Words a section of the pages, and explains the heading itself.
  /// </summary>
  private static string Heading(IDictionary<string, string> help, SiteText heading, SiteText lead)
  {
    // The heading's lead text also serves as the help entry for the heading.
    Explain(help, heading, lead);
    return AdminSite.Heading(heading, lead);
  }

  /// <summary>
  /// Explains the columns of a table of the pages and returns the explanations, in the order of the columns.
  /// </summary>
  private static string[] Columns(IDictionary<string, string> help, SiteText table, params (string Column, SiteText Explanation)[] columns)
  {
    foreach ((string column, SiteText explanation) in columns)
    {
      // Column help is keyed as "table: column" so that columns with the same name in different
      // tables, such as the id, keep separate entries.
      help[$"{T(table)}: {column}"] = T(explanation);
    }

    // The returned array has one translated explanation per column, in the given order, and
    // RichTable receives it as the header help.
    return [.. columns.Select(_c => T(_c.Explanation))];
  }

  /// <summary>
  /// The health of the node, for a person who knows nothing about Draritix.
  /// </summary>
  private static string Dashboard(HttpContext http, Context context)
  {
    // The scale of the duration figure's mini chart is 5,000 ms, the same value at which the p95
    // figure turns Bad.
    int durationScaleMs = 5_000;
    {
    // The period comes from the request, so the same page shows different lengths. All sums below
    // cover the time from since to now.
    AdminPageKit.Period period = AdminPageKit.PeriodOf(http);
    DateTime now = DateTime.UtcNow;
    DateTime since = now - period.Length;
    IReadOnlyList<(DateTime Start, string Label)> buckets = AdminPageKit.BucketsOf(period, now);
    string[] labels = [.. buckets.Select(_b => _b.Label)];
    // Only minutes from the start of the period are read. Minutes before the first bucket are
    // dropped by PerBucket.
    IReadOnlyList<UssMinute> minutes = context.History.Since(since);
    List<UssMinute>[] perBucket = PerBucket(buckets, minutes);

    MemoryMonitoringStore? memory = context.Monitoring.Memory;
    // Each counter becomes one decimal per bucket, aligned with the labels of the charts.
    decimal[] statements = Sum(perBucket, _m => _m.Statements);
    decimal[] failed = Sum(perBucket, _m => _m.StatementsFailed);
    decimal[] logons = Sum(perBucket, _m => _m.LogonsAccepted);
    decimal[] refused = Sum(perBucket, _m => _m.LogonsRefused);
    decimal[] rows = Sum(perBucket, _m => _m.RowsSent);
    // Byte totals are shown in mebibytes with one decimal: 3,145,728 bytes gives 3.0.
    decimal[] received = [.. Sum(perBucket, _m => _m.BytesIn).Select(_b => Math.Round(_b / 1048576.0m, 1))];
    decimal[] sent = [.. Sum(perBucket, _m => _m.BytesOut).Select(_b => Math.Round(_b / 1048576.0m, 1))];
    // The failed share per bucket is a percent with one decimal, and 0 when a bucket has no
    // statements: 3 failures out of 200 statements give 1.5.
    decimal[] failedPercent = [.. statements.Select((_s, _i) => _s == 0 ? 0 : Math.Round(100m * failed[_i] / _s, 1))];
    decimal[] p50 = [.. perBucket.Select(_b => Percentile(_b, 0.5m))];
    decimal[] p95 = [.. perBucket.Select(_b => Percentile(_b, 0.95m))];
    // failedTotal holds the number of all statements of the period, not of the failed ones. share
    // is the failures divided by it, and 0 when there are no statements.
    decimal failedTotal = statements.Sum();
    decimal failures = failed.Sum();
    decimal share = failedTotal == 0 ? 0 : failures / failedTotal;
    // The figure shows the p95 of the most recent bucket with a non-zero value, so a quiet last
    // bucket does not show 0. With no statements at all, it is 0.
    decimal latest = p95.LastOrDefault(_p => _p > 0);
    // The duration chart always reaches at least 7,000 ms, so the bands at 1,000 and 5,000 ms,
    // which are also the p95 warning and bad limits, stay visible. A higher p95 stretches the
    // axis.
    AdminChartView duration = new() { Min = 0, Max = Math.Max(7_000, p95.DefaultIfEmpty().Max()), Bands = new("y", 1_000, 5_000) };

    // One stacked data set per distinct tool name, sorted in ordinal order. Each holds, per
    // bucket, the sum of that tool's connections across all client keys.
    ChartDataSet[] busyTools = [.. minutes.SelectMany(_m => _m.ConnectionsByClient.Keys.Select(_k => _k.Tool)).Distinct(StringComparer.Ordinal).Order(StringComparer.Ordinal)
      .Select(_t => new ChartDataSet(_t, [.. perBucket.Select(_b => (decimal)_b.Sum(_m => _m.ConnectionsByClient.Where(_c => _c.Key.Tool == _t).Sum(_c => _c.Value)))]) { Stack = "t" })];

    // Every error number seen in the period becomes a stacked data set, in ascending order,
    // labelled by its invariant number.
    int[] codes = [.. minutes.SelectMany(_m => _m.ErrorsByNumber.Keys).Distinct().Order()];
    ChartDataSet[] errors = [.. codes.Select(_n => new ChartDataSet(_n.ToString(CultureInfo.InvariantCulture), [.. perBucket.Select(_b => (decimal)_b.Sum(_m => _m.ErrorsByNumber.GetValueOrDefault(_n)))]) { Stack = "e" })];

    // The open count is taken from the statistics now, not from the history, so it shows the
    // current number beside the period's total of logons.
    int open = StaticContext.statistics?.Snapshot().Count(_c => _c.Active) ?? 0;
    (long Calls, long Plans, long Statements, long Failures, DateTime Started)? guard = AddressBlocking.ApiHelper.PeekStatistics();

    // Every term placed on the page is added to this dictionary. CopyAsJson receives it at the end
    // together with the snapshot.
    Dictionary<string, string> help = new(StringComparer.Ordinal);
    StringBuilder start = new();
    {
      start.Append("<div class=\"figs\">");
      // Each figure gets its help text from Explain, which also records the term for the page's
      // help.
      start.Append(AdminCharts.Figure(T(UssAdminTexts.HeldSince),
        ShownDate.Utc(context.History.StartedUtc), T(UssAdminTexts.StartOfProcess), help: Explain(help, UssAdminTexts.HeldSince, UssAdminTexts.HeldSinceHelp)));
      // The headline is the sum of accepted logons in the period, the subtitle the open count of
      // now, and the mini chart the logons per bucket.
      start.Append(AdminCharts.Figure(T(UssAdminTexts.ConnectionsOpened), AdminPageKit.Number(logons.Sum()), T(UssAdminTexts.OpenNowPar1, AdminPageKit.Number(open)),
        default(AdminState), string.Empty, logons, help: Explain(help, UssAdminTexts.ConnectionsOpened, UssAdminTexts.ConnectionsOpenedHelp)));
      start.Append(AdminCharts.Figure(T(UssAdminTexts.Statements), AdminPageKit.Number(failedTotal), string.Empty, default(AdminState), string.Empty, statements,
        help: Explain(help, UssAdminTexts.Statements, UssAdminTexts.StatementsHelp)));
      // The failed figure turns Bad at a share of 5% and Warning at 1%: 1,000 statements with 12
      // failures give 0.012, so it shows Warning with the Look word.
      start.Append(AdminCharts.Figure(T(UssAdminTexts.StatementsFailed), AdminSite.Percent(failures, failedTotal), AdminPageKit.Number(failures),
        share >= 0.05m ? AdminState.Bad : share >= 0.01m ? AdminState.Warning : AdminState.Ok, share >= 0.01m ? T(UssAdminTexts.Look) : T(UssAdminTexts.AllRight), failedPercent, 1,
        Explain(help, UssAdminTexts.StatementsFailed, UssAdminTexts.StatementsFailedHelp)));
      // The subtitle lists counts only for the error numbers in this filter: 4060, and 49000 to
      // 49013 except 49003, 49011 and 49012. Only numbers seen in the period appear. The state
      // uses the refused total: 500 or more is Bad and 50 or more is Warning.
      start.Append(AdminCharts.Figure(T(UssAdminTexts.LogonsRefused), AdminPageKit.Number(refused.Sum()),
        string.Join(", ", codes.Where(_n => _n is 4060 or (>= 49_000 and <= 49_013 and not 49_003 and not 49_011 and not 49_012))
          .Select(_n => $"{_n.ToString(CultureInfo.InvariantCulture)}: {AdminPageKit.Number(minutes.Sum(_m => _m.ErrorsByNumber.GetValueOrDefault(_n)))}")),
        refused.Sum() >= 500 ? AdminState.Bad : refused.Sum() >= 50 ? AdminState.Warning : AdminState.Ok, refused.Sum() >= 50 ? T(UssAdminTexts.Look) : T(UssAdminTexts.AllRight),
        help: Explain(help, UssAdminTexts.LogonsRefused, UssAdminTexts.LogonsRefusedHelp)));
      start.Append(AdminCharts.Figure(T(UssAdminTexts.RowsSent), AdminPageKit.Number(rows.Sum()), help: Explain(help, UssAdminTexts.RowsSent, UssAdminTexts.RowsSentHelp)));
      // The p95 figure is Bad from 5,000 ms and Warning from 1,000 ms, and its mini chart shows
      // the p95 of every bucket.
      start.Append(AdminCharts.Figure(T(UssAdminTexts.StatementP95), $"{AdminPageKit.Number(latest)} ms", "",
        latest >= 5_000 ? AdminState.Bad : latest >= 1_000 ? AdminState.Warning : AdminState.Ok,
        latest >= 1_000 ? T(UssAdminTexts.Late) : T(UssAdminTexts.AllRight), p95, durationScaleMs,
        Explain(help, UssAdminTexts.StatementP95, UssAdminTexts.StatementP95Help)));
      // Without data guard statistics the figure shows "-" and no state. Otherwise the state is
      // Bad when statements are at least 5% of calls (Statements * 20 >= Calls) and Warning from
      // 1%: 30 statements out of 1,000 calls give 600 < 1,000, not Bad, but 3,000 >= 1,000, so
      // Warning. The multiplication needs no division, and Calls > 0 keeps an idle guard Ok.
      start.Append(AdminCharts.Figure(T(UssAdminTexts.DataGuardCalls),
        guard is { } ? AdminPageKit.Number(guard.Value.Calls) : "-",
        guard is { } ? AdminSite.Percent(guard.Value.Statements, guard.Value.Calls) : string.Empty,
        guard is { } _g && _g.Calls > 0 && _g.Statements * 20 >= _g.Calls ? AdminState.Bad : guard is { } _h && _h.Calls > 0 && _h.Statements * 100 >= _h.Calls ? AdminState.Warning : default,
        help: Explain(help, UssAdminTexts.DataGuardCalls, UssAdminTexts.DataGuardCallsHelp)));
      start.Append("</div>");
    }

    StringBuilder content = new();
    // The since notice appears only when the history started after the start of the period, so the
    // totals are not read as covering all of it.
    content.Append(AdminSite.Lead(UssAdminTexts.ThisNodePar1, context.Site.NodeName)).Append(SinceNotice(context.History, since));
    // The period links point back to /admin, and the page reports its refresh interval of 60
    // seconds.
    content.Append(AdminMonitoringPages.PeriodLinks(period, "/admin")).Append(AdminMonitoringPages.Updated(now, 60));
    content.Append(start);

    content.Append(Heading(help, UssAdminTexts.HowBusy, UssAdminTexts.HowBusyLead)).Append("<div class=\"cards\">");
    content.Append(context.Site.Chart("tools", UssAdminTexts.ConnectionsByTool, "bar", labels, busyTools, new() { Stacked = true }, help: Noted(help, UssAdminTexts.ConnectionsByTool, UssAdminTexts.ConnectionsByToolHelp)));
    content.Append(context.Site.Chart("statements", UssAdminTexts.StatementsAndFailed, "line", labels,
      [AdminSite.Set(UssAdminTexts.Statements, statements), AdminSite.Set(UssAdminTexts.FailedPercent, failedPercent)],
      new() { Min = 0, SecondAxis = 1 }, help: Noted(help, UssAdminTexts.StatementsAndFailed, UssAdminTexts.StatementsAndFailedHelp)));
    content.Append("</div>");

    content.Append(Heading(help, UssAdminTexts.Problems, UssAdminTexts.ProblemsLead)).Append("<div class=\"cards\">");
    content.Append(context.Site.Chart("tdserrors", UssAdminTexts.TdsErrors, "bar", labels, errors, new() { Stacked = true }, help: Noted(help, UssAdminTexts.TdsErrors, UssAdminTexts.TdsErrorsHelp)));

    // The message table uses the column words of the shared monitoring pages in the request
    // language L, because those words are not among this node's own texts.
    string[] messageColumns = [Draritix.Web.Core.Monitoring.AdminMonitoringPages.Texts.Code.In(L), Draritix.Web.Core.Monitoring.AdminMonitoringPages.Texts.Level.In(L), Draritix.Web.Core.Monitoring.AdminMonitoringPages.Texts.Count.In(L), Draritix.Web.Core.Monitoring.AdminMonitoringPages.Texts.LastUtc.In(L)];
    string[] messageHeaders = Columns(help, UssAdminTexts.TopMessageCodes,
      (messageColumns[0], UssAdminTexts.MessageCodeHelp),
      (messageColumns[1], UssAdminTexts.MessageLevelHelp),
      (messageColumns[2], UssAdminTexts.MessageCountHelp),
      (messageColumns[3], UssAdminTexts.MessageLastHelp));
    // Up to 10,000 events of the period are grouped by message code. Each event counts as 1 plus
    // its suppressed repeats, and the six codes with the highest counts are shown with their
    // highest level and latest time. Without a memory store the table is empty.
    content.Append(AdminCharts.TableCard(T(UssAdminTexts.TopMessageCodes), AdminPageKit.RichTable(messageColumns,
      [.. (memory?.Events(_e => _e.OccurredUtc >= since, 10_000) ?? []).GroupBy(_e => _e.MessageCode, StringComparer.Ordinal)
        .Select(_g => new object[] { $"\u0003{_g.Key}", _g.Max(_e => _e.Level), (long)_g.Sum(_e => 1 + _e.Suppressed), _g.Max(_e => _e.OccurredUtc) })
        .OrderByDescending(_r => _r[2] is long _n ? _n : 0L).Take(6)], "full", help: messageHeaders),
      false, help: Explain(help, UssAdminTexts.TopMessageCodes, UssAdminTexts.TopMessageCodesHelp)));
    content.Append("</div>");

    content.Append(Heading(help, UssAdminTexts.Capacity, UssAdminTexts.CapacityLead)).Append("<div class=\"cards\">");
    content.Append(context.Site.Chart("duration", UssAdminTexts.StatementDuration, "line", labels,
      [new ChartDataSet("p50", p50), new ChartDataSet("p95", p95)], duration, help: Noted(help, UssAdminTexts.StatementDuration, UssAdminTexts.StatementDurationHelp)));
    content.Append(context.Site.Chart("bytes", UssAdminTexts.BytesInOut, "bar", labels, [AdminSite.Set(UssAdminTexts.Received, received), AdminSite.Set(UssAdminTexts.Sent, sent)], new(),
      help: Noted(help, UssAdminTexts.BytesInOut, UssAdminTexts.BytesInOutHelp)));
    content.Append("</div>");

    // The JSON copy repeats the period totals, and lists the error counts keyed by invariant error
    // number.
    content.Append(AdminSite.CopyAsJson(new DashboardSnapshot
    {
      Node = context.Site.NodeName, Period = period.Code, Since = context.History.StartedUtc, Statements = statements.Sum(), Failed = failures, Logons = logons.Sum(), Refused = refused.Sum(), Rows = rows.Sum(),
      P95Ms = latest,
      Errors = codes.ToDictionary(_n => _n.ToString(CultureInfo.InvariantCulture), _n => (long)minutes.Sum(_m => _m.ErrorsByNumber.GetValueOrDefault(_n)))
    }, help));

    return content.ToString();
    }
  }

  /// <summary>
  /// What the node does now: its process, its open connections and the statements running on them.
  /// </summary>
  private static string Activity(HttpContext http, Context context)
  {
    // A non-empty connection parameter switches the activity page to the detail of that one
    // connection.
    string connectionId = http.Request.Query["connection"].ToString();
    if (connectionId.Length > 0)
    {
      return Connection(context, connectionId);
    }

    DateTime now = DateTime.UtcNow;
    // Only active connections are listed, the most recently used first.
    ServerConnectionStatistics[] connections = [.. (StaticContext.statistics?.Snapshot() ?? []).Where(_c => _c.Active).OrderByDescending(_c => _c.LastActivityUtc)];
    // The process is read for its start time, which is shown converted to UTC.
    Process process = Process.GetCurrentProcess();
    ServerConfig config = StaticContext.Config;
    HtmlEncoder encoder = HtmlEncoder.Default;
    (GlobalState owner, ExecutionOptions executionOptions) = AdminSite.OwnerOf(http);

    Dictionary<string, string> help = new(StringComparer.Ordinal);
    StringBuilder content = new();
    // The activity page reports a 5-second refresh, against 60 seconds on the period pages.
    content.Append(AdminSite.Lead(UssAdminTexts.ThisNodePar1, context.Site.NodeName)).Append(AdminMonitoringPages.Updated(now, 5));
    content.Append("<div class=\"nodes\"><section class=\"node\"><h3>").Append(encoder.Encode(context.Site.NodeName))
      .Append(AdminPageKit.Help(Explain(help, context.Site.NodeName, UssAdminTexts.NodeNameHelp))).Append("</h3><dl class=\"kv\">");
    // A stopped node shows the Draining word with a warning state, and a running node shows the
    // Serving word. The value is markup, so it is passed as encoded.
    Line(content, help, UssAdminTexts.State, UssAdminTexts.StateHelp,
      AdminCharts.StateWord(StaticContext.isStopped ? AdminState.Warning : AdminState.Ok, StaticContext.isStopped ? T(UssAdminTexts.Draining) : T(UssAdminTexts.Serving)), true);
    Line(content, help, UssAdminTexts.Version, UssAdminTexts.VersionHelp, UssMonitoringHost.ProductVersion);
    Line(content, help, UssAdminTexts.Mode, UssAdminTexts.ServerModeHelp, config.Mode.ToString());
    Line(content, help, UssAdminTexts.Started, UssAdminTexts.StartedHelp, AdminPageKit.Seconds(process.StartTime.ToUniversalTime()));
    AdminPageKit.ProcessTerms(content, help, L, owner, executionOptions);
    // Garbage collection counts are cumulative since the process started, one per generation.
    Line(content, help, UssAdminTexts.GarbageCollections, UssAdminTexts.GarbageCollectionsHelp,
      "gen0 " + GC.CollectionCount(0).ToString(CultureInfo.InvariantCulture)
      + ", gen1 " + GC.CollectionCount(1).ToString(CultureInfo.InvariantCulture)
      + ", gen2 " + GC.CollectionCount(2).ToString(CultureInfo.InvariantCulture));
    Line(content, help, UssAdminTexts.Threads, UssAdminTexts.ThreadsHelp,
      ThreadPool.ThreadCount.ToString(CultureInfo.InvariantCulture) + ", " + ThreadPool.PendingWorkItemCount.ToString(CultureInfo.InvariantCulture) + " pending");
    // Without a configured TDS port the line stays empty.
    Line(content, help, UssAdminTexts.TdsPort, UssAdminTexts.TdsPortHelp, config.TdsListenIpPort?.ToString(CultureInfo.InvariantCulture) ?? string.Empty);
    Line(content, help, UssAdminTexts.ConnectionsOpen, UssAdminTexts.ConnectionsOpenHelp, AdminPageKit.Number(connections.Length));
    Line(content, help, UssAdminTexts.ConnectionTasks, UssAdminTexts.ConnectionTasksHelp, AdminPageKit.Number(StaticContext.GetConnectedClientCount?.Invoke() ?? 0));
    Line(content, help, UssAdminTexts.Sessions, UssAdminTexts.SessionsHelp, AdminPageKit.Number(UssStateHelper.DataContextSessions.Count()));
    content.Append("</dl></section></div>");
    // The process resource charts and the distribution card sit side by side in one card row.
    content.Append("<div class=\"cards\">").Append(context.Site.ProcessResourceCharts(http, help)).Append(AdminDistributionCard.Card(now)).Append("</div>");

    string[] connectionColumns =
    [
      T(UssAdminTexts.Id), T(UssAdminTexts.ClientAddress), T(UssAdminTexts.User), T(UssAdminTexts.Tool), T(UssAdminTexts.Phase), T(UssAdminTexts.Database),
      T(UssAdminTexts.Tds), T(UssAdminTexts.Tls), T(UssAdminTexts.Mode), T(UssAdminTexts.Age), T(UssAdminTexts.Idle), T(UssAdminTexts.Statements), T(UssAdminTexts.Rows)
    ];
    string[] connectionHeaders = Columns(help, UssAdminTexts.OpenConnections,
      (connectionColumns[0], UssAdminTexts.IdHelp),
      (connectionColumns[1], UssAdminTexts.ClientAddressColumnHelp),
      (connectionColumns[2], UssAdminTexts.UserHelp),
      (connectionColumns[3], UssAdminTexts.ToolHelp),
      (connectionColumns[4], UssAdminTexts.PhaseHelp),
      (connectionColumns[5], UssAdminTexts.DatabaseHelp),
      (connectionColumns[6], UssAdminTexts.TdsHelp),
      (connectionColumns[7], UssAdminTexts.TlsHelp),
      (connectionColumns[8], UssAdminTexts.ConnectionModeHelp),
      (connectionColumns[9], UssAdminTexts.AgeHelp),
      (connectionColumns[10], UssAdminTexts.IdleHelp),
      (connectionColumns[11], UssAdminTexts.ConnectionStatementsHelp),
      (connectionColumns[12], UssAdminTexts.ConnectionRowsHelp));
    string[] runningColumns = [T(UssAdminTexts.Running), T(UssAdminTexts.Id), T(UssAdminTexts.User), T(UssAdminTexts.Statement)];
    string[] runningHeaders = Columns(help, UssAdminTexts.RunningStatements,
      (runningColumns[0], UssAdminTexts.RunningHelp),
      (runningColumns[1], UssAdminTexts.IdHelp),
      (runningColumns[2], UssAdminTexts.UserHelp),
      (runningColumns[3], UssAdminTexts.StatementTextHelp));

    content.Append(Heading(help, UssAdminTexts.OpenConnections, UssAdminTexts.OpenConnectionsLead));
    // Each row links to the detail of its connection through the 32-digit id and shows the first 8
    // digits. The mode cell gets a warning marker when the connection is busy and its last
    // statement began more than 60 seconds ago. A connection without statements falls back to now,
    // so it is never flagged. The TDS version shows 8.0 for TDS 8, otherwise the enum name without
    // its leading V and with dots for underscores: a value named V7_4 would show as 7.4.
    content.Append(AdminPageKit.RichTable(connectionColumns, [.. connections.Select(_c => new object?[]
    {
      $"\u0004/admin/activity?connection={_c.ConnectionId.ToString("N", CultureInfo.InvariantCulture)}\u0004{_c.ConnectionId.ToString("N", CultureInfo.InvariantCulture).Substring(0, 8)}",
      _c.RemoteIPv6Address?.ToString(),
      _c.UserName,
      _c.ClientTool,
      _c.Phase,
      _c.DatabaseName,
      _c.UsedTds8 ? "8.0" : _c.TdsVersion?.ToString().TrimStart('V').Replace('_', '.'),
      _c.Encryption,
      _c.IsBusy && now - (_c.SnapshotSqlStatements().LastOrDefault()?.DateOccurredUtc ?? now) > TimeSpan.FromSeconds(60) ? "\u0001warn:" + _c.Mode : _c.Mode,
      now - _c.StartUtc,
      now - _c.LastActivityUtc,
      _c.TotalSqlStatementCount,
      _c.TotalSqlStatementRowCount
    })], "full nw", help: connectionHeaders));

    // Only busy connections are checked, and for each one only its last statement without an end
    // time is shown.
    content.Append(Heading(help, UssAdminTexts.RunningStatements, UssAdminTexts.RunningStatementsLead));
    // Running statements are ordered by start, the oldest first, so the longest-running statement
    // leads the table.
    content.Append(AdminPageKit.RichTable(runningColumns, [.. connections.Where(_c => _c.IsBusy)
      .SelectMany(_c => _c.SnapshotSqlStatements().Where(_s => _s.EndUtc is null).TakeLast(1).Select(_s => (Connection: _c, Statement: _s)))
      .OrderBy(_r => _r.Statement.DateOccurredUtc)
      .Select(_r => new object?[]
      {
        _r.Statement.Duration,
        $"\u0004/admin/activity?connection={_r.Connection.ConnectionId.ToString("N", CultureInfo.InvariantCulture)}\u0004{_r.Connection.ConnectionId.ToString("N", CultureInfo.InvariantCulture).Substring(0, 8)}",
        _r.Connection.UserName,
        _r.Statement.Statement
      })], "full nw", help: runningHeaders));

    // The JSON copy masks the client address and carries only the counters of each connection, not
    // its statement texts.
    content.Append(AdminSite.CopyAsJson(new ActivitySnapshot
    {
      Node = context.Site.NodeName,
      Connections = [.. connections.Select(_c => new ActivityConnectionSnapshot
      {
        Id = _c.ConnectionId, Client = AdminPageKit.MaskAddress(_c.RemoteIPv6Address?.ToString()), User = _c.UserName, Tool = _c.ClientTool, Phase = _c.Phase,
        Database = _c.DatabaseName, Mode = _c.Mode, StartUtc = _c.StartUtc, LastActivityUtc = _c.LastActivityUtc,
        Statements = _c.TotalSqlStatementCount, Rows = _c.TotalSqlStatementRowCount
      })]
    }, help));

    return content.ToString();
  }

  /// <summary>
  /// The details of one connection, found by the start of its id, with its last statements and errors.
  /// </summary>
  private static string Connection(Context context, string connectionId)
  {
    // The id is matched by prefix, ignoring case, against the 32-digit form and against the
    // hyphenated form, so the 8 digits from the list work. When several ids share the prefix, the
    // first one in the snapshot wins.
    ServerConnectionStatistics? connection = (StaticContext.statistics?.Snapshot() ?? [])
      .FirstOrDefault(_c => _c.ConnectionId.ToString("N", CultureInfo.InvariantCulture).StartsWith(connectionId, StringComparison.OrdinalIgnoreCase)
        || _c.ConnectionId.ToString().StartsWith(connectionId, StringComparison.OrdinalIgnoreCase));
    DateTime now = DateTime.UtcNow;

    StringBuilder content = new();
    content.Append(AdminSite.Lead(UssAdminTexts.ThisNodePar1, context.Site.NodeName)).Append(AdminMonitoringPages.Updated(now, 5));

    // An unknown or already removed id gives the page with only a message, and no help or JSON.
    if (connection == null)
    {
      return content.Append("<p>").Append(HtmlEncoder.Default.Encode(T(UssAdminTexts.ConnectionUnknown))).Append("</p>").ToString();
    }

    // Statements and errors are copied once, so the tables and the JSON show the same rows.
    SqlStatement[] statements = connection.SnapshotSqlStatements();
    Statistics.Error[] errors = connection.SnapshotErrors();

    Dictionary<string, string> help = new(StringComparer.Ordinal);
    // The title uses the same 8-digit short id as the activity list.
    string title = T(UssAdminTexts.Connection) + " " + connection.ConnectionId.ToString("N", CultureInfo.InvariantCulture).Substring(0, 8);
    content.Append("<h2>").Append(HtmlEncoder.Default.Encode(title)).Append("</h2>")
      .Append(AdminPageKit.SectionLead(Explain(help, T(UssAdminTexts.Connection), UssAdminTexts.ConnectionLead)));

    content.Append("<div class=\"nodes\"><section class=\"node\"><dl class=\"kv\">");
    Line(content, help, UssAdminTexts.User, UssAdminTexts.UserHelp, connection.UserName ?? string.Empty);
    // The address and port are joined with a colon. Without an address, only ":" and the port
    // remain.
    Line(content, help, UssAdminTexts.ClientAddress, UssAdminTexts.ClientAddressHelp, connection.RemoteIPv6Address?.ToString() + ":" + connection.RemoteIpPort);
    Line(content, help, UssAdminTexts.Application, UssAdminTexts.ApplicationHelp, connection.AppName ?? string.Empty);
    Line(content, help, UssAdminTexts.Library, UssAdminTexts.LibraryHelp, connection.LibraryName ?? string.Empty);
    Line(content, help, UssAdminTexts.ClientHost, UssAdminTexts.ClientHostHelp, connection.ClientHostname ?? string.Empty);
    Line(content, help, UssAdminTexts.Database, UssAdminTexts.DatabaseHelp, connection.DatabaseName ?? string.Empty);
    // The TDS line shows the version as on the activity list, followed by the negotiated packet
    // size.
    Line(content, help, UssAdminTexts.Tds, UssAdminTexts.TdsPacketHelp,
      (connection.UsedTds8 ? "8.0" : connection.TdsVersion?.ToString().TrimStart('V').Replace('_', '.') ?? string.Empty)
      + "; " + T(UssAdminTexts.PacketSize) + " " + AdminPageKit.Number(connection.PacketSize));
    Line(content, help, UssAdminTexts.Tls, UssAdminTexts.TlsProtocolHelp, (connection.TlsProtocol ?? string.Empty) + "; " + connection.Encryption);
    content.Append("</dl></section><section class=\"node\"><dl class=\"kv\">");
    Line(content, help, UssAdminTexts.Phase, UssAdminTexts.PhaseHelp, connection.Phase);
    Line(content, help, UssAdminTexts.Mode, UssAdminTexts.ConnectionModeHelp, connection.Mode ?? string.Empty);
    Line(content, help, UssAdminTexts.CurrentOperation, UssAdminTexts.CurrentOperationHelp, connection.CurrentOperation ?? string.Empty);
    // For an ended connection, the age is measured up to its end. Age shows a negative span as
    // zero.
    Line(content, help, UssAdminTexts.Age, UssAdminTexts.ConnectionAgeHelp, Age((connection.EndUtc ?? now) - connection.StartUtc));
    Line(content, help, UssAdminTexts.Idle, UssAdminTexts.IdleHelp, Age(now - connection.LastActivityUtc));
    Line(content, help, UssAdminTexts.Cancellations, UssAdminTexts.CancellationsHelp, AdminPageKit.Number(connection.AttentionCount));
    Line(content, help, UssAdminTexts.DataContext, UssAdminTexts.DataContextHelp, connection.DataContextKey ?? string.Empty);
    content.Append("</dl></section></div>");

    // The note appears only when statements or errors were dropped, and it gives both counts.
    if (connection.DroppedSqlStatementCount + connection.DroppedErrorCount > 0)
    {
      content.Append(AdminSite.Lead(UssAdminTexts.DroppedPar2, AdminPageKit.Number(connection.DroppedSqlStatementCount), AdminPageKit.Number(connection.DroppedErrorCount)));
    }

    string[] statementColumns = [T(UssAdminTexts.StartUtc), T(UssAdminTexts.Duration), T(UssAdminTexts.Rows), T(UssAdminTexts.Statement)];
    string[] statementHeaders = Columns(help, UssAdminTexts.Statements,
      (statementColumns[0], UssAdminTexts.StatementStartHelp),
      (statementColumns[1], UssAdminTexts.StatementDurationOneHelp),
      (statementColumns[2], UssAdminTexts.StatementRowsHelp),
      (statementColumns[3], UssAdminTexts.StatementTextHelp));
    string[] errorColumns = [T(UssAdminTexts.StartUtc), T(UssAdminTexts.Number), T(UssAdminTexts.Text)];
    string[] errorHeaders = Columns(help, UssAdminTexts.Errors,
      (errorColumns[0], UssAdminTexts.ErrorStartHelp),
      (errorColumns[1], UssAdminTexts.ErrorNumberHelp),
      (errorColumns[2], UssAdminTexts.ErrorTextHelp));

    content.Append(Heading(help, UssAdminTexts.Statements, UssAdminTexts.ConnectionStatementsLead));
    // Enumerable.Reverse turns the snapshot order around, so the last recorded statement is shown
    // first.
    content.Append(AdminPageKit.RichTable(statementColumns, [.. Enumerable.Reverse(statements).Select(_s => new object?[] { _s.DateOccurredUtc, _s.Duration, (long)_s.RowCount, _s.Statement })],
      "full", help: statementHeaders));

    content.Append(Heading(help, UssAdminTexts.Errors, UssAdminTexts.ConnectionErrorsLead));
    // Errors are reversed in the same way, and their numbers are formatted invariantly.
    content.Append(AdminPageKit.RichTable(errorColumns, [.. Enumerable.Reverse(errors).Select(_e => new object?[] { _e.DateOccurredUtc, _e.Number.ToString(CultureInfo.InvariantCulture), _e.Message })],
      "full", help: errorHeaders));

    // A separate owner and execution options are made for the masking calls, because this method
    // gets no HttpContext.
    GlobalState owner = GlobalState.ForMethod(nameof(Connection));
    ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(GlobalState.ForMethod(nameof(Connection)), null, null, false, nameof(Connection));

    // The JSON copy masks the client address, and passes statement texts and error messages
    // through PersonalDataMasking. The row count is converted to unsigned.
    content.Append(AdminSite.CopyAsJson(new ConnectionSnapshot
    {
      Id = connection.ConnectionId,
      Node = context.Site.NodeName,
      User = connection.UserName,
      Client = AdminPageKit.MaskAddress(connection.RemoteIPv6Address?.ToString()),
      Application = connection.AppName,
      Library = connection.LibraryName,
      Tool = connection.ClientTool,
      Database = connection.DatabaseName,
      Tds = connection.UsedTds8 ? "8.0" : connection.TdsVersion?.ToString(),
      Tls = connection.TlsProtocol,
      Encryption = connection.Encryption,
      Phase = connection.Phase,
      Mode = connection.Mode,
      Cancellations = connection.AttentionCount,
      Statements = [.. statements.Select(_s => new ConnectionStatementSnapshot
      {
        StartUtc = _s.DateOccurredUtc, EndUtc = _s.EndUtc, Rows = (ulong)_s.RowCount, Failed = _s.Failed, Statement = PersonalDataMasking.MaskStatement(owner, executionOptions, _s.Statement)
      })],
      Errors = [.. errors.Select(_e => new ConnectionErrorSnapshot
      {
        Utc = _e.DateOccurredUtc, Number = _e.Number, Message = PersonalDataMasking.MaskText(owner, executionOptions, _e.Message)
      })]
    }, help));

    return content.ToString();
  }

  /// <summary>
  /// Who uses the connections, how they sign in, and which tools show up without a known client.
  /// </summary>
  private static string Clients(HttpContext http, Context context)
  {
    // The clients page reads the same period and history as the dashboard, so both cover the same
    // minutes.
    AdminPageKit.Period period = AdminPageKit.PeriodOf(http);
    DateTime now = DateTime.UtcNow;
    DateTime since = now - period.Length;
    IReadOnlyList<UssMinute> minutes = context.History.Since(since);

    // The client keys of all minutes are merged into one total per key: a key with 3 connections
    // in one minute and 2 in another ends at 5.
    Dictionary<UssClientKey, long> clients = [];
    foreach (KeyValuePair<UssClientKey, long> client in minutes.SelectMany(_m => _m.ConnectionsByClient))
    {
      clients[client.Key] = clients.GetValueOrDefault(client.Key) + client.Value;
    }

    (string Tool, long Connections)[] byTool = [.. clients.GroupBy(_c => _c.Key.Tool, StringComparer.Ordinal)
      .Select(_g => (_g.Key, _g.Sum(_c => _c.Value))).OrderByDescending(_t => _t.Item2)];
    // The TDS versions seen become the category labels of the protocol chart, in ordinal order.
    string[] versions = [.. clients.Keys.Select(_k => _k.TdsVersion).Distinct(StringComparer.Ordinal).Order(StringComparer.Ordinal)];
    // For one encryption value, gives the connections per version in the order of versions. The
    // chart calls it for "login", "full" and "none", and keys with any other encryption value are
    // not counted there.
    decimal[] SumByVersionAndEncryption(string encryption) => [.. versions.Select(_v => (decimal)clients.Where(_c => _c.Key.TdsVersion == _v && _c.Key.Encryption == encryption).Sum(_c => _c.Value))];

    // Unrecognised shapes are merged across minutes by shape key.
    Dictionary<string, (string Tool, long Count, DateTime LastUtc, string Example)> unrecognised = new(StringComparer.Ordinal);
    foreach (UssMinute minute in minutes)
    {
      foreach (KeyValuePair<string, UssUnrecognised> shape in minute.Unrecognised)
      {
        (string Tool, long Count, DateTime LastUtc, string Example) seen = unrecognised.GetValueOrDefault(shape.Key, (shape.Value.Tool, 0L, DateTime.MinValue, shape.Value.Example));
        // Counts are added, the latest time is kept, and the tool and example stay those of the
        // first minute the shape was seen in.
        unrecognised[shape.Key] = (seen.Tool, seen.Count + shape.Value.Count, shape.Value.LastUtc > seen.LastUtc ? shape.Value.LastUtc : seen.LastUtc, seen.Example);
      }
    }

    Dictionary<string, string> help = new(StringComparer.Ordinal);
    string[] libraryColumns = [T(UssAdminTexts.Application), T(UssAdminTexts.Library), T(UssAdminTexts.Tool), T(UssAdminTexts.Tds), T(UssAdminTexts.Connections)];
    string[] libraryHeaders = Columns(help, UssAdminTexts.Libraries,
      (libraryColumns[0], UssAdminTexts.ApplicationHelp),
      (libraryColumns[1], UssAdminTexts.LibraryHelp),
      (libraryColumns[2], UssAdminTexts.ToolHelp),
      (libraryColumns[3], UssAdminTexts.TdsHelp),
      (libraryColumns[4], UssAdminTexts.ClientConnectionsHelp));
    // Libraries are grouped by application, library, tool and TDS version, so keys that differ
    // only in encryption are added together. The 50 groups with the most connections are kept.
    List<(string Application, string Library, string Tool, string Tds, long Connections)> libraries =
      [.. clients.GroupBy(_c => (_c.Key.Application, _c.Key.Library, _c.Key.Tool, _c.Key.TdsVersion)).OrderByDescending(_g => _g.Sum(_c => _c.Value)).Take(50)
        .Select(_g => (_g.Key.Application, _g.Key.Library, _g.Key.Tool, _g.Key.TdsVersion, _g.Sum(_c => _c.Value)))];

    string[] unrecognisedColumns = [T(UssAdminTexts.Tool), T(UssAdminTexts.Count), T(UssAdminTexts.LastUtc), T(UssAdminTexts.Example)];
    string[] unrecognisedHeaders = Columns(help, UssAdminTexts.Unrecognised,
      (unrecognisedColumns[0], UssAdminTexts.UnrecognisedToolHelp),
      (unrecognisedColumns[1], UssAdminTexts.UnrecognisedCountHelp),
      (unrecognisedColumns[2], UssAdminTexts.UnrecognisedLastHelp),
      (unrecognisedColumns[3], UssAdminTexts.ExampleHelp));
    // At most 50 shapes are shown, the most frequent first.
    List<(string Tool, long Count, DateTime LastUtc, string Example)> shapes = [.. unrecognised.Values.OrderByDescending(_u => _u.Count).Take(50)];

    StringBuilder content = new();
    content.Append(AdminSite.Lead(UssAdminTexts.ThisNodePar1, context.Site.NodeName)).Append(SinceNotice(context.History, since));
    content.Append(AdminMonitoringPages.PeriodLinks(period, "/admin/clients")).Append(AdminMonitoringPages.Updated(now, 60));

    content.Append("<div class=\"cards\">");
    // The tool chart uses horizontal bars, with tools already sorted by their connection count.
    content.Append(context.Site.Chart("bytool", UssAdminTexts.ByTool, "bar", [.. byTool.Select(_t => _t.Tool)], [AdminSite.Set(UssAdminTexts.Connections, [.. byTool.Select(_t => (decimal)_t.Connections)])], new() { IndexAxis = "y" }, help: Noted(help, UssAdminTexts.ByTool, UssAdminTexts.ByToolHelp)));
    // The three encryption sets share the stack "p", so each version bar shows all its connections
    // split by encryption.
    content.Append(context.Site.Chart("byprotocol", UssAdminTexts.ByProtocol, "bar", versions,
      [AdminSite.Set(UssAdminTexts.LoginOnly, SumByVersionAndEncryption("login"), "p"), AdminSite.Set(UssAdminTexts.FullTls, SumByVersionAndEncryption("full"), "p"), AdminSite.Set(UssAdminTexts.NoTls, SumByVersionAndEncryption("none"), "p")], new() { Stacked = true }, help: Noted(help, UssAdminTexts.ByProtocol, UssAdminTexts.ByProtocolHelp)));
    content.Append("</div>");

    content.Append(Heading(help, UssAdminTexts.Libraries, UssAdminTexts.LibrariesLead));
    // The libraries table and the JSON copy use the same list, so they always match.
    content.Append(AdminPageKit.RichTable(libraryColumns, [.. libraries.Select(_l => new object[] { _l.Application, _l.Library, _l.Tool, _l.Tds, _l.Connections })], "full", help: libraryHeaders));

    content.Append(Heading(help, UssAdminTexts.Unrecognised, UssAdminTexts.UnrecognisedLead));
    content.Append(AdminPageKit.RichTable(unrecognisedColumns, [.. shapes.Select(_u => new object[] { _u.Tool, _u.Count, _u.LastUtc, _u.Example })], "full", help: unrecognisedHeaders));

    content.Append(AdminSite.CopyAsJson(new ClientsSnapshot
    {
      Node = context.Site.NodeName, Period = period.Code,
      ByTool = [.. byTool.Select(_t => new ClientToolSnapshot { Tool = _t.Tool, Connections = _t.Connections })],
      Libraries = [.. libraries.Select(_l => new ClientLibrarySnapshot { Application = _l.Application, Library = _l.Library, Tool = _l.Tool, Tds = _l.Tds, Connections = _l.Connections })],
      Unrecognised = [.. shapes.Select(_u => new UnrecognisedClientSnapshot { Tool = _u.Tool, Count = _u.Count, LastUtc = _u.LastUtc, Example = _u.Example })]
    }, help));

    return content.ToString();
  }

  /// <summary>
  /// The connections a gateway keeps open for every user, with what they cost to keep open.
  /// </summary>
  private static async Task<List<(string Key, TdsDataContext DataContext)>> DataContextRowsAsync(GlobalState owner, ExecutionOptions executionOptions)
    => await TdsServerHelper.GetOpenDataContexts(owner, executionOptions).ConfigureAwait(false);

  /// <summary>
  /// The connections the gateway keeps open for every user, with what they cost to keep open.
  /// </summary>
  private static async Task<string> DataContextsAsync(HttpContext http, Context context)
  {
    (GlobalState owner, ExecutionOptions executionOptions) = AdminSite.OwnerOf(http);
    // The idle timeout decides the closing time of each data context. A value of 0 or below means
    // no closing time is shown.
    DateTime now = DateTime.UtcNow;
    int timeout = StaticContext.Config.DataContextIdleTimeoutMinutes;
    // The list of open data contexts is the same one the sampler counts for the data-contexts
    // series.
    List<(string Key, TdsDataContext DataContext)> rows = await DataContextRowsAsync(owner, executionOptions).ConfigureAwait(false);

    // A data context counts as busy when a busy connection names its key. Connections without a
    // key are skipped.
    HashSet<string> busy = (StaticContext.statistics?.Snapshot() ?? []).Where(_c => _c.IsBusy).Select(_c => _c.DataContextKey).OfType<string>().ToHashSet(StringComparer.Ordinal);

    // Asks the connection manager of a data context whether a transaction is open.
    bool transaction(TdsDataContext dataContext)
    {
      try
      {
        // A DraritixSystemException counts as no transaction, so one failing context does not stop
        // the page.
        return dataContext.DataContext.GetConnectionManager(owner, executionOptions).IsTransactionActive;
      }
      catch (DraritixSystemException)
      {
        // A data context that cannot be asked counts as one without a transaction.
        return false;
      }
    }

    // The closing time is the last use plus the timeout, minus now: last used at 10:00 with 30
    // minutes, seen at 10:20, gives 10 minutes. An overdue context gets a negative span. Rows are
    // sorted with the most recently used first.
    List<(string Key, TdsDataContext DataContext, bool Transaction, bool Busy, TimeSpan? ClosesIn)> contexts =
      [.. rows.Select(_c => (_c.Key, _c.DataContext, Transaction: transaction(_c.DataContext), Busy: busy.Contains(_c.Key), ClosesIn: timeout <= 0 ? default(TimeSpan?) : _c.DataContext.LastUsedUtc.AddMinutes(timeout) - now))
        .OrderByDescending(_r => _r.DataContext.LastUsedUtc)];

    // Sessions are listed only when the state helper is a UssStateHelper. With any other helper,
    // the list is empty and the session table stays off.
    List<TdsSessionVariables> sessions = Draritix.Basics.Helpers.State is UssStateHelper ? [.. UssStateHelper.DataContextSessions] : [];

    Dictionary<string, string> help = new(StringComparer.Ordinal);
    string[] columns =
    [
      T(UssAdminTexts.Key), T(UssAdminTexts.LastUsed), T(UssAdminTexts.ClosesIn), T(UssAdminTexts.Transaction), T(UssAdminTexts.InUse), T(UssAdminTexts.Metadata)
    ];
    string[] headers = Columns(help, UssAdminTexts.DataContextsOfNode,
      (columns[0], UssAdminTexts.KeyHelp),
      (columns[1], UssAdminTexts.LastUsedHelp),
      (columns[2], UssAdminTexts.ClosesInHelp),
      (columns[3], UssAdminTexts.TransactionHelp),
      (columns[4], UssAdminTexts.InUseHelp),
      (columns[5], UssAdminTexts.MetadataHelp));

    StringBuilder content = new();
    content.Append(AdminSite.Lead(UssAdminTexts.ThisNodePar1, context.Site.NodeName)).Append(AdminMonitoringPages.Updated(now, 5));
    content.Append("<div class=\"figs\">");
    content.Append(AdminCharts.Figure(T(UssAdminTexts.DataContextsOpen), AdminPageKit.Number(contexts.Count), help: Explain(help, UssAdminTexts.DataContextsOpen, UssAdminTexts.DataContextsOpenHelp)));
    int withTransaction = contexts.Count(_r => _r.Transaction);
    // Any data context with an open transaction turns this figure to Warning.
    content.Append(AdminCharts.Figure(T(UssAdminTexts.WithTransaction), AdminPageKit.Number(withTransaction), "",
      withTransaction > 0 ? AdminState.Warning : AdminState.Ok, withTransaction > 0 ? T(UssAdminTexts.Look) : T(UssAdminTexts.AllRight),
      help: Explain(help, UssAdminTexts.WithTransaction, UssAdminTexts.WithTransactionHelp)));
    // Closing soon counts contexts with less than 5 minutes left that are not busy. Overdue ones
    // count as well, because their span is negative.
    content.Append(AdminCharts.Figure(T(UssAdminTexts.ClosingSoon), AdminPageKit.Number(contexts.Count(_r => _r.ClosesIn is { } _i && _i < TimeSpan.FromMinutes(5) && !_r.Busy)),
      help: Explain(help, UssAdminTexts.ClosingSoon, UssAdminTexts.ClosingSoonHelp)));
    // The session figure shows the sessions in use over all listed sessions.
    content.Append(AdminCharts.Figure(T(UssAdminTexts.SessionsInUse), AdminPageKit.Number(sessions.Count(_s => _s.InUse)) + " / " + AdminPageKit.Number(sessions.Count),
      help: Explain(help, UssAdminTexts.SessionsInUse, UssAdminTexts.SessionsInUseHelp)));
    content.Append("</div>");

    content.Append(Heading(help, UssAdminTexts.DataContextsOfNode, UssAdminTexts.DataContextsOfNodeLead));
    // A busy context shows the Busy word instead of a closing time, and "-" means no timeout. The
    // transaction cell carries a warning marker and the in-use cell an ok marker when they are
    // true.
    content.Append(AdminPageKit.RichTable(columns, [.. contexts.Select(_r => new object[]
    {
      _r.Key,
      _r.DataContext.LastUsedUtc,
      _r.Busy ? T(UssAdminTexts.Busy) : _r.ClosesIn is null ? "-" : (object)_r.ClosesIn.Value,
      _r.Transaction ? $"\u0001warn:{T(UssAdminTexts.Yes)}" : T(UssAdminTexts.No),
      _r.Busy ? $"\u0001ok:{T(UssAdminTexts.Yes)}" : T(UssAdminTexts.No),
      (long)_r.DataContext.MetadataVersion
    })], "full", help: headers));

    // The session table appears only when there are sessions.
    if (sessions.Count > 0)
    {
      {
        string[] sessionColumns =
        [
          T(UssAdminTexts.User), T(UssAdminTexts.InUse), T(UssAdminTexts.Started), T(UssAdminTexts.Expires), T(UssAdminTexts.ClientAddress),
          T(UssAdminTexts.ServerName), T(UssAdminTexts.RequestsActive), T(UssAdminTexts.RequestsTotal), T(UssAdminTexts.Variables)
        ];
        string[] sessionHeaders = Columns(help, UssAdminTexts.SessionsOfNode,
          (sessionColumns[0], UssAdminTexts.SessionUserHelp),
          (sessionColumns[1], UssAdminTexts.SessionInUseHelp),
          (sessionColumns[2], UssAdminTexts.SessionStartedHelp),
          (sessionColumns[3], UssAdminTexts.SessionExpiresHelp),
          (sessionColumns[4], UssAdminTexts.SessionAddressHelp),
          (sessionColumns[5], UssAdminTexts.SessionServerNameHelp),
          (sessionColumns[6], UssAdminTexts.SessionRequestsActiveHelp),
          (sessionColumns[7], UssAdminTexts.SessionRequestsTotalHelp),
          (sessionColumns[8], UssAdminTexts.SessionVariablesHelp));
        // There is one kind per session column. The two request counts are marked End and all
        // other columns Auto.
        AdminColumnKind[] sessionKinds =
        [
          AdminColumnKind.Auto, AdminColumnKind.Auto, AdminColumnKind.Auto, AdminColumnKind.Auto, AdminColumnKind.Auto,
          AdminColumnKind.Auto, AdminColumnKind.End, AdminColumnKind.End, AdminColumnKind.Auto
        ];

        content.Append(Heading(help, UssAdminTexts.SessionsOfNode, UssAdminTexts.SessionsOfNodeLead));
        // At most the 500 most recently started sessions are shown.
        content.Append(AdminPageKit.RichTable(sessionColumns, [.. sessions.OrderByDescending(_s => _s.StartDateUtc).Take(500).Select(_s => new object?[]
        {
          _s.UserName,
          _s.InUse ? $"\u0001ok:{T(UssAdminTexts.Yes)}" : T(UssAdminTexts.No),
          _s.StartDateUtc,
          _s.ExpirationDateUtc,
          _s.OriginIpV6Address?.ToString(),
          _s.DatabaseServerName,
          (long)_s.NumberOfActiveRequests,
          (long)_s.NumberOfRequests,
          (long)_s.Count
        })], "full nw", null, sessionKinds, sessionHeaders));
      }
    }

    // The JSON copy gives the metadata version as 0 when the context has none.
    content.Append(AdminSite.CopyAsJson(new DataContextsSnapshot
    {
      Node = context.Site.NodeName,
      DataContexts = [.. contexts.Select(_r => new DataContextSnapshot
      {
        Key = _r.Key, LastUsedUtc = _r.DataContext.LastUsedUtc, Transaction = _r.Transaction, Busy = _r.Busy, MetadataVersion = (int)(_r.DataContext.MetadataVersion ?? 0)
      })]
    }, help));

    return content.ToString();
  }
  #endregion
  #region Dependencies

  /// <summary>
  /// The figures of the calls to the data guard, for the dependencies page.
  /// </summary>
  private static AdminDataGuardFigures DataGuardFigures(ServerConfig config)
  {
    (long calls, long plans, long statements, long failures, DateTime started) = AddressBlocking.ApiHelper.PeekStatistics();

    // The figures take the data guard server from the settings, or null without a data guard,
    // together with the configuration path that the page shows for it.
    return new AdminDataGuardFigures(config.DataGuard?.ApiServer, calls, plans, statements, failures, started, "Server:CloudApi:ApiServer");
  }

  /// <summary>
  /// The card of the identity provider which signs the accounts in, on the dependencies page.
  /// </summary>
  private static void IdentityProviderCard(HttpContext http, ServerConfig config, AdminExplanations explained, StringBuilder cards, IDictionary<string, object> snapshot)
  {
    (GlobalState owner, ExecutionOptions executionOptions) = AdminSite.OwnerOf(http);

    // Draritix Connect is reported only when the setting is exactly true. A null or absent setting
    // reports AWS Cognito.
    bool draritix_connect = config.DataGuard?.Connect?.Enabled == true;

    // cognito_config stays null when the lookup throws, and the card then shows the provider as
    // not configured.
    CognitoConfig? cognito_config = null;
    try
    {
      // The lookup reads the identity provider settings from the data guard settings.
      cognito_config = IdentityProviderClient.Get(owner, executionOptions, config.DataGuard);
    }
    catch (DraritixSystemException)
    {
      // The identity provider is not configured: the card shows so.
    }

    string area = T(UssAdminTexts.IdentityProvider);
    StringBuilder dl = new("<dl class=\"kv\">");
    (AdminState state, string stateWord) = cognito_config is null ? (AdminState.Bad, T(Draritix.Web.Core.Monitoring.AdminWords.NotConfigured)) : (AdminState.Ok, T(UssAdminTexts.InUse));
    // The state line shows Bad with the not-configured word when no settings were found, and Ok
    // with the in-use word otherwise.
    explained.CardLine(dl, area, AdminDependenciesPage.Texts.State, T(UssAdminTexts.IdentityProviderStateHelp), AdminCharts.StateWord(state, stateWord), true);
    // The provider line depends only on the Connect switch and is shown even when nothing is
    // configured.
    explained.CardLine(dl, area, UssAdminTexts.Provider, T(UssAdminTexts.ProviderHelp), draritix_connect ? T(UssAdminTexts.DraritixConnect) : T(UssAdminTexts.AwsCognito));
    // An empty or absent client id is shown as not configured.
    explained.CardLine(dl, area, UssAdminTexts.AppClient, T(UssAdminTexts.AppClientHelp), string.IsNullOrEmpty(cognito_config?.ClientId) ? T(Draritix.Web.Core.Monitoring.AdminWords.NotConfigured) : cognito_config!.ClientId!);
    explained.CardLine(dl, area, UssAdminTexts.MetadataAddress, T(UssAdminTexts.MetadataAddressHelp), string.IsNullOrEmpty(cognito_config?.MetadataAddress) ? T(Draritix.Web.Core.Monitoring.AdminWords.NotConfigured) : cognito_config!.MetadataAddress!);
    dl.Append("</dl>");

    // The card's help text is stored through the explanations of the dependencies page.
    cards.Append(AdminCharts.TableCard(area, dl.ToString(), false, help: explained.Of(UssAdminTexts.IdentityProvider, UssAdminTexts.IdentityProviderHelp)));

    // The JSON copy of the dependencies page gets the identity provider under the key
    // "IdentityProvider", with null client id and address when nothing is configured.
    snapshot["IdentityProvider"] = new IdentityProviderSnapshot
    {
      Configured = cognito_config is not null, Provider = draritix_connect ? "Draritix Connect" : "AWS Cognito", ClientId = cognito_config?.ClientId, MetadataAddress = cognito_config?.MetadataAddress
    };
  }
  #endregion

  /// <summary>
  /// Renders the configuration page from the "Server" section of the node's settings, grouped as in
  /// configurationGroups, with one extra row about the sign-in of the admin pages.
  /// </summary>
  private static string Configuration(HttpContext http, Context context)
  {
    // The configuration root comes from the request services. The result is null when there are no
    // services or when the configuration is not an IConfigurationRoot.
    IConfigurationRoot? configuration = http.RequestServices?.GetService(typeof(IConfiguration)) as IConfigurationRoot;

    // The extra section has a single row that tells where the admin pages sign in.
    AdminConfigurationSection captions = new(UssAdminTexts.AdminPages, new[]
    {
      AdminConfigurationPage.Row(T(UssAdminTexts.SignInAt), T(UssAdminTexts.DraritixPoolFixed), T(UssAdminTexts.Code))
    }) ;

    // The node's loaded config, the raw configuration and the groups are passed together, so the
    // page can show both the values in use and their source settings.
    return AdminConfigurationPage.Render(StaticContext.Config, CONFIGURATION_SECTION, configuration,
      configurationGroups, context.Site.NodeName, new[] { captions });
  }

  /// <summary>
  /// The node wide words of the administration pages.
  /// </summary>
  public static readonly AdminSiteTexts Texts = new(UssAdminTexts.Admin, UssAdminTexts.ReadOnly, UssAdminTexts.ThisNodePar1, UssAdminTexts.NoDatabase, UssAdminTexts.ShowAsTable, UssAdminTexts.NoData,
    UssAdminTexts.Events, UssAdminTexts.Trace);

  /// <summary>
  /// The node wide message codes of the administration pages.
  /// </summary>
  public static readonly AdminSiteMessages Codes = new("itgenpgm227", "itgenpgm228", "itgenpgm229", "itgenpgm230", "itgenpgm231", "itgenpgm232");

  /// <summary>
  /// The pages the node shows in its navigation.
  /// </summary>
  public static readonly IReadOnlyList<AdminSitePage> Navigation = AdminSite.StandardNavigation(
    new AdminSitePage("dashboard", "/admin", UssAdminTexts.Dashboard),
    new AdminSitePage("activity", "/admin/activity", UssAdminTexts.Activity),
    new AdminSitePage("clients", "/admin/clients", UssAdminTexts.Clients),
    new AdminSitePage("datacontexts", "/admin/datacontexts", UssAdminTexts.DataContexts),
    AdminDefencesPage.Navigation,
    AdminDependenciesPage.Navigation,
    AdminCentralMonitoringPage.Navigation,
    new AdminSitePage("configuration", "/admin/configuration", UssAdminTexts.Configuration),
    new AdminSitePage("events", "/admin/events", UssAdminTexts.Events),
    new AdminSitePage("trace", "/admin/trace", UssAdminTexts.Trace));

  /// <summary>
  /// The settings of the configuration page, grouped for the operator to find them.
  /// </summary>
  private static readonly IReadOnlyList<AdminConfigurationGroup> configurationGroups =
  [
    new AdminConfigurationGroup(UssAdminTexts.Server, new[]
    {
      new AdminConfigurationSetting("NodeName"),
      new AdminConfigurationSetting("HostName"),
      new AdminConfigurationSetting("IsCloudMode"),
      new AdminConfigurationSetting("IsDemoMode"),
      new AdminConfigurationSetting("TdsListenIpAddress"),
      new AdminConfigurationSetting("TdsListenIpPort"),
      new AdminConfigurationSetting("TdsUseTds8Mode"),
      new AdminConfigurationSetting("ClientCertificateMode"),
      new AdminConfigurationSetting("DataContextIdleTimeoutMinutes"),
      new AdminConfigurationSetting("LogOnTimeoutSec"),
      new AdminConfigurationSetting("SslCertificatePassword")
    }),
    new AdminConfigurationGroup(UssAdminTexts.Monitor, new[]
    {
      new AdminConfigurationSetting("IsMonitorActive"),
      new AdminConfigurationSetting("MonitorListenIpAddress"),
      new AdminConfigurationSetting("MonitorListenIpPort")
    }),
    new AdminConfigurationGroup(UssAdminTexts.Statistics, new[]
    {
      new AdminConfigurationSetting("Statistics:EndedConnectionMinutes"),
      new AdminConfigurationSetting("Statistics:EndedConnectionsKept"),
      new AdminConfigurationSetting("Statistics:StatementsPerConnection"),
      new AdminConfigurationSetting("Statistics:ErrorsPerConnection"),
      new AdminConfigurationSetting("Statistics:ClientKeysPerMinute"),
      new AdminConfigurationSetting("Statistics:UnrecognisedShapesPerMinute")
    }),
    new AdminConfigurationGroup(UssAdminTexts.TdsTrace, new[]
    {
      new AdminConfigurationSetting("TdsTrace:MaxTdsTraceContentsLength")
    })
  ];
  /// <summary>The administration pages of the node and what they show.</summary>
  /// <param name="Site">The administration shell of the pages.</param>
  /// <param name="Host">The monitoring host of the node.</param>
  /// <param name="Config">The administration settings of the node.</param>
  /// <param name="Monitoring">The monitoring of the node, on which the pages add their own data.</param>
  /// <param name="History">The minute history of the node.</param>
  public sealed record Context(AdminSite Site, UssMonitoringHost Host, UssAdminConfig Config, ProcessMonitoring Monitoring, UssHistory History);

  #region The dashboard as a program reads it

  /// <summary>
  /// The JSON shape of the dashboard copy. The property names are fixed by the attributes, so
  /// renaming a C# property does not change the JSON.
  /// </summary>
  private sealed class DashboardSnapshot
  {
    /// <summary>
    /// The node name, as shown in the page lead.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("node")]
    public string Node { get; init; } = string.Empty;
    /// <summary>The monitoring period of the data.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("period")]
    public string Period { get; init; } = string.Empty;
    /// <summary>Since when the history is kept, in UTC.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("since")]
    public DateTime Since { get; init; }
    /// <summary>
    /// The number of statements of the period, summed over all buckets.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("statements")]
    public decimal Statements { get; init; }
    /// <summary>
    /// The failed statements of the period.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("failed")]
    public decimal Failed { get; init; }
    /// <summary>
    /// The accepted logons of the period.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("logons")]
    public decimal Logons { get; init; }
    /// <summary>
    /// The refused logons of the period.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("refused")]
    public decimal Refused { get; init; }
    /// <summary>
    /// The rows sent in the period.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("rows")]
    public decimal Rows { get; init; }
    /// <summary>
    /// The p95 of the latest bucket with a non-zero p95, or 0 when there were no statements.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("p95Ms")]
    public decimal P95Ms { get; init; }
    /// <summary>
    /// Error counts of the period, keyed by error number written with the invariant culture.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("errors")]
    public Dictionary<string, long> Errors { get; init; } = [];
  }

  /// <summary>
  /// The JSON shape of the activity copy, with one entry per active connection.
  /// </summary>
  private sealed class ActivitySnapshot
  {
    /// <summary>
    /// The node name, as shown in the page lead.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("node")]
    public string Node { get; init; } = string.Empty;
    /// <summary>The connections which are currently open.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("connections")]
    public List<ActivityConnectionSnapshot> Connections { get; init; } = [];
  }

  /// <summary>
  /// One active connection in the activity copy, with its counters and without its statement texts.
  /// </summary>
  private sealed class ActivityConnectionSnapshot
  {
    /// <summary>
    /// The full connection id. The page shows only its first 8 digits.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("id")]
    public Guid Id { get; init; }
    /// <summary>The client address, masked.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("client")]
    public string Client { get; init; } = string.Empty;
    /// <summary>
    /// The user name, which can be null.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("user")]
    public string? User { get; init; }
    /// <summary>The client tool, as it announced itself.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("tool")]
    public string Tool { get; init; } = string.Empty;
    /// <summary>
    /// The phase of the connection when the page was built.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("phase")]
    public string Phase { get; init; } = string.Empty;
    /// <summary>
    /// The database name, which can be null.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("database")]
    public string? Database { get; init; }
    /// <summary>
    /// The connection mode, without the warning marker that the page table adds.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("mode")]
    public string? Mode { get; init; }
    /// <summary>
    /// When the connection started, in UTC.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("startUtc")]
    public DateTime StartUtc { get; init; }
    /// <summary>
    /// When the connection was last active, in UTC.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("lastActivityUtc")]
    public DateTime LastActivityUtc { get; init; }
    /// <summary>
    /// The total statements of the connection.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("statements")]
    public long Statements { get; init; }
    /// <summary>
    /// The total rows of the connection's statements.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("rows")]
    public long Rows { get; init; }
  }

  /// <summary>
  /// The JSON shape of one connection's detail. Statements and errors keep the snapshot order, not
  /// the newest-first order of the page.
  /// </summary>
  private sealed class ConnectionSnapshot
  {
    /// <summary>
    /// The full connection id.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("id")]
    public Guid Id { get; init; }
    /// <summary>
    /// The node name.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("node")]
    public string Node { get; init; } = string.Empty;
    /// <summary>The client address, masked.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("client")]
    public string Client { get; init; } = string.Empty;
    /// <summary>
    /// The user name.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("user")]
    public string? User { get; init; }
    /// <summary>
    /// The application name.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("application")]
    public string? Application { get; init; }
    /// <summary>
    /// The library name.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("library")]
    public string? Library { get; init; }
    /// <summary>The client tool, as it announced itself.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("tool")]
    public string Tool { get; init; } = string.Empty;
    /// <summary>
    /// The database name.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("database")]
    public string? Database { get; init; }
    /// <summary>
    /// Either "8.0" or the version enum name as it is, without the trimming the page applies.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("tds")]
    public string? Tds { get; init; }
    /// <summary>
    /// The TLS protocol, which can be null.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("tls")]
    public string? Tls { get; init; }
    /// <summary>
    /// The encryption of the connection.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("encryption")]
    public string Encryption { get; init; } = string.Empty;
    /// <summary>
    /// The phase of the connection.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("phase")]
    public string Phase { get; init; } = string.Empty;
    /// <summary>
    /// The connection mode.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("mode")]
    public string? Mode { get; init; }
    /// <summary>
    /// The attention count of the connection.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("cancellations")]
    public long Cancellations { get; init; }
    /// <summary>The last statements of the connection.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("statements")]
    public List<ConnectionStatementSnapshot> Statements { get; init; } = [];
    /// <summary>The last errors of the connection.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("errors")]
    public List<ConnectionErrorSnapshot> Errors { get; init; } = [];
  }

  /// <summary>
  /// One statement of the connection detail copy.
  /// </summary>
  private sealed class ConnectionStatementSnapshot
  {
    /// <summary>
    /// The start of the statement, in UTC.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("startUtc")]
    public DateTime StartUtc { get; init; }
    /// <summary>
    /// Null while the statement is still running.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("endUtc")]
    public DateTime? EndUtc { get; init; }
    /// <summary>The personal data of the statement is masked.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("statement")]
    public string Statement { get; init; }
    /// <summary>
    /// The row count, converted to unsigned from the statement's count.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("rows")]
    public ulong Rows { get; init; }
    /// <summary>
    /// Whether the statement failed.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("failed")]
    public bool Failed { get; init; }
  }

  /// <summary>
  /// One error of the connection detail copy.
  /// </summary>
  private sealed class ConnectionErrorSnapshot
  {
    /// <summary>
    /// When the error occurred, in UTC.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("utc")]
    public DateTime? Utc { get; init; }
    /// <summary>
    /// The error number.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("number")]
    public int Number { get; init; }
    /// <summary>The personal data of the message is masked.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("message")]
    public string? Message { get; init; }
  }

  /// <summary>
  /// The JSON shape of the clients copy, holding the same lists as the page, including the limits
  /// of 50.
  /// </summary>
  private sealed class ClientsSnapshot
  {
    /// <summary>
    /// The node name.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("node")]
    public string Node { get; init; } = string.Empty;
    /// <summary>The monitoring period of the data.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("period")]
    public string Period { get; init; } = string.Empty;
    /// <summary>The connections per client tool.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("byTool")]
    public List<ClientToolSnapshot> ByTool { get; init; } = [];
    /// <summary>The connections per client library.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("libraries")]
    public List<ClientLibrarySnapshot> Libraries { get; init; } = [];
    /// <summary>The client shapes which were not recognised.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("unrecognised")]
    public List<UnrecognisedClientSnapshot> Unrecognised { get; init; } = [];
  }

  /// <summary>
  /// One tool with its connections summed over the period.
  /// </summary>
  private sealed class ClientToolSnapshot
  {
    /// <summary>
    /// The tool name.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("tool")]
    public string Tool { get; init; } = string.Empty;
    /// <summary>
    /// The connections of the tool in the period.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("connections")]
    public long Connections { get; init; }
  }

  /// <summary>
  /// One library group, with encryption variants already added together.
  /// </summary>
  private sealed class ClientLibrarySnapshot
  {
    /// <summary>
    /// The application name.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("application")]
    public string Application { get; init; } = string.Empty;
    /// <summary>
    /// The library name.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("library")]
    public string Library { get; init; } = string.Empty;
    /// <summary>The client tool, as it announced itself.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("tool")]
    public string Tool { get; init; } = string.Empty;
    /// <summary>
    /// The TDS version of the group.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("tds")]
    public string Tds { get; init; } = string.Empty;
    /// <summary>
    /// The connections of the group, summed over the period.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("connections")]
    public long Connections { get; init; }
  }

  /// <summary>
  /// One unrecognised shape, merged across the minutes of the period.
  /// </summary>
  private sealed class UnrecognisedClientSnapshot
  {
    /// <summary>The client tool, as it announced itself.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("tool")]
    public string Tool { get; init; } = string.Empty;
    /// <summary>
    /// The occurrences of the shape, summed over all minutes.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("count")]
    public long Count { get; init; }
    /// <summary>
    /// The latest time the shape was seen, in UTC.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("lastUtc")]
    public DateTime LastUtc { get; init; }
    /// <summary>An example of the shape.</summary>
    [System.Text.Json.Serialization.JsonPropertyName("example")]
    public string Example { get; init; } = string.Empty;
  }

  /// <summary>
  /// The JSON shape of the data contexts copy. The sessions are not part of it.
  /// </summary>
  private sealed class DataContextsSnapshot
  {
    /// <summary>
    /// The node name.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("node")]
    public string Node { get; init; } = string.Empty;
    /// <summary>
    /// One entry per open data context, the most recently used first.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("dataContexts")]
    public List<DataContextSnapshot> DataContexts { get; init; } = [];
  }

  /// <summary>
  /// One open data context in the JSON copy.
  /// </summary>
  private sealed class DataContextSnapshot
  {
    /// <summary>
    /// The key of the data context.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("key")]
    public string Key { get; init; } = string.Empty;
    /// <summary>
    /// The last use of the data context, in UTC.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("lastUsedUtc")]
    public DateTime LastUsedUtc { get; init; }
    /// <summary>
    /// Whether a transaction was open when the page was built.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("transaction")]
    public bool Transaction { get; init; }
    /// <summary>
    /// Whether a busy connection was using the data context.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("busy")]
    public bool Busy { get; init; }
    /// <summary>
    /// The metadata version, or 0 when the data context has none.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("metadataVersion")]
    public int MetadataVersion { get; init; }
  }

  /// <summary>
  /// Which identity provider signs the accounts in of everything delivered under the brand of Draritix.
  /// </summary>
  private sealed class IdentityProviderSnapshot
  {
    /// <summary>Whether an identity provider is configured at all.</summary>
    public bool Configured { get; init; }
    /// <summary>The identity provider which signs the accounts in, being Draritix Connect or AWS Cognito.</summary>
    public string Provider { get; init; } = string.Empty;
    /// <summary>
    /// The client id of the provider settings, or null when none were found.
    /// </summary>
    public string? ClientId { get; init; }
    /// <summary>
    /// The metadata address of the provider settings, or null when none were found.
    /// </summary>
    public string? MetadataAddress { get; init; }
  }
  #endregion
}
