// net48 polyfill: System.Net.Http.HttpRequestError (.NET 8), which DraritixHttpException reads from a request exception.
namespace System.Net.Http;

/// <summary>
/// The kind of error of an HTTP request (.NET 8).
/// </summary>
internal enum HttpRequestError
{
    Unknown = 0,
    NameResolutionError,
    ConnectionError,
    SecureConnectionError,
    HttpProtocolError,
    ExtendedConnectNotSupported,
    VersionNegotiationError,
    UserAuthenticationError,
    ProxyTunnelError,
    InvalidResponse,
    ResponseEnded,
    ConfigurationLimitExceeded,
}
