using System;
using System.Text.RegularExpressions;

using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core
{
/// <summary>
/// Table of the urls of later releases that a process withdraws from again.
///
/// Every line binds a method and a url pattern to the release that answers it. A pattern is a url
/// where every expression between braces stands for a single path segment, so it matches the url
/// of an actual request and the url copied out of its error page, which carries the value in its
/// place.
/// </summary>
public sealed class LaterReleaseRouteTable
{
  private readonly (string Method, Regex Pattern, string Release)[] _routes;

  /// <summary>
  /// Creates table from the lines of method, url pattern and release, of which the first matching
  /// one wins.
  /// </summary>
  public LaterReleaseRouteTable(params (string Method, string UrlPattern, string Release)[] routes)
  {
    _routes = new (string Method, Regex Pattern, string Release)[routes.Length];

    for (int i = 0; i < routes.Length; i++)
    {
      (string method, string urlPattern, string release) = routes[i];

      // Escape turns "{" into "\{" but leaves "}" as is, so the pattern looks for a backslash
      // brace; each braced expression becomes one segment of at least one character that holds no
      // slash.
      string asPrefix = Regex.Replace(Regex.Escape(urlPattern), @"\\{[^}]*\}", "[^/]+");

      // Anchored at both ends, so a longer url does not match its prefix; one trailing slash is
      // allowed, and case is ignored in the url.
      _routes[i] = (method, new Regex("^" + asPrefix + "/?$", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase), release);
    }
  }

  public bool IsEmpty => _routes.Length == 0;

  /// <summary>
  /// Determines the later release that a request belongs to, if any does.
  /// </summary>
  public bool TryGetRelease(HttpRequest request, out string? release)
  {
    // A request without a path is tried as the empty url, which no pattern of at least one
    // character matches.
    string url = request.Path.Value ?? string.Empty;

    foreach ((string method, Regex pattern, string candidate) in _routes)
    {
      // The method is compared without regard to case, so "get" matches a line of "GET"; lines are
      // tried in their order and the first match wins.
      if (string.Equals(method, request.Method, StringComparison.OrdinalIgnoreCase) && pattern.IsMatch(url))
      {
        release = candidate;
        return true;
      }
    }

    release = null;
    return false;
  }
}
}
