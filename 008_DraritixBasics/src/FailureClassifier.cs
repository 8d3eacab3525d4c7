namespace Draritix.Basics;

using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// Central classifier for recoverable vs non-recoverable query/connectivity failures.
/// </summary>
public static class FailureClassifier
{
    /// <summary>
    /// Matched case-sensitively in order; the casing variants stand in for a case-insensitive
    /// search.
    /// </summary>
    private static readonly string[] TimeoutMessageFragments =
    [
        "Timeout",
        "timeout",
        "Time out",
        "time out",
        "Time-out",
        "time-out",
    ];

    /// <summary>
    /// Returns true when the error kind indicates a temporary condition that can be retried.
    /// </summary>
    public static bool IsTransient(FailureKind kind)
    {
        // Throttled counts as transient, so both map to recoverable in ToIsRecoverable.
        return kind == FailureKind.Transient
               ||
               kind == FailureKind.Throttled;
    }

    /// <summary>
    /// Returns true when the status code represents throttling.
    /// </summary>
    public static bool IsThrottledStatus(HttpStatusCode? status)
    {
        // 529 has no HttpStatusCode member, so it is compared as an integer.
        return
            status.HasValue
            &&
            (
                status.Value == HttpStatusCode.TooManyRequests
                ||
                (int)status.Value == 529
            );
    }

    // Check the status code for server errors where we should retry later.
    // Server problems that can be retried later.
    // Some custom issues.
    private static bool IsTryLaterStatusCode(int statusCode) =>
        statusCode switch
        {
            429 => true,

            // Bad Gateway | Service Unavailable |
            502 or 503 => true,

            // Gateway Timeout
            504 => true,

            // Unknown Error |
            520 => true,

            // Web Server Is Down | Connection Timed Out |
            521 or 522 => true,

            // Origin Is Unreachable |
            523 => true,

            // A Timeout Occurred | SSL Handshake Failed |
            524 or 525 => true,
            527 => true,

            // Site is overloaded
            529 => true,

            // Invalid SSL Certificate |
            530 => true,

            590 => true,

            // Not an official RFC: Network read timeout error (used by some proxies)
            598 => true,

            // Not an official RFC: Network connect timeout error (used by some proxies)
            599 => true,

            _ => false
        };

    /// <summary>
    /// Null status yields false.
    /// </summary>
    public static bool IsTryLaterStatus(HttpStatusCode? status) =>
        status is { } stat &&
        IsTryLaterStatusCode((int)stat);

    // Check the status code for server errors where we should retry later.
    // Server problems that can be retried later.
    // Some custom issues.
    private static bool IsTransientServerStatusCode(int statusCode) =>
        statusCode switch
        {
            // Request Timeout (e.g., slow network or unresponsive client)
            408 => true,

            // Internal Server Error: Typically a temporary failure that may resolve after retry
            500 => true,

            // Insufficient Storage: May resolve if resources are freed
            507 => true,

            _ => false
        };

    private static bool IsPermanentClientOrProtocolStatusCode(int statusCode) =>
        statusCode switch
        {
            // Multiple Choices
            300 => true,

            // Bad Request: Client sent an invalid or malformed request
            400 => true,

            // Payment Required
            402 => true,

            // Forbidden: User does not have permission to access the resource
            403 => true,

            // Not Found: Resource misse
            404 => true,

            // Method Not Allowed
            405 => true,

            // Not Acceptable: Server canot generate content in the accepted format
            406 => true,

            // Gone: Resource no longer available
            410 => true,

            // Length Required: Missing Content-Length header
            411 => true,

            // Precondition Failed:  Conditional request failed
            412 => true,

            // Payload Too Large
            413 => true,

            // URI Too Long
            414 => true,

            // Unsupported Media Type
            415 => true,

            // Range Not Satisfiable
            416 => true,
            417 => true,

            // Unprocessable Entity
            422 => true,

            // Upgrade Required
            426 => true,

            // 501 - Not Implemented: Server does not support required functionality
            501 => true,

            // HTTP Version Not Supported
            505 => true,

            _ => false
        };

    public static bool IsPermanentStatus(HttpStatusCode? status) =>
        status is { } stat &&
        IsPermanentClientOrProtocolStatusCode((int)stat);

