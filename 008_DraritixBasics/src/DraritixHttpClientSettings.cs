using System;
using System.Net;

namespace Draritix.Basics;

/// <summary>
/// Settings an <see cref="System.Net.Http.HttpClient"/> is costly to change for, so they are fixed at construction.
/// </summary>
public sealed class DraritixHttpClientSettings
{
    /// <summary>
    /// The cookie container to keep between requests; null for no cookie handling.
    /// </summary>
    public CookieContainer? CookieContainer { get; set; }

    /// <summary>
    /// Whether redirect responses go to the resolved locations, or are returned unhandled.
    /// </summary>
    public bool AllowAutoRedirect { get; set; } = true;

    /// <summary>
    /// The bound on following redirects.
    /// </summary>
    public int MaximumAutomaticRedirections { get; set; } = DraritixHttpClientFactory.DEFAULT_MAXIMUM_AUTOMATIC_REDIRECTIONS;

    /// <summary>
    /// Whether a server certificate the chain does not verify is tolerated on a development workstation.
    /// </summary>
    public bool AcceptAnyServerCertificateOnDevelopmentWorkstation { get; set; }

    /// <summary>
    /// The maximum time to wait to connect to the server. Null for the default.
    /// </summary>
    public TimeSpan? ConnectTimeout { get; set; }
}
