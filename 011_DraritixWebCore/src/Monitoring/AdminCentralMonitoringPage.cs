using System.Text;

using Draritix.Web.Core.CentralizedMonitoring;
using Draritix.Web.Core.Site;

using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

using static Draritix.Web.Core.Site.AdminSite;
using static Draritix.Web.Core.Monitoring.AdminMonitoringPages;
using static Draritix.Web.Core.Monitoring.AdminPageKit;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// The central monitoring page of the admin site: on a hub the reporting nodes, the viewers and the periodic jobs;
/// on a node the sender and its configuration.
/// </summary>
public static class AdminCentralMonitoringPage {
    /// <summary>
    /// The page's key.
    /// </summary>
    public const string PAGE = "monitoring";

    /// <summary>
    /// Seconds without a ping after which a node counts as silent.
    /// </summary>
    public const int DEFAULT_SILENT_NODE_SECONDS = 120;

    private static readonly AdminSitePage navigation = new(PAGE, "/admin/monitoring",
        AdminCentralMonitoringPage.Texts.CentralMonitoring);

    /// <summary>
    /// The navigation entry of the page.
    /// </summary>
    public static AdminSitePage Navigation => navigation;

    /// <summary>
    /// The texts of the central monitoring page.
    /// </summary>
    public static class Texts {
    /// <summary>
    /// Central monitoring.
    /// </summary>
    public static readonly SiteText CentralMonitoring =
        new("fenladex_web_adm_central_monitoring");

    /// <summary>
    /// Lead text of the page on a hub.
    /// </summary>
    public static readonly SiteText CentralMonitoringLead =
        new("fenladex_web_adm_central_monitoring_lead");

    /// <summary>
    /// Reporting nodes.
    /// </summary>
    public static readonly SiteText ReportingNodes =
        new("fenladex_web_adm_reporting_nodes");

    /// <summary>
    /// Viewers.
    /// </summary>
    public static readonly SiteText Viewers =
        new("fenladex_web_adm_viewers");

    /// <summary>
    /// Loops.
    /// </summary>
    public static readonly SiteText Loops =
        new("fenladex_web_adm_loops");

    /// <summary>
    /// Node.
    /// </summary>
    public static readonly SiteText Node =
        new("fenladex_web_adm_reporting_node");

    /// <summary>
    /// Product.
    /// </summary>
    public static readonly SiteText Product =
        new("fenladex_web_adm_product");

    /// <summary>
    /// Version.
    /// </summary>
    public static readonly SiteText Version =
        new("fenladex_web_adm_version");

    /// <summary>
    /// Host.
    /// </summary>
    public static readonly SiteText Host =
        new("fenladex_web_adm_host");

    /// <summary>
    /// Last ping (UTC).
    /// </summary>
    public static readonly SiteText LastPingUtc =
        new("fenladex_web_adm_last_ping_utc");

    /// <summary>
    /// Sees all.
    /// </summary>
    public static readonly SiteText SeesAll =
        new("fenladex_web_adm_sees_all");

    /// <summary>
    /// Session filter.
    /// </summary>
    public static readonly SiteText SessionFilter =
        new("fenladex_web_adm_session_filter");

    /// <summary>
    /// User.
    /// </summary>
    public static readonly SiteText User =
        new("fenladex_web_adm_user");

    /// <summary>
    /// Interval in sec.
    /// </summary>
    public static readonly SiteText IntervalSeconds =
        new("fenladex_web_adm_interval_seconds");

    /// <summary>
    /// Last run (UTC).
    /// </summary>
    public static readonly SiteText LastRunUtc =
        new("fenladex_web_adm_last_run_utc");

    /// <summary>
    /// Restarts.
    /// </summary>
    public static readonly SiteText Restarts =
        new("fenladex_web_adm_restarts");

    /// <summary>
    /// Updates.
    /// </summary>
    public static readonly SiteText Updates =
        new("fenladex_web_adm_updates");

    /// <summary>
    /// Requests in memory.
    /// </summary>
    public static readonly SiteText RequestsInMemory =
        new("fenladex_web_adm_requests_in_memory");

    /// <summary>
    /// Bulk writes.
    /// </summary>
    public static readonly SiteText BulkWrites =
        new("fenladex_web_adm_bulk_writes");

    /// <summary>
    /// {1} ms on average, {2} ms at most.
    /// </summary>
    public static readonly SiteText BulkWritesPar2 =
        new("fenladex_web_adm_bulk_writes_par2");

    /// <summary>
    /// Tokens.
    /// </summary>
    public static readonly SiteText Tokens =
        new("fenladex_web_adm_tokens");

