// net48 polyfill: the HTTP status codes that .NET Framework's HttpStatusCode lacks, as static members of the enum
// (C# 14 extension members). They are not constants: a case label names the number itself under #if NETFRAMEWORK.
namespace System.Net;

internal static class HttpStatusCodePolyfill
{
    extension(HttpStatusCode)
    {
        /// <summary>422: the request is well-formed but cannot be processed.</summary>
        public static HttpStatusCode UnprocessableEntity => (HttpStatusCode)422;

        /// <summary>424: the request failed because a request it depended on failed.</summary>
        public static HttpStatusCode FailedDependency => (HttpStatusCode)424;

        /// <summary>429: too many requests in a given time.</summary>
        public static HttpStatusCode TooManyRequests => (HttpStatusCode)429;

        /// <summary>451: the resource is unavailable for legal reasons.</summary>
        public static HttpStatusCode UnavailableForLegalReasons => (HttpStatusCode)451;
    }
}
