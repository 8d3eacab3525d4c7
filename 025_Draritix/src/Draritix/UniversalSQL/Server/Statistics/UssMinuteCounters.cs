using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Draritix.Data;
using Draritix.Basics;

namespace Draritix.UniversalSQL.Server.Statistics;

/// <summary>
/// A statement shape that was not recognised: how many, how recently, and what one of
/// them looked like.
/// </summary>
public sealed class UssUnrecognised
{
    public long Count;

    public string Tool { get; init; } = string.Empty;

    /// <summary>
    /// The first statement of this shape, trimmed and with personal data masked.
    /// </summary>
    public string Example { get; init; } = string.Empty;

    public DateTime LastUtc { get; set; }
}

/// <summary>
/// The counters themselves, held statically.
/// </summary>
public static class UssMinuteCounters
{
    /// <summary>
    /// The limits memory is bounded by per minute. The values come off the wire, so
    /// past the limit nothing new is allocated per connection.
    /// </summary>
    internal static int MaxClientsPerMinute { get; set; } = 2000;
    /// <summary>
    /// With 500 shapes already held, a new shape is dropped for the rest of the minute while known
    /// shapes keep counting.
    /// </summary>
    internal static int MaxUnrecognisedShapes { get; set; } = 500;

    /// <summary>
    /// The error numbers counted as a refused logon rather than a failed statement.
    /// </summary>
    private static readonly HashSet<int> LogonRefusals =
    [
        4060,
        49000, 49001, 49004, 49005, 49006, 49007, 49008, 49009, 49010, 49013,
    ];