    /// <summary>
    /// All loops ran.
    /// </summary>
    public static readonly SiteText AllLoopsRan =
        new("fenladex_web_adm_all_loops_ran");

    /// <summary>
    /// Help on the reporting nodes figure; the parameter is the number of seconds after which a node counts as silent.
    /// </summary>
    public static readonly SiteText ReportingNodesHelpPar1 =
        new("fenladex_web_adm_reporting_nodes_help_par1");

    /// <summary>
    /// Help on the viewers figure.
    /// </summary>
    public static readonly SiteText ViewersHelp =
        new("fenladex_web_adm_viewers_help");

    /// <summary>
    /// Help on the updates figure.
    /// </summary>
    public static readonly SiteText UpdatesHelp =
        new("fenladex_web_adm_updates_help");

    /// <summary>
    /// Help on the requests in memory figure.
    /// </summary>
    public static readonly SiteText RequestsInMemoryHelp =
        new("fenladex_web_adm_requests_in_memory_help");

    /// <summary>
    /// Help on the bulk writes figure.
    /// </summary>
    public static readonly SiteText BulkWritesHelp =
        new("fenladex_web_adm_bulk_writes_help");

    /// <summary>
    /// Help on the loops figure.
    /// </summary>
    public static readonly SiteText LoopsHelp =
        new("fenladex_web_adm_loops_help");

    /// <summary>
    /// Help on the tokens figure.
    /// </summary>
    public static readonly SiteText TokensHelp =
        new("fenladex_web_adm_tokens_help");

    /// <summary>
    /// Lead text of the reporting nodes table.
    /// </summary>
    public static readonly SiteText ReportingNodesLead =
        new("fenladex_web_adm_reporting_nodes_lead");

    /// <summary>
    /// Lead text of the viewers table.
    /// </summary>
    public static readonly SiteText ViewersLead =
        new("fenladex_web_adm_viewers_lead");

    /// <summary>
    /// Lead text of the loops table.
    /// </summary>
    public static readonly SiteText LoopsLead =
        new("fenladex_web_adm_loops_lead");

    /// <summary>
    /// Help on the node column.
    /// </summary>
    public static readonly SiteText NodeNameHelp =
        new("fenladex_web_adm_node_name_help");

    /// <summary>
    /// Help on the product column.
    /// </summary>
    public static readonly SiteText ProductHelp =
        new("fenladex_web_adm_product_help");

    /// <summary>
    /// Help on the version column.
    /// </summary>
    public static readonly SiteText NodeVersionHelp =
        new("fenladex_web_adm_node_version_help");

    /// <summary>
    /// Help on the host column.
    /// </summary>
    public static readonly SiteText HostHelp =
        new("fenladex_web_adm_host_help");

    /// <summary>
    /// Help on the since column.
    /// </summary>
    public static readonly SiteText SocketSinceHelp =
        new("fenladex_web_adm_socket_since_help");

    /// <summary>
    /// Help on the last ping column.
    /// </summary>
    public static readonly SiteText LastPingHelp =
        new("fenladex_web_adm_last_ping_help");

    /// <summary>
    /// Help on the node state column; the parameter is the number of seconds after which a node counts as silent.
    /// </summary>
    public static readonly SiteText NodeStateHelpPar1 =
        new("fenladex_web_adm_node_state_help_par1");

    /// <summary>
    /// Help on the user column.
    /// </summary>
    public static readonly SiteText UserHelp =
        new("fenladex_web_adm_user_help");

    /// <summary>
    /// Help on the sees all column.
    /// </summary>
    public static readonly SiteText SeesAllHelp =
        new("fenladex_web_adm_sees_all_help");

    /// <summary>
    /// Help on the session filter column.
    /// </summary>
    public static readonly SiteText SessionFilterHelp =
        new("fenladex_web_adm_session_filter_help");

    /// <summary>
    /// Help on the loop name column.
    /// </summary>
    public static readonly SiteText LoopNameHelp =
        new("fenladex_web_adm_loop_name_help");

    /// <summary>
    /// Help on the interval column.
    /// </summary>
    public static readonly SiteText IntervalHelp =
        new("fenladex_web_adm_interval_help");

    /// <summary>
    /// Help on the last run column.
    /// </summary>
    public static readonly SiteText LastRunHelp =
        new("fenladex_web_adm_last_run_help");

    /// <summary>
    /// Help on the restarts column.
    /// </summary>
    public static readonly SiteText RestartsHelp =
        new("fenladex_web_adm_restarts_help");

