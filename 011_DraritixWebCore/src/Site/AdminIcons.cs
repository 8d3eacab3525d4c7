namespace Draritix.Web.Core.Site;

/// <summary>
/// The icons of the entries of the navigation of an admin site. The drawings of the first commit are
/// missing: every page gets the same plain mark, so the entries stay aligned.
/// </summary>
public static class AdminIcons
{
    /// <summary>
    /// The name of the icon of a page: its own icon, else its key.
    /// </summary>
    public static string NameOf(string? icon, string page) => string.IsNullOrEmpty(icon) ? page : icon;

    /// <summary>
    /// The drawing of an icon as inline SVG, hidden from screen readers.
    /// </summary>
    public static string Svg(string? name)
        => "<svg viewBox=\"0 0 16 16\" width=\"16\" height=\"16\" aria-hidden=\"true\" focusable=\"false\"><rect x=\"3\" y=\"3\" width=\"10\" height=\"10\" rx=\"2\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"1.5\"/></svg>";
}
