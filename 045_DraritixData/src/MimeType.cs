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
}