    /// <summary>
    /// Help on the loop state column.
    /// </summary>
    public static readonly SiteText LoopStateHelp =
        new("fenladex_web_adm_loop_state_help");

    /// <summary>
    /// Lead text of the page on a node.
    /// </summary>
    public static readonly SiteText ClientLead =
        new("fenladex_web_adm_cm_client_lead");

    /// <summary>
    /// Lead text when the sender is not configured.
    /// </summary>
    public static readonly SiteText NotConfiguredLead =
        new("fenladex_web_adm_cm_not_configured_lead");

    /// <summary>
    /// Delivery.
    /// </summary>
    public static readonly SiteText Delivery =
        new("fenladex_web_adm_cm_delivery");

    /// <summary>
    /// Help on the delivery line.
    /// </summary>
    public static readonly SiteText DeliveryHelp =
        new("fenladex_web_adm_cm_delivery_help");

    /// <summary>
    /// WebSocket.
    /// </summary>
    public static readonly SiteText WebSocket =
        new("fenladex_web_adm_cm_web_socket");

    /// <summary>
    /// In process.
    /// </summary>
    public static readonly SiteText InProcess =
        new("fenladex_web_adm_cm_in_process");

    /// <summary>
    /// Server.
    /// </summary>
    public static readonly SiteText Server =
        new("fenladex_web_adm_cm_server");

    /// <summary>
    /// Help on the server line.
    /// </summary>
    public static readonly SiteText ServerHelp =
        new("fenladex_web_adm_cm_server_help");

    /// <summary>
    /// Connected.
    /// </summary>
    public static readonly SiteText Connected =
        new("fenladex_web_adm_cm_connected");

    /// <summary>
    /// Help on the connected figure.
    /// </summary>
    public static readonly SiteText ConnectedHelp =
        new("fenladex_web_adm_cm_connected_help");

    /// <summary>
    /// Reports as.
    /// </summary>
    public static readonly SiteText ReportsAs =
        new("fenladex_web_adm_cm_reports_as");

    /// <summary>
    /// Help on the reports as line.
    /// </summary>
    public static readonly SiteText ReportsAsHelp =
        new("fenladex_web_adm_cm_reports_as_help");

    /// <summary>
    /// Interval in milliseconds.
    /// </summary>
    public static readonly SiteText IntervalMsPar1 =
        new("fenladex_web_adm_cm_interval_par1");

    /// <summary>
    /// Interval.
    /// </summary>
    public static readonly SiteText Interval =
        new("fenladex_web_adm_cm_interval");

    /// <summary>
    /// Help on the interval line.
    /// </summary>
    public static readonly SiteText IntervalMsHelp =
        new("fenladex_web_adm_cm_interval_help");

    /// <summary>
    /// Sessions.
    /// </summary>
    public static readonly SiteText Sessions =
        new("fenladex_web_adm_cm_sessions");

    /// <summary>
    /// Help on the sessions line.
    /// </summary>
    public static readonly SiteText SessionsHelp =
        new("fenladex_web_adm_cm_sessions_help");

    /// <summary>
    /// Queued.
    /// </summary>
    public static readonly SiteText Queued =
        new("fenladex_web_adm_cm_queued");

    /// <summary>
    /// Help on the queued figure.
    /// </summary>
    public static readonly SiteText QueuedHelp =
        new("fenladex_web_adm_cm_queued_help");

    /// <summary>
    /// Sent.
    /// </summary>
    public static readonly SiteText Sent =
        new("fenladex_web_adm_cm_sent");

    /// <summary>
    /// {1} rounds.
    /// </summary>
    public static readonly SiteText SentPar1 =
        new("fenladex_web_adm_cm_sent_par1");

    /// <summary>
    /// Help on the sent figure.
    /// </summary>
    public static readonly SiteText SentHelp =
        new("fenladex_web_adm_cm_sent_help");

    /// <summary>
    /// Dropped.
    /// </summary>
    public static readonly SiteText Dropped =
        new("fenladex_web_adm_cm_dropped");

    /// <summary>
    /// Help on the dropped figure.
    /// </summary>
    public static readonly SiteText DroppedHelp =
        new("fenladex_web_adm_cm_dropped_help");

    /// <summary>
    /// Last delivery.
    /// </summary>
    public static readonly SiteText LastDelivery =
        new("fenladex_web_adm_cm_last_delivery");

    /// <summary>
    /// Help on the last delivery line.
    /// </summary>
    public static readonly SiteText LastDeliveryHelp =
        new("fenladex_web_adm_cm_last_delivery_help");