    /// <summary>
    /// Maps known HTTP status codes to <see cref="FailureKind"/>.
    /// </summary>
    public static FailureKind ClassifyHttpStatus(HttpStatusCode? status)
    {
        // Order matters: throttled is checked before the retry-later list, which also holds 429
        // and 529.
        if (status == null)
            return FailureKind.Unknown;

        if (IsThrottledStatus(status))
            return FailureKind.Throttled;

        int statusCode = (int)status;

        if (IsTryLaterStatusCode(statusCode) || IsTransientServerStatusCode(statusCode))
            return FailureKind.Transient;

        // 401 is in none of the lists, so it gets its own Reauthorise kind.
        if (statusCode == 401)
            return FailureKind.Reauthorise;

        if (IsPermanentClientOrProtocolStatusCode(statusCode))
            return FailureKind.Permanent;

        // Codes in no list, such as 409 or 2xx, stay Unknown so callers can apply their own rule.
        return FailureKind.Unknown;
    }

    /// <summary>
    /// Maps transport-level failures to <see cref="FailureKind"/>.
    /// </summary>
    public static FailureKind ClassifyTransportStatus(WebExceptionStatus? transportStatus)
    {
        if (transportStatus != null)
        {
            // Statuses outside this list, including Success, map to Unknown.
            switch ((WebExceptionStatus)transportStatus)
            {
                case WebExceptionStatus.NameResolutionFailure:
                case WebExceptionStatus.ConnectFailure:
                case WebExceptionStatus.ReceiveFailure:
                case WebExceptionStatus.SendFailure:
                case WebExceptionStatus.PipelineFailure:
                case WebExceptionStatus.RequestCanceled: // often timeout in old .NET clients.
                case WebExceptionStatus.ConnectionClosed:
                case WebExceptionStatus.TrustFailure:
                case WebExceptionStatus.SecureChannelFailure:
                case WebExceptionStatus.KeepAliveFailure:
                case WebExceptionStatus.Timeout:
                case WebExceptionStatus.ProxyNameResolutionFailure:
                    return FailureKind.Transient;
            }
        }

        return FailureKind.Unknown;
    }

    /// <summary>
    /// Classifies an exception as transient, permanent, reauthorise, cancelled, or unknown.
    /// </summary>
    public static FailureKind Classify(GlobalState owner, ExecutionOptions executionOptions, Exception ex) =>
        ClassifyRecursive(owner, executionOptions, ex, 0);

    /// <summary>
    /// Returns true when the error is considered transient and retry may succeed.
    /// </summary>
    public static bool IsTransient(GlobalState owner, ExecutionOptions executionOptions, Exception ex) =>
        IsTransient(Classify(owner, executionOptions, ex));

    /// <summary>
    /// Extracts an HTTP status code when one is available in the current exception chain.
    /// </summary>
    public static HttpStatusCode? GetHttpStatus(Exception ex)
    {
        // Bounds the walk so a cyclic or very deep inner-exception chain cannot loop forever.
        const int maxDepth = 16;
        int depth = 0;

        for (
            Exception? current = ex;
            current != null && depth < maxDepth;
            current = current.InnerException, depth++)
        {
            switch (current)
            {
                // The first status found wins, so an outer exception's code hides any inner one.
                case DraritixHttpException ihe when ihe.StatusCode != null:
                    return (HttpStatusCode)ihe.StatusCode;

                case InvalidOperationException ioe when TryGetWebExceptionInfo(
                    ioe,
                    out HttpStatusCode? httpStatusCode,
                    out _) &&
                                                                           httpStatusCode != null:
                    return httpStatusCode;
            }
        }

        return null;
    }

    /// <summary>
    /// Maps a failure kind to legacy recoverable semantics used by downstream exception types.
    /// </summary>
    public static bool? ToIsRecoverable(FailureKind kind)
    {
        // Null means Unknown or Cancelled, where neither recovery nor failure is implied.
        if (IsTransient(kind))
            return true;

        if (kind == FailureKind.Permanent ||
            kind == FailureKind.Reauthorise
           )
            return false;

        return null;
    }

    // Upper bound on the inner-exception chain depth and the AggregateException
    // inner-list fan-out we will walk while classifying. Bounds both recursion
    // and per-level loops so a malformed exception graph (or one constructed by
    // adversarial input) cannot drive unbounded work or stack growth (CWE-674,
    // CWE-834). Used by ClassifyRecursive.
    private const int MaxClassificationDepth = 16;

