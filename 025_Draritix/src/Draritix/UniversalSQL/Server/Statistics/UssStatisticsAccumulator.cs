using System;
using System.Collections.Concurrent;

namespace Draritix.UniversalSQL.Server.Statistics;

/// <summary>
/// What is counted for one minute.
///
/// Histograms rather than an average: a minute with one slow statement and a hundred
/// fast ones has an acceptable average and an 8 second problem.
/// </summary>
public sealed class UssMinute
{
    /// <summary>
    /// The exclusive upper bounds of the duration buckets in milliseconds; the last
    /// bucket holds everything from 30 seconds up.
    /// </summary>
    public static readonly int[] UpperBoundsMs = [ 100, 250, 1000, 2500, 5000, 30_000 ];

    /// <summary>
    /// One bucket more than there are bounds: with six bounds there are seven buckets, the seventh
    /// for 30 seconds and over.
    /// </summary>
    public readonly long[] DurationHistogram = new long[UpperBoundsMs.Length + 1];

    public UssMinute(DateTime minuteUtc)
    {
        MinuteUtc = minuteUtc;
    }

    public DateTime MinuteUtc { get; }

    /// <summary>
    /// Plain fields rather than properties so they can be passed by ref to Interlocked.
    /// </summary>
    public long LogonsAccepted;
    public long LogonsRefused;

    public long Statements;
    public long StatementsFailed;

    public long RowsSent;
    public long BytesIn;
    public long BytesOut;

    public long Cancellations;

    /// <summary>
    /// Raised only through a compare-and-swap loop, never lowered within a minute.
    /// </summary>
    public long DurationMaxMs;

    public ConcurrentDictionary<int, long> ErrorsByNumber { get; } = new();

    /// <summary>
    /// Per connecting client. The key carries the TDS version and the encryption mode.
    /// </summary>
    public ConcurrentDictionary<UssClientKey, long> ConnectionsByClient { get; } = new();

    /// <summary>
    /// Per statement shape — see <see cref="UssMinuteCounters.ShapeOf"/>.
    /// </summary>
    public ConcurrentDictionary<string, UssUnrecognised> Unrecognised { get; } = new(StringComparer.Ordinal);
}

/// <summary>
/// Who a connection came from, as far as they said.
/// </summary>
public sealed record UssClientKey(
    string Tool,
    string Application,
    string Library,
    string TdsVersion,
    string Encryption);
