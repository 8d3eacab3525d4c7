namespace Draritix.Web.Core.Site;

/// <summary>
/// One page of an admin site as it stands in the navigation.
/// </summary>
/// <param name="Page">The key of the page, such as "events"; the key by which the navigation marks the current page.</param>
/// <param name="Href">The address at which the page is served, such as "/admin/events".</param>
/// <param name="Label">The name of the page in the navigation.</param>
/// <param name="Icon">The name of the icon of the page; left empty, the icon is chosen by the key of the page.</param>
public sealed record AdminSitePage(string Page, string Href, SiteText Label, string? Icon = null);
