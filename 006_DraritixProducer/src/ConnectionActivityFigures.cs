using System;

using Draritix.Basics;

namespace Draritix.Producer;

/// <summary>
/// Tells the figures of one call, whether it completed (<see cref="LoggedSessionIO.IsCompleted"/>) or is still open: exact figures upon completion, figures so far of a call still being executed.
/// </summary>
public static class ConnectionActivityFigures
{
    /// <summary>
    /// Tells how long upon clock the call lasted in milliseconds, or, should it still be open, for how long it has been running up to <paramref name="nowUtc"/>.
    /// </summary>
    /// <param name="call">The call to report upon.</param>
    /// <param name="nowUtc">Moment until which the duration of an open call is measured.</param>
    public static double? GetDurationMs(LoggedSessionIO call, DateTime nowUtc)
    {
        // A completed call reports its recorded duration, which may itself be null.
        if (call.IsCompleted)
        {
            return call.DurationOnClockMs;
        }

        // Max guards against a start lying after nowUtc, e.g. through clock skew, so an open call
        // never reports a negative duration.
        return Math.Max(0.0, (nowUtc - call.ExecutionDateUtc).TotalMilliseconds);
    }

    /// <summary>
    /// Tells the number of rows of the call; the number so far while the call is still open.
    /// </summary>
    public static long? GetRowCount(LoggedSessionIO call)
    {
        // An open call has no final count yet, so its running figure is reported instead.
        if (!call.IsCompleted)
        {
            return call.RowCountSoFar;
        }

        return call.RowCount;
    }

    /// <summary>
    /// Tells the number of bytes sent by the call; the number so far while the call is still open.
    /// </summary>
    public static long? GetBytesSent(LoggedSessionIO call)
    {
        if (!call.IsCompleted)
        {
            return call.BytesSentSoFar;
        }

        return call.BytesSent;
    }

    /// <summary>
    /// Tells the number of bytes received by the call; the number so far while the call is still open.
    /// </summary>
    public static long? GetBytesReceived(LoggedSessionIO call)
    {
        if (!call.IsCompleted)
        {
            return call.BytesReceivedSoFar;
        }

        return call.BytesReceived;
    }
}
