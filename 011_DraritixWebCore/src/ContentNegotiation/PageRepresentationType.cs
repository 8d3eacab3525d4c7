namespace Draritix.Web.Core.ContentNegotiation;

/// <summary>
/// User-facing page representations.
/// </summary>
public enum PageRepresentationType
{
    /// <summary>
    /// Values are fixed numbers; Html is zero and so is the default representation.
    /// </summary>
    Html = 0,
    Markdown = 1,
    Text = 2,
    Json = 3,
    Xml = 4,
}
