namespace Draritix.Data.Providers.Http;

/// <summary>
/// Families of errors occurring on HTTP requests.
/// </summary>
public enum HttpErrorFamily
{
    /// <summary>
    /// Values are implicit and count from 0 in declaration order. Inserting a member mid-list
    /// shifts every later number.
    /// </summary>
    SocketException,
    IoException,
    TooManyRequests,
    InternalServerError,
    ServerUnavailable,
    BadGateway,
    GatewayTimeout,
    NetworkConnectTimeout,
    Http590,
    RequestTimeout,
    Forbidden,
    Unauthorized,
    NotImplemented,
    UnprocessableEntity,
    NotFound,
    BadRequest,
    BusinessLogicError,
    Timeout,
    Unknown,
    TransportFailure,
    JsonException,
    InternetDownOnDownload,
    NameResolutionFailure,
    OtherException,
}

/// <summary>
/// Kinds of failures occurring on HTTP requests.
/// </summary>
public enum HttpFailureKind
{
    Socket,
    Io,
    ApiOverload,
    Transport,
    Json,
    Other,
}
