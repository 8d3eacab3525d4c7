using System.Text;

namespace Draritix.Web.Core.Site;

/// <summary>
/// Bouwt robots.txt en de bijbehorende gegevens voor text and data mining.
/// </summary>
public static class RobotsTxtBuilder
{
    /// <summary>
    /// User agents die de hele site niet mogen bezoeken.
    /// </summary>
    public static readonly IReadOnlyList<string> Refused =
    [
        "BlackWidow",
        "Baiduspider",
        "360Spider",
        "Yisouspider",
        "PetalBot",
        "ChinaClaw",

        "Custo",
        "DISCo",
        "Dotbot",
        "Download\\ Demon",
        "EirGrabber",
        "EmailSiphon",
        "EmailWolf",
        "Exabot",
        "Express\\ WebPictures",
        "ExtractorPro",
        "EyeNetIE",
        "FlashGet",
        "GetRight",
        "GetWeb!",
        "Gigabot",
        "Go!Zilla",
        "Go-Ahead-Got-It",
        "GrabNet",
        "Grafula",
        "HMView",
        "HTTrack",
        "Image\\ Stripper",
        "Image\\ Sucker",
        "Indy\\ Library",
        "InterGET",
        "Internet\\ Ninja",
        "JOC\\ Web\\ Spider",
        "JetCar",
        "LeakIX",
        "LeechFTP",
        "MegaIndexBot",
        "MIDown\\ tool",
        "MJ12bot",
        "Mass\\ Downloader",
        "Mister\\ PiX",
        "Navroad",
        "NearSite",
        "NetAnts",
        "NetSpider",
        "NetZIP",
        "Net\\ Vampire",
        "Octopus",
        "Offline\\ Explorer",
        "Offline\\ Navigator",
        "PageGrabber",
        "Papa\\ Foto",
        "ReGet",
        "RealDownload",
        "Rogerbot",
        "SiteAuditBot",
        "SemrushBot",
        "SemrushBot-BA",
        "SemrushBot-BM",
        "SemrushBot-CT",
        "SemrushBot-SA",
        "SemrushBot-SI",
        "SemrushBot-SWA",
        "SEO-PowerSuite-bot",
        "serpstatbot",
        "SiteSnagger",
        "SmartDownload",
        "SplitSignalBot",
        "SuperBot",
        "SuperHTTP",
        "Surfbot",
        "Teleport\\ Pro",
        "VoidEYE",
        "WWWOFFLE",
        "WebAuto",
        "WebCopier",
        "WebFetch",
        "WebGo\\ IS",
        "WebLeacher",
        "WebReaper",
        "WebSauger",
        "WebStripper",
        "WebWhacker",
        "WebZIP",
        "Web\\ Image\\ Collector",
        "Web\\ Sucker",
        "Website\\ Quester",
        "Website\\ eXtractor",
        "Wget",
        "Widow",
        "Xaldon\\ WebSpider",
        "YandexBot",
        "Zeus",
        "eCatch",
        "ia_archiver",
        "larbin",
        "pavuk",
        "pcBrowser",
        "tAkeOut",

        "AhrefsBot",
        "Bytespider",
        "Sogou web spider",
        "Sogou inst spider",
        "BLEXBot",
    ];

    /// <summary>
    /// User agents die de site mogen bezoeken, met de extra toegestane regels.
    /// </summary>
    public static readonly IReadOnlyList<string> Allowed =
    [
        // Zoekmachines.
        "Googlebot",
        "BingBot",
        "Slurp",
        "DuckDuckBot",
        "Qwantbot",

        // Eigen zoekfunctie.
        "DraritixSearch",

        "Exalead",
        "Elastic Crawler",

        // AI-modellen.
        "GPTBot",
        "Google-Extended",
        "ChatGPT-User",
        "CCBot",
        "GoogleOther",
        "Applebot",

        // Chatdienst.
        "Crisp-DomainProcessing 1.0 (+https://crisp.chat)",
        "Crisp-HooksDeliver 1.0 (+https://crisp.chat)",
        "Crisp-LinkPreview 1.0 (+https://crisp.chat)",
        "Crisp-MapsProxy 1.0 (+https://crisp.chat)",
        "Crisp-OnboardingScraper 1.0 (+https://crisp.chat)",
        "Crisp-Proxy 1.0 (+https://crisp.chat)",
        "Crisp-SnippetCrawler 1.0 (+https://crisp.chat)",
        "Crisp-Status 1.0 (+https://crisp.chat)",

        "OAI-SearchBot",
        "Claude-SearchBot",
        "Claude-User",
        "ClaudeBot",

        "PerplexityBot",
        "Perplexity-User",
    ];

