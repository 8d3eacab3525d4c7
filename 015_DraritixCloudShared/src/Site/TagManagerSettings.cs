using System.Text.Encodings.Web;
using System.Text.Json;

using Microsoft.Extensions.Configuration;

namespace Draritix.Cloud.Shared.Site;

/// <summary>
/// Configuration for the Matomo Tag Manager container rendered on a page.
/// Holds the Matomo server address, the container id used without visitor identification and the container id which is
/// used when the visitor identification cookie contains an id or an email.
/// </summary>
/// <param name="MatomoServerUrl">Address of the Matomo server which serves the container script.</param>
/// <param name="ContainerIdWithoutIwid">Container used when the cookie holds no id and no email.</param>
/// <param name="ContainerIdWithIwid">Container used when the cookie holds an id or an email.</param>
/// <param name="IwidCookieName">Name of the visitor identification cookie; Draritix.Iwid when empty.</param>
public sealed record TagManagerSettings(
    string MatomoServerUrl,
    string ContainerIdWithoutIwid,
    string ContainerIdWithIwid,
    string IwidCookieName)
{
    /// <summary>
    /// Default name of the visitor identification cookie.
    /// </summary>
    public const string IWID_COOKIE_NAME_DEFAULT = "Draritix.Iwid";

    /// <summary>
    /// Whether the Tag Manager container is configured; without the Matomo server address and the container
    /// without visitor identification the markup is not produced.
    /// </summary>
    public bool IsConfigured => !string.IsNullOrWhiteSpace(MatomoServerUrl) && !string.IsNullOrWhiteSpace(ContainerIdWithoutIwid);
}
