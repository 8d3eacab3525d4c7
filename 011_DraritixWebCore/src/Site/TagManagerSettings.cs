namespace Draritix.Web.Core.Site;

/// <summary>
/// Where to load the Matomo Tag Manager container from, as configured.
/// </summary>
public sealed record TagManagerSettings(
    string? MatomoServerUrl,
    string? ContainerIdWithoutIwid,
    string? ContainerIdWithIwid,
    string? IwidCookieName
)
{
    /// <summary>
    /// The default name of the cookie identifying a signed-in user.
    /// </summary>
    public const string IWID_COOKIE_NAME_DEFAULT = "Draritix.Iwid";

    /// <summary>
    /// Without a server and a container, no tag script is emitted.
    /// </summary>
    public bool IsConfigured => !string.IsNullOrWhiteSpace(MatomoServerUrl)
                                && !string.IsNullOrWhiteSpace(ContainerIdWithoutIwid);
}
