/*
 * Turns one request's signals and the tracked counts for its client address, cluster and browser
 * family into a bitmask of reason codes, and then into a score. FindReasons first sets a bit for
 * the user-agent family. For claimed browsers only, it then runs the client-hint, fetch-metadata,
 * encoding, header and per-address asset and cookie checks. For every request it then checks
 * datacenter ASN, rate, paths, 4xx share, cluster surge, crawler, signature and forwarding. Score
 * adds the weights of the set bits and clamps the result, and no method keeps state between calls.
 */
using System.Runtime.CompilerServices;

namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// Combines the behaviour signals into a score from 1 (automated) to 99 (human) and the reason codes
/// behind it.
/// </summary>
public static class BotScorer
{
  private const int minimumSecChUaChromeVersion = 90;

  private const int minimumChromiumMajorVersionWithSecFetch = 80;

  private const int firefoxMajorWithSecFetch = 90;

  private const int safariMajorWithSecFetch = 17;

  private const int chromiumMajorWithZstd = 123;

  private const int firefoxMajorWithZstd = 126;

  private const int chromiumMajorWithBrotliHttps = 51;

  private const int firefoxMajorWithBrotliHttps = 44;

  private const int safariMajorWithBrotli = 11;

  /// <summary>
  /// Derives the score and the reason codes of <paramref name="input"/>.
  /// </summary>
  /// <param name="input">
  /// Signals of the request and state summarised of its client address, its cluster and its browser family.
  /// </param>
  /// <param name="config">
  /// Settings; weights take precedence over the built-in ones.
  /// </param>
  /// <param name="weights">
  /// Weights per reason code, indexed by bit.
  /// </param>
  public static BotScoreResult Score(in BotScoreInput input, BotScoringConfig config, int[] weights)
  {
    ulong reasons = FindReasons(input, config);

    int penalty = 0;

    // Only bits that have an entry in weights can lower the score, so a reason with no weight is
    // traced in the mask but costs nothing.
    for (int i = 0; i < weights.Length; i++)
    {
      if ((reasons & (1UL << i)) != 0)
      {
        penalty += weights[i];
      }
    }

    // Weights 30 and 50 give 99 - 80 = 19, while a penalty of 120 gives -21 and is clamped to 1;
    // negative weights cannot lift the score above 99.
    return new(Math.Clamp(99 - penalty, 1, 99), reasons);
  }

