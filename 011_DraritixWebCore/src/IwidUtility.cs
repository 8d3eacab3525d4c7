namespace Draritix.Web.Core;

/// <summary>
/// Methods for the IWID, the identifier of a visitor kept in the IWID cookie.
/// </summary>
public static class IwidUtility
{
    /// <summary>
    /// The IWID without surrounding white space; null when nothing remains.
    /// </summary>
    public static string? NormalizeIwid(string? iwid)
    {
        var trimmed = iwid?.Trim();

        return string.IsNullOrEmpty(trimmed) ? null : trimmed;
    }
}