    /// <summary>
    /// Inhoud van robots.txt voor een site die niet geïndexeerd mag worden.
    /// https://www.rfc-editor.org/rfc/rfc9309
    /// </summary>
    public const string NOT_INDEXABLE = """
        User-agent: *
        Disallow: /
        """ + "\n";

    /// <summary>
    /// Naam van de HTTP-header voor het TDM-voorbehoud.
    /// </summary>
    public const string TDM_RESERVATION_HEADER = "TDM-Reservation";

    /// <summary>
    /// Waarde van de header als er geen TDM-voorbehoud is.
    /// </summary>
    public const string TDM_NOT_RESERVED = "0";

    /// <summary>
    /// Pad van het TDMRep-bestand.
    /// </summary>
    public const string TDMREP_PATH = "/.well-known/tdmrep.json";

    /// <summary>
    /// Inhoud van het TDMRep-bestand: geen voorbehoud voor de hele site.
    /// </summary>
    public const string TDMREP_JSON = """
        [
          { "location": "/", "tdm-reservation": 0 }
        ]
        """ + "\n";

    /// <summary>
    /// Bouwt de inhoud van robots.txt.
    /// </summary>
    /// <param name="header">
    /// Regels die als commentaar bovenaan komen.
    /// </param>
    /// <param name="allowedRules">
    /// Extra regels voor de toegestane user agents.
    /// </param>
    /// <param name="defaultRules">
    /// Regels voor alle overige user agents.
    /// </param>
    /// <param name="sitemapUrl">
    /// Adres van de sitemap, indien aanwezig.
    /// </param>
    /// <returns>
    /// De inhoud van robots.txt.
    /// </returns>
    public static string Build(
        IEnumerable<string> header,
        IEnumerable<string> allowedRules,
        IEnumerable<string> defaultRules,
        string? sitemapUrl)
    {
        var builder = new StringBuilder();

        // A null header is allowed and adds no comment block; the blank line after it appears only
        // when there was a header.
        foreach (var line in header ?? [])
        {
            builder.Append("# ").Append(line).Append('\n');
        }

        if (builder.Length > 0)
        {
            builder.Append('\n');
        }

        // All refused agents share one group, so the single "Disallow: /" applies to each of them.
        foreach (var agent in Refused)
        {
            builder.Append("User-agent: ").Append(agent).Append('\n');
        }

        builder.Append("Disallow: /\n\n");

        // All allowed agents share one group: every line in allowedRules applies to each of them,
        // and they do not fall under the "*" group.
        foreach (var agent in Allowed)
        {
            builder.Append("User-agent: ").Append(agent).Append('\n');
        }

        builder.Append("Allow: /\n");

        // allowedRules and defaultRules may not be null, unlike header; each element is written as
        // one line without any checks.
        foreach (var rule in allowedRules)
        {
            builder.Append(rule).Append('\n');
        }

        // Regels voor alle overige user agents.
        builder.Append("\nUser-agent: *\n");

        foreach (var rule in defaultRules)
        {
            builder.Append(rule).Append('\n');
        }

        if (!string.IsNullOrEmpty(sitemapUrl))
        {
            // Sitemap is written after a blank line, outside any group, since it applies to the
            // whole file.
            builder.Append("\nSitemap: ").Append(sitemapUrl).Append('\n');
        }

        return builder.ToString();
    }
}