    /// <summary>
    /// Last failure.
    /// </summary>
    public static readonly SiteText LastFailure =
        new("fenladex_web_adm_cm_last_failure");

    /// <summary>
    /// Help on the last failure line.
    /// </summary>
    public static readonly SiteText LastFailureHelp =
        new("fenladex_web_adm_cm_last_failure_help");

    /// <summary>
    /// Sender.
    /// </summary>
    public static readonly SiteText SenderStopped =
        new("fenladex_web_adm_cm_sender_stopped");

    /// <summary>
    /// Help on the sender figure.
    /// </summary>
    public static readonly SiteText SenderStoppedHelp =
        new("fenladex_web_adm_cm_sender_stopped_help");

    /// <summary>
    /// Runs.
    /// </summary>
    public static readonly SiteText Runs =
        new("fenladex_web_adm_cm_runs");

    /// <summary>
    /// Client.
    /// </summary>
    public static readonly SiteText ClientCard =
        new("fenladex_web_adm_cm_client_card");

    /// <summary>
    /// Help on the client card.
    /// </summary>
    public static readonly SiteText ClientCardHelp =
        new("fenladex_web_adm_cm_client_card_help");
    }

    /// <summary>
    /// Registers the page builder on the admin site: with a host snapshot the hub's state is shown, without one the node's sender.
    /// </summary>
    public static void Register(AdminSite site, Func<CentralMonitoringState?> hostSnapshot = null, int silentNodeSeconds = DEFAULT_SILENT_NODE_SECONDS) {
        // Only the site is required. A null snapshot delegate is allowed and makes the page render
        // the node view.
        ArgumentNullException.ThrowIfNull(site);

        // The snapshot delegate is invoked on every request, so each render shows current state.
        // This assignment replaces any builder already registered under the same key.
        site.Builders[PAGE] = http =>
            Task.FromResult(Render(http, hostSnapshot?.Invoke(), silentNodeSeconds));
    }

    /// <summary>
    /// Renders the central monitoring page: the hub's state when a host snapshot is given, else the node's sender.
    /// </summary>
    public static string Render(HttpContext http, CentralMonitoringState host,
                                int silentNodeSeconds = DEFAULT_SILENT_NODE_SECONDS) {
        // The context is needed to resolve the sender service when no host snapshot is given.
        ArgumentNullException.ThrowIfNull(http);

        // One clock reading is used for every comparison on the page, so figures, table states and
        // the "updated" stamp all agree.
        DateTime now = DateTime.UtcNow;

        // A host snapshot takes precedence: a process that supplies one always gets the hub view,
        // even if it also runs a sender.
        if (host != null) {
            // The threshold is clamped to at least 10 seconds, so 5, 0 or a negative setting all
            // become 10 and a node is never flagged silent right after a short ping gap; 120 stays
            // 120.
            return Render(host, now, Math.Max(10, silentNodeSeconds));
        }

        // Only the concrete DraritixCentralizedMonitoring type can give a client snapshot. Any
        // other implementation of the interface, a missing service or missing RequestServices
        // falls through to the not-configured view.
        if (http.RequestServices?.GetService<IDraritixCentralizedMonitoring>()
            is DraritixCentralizedMonitoring client) {
            return Render(client.ClientSnapshot(), now);
        }

        // The cast only selects the node overload. A null client state is that overload's signal
        // for "not configured".
        return Render((CentralizedMonitoringClientState?) null!, now);
    }

    /// <summary>
    /// Translates a site text.
    /// </summary>
    private static string T(this SiteText text, params object[] values) => AdminSite.T(text, values);

