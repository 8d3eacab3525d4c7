using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Web.Core.Site;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
///     Pages of the administrative monitoring interface: finding one event, the story of one request or trace over
///     all nodes and the trace lines of this node.
/// </summary>
public static class AdminMonitoringPages
{
    /// <summary>The media type of newline-delimited JSON, i.e. <c>application/x-ndjson</c>.</summary>
    public const string NDJSON = "application/x-ndjson";

    private const int PageRowLimit = 200;
    private const int PageLineLimit = 500;

    /// <summary>The resource texts of the monitoring pages.</summary>
    public static class Texts
    {
        /// <summary>The label of the period selector.</summary>
        public static readonly SiteText Period = new SiteText("fenladex_srh_adm_period");

        /// <summary>The period choice of the last 24 hours.</summary>
        public static readonly SiteText Hours24 = new SiteText("fenladex_srh_adm_hours_24");

        /// <summary>The period choice of the last 7 days.</summary>
        public static readonly SiteText Days7 = new SiteText("fenladex_srh_adm_days_7");

        /// <summary>The period choice of the last 30 days.</summary>
        public static readonly SiteText Days30 = new SiteText("fenladex_srh_adm_days_30");

        /// <summary>The label of the log level selector.</summary>
        public static readonly SiteText Level = new SiteText("fenladex_srh_adm_level");

        /// <summary>The level choice of warnings and errors.</summary>
        public static readonly SiteText WarningAndAbove = new SiteText("fenladex_srh_adm_warning_and_above");

        /// <summary>The level choice of errors only.</summary>
        public static readonly SiteText ErrorAndAbove = new SiteText("fenladex_srh_adm_error_and_above");

        /// <summary>The level choice of critical only.</summary>
        public static readonly SiteText CriticalOnly = new SiteText("fenladex_srh_adm_critical_only");

        /// <summary>The label of the node selector.</summary>
        public static readonly SiteText Node = new SiteText("fenladex_srh_adm_node");

        /// <summary>The choice of no node restriction.</summary>
        public static readonly SiteText All = new SiteText("fenladex_srh_adm_all");

        /// <summary>The label of the message-code filter.</summary>
        public static readonly SiteText Code = new SiteText("fenladex_srh_adm_code");

        /// <summary>The label of the message-text filter.</summary>
        public static readonly SiteText Text = new SiteText("fenladex_srh_adm_text");

        /// <summary>The label of the slot shared by all three identifier filters.</summary>
        public static readonly SiteText AnyId = new SiteText("fenladex_srh_adm_any_id");

        /// <summary>The hint of the slot shared by all three identifier filters.</summary>
        public static readonly SiteText PasteAnyId = new SiteText("fenladex_srh_adm_paste_any_id");

        /// <summary>The filter submit button.</summary>
        public static readonly SiteText Filter = new SiteText("fenladex_srh_adm_filter");

        /// <summary>The link that repeats the query as an NDJSON export.</summary>
        public static readonly SiteText DownloadNdjson = new SiteText("fenladex_srh_adm_download_ndjson");

        /// <summary>The copy button of the JSON snapshot.</summary>
        public static readonly SiteText CopyAsJson = new SiteText("fenladex_srh_adm_copy_as_json");

        /// <summary>The heading of the message-code overview.</summary>
        public static readonly SiteText MessageCodes = new SiteText("fenladex_srh_adm_message_codes");

        /// <summary>The note that a page holds no events at all.</summary>
        public static readonly SiteText NoEvents = new SiteText("fenladex_srh_adm_no_events");

        /// <summary>The column title of the number of events of a code.</summary>
        public static readonly SiteText Count = new SiteText("fenladex_srh_adm_count");

        /// <summary>The column title of the first occurrence of a code.</summary>
        public static readonly SiteText FirstUtc = new SiteText("fenladex_srh_adm_first_utc");

        /// <summary>The column title of the last occurrence of a code.</summary>
        public static readonly SiteText LastUtc = new SiteText("fenladex_srh_adm_last_utc");

        /// <summary>The column title of the nodes of a code.</summary>
        public static readonly SiteText Machines = new SiteText("fenladex_srh_adm_machines");

        /// <summary>The heading of the list of the newest events.</summary>
        public static readonly SiteText EventsNewest = new SiteText("fenladex_srh_adm_events_newest");

        /// <summary>The note that at most a table's newest rows are listed.</summary>
        public static readonly SiteText FirstEventsOnly = new SiteText("fenladex_srh_adm_first_events_only_par1");

        /// <summary>The column title of when UTC.</summary>
        public static readonly SiteText WhenUtc = new SiteText("fenladex_srh_adm_when_utc");

        /// <summary>The column title of a message.</summary>
        public static readonly SiteText Message = new SiteText("fenladex_srh_adm_message");

        /// <summary>The column title of an origin.</summary>
        public static readonly SiteText Origin = new SiteText("fenladex_srh_adm_origin");

        /// <summary>The column title of the identifiers of an event.</summary>
        public static readonly SiteText Ids = new SiteText("fenladex_srh_adm_ids");

        /// <summary>The note of the number of suppressed repeats of an event.</summary>
        public static readonly SiteText AndMoreLikeThis
            = new SiteText("fenladex_srh_adm_and_more_like_this_par1");

        /// <summary>The note over the trace ring of this node.</summary>
        public static readonly SiteText TraceOfThisNode
            = new SiteText("fenladex_srh_adm_trace_of_this_node_par5");

        /// <summary>The label of the identifier filter of the trace page.</summary>
        public static readonly SiteText RequestOrTraceId = new SiteText("fenladex_srh_adm_request_or_trace_id");

        /// <summary>The label of the text filter of the trace page.</summary>
        public static readonly SiteText CodeOrText = new SiteText("fenladex_srh_adm_code_or_text");

        /// <summary>The level choice of info and above of the trace page.</summary>
        public static readonly SiteText InfoAndAbove = new SiteText("fenladex_srh_adm_info_and_above");

        /// <summary>The follow checkbox of the trace page.</summary>
        public static readonly SiteText Follow = new SiteText("fenladex_srh_adm_follow");

        /// <summary>The column title of a request.</summary>
        public static readonly SiteText Request = new SiteText("fenladex_srh_adm_request");

        /// <summary>The note below the trace lines, counting the lines and their limit.</summary>
        public static readonly SiteText LinesMatch = new SiteText("fenladex_srh_adm_lines_match_par2");

        /// <summary>The label of the identifier asked for.</summary>
        public static readonly SiteText AskedFor = new SiteText("fenladex_srh_adm_asked_for");

        /// <summary>The label of the trace identifier of the telling.</summary>
        public static readonly SiteText TraceId = new SiteText("fenladex_srh_adm_trace_id");

        /// <summary>The label of the exception identifier of the telling.</summary>
        public static readonly SiteText ExceptionId = new SiteText("fenladex_srh_adm_exception_id");

        /// <summary>The label of the path of the telling.</summary>
        public static readonly SiteText Path = new SiteText("fenladex_srh_adm_path");

        /// <summary>The link to the telling in the cloud.</summary>
        public static readonly SiteText SessionInCloud = new SiteText("fenladex_srh_adm_session_in_cloud");

        /// <summary>The link to the telling in Jaeger.</summary>
        public static readonly SiteText TraceInJaeger = new SiteText("fenladex_srh_adm_trace_in_jaeger");

