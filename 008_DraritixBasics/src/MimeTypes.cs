namespace Draritix.Basics;

/// <summary>
/// MIME types of the content exchanged over HTTP.
/// </summary>
public static class MimeTypes
{
    /// <summary>
    /// JSON.
    /// </summary>
    public const string ApplicationJson = "application/json";
}
