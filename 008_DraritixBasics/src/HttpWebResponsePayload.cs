using System.Net;

namespace Draritix.Basics;

/// <summary>
/// A received HTTP answer: status, headers and body as text, kept after the answer itself has been
/// disposed.
/// </summary>
public class HttpWebResponsePayload
{
    public HttpWebResponsePayload(HttpStatusCode statusCode, string? statusDescription, string? method, Uri? responseUri, WebHeaderCollection? headers, string? payload)
    {
        StatusCode = statusCode;
        StatusDescription = statusDescription;
        Method = method;
        ResponseUri = responseUri;
        Headers = headers ?? new WebHeaderCollection();
        Payload = payload;
    }

    /// <summary>
    /// HTTP status code of the answer.
    /// </summary>
    public HttpStatusCode StatusCode { get; }

    /// <summary>
    /// Reason phrase of the status.
    /// </summary>
    public string? StatusDescription { get; }

    /// <summary>
    /// HTTP method of the request answered.
    /// </summary>
    public string? Method { get; }

    /// <summary>
    /// Address that answered, after redirections.
    /// </summary>
    public Uri? ResponseUri { get; }

    /// <summary>
    /// Headers of the answer, content headers included.
    /// </summary>
    public WebHeaderCollection Headers { get; }

    /// <summary>
    /// The headers of the answer by name, in any case.
    /// </summary>
    public IReadOnlyDictionary<string, string> ResponseHeaders => Headers.AllKeys
        .Where(name => name != null)
        .ToDictionary(name => name!, name => Headers[name], StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Body of the answer as text; null when it could not be read.
    /// </summary>
    public string? Payload { get; }

    /// <summary>
    /// Value of a header of the answer; null when absent.
    /// </summary>
    public string? GetResponseHeader(string name)
    {
        return Headers[name];
    }

    public override string ToString() => $"HTTP {(int)StatusCode} {StatusDescription}";
}
