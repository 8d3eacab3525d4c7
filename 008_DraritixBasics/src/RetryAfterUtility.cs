using System.Globalization;
using System.Net;

namespace Draritix.Basics;

/// <summary>
/// Decides whether a failed HTTP request is tried again and how long to wait first, honouring the
/// Retry-After header of the answer.
/// </summary>
public static class RetryAfterUtility
{
    /// <summary>
    /// Whether to try again: after a failure without answer, and after the answers 408, 429, 502
    /// and 504, and 503 when allowed. The wait is the Retry-After of the answer when it asks for
    /// longer than the base wait, and never more than the maximum.
    /// </summary>
    /// <param name="responsePayload">The answer; null when none was received.</param>
    /// <param name="allowRetryOn503">Whether 'service unavailable' is tried again.</param>
    /// <param name="retryWaitBaseMilliseconds">Wait when the answer asks for no longer wait.</param>
    /// <param name="retryWaitMaximumMilliseconds">Longest wait.</param>
    /// <param name="waitMs">Milliseconds to wait before trying again.</param>
    public static bool ShouldRetry(
        GlobalState owner,
        ExecutionOptions executionOptions,
        HttpWebResponsePayload? responsePayload,
        bool allowRetryOn503,
        long retryWaitBaseMilliseconds,
        long retryWaitMaximumMilliseconds,
        out long waitMs)
    {
        waitMs = Math.Min(retryWaitBaseMilliseconds, retryWaitMaximumMilliseconds);

        if (responsePayload == null)
        {
            return true;
        }

        switch (responsePayload.StatusCode)
        {
            case HttpStatusCode.RequestTimeout:
#if NETFRAMEWORK
            case (HttpStatusCode)429: // TooManyRequests, which .NET Framework does not name
#else
            case HttpStatusCode.TooManyRequests:
#endif
            case HttpStatusCode.BadGateway:
            case HttpStatusCode.GatewayTimeout:
                break;

            case HttpStatusCode.ServiceUnavailable when allowRetryOn503:
                break;

            default:
                return false;
        }

        long? retryAfterMs = GetRetryAfterMilliseconds(responsePayload.GetResponseHeader("Retry-After"), DateTime.UtcNow);

        if (retryAfterMs > waitMs)
        {
            waitMs = Math.Min(retryAfterMs.Value, retryWaitMaximumMilliseconds);
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"HTTP {(int)responsePayload.StatusCode} is tried again after {waitMs:N0} ms.", "itgenrau001", LoggingLevel.Debug);

        return true;
    }

    /// <summary>
    /// Milliseconds asked for by a Retry-After value: a number of seconds or an HTTP date. Null when
    /// absent or not understood; 0 for a date in the past.
    /// </summary>
    /// <summary>
    /// Key in the data of an exception of the seconds to wait before trying again.
    /// </summary>
    private const string RETRY_AFTER_SECONDS_DATA_KEY = "draritix-exception-retry-after-sec";

    /// <summary>
    /// Records in the exception the seconds to wait before the failed work may be tried again,
    /// replacing a number recorded before.
    /// </summary>
    public static void SetRetryAfterSeconds(GlobalState owner, ExecutionOptions executionOptions, Exception exception, int retryAfterSeconds)
    {
        if (exception != null)
        {
            exception.Data[RETRY_AFTER_SECONDS_DATA_KEY] = retryAfterSeconds;
        }
    }

    /// <summary>
    /// The seconds to wait before trying again as recorded in the exception by
    /// <see cref="SetRetryAfterSeconds"/>; false when none is recorded.
    /// </summary>
    public static bool TryGetRetryAfterSeconds(GlobalState owner, ExecutionOptions executionOptions, Exception exception, out int retryAfterSeconds)
    {
        if (exception?.Data[RETRY_AFTER_SECONDS_DATA_KEY] is int recorded)
        {
            retryAfterSeconds = recorded;
            return true;
        }

        retryAfterSeconds = 0;
        return false;
    }

    /// <summary>
    /// The seconds to wait before trying again as the Retry-After header of an answer tells, in
    /// seconds or as a moment, rounded up; false when the answer has no such header.
    /// </summary>
    public static bool TryGetRetryAfterSeconds(GlobalState owner, ExecutionOptions executionOptions, HttpWebResponsePayload? responsePayload, out int retryAfterSeconds)
    {
        long? retryAfterMs = GetRetryAfterMilliseconds(responsePayload?.GetResponseHeader("Retry-After"), DateTime.UtcNow);

        retryAfterSeconds = retryAfterMs.HasValue ? (int)Math.Min(int.MaxValue, (retryAfterMs.Value + 999) / 1000) : 0;

        return retryAfterMs.HasValue;
    }

    /// <summary>
    /// The seconds a Retry-After value (a number of seconds or a moment) asks to wait, rounded up;
    /// false when absent or not understood.
    /// </summary>
    public static bool TryParseRetryAfterHeader(GlobalState owner, ExecutionOptions executionOptions, string? retryAfter, out int retryAfterSeconds)
    {
        long? retryAfterMs = GetRetryAfterMilliseconds(retryAfter, DateTime.UtcNow);

        retryAfterSeconds = retryAfterMs.HasValue ? (int)Math.Min(int.MaxValue, (retryAfterMs.Value + 999) / 1000) : 0;

        return retryAfterMs.HasValue;
    }

    internal static long? GetRetryAfterMilliseconds(string? retryAfter, DateTime nowUtc)
    {
        if (string.IsNullOrWhiteSpace(retryAfter))
        {
            return null;
        }

        if (long.TryParse(retryAfter.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out long seconds))
        {
            return seconds * 1000;
        }

        if (DateTimeOffset.TryParseExact(retryAfter.Trim(), "r", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out DateTimeOffset moment))
        {
            return Math.Max(0, (long)(moment.UtcDateTime - nowUtc).TotalMilliseconds);
        }

        return null;
    }
}
