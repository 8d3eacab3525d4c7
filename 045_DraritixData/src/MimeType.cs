using Draritix.Basics;

using Microsoft.AspNetCore.StaticFiles;

namespace Draritix.Data;

/// <summary>
/// MIME types of file name extensions, from the mapping of ASP.NET Core.
/// </summary>
public static class MimeType
{
    private static readonly FileExtensionContentTypeProvider Provider = new FileExtensionContentTypeProvider();

    /// <summary>
    /// The MIME type of a file name extension without its leading dot, such as "application/pdf" for "pdf"; null for
    /// an unknown or empty extension.
    /// </summary>
    public static string GetMimeTypeOfExtension(GlobalState owner, ExecutionOptions executionOptions, string extension)
    {
        if (string.IsNullOrEmpty(extension))
        {
            return null;
        }

        return Provider.TryGetContentType("file." + extension.TrimStart('.'), out string mimeType) ? mimeType : null;
    }

    /// <summary>
    /// A file name extension without its leading dot for a MIME type, such as "pdf" for
    /// "application/pdf": the subtype itself when it is an extension of the type, else the shortest
    /// extension of the type (the first in alphabetical order among equally short ones); null for an
    /// unknown or empty type.
    /// </summary>
    public static string GetExtensionForMimeType(GlobalState owner, ExecutionOptions executionOptions, string mimeType)
    {
        if (string.IsNullOrEmpty(mimeType))
        {
            return null;
        }

        string type = mimeType.Split(';')[0].Trim();
        string subtype = type.Substring(type.IndexOf('/') + 1);

        return Provider.Mappings
            .Where(mapping => string.Equals(mapping.Value, type, StringComparison.OrdinalIgnoreCase))
            .Select(mapping => mapping.Key.TrimStart('.'))
            .OrderBy(extension => string.Equals(extension, subtype, StringComparison.OrdinalIgnoreCase) ? 0 : 1)
            .ThenBy(extension => extension.Length)
            .ThenBy(extension => extension, StringComparer.Ordinal)
            .FirstOrDefault();
    }

    /// <summary>
    /// Whether a content type such as "text/html; charset=utf-8" holds text: the text types and the JSON, XML and
    /// JavaScript types (with their "+json" and "+xml" suffixes); null for no content type.
    /// </summary>
    public static bool? IsTextMimeType(GlobalState owner, ExecutionOptions executionOptions, string mimeType)
    {
        if (string.IsNullOrWhiteSpace(mimeType))
        {
            return null;
        }

        string type = mimeType.Split(';')[0].Trim().ToLowerInvariant();

        return type.StartsWith("text/", StringComparison.Ordinal)
            || type is "application/json" or "application/xml" or "application/javascript" or "application/x-www-form-urlencoded"
            || type.EndsWith("+json", StringComparison.Ordinal)
            || type.EndsWith("+xml", StringComparison.Ordinal);
    }
}
