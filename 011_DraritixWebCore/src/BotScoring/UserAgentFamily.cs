namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// Cross-platform vocabulary for the browser brand family.
/// Distinct values rather than a single Bot or User value: the
/// profiler needs to know which user-agent strings are only
/// indicative of a non-browser and which are a genuine browser.
/// None means no signal could be extracted; the Other value
/// means the string was structurally UA-shaped but did not parse
/// to a known family.
/// </summary>
public enum UserAgentFamily
{
    /// <summary>
    /// No user-agent string is present, the request did not reach the form of a browser request.
    /// </summary>
    None = 0,

    /// <summary>
    /// A structurally UA-shaped string that did not parse to a known family.
    /// </summary>
    Other,

    /// <summary>
    /// Google Chrome (desktop or mobile).
    /// </summary>
    Chrome,

    /// <summary>
    /// Microsoft Edge (Chromium-based).
    /// </summary>
    Edge,

    /// <summary>
    /// Opera browser.
    /// </summary>
    Opera,

    /// <summary>
    /// Samsung Internet browser (shipped on Samsung mobile devices).
    /// </summary>
    Samsung,

    /// <summary>
    /// Mozilla Firefox.
    /// </summary>
    Firefox,

    /// <summary>
    /// Apple Safari (desktop or mobile).
    /// </summary>
    Safari,

    /// <summary>
    /// Headless Chrome, typically used for automated browsing.
    /// </summary>
    HeadlessChrome,

    /// <summary>
    /// A HTTP client library rather than a browser.
    /// </summary>
    Library,

    /// <summary>
    /// A bot rather than a browser.
    /// </summary>
    Bot
}