        /// <summary>The label of where else the telling can be continued.</summary>
        public static readonly SiteText Elsewhere = new SiteText("fenladex_srh_adm_elsewhere");

        /// <summary>The heading of the events of all nodes in the telling.</summary>
        public static readonly SiteText EventsAllNodes = new SiteText("fenladex_srh_adm_events_all_nodes");

        /// <summary>The heading of the trace lines of this node in the telling.</summary>
        public static readonly SiteText TraceLinesThisNode
            = new SiteText("fenladex_srh_adm_trace_lines_this_node");

        /// <summary>The note that this node holds no matching trace lines.</summary>
        public static readonly SiteText NoTraceLines = new SiteText("fenladex_srh_adm_no_trace_lines");

        /// <summary>The warning of a table that does not exist (yet).</summary>
        public static readonly SiteText TableMissing = new SiteText("fenladex_web_adm_table_missing");

        /// <summary>The warning of an existing table that misses a column — an outdated table definition.</summary>
        public static readonly SiteText TableOutdated = new SiteText("fenladex_web_adm_table_outdated");

        /// <summary>The warning of a table that lacks grants.</summary>
        public static readonly SiteText TableNotGranted = new SiteText("fenladex_web_adm_table_not_granted");

        /// <summary>The note of the events page without database that names the store's count and its age.</summary>
        public static readonly SiteText EventsInMemory = new SiteText("fenladex_web_adm_events_in_memory_par2");

        /// <summary>The note above the timestamps of the pages, naming the moment the data was read.</summary>
        public static readonly SiteText DataOf = new SiteText("fenladex_srh_adm_data_of");

        /// <summary>The note of the refresh interval of a page that refreshes itself.</summary>
        public static readonly SiteText RefreshedEvery = new SiteText("fenladex_srh_adm_refreshed_every_par1");

        /// <summary>The lead above the message-code overview, explaining code, level and counts.</summary>
        public static readonly SiteText MessageCodesLead = new SiteText("fenladex_web_adm_message_codes_lead");

        /// <summary>The lead above the newest events, explaining the link behind a message code.</summary>
        public static readonly SiteText EventsNewestLead = new SiteText("fenladex_web_adm_events_newest_lead");

        /// <summary>The lead above the events of one telling, over all nodes of the landscape.</summary>
        public static readonly SiteText EventsAllNodesLead = new SiteText("fenladex_web_adm_events_all_nodes_lead");

        /// <summary>The lead above this node's trace lines of one telling.</summary>
        public static readonly SiteText TraceLinesThisNodeLead
            = new SiteText("fenladex_web_adm_trace_lines_this_node_lead");

        /// <summary>The help of the column title of the message code.</summary>
        public static readonly SiteText CodeHelp = new SiteText("fenladex_web_adm_code_help");

        /// <summary>The help of the column title of the level.</summary>
        public static readonly SiteText CodeLevelHelp = new SiteText("fenladex_web_adm_code_level_help");

        /// <summary>The help of the column title of the count.</summary>
        public static readonly SiteText CountHelp = new SiteText("fenladex_web_adm_count_help");

        /// <summary>The help of the column title of the first occurrence.</summary>
        public static readonly SiteText FirstUtcHelp = new SiteText("fenladex_web_adm_first_utc_help");

        /// <summary>The help of the column title of the last occurrence.</summary>
        public static readonly SiteText LastUtcHelp = new SiteText("fenladex_web_adm_last_utc_help");

        /// <summary>The help of the column title of the nodes.</summary>
        public static readonly SiteText MachinesHelp = new SiteText("fenladex_web_adm_machines_help");

        /// <summary>The help of the column title of when UTC.</summary>
        public static readonly SiteText WhenUtcHelp = new SiteText("fenladex_web_adm_when_utc_help");

        /// <summary>The help of the column title of the node.</summary>
        public static readonly SiteText NodeHelp = new SiteText("fenladex_web_adm_node_help");

        /// <summary>The help of the column title of the level.</summary>
        public static readonly SiteText LevelHelp = new SiteText("fenladex_web_adm_level_help");

        /// <summary>The help of the column title of the message.</summary>
        public static readonly SiteText MessageHelp = new SiteText("fenladex_web_adm_message_help");

        /// <summary>The help of the column title of the origin.</summary>
        public static readonly SiteText OriginHelp = new SiteText("fenladex_web_adm_origin_help");

        /// <summary>The help of the column title of the identifiers.</summary>
        public static readonly SiteText IdsHelp = new SiteText("fenladex_web_adm_ids_help");

        /// <summary>The help of the trace page column title of the moment.</summary>
        public static readonly SiteText TraceWhenUtcHelp = new SiteText("fenladex_web_adm_trace_when_utc_help");

        /// <summary>The help of the trace page column title of the level.</summary>
        public static readonly SiteText TraceLevelHelp = new SiteText("fenladex_web_adm_trace_level_help");

        /// <summary>The help of the trace page column title of the message code.</summary>
        public static readonly SiteText TraceCodeHelp = new SiteText("fenladex_web_adm_trace_code_help");

        /// <summary>The help of the trace page column title of the request identifier.</summary>
        public static readonly SiteText TraceRequestHelp = new SiteText("fenladex_web_adm_trace_request_help");

        /// <summary>The help of the trace page column title of the message text.</summary>
        public static readonly SiteText TraceMessageHelp = new SiteText("fenladex_web_adm_trace_message_help");

        /// <summary>The help of the term of the identifier asked for.</summary>
        public static readonly SiteText AskedForHelp = new SiteText("fenladex_web_adm_asked_for_help");

        /// <summary>The help of the term of the request identifier.</summary>
        public static readonly SiteText RequestHelp = new SiteText("fenladex_web_adm_request_help");

        /// <summary>The help of the term of the trace identifier.</summary>
        public static readonly SiteText TraceIdHelp = new SiteText("fenladex_web_adm_trace_id_help");

        /// <summary>The help of the term of the exception identifier.</summary>
        public static readonly SiteText ExceptionIdHelp = new SiteText("fenladex_web_adm_exception_id_help");

        /// <summary>The help of the term of the path.</summary>
        public static readonly SiteText PathHelp = new SiteText("fenladex_web_adm_path_help");

        /// <summary>The help of the term of where else the telling can be continued.</summary>
        public static readonly SiteText ElsewhereHelp = new SiteText("fenladex_web_adm_elsewhere_help");
    }

    private static string CurrentLanguage => SiteLanguage.Current;

    /// <summary>
    ///     The note the monitoring pages place above their timestamps — Data of <paramref name="nowUtc" /> and, when the
    ///     page refreshes itself, the refresh interval — in the language of the calling user.
    /// </summary>
    public static string Updated(DateTime nowUtc, int seconds)
    {
        // Both texts are read in the calling user's language on every call, since the language
        // belongs to the request.
        return AdminPageKit.Updated(
            nowUtc,
            seconds,
            Texts.DataOf.In(CurrentLanguage),
            Texts.RefreshedEvery.In(CurrentLanguage));
    }

    /// <summary>
    ///     The links that choose the period of a page — twenty-four hours, seven or thirty days — with
    ///     <paramref name="current" /> current, in the language of the calling user.
    /// </summary>
    /// <param name="current">The current period of the request.</param>
    /// <param name="path">The root-relative path the links point at.</param>
    /// <returns>The html of the links to <paramref name="path" />.</returns>
    public static string PeriodLinks(AdminPageKit.Period current, string path)
    {
        return AdminPageKit.PeriodLinks(
            current,
            path,
            Texts.Period.In(CurrentLanguage),
            [Texts.Hours24.In(CurrentLanguage),
            Texts.Days7.In(CurrentLanguage),
            Texts.Days30.In(CurrentLanguage)]);
    }

