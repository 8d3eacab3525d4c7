namespace Draritix.Web.Core.RequestFiltering;

/// <summary>
/// Request property evaluated by a pattern.
/// </summary>
[Flags]
public enum RequestFilterPatternMode
{
    /// <summary>
    /// Pattern is disabled and not evaluated.
    /// </summary>
    None = 0,

    /// <summary>
    /// Match against the URL path including query string.
    /// </summary>
    UrlPath = 1 << 0,

    /// <summary>
    /// Match against the remote IP address.
    /// </summary>
    IpAddress = 1 << 1,

    /// <summary>
    /// Match against the user agent.
    /// </summary>
    UserAgent = 1 << 2,

    /// <summary>
    /// Match against URL path, IP address and user agent.
    /// </summary>
    All = UrlPath | IpAddress | UserAgent
}
