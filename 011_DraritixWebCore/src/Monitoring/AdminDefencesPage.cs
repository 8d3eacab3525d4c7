/*
 * Renders the admin page on IP address validation as HTML. Register stores a builder under the
 * page key, and each request to it calls Render, which reads this process's validation statistics
 * at that moment. Render lays out four shared figures: cache hits, full validations, insights
 * queries and the count of known IPv6 addresses. Then the product's callback appends its own
 * figures and snapshot entries. The same numbers go into a snapshot dictionary that the page
 * offers to copy as JSON, together with the help collected while the figures were built.
 */
using System.Text;

using Draritix.Web.Core.IpValidation;
using Draritix.Web.Core.Site;

using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// The defences page of a product's admin site: how the IP address validation of this process
/// decided, the known addresses of the options file and the product's own figures.
/// </summary>
public static class AdminDefencesPage
{
    /// <summary>
    /// Key of the page in the site's builders and navigation.
    /// </summary>
    public const string PAGE = "defences";

    /// <summary>
    /// The texts of the defences page.
    /// </summary>
    public static class Texts
    {
        public static readonly SiteText Defences = new("fenladex_web_adm_defences", "Defences");

        public static readonly SiteText DefencesLead = new("fenladex_web_adm_defences_lead", "How this node decided on the addresses of its clients since it started.");

        public static readonly SiteText CacheHits = new("fenladex_web_adm_ip_cache_hits", "Decisions from memory");

        public static readonly SiteText CacheHitsHelp = new("fenladex_web_adm_ip_cache_hits_help", "Validations answered from the outcomes kept in memory.");

        public static readonly SiteText FullLoads = new("fenladex_web_adm_ip_full_loads", "Full validations");

        public static readonly SiteText FullLoadsHelp = new("fenladex_web_adm_ip_full_loads_help", "Validations that looked the address up in the address lists and databases.");

        public static readonly SiteText InsightsQueries = new("fenladex_web_adm_ip_insights_queries", "Insights queries");

        public static readonly SiteText InsightsQueriesHelp = new("fenladex_web_adm_ip_insights_queries_help", "Queries of the paid insights service; the detail tells the budget left, when known.");

        public static readonly SiteText KnownAddresses = new("fenladex_web_adm_known_addresses", "Known addresses");

        public static readonly SiteText KnownAddressesHelp = new("fenladex_web_adm_known_addresses_help", "The IPv6 addresses that are always accepted, from the setting named below.");
    }

    /// <summary>
    /// The entry of the page in the navigation.
    /// </summary>
    public static AdminSitePage Navigation { get; } = new(PAGE, "/admin/" + PAGE, Texts.Defences);

    /// <summary>
    /// Registers the page on the site; each request renders the figures of that moment.
    /// </summary>
    public static void Register(AdminSite site, ProcessMonitoring monitoring, IpValidationConfig? ipValidation, AdminDefencesOptions? options)
    {
        // Only the site is required. A missing validation configuration shows zero known
        // addresses, and missing options fall back to a default instance.
        ArgumentNullException.ThrowIfNull(site);

        // Assigning by key replaces any builder registered earlier under the same key. The default
        // options are created once here, so every request shares that one instance. The builder
        // works synchronously and wraps its HTML in a completed task.
        site.Builders[PAGE] = http => Task.FromResult(Render(http, ipValidation, options ?? new AdminDefencesOptions()));
    }

    private static string Render(HttpContext http, IpValidationConfig? ipValidation, AdminDefencesOptions options)
    {
        // The explanations object gathers each figure's help for the JSON copy at the end. Ordinal
        // keys keep snapshot entries that differ only in case apart.
        AdminExplanations explained = new();
        Dictionary<string, object> snapshot = new(StringComparer.Ordinal);
        // Read once per render, so all four figures and the snapshot come from this one result.
        IpValidationStatistics statistics = IpValidationUtility.GetStatistics();
        // With no configuration or no address list the count is 0; a list of three addresses gives
        // 3.
        int knownAddresses = ipValidation?.AllowedIpV6Addresses?.Count ?? 0;

        StringBuilder figures = new("<div class=\"figs\">");
        figures.Append(AdminCharts.Figure(AdminSite.T(Texts.CacheHits), AdminPageKit.Number(statistics.IpValidationCacheHits),
            help: explained.Of(Texts.CacheHits, Texts.CacheHitsHelp)));
        figures.Append(AdminCharts.Figure(AdminSite.T(Texts.FullLoads), AdminPageKit.Number(statistics.IpValidationFullLoads),
            help: explained.Of(Texts.FullLoads, Texts.FullLoadsHelp)));
        // The remaining budget appears as the figure's detail only when the statistics have a
        // value for it; otherwise the detail is empty.
        figures.Append(AdminCharts.Figure(AdminSite.T(Texts.InsightsQueries), AdminPageKit.Number(statistics.MaxMindInsightsQueries),
            statistics.MaxMindInsightsBudgetRemaining is { } budget ? AdminPageKit.Number(budget) : string.Empty,
            help: explained.Of(Texts.InsightsQueries, Texts.InsightsQueriesHelp)));
        // The detail names the setting the addresses come from, which the help text refers to as
        // the setting named below.
        figures.Append(AdminCharts.Figure(AdminSite.T(Texts.KnownAddresses), AdminPageKit.Number(knownAddresses), options.KnownAddressesSetting,
            help: explained.Of(Texts.KnownAddresses, Texts.KnownAddressesHelp)));

        // Product figures land inside the same container, after the four shared ones and before
        // the closing tag. The callback gets the current UTC time and may add its own snapshot
        // entries.
        options.ProductFigures?.Invoke(http, DateTime.UtcNow, explained, figures, snapshot);
        figures.Append("</div>");

        // These keys are written after the callback, so a product entry under the same key is
        // overwritten.
        snapshot["IpValidation"] = statistics;
        snapshot["KnownAddresses"] = knownAddresses;
        snapshot["KnownAddressesSetting"] = options.KnownAddressesSetting;

        return AdminSite.Heading(Texts.Defences, Texts.DefencesLead) + figures + AdminSite.CopyAsJson(snapshot, explained.Help);
    }
}
