using Draritix.Web.Core.Site;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// The words used by more than one of the admin pages - the answers, the yes/no, the
/// running/stopped states and the headings their tables share.
/// </summary>
/// <remarks>
/// The page-specific words live with the page that owns them, named <c>Texts.*</c> there.
/// </remarks>
public static class AdminWords
{
    /// <summary>
    /// This is the all-is-well state shown in a page's state column; the keys share the
    /// fenladex_web_adm_ prefix without a page segment.
    /// </summary>
    public static readonly SiteText AllRight = new("fenladex_web_adm_all_right");

    public static readonly SiteText Look = new("fenladex_web_adm_look");

    public static readonly SiteText Late = new("fenladex_web_adm_late");

    public static readonly SiteText Stopped = new("fenladex_web_adm_stopped");

    public static readonly SiteText Silent = new("fenladex_web_adm_silent");

    public static readonly SiteText Yes = new("fenladex_web_adm_yes");

    public static readonly SiteText No = new("fenladex_web_adm_no");

    public static readonly SiteText State = new("fenladex_web_adm_state");

    public static readonly SiteText Address = new("fenladex_web_adm_address");

    public static readonly SiteText Requests = new("fenladex_web_adm_requests");

    public static readonly SiteText SinceUtc = new("fenladex_web_adm_since_utc");

    public static readonly SiteText UntilUtc = new("fenladex_web_adm_until_utc");

    /// <summary>
    /// This is the shared heading, distinct from the usage page's own LastUtc text with its
    /// separate key.
    /// </summary>
    public static readonly SiteText LastUtc = new("fenladex_web_adm_last_utc");

    public static readonly SiteText Reason = new("fenladex_web_adm_reason");

    public static readonly SiteText Item = new("fenladex_web_adm_item");

    public static readonly SiteText Path = new("fenladex_web_adm_path");

    /// <summary>
    /// This is shown where a monitored part has no configuration, instead of a state.
    /// </summary>
    public static readonly SiteText NotConfigured = new("fenladex_web_adm_not_configured");
}