    /// <summary>
    /// Renders from the host snapshot: the hub has nodes, viewers and the status of its own periodic jobs.
    /// </summary>
    private static string Render(CentralMonitoringState a, DateTime now, int silentSeconds) {
        StringBuilder b = new StringBuilder();

        b.Append(Lead(Texts.CentralMonitoringLead))
            .Append(Updated(now, 0));

        // Loops are classified through CentralMonitoringState.LoopStateOf and compared with its
        // exact strings "stopped" and "late". If those strings change there, these counts silently
        // drop to zero.
        int stopped = a.Loops.Count(q => CentralMonitoringState.LoopStateOf(q, now) == "stopped");
        int late = a.Loops.Count(q => CentralMonitoringState.LoopStateOf(q, now) == "late");
        // The comparison is strict: with 120 seconds, a node last pinged 120 seconds ago is still
        // fine and one pinged 121 seconds ago is silent. The node table's state column uses the
        // same test, so the count here and the rows agree.
        int silent = a.Nodes.Count(n => (now - n.LastPingUtc).TotalSeconds > silentSeconds);

        // A single explanations object collects every figure and column help on the page. Its Help
        // is handed to the JSON copy, so it must be filled before CopyAsJson is called.
        AdminExplanations explanations = new AdminExplanations();

        StringBuilder figures = new StringBuilder("<div class=\"figs\">");

        figures.Append(AdminCharts.Figure(Texts.ReportingNodes.T(), Number(a.Nodes.Count),
            silent == 0 ? string.Empty : Number(silent) + " " + AdminWords.Silent.T(),
            silent == 0 ? AdminState.Ok : AdminState.Warning,
            silent == 0 ? AdminWords.AllRight.T() : AdminWords.Look.T(),
            explanations.Of(Texts.ReportingNodes, Texts.ReportingNodesHelpPar1, Number(silentSeconds))));
        figures.Append(AdminCharts.Figure(Texts.Viewers.T(), Number(a.Viewers.Count), string.Empty,
            AdminState.None, string.Empty,
            explanations.Of(Texts.Viewers, Texts.ViewersHelp)));
        figures.Append(AdminCharts.Figure(Texts.Updates.T(), Number(a.UpdatesReceived), string.Empty,
            AdminState.None, string.Empty,
            explanations.Of(Texts.Updates, Texts.UpdatesHelp)));
        figures.Append(AdminCharts.Figure(Texts.RequestsInMemory.T(), Number(a.RequestsInMemory), string.Empty,
            AdminState.None, string.Empty,
            explanations.Of(Texts.RequestsInMemory, Texts.RequestsInMemoryHelp)));
        // The average is guarded against zero writes and uses integer division. Example: 1005 ms
        // over 4 writes shows 251 ms.
        figures.Append(AdminCharts.Figure(Texts.BulkWrites.T(), Number(a.BulkWrites),
            Texts.BulkWritesPar2.T(Number(a.BulkWrites == 0 ? 0 : a.BulkWritesTotalMs / a.BulkWrites),
                Number(a.BulkWritesMaxMs)),
            AdminState.None, string.Empty,
            explanations.Of(Texts.BulkWrites, Texts.BulkWritesHelp)));
        // The figure counts the loops that are not stopped, so late loops still count as running.
        // Stopped outranks late for the state. Example: 6 loops with 1 stopped and 2 late show 5
        // with a Bad state.
        figures.Append(AdminCharts.Figure(Texts.Loops.T(), Number(a.Loops.Count - stopped), string.Empty,
            stopped > 0 ? AdminState.Bad : late > 0 ? AdminState.Warning : AdminState.Ok,
            stopped > 0 ? AdminWords.Stopped.T() : late > 0 ? AdminWords.Late.T() : Texts.AllLoopsRan.T(),
            explanations.Of(Texts.Loops, Texts.LoopsHelp)));
        figures.Append(AdminCharts.Figure(Texts.Tokens.T(), Number(a.Tokens), string.Empty,
            AdminState.None, string.Empty,
            explanations.Of(Texts.Tokens, Texts.TokensHelp)));
        figures.Append("</div>");

        // The order of the heads must match the cell order of each row built below. The help array
        // is built from the heads in the same order.
        string[] nodeHeads = new[] { Texts.Node.T(), Texts.Product.T(), Texts.Version.T(), Texts.Host.T(),
            AdminWords.SinceUtc.T(), Texts.LastPingUtc.T(), AdminWords.State.T() };
        // Each column help is paired with its already translated heading, so the heading array
        // must exist before this call.
        string[] nodeHelps    = explanations.Columns(Texts.ReportingNodes,
            (nodeHeads[0], Texts.NodeNameHelp.T()),
            (nodeHeads[1], Texts.ProductHelp.T()),
            (nodeHeads[2], Texts.NodeVersionHelp.T()),
            (nodeHeads[3], Texts.HostHelp.T()),
            (nodeHeads[4], Texts.SocketSinceHelp.T()),
            (nodeHeads[5], Texts.LastPingHelp.T()),
            (nodeHeads[6], Texts.NodeStateHelpPar1.T(Number(silentSeconds))));

        string[] viewerHeads = new[] { Texts.User.T(), Texts.SeesAll.T(), Texts.SessionFilter.T(),
            AdminWords.SinceUtc.T(), Texts.LastPingUtc.T() };
        // The since and last ping helps are the ones also used for nodes, so both tables explain
        // these columns the same way.
        string[] viewerHelps   = explanations.Columns(Texts.Viewers,
            (viewerHeads[0], Texts.UserHelp.T()),
            (viewerHeads[1], Texts.SeesAllHelp.T()),
            (viewerHeads[2], Texts.SessionFilterHelp.T()),
            (viewerHeads[3], Texts.SocketSinceHelp.T()),
            (viewerHeads[4], Texts.LastPingHelp.T()));

        string[] loopHeads = new[] { AdminWords.Item.T(), Texts.IntervalSeconds.T(), Texts.LastRunUtc.T(),
            Texts.Restarts.T(), AdminWords.State.T() };
        string[] loopHelps   = explanations.Columns(Texts.Loops,
            (loopHeads[0], Texts.LoopNameHelp.T()),
            (loopHeads[1], Texts.IntervalHelp.T()),
            (loopHeads[2], Texts.LastRunHelp.T()),
            (loopHeads[3], Texts.RestartsHelp.T()),
            (loopHeads[4], Texts.LoopStateHelp.T()));

        // The figures are built separately so the explanations are registered before the tables.
        // They are inserted here, after the lead and the "updated" stamp.
        b.Append(figures);

        b.Append(explanations.Heading(Texts.ReportingNodes, Texts.ReportingNodesLead))
            .Append(RichTable(nodeHeads,
                a.Nodes.Select(t => new object[] {
                    t.NodeName, t.EngineName, t.EngineVersion, t.HostName, t.ConnectedUtc, t.LastPingUtc,
                    (now - t.LastPingUtc).TotalSeconds > silentSeconds
                        ? StateCell(AdminState.Warning, AdminWords.Silent.T())
                        : StateCell(AdminState.Ok, AdminWords.AllRight.T())
                }),
                "full", null, null, nodeHelps));

        b.Append(explanations.Heading(Texts.Viewers, Texts.ViewersLead))
            .Append(RichTable(viewerHeads,
                a.Viewers.Select(v => new object[] {
                    v.UserName, v.CanSeeAllRequests ? AdminWords.Yes.T() : AdminWords.No.T(),
                    v.SessionFilter ?? string.Empty, v.ConnectedUtc, v.LastPingUtc }),
                "full", null, null, viewerHelps));

        b.Append(explanations.Heading(Texts.Loops, Texts.LoopsLead))
            .Append(RichTable(loopHeads,
                a.Loops.Select(w => new object[] {
                    w.Name, w.IntervalSec, w.LastRunUtc, w.Restarts,
                    LoopState(w, now)
                }),
                "full", null, null, loopHelps));

        // The JSON copy leaves out viewer user names and session filters. Viewers are projected to
        // ViewerSnapshot, which carries only rights and times.
        b.Append(CopyAsJson(new HostSnapshot {
            Sockets = a.Sockets, Tokens = a.Tokens, RequestsInMemory = a.RequestsInMemory,
            UpdatesPending = a.UpdatesPending, UpdatesReceived = a.UpdatesReceived,
            BulkWrites = a.BulkWrites, BulkWritesMaxMs = a.BulkWritesMaxMs,
            Nodes = a.Nodes,
            Viewers = a.Viewers.Select(x => new ViewerSnapshot {
                CanSeeAllRequests = x.CanSeeAllRequests, ConnectedUtc = x.ConnectedUtc,
                LastPingUtc = x.LastPingUtc }).ToList(),
            Loops = a.Loops
        }, explanations.Help));

        return b.ToString();
    }

