/*
 * Renders the admin page on the services this node calls. Register stores a builder under the page
 * key; on each request Render builds cards from the options' callbacks. The data guard card
 * appears only when its callback returns call counts, and the central monitoring card only when
 * its callback returns a node list. A card shows a warning when the data guard had any failed
 * request, or when any node has been silent longer than the configured seconds. The product's
 * callback then appends its own cards and snapshot entries, and the snapshot is offered as JSON
 * with the collected help.
 */
using System.Text;

using Draritix.Web.Core.Site;

using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// The dependencies page of a product's admin site: the calls to the data guard, the central
/// monitoring host when this node is one, and the product's own cards.
/// </summary>
public static class AdminDependenciesPage
{
    /// <summary>
    /// Key of the page in the site's builders and navigation.
    /// </summary>
    public const string PAGE = "dependencies";

    /// <summary>
    /// The texts of the dependencies page.
    /// </summary>
    public static class Texts
    {
        public static readonly SiteText Dependencies = new("fenladex_web_adm_dependencies", "Dependencies");

        public static readonly SiteText DependenciesLead = new("fenladex_web_adm_dependencies_lead", "The services this node calls, and how those calls went since the period began.");

        public static readonly SiteText State = new("fenladex_web_adm_state", "State");

        public static readonly SiteText Working = new("fenladex_web_adm_working", "Working");

        public static readonly SiteText DataGuard = new("fenladex_web_adm_data_guard", "Data guard");

        public static readonly SiteText DataGuardHelp = new("fenladex_web_adm_data_guard_help", "The calls to the data guard server named in the setting below.");

        public static readonly SiteText Server = new("fenladex_web_adm_server", "Server");

        public static readonly SiteText Requests = new("fenladex_web_adm_requests", "Requests");

        public static readonly SiteText Attempts = new("fenladex_web_adm_attempts", "Attempts, retries included");

        public static readonly SiteText FailedRequests = new("fenladex_web_adm_failed_requests", "Failed requests");

        public static readonly SiteText FailedAttempts = new("fenladex_web_adm_failed_attempts", "Failed attempts");

        public static readonly SiteText Since = new("fenladex_web_adm_since", "Since");

        public static readonly SiteText CentralMonitoringHost = new("fenladex_web_adm_central_monitoring_host", "Central monitoring");

        public static readonly SiteText CentralMonitoringHostHelp = new("fenladex_web_adm_central_monitoring_host_help", "The nodes reporting to this host; a node is silent when it sent nothing within the silent-node seconds.");

        public static readonly SiteText Nodes = new("fenladex_web_adm_nodes", "Nodes");

        public static readonly SiteText SilentNodes = new("fenladex_web_adm_silent_nodes", "Silent nodes");
    }

    /// <summary>
    /// The entry of the page in the navigation.
    /// </summary>
    public static AdminSitePage Navigation { get; } = new(PAGE, "/admin/" + PAGE, Texts.Dependencies);

    /// <summary>
    /// Registers the page on the site; each request renders the state of that moment.
    /// </summary>
    public static void Register(AdminSite site, AdminDependenciesOptions? options)
    {
        // Only the site is required; missing options fall back to a default instance.
        ArgumentNullException.ThrowIfNull(site);

        // Assigning by key replaces any earlier builder for this page. The default options are
        // created once at registration and shared by every request.
        site.Builders[PAGE] = http => Task.FromResult(Render(http, options ?? new AdminDependenciesOptions()));
    }

