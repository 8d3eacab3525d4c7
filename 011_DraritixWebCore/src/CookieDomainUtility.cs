using System.Collections.Generic;
using System.Net;

namespace Draritix.Web.Core;

/// <summary>
/// Derives a cookie domain from a public registrable domain (eTLD+1)
/// so session cookies are shared across sibling subdomains.
/// </summary>
public static class CookieDomainUtility
{
  /// <summary>
  /// Returns the first suffix from <paramref name="registrableDomains"/> that the
  /// host matches; <c>null</c> if none matches or no suffix list was supplied.
  /// </summary>
  /// <param name="host">Host name of the current request.</param>
  /// <param name="registrableDomains">Candidate registrable domains (eTLD+1).</param>
  /// <returns>Cookie domain prefixed with '.', or <c>null</c> when none applies.</returns>
  public static string DeriveCookieDomain(string host, IEnumerable<string> registrableDomains)
  {
    // A null list means no shared domain, so the cookie stays bound to the request host.
    if (string.IsNullOrWhiteSpace(host) || registrableDomains is null)
    {
      return null;
    }

    // A trailing dot and letter case are removed so "App.Example.com." matches "example.com".
    string normalized = host.Trim().TrimEnd('.').ToLowerInvariant();
    // IP hosts, bracketed IPv6 included, cannot share cookies across subdomains, so they never get
    // a domain.
    if (normalized.Length == 0 || IPAddress.TryParse(normalized.Trim('[', ']'), out _))
    {
      return null;
    }

    foreach (string registrableDomain in registrableDomains)
    {
      if (string.IsNullOrWhiteSpace(registrableDomain))
      {
        continue;
      }

      string candidate = registrableDomain.Trim()
        .TrimStart('.')
        .TrimEnd('.')
        .ToLowerInvariant();

      if (candidate.Length == 0)
      {
        continue;
      }

      // Matching needs a dot boundary: "app.example.com" matches "example.com" but
      // "badexample.com" does not.
      if (string.Equals(normalized, candidate, System.StringComparison.Ordinal)
          || normalized.EndsWith("." + candidate, System.StringComparison.Ordinal))
      {
        // The first match in list order wins, so more specific domains must be listed first.
        return "." + candidate;
      }
    }

    return null;
  }

}
