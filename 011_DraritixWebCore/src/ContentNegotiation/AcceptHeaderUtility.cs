using System.Collections.Generic;
using Microsoft.Extensions.Primitives;
using Microsoft.Net.Http.Headers;

namespace Draritix.Web.Core.ContentNegotiation
{
  /// <summary>
  /// Helpers for evaluating the HTTP <c>Accept</c> request header (RFC 7231 section 5.3.2).
  ///
  /// Each request carries an <c>Accept</c> header listing the media types the client is willing
  /// to process. This utility inspects that header so the server can make two important
  /// decisions about the response:
  ///
  /// 1. <b>Honor the client's preferred media type</b> when the client explicitly asks for
  ///    one via <c>Accept</c>. This is a first-class content-negotiation feature that does NOT
  ///    depend on any per-controller knowledge.
  ///
  /// 2. <b>Reject the request with HTTP 406 Not Acceptable</b> when the client asked for
  ///    media types that the server cannot produce.
  /// </summary>
  public static class AcceptHeaderUtility
  {

    /// <summary>
    /// Returns the media type of the highest-quality <c>Accept</c> header value, or
    /// <c>null</c> if none is available.
    /// </summary>
    public static string GetPreferredMediaType(string accept)
    {
      var accepted = ParseOrNull(accept);

      if (accepted is null)
      {
        return null;
      }

      MediaTypeHeaderValue best     = null;

      foreach (var candidate in accepted)
      {
        // A value with no q parameter counts as 1.0. For example, "text/html,
        // application/json;q=0.9" gives text/html at 1.0.
        double quality = candidate.Quality ?? 1.0;

        if (quality <= 0)
        {
          // q=0 means the client explicitly does NOT want this media type.
          continue;
        }

        if (best is null)
        {
          best = candidate;
          continue;
        }

        double bestQuality = best.Quality ?? 1.0;

        // A tie on quality goes to the more specific range. Among equal quality and specificity,
        // the first listed wins, because only a strictly greater value replaces the current best.
        if (quality > bestQuality
         || (quality == bestQuality && SpecificityOf(candidate) > SpecificityOf(best)))
        {
          best = candidate;
        }
      }

      return best?.MediaType.Value;
    }

    /// <summary>
    /// Determines whether the <paramref name="accept"/> header permits a response with the
    /// specified content type.
    /// </summary>
    public static bool? IsAcceptable(string accept, string contentType)
    {
      // A blank content type gives null, meaning undecided, which is distinct from false, meaning
      // refused.
      if (string.IsNullOrWhiteSpace(contentType))
      {
        return null;
      }

      var accepted = ParseOrNull(accept);

      // A missing, blank or unparseable Accept header accepts everything.
      if (accepted is null)
      {
        return true;
      }

      MediaTypeHeaderValue produced;

      if (!MediaTypeHeaderValue.TryParse(new StringSegment(contentType), out produced))
      {
        return false;
      }

      MediaTypeHeaderValue match = null;

      foreach (var candidate in accepted)
      {
        if (!Matches(candidate, produced))
        {
          continue;
        }

        if (match is null || SpecificityOf(candidate) > SpecificityOf(match))
        {
          match = candidate;
        }
      }

      if (match is null)
      {
        return false;
      }

      return match.Quality.GetValueOrDefault(1.0) > 0;
    }

    /// <summary>
    /// Returns the media type from <paramref name="offered"/> that best matches the
    /// <c>Accept</c> header, or <paramref name="defaultMediaType"/> when no header is given.
    /// </summary>
    public static string Choose(string                  accept,
                                IReadOnlyList<string>   offered,
                                string                  defaultMediaType)
    {
      var accepted = ParseOrNull(accept);

      if (accepted is null)
      {
        return defaultMediaType;
      }

      string best            = null;
      double bestQuality     = 0.0;

      foreach (var contentType in offered)
      {
        MediaTypeHeaderValue produced;

        if (!MediaTypeHeaderValue.TryParse(new StringSegment(contentType), out produced))
        {
          continue;
        }

        MediaTypeHeaderValue match = null;

        foreach (var candidate in accepted)
        {
          if (!Matches(candidate, produced))
          {
            continue;
          }

          if (match is null || SpecificityOf(candidate) > SpecificityOf(match))
          {
            match = candidate;
          }
        }

        // An offered type that no range matches is given quality 0, so it is skipped.
        double quality = match is null ? 0.0 : match.Quality ?? 1.0;

        if (quality <= 0)
        {
          continue;
        }

        // On a quality tie the default media type wins; otherwise the earlier offered type is
        // kept. The result is null when every offered type is refused or cannot be parsed.
        if (best is null || quality  > bestQuality
         || (quality == bestQuality && string.Equals(contentType, defaultMediaType, System.StringComparison.OrdinalIgnoreCase)))
        {
          best        = contentType;
          bestQuality = quality;
        }
      }

      return best;
    }

    private static IList<MediaTypeHeaderValue> ParseOrNull(string accept)
    {
      // Null and whitespace-only headers are treated the same as an absent header.
      if (string.IsNullOrWhiteSpace(accept))
      {
        return null;
      }

      IList<MediaTypeHeaderValue> parsed;

      // An unparseable header, or one that yields no entries, becomes null, so callers treat it
      // like a missing header.
      if (!MediaTypeHeaderValue.TryParseList(new[] { accept }, out parsed)
       || parsed is null
       || parsed.Count == 0)
      {
        return null;
      }

      return parsed;
    }

    private static bool Matches(MediaTypeHeaderValue candidate, MediaTypeHeaderValue produced)
    {
      if (candidate.MatchesAllTypes)
      {
        return true;
      }

      if (!string.Equals(candidate.Type.Value, produced.Type.Value, System.StringComparison.OrdinalIgnoreCase))
      {
        return false;
      }

      if (candidate.MatchesAllSubTypes)
      {
        return true;
      }

      return string.Equals(candidate.SubType.Value, produced.SubType.Value,
                           System.StringComparison.OrdinalIgnoreCase);
    }

    private static int SpecificityOf(MediaTypeHeaderValue value)
    {
      if (value.MatchesAllTypes)
      {
        return 0;
      }

      return value.MatchesAllSubTypes ? 1 : 2;
    }
  }
}