    /// <summary>
    /// Renders the page on the node: the sender and how it is configured.
    /// </summary>
    private static string Render(CentralizedMonitoringClientState client, DateTime now) {
        StringBuilder b = new StringBuilder();

        // Without a client state only the lead, the stamp and a document with Configured false are
        // rendered.
        if (client == null) {
            b.Append(Lead(Texts.NotConfiguredLead))
                .Append(Updated(now, 0));
            // No figures were registered here, so no help is passed along.
            b.Append(CopyAsJson(new NotConfiguredSnapshot(), null));
            return b.ToString();
        }

        b.Append(Lead(Texts.ClientLead))
            .Append(Updated(now, 0));

        AdminExplanations explanations = new AdminExplanations();

        StringBuilder figures = new StringBuilder("<div class=\"figs\">");

        // In-process delivery or a socket known to be connected counts as fine. When Connected is
        // false or null, the state is Bad only if something was dropped and the last failure is no
        // earlier than the last delivery; otherwise it is a Warning. A missing last delivery
        // becomes DateTime.MinValue, so any recorded failure then counts as the later event.
        AdminState connectedState = client.InProcess || client.Connected == true
            ? AdminState.Ok
            : client.Dropped > 0
              && client.LastFailureUtc >= client.LastDeliveryUtc.GetValueOrDefault()
                ? AdminState.Bad
                : AdminState.Warning;

        // The host is shown under the figure even when delivery is in process; it falls back to
        // empty when null.
        figures.Append(AdminCharts.Figure(Texts.Connected.T(),
            client.InProcess ? Texts.InProcess.T() : client.Connected == true ? AdminWords.Yes.T() : AdminWords.No.T(),
            client.Host ?? string.Empty, connectedState,
            connectedState == AdminState.Ok ? AdminWords.AllRight.T() : AdminWords.Look.T(),
            explanations.Of(Texts.Connected, Texts.ConnectedHelp)));

        figures.Append(AdminCharts.Figure(Texts.Sent.T(), Number(client.Sent),
            Texts.SentPar1.T(Number(client.Rounds)),
            AdminState.None, string.Empty,
            explanations.Of(Texts.Sent, Texts.SentHelp)));

        figures.Append(AdminCharts.Figure(Texts.Queued.T(), Number(client.Queued), string.Empty,
            AdminState.None, string.Empty,
            explanations.Of(Texts.Queued, Texts.QueuedHelp)));

        // Any dropped message at all marks this figure Bad; there is no tolerance.
        figures.Append(AdminCharts.Figure(Texts.Dropped.T(), Number(client.Dropped), string.Empty,
            client.Dropped == 0 ? AdminState.Ok : AdminState.Bad,
            client.Dropped == 0 ? AdminWords.AllRight.T() : AdminWords.Look.T(),
            explanations.Of(Texts.Dropped, Texts.DroppedHelp)));

        // A stopped sender is Bad regardless of the other figures.
        figures.Append(AdminCharts.Figure(Texts.SenderStopped.T(),
            client.Stopped ? AdminWords.Stopped.T() : Texts.Runs.T(), string.Empty,
            client.Stopped ? AdminState.Bad : AdminState.Ok,
            client.Stopped ? AdminWords.Look.T() : AdminWords.AllRight.T(),
            explanations.Of(Texts.SenderStopped, Texts.SenderStoppedHelp)));

        figures.Append("</div>");

        StringBuilder config = new StringBuilder("<dl class=\"kv\">");
        explanations.Line(config, Texts.Delivery, Texts.DeliveryHelp,
            client.InProcess ? Texts.InProcess.T() : Texts.WebSocket.T());
        // In-process delivery has no server, so a dash is shown. A missing host reads as not
        // configured.
        explanations.Line(config, Texts.Server, Texts.ServerHelp,
            client.InProcess ? "-" : client.Host ?? AdminWords.NotConfigured.T());
        // A missing node name reads as not configured rather than empty.
        explanations.Line(config, Texts.ReportsAs, Texts.ReportsAsHelp, client.NodeName ?? AdminWords.NotConfigured.T());
        explanations.Line(config, Texts.Interval, Texts.IntervalMsHelp,
            Texts.IntervalMsPar1.T(Number(client.IntervalMs)));
        explanations.Line(config, Texts.Sessions, Texts.SessionsHelp,
            client.SessionRegistration ? AdminWords.Yes.T() : AdminWords.No.T());
        explanations.Line(config, Texts.LastDelivery, Texts.LastDeliveryHelp, Seconds(client.LastDeliveryUtc));
        explanations.Line(config, Texts.LastFailure, Texts.LastFailureHelp, Seconds(client.LastFailureUtc));
        config.Append("</dl>");

        b.Append(figures)
            .Append("<div class=\"cards\">")
            .Append(AdminCharts.TableCard(Texts.ClientCard.T(), config.ToString(), false,
                explanations.Of(Texts.ClientCard, Texts.ClientCardHelp)))
            .Append("</div>");

        // ClientSnapshot's Configured defaults to true, which is how this document differs from
        // NotConfiguredSnapshot. The field list must be kept in step with the client state by
        // hand.
        b.Append(CopyAsJson(new ClientSnapshot {
            NodeName = client.NodeName, InProcess = client.InProcess,
            Host = client.Host, Connected = client.Connected, IntervalMs = client.IntervalMs,
            SessionRegistration = client.SessionRegistration, Queued = client.Queued,
            Rounds = client.Rounds, Sent = client.Sent, Dropped = client.Dropped,
            LastDeliveryUtc = client.LastDeliveryUtc, LastFailureUtc = client.LastFailureUtc,
            Stopped = client.Stopped
        }, explanations.Help));

        return b.ToString();
    }

