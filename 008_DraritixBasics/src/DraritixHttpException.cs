using System;
using System.Net;
using System.Net.Http;
using System.Threading;

namespace Draritix.Basics;

/// <summary>
/// Thrown when an HTTP(S) request failed: transport failure, status code not accepted or request timeout.
///
/// For an HTTP error answer, <see cref="ResponsePayload"/> provides the received
/// status, headers and body.
/// </summary>
public class DraritixHttpException(
    string message,
    Exception innerException,
    HttpWebResponsePayload responsePayload,
    WebExceptionStatus? transportStatus) : Exception(message, innerException)
{
    /// <summary>
    /// The received status, headers and body. Null for transport failure before any determined answer.
    /// </summary>
    public HttpWebResponsePayload? ResponsePayload { get; } = responsePayload;

    /// <summary>
    /// The transport status. Null for an HTTP error answer.
    /// </summary>
    public WebExceptionStatus? TransportStatus { get; } = transportStatus;

    /// <summary>
    /// The received HTTP status code. Null for transport failure before any determined answer.
    /// </summary>
    public HttpStatusCode? StatusCode => ResponsePayload?.StatusCode;

    /// <summary>
    /// The received body, regardless of status and content type. Null before any received answer.
    /// </summary>
    public string? ResponseBody => ResponsePayload?.Payload;

    /// <summary>
    /// Classifies an exception as able to cause this exception into the transport status it corresponds to.
    /// </summary>
    public static WebExceptionStatus ClassifyTransportStatus(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Exception exception,
        CancellationToken runToken)
    {
        // Cancellation is checked first: a cancelled run token means the caller stopped the
        // request, and any other cancellation is taken as the request timeout.
        if (exception is OperationCanceledException)
        {
            return runToken.IsCancellationRequested
                ? WebExceptionStatus.RequestCanceled
                : WebExceptionStatus.Timeout;
        }

        // Protocol-level errors are searched through the whole chain before socket errors, so a
        // response ending early is reported as a closed connection even when a socket exception
        // lies deeper.
        for (var candidate = exception; candidate != null; candidate = candidate.InnerException)
        {
            if (candidate is HttpRequestException httpRequestException)
            {
                switch (httpRequestException.HttpRequestError)
                {
                    case HttpRequestError.ResponseEnded:
                        return WebExceptionStatus.ConnectionClosed;
                    case HttpRequestError.HttpProtocolError:
                    case HttpRequestError.InvalidResponse:
                        return WebExceptionStatus.ReceiveFailure;
                }
            }
        }

        // Authentication failures and socket errors are checked per level, so whichever appears
        // first in the chain decides.
        for (var candidate = exception; candidate != null; candidate = candidate.InnerException)
        {
            if (candidate is System.Security.Authentication.AuthenticationException)
            {
                return WebExceptionStatus.SecureChannelFailure;
            }

            if (candidate is System.Net.Sockets.SocketException socketException)
            {
                switch (socketException.SocketErrorCode)
                {
                    case System.Net.Sockets.SocketError.HostNotFound:
                    case System.Net.Sockets.SocketError.TryAgain:
                    case System.Net.Sockets.SocketError.NoData:
                        return WebExceptionStatus.NameResolutionFailure;
                    case System.Net.Sockets.SocketError.TimedOut:
                        return WebExceptionStatus.Timeout;
                    case System.Net.Sockets.SocketError.ConnectionReset:
                    case System.Net.Sockets.SocketError.ConnectionAborted:
                    case System.Net.Sockets.SocketError.NetworkReset:
                    case System.Net.Sockets.SocketError.Shutdown:
                        return WebExceptionStatus.ConnectionClosed;
                }

                // Any other socket error counts as a failed connect.
                return WebExceptionStatus.ConnectFailure;
            }
        }

        // An exception chain with no recognized cause is also reported as a failed connect.
        return WebExceptionStatus.ConnectFailure;
    }
}