  /// <summary>
  /// Derives the reason codes of <paramref name="input"/>; the code groups are read separately.
  /// </summary>
  public static ulong FindReasons(in BotScoreInput input, BotScoringConfig config)
  {
    RequestSignals signals = input.Signals;
    UserAgentInfo ua       = signals.UserAgent;
    BotScoringThresholds thresholds = config.Thresholds;
    ulong reasons          = 0;

    // Any family not listed here adds no reason in this switch.
    switch (ua.Family)
    {
      case UserAgentFamily.None:
      {
        reasons |= Reason("NO_USER_AGENT");

        break;
      }

      case UserAgentFamily.Library:
      {
        reasons |= Reason("LIBRARY_UA");

        break;
      }

      case UserAgentFamily.Bot:
      {
        reasons |= Reason("BOT_UA");

        break;
      }

      case UserAgentFamily.HeadlessChrome:
      {
        reasons |= Reason("HEADLESS_UA");

        break;
      }
    }

    // These header and behaviour checks run only when the user agent claims to be a browser, so
    // library and bot agents are not judged on them.
    if (ua.IsBrowser)
    {
      reasons |= ClientHintReasons(signals, ua);
      reasons |= FetchMetadataReasons(signals, ua);
      reasons |= EncodingReasons(signals, ua);

      if (!signals.HasAcceptLanguage)
      {
        reasons |= Reason("NO_ACCEPT_LANGUAGE");
      }

      if (!signals.HasAccept)
      {
        reasons |= Reason("NO_ACCEPT");
      }

      if (signals.SecHeaderCapitalised)
      {
        reasons |= Reason("HEADER_CASE_MISMATCH");
      }

      // With FamilyCount 2000 and share 0.005 the limit is 10, so a fingerprint seen 9 times is
      // rare; below 1000 family requests or before warm-up, nothing is rare.
      if (input.IsWarmedUp
          && input.FamilyCount >= config.RareFingerprintMinObservations
          && input.FingerprintCount < config.RareFingerprintShare * input.FamilyCount)
      {
        reasons |= Reason("RARE_HEADER_FP");
      }

      // Needs an exact zero, so a single asset request from the address clears both this reason
      // and its threshold.
      if (input.Ip60.Pages >= thresholds.IpPagesWithoutAssets && input.Ip60.Assets == 0)
      {
        reasons |= Reason("IP_NO_ASSETS");
      }

      if (input.Ip60.Requests >= thresholds.IpRequestsWithoutCookies && input.Ip60.WithCookie == 0)
      {
        reasons |= Reason("IP_NO_COOKIES");
      }
    }

    if (input.Asn.Kind == AsnKind.Datacenter)
    {
      reasons |= Reason("DC_ASN");

      if (ua.IsBrowser)
      {
        reasons |= Reason("DC_ASN_BROWSER_UA");
      }
    }

    double rate   = input.Ip10.RequestsPerSecond;

    // The else makes the two rate reasons exclusive: with limits 5 and 20, a rate of 25 gives only
    // IP_RATE_VERY_HIGH.
    if (rate > thresholds.IpRequestsPerSecondVeryHigh)
    {
      reasons |= Reason("IP_RATE_VERY_HIGH");
    }
    else if (rate > thresholds.IpRequestsPerSecondHigh)
    {
      reasons |= Reason("IP_RATE_HIGH");
    }

    if (input.Ip60.UniquePaths > thresholds.IpUniquePathsHigh)
    {
      reasons |= Reason("IP_MANY_PATHS");
    }

    // The 4xx share is judged only once the address has sent enough requests for it to mean
    // something.
    if (input.Ip60.Requests >= thresholds.IpMinRequestsFor4xxShare)
    {
      if (input.Ip60.Share4xx > thresholds.Ip4xxShareHigh)
      {
        reasons |= Reason("IP_HIGH_4XX");
      }
    }

    // A NaN baseline means none exists yet. The baseline is floored at 1, so with ratio 5 and
    // baseline 20 a cluster needs more than 100 requests, and always at least
    // ClusterSurgeMinRequests.
    if (input.IsWarmedUp
        && input.Cluster10.Requests >= thresholds.ClusterSurgeMinRequests
        && !double.IsNaN(input.ClusterBaseline)
        && input.Cluster10.Requests > thresholds.ClusterSurgeRatio * Math.Max(input.ClusterBaseline, 1.0))
    {
      reasons |= Reason("CLUSTER_SURGE");
    }

    // This only sets a bit; its weight decides whether a verified crawler changes the score.
    if (input.Crawler != null)
    {
      reasons |= Reason("VERIFIED_CRAWLER");
    }

    if (signals.HasSignatureAgent)
    {
      reasons |= Reason("SIGNED_AGENT");
    }

    if (signals.HasUnappliedForwardedFor)
    {
      reasons |= Reason("UNTRUSTED_FORWARDING");
    }

    return reasons;
  }

  private static ulong ClientHintReasons(RequestSignals signals, UserAgentInfo ua)
  {
    ulong reasons = 0;

    // Chromium 90 and later must send Sec-CH-UA, and a SecChUaMajor of 0 skips the version
    // comparison. Older Chromium that sends the header is not flagged, because the else branch
    // needs a non-Chromium agent.
    if (ua.IsChromium && ua.Major >= minimumSecChUaChromeVersion)
    {
      if (!signals.HasSecChUa)
      {
        reasons |= Reason("SECCHUA_MISSING");
      }
      else if (signals.SecChUaMajor > 0 && signals.SecChUaMajor != ua.Major)
      {
        reasons |= Reason("SECCHUA_UA_MISMATCH");
      }
    }
    else if (signals.HasSecChUa && !ua.IsChromium)
    {
      reasons |= Reason("SECCHUA_UNEXPECTED");
    }

    // Platforms are compared only when both are known, so an unrecognised value on either side
    // never mismatches.
    if (signals.HasSecChUaPlatform
        && signals.SecChUaPlatform != UserAgentOs.Unknown
        && ua.Os != UserAgentOs.Unknown
        && signals.SecChUaPlatform != ua.Os)
    {
      reasons |= Reason("PLATFORM_UA_MISMATCH");
    }

    return reasons;
  }

