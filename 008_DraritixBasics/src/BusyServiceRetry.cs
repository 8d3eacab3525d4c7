namespace Draritix.Basics;

using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

/// <summary>
/// Shared retry policy for HTTP daemon calls that return HTTP 429 Too Many Requests or
/// HTTP 503 Service Unavailable with a Retry-After header (RFC 6585 §4 / RFC 9110 §10.2.3).
/// </summary>
public static class BusyServiceRetry
{
    /// <summary>
    /// Ceiling on a single Retry-After wait in general HTTP call sites (120 s).
    /// Protects against a server that returns an extremely large Retry-After value.
    /// </summary>
    public const int GeneralMaxRetryAfterMs = 120_000;

    /// <summary>
    /// Kept for readability; the helpers below compare against HttpStatusCode values directly.
    /// </summary>
#if NETFRAMEWORK
    private const HttpStatusCode StatusTooManyRequests = (HttpStatusCode)429; // .NET Framework does not name it
#else
    private const HttpStatusCode StatusTooManyRequests = HttpStatusCode.TooManyRequests;
#endif

    // ---------------------------------------------------------------------------
    // Public helpers
    // ---------------------------------------------------------------------------

    /// <summary>True when the status code indicates a transient congestion condition that warrants retry.</summary>
    public static bool IsBusyStatus(HttpStatusCode status) =>
        status == HttpStatusCode.TooManyRequests || status == HttpStatusCode.ServiceUnavailable;

    /// <summary>
    /// Extracts the wait time from a Retry-After header value.
    /// Supports both delta-seconds (integer string) and HTTP-date formats (RFC 9110 §10.2.3).
    /// Returns null when the header is absent or cannot be parsed.
    /// </summary>
    public static int? GetRetryAfterMs(HttpResponseMessage response)
    {
        var retryAfter = response.Headers.RetryAfter;

        // Delta takes precedence; an HTTP-date is turned into the time left from now and may be
        // negative.
        TimeSpan? elapsed = retryAfter?.Delta  // delta-seconds form
                            ??
                            (retryAfter?.Date is { } date
                                ? date - DateTimeOffset.UtcNow  // HTTP-date form
                                : null);

        // Clamped to 0 to int.MaxValue ms, so a past date gives 0 and a huge delta does not
        // overflow.
        return elapsed is null
            ? null
            : (int)Math.Max(0, Math.Min(elapsed.Value.TotalMilliseconds, int.MaxValue));
    }

    /// <summary>
    /// Clamps the Retry-After wait to <paramref name="maxWaitMs"/>.
    /// Returns null when the header is absent.
    /// </summary>
    public static int? GetRetryAfterMs(HttpResponseMessage response, int maxWaitMs)
    {
        var ms = GetRetryAfterMs(response);
        // Example: Retry-After 300 s with maxWaitMs 120000 gives 120000.
        return ms is null ? null : Math.Min(ms.Value, maxWaitMs);
    }

    // ---------------------------------------------------------------------------
    // Generic send-with-retry
    // ---------------------------------------------------------------------------

