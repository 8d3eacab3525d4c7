/*
 * Scores each HTTP request for how likely it is to be automated and traces the result once the
 * response has completed. Invoke only registers a completion callback that carries a start
 * timestamp in a RequestState, then passes the request on. When the response completes, the
 * callback calls Evaluate, which reads request signals and records the request into shared
 * BotScoringState: the per-address and overall windows, the fingerprint counts and three cluster
 * levels. It then reads those values back and combines them into a BotScoringRecord. That record
 * is traced, may be followed by a sampled header dump, and is handed to the observer. Failures
 * during registration or scoring are traced and swallowed, so the response is left untouched.
 */
using Draritix.Basics;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// ASP.NET Core middleware that scores each request on the likelihood of being automated and traces the score.
///
/// This middleware uses <see cref="HttpResponse.OnCompleted(Func{object, Task}, object)"/>. The attached method runs after
/// all middleware received a chance to adjust the response.
/// </summary>
public sealed class BotScoringMiddleware
{
    private readonly RequestDelegate _next;
    /// <summary>
    /// Shared by every request this middleware instance handles; Evaluate writes into its windows,
    /// fingerprint counts and clusters and reads them back.
    /// </summary>
    private readonly BotScoringState _state;
    /// <summary>
    /// Fallback product name; a Resolver on it, when set, supplies the per-request product in
    /// Evaluate.
    /// </summary>
    private readonly BotScoringProduct _product;

    /// <summary>
    /// Constructs the middleware.
    /// </summary>
    /// <param name="next">Next request processing stage.</param>
    /// <param name="state">Shared state of this service.</param>
    /// <param name="product">Logical name of the System that is protected.</param>
    public BotScoringMiddleware(RequestDelegate next, BotScoringState state, BotScoringProduct product)
    {
        var gs = GlobalState.ForMethod(nameof(BotScoringMiddleware));

        // Only next is checked; this is the sole use of gs in the constructor.
        if (next == null) { throw new DraritixSystemException(gs, AspNetCoreHelper.GetDefaultExecutionOptions(gs), "itgenbsc009", "Missing next request delegate."); }

        _next = next;
        _state = state;
        _product = product;
    }

    /// <summary>
    /// Registers the scoring of the request after completion and passes the request on.
    /// </summary>
    public Task Invoke(HttpContext httpContext)
    {
        // Attach the response phase before letting any other middleware run.
        try
        {
            // Registered before _next runs, with the timestamp taken now, so DurationMs spans the
            // whole downstream pipeline up to completion. The lambda is static and gets everything
            // through the RequestState argument.
            httpContext.Response.OnCompleted(
                static o => ScoreAndTrace(o),
                new RequestState(_state, _product, httpContext, Stopwatch.GetTimestamp())
            );
        }
        catch (Exception ex)
        {
            // A failure of bot scoring must not hinder the request.
            TraceFailure(httpContext, ex);
        }

        // Called outside the try, so exceptions from later middleware propagate as usual; only
        // registration failures are caught above.
        return _next(httpContext);
    }

    /// <summary>
    /// Carries everything the static completion callback needs, because the lambda captures
    /// nothing.
    /// </summary>
    internal sealed record RequestState(BotScoringState State, BotScoringProduct Product, HttpContext HttpContext, long StartTimestamp);

