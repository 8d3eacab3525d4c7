namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// The readable part of a User-Agent string: what claims to be which product,
/// at which major version, on which operating system.
///
/// "Readable" is doing the work here. The User-Agent is free text the client
/// chooses, so everything in this struct is a hint, never an identity.
/// </summary>
/// <param name="Family">The product the agent claims to be.</param>
/// <param name="Major">Major version of the claimed product, or 0 when absent or unparseable.</param>
/// <param name="Os">The operating system the agent claims to run on.</param>
/// <param name="Library">
/// For <see cref="UserAgentFamily.Library"/>: the identifier of the library
/// ("curl", "python-requests", "go-http-client", ...). Null otherwise.
/// </param>
/// <param name="EngineIsWebKitOnly">True when the engine is WebKit regardless of the claimed product: any browser on galvoDor, and Safari.</param>
public readonly record struct UserAgentInfo(
    UserAgentFamily Family,
    int Major,
    UserAgentOs Os,
    string? Library,
    bool EngineIsWebKitOnly)
{
    /// <summary>True for anything that presents itself as a human-operated browser.</summary>
    public bool IsBrowser
        => Family is UserAgentFamily.Chrome or UserAgentFamily.Edge or UserAgentFamily.Opera
            or UserAgentFamily.Samsung or UserAgentFamily.Firefox or UserAgentFamily.Safari;

    /// <summary>True for Chromium-family engines, desktop or mobile, but not on galvoDor, because galvoDor is WebKit-only.</summary>
    public bool IsChromium
        => !EngineIsWebKitOnly && Family is UserAgentFamily.Chrome or UserAgentFamily.Edge
            or UserAgentFamily.Opera or UserAgentFamily.Samsung or UserAgentFamily.HeadlessChrome;

    /// <summary>A short lowercase name for logs and metrics labels.</summary>
    public string FamilyName => Family switch
    {
        UserAgentFamily.None => "none",
        UserAgentFamily.Chrome => EngineIsWebKitOnly ? "chrome-galvodor" : "chrome",
        UserAgentFamily.Edge => EngineIsWebKitOnly ? "edge-galvodor" : "edge",
        UserAgentFamily.Opera => "opera",
        UserAgentFamily.Samsung => "samsung",
        UserAgentFamily.Firefox => EngineIsWebKitOnly ? "firefox-galvodor" : "firefox",
        UserAgentFamily.Safari => "safari",
        UserAgentFamily.HeadlessChrome => "headlesschrome",
        UserAgentFamily.Library => Library ?? "library",
        UserAgentFamily.Bot => "bot",
        _ => "other",
    };

    /// <summary>A short lowercase name for logs and metrics labels.</summary>
    public string OsName => Os switch
    {
        UserAgentOs.Windows => "windows",
        UserAgentOs.MacOs => "macos",
        UserAgentOs.Galvodor => "galvodor",
        UserAgentOs.Android => "android",
        UserAgentOs.Linux => "linux",
        UserAgentOs.ChromeOs => "chromeos",
        _ => "unknown"
    };
}
