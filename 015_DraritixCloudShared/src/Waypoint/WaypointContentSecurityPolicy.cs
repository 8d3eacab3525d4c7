using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Cloud.Shared.Waypoint;

/// <summary>
/// Extends a Content Security Policy so that it does not switch off Draritix Waypoint.
/// </summary>
public static class WaypointContentSecurityPolicy
{
  /// <summary>
  /// Directives Draritix Waypoint needs.
  /// </summary>
  public static readonly IReadOnlyList<string> Directives = new[]
  {
    "script-src",
    "style-src",
    "connect-src",
    "img-src",
  };

  /// <summary>
  /// A directive absent from the policy falls back on default-src, which is why the default is
  /// copied below.
  /// </summary>
  private const string DefaultSource = "default-src";
  private const string NoneToken = "'none'";

  /// <summary>
  /// Extend a policy with an origin for each relevant directive.
  /// </summary>
  /// <param name="policy">   Content Security Policy to extend. </param>
  /// <param name="source">   Origin of Draritix Waypoint. </param>
  /// <returns>The extended policy.</returns>
  public static string Extend(string? policy, string? source)
  {
    if (string.IsNullOrWhiteSpace(policy) || string.IsNullOrWhiteSpace(source))
    {
      // Returned unchanged, null included, so callers see the same value they passed.
      return policy!;
    }

    // Tokens are split on single spaces only; other white space between tokens stays part of a
    // token.
    var directives = policy
      .Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
      .Select(
        part => part
          .Split(' ', StringSplitOptions.RemoveEmptyEntries)
          .ToList())
      .Where(parts => parts.Count > 0)
      .ToList();

    var defaultSource = directives
      .FirstOrDefault(
        parts => string.Equals(parts[0], DefaultSource, StringComparison.OrdinalIgnoreCase));

    var changed = false;

    foreach (var name in Directives)
    {
      var directive = directives
        .FirstOrDefault(
          parts => string.Equals(parts[0], name, StringComparison.OrdinalIgnoreCase));

      if (directive == null)
      {
        if (defaultSource == null)
        {
          // No directive and no default-src means everything is allowed already, so nothing is
          // added.
          continue;
        }

        /*
        * Not stating the directive means it falls back on the default source; state it, starting
        * from that fall-back, or the addition would switch the default off for this directive as well.
        */

        directive = new List<string>
        {
          name,
        };

        directive.AddRange(defaultSource.Skip(1));

        directives.Add(directive);
        changed = true;
      }

      // Only adds the source once, so running twice over the same policy gives the same result.
      if (!directive.Skip(1).Any(token => string.Equals(token, source, StringComparison.OrdinalIgnoreCase)))
      {
        // 'none' cannot be combined with a source, so it is dropped once the origin is added.
        directive.RemoveAll(token => string.Equals(token, NoneToken, StringComparison.OrdinalIgnoreCase));

        directive.Add(source);
        changed = true;
      }
    }

    // An unchanged policy is returned as given, keeping its original spacing and separators.
    return changed
      ? string.Join("; ", directives.Select(parts => string.Join(' ', parts)))
      : policy;
  }
}