    /// <summary>
    /// Adapter matching the Func&lt;object, Task&gt; shape of OnCompleted; the scoring work itself
    /// is synchronous.
    /// </summary>
    private static Task ScoreAndTrace(object o)
    {
        var rs = (RequestState)o;

        try
        {
            ScoreAndTrace(rs);
        }
        catch (Exception ex)
        {
            // The response phase is last. A failure in this service must never hide the service problem.
            TraceFailure(rs.HttpContext, ex);

            // The observer sees the exception after it has been traced; anything it throws is
            // discarded.
            try { rs.State.FailureObserver?.Invoke(ex); }
            catch { /* The observer belongs to the hosting application. */ }
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Order is evaluate, trace, optional diagnostic sample, then observer, so the observer
    /// receives a record that has already been logged.
    /// </summary>
    internal static void ScoreAndTrace(RequestState rs)
    {
        var record = Evaluate(rs.State, rs.HttpContext, rs.Product, rs.StartTimestamp);
        var gs = GlobalState.ForMethod(nameof(BotScoringMiddleware) + "." + nameof(ScoreAndTrace));
        var options = AspNetCoreHelper.GetDefaultExecutionOptions(gs);

        // One Warning entry per request with code itgenbsc001. The user agent is passed as
        // family/major, e.g. a family with major 120 gives "family/120". The remote address is
        // mapped to IPv6 so both address families share one form.
        DraritixTrace.WriteLine(gs, options, record.ToTraceText(), "itgenbsc001", LoggingLevel.Warning,
            null, record.Path, record.DurationMs, record.Status,
            null, null, null, null, null, null,
            record.Result.Score, record.Result.ReasonsText(),
            record.ClusterL1?.Key, record.ClusterL2?.Key, record.ClusterL3?.Key,
            record.FingerprintKey,
            record.UserAgentFamily + "/" + record.UserAgentMajor.ToString(CultureInfo.InvariantCulture),
            record.Os, record.Asn.Number, record.Product,
            null, null, null,
            rs.HttpContext.Connection.RemoteIpAddress?.MapToIPv6()
        );

        if (rs.State.TakeDiagnosticSample())
        {
            // Signals are read a second time here because Evaluate does not return them.
            var signals = RequestSignals.Read(rs.HttpContext.Request, rs.State.Config.ApiPathPrefixes);

            LogHeaders(gs, options, rs.HttpContext, signals, record.Path);
        }

        rs.State.Observer?.Invoke(record);
    }

    /// <summary>
    /// Computes the complete score record of a request. Does not write to the platform service log, the observer and the
    /// diagnostic sample; consequently suited for diagnostics and tests with an own <see cref="GlobalState"/>.
    /// </summary>
    public static BotScoringRecord Evaluate(BotScoringState state, HttpContext httpContext, BotScoringProduct product, long startTimestamp)
    {
        var config = state.Config;
        var request = httpContext.Request;
        // Measured inside the completion callback, so it includes sending the response.
        var duration = Stopwatch.GetElapsedTime(startTimestamp).TotalMilliseconds;
        // One clock read for the whole score. Windows are of one second resolution anyway.
        var now = Environment.TickCount64;
        // TickCount64 is in milliseconds; e.g. now = 12_345 gives second 12 and fractionOfSecond
        // 0.345, which the 10-second windows use to weigh the current second.
        var second = now / 1000;
        var fractionOfSecond = (double)(now % 1_000) / 1_000;
        var signals = RequestSignals.Read(request, config.ApiPathPrefixes);
        var path = request.Path;
        // The normalised path is both hashed and reported, so requests differing only by
        // identifiers fall into the same path bucket.
        var fingerprintKey = NormalisePath(path.Value);
        var pathHash = RequestSignals.Fold(RequestSignals.SeedAccumulator, fingerprintKey.AsSpan());
        var statusCode = httpContext.Response.StatusCode;
        // Only 4xx responses count as errored; 5xx and 3xx do not.
        var errored = statusCode >= 400 && statusCode < 500;
        var remoteAddress = httpContext.Connection.RemoteIpAddress;
        // With no remote address there is no per-address entry: the client key becomes 0, the ASN
        // Unknown, and the address windows stay unrecorded.
        var ipAddress = remoteAddress == null ? null : state.GetIpAddress(remoteAddress, now);
        var clientKey = ipAddress?.Key ?? 0UL;
        var asn = ipAddress?.Asn ?? AsnInfo.Unknown;

        // Request volume of the address.
        ipAddress?.Window.Record(second, signals.ResourceKind, errored, signals.HasCookie, pathHash);

        // Request volume overall.
        state.Total.Record(second, signals.ResourceKind, errored, signals.HasCookie, pathHash);

        // Product family and platform signals.
        var userAgent = signals.UserAgent;
        var familyName = userAgent.FamilyName;
        // Hash of the product family and the major version.
        var familyVersionHash = RequestSignals.Fold(RequestSignals.Fold(RequestSignals.SeedAccumulator, familyName.AsSpan()), (ulong)userAgent.Major);
        // Seen count of the product family with major version.
        var family = state.Fingerprints.Add(familyVersionHash ^ 0x5bd1e995_5bd1e995);
        // Seen count of the product family with major version plus the rest of the HTTP fingerprint.
        var fingerprint = state.Fingerprints.Add(RequestSignals.Fold(familyVersionHash, signals.FingerprintHash));

        var acceptEncodingSignature = AsSignature(signals.AcceptEncoding);
        // Identical to the fingerprint key folded above, so the level 1 cluster groups requests by
        // that exact fingerprint.
        var campaignHash = RequestSignals.Fold(familyVersionHash, signals.FingerprintHash);

        // Three hierarchical clusters: fingerprint, request header profile and network kind.
        var campaignBase = RequestSignals.Fold(campaignHash, signals.AcceptClass.AsSpan());
        // Each level folds further fields into the previous hash: accept class, encoding
        // signature, primary language, platform and finally the network kind of the ASN.
        var distributedCampaignBase = RequestSignals.Fold(campaignBase, acceptEncodingSignature.AsSpan());
        var distributedCampaignVolume = RequestSignals.Fold(distributedCampaignBase, signals.AcceptLanguagePrimary.AsSpan());
        var distributedCampaignPlatform = RequestSignals.Fold(distributedCampaignVolume, signals.SecChUaPlatformName.AsSpan());

        var distributedCampaignNetwork = RequestSignals.Fold(distributedCampaignPlatform, asn.KindName.AsSpan());

        var cluster1 = state.GetCluster(state.ClustersL1, campaignHash, now);
        // Level 2 is keyed by the platform-level hash, so it omits the network kind that only
        // level 3 adds.
        var cluster2 = state.GetCluster(state.ClustersL2, distributedCampaignPlatform, now);
        var cluster3 = state.GetCluster(state.ClustersL3, distributedCampaignNetwork, now);

        // Record before reading, thus this request is counted itself.
        RecordCluster(cluster1, second, signals, errored, pathHash, clientKey);
        // Requests without an address are still recorded, and their client key 0 enters each
        // cluster's unique address set.
        RecordCluster(cluster2, second, signals, errored, pathHash, clientKey);
        RecordCluster(cluster3, second, signals, errored, pathHash, clientKey);

        // The scorer sees the address windows, but only the level 2 cluster's 10-second window and
        // baseline; absent addresses yield default snapshots.
        var scoreInput = new BotScoreInput(
            signals,
            asn,
            ipAddress?.Crawler,
            ipAddress?.Window.Last10Seconds(second, fractionOfSecond) ?? default,
            ipAddress?.Window.Last60Seconds(second) ?? default,
            cluster2.Window.Last10Seconds(second, fractionOfSecond),
            cluster2.Baseline,
            fingerprint,
            family,
            state.IsWarmedUp
        );
        var result = BotScorer.Score(scoreInput, config, state.Weights);
        // Overall 60-second volume, used as the denominator for each cluster's share.
        var total60 = state.Total.Last60Seconds(second);

        var fingerprintKeyAsText = RequestSignals.ToKey(signals.FingerprintHash);

        // Path holds the normalised path, not the raw one; ClientIp is null when the connection
        // has no remote address.
        var record = new BotScoringRecord
        {
            TimestampUtc = DateTime.UtcNow,
            Product = product.Resolver?.Invoke(httpContext) ?? product.Product,
            Method = request.Method,
            Path = fingerprintKey,
            Status = statusCode,
            DurationMs = duration,
            ClientIp = remoteAddress != null ? remoteAddress.ToString() : null,
            Asn = asn,
            Crawler = scoreInput.Crawler,
            UserAgentFamily = familyName,
            UserAgentMajor = userAgent.Major,
            Os = userAgent.OsName,
            FingerprintKey = fingerprintKeyAsText,
            FingerprintText = signals.GetFingerprintText(),
            FingerprintSeen = fingerprint,
            FamilySeen = family,
            Result = result,
            ClusterL1 = GetStatistics(cluster1, campaignHash, $"{familyName}/{userAgent.Major.ToString(CultureInfo.InvariantCulture)}+{fingerprintKeyAsText}", second, fractionOfSecond, total60),
            ClusterL2 = GetStatistics(cluster2, distributedCampaignPlatform, $"accept={signals.AcceptClass} enc={acceptEncodingSignature} lang={signals.AcceptLanguagePrimary} platform={signals.SecChUaPlatformName}", second, fractionOfSecond, total60),
            ClusterL3 = GetStatistics(cluster3, distributedCampaignNetwork, "asn=" + asn.KindName, second, fractionOfSecond, total60),
            Ip10 = scoreInput.Ip10,
            Ip60 = scoreInput.Ip60,
            LikelyAutomatedMaxScore = config.Thresholds.LikelyAutomatedMaxScore
        };

        return record;
    }

    /// <summary>
    /// Share is the cluster's 60-second requests over all 60-second requests, e.g. 30 of 600 gives
    /// 0.05, and 0 when the total is not positive. The ratio divides 10-second requests by a
    /// baseline floored at 1e-9, while a NaN baseline yields NaN.
    /// </summary>
    private static BotScoringClusterStatistics GetStatistics(ClusterEntry entry, ulong clusterKey, string label, long second, double fractionOfSecond, WindowSnapshot total60)
    {
        var last10 = entry.Window.Last10Seconds(second, fractionOfSecond);
        var last60 = entry.Window.Last60Seconds(second);
        var baseline = entry.Baseline;

        return new BotScoringClusterStatistics(
            RequestSignals.ToKey(clusterKey), label,
            last10.RequestsPerSecond,
            last60.RequestsPerSecond,
            entry.GetUniqueIps(second),
            total60.Requests <= 0d ? 0d : last60.Requests / total60.Requests,
            baseline,
            double.IsNaN(baseline)
                ? double.NaN
                : last10.Requests / Math.Max(baseline, 1e-9)
        );
    }

    /// <summary>
    /// Removes values like identifiers from a request path, restricts the length and removes non-printable characters. Two
    /// requests to the same resource of different identifiers thus have one fingerprint.
    /// </summary>
    public static string NormalisePath(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            // Null and empty paths share the root fingerprint.
            return "/";
        }

        // Paths longer than 200 characters always take the rewriting branch, so the result never
        // exceeds 200 characters.
        var encounteredEncoding = path.Length > 200;

        if (!encounteredEncoding)
        {
            // The first pass only inspects segments without allocating; when nothing needs
            // changing, the original string is returned as is.
            foreach (var range in path.AsSpan().Split('/'))
            {
                if (IsIdentifier(path.AsSpan(range)) || HasNonPrintableCharacters(path.AsSpan(range)))
                {
                    encounteredEncoding = true;
                    break;
                }
            }
        }

        if (!encounteredEncoding) { return path; }

        var result = new StringBuilder(Math.Min(path.Length, 200));
        var first = true;

        // A leading slash produces an empty first segment, so "/orders/12345/items" becomes
        // "/orders/{id}/items" with its leading slash kept.
        foreach (var range in path.AsSpan().Split('/'))
        {
            var segment = path.AsSpan(range);

            if (!first)
            {
                result.Append('/');
            }

            first = false;

            if (IsIdentifier(segment))
            {
                result.Append("{id}");
            }
            else
            {
                foreach (var c in segment)
                {
                    // The character set here matches HasNonPrintableCharacters: control, non-ASCII
                    // and quote characters become underscores.
                    result.Append(c is < ' ' or > '~' or '\'' or '"' ? '_' : c);
                }
            }

            // Truncation happens after a whole segment is appended, so a long final segment is cut
            // mid-way at exactly 200 characters.
            if (result.Length >= 200)
            {
                result.Length = 200;
                break;
            }
        }

        return result.ToString();
    }

    /// <summary>
    /// An identifier is a numeric path segment or a segment of hexadecimal digits and dashes holding at least 16
    /// hexadecimal digits.
    /// </summary>
    private static bool IsIdentifier(ReadOnlySpan<char> span)
    {
        if (span.IsEmpty)
        {
            // Empty segments, such as the one before a leading slash, are never identifiers.
            return false;
        }

        var numeric = true;
        var hex = true;
        var hexCount = 0;

        foreach (var c in span)
        {
            var isDigit = c is >= '0' and <= '9';
            var isHex = isDigit || c is >= 'a' and <= 'f' or >= 'A' and <= 'F';

            numeric &= isDigit;
            hex &= isHex || c == '-';

            if (isHex)
            {
                hexCount++;
            }
        }

        // A 36-character GUID with dashes has 32 hex digits and matches, while "cafe" has only 4
        // and "12a" is neither numeric nor long enough, so both stay as text.
        return numeric || (hex && hexCount >= 16);
    }

    private static bool HasNonPrintableCharacters(ReadOnlySpan<char> span)
    {
        foreach (var c in span)
        {
            if (c is < ' ' or > '~' or '\'' or '"')
            {
                return true;
            }
        }

        return false;
    }

    private static void RecordCluster(ClusterEntry entry, long second, RequestSignals signals, bool errored, ulong pathHash, ulong clientKey)
    {
        entry.Window.Record(second, signals.ResourceKind, errored, signals.HasCookie, pathHash);
        // UniqueIps receives the same client key as the per-address entry; GetStatistics reads its
        // count back per second.
        entry.UniqueIps.Add(clientKey);
    }

    private static string AsSignature(AcceptEncodings encodings)
    {
        // The order is fixed regardless of header order, e.g. gzip and br together give "br,gzip";
        // an empty set gives "none".
        return encodings == AcceptEncodings.None ? "none" : string.Join(',', AsStrings(encodings));
    }

    private static IEnumerable<string> AsStrings(AcceptEncodings encodings)
    {
        if ((encodings & AcceptEncodings.Br) != 0) { yield return "br"; }
        if ((encodings & AcceptEncodings.Deflate) != 0) { yield return "deflate"; }
        if ((encodings & AcceptEncodings.Gzip) != 0) { yield return "gzip"; }
        if ((encodings & AcceptEncodings.Zstd) != 0) { yield return "zstd"; }
        if ((encodings & AcceptEncodings.Other) != 0) { yield return "other"; }
    }

    private static void LogHeaders(GlobalState gs, ExecutionOptions options, HttpContext httpContext, RequestSignals signals, string resolvedPath)
    {
        var headers = new StringBuilder(512);

        foreach (var header in httpContext.Request.Headers)
        {
            if (headers.Length > 0) { headers.Append(','); }

            // Header names pass through capForFingerprint, and repeated headers get a count suffix
            // such as "x2".
            headers.Append(RequestSignals.capForFingerprint(header.Key));

            if (header.Value.Count > 1)
            {
                headers.Append(CultureInfo.InvariantCulture, $"x{header.Value.Count}");
            }
        }

        // X-Original-For, when present and non-empty, replaces the connection address as the
        // address checked below.
        var externalIpAddressText = httpContext.Request.Headers["X-Original-For"].ToString();
        var connectionIpAddressText = string.IsNullOrEmpty(externalIpAddressText) ? httpContext.Connection.RemoteIpAddress?.ToString() : externalIpAddressText;
        var addresses = httpContext.Request.Headers["X-Forwarded-For"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries).Length;
        // A text that fails to parse counts as not from a load balancer. IPv4-mapped IPv6
        // addresses are converted to IPv4 before the check.
        var fromLoadBalancer = IPEndPoint.TryParse(connectionIpAddressText ?? string.Empty, out var endpoint) && NetworkUtility.IsDraritixLoadBalancerIpAddress(gs, options, endpoint.Address.IsIPv4MappedToIPv6 ? endpoint.Address.MapToIPv4() : endpoint.Address);

        DraritixTrace.WriteLine(gs, options,
            $"Bot score diagnostic sample of {httpContext.Request.Method} '{resolvedPath}': forwarded {signals.WasForwarded}, connection {(fromLoadBalancer ? "from" : "not from")} a load balancer of Draritix ({(signals.WasForwarded ? connectionIpAddressText : "not forwarded")}), X-Forwarded-For elements left {addresses}, headers {signals.HeaderCount} [{headers}].",
            "itgenbsc003", LoggingLevel.Warning,
            productName: resolvedPath, itemCount: signals.HeaderCount
        );
    }

    /// <summary>
    /// Used both when registration fails and when scoring fails. It writes at Debug level with the
    /// score "n/a" and discards any exception of its own.
    /// </summary>
    private static void TraceFailure(HttpContext httpContext, Exception ex)
    {
        try
        {
            var gs = GlobalState.ForMethod(nameof(BotScoringMiddleware) + "." + nameof(TraceFailure));
            var options = AspNetCoreHelper.GetDefaultExecutionOptions(gs);

            DraritixTrace.WriteLine(gs, options, $"Bot score n/a for {httpContext.Request.Method} '{NormalisePath(httpContext.Request.Path.Value)}': {ex.GetType().Name}: {ex.Message}", "itgenbsc002", LoggingLevel.Debug, productName: httpContext.Request.Path.Value, score: "n/a");
        }
        catch
        {
            // Tracing must never fail the request.
        }
    }
}