    /// <summary>
    ///     The label of a country: the alpha-2 <paramref name="code" /> followed by its name in
    ///     <paramref name="language" />, the code alone when the country has no name resource, or
    ///     <paramref name="unknown" /> for a blank or withheld value.
    /// </summary>
    /// <param name="code">The alpha-2 country code of the row.</param>
    /// <param name="language">The culture code of the label.</param>
    /// <param name="unknown">The label of a blank or withheld code.</param>
    /// <returns>The value in <paramref name="language" />.</returns>
    public static string CountryLabel(string code, string language, string unknown)
    {
        // "--" stands for a withheld country and is treated like a blank one.
        if (string.IsNullOrEmpty(code) || code == "--")
        {
            return unknown;
        }

        // An unknown code, or one whose country has no name resource, is shown as the bare code.
        if (!CountryInfo.AllMapping.TryGetValue(code, out CountryInfo info) ||
            string.IsNullOrEmpty(info.NameResourceKey))
        {
            return code;
        }

        return code + " - " + new SiteText(info.NameResourceKey, info.Name).In(language);
    }

    /// <summary>
    ///     The rows of <paramref name="sql" />, cancelled when the request is aborted; problems with the tables are
    ///     added to <paramref name="notices" />.
    /// </summary>
    public static Task<List<object[]>> RowsAsync(
        IMonitoringHost host,
        string sql,
        Action<System.Data.Common.DbCommand>? parameters,
        ICollection<string> notices,
        HttpContext context)
    {
        // The request's abort token is passed so that a closed page stops its queries.
        return AdminPageKit.RowsAsync(host, sql, parameters, notices, Texts.TableMissing.In(CurrentLanguage),
            context.RequestAborted, Texts.TableOutdated.In(CurrentLanguage),
            Texts.TableNotGranted.In(CurrentLanguage));
    }

    /// <summary>
    ///     The page over the events — filters for period, level, node, code, text and identifier — with an overview per
    ///     message code and the newest events; <paramref name="content" /> wraps the body.
    /// </summary>
    /// <param name="context">The HTTP context.</param>
    /// <param name="host">The host monitoring is attached to.</param>
    /// <param name="content">The host's page frame.</param>
    public static async Task<IResult> EventsAsync(
        HttpContext context,
        IMonitoringHost host,
        Func<string, IResult> content)
    {
        IQueryCollection query = context.Request.Query;
        string level = query["level"].ToString();
        // Any value other than error or critical, including a missing or misspelt one, falls back
        // to warning, so the filter and the SQL condition only ever see these three levels.
        level = level == "error" || level == "critical" ? query["level"].ToString() : "warning";

        EventFilter filter = new EventFilter(
            AdminPageKit.PeriodOf(context),
            level,
            long.TryParse(
                    query["node"].ToString(),
                    NumberStyles.Integer,
                    CultureInfo.InvariantCulture,
                    out long node)
                ? node
                : null,
            query["code"].ToString().Trim(),
            query["text"].ToString().Trim(),
            query["id"].ToString().Trim());

        (string where, Action<System.Data.Common.DbCommand>? parameters) = Where(host, filter);
        string events = host.TablePrefix + "events";
        string nodes = host.NodesTable;
        List<string> notices = [];
        // Memory is used only when the host has no database; it is null too when no process
        // monitoring is present, and the database query is then run although the host has none.
        MemoryMonitoringStore? memory = host.HasDatabase ? null : ProcessMonitoring.Current?.Memory;

        // Without a database the events come from this process's memory.
        List<object[]> events_ = memory != null
            ? FromMemory(memory, e => Filter(e, filter), PageRowLimit)
            : await RowsAsync(
                host,
                $"select {EventColumns(host)} " +
                $"from {events} e join {nodes} n on n.{host.ProcessKeyColumn} = e.{host.ProcessReferenceColumn} " +
                $"where {where} order by e.occurred_at desc, e.{host.EventKeyColumn} desc limit {PageRowLimit}",
                parameters,
                notices,
                context).ConfigureAwait(false);

        // The export is decided after the event rows are read and before the overview and node
        // lists are queried, so an export costs one query only.
        if (context.Request.Query["format"] == "ndjson")
        {
            return Results.Text(
                string.Concat(events_.Select(row => JsonSerializer.Serialize(EventRecord(row)) + "\n")),
                NDJSON,
                Encoding.UTF8);
        }

        // Without a database the overview is grouped here: every matching event is read with no
        // limit so counts are complete, and only afterwards are the 50 largest codes kept, as the
        // SQL limit does.
        List<object[]> codes = memory != null
            ? FromMemory(memory, e => Filter(e, filter), int.MaxValue)
                             .GroupBy(row => AdminPageKit.Text(row[4]))
                             .Select(
                                 g => new object[]
                                 {
                                     g.Key,
                                     g.Select(e => AdminPageKit.Text(e[3]))
                                      .OrderBy(l => l == "critical" ? 0 : l == "error" ? 1 : 2)
                                      .First(),
                                     g.LongCount() + g.Sum(e => AdminPageKit.Long(e[11])),
                                     g.Min(e => (DateTime)e[1]),
                                     g.Max(e => (DateTime)e[1]),
                                     Environment.MachineName
                                 })
                             .OrderByDescending(row => (long)row[2])
                             .Take(50)
                             .ToList()
            : await RowsAsync(
                host,
                $"select e.message_code, case min(case e.level when 'critical' then 0 when 'error' then 1 else 2 end) " +
                $"when 0 then 'critical' when 1 then 'error' else max(e.level) end, count(*) + sum(e.suppressed), " +
                $"min(e.occurred_at), max(e.occurred_at), string_agg(distinct n.machine_name, ', ') " +
                $"from {events} e join {nodes} n on n.{host.ProcessKeyColumn} = e.{host.ProcessReferenceColumn} " +
                $"where {where} group by e.message_code order by 3 desc limit 50",
                parameters,
                notices,
                context).ConfigureAwait(false);

        // Without a database there is only this node to choose.
        List<object[]> nodeLabels = memory != null
            ? []
            : await RowsAsync(
                host,
                $"select {host.ProcessKeyColumn}, machine_name || ' ' || process_id || ' (' || to_char(started_at, " +
                $"'DD-MM-YYYY HH24:MI') || ')' from {nodes} order by started_at desc limit 50",
                null,
                notices,
                context).ConfigureAwait(false);

        HtmlEncoder html = HtmlEncoder.Default;
        StringBuilder body = new StringBuilder();
        // The interval 0 is passed because this page does not refresh itself.
        body.Append(Updated(DateTime.UtcNow, 0)).Append(AdminPageKit.Notices(notices));
        if (memory != null)
        {
            // Without a database the events shown are those held in memory.
            body.Append("<p class=\"lead\">")
                .Append(html.Encode(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        Texts.EventsInMemory.In(CurrentLanguage),
                        memory.EventCount.ToString("N0", CultureInfo.InvariantCulture),
                        AdminPageKit.Seconds(memory.StartedUtc))))
                .Append("</p>");
        }