    private static string Render(HttpContext http, AdminDependenciesOptions options)
    {
        AdminExplanations explained = new();
        Dictionary<string, object> snapshot = new(StringComparer.Ordinal);
        StringBuilder cards = new("<div class=\"cards\">");

        // A missing callback or a null result leaves the card out, and the snapshot then has no
        // DataGuard key.
        if (options.DataGuard?.Invoke() is { } guard)
        {
            string area = AdminSite.T(Texts.DataGuard);
            // Only failed requests decide the state; failed attempts, which count retries, do not.
            // For example, 4 failed attempts with 0 failed requests still shows Working.
            bool failing = guard.FailedRequests > 0;
            StringBuilder dl = new("<dl class=\"kv\">");
            explained.CardLine(dl, area, Texts.State, AdminSite.T(Texts.DataGuardHelp),
                AdminCharts.StateWord(failing ? AdminState.Warning : AdminState.Ok, failing ? AdminSite.T(Texts.FailedRequests) : AdminSite.T(Texts.Working)), true);
            // This line's help is the name of the setting. When no server is configured, the value
            // says so instead of staying blank.
            explained.CardLine(dl, area, Texts.Server, guard.ServerSetting, guard.Server ?? AdminSite.T(AdminWords.NotConfigured));
            explained.CardLine(dl, area, Texts.Requests, AdminSite.T(Texts.Requests), AdminPageKit.Number(guard.Requests));
            explained.CardLine(dl, area, Texts.Attempts, AdminSite.T(Texts.Attempts), AdminPageKit.Number(guard.Attempts));
            explained.CardLine(dl, area, Texts.FailedRequests, AdminSite.T(Texts.FailedRequests), AdminPageKit.Number(guard.FailedRequests));
            explained.CardLine(dl, area, Texts.FailedAttempts, AdminSite.T(Texts.FailedAttempts), AdminPageKit.Number(guard.FailedAttempts));
            explained.CardLine(dl, area, Texts.Since, AdminSite.T(Texts.Since), AdminPageKit.Seconds(guard.SinceUtc));
            dl.Append("</dl>");
            cards.Append(AdminCharts.TableCard(area, dl.ToString(), false, help: explained.Of(Texts.DataGuard, Texts.DataGuardHelp)));
            snapshot["DataGuard"] = guard;
        }

        // As with the data guard, a missing callback or a null result leaves out both the card and
        // the CentralMonitoring snapshot entry.
        if (options.CentralMonitoringHost?.Invoke() is { } host)
        {
            // One moment is taken so that every node is measured against the same time.
            DateTime now = DateTime.UtcNow;
            // A node is silent only when its last ping is strictly more than SilentNodeSeconds
            // old. With 60 seconds, a ping 60 s old is not silent but one 61 s old is. A ping time
            // later than now gives a negative difference and never counts.
            int silent = host.Nodes.Count(_n => (now - _n.LastPingUtc).TotalSeconds > options.SilentNodeSeconds);
            string area = AdminSite.T(Texts.CentralMonitoringHost);
            StringBuilder dl = new("<dl class=\"kv\">");
            explained.CardLine(dl, area, Texts.State, AdminSite.T(Texts.CentralMonitoringHostHelp),
                AdminCharts.StateWord(silent > 0 ? AdminState.Warning : AdminState.Ok, AdminPageKit.Number(silent) + " " + AdminSite.T(Texts.SilentNodes)), true);
            explained.CardLine(dl, area, Texts.Nodes, AdminSite.T(Texts.Nodes), AdminPageKit.Number(host.Nodes.Count));
            dl.Append("</dl>");
            cards.Append(AdminCharts.TableCard(area, dl.ToString(), false, help: explained.Of(Texts.CentralMonitoringHost, Texts.CentralMonitoringHostHelp)));
            // The snapshot keeps only the two counts and the threshold, not the node list.
            snapshot["CentralMonitoring"] = new { Nodes = host.Nodes.Count, SilentNodes = silent, options.SilentNodeSeconds };
        }

        // Product cards go inside the same container, after the built-in ones and before the
        // closing tag. They may add snapshot entries, and a key they reuse replaces the built-in
        // one.
        options.ProductCards?.Invoke(http, explained, cards, snapshot);
        cards.Append("</div>");

        // The page is the heading, then the cards, then the JSON copy of the snapshot with the
        // help gathered for each card line.
        return AdminSite.Heading(Texts.Dependencies, Texts.DependenciesLead) + cards + AdminSite.CopyAsJson(snapshot, explained.Help);
    }
}
