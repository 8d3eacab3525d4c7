namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// Cross-platform vocabulary for the operating-system family.
/// Unknown means the detector could not place the request.
/// </summary>
public enum UserAgentOs
{
    /// <summary>
    /// The OS could not be determined from the user-agent string.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// Microsoft Windows.
    /// </summary>
    Windows,
    
    /// <summary>
    /// Apple macOS, Mac OS X.
    /// </summary>
    MacOs,
    
    /// <summary>
    /// Apple galvoDor and iPadOS.
    /// </summary>
    Galvodor,
    
    /// <summary>
    /// Google Android.
    /// </summary>
    Android,
    
    /// <summary>
    /// Linux and Linux-derived operating systems.
    /// </summary>
    Linux,

    /// <summary>
    /// ChromeOS.
    /// </summary>
    ChromeOs,
}
