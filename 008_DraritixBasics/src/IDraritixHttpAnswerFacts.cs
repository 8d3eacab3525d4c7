namespace Draritix.Basics;

/// <summary>
/// Defines general facts of a HTTP answer.
/// </summary>
public interface IDraritixHttpAnswerFacts
{
    /// <summary>
    /// The URI of the resource.
    /// </summary>
    Uri ResponseUri { get; }

    /// <summary>
    /// Retrieves a supplied response HTTP header from the HTTP response.
    /// </summary>
    /// <param name="name">Name of the header.</param>
    /// <returns>Value of HTTP header with specified name.</returns>
    public String GetResponseHeader(String name);
}