        body.Append("<form class=\"filters\" role=\"search\" method=\"get\" action=\"/admin/events\">");
        // Select marks the option whose code equals the current value, so these codes must match
        // filter.Period.Code and the accepted levels.
        body.Append(Select("period", Texts.Period.In(CurrentLanguage), filter.Period.Code,
            new[]
            {
                ("24h", Texts.Hours24.In(CurrentLanguage)),
                ("7d", Texts.Days7.In(CurrentLanguage)),
                ("30d", Texts.Days30.In(CurrentLanguage))
            }));
        body.Append(Select("level", Texts.Level.In(CurrentLanguage), filter.Level,
            new[]
            {
                ("warning", Texts.WarningAndAbove.In(CurrentLanguage)), ("error", Texts.ErrorAndAbove.In(CurrentLanguage)),
                ("critical", Texts.CriticalOnly.In(CurrentLanguage))
            }));
        // The empty code stands for all nodes and is selected whenever no node id could be parsed.
        body.Append(Select(
            "node", Texts.Node.In(CurrentLanguage), filter.NodeId?.ToString(CultureInfo.InvariantCulture) ?? string.Empty,
            new[] { (string.Empty, Texts.All.In(CurrentLanguage)) }
                .Concat(nodeLabels.Select(row => (AdminPageKit.Long(row[0]).ToString(CultureInfo.InvariantCulture), AdminPageKit.Text(row[1])))).ToArray()));
        body.Append(Input("code", Texts.Code.In(CurrentLanguage), filter.Code, string.Empty));
        body.Append(Input("text", Texts.Text.In(CurrentLanguage), filter.Text, string.Empty));
        body.Append(Input("id", Texts.AnyId.In(CurrentLanguage), filter.Id, Texts.PasteAnyId.In(CurrentLanguage)));
        body.Append("<button type=\"submit\">")
            .Append(html.Encode(Texts.Filter.In(CurrentLanguage)))
            .Append("</button>");
        body.Append("<a class=\"btn\" href=\"")
            .Append(html.Encode(WithFormat(context, "ndjson")))
            .Append("\">")
            .Append(html.Encode(Texts.DownloadNdjson.In(CurrentLanguage)))
            .Append("</a>");

        body.Append("<button type=\"button\" class=\"btn\" data-copy=\"snapshot\">")
            .Append(html.Encode(Texts.CopyAsJson.In(CurrentLanguage)))
            .Append("</button>");
        body.Append("</form>");

        Dictionary<string, string> help = [];

        List<string> codeColumns =
        [
            Texts.Code.In(CurrentLanguage),
            Texts.Level.In(CurrentLanguage),
            Texts.Count.In(CurrentLanguage),
            Texts.FirstUtc.In(CurrentLanguage),
            Texts.LastUtc.In(CurrentLanguage),
            Texts.Machines.In(CurrentLanguage)
        ];
        List<string> codeHelp =
        [
            Texts.CodeHelp.In(CurrentLanguage),
            Texts.CodeLevelHelp.In(CurrentLanguage),
            Texts.CountHelp.In(CurrentLanguage),
            Texts.FirstUtcHelp.In(CurrentLanguage),
            Texts.LastUtcHelp.In(CurrentLanguage),
            Texts.MachinesHelp.In(CurrentLanguage)
        ];
        // Section is called before Explaining so the heading's explanation is filed ahead of its
        // columns.
        body.Append(Section(Texts.MessageCodes, Texts.MessageCodesLead, help));
        Explaining(
            help,
            Texts.MessageCodes.In(CurrentLanguage),
            codeColumns,
            codeHelp);
        // An empty overview shows the no-events note, which also stands for the empty event list
        // below, which itself shows nothing.
        body.Append(
            codes.Count == 0
                ? "<p class=\"lead\">" + html.Encode(Texts.NoEvents.In(CurrentLanguage)) + "</p>"
                : AdminPageKit.RichTable(
                    codeColumns,
                    codes.Select(
                        row => new object[]
                        {
                            "\u0003" + row[0],
                            row[1],
                            AdminPageKit.Long(row[2]),
                            AdminPageKit.Moment(row[3]),
                            AdminPageKit.Moment(row[4]),
                            row[5]
                        }),
                    "full",
                    null,
                    null,
                    codeHelp));