    /// <summary>
    /// The state cell of one periodic job against the clock: fine, late or stopped.
    /// </summary>
    private static string LoopState(CentralMonitoringLoopState loop, DateTime now) {
        // Anything other than "ok" or "late", including "stopped" or an unknown string, is shown
        // as stopped.
        switch (CentralMonitoringState.LoopStateOf(loop, now)) {
            case "ok":
                return StateCell(AdminState.Ok, AdminWords.AllRight.T());
            case "late":
                return StateCell(AdminState.Warning, AdminWords.Late.T());
            default:
                // This branch is also the fallback for any unrecognised state.
                return StateCell(AdminState.Bad, AdminWords.Stopped.T());
        }
    }

    /// <summary>
    /// The host document.
    /// </summary>
    private sealed class HostSnapshot {
        /// <summary>
        /// Open sockets.
        /// </summary>
        public int Sockets { get; init; }

        /// <summary>
        /// Tokens.
        /// </summary>
        public int Tokens { get; init; }

        /// <summary>
        /// Requests held in memory.
        /// </summary>
        public int RequestsInMemory { get; init; }

        /// <summary>
        /// Updates not yet processed.
        /// </summary>
        public int UpdatesPending { get; init; }

        /// <summary>
        /// Updates received since start.
        /// </summary>
        public long UpdatesReceived { get; init; }

