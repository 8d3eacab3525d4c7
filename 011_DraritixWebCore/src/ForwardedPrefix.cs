using System;
using System.Linq;
using System.Net;
using System.Security.Principal;

using Draritix.Basics;

using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;


namespace Draritix.Web.Core;

/// <summary>
/// Resolves the path prefix which some configurations add to the public URL of the application,
/// such as for '/path'.
///
/// The prefix is not applied to the base path of the application, which the ASP.NET Core page and
/// controller routing relies on. The prefix is only made available to callers.
///
/// The prefix of a request arrives as the 'X-Forwarded-Prefix' HTTP request header, which is only
/// believed when the request passed a proxy with its forwarded headers configured.
/// </summary>
public static class ForwardedPrefix
{
  /// <summary>
  /// The 'X-Forwarded-Prefix' HTTP request header.
  /// </summary>
  public const string HeaderName = "X-Forwarded-Prefix";

  /// <summary>
  /// The longest prefix which is accepted; anything longer is not a path prefix.
  /// </summary>
  public const int MaximumLength = 1024;

  /// <summary>
  /// Tries to resolve the trusted path prefix, as the request carries it.
  ///
  /// The prefix is accepted only when the request passed a trusted proxy, as the outcomes of
  /// 'ForwardedHeadersMiddleware' signal. Without the forwarded header processing, a request could
  /// otherwise forge the prefix itself.
  /// </summary>
  /// <param name="owner">Global state of the request.</param>
  /// <param name="executionOptions">Execution options</param>
  /// <param name="httpContext">Context of the request.</param>
  /// <param name="prefix">Trusted and normalised path prefix, when resolved.</param>
  /// <returns>Whether a trusted path prefix is contained in the request.</returns>
  public static bool TryGetTrustedPrefix(
    GlobalState owner
    , ExecutionOptions executionOptions
    , HttpContext httpContext
    , out string prefix
    )
  {
    // The prefix stays null on every path that returns false.
    prefix = null;

    var httpRequest = httpContext.Request;

    if (!httpRequest.Headers.TryGetValue(HeaderName, out var prefixStringValues))
    {
      return false;
    }

    // The prefix is only believed when the request passed a trusted proxy, for which 'X-Forwarded-For'
    // was overridden.
    //
    // The 'ForwardedHeadersMiddleware' is the source of the truth; it sets the original-for header name
    // when it processed forwarded headers of a trusted proxy.
    //
    //   https://github.com/dotnet/aspnetcore/blob/main/src/Middleware/HttpOverrides/src/ForwardedHeadersMiddleware.cs
    //
    // Heavy resolution contracted out to the 'ForwardedHeadersMiddleware'.
    //
    var forwardedHeadersOptions =
      httpContext.RequestServices?.GetService<IOptions<ForwardedHeadersOptions>>()?.Value;

    var originalForHeaderName =
      forwardedHeadersOptions?.OriginalForHeaderName
      ?? ForwardedHeadersDefaults.XOriginalForHeaderName;

    // The original-for header is taken as proof that a trusted proxy passed the request only when it
    // names a known proxy: the forwarded headers middleware writes it with the address of the proxy
    // it trusted, while a client can send it itself with any address.
    if (!httpRequest.Headers.TryGetValue(originalForHeaderName, out var originalForStringValues)
        || !IsKnownProxy(forwardedHeadersOptions, originalForStringValues.ToString()))
    {
      DraritixTrace.WriteLine(owner, executionOptions
        , $"Header '{HeaderName}' ignored, since the request did not pass a trusted proxy."
        , "itgencnu013"
        , LoggingLevel.Debug
        );

      return false;
    }

    var prefixText = prefixStringValues.ToString();

    // Each proxy appends its own entry.
    var lastCommaIndex =
      prefixText.LastIndexOf(','); // comma as sub-delimiter: https://www.rfc-editor.org/rfc/rfc3986#section-2.2

    var rawPrefix =
      lastCommaIndex < 0
        ? prefixText
        : prefixText.Substring(lastCommaIndex + 1);

    if (!TryNormalisePrefix(rawPrefix, out prefix))
    {
      // The value is shortened to 200 characters, so a long header does not flood the log.
      string rawPrefixAsShortStringValues = rawPrefix.CutOutWithEllipsis(200);

      DraritixTrace.WriteLine(owner, executionOptions
        , $"Header '{HeaderName}' with value '{rawPrefixAsShortStringValues}' ignored, since it is not a path."
        , "itgencnu014"
        , LoggingLevel.Warning
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , rawPrefixAsShortStringValues
        );

      return false;
    }

    return true;
  }

  /// <summary>
  /// Whether the original-for value names a proxy which the forwarded headers middleware trusts, as it
  /// checks the address: a known proxy or an address in a known network, also in its IPv4 form.
  /// </summary>
  private static bool IsKnownProxy(ForwardedHeadersOptions options, string originalFor)
  {
    if (options == null
        || !options.ForwardedHeaders.HasFlag(ForwardedHeaders.XForwardedFor)
        || !IPEndPoint.TryParse(originalFor, out var endPoint))
    {
      return false;
    }

    bool IsKnown(IPAddress address) =>
      options.KnownProxies.Contains(address) || options.KnownIPNetworks.Any(network => network.Contains(address));

    return IsKnown(endPoint.Address) || (endPoint.Address.IsIPv4MappedToIPv6 && IsKnown(endPoint.Address.MapToIPv4()));
  }

  /// <summary>
  /// Normalises a raw path prefix: a path starting at the application root, free of URL delimiters
  /// and of scripting delimiters, without a trailing slash; the root itself is the empty prefix.
  ///
  /// The prefix may end up in HTML served to a client's browser, so that it also has to be free of
  /// characters which would allow to break out of an attribute; a '"' for instance allows to set
  /// any attribute through it.
  /// </summary>
  /// <returns>When the prefix is a path which is free of such delimiters.</returns>
  public static bool TryNormalisePrefix(
    string value
    , out string prefix
    )
  {
    prefix = null;

    var trimmed = (value ?? string.Empty).Trim();

    // Length is checked after trimming: 1024 characters are accepted, 1025 are not.
    if (trimmed.Length > MaximumLength)
    {
      return false;
    }

    // An empty value passes and becomes the empty prefix of the root.
    if (trimmed.Length > 0)
    {
      // A value starting with '//' would read as a protocol-relative URL naming another host, so
      // it is refused.
      if (trimmed[0] != '/' || trimmed.StartsWith("//", StringComparison.Ordinal))
      {
        return false;
      }
    }

    foreach (var character in trimmed)
    {
      // Everything up to and including the space covers the control characters, and 127 and above
      // covers DEL and all non-ASCII characters.
      if (character <= ' ' || character >= 127 // Whitespace, non-ASCII and DEL: http://tools.ietf.org/html/rfc3986#section-2.1
          || "?#\\\"<>^`{|}".IndexOf(character) >= 0 // URL and scripting delimiters, which have to be encoded inside a path: https://www.rfc-editor.org/rfc/rfc3986#section-2.4
         )
      {
        return false;
      }
    }

    // All trailing slashes go: '/app/' gives '/app', '/a//' gives '/a' and '/' gives the empty
    // prefix.
    prefix = trimmed.TrimEnd('/');

    return true;
  }
}