  private static ulong FetchMetadataReasons(RequestSignals signals, UserAgentInfo ua)
  {
    // On a WebKit-only engine, every family except Safari is taken to support fetch metadata, and
    // Safari does from 17. Elsewhere Firefox does from 90 and every other family from 80.
    bool supportsSecFetch =
      ua.EngineIsWebKitOnly
        ? ua.Family != UserAgentFamily.Safari || ua.Major >= safariMajorWithSecFetch
        : ua.Family switch
          {
            UserAgentFamily.Firefox => ua.Major >= firefoxMajorWithSecFetch,

            _                       => ua.Major >= minimumChromiumMajorVersionWithSecFetch
          };

    // When all four headers are absent, the reason depends only on expected support and a known
    // major version, and the consistency checks below are skipped.
    if (signals.SecFetchSite == null && signals.SecFetchMode == null && signals.SecFetchDest == null
        && !signals.HasSecFetchUser)
    {
      return supportsSecFetch && ua.Major > 0 ? Reason("SECFETCH_MISSING") : 0;
    }

    ulong reasons            = 0;

    bool navigationExpected  = signals.SecFetchMode == "navigate";

    // A missing Sec-Fetch-Dest counts as document-like, so a navigation without it is not
    // inconsistent.
    bool documentDestination = signals.SecFetchDest
                                 is null
                                 or "document"
                                 or "embed"
                                 or "frame"
                                 or "iframe"
                                 or "object";

    // Four contradictions are flagged: a navigation to a non-document destination, a document that
    // is not accepted as HTML, a navigation to an API path, and Sec-Fetch-User outside a
    // navigation.
    if ((navigationExpected && !documentDestination)
          || (signals.SecFetchDest == "document" && signals.HasAccept && !signals.AcceptsHtml)
          || (navigationExpected && signals.ResourceKind == RequestResourceKind.Api)
          || (signals.HasSecFetchUser && !navigationExpected))
    {
      reasons |= Reason("SECFETCH_INCONSISTENT");
    }

    string expectedOrder =
      ua.Family == UserAgentFamily.Firefox && !ua.EngineIsWebKitOnly
        ? "dmsu"
        : "smud";

    // Fewer than two letters carry no order. With "smud", the order "sd" passes and "ds" fails.
    if (signals.SecFetchOrder.Length >= 2
          && !IsLetterSubsequence(signals.SecFetchOrder, expectedOrder))
    {
      reasons |= Reason("SECFETCH_ORDER_MISMATCH");
    }

    return reasons;
  }

  private static ulong EncodingReasons(RequestSignals signals, UserAgentInfo ua)
  {
    // An unknown major version gives no basis for the expected encodings, so nothing is flagged.
    if (ua.Major == 0)
    {
      return 0;
    }

    AcceptEncodings supported = AcceptEncodings.None;

    // For Chromium 130 the expected set is gzip, br and zstd, and for Chromium 50 it is gzip
    // alone.
    if (ua.IsChromium)
    {
      supported |= (ua.Major >= chromiumMajorWithBrotliHttps
                      ? (AcceptEncodings.Gzip | AcceptEncodings.Br)
                      : AcceptEncodings.Gzip)
                   | (ua.Major >= chromiumMajorWithZstd
                        ? AcceptEncodings.Zstd
                        : AcceptEncodings.None);
    }
    else if (ua.Family == UserAgentFamily.Firefox && !ua.EngineIsWebKitOnly)
    {
      supported |= (ua.Major >= firefoxMajorWithBrotliHttps
                      ? (AcceptEncodings.Gzip | AcceptEncodings.Br)
                      : AcceptEncodings.Gzip)
                   | (ua.Major >= firefoxMajorWithZstd
                        ? AcceptEncodings.Zstd
                        : AcceptEncodings.None);
    }
    else if (ua.Family == UserAgentFamily.Safari)
    {
      supported |= ua.Major >= safariMajorWithBrotli ? (AcceptEncodings.Gzip | AcceptEncodings.Br) : AcceptEncodings.Gzip;
    }
    else
    {
      supported |= AcceptEncodings.Gzip;
    }

    // Every expected encoding must be advertised, but extra ones are allowed.
    if ((signals.AcceptEncoding & supported) != supported)
    {
      return Reason("ACCEPT_ENCODING_MISMATCH");
    }

    return 0;
  }

  /// <summary>
  /// Whether <paramref name="candidate"/> contains the letters of <paramref name="pattern"/> in the
  /// same order.
  /// </summary>
  private static bool IsLetterSubsequence(string candidate, string pattern)
  {
    int position = 0;

    foreach (char letter in candidate)
    {
      // The search resumes after the previous match, so letters must appear in pattern order and a
      // repeated letter fails. For "sd" in "smud", s is found at 0 and d at 3, so the result is
      // true, and an empty candidate is also true.
      position = pattern.IndexOf(letter, position);

      if (position < 0)
      {
        return false;
      }

      position += 1;
    }

    return true;
  }

  /// <summary>
  /// Maps a reason code to its single bit in the mask.
  /// </summary>
  private static ulong Reason(string code) => BotScoringReasons.BitOf(code);
}
