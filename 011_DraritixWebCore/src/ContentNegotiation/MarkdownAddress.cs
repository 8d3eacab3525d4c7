using System;

namespace Draritix.Web.Core.ContentNegotiation;

/// <summary>
/// Keeps Markdown page addresses apart from the page addresses they render.
/// </summary>
/// <remarks>
/// The Markdown form of a page has its own address: the page address with a Markdown suffix appended.
/// </remarks>
public static class MarkdownAddress
{
    /// <summary>
    /// Suffix appended to a page address for its Markdown counterpart.
    /// </summary>
    public const string Suffix = ".md";

    /// <summary>
    /// File name given to the Markdown counterpart of a directory (index) address.
    /// </summary>
    public const string IndexName = "index";

    /// <summary>
    /// Determines whether <paramref name="path"/> carries the Markdown suffix.
    /// </summary>
    public static bool IsMarkdownAddress(string? path)
    {
        return path is not null && path.EndsWith(Suffix, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Gets the first segment of a path, without its Markdown suffix.
    /// </summary>
    /// <param name="path">The address of the page.</param>
    /// <returns>The first segment, without surrounding separators; an empty string for the root page.</returns>
    public static string GetFirstSegment(string path)
    {
        // Null is treated as the root, and leading slashes are skipped, so "/docs/a" gives "docs"
        // and "/" gives an empty string.
        var firstSegment = (path ?? string.Empty).TrimStart('/').Split('/', 2)[0];

        if (!IsMarkdownAddress(firstSegment))
        {
            return firstSegment;
        }

        var name = firstSegment[..^Suffix.Length];
        return string.Equals(name, IndexName, StringComparison.OrdinalIgnoreCase) ? string.Empty : name;
    }

    /// <summary>
    /// Gets the Markdown address of a page address; a directory (index) address first gets the index name appended.
    /// </summary>
    /// <returns>The page address with its Markdown suffix appended.</returns>
    public static string ToMarkdownPath(string path)
    {
        // A directory address gets the index name, so "/docs/" maps to "/docs/index.md" and "/" to
        // "/index.md".
        var declaredPath = path.EndsWith('/') ? path + IndexName : path;

        return declaredPath + Suffix;
    }

    /// <summary>
    /// Gets the page address a Markdown address relates to.
    /// </summary>
    /// <returns>
    /// The page address, or <c>null</c> when <paramref name="path"/> carries no Markdown suffix. The Markdown counterpart
    /// of a directory (index) address - the declared address with its suffix appended - relates to that directory address.
    /// </returns>
    public static string? ToPagePath(string? path)
    {
        if (path is null || !IsMarkdownAddress(path))
        {
            return null;
        }

        var pagePath = path[..^Suffix.Length];
        // This reverses the directory mapping, so "/docs/index.md" yields "/docs/"; it also
        // matches any page literally named index.
        if (pagePath.EndsWith("/" + IndexName, StringComparison.OrdinalIgnoreCase))
        {
            pagePath = pagePath[..^IndexName.Length];
        }

        // An address that was only the suffix, such as "/.md" minus suffix leaving "/", or an
        // empty remainder, resolves to the root.
        return pagePath.Length > 0 ? pagePath : "/";
    }
}
