using System.Net;
using System.Net.Security;
using System.Threading;

namespace Draritix.Basics;

/// <summary>
/// Defines the expectations set for a call to a an HTTP endpoint (=response).
/// </summary>
public interface IDraritixHttpRequest
{
    /// <summary>
    /// The URI of the request.
    /// </summary>
    Uri RequestUri { get; }
    
    /// <summary>
    /// HTTP method used for the websRequest; e.g. "GET", "POST", "PUT", or "DELETE".
    /// </summary>
    /// <value>Any HTTP verb, optional to override. Default is "GET".</value>
    String Method { get; set; }

    /// <summary>
    /// HTTP content type for data to be sent with the request.
    /// </summary>
    String ContentType { get; set; }

    /// <summary>
    /// HTTP content length of data to be sent with the request.
    /// </summary>
    Int64 ContentLength { get; set; }
    
    /// <summary>
    /// HTTP user-agent string to be sent with the request.
    /// </summary>
    String UserAgent { get; set; }
    
    /// <summary>
    /// HTTP referer string to be sent with the request.
    /// </summary>
    String Referer { get; set; }

    /// <summary>
    /// Supplied headers for the request.
    /// </summary>
    WebHeaderCollection Headers { get; }
    
    /// <summary>
    /// Timeout (ms) before the request times out.
    /// </summary>
    /// <value>The time-out value in milliseconds. The default value is 100,000 milliseconds (100 seconds).</value>
    Int32 Timeout { get; set; }
    
    /// <summary>
    /// Supplied cookies for the request.
    /// </summary>
    CookieContainer CookieContainer { get; set; }
    
    /// <summary>
    /// Cancellation Token.
    /// </summary>
    CancellationToken CancellationToken { get; set; }
    
    /// <summary>
    /// Maximum number of automatic redirections.
    /// </summary>
    /// <value>The maximum number of redirections that the request follows.</value>
    Int32 MaximumAutomaticRedirections { get; set; }
    
    /// <summary>
    /// Supplied callback to verify a TLS/SSL certificate.
    /// </summary>
    RemoteCertificateValidationCallback ServerCertificateValidationCallback { get; set; }
    
    /// <summary>
    /// Read write timeout.
    /// </summary>
    Int32 ReadWriteTimeout { get; set; }

    /// <summary>
    /// Opens a stream as base to send the request.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    public Stream GetRequestStream(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Returns the response supplied as a readable result.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    /// <exception cref="WebException">HTTP error.</exception>
    public IDraritixHttpResponse GetResponse(GlobalState owner, ExecutionOptions executionOptions);
    
    /// <summary>
    /// Returns the response supplied as a readable result.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    /// <exception cref="WebException">HTTP error.</exception>
    public Task<IDraritixHttpResponse> GetResponseAsync(GlobalState owner, ExecutionOptions executionOptions);
}