    /// <summary>
    /// Matches quoted strings with doubled quotes inside them, and whole integers or decimals;
    /// numbers inside identifiers are not matched because of the word boundaries.
    /// </summary>
    private static readonly Regex StringLiteral =
        new("'(?:[^']|'')*'|\\b\\d+(?:\\.\\d+)?\\b", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// The minute being written to right now.
    /// </summary>
    private static UssMinute _current = new(MinuteOf(DateTime.UtcNow));

    private static readonly ConcurrentQueue<UssMinute> _ended = new();

    public static UssMinute Current
    {
        get
        {
            // Rolls over lazily on first use in a new minute; with no traffic, an ended minute is
            // queued only when something next reads Current.
            var minute = Volatile.Read(ref _current);
            var now = MinuteOf(DateTime.UtcNow);

            if (minute.MinuteUtc == now)
            {
                return minute;
            }

            var fresh = new UssMinute(now);

            // Only the thread whose swap succeeds queues the old minute, so each minute is queued
            // exactly once.
            if (Interlocked.CompareExchange(ref _current, fresh, minute) == minute)
            {
                _ended.Enqueue(minute);
                return fresh;
            }

            // Another path rolled it over first.
            return Volatile.Read(ref _current);
        }
    }

    /// <summary>
    /// The minutes that have ended since the last call.
    /// </summary>
    public static IReadOnlyList<UssMinute> TakeEnded()
    {
        // Forces a rollover so a minute that ended while idle is queued before draining.
        _ = Current;

        var result = new List<UssMinute>();

        while (_ended.TryDequeue(out var minute))
        {
            result.Add(minute);
        }

        return result;
    }

    public static DateTime MinuteOf(DateTime utc)
        => new(utc.Ticks - utc.Ticks % TimeSpan.TicksPerMinute, DateTimeKind.Utc);

    /// <summary>
    /// Counts an accepted logon against the client that made it; past the limit, new
    /// clients are counted as "Other" per TDS version and encryption mode.
    /// </summary>
    internal static void CountLogon(UssClientKey client)
    {
        // Reads Current once so the increment and the client count land in the same minute.
        var minute = Current;

        Interlocked.Increment(ref minute.LogonsAccepted);

        // Known clients keep their own key past the limit; from 2000 keys on, a new client falls
        // under "Other" per TDS version and encryption, which keeps the set bounded.
        var key = minute.ConnectionsByClient.Count < MaxClientsPerMinute || minute.ConnectionsByClient.ContainsKey(client)
            ? client
            : new UssClientKey("Other", "Other", "Other", client.TdsVersion, client.Encryption);

        minute.ConnectionsByClient.AddOrUpdate(key, 1L, (_, n) => n + 1);
    }

    /// <summary>
    /// Counts one statement.
    /// </summary>
    internal static void CountStatement()
        => Interlocked.Increment(ref Current.Statements);

    internal static void CountRowsSent()
        => Interlocked.Increment(ref Current.RowsSent);

    internal static void AddBytesIn(long bytes)
        => Interlocked.Add(ref Current.BytesIn, bytes);

    internal static void AddBytesOut(long bytes)
        => Interlocked.Add(ref Current.BytesOut, bytes);

    internal static void CountCancellation()
        => Interlocked.Increment(ref Current.Cancellations);

    internal static void RecordDuration(TimeSpan duration)
    {
        var minute = Current;
        // Truncates to whole milliseconds; 99.9 ms counts as 99 and lands in the first bucket.
        var ms = (long)duration.TotalMilliseconds;

        var b = 0;

        // Upper bounds are exclusive: exactly 100 ms goes to the second bucket.
        while (b < UssMinute.UpperBoundsMs.Length && ms >= UssMinute.UpperBoundsMs[b])
        {
            b++;
        }

        Interlocked.Increment(ref minute.DurationHistogram[b]);

        // Raise the maximum without a lock.
        long current;
        // Retries only while ms is still larger; when another thread stored a bigger value, the
        // loop ends.
        do
        {
            current = Interlocked.Read(ref minute.DurationMaxMs);
        }
        while (ms > current && Interlocked.CompareExchange(ref minute.DurationMaxMs, ms, current) != current);
    }

    internal static void RecordError(int number, bool endsStatement, bool succeeded)
    {
        var minute = Current;

        minute.ErrorsByNumber.AddOrUpdate(number, 1L, (_, n) => n + 1);

        // A logon refusal is still counted under its error number but never as a failed statement.
        if (LogonRefusals.Contains(number))
        {
            Interlocked.Increment(ref minute.LogonsRefused);
            return;
        }

        if (endsStatement && !succeeded)
        {
            Interlocked.Increment(ref minute.StatementsFailed);
        }
    }

    internal static void RecordUnrecognised(GlobalState owner, ExecutionOptions options, string tool, string statement)
    {
        var minute = Current;
        var shape = ShapeOf(statement);

        // The check and the add are separate, so under concurrency the count can pass the limit
        // slightly.
        if (!minute.Unrecognised.ContainsKey(shape) && minute.Unrecognised.Count >= MaxUnrecognisedShapes)
        {
            return;
        }

        // The factory can run more than once under a race, but only one entry is kept; masking
        // runs on the trimmed text.
        var entry = minute.Unrecognised.GetOrAdd(
            shape,
            _ => new UssUnrecognised
            {
                Tool = tool,
                Example = PersonalDataMasking.MaskStatement(owner, options, Trim(statement)) ?? string.Empty,
            });

        Interlocked.Increment(ref entry.Count);
        // Set without synchronisation; concurrent writers may leave a slightly older time.
        entry.LastUtc = DateTime.UtcNow;
    }

    /// <summary>
    /// The statement with every string and numeric literal replaced by a question mark
    /// and its whitespace collapsed, at most 2000 characters.
    /// </summary>
    public static string ShapeOf(string statement)
    {
        var replaced = StringLiteral.Replace(statement, "?");
        // Splitting on null splits on all whitespace, so tabs and newlines collapse to single
        // spaces.
        var collapsed = string.Join(' ', replaced.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries));

        return Trim(collapsed);
    }

    /// <summary>
    /// Cuts at 2000 characters with no marker.
    /// </summary>
    private static string Trim(string value)
        => value.Length <= 2000 ? value : value[..2000];
}