    /// <summary>
    /// Sends a freshly-built request via <paramref name="send"/> and retries automatically when
    /// the response carries HTTP 429 or HTTP 503 with a Retry-After header.
    ///
    /// Key design decisions:
    ///   - Uses a factory (<paramref name="newRequest"/>) — HttpRequestMessage cannot be re-sent
    ///     because its Content stream may already be consumed after the first attempt.
    ///   - Caller owns the returned HttpResponseMessage; non-retried responses are passed through
    ///     intact so callers can still inspect, read, or dispose the response as they see fit.
    ///   - Retried responses are disposed internally to prevent connection-pool leaks before the
    ///     wait and the next attempt.
    /// </summary>
    /// <param name="newRequest">Factory that creates a brand-new HttpRequestMessage on each call.</param>
    /// <param name="send">
    ///   The HTTP send delegate, typically <c>client.SendAsync(request, ct)</c> or
    ///   <c>client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, ct)</c>.
    /// </param>
    /// <param name="maxTries">Total attempts including the first. Inclusive of the initial attempt.</param>
    /// <param name="maxWaitMs">Ceiling on a single retry wait; protects against extreme Retry-After values.</param>
    /// <param name="onWait">
    ///   Optional logging callback invoked just before each sleep.
    ///   Arguments: (attemptNumber, waitMilliseconds, retriedResponse).
    /// </param>
    /// <param name="cancellationToken">Propagated into the inter-retry delay so caller cancellation still works.</param>
    /// <param name="deadlineUtc">
    ///   Optional wall-clock deadline (UTC). When provided, a busy response whose Retry-After wait
    ///   would extend past this deadline is returned to the caller instead of slept and retried.
    ///   Use this for callers with their own outer time limit, so their own wait loop can take over.
    /// </param>
    public static async Task<HttpResponseMessage> SendAsync(
        Func<HttpRequestMessage> newRequest,
        Func<HttpRequestMessage, CancellationToken, Task<HttpResponseMessage>> send,
        int maxTries,
        int maxWaitMs,
        Action<int, int, HttpResponseMessage>? onWait,
        CancellationToken cancellationToken,
        DateTime? deadlineUtc = null)
    {
        // With maxTries at 1 or below, the first response is always returned with no retry.
        for (int attempt = 1; ; attempt++)
        {
            // Each attempt needs a fresh request — the content stream is consumed on dispatch.
            HttpResponseMessage response;
            // The request is disposed right after sending, so newRequest must build fresh content
            // every time.
            using (var request = newRequest())
            {
                response = await send(request, cancellationToken).ConfigureAwait(false);
            }

            // No more retries: caller is responsible for this response.
            if (attempt >= maxTries || !IsBusyStatus(response.StatusCode))
                return response;

            // Only retry when a Retry-After was specified within the ceiling.
            var wait = GetRetryAfterMs(response);
            // A wait over the ceiling is not shortened; the busy response goes back to the caller
            // instead.
            if (wait is null || wait.Value > maxWaitMs)
                return response;

            // Deadline check: if sleeping Retry-After would cross the caller's deadline,
            // return the busy response rather than sleep past the outer time limit.
            if (deadlineUtc.HasValue && DateTime.UtcNow.AddMilliseconds(wait.Value) >= deadlineUtc.Value)
                return response;

            // The response is still undisposed here, so the callback may read its headers.
            onWait?.Invoke(attempt, wait.Value, response);

            // Dispose before sleeping; prevents connection-pool exhaustion over many retries.
            response.Dispose();
            // Cancellation throws OperationCanceledException here; the previous response is
            // already disposed.
            await Task.Delay(wait.Value, cancellationToken).ConfigureAwait(false);
        }
    }

    // ---------------------------------------------------------------------------
    // Content cloning helpers
    // ---------------------------------------------------------------------------

    /// <summary>
    /// Buffers the content of a request so it can be re-sent on retry.
    /// Callers that use a streaming or already-consumed request body must use this to create
    /// a safe template before calling SendAsync with the factory.
    /// Returns null when the request has no content.
    /// </summary>
    public static async Task<byte[]?> BufferContentAsync(HttpRequestMessage request)
    {
        // Content may be read only once for streaming bodies, so this must run before the original
        // request is sent.
        if (request.Content == null) return null;
        return await request.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Creates a deep copy of <paramref name="request"/> with its pre-buffered body content.
    /// Headers (excluding Content-Length, which is recalculated) are preserved.
    /// Suitable for use inside the <c>newRequest</c> factory of SendAsync.
    /// </summary>
    public static HttpRequestMessage CloneWithBufferedContent(
        HttpRequestMessage request,
        byte[]?           bufferedContent)
    {
        // Options and properties are not copied, only method, URI, version, version policy and
        // headers.
        var clone = new HttpRequestMessage(request.Method, request.RequestUri)
        {
#if NETFRAMEWORK
            Version       = request.Version // .NET Framework has no version policy
#else
            Version       = request.Version,
            VersionPolicy = request.VersionPolicy
#endif
        };

        foreach (var header in request.Headers)
            clone.Headers.TryAddWithoutValidation(header.Key, header.Value);

        if (bufferedContent != null)
        {
            // ByteArrayContent wraps the shared array, so every clone from one buffer reads the
            // same bytes.
            clone.Content = new ByteArrayContent(bufferedContent);

            // Content headers (Content-Type, Content-Encoding, …) live on the content object,
            // not on the request object, and are independent of Content-Length.
            foreach (var contentHeader in request.Content!.Headers
                                                 .Where(h => !string.Equals(
                                                         h.Key,
                                                         "Content-Length",
                                                         StringComparison.OrdinalIgnoreCase)))
            {
                clone.Content.Headers.TryAddWithoutValidation(contentHeader.Key, contentHeader.Value);
            }
        }

        return clone;
    }
}
