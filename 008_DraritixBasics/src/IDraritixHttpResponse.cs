using System.Net;

namespace Draritix.Basics;

/// <summary>
/// Defines a possible response by an endpoint of a HTTP request.
/// </summary>
public interface IDraritixHttpResponse: IDisposable, IDraritixHttpAnswerFacts
{
    /// <summary>
    /// Status code of the HTTP response.
    /// </summary>
    HttpStatusCode StatusCode { get; }

    /// <summary>
    /// Status description of the HTTP response.
    /// </summary>
    String StatusDescription { get; }
    
    /// <summary>
    /// Returns the remote stream as an object.
    /// </summary>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    Stream GetResponseStream(GlobalState owner, ExecutionOptions executionOptions);
    
    /// <summary>
    /// Returns the remote stream as an object.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    Task<Stream> GetResponseStreamAsync(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Content type of the response.
    /// </summary>
    String ContentType { get; }

    /// <summary>
    /// Length of the response in bytes.
    /// </summary>
    Int64 ContentLength { get; }

    /// <summary>
    /// Supplied headers for the response; can be accessed in multiple ways.
    /// </summary>
    public IReadOnlyDictionary<String, String> Headers { get; }
    
    /// <summary>
    /// Cookies supplied with the response.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    CookieCollection GetCookies(GlobalState owner, ExecutionOptions executionOptions);
}