        body.Append(Section(Texts.EventsNewest, Texts.EventsNewestLead, help));
        ExplainingTable(help, Texts.EventsNewest.In(CurrentLanguage), EventHeaders());
        body.Append(events_.Count == 0 ? string.Empty : EventsTable(events_));
        // A full page means the limit may have cut off older events, so the note is shown only
        // then; exactly 200 matches also shows it.
        if (events_.Count == PageRowLimit)
        {
            body.Append("<p class=\"lead\">")
                .Append(
                    html.Encode(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            Texts.FirstEventsOnly.In(CurrentLanguage),
                            PageRowLimit)))
                .Append("</p>");
        }

        body.Append(
            AdminPageKit.Snapshot(
                JsonSerializer.Serialize(
                    new EventsSnapshot
                    {
                        DataOfUtc = DateTime.UtcNow,
                        Filter = new EventFilterSnapshot
                        {
                            Period = filter.Period.Code,
                            Level = filter.Level,
                            NodeId = filter.NodeId,
                            Code = filter.Code,
                            Text = filter.Text,
                            Id = filter.Id
                        },
                        Events = events_.Take(50).Select(EventRecord).ToList(),
                        Explanations = help
                    },
                    AdminPageKit.SnapshotJson)));
        return content(body.ToString());
    }

    private static List<object[]> FromMemory(
        MemoryMonitoringStore memory,
        Func<MemoryEvent, bool> filter,
        int limit)
    {
        // The node label matches the SQL's machine_name || ' ' || process_id, so rows from memory
        // and from the database look alike to every table and export.
        string node = Environment.MachineName + " " + Environment.ProcessId.ToString(CultureInfo.InvariantCulture);
        // The array order is the column order of EventColumns; every reader indexes rows by
        // position, so both must stay in step.
        return memory.Events(filter, limit).Select(
            e => new object[]
            {
                e.EventId, e.OccurredUtc, node, e.Level, e.MessageCode, e.Message, e.Origin, e.Path, e.RequestId,
                e.TraceId, e.ExceptionId, (long)e.Suppressed
            })
                     .ToList();
    }

    private static bool Filter(MemoryEvent e, EventFilter filter)
    {
        // An event older than the period is dropped first; with 7 days chosen, anything before now
        // minus 7 days never reaches the other tests.
        if (e.OccurredUtc < DateTime.UtcNow - filter.Period.Length)
        {
            return false;
        }

        // The warning level lets every event through; the two stricter levels match the SQL
        // condition in Where, so memory and database give the same rows.
        if (filter.Level == "warning" ||
            (filter.Level == "error" && e.Level is "error" or "critical") ||
            (filter.Level == "critical" && e.Level == "critical"))
        {
            if (filter.Code.Length == 0 || e.MessageCode == filter.Code)
            {
                if (filter.Text.Length == 0 || e.Message.Contains(filter.Text, StringComparison.OrdinalIgnoreCase))
                {
                    // An empty filter field means no restriction, as in Where, where an empty
                    // field adds no condition.
                    return filter.Id.Length == 0 || e.Identifies(filter.Id);
                }
            }
        }

        return false;
    }

    /// <summary>An event matches an identifier when it is its request, trace or exception identifier.</summary>
    private static bool Identifies(this MemoryEvent e, string id)
    {
        return e.RequestId == id || e.TraceId == id || e.ExceptionId == id;
    }

    /// <summary>The row an event has as an export and a snapshot item, with the events page's columns.</summary>
    private static AdminEventRecord EventRecord(object[] row)
    {
        // The message is masked for personal data before it leaves the page.
        GlobalState owner = GlobalState.ForMethod(nameof(EventRecord));
        ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);
        return new AdminEventRecord
        {
            EventId = AdminPageKit.Long(row[0]),
            OccurredUtc = AdminPageKit.Moment(row[1]),
            Node = row[2],
            Level = row[3],
            MessageCode = row[4],
            Message = row[5] is string text ? PersonalDataMasking.MaskText(owner, executionOptions, text) : row[5],
            Origin = row[6],
            Path = row[7],
            RequestId = row[8],
            TraceId = row[9],
            ExceptionId = row[10],
            Suppressed = AdminPageKit.Long(row[11])
        };
    }

    /// <summary>
    ///     The page over one telling — one identifier of a request, a trace or an exception — with its events over all
    ///     nodes of the landscape together with this node's trace lines.
    /// </summary>
    public static async Task<IResult> RequestAsync(
        HttpContext context,
        IMonitoringHost host,
        AdminMonitoringOptions options,
        string id,
        Func<string, IResult> content)
    {
        id = id.Trim();
        GlobalState owner = GlobalState.ForMethod(nameof(RequestAsync));
        ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);
        List<string> notices = [];
        MemoryMonitoringStore? memory = host.HasDatabase ? null : ProcessMonitoring.Current?.Memory;
        // The SQL orders oldest first; the memory rows are sorted here to give the same order.
        List<object[]> events = memory != null
            ? FromMemory(memory, e => e.Identifies(id), PageRowLimit).OrderBy(row => (DateTime)row[1]).ToList()
            : await RowsAsync(
                host,
                $"select {EventColumns(host)} " +
                $"from {host.TablePrefix}events e join {host.NodesTable} n " +
                $"on n.{host.ProcessKeyColumn} = e.{host.ProcessReferenceColumn} " +
                $"where e.request_id = @id or e.trace_id = @id or e.exception_id = @id " +
                $"order by e.occurred_at, e.{host.EventKeyColumn} limit {PageRowLimit}",
                command => AdminPageKit.Parameter(command, "id", id),
                notices,
                context).ConfigureAwait(false);

        // Every identifier of the telling: what was asked for, plus the request and trace of any event.
        HashSet<string> ids = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { id };
        // Only the request and trace identifiers of the events are added, not the exception
        // identifier, so the trace lines found are those sharing a request or trace with the
        // events.
        foreach (object[] row in events)
        {
            foreach (object? found in new[] { row[8], row[9] })
            {
                if (found is string text && text.Length > 0)
                {
                    ids.Add(text);
                }
            }
        }

        // Without a trace ring on this node the page shows no trace lines rather than failing.
        IReadOnlyList<TraceLine> lines = TraceRing.Current?.Read(line => ids.Any(line.HasId), PageLineLimit)
          ?? Array.Empty<TraceLine>();

        // The full identifiers shown instead of the abbreviations of the flat row, with jumps to other tools built
        // from them.
        string? requestId = events.Select(row => row[8] as string).FirstOrDefault(text => !string.IsNullOrEmpty(text))
         ?? lines.Select(line => line.RequestId).FirstOrDefault(text => !string.IsNullOrEmpty(text));
        string? traceId = events.Select(row => row[9] as string).FirstOrDefault(text => !string.IsNullOrEmpty(text))
         ?? lines.Select(line => line.TraceId).FirstOrDefault(text => !string.IsNullOrEmpty(text));
        string? exceptionId = events.Select(row => row[10] as string)
                                    .FirstOrDefault(text => !string.IsNullOrEmpty(text))
         ?? lines.Select(line => line.MessageUid).FirstOrDefault(text => !string.IsNullOrEmpty(text));
        string? path = events.Select(row => row[7] as string).FirstOrDefault(text => !string.IsNullOrEmpty(text))
         ?? lines.Select(line => line.GuiAction).FirstOrDefault(text => !string.IsNullOrEmpty(text));
        HtmlEncoder html = HtmlEncoder.Default;
        StringBuilder body = new StringBuilder();
        StringBuilder kv = new StringBuilder("<dl class=\"kv\">");
        Dictionary<string, string> help = [];
        // Each term also files its explanation under its label, so the snapshot explains every
        // term shown.
        void term(SiteText label, SiteText explanation, string value, bool raw = false)
        {
            string title = label.In(CurrentLanguage);
            string explanation_ = explanation.In(CurrentLanguage);
            help[title] = explanation_;
            AdminPageKit.Term(kv, title, value, raw, explanation_);
        }

        // The identifier asked for is encoded here and passed raw, so its mono span survives; the
        // other terms are passed unencoded.
        term(Texts.AskedFor, Texts.AskedForHelp, "<span class=\"mono\">" + html.Encode(id) + "</span>", raw: true);
        term(Texts.Request, Texts.RequestHelp, requestId ?? "-");
        term(Texts.TraceId, Texts.TraceIdHelp, traceId ?? "-");
        term(Texts.ExceptionId, Texts.ExceptionIdHelp, exceptionId ?? "-");
        term(Texts.Path, Texts.PathHelp, path ?? "-");

        // A link to the telling in another tool only where an address for that tool is configured.
        List<string> links = [];
        // A link is offered only when both an identifier is known and an address is configured; an
        // empty address means the tool is not linked.
        if (requestId != null && options.CloudMonitoringRequestUrl.Length > 0)
        {
            // The identifier is escaped for the URL before replacing the placeholder and the whole
            // address is then HTML-encoded, so it can neither break the query string nor the
            // attribute.
            links.Add("<a href=\""
                    + html.Encode(
                        options.CloudMonitoringRequestUrl.Replace(
                            "{requestId}",
                            Uri.EscapeDataString(requestId),
                            StringComparison.Ordinal))
                    + "\">" + html.Encode(Texts.SessionInCloud.In(CurrentLanguage)) + "</a>");
        }

        if (traceId != null && options.JaegerTraceUrl.Length > 0)
        {
            links.Add("<a href=\""
                    + html.Encode(
                        options.JaegerTraceUrl.Replace("{traceId}", Uri.EscapeDataString(traceId), StringComparison.Ordinal))
                    + "\">" + html.Encode(Texts.TraceInJaeger.In(CurrentLanguage)) + "</a>");
        }

        // The Elsewhere term appears only when at least one link was built.
        if (links.Count > 0)
        {
            term(Texts.Elsewhere, Texts.ElsewhereHelp, string.Join(" &middot; ", links), raw: true);
        }

        kv.Append("</dl>");
        // Notices come first, ahead of the copy button and the terms, so a missing or outdated
        // table is seen before the empty results it causes.
        body.Append(AdminPageKit.Notices(notices));

        body.Append("<p><button type=\"button\" class=\"btn\" data-copy=\"snapshot\">")
            .Append(html.Encode(Texts.CopyAsJson.In(CurrentLanguage)))
            .Append("</button></p>");
        // The terms are appended after the notices and button although they were built before
        // them.
        body.Append(kv);
        body.Append(Section(Texts.EventsAllNodes, Texts.EventsAllNodesLead, help));
        ExplainingTable(help, Texts.EventsAllNodes.In(CurrentLanguage), EventHeaders());
        body.Append(events.Count == 0 ? "<p class=\"lead\">" + html.Encode(Texts.NoEvents.In(CurrentLanguage)) + "</p>" : EventsTable(events));
        body.Append(Section(Texts.TraceLinesThisNode, Texts.TraceLinesThisNodeLead, help));
        ExplainingTable(help, Texts.TraceLinesThisNode.In(CurrentLanguage), TraceHeaders());
        body.Append(
            lines.Count == 0
                ? "<p class=\"lead\">" + html.Encode(Texts.NoTraceLines.In(CurrentLanguage)) + "</p>"
                : TraceTable(lines));

        body.Append(
            AdminPageKit.Snapshot(
                JsonSerializer.Serialize(
                    new RequestSnapshot
                    {
                        AskedFor = id,
                        RequestId = requestId,
                        TraceId = traceId,
                        ExceptionId = exceptionId,
                        Path = path,
                        Events = events.Select(EventRecord).ToList(),
                        TraceLines = lines.Select(
                                              line =>
                                                  new TraceLineRecord
                                                  {
                                                      OccurredUtc = line.OccurredUtc,
                                                      Level = line.Level,
                                                      MessageCode = line.MessageCode,
                                                      Message = PersonalDataMasking.MaskText(
                                                          owner,
                                                          executionOptions,
                                                          line.Message),
                                                      RequestId = line.RequestId,
                                                      TraceId = line.TraceId
                                                  })
                                          .ToList(),
                        Explanations = help
                    },
                    AdminPageKit.SnapshotJson)));
        return content(body.ToString());
    }

    /// <summary>A section heading with its lead; the lead is filed as the heading's explanation.</summary>
    private static string Section(SiteText heading, SiteText lead, IDictionary<string, string> explained)
    {
        string title = heading.In(CurrentLanguage);
        string explanation = lead.In(CurrentLanguage);
        // A later section with the same title overwrites the earlier explanation.
        explained[title] = explanation;
        return "<h2>" + HtmlEncoder.Default.Encode(title) + "</h2>" + AdminPageKit.SectionLead(explanation);
    }

    /// <summary>Files the explanation of each column of a table under the table and column.</summary>
    private static void Explaining(
        IDictionary<string, string> explained,
        string table,
        IReadOnlyList<string> column,
        IReadOnlyList<string> explanation)
    {
        // Columns and explanations are paired by position; the explanation list must be at least
        // as long as the columns.
        for (int i = 0; i < column.Count; i++)
        {
            // Keys are "table: column", so the same column title under two tables is filed twice
            // and a repeated title in one table keeps the last explanation.
            explained[table + ": " + column[i]] = explanation[i];
        }
    }

    /// <summary>Files the explanation of each header of a table under the table and column.</summary>
    private static void ExplainingTable(
        IDictionary<string, string> explained,
        string table,
        (string Label, bool State, string Explanation)[] headers)
    {
        Explaining(
            explained,
            table,
            headers.Select(h => h.Label).ToList(),
            headers.Select(h => h.Explanation).ToList());
    }

    /// <summary>The query of a page with <b>format=<paramref name="format" /></b> — and <b>follow</b> dropped.</summary>
    public static string WithFormat(HttpContext context, string format)
    {
        QueryString query = QueryString.Empty;
        // format and follow are dropped so that the export link neither duplicates format nor
        // carries the self-refresh of the trace page.
        foreach (KeyValuePair<string, StringValues> parameter in context.Request.Query.Where(
                     p => p.Key != "format" && p.Key != "follow"))
        {
            query = query.Add(parameter.Key, parameter.Value.ToString());
        }

        // QueryString.Add escapes each key and value, so the filter text in the link survives any
        // characters.
        return context.Request.Path + query.Add("format", format).ToUriComponent();
    }

    /// <summary>A text field.</summary>
    public static string Input(string name, string label, string value, string placeholder)
    {
        HtmlEncoder html = HtmlEncoder.Default;
        // The name is written unencoded and must come from the calling code, never from the
        // request.
        return "<label>" + html.Encode(label) + "<input name=\"" + name + "\" value=\"" + html.Encode(value)
             + "\"" + (placeholder.Length == 0 ? string.Empty : " placeholder=\"" + html.Encode(placeholder) + "\"")
             + "></label>";
    }

    /// <summary>A select.</summary>
    public static string Select(
        string name,
        string label,
        string value,
        IReadOnlyList<(string Code, string Name)> choices)
    {
        HtmlEncoder html = HtmlEncoder.Default;
        StringBuilder select = new StringBuilder(
            "<label>" + html.Encode(label) + "<select name=\"" + name + "\">");
        foreach ((string code, string text) in choices)
        {
            // The option is selected by ordinal match on the code, so a current value with no
            // matching code leaves the browser's first option chosen.
            select.Append("<option value=\"").Append(html.Encode(code)).Append('"')
                  .Append(code == value ? " selected" : string.Empty).Append('>')
                  .Append(html.Encode(text)).Append("</option>");
        }

        return select.Append("</select></label>").ToString();
    }

    private static string EventColumns(IMonitoringHost host)
    {
        // Row positions: 0 key, 1 moment, 2 node, 3 level, 4 code, 5 message, 6 origin, 7 path, 8
        // request, 9 trace, 10 exception, 11 suppressed.
        return "e." + host.EventKeyColumn + ", e.occurred_at, n.machine_name || ' ' || n.process_id, e.level, " +
               "e.message_code, e.message, e.origin, e.path, e.request_id, e.trace_id, e.exception_id, e.suppressed";
    }

    /// <summary>The headers of the events table: label, whether the column is centred, and its help.</summary>
    private static (string Label, bool State, string Explanation)[] EventHeaders()
    {
        return
        [
            (Texts.WhenUtc.In(CurrentLanguage), true, Texts.WhenUtcHelp.In(CurrentLanguage)),
            (Texts.Node.In(CurrentLanguage), true, Texts.NodeHelp.In(CurrentLanguage)),
            (Texts.Level.In(CurrentLanguage), true, Texts.LevelHelp.In(CurrentLanguage)),
            (Texts.Code.In(CurrentLanguage), true, Texts.CodeHelp.In(CurrentLanguage)),
            (Texts.Message.In(CurrentLanguage), false, Texts.MessageHelp.In(CurrentLanguage)),
            (Texts.Origin.In(CurrentLanguage), true, Texts.OriginHelp.In(CurrentLanguage)),
            (Texts.Ids.In(CurrentLanguage), true, Texts.IdsHelp.In(CurrentLanguage))
        ];
    }

    /// <summary>The headers of the trace lines table: label, whether the column is centred, and its help.</summary>
    private static (string Label, bool State, string Explanation)[] TraceHeaders()
    {
        return
        [
            (Texts.WhenUtc.In(CurrentLanguage), true, Texts.TraceWhenUtcHelp.In(CurrentLanguage)),
            (Texts.Level.In(CurrentLanguage), true, Texts.TraceLevelHelp.In(CurrentLanguage)),
            (Texts.Code.In(CurrentLanguage), true, Texts.TraceCodeHelp.In(CurrentLanguage)),
            (Texts.Request.In(CurrentLanguage), true, Texts.TraceRequestHelp.In(CurrentLanguage)),
            (Texts.Message.In(CurrentLanguage), false, Texts.TraceMessageHelp.In(CurrentLanguage))
        ];
    }

    /// <summary>The html table of events.</summary>
    private static string EventsTable(List<object[]> events)
    {
        HtmlEncoder html = HtmlEncoder.Default;
        StringBuilder table = new StringBuilder("<table class=\"full\"><thead><tr>");
        foreach ((string label, bool state, string help) in EventHeaders())
        {
            table.Append(
                     state
                         ? "<th scope=\"col\" class=\"cc\">"
                         : "<th scope=\"col\">")
                 .Append(html.Encode(label))
                 .Append(AdminPageKit.Help(help))
                 .Append("</th>");
        }

        table.Append("</tr></thead><tbody>");
        foreach (object[] row in events)
        {
            string level = AdminPageKit.Text(row[3]);
            long suppressed = AdminPageKit.Long(row[11]);
            string code = AdminPageKit.Text(row[4]);
            table.Append("<tr><td class=\"cc\">")
                 .Append(html.Encode(AdminPageKit.CellText(AdminPageKit.Moment(row[1]))))
                 .Append("</td><td class=\"cc\">")
                 .Append(html.Encode(AdminPageKit.Text(row[2])))
                 .Append("</td><td class=\"cc\">")
                 .Append(
                     AdminCharts.StateWord(level == "warning" ? AdminState.Warning : AdminState.Bad, level))
                 .Append("</td><td class=\"cc\"><a href=\"/admin/events?code=")
                 .Append(Uri.EscapeDataString(code))
                 .Append("\">")
                 .Append(html.Encode(code))
                 .Append(
                     "</a>");
            table.Append("</td><td>").Append(html.Encode(AdminPageKit.Text(row[5])));
            // Zero suppressed repeats adds no note.
            if (suppressed > 0)
            {
                // The number of repeats of this event that were suppressed.
                table.Append(' ')
                     .Append(
                         html.Encode(string.Format(CultureInfo.InvariantCulture, Texts.AndMoreLikeThis.In(CurrentLanguage),
                             suppressed)));
            }

            string? path = row[7] as string;
            if (path is { Length: > 0 })
            {
                table.Append("<br><span class=\"mono\">").Append(html.Encode(path)).Append("</span>");
            }

            table.Append("</td><td class=\"cc\">")
                 .Append(html.Encode(AdminPageKit.Text(row[6])))
                 .Append("</td><td class=\"mono cc\">");

            // Every identifier leads to its story over all nodes.
            foreach ((object? value, string abbreviation) in new[] { (row[10], "exception"), (row[8], "request"), (row[9], "trace") })
            {
                if (value is string text && text.Length > 0)
                {
                    table.Append("<a href=\"/admin/requests/")
                         .Append(Uri.EscapeDataString(text))
                         .Append("\" title=\"")
                         .Append(html.Encode(text))
                         .Append("\">").Append(html.Encode(abbreviation)).Append("</a> ");
                }
            }

            table.Append("</td></tr>");
        }

        return table.Append("</tbody></table>").ToString();
    }

    /// <summary>The page over this node's trace lines, filtered on identifier, text and level.</summary>
    public static IResult Trace(HttpContext context, Func<string, IResult> content)
    {
        IQueryCollection query = context.Request.Query;
        string id = query["id"].ToString().Trim();
        string text = query["text"].ToString().Trim();
        string level = query["level"].ToString();
        bool follow = query["follow"] == "1";
        TraceRing? ring = TraceRing.Current;
        ProcessMonitoring? monitoring = ProcessMonitoring.Current;
        // Without a trace ring the page lists nothing.
        IReadOnlyList<TraceLine> lines = ring?.Read(
            line => (id.Length == 0 || line.HasId(id)) &&
                    (text.Length == 0
                  || line.MessageCode.Contains(text, StringComparison.OrdinalIgnoreCase)
                  || line.Message.Contains(text, StringComparison.OrdinalIgnoreCase)) &&
                    (level.Length == 0
                  || TraceLevelRank(line.Level) <= TraceLevelRank(level)),
            PageLineLimit) ?? [];
        if (query["format"] == "ndjson")
        {
            // Each line's stored JSON is exported as it is, without masking.
            return Results.Text(
                string.Concat(lines.Select(line => line.Json + "\n")),
                NDJSON,
                Encoding.UTF8);
        }

        HtmlEncoder html = HtmlEncoder.Default;
        (int Capacity, DateTime? OldestUtc, DateTime? NewestUtc) ringState = ring?.Describe() ?? (0, null, null);
        int capacity = ringState.Capacity;
        DateTime? oldest = ringState.OldestUtc;
        DateTime? newest = ringState.NewestUtc;
        StringBuilder body = new StringBuilder();
        // With follow set the page states a refresh every 2 seconds.
        body.Append(Updated(DateTime.UtcNow, follow ? 2 : 0));
        // The text takes five values in order: machine, process, capacity, oldest and newest line.
        body.Append("<p class=\"lead\">")
            .Append(
                html.Encode(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        Texts.TraceOfThisNode.In(CurrentLanguage),
                        monitoring?.Node.MachineName ?? Environment.MachineName,
                        monitoring?.Node.ProcessId ?? Environment.ProcessId,
                        capacity.ToString("N0", CultureInfo.InvariantCulture),
                        AdminPageKit.Seconds(oldest),
                        AdminPageKit.Seconds(newest))))
            .Append("</p>");
        body.Append("<form class=\"filters\" role=\"search\" method=\"get\" action=\"/admin/trace\">");
        body.Append(Input(
            "id",
            Texts.RequestOrTraceId.In(CurrentLanguage),
            id,
            Texts.PasteAnyId.In(CurrentLanguage)));
        body.Append(
            Input(
                "text",
                Texts.CodeOrText.In(CurrentLanguage),
                text,
                string.Empty));
        body.Append(
            Select(
                "level",
                Texts.Level.In(CurrentLanguage),
                level,
                new[]
                {
                    (string.Empty, Texts.All.In(CurrentLanguage)), ("Info", Texts.InfoAndAbove.In(CurrentLanguage)),
                    ("Warning", Texts.WarningAndAbove.In(CurrentLanguage)), ("Error", Texts.ErrorAndAbove.In(CurrentLanguage))
                }));
        body.Append(
            "<label style=\"flex-direction:row;align-items:center;gap:6px;min-height:30px\">" +
            "<input type=\"checkbox\" name=\"follow\" value=\"1\" style=\"min-width:0\""
          + (follow ? " checked" : string.Empty) + "> " + html.Encode(Texts.Follow.In(CurrentLanguage)) + "</label>");
        body.Append("<button type=\"submit\">")
            .Append(html.Encode(Texts.Filter.In(CurrentLanguage)))
            .Append("</button>");
        body.Append("<a class=\"btn\" href=\"")
            .Append(html.Encode(WithFormat(context, "ndjson")))
            .Append("\">")
            .Append(html.Encode(Texts.DownloadNdjson.In(CurrentLanguage)))
            .Append("</a>");
        body.Append("</form>");
        body.Append(TraceTable(lines));
        // The count and the limit are shown together, so a count equal to 500 says the list may be
        // cut.
        body.Append(
            "<p class=\"lead\">"
          + html.Encode(
              string.Format(
                  CultureInfo.InvariantCulture,
                  Texts.LinesMatch.In(CurrentLanguage),
                  lines.Count.ToString("N0", CultureInfo.InvariantCulture),
                  PageLineLimit))
          + "</p>");
        return content(body.ToString());
    }

    private static int TraceLevelRank(string level)
    {
        // Trace levels are capitalised and differ from the event levels; an empty or unknown
        // choice ranks 4, so nothing is filtered out.
        return level switch
        {
            "Failure" => 0,
            "Error" => 1,
            "Warning" => 2,
            "Info" => 3,
            _ => 4
        };
    }

    private static string TraceTable(IReadOnlyList<TraceLine> lines)
    {
        HtmlEncoder html = HtmlEncoder.Default;
        StringBuilder table = new StringBuilder(
            "<table class=\"full lines mono\"><thead><tr>");
        foreach ((string label, bool state, string help) in TraceHeaders())
        {
            table.Append(
                     state
                         ? "<th scope=\"col\" class=\"cc\">"
                         : "<th scope=\"col\">")
                 .Append(html.Encode(label))
                 .Append(AdminPageKit.Help(help))
                 .Append("</th>");
        }

        table.Append("</tr></thead><tbody>");
        foreach (TraceLine line in lines)
        {
            // Only the time of day is shown; the date is not part of the cell.
            table.Append("<tr><td class=\"cc\">")
                 .Append(line.OccurredUtc.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture))
                 .Append("</td><td class=\"cc\">")
                 .Append(html.Encode(line.Level))
                 .Append("</td><td class=\"cc\">")
                 .Append(html.Encode(line.MessageCode))
                 .Append("</td><td class=\"cc\">");
            // A line without a request identifier leaves its request cell empty.
            if (!string.IsNullOrEmpty(line.RequestId))
            {
                table.Append("<a href=\"/admin/requests/")
                     .Append(Uri.EscapeDataString(line.RequestId))
                     .Append("\">")
                     .Append(html.Encode(line.RequestId))
                     .Append("</a>");
            }

            table.Append("</td><td class=\"msg\">")
                 .Append(html.Encode(line.Message))
                 .Append("</td></tr>");
        }

        return table.Append("</tbody></table>").ToString();
    }

    /// <summary>The filters — period, level, node, code, text and any identifier — built into a SQL condition.</summary>
    private static (string Sql, Action<System.Data.Common.DbCommand>? Parameters) Where(
        IMonitoringHost host,
        EventFilter filter)
    {
        // The period bound is always present, so the condition is never empty and the other
        // filters can each begin with " and".
        StringBuilder sql = new StringBuilder("e.occurred_at >= @since");
        if (filter.Level == "error")
        {
            sql.Append(" and e.level in ('error', 'critical')");
        }
        else if (filter.Level == "critical")
        {
            sql.Append(" and e.level = 'critical'");
        }

        if (filter.NodeId != null)
        {
            sql.Append(" and e." + host.ProcessReferenceColumn + " = @node");
        }

        if (filter.Code.Length > 0)
        {
            sql.Append(" and e.message_code = @code");
        }

        if (filter.Text.Length > 0)
        {
            // ilike matches without regard to case, like the in-memory filter's OrdinalIgnoreCase
            // comparison, so both sources select the same messages.
            sql.Append(" and e.message ilike @text");
        }

        if (filter.Id.Length > 0)
        {
            sql.Append(" and (e.request_id = @id or e.trace_id = @id or e.exception_id = @id)");
        }

        return (sql.ToString(), Parameters);

        // Each parameter is added under the same condition that wrote its placeholder, so the
        // command never lacks a parameter it names or carries one it does not use.
        void Parameters(System.Data.Common.DbCommand command)
        {
            // The bound is computed when the command is prepared, not when the filter is built, so
            // each query measures the period from the moment it runs.
            AdminPageKit.Parameter(command, "since", DateTime.UtcNow - filter.Period.Length);
            if (filter.NodeId != null)
            {
                AdminPageKit.Parameter(command, "node", filter.NodeId.Value);
            }

            if (filter.Code.Length > 0)
            {
                AdminPageKit.Parameter(command, "code", filter.Code);
            }

            if (filter.Text.Length > 0)
            {
                // Backslash is doubled first so that the escapes added for % and _ are not escaped
                // again; "50%_off" becomes "%50\%\_off%", matched literally inside any message.
                AdminPageKit.Parameter(
                    command,
                    "text",
                    "%" + filter.Text.Replace("\\", "\\\\", StringComparison.Ordinal)
                                     .Replace("%", "\\%", StringComparison.Ordinal)
                                     .Replace("_", "\\_", StringComparison.Ordinal) + "%");
            }

            if (filter.Id.Length > 0)
            {
                AdminPageKit.Parameter(command, "id", filter.Id);
            }
        }
    }

    /// <summary>The filter of the events page.</summary>
    private sealed record EventFilter(AdminPageKit.Period Period, string Level, long? NodeId, string Code, string Text, string Id);

    /// <summary>The snapshot of the events page, with its filter, events and column explanations.</summary>
    private sealed class EventsSnapshot
    {
        /// <summary>
        /// The page name lets a reader of a pasted snapshot tell the events snapshot from the
        /// request snapshot.
        /// </summary>
        public string Page { get; set; } = "events";
        public DateTime DataOfUtc { get; set; }
        public EventFilterSnapshot Filter { get; set; } = null!;
        public List<AdminEventRecord> Events { get; set; } = [];
        public Dictionary<string, string>? Explanations { get; set; }
    }

    /// <summary>The filter as the operator set it on the events page.</summary>
    private sealed class EventFilterSnapshot
    {
        public string Period { get; set; } = string.Empty;
        public string Level { get; set; } = string.Empty;
        public long? NodeId { get; set; }
        public string Code { get; set; } = string.Empty;
        public string Text { get; set; } = string.Empty;
        public string Id { get; set; } = string.Empty;
    }

    /// <summary>One administrative event as the events page has it.</summary>
    private sealed class AdminEventRecord
    {
        public long EventId { get; set; }
        /// <summary>
        /// Nullable because a moment that cannot be read is exported as null.
        /// </summary>
        public DateTime? OccurredUtc { get; set; }
        public object? Node { get; set; }
        public object? Level { get; set; }
        public object? MessageCode { get; set; }
        public object? Message { get; set; }
        public object? Origin { get; set; }
        public object? Path { get; set; }
        public object? RequestId { get; set; }
        public object? TraceId { get; set; }
        public object? ExceptionId { get; set; }
        public long Suppressed { get; set; }
    }

    /// <summary>The snapshot of the request page, with the events of all nodes, the trace lines and the column explanations.</summary>
    private sealed class RequestSnapshot
    {
        /// <summary>
        /// Marks the snapshot as one of the request page.
        /// </summary>
        public string Page { get; set; } = "request";
        public string AskedFor { get; set; } = string.Empty;
        public string? RequestId { get; set; }
        public string? TraceId { get; set; }
        public string? ExceptionId { get; set; }
        public string? Path { get; set; }
        public List<AdminEventRecord> Events { get; set; } = [];
        public List<TraceLineRecord> TraceLines { get; set; } = [];
        public Dictionary<string, string>? Explanations { get; set; }
    }

    /// <summary>One trace line as the request page has it, the message masked for personal data.</summary>
    private sealed class TraceLineRecord
    {
        public DateTime OccurredUtc { get; set; }
        public string Level { get; set; } = string.Empty;
        public string MessageCode { get; set; } = string.Empty;
        public string? Message { get; set; }
        public string? RequestId { get; set; }
        public string? TraceId { get; set; }
    }
}
