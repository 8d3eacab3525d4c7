using System;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;


namespace Draritix.Data.Providers.Http
{
    /// <summary>
    /// A concrete high seniority http error category plus the family errors it received too.
    /// </summary>
    public enum HttpErrorFamily
    {
        /// <summary>
        /// <see cref="SocketException" />.
        /// </summary>
        SocketException,

        /// <summary>
        /// <see cref="IOException" />.
        /// </summary>
        IoException,

        /// <summary>
        /// HTTP 429.
        /// </summary>
        TooManyRequests,

        /// <summary>
        /// HTTP 500.
        /// </summary>
        InternalServerError,

        /// <summary>
        /// HTTP 503.
        /// </summary>
        ServerUnavailable,

        /// <summary>
        /// HTTP 502.
        /// </summary>
        BadGateway,

        /// <summary>
        /// HTTP 504.
        /// </summary>
        GatewayTimeout,

        /// <summary>
        /// HTTP 599.
        /// </summary>
        NetworkConnectTimeout,

        /// <summary>
        /// HTTP 590.
        /// </summary>
        Http590,

        /// <summary>
        /// HTTP 408.
        /// </summary>
        RequestTimeout,

        /// <summary>
        /// HTTP 403.
        /// </summary>
        Forbidden,

        /// <summary>
        /// HTTP 401.
        /// </summary>
        Unauthorized,

        /// <summary>
        /// HTTP 501.
        /// </summary>
        NotImplemented,

        /// <summary>
        /// HTTP 422.
        /// </summary>
        UnprocessableEntity,

        /// <summary>
        /// HTTP 404.
        /// </summary>
        NotFound,

        /// <summary>
        /// HTTP 400.
        /// </summary>
        BadRequest,

        /// <summary>
        /// HTTP other.
        /// </summary>
        BusinessLogicError,

        /// <summary>
        /// <see cref="OperationCanceledException" />.
        /// </summary>
        Timeout,

        /// <summary>
        /// <see cref="Exception" />.
        /// </summary>
        Unknown,

        /// <summary>
        /// <see cref="HttpRequestException" />.
        /// </summary>
        TransportFailure,
        
        /// <summary>
        /// JSON error.
        /// </summary>
        JsonException,

        /// <summary>
        /// Internet down during a download.
        /// </summary>
        InternetDownOnDownload,
        
        /// <summary>
        /// Name resolution failure.
        /// </summary>
        NameResolutionFailure,

        /// <summary>
        /// Other exception.
        /// </summary>
        OtherException,

    }
}