    /// <summary>
    /// Walks every exception type we know how to match and resolves the FailureKind.
    /// 
    /// Recursion (including AggregateException fan-out) delegates to ClassifyRecursive
    /// so the shared depth ceiling applies to every hop. Within an aggregate the walk
    /// stops as soon as a Permanent or Reauthorise kind is found, because those are
    /// terminal — no other branch could change the result.
    /// </summary>
    private static FailureKind ClassifyRecursive(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Exception ex,
        int depth)
    {
        // depth is shared with recursive calls, so aggregate branches use up the same limit of 16.
        for (
            Exception? current = ex;
            current != null && depth < MaxClassificationDepth;
            current = current.InnerException, depth++)
        {
            // An outer exception with a known kind wins over anything in its inner chain.
            FailureKind localKind = ClassifyLocal(current);
            if (localKind != FailureKind.Unknown)
                return localKind;

            // AggregateException can contain multiple inner exceptions - check each one.
            if (current is AggregateException ae)
            {
                FailureKind? aggregateKind = null;

                // InnerExceptions is walked whole; only depth is bounded, not the number of items.
                foreach (Exception innerException in ae.InnerExceptions)
                {
                    var innerKind = ClassifyRecursive(owner, executionOptions, innerException, depth + 1);

                    // Permanent or Reauthorise dominate an aggregate.
                    if (innerKind == FailureKind.Permanent || innerKind == FailureKind.Reauthorise)
                        return innerKind;

                    // The first non-Unknown kind from the aggregate is kept unless a later
                    // Permanent or Reauthorise overrides it.
                    aggregateKind ??= innerKind == FailureKind.Unknown ? null : innerKind;
                }

                // An aggregate returns here without following its InnerException, which is also
                // its first inner item.
                return aggregateKind ?? FailureKind.Unknown;
            }
        }

        return FailureKind.Unknown;
    }

    /// <summary>
    /// Classifies a single exception instance without walking inner exceptions.
    /// </summary>
    private static FailureKind ClassifyLocal(Exception ex)
    {
        switch (ex)
        {
            case ValidationException ve:
                // IsRecoverable null gives Unknown so the inner chain is still examined.
                if (ve.IsRecoverable == true)
                    return FailureKind.Transient;

                if (ve.IsRecoverable == false)
                    return FailureKind.Permanent;

                return FailureKind.Unknown;

            case DraritixHttpException ihe:
            {
                FailureKind statusKind = ClassifyHttpStatus(ihe.StatusCode);
                // HTTP status takes precedence; transport status is used only when the status
                // gives no answer.
                return statusKind == FailureKind.Unknown
                    ? ClassifyTransportStatus(ihe.TransportStatus)
                    : statusKind;
            }

            case InvalidOperationException ioe:
            {
                if (TryGetWebExceptionInfo(
                    ioe,
                    out HttpStatusCode? httpStatusCode,
                    out WebExceptionStatus transportStatus))
                {
                    return ClassifyHttpStatus(httpStatusCode) is var c && c != FailureKind.Unknown
                        ? c
                        : ClassifyTransportStatus(transportStatus);
                }

                // Last-resort string-based heuristic on the raw exception message.
                return IsSocketConnectionTimeoutByMessageString(ex.Message)
                    ? FailureKind.Transient
                    : FailureKind.Unknown;
            }

            // A cancellation wrapping a TimeoutException counts as transient; any other
            // cancellation is final.
            case OperationCanceledException:
                // Timeout token cancellations should remain retry-friendly.
                return ex.InnerException is TimeoutException
                    ? FailureKind.Transient
                    : FailureKind.Cancelled;

            case TimeoutException:
                return FailureKind.Transient;

            case ThreadAbortException:
                return FailureKind.Cancelled;
        }

        return FailureKind.Unknown;
    }

    /// <summary>
    /// Ordinal match of any listed fragment anywhere in the message, e.g. "Connection time-out".
    /// </summary>
    private static bool IsSocketConnectionTimeoutByMessageString(string message)
    {
        foreach (var entry in TimeoutMessageFragments)
        {
            if (message.IndexOf(entry, StringComparison.Ordinal) >= 0)
                return true;
        }

        return false;
    }
    
    // Recover the underlying Net.HTTP status code AND transport status from an
    // InvalidOperationException that wraps a WebException.
    private static bool TryGetWebExceptionInfo(
        InvalidOperationException ioe,
        out HttpStatusCode? statusCode,
        out WebExceptionStatus transportStatus)
    {
        // Only a WebException yields info; a non-HTTP response leaves statusCode null while
        // transportStatus is still set.
        if (ioe is WebException we)
        {
            statusCode = (we.Response as HttpWebResponse)?.StatusCode;
            transportStatus = we.Status;
            return true;
        }

        statusCode = null;
        // Success maps to Unknown in ClassifyTransportStatus, so this default adds no
        // classification.
        transportStatus = WebExceptionStatus.Success;
        return false;
    }
}