        /// <summary>
        /// Bulk writes so far.
        /// </summary>
        public long BulkWrites { get; init; }

        /// <summary>
        /// The slowest bulk write (milliseconds).
        /// </summary>
        public long BulkWritesMaxMs { get; init; }

        /// <summary>
        /// The nodes that have reported.
        /// </summary>
        public IReadOnlyList<CentralMonitoringNodeState> Nodes { get; init; } = Array.Empty<CentralMonitoringNodeState>();

        /// <summary>
        /// The viewer sockets.
        /// </summary>
        public List<ViewerSnapshot> Viewers { get; init; } = new();

        /// <summary>
        /// The periodic jobs.
        /// </summary>
        public IReadOnlyList<CentralMonitoringLoopState> Loops { get; init; } = Array.Empty<CentralMonitoringLoopState>();
    }

    /// <summary>
    /// A viewer socket in the host document, without the user name.
    /// </summary>
    private sealed class ViewerSnapshot {
        /// <summary>
        /// Sees everything.
        /// </summary>
        public bool CanSeeAllRequests { get; init; }

        /// <summary>
        /// Connected since.
        /// </summary>
        public DateTime ConnectedUtc { get; init; }

        /// <summary>
        /// Last ping.
        /// </summary>
        public DateTime LastPingUtc { get; init; }
    }

    /// <summary>
    /// The node document when nothing is configured.
    /// </summary>
    private sealed class NotConfiguredSnapshot {
        /// <summary>
        /// Configured at all; always false here.
        /// </summary>
        public bool Configured { get; init; }
    }

    /// <summary>
    /// The node document.
    /// </summary>
    private sealed class ClientSnapshot {
        /// <summary>
        /// The configured name.
        /// </summary>
        public string NodeName { get; init; }

        /// <summary>
        /// Delivered in-process.
        /// </summary>
        public bool InProcess { get; init; }

        /// <summary>
        /// The configured endpoint's host.
        /// </summary>
        public string Host { get; init; }

        /// <summary>
        /// The socket's state.
        /// </summary>
        public bool? Connected { get; init; }

        /// <summary>
        /// Batch interval (milliseconds).
        /// </summary>
        public int IntervalMs { get; init; }

        /// <summary>
        /// Sessions are registered.
        /// </summary>
        public bool SessionRegistration { get; init; }

        /// <summary>
        /// Queued messages.
        /// </summary>
        public int Queued { get; init; }

        /// <summary>
        /// Send rounds.
        /// </summary>
        public long Rounds { get; init; }

        /// <summary>
        /// Messages delivered.
        /// </summary>
        public long Sent { get; init; }

        /// <summary>
        /// Messages dropped.
        /// </summary>
        public long Dropped { get; init; }

        /// <summary>
        /// Last delivery, UTC.
        /// </summary>
        public DateTime? LastDeliveryUtc { get; init; }

        /// <summary>
        /// Last failure, UTC.
        /// </summary>
        public DateTime? LastFailureUtc { get; init; }

        /// <summary>
        /// The sender has stopped.
        /// </summary>
        public bool Stopped { get; init; }

        /// <summary>
        /// Configured at all.
        /// </summary>
        public bool Configured { get; init; } = true;
    }
}
