/*
 * Keeps a rolling history of per-minute statistics in two sorted tiers under one lock. Take drains
 * the minutes that UssMinuteCounters has finished and stores them by start time. It then folds
 * minutes older than MinuteHours into hour units and drops hour units older than HourDays. Since
 * reads both tiers oldest first and appends the minute still in progress. Fold is the shared
 * summing step used for hour units. Activate publishes the instance through the static Current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Draritix.UniversalSQL.Server.Statistics;

/// <summary>
/// Two tiers of one-minute units: the last <c>minuteHours</c> hours kept minute for
/// minute, and the last <c>hourDays</c> days folded to hour units. Everything older
/// is forgotten.
/// </summary>
public sealed class UssHistory
{
    private readonly object _lock = new();

    private readonly SortedDictionary<DateTime, UssMinute> _minutes = new();

    private readonly SortedDictionary<DateTime, UssMinute> _hours = new();

    public UssHistory(int minuteHours, int hourDays)
    {
        // Out-of-range settings are pulled in rather than rejected: 0 becomes 1, and 100 hours
        // becomes 48.
        MinuteHours = Math.Clamp(minuteHours, 1, 48);
        HourDays = Math.Clamp(hourDays, 1, 31);
        StartedUtc = DateTime.UtcNow;
    }

    public int MinuteHours { get; }

    public int HourDays { get; }

    public DateTime StartedUtc { get; }

    /// <summary>
    /// Null until Activate is called; a later Activate replaces the earlier instance.
    /// </summary>
    public static UssHistory? Current { get; private set; }

    public void Activate()
        => Current = this;

    public void Take(DateTime nowUtc)
    {
        // Drained before taking the lock, since the concurrent queue needs no lock of its own; the
        // call also rolls over the current minute if its time has passed.
        var ended = UssMinuteCounters.TakeEnded();

        lock (_lock)
        {
            foreach (var minute in ended)
            {
                // A minute start seen again replaces the stored unit instead of adding to it.
                _minutes[minute.MinuteUtc] = minute;
            }

            // Minute tier folds into hour units.
            var minuteLimit = nowUtc.AddHours(-MinuteHours);

            // The keys are copied with ToList so entries can be removed from the dictionary inside
            // the loop.
            foreach (var key in _minutes.Keys.Where(b => b < minuteLimit).ToList())
            {
                var old = _minutes[key];
                // Rounds the minute start down to its hour, e.g. 10:37 UTC becomes 10:00 UTC.
                var hour = new DateTime(key.Ticks - key.Ticks % TimeSpan.TicksPerHour, DateTimeKind.Utc);

                if (!_hours.TryGetValue(hour, out var folded))
                {
                    // The first minute folded into an hour creates the hour unit, with zero
                    // counters, keyed by the hour start.
                    folded = new UssMinute(hour);
                    _hours[hour] = folded;
                }

                Fold(folded, old);
                _minutes.Remove(key);
            }

            // ...and eventually leaves even that.
            var hourLimit = nowUtc.AddDays(-HourDays);

            // An hour unit is dropped once its start is more than HourDays before nowUtc.
            foreach (var key in _hours.Keys.Where(b => b < hourLimit).ToList())
            {
                _hours.Remove(key);
            }
        }
    }

    /// <summary>
    /// Everything at or after <paramref name="sinceUtc"/>, oldest first.
    ///
    /// At minute resolution for the recent hours, hour resolution for the older
    /// ones.
    /// </summary>
    public IReadOnlyList<UssMinute> Since(DateTime sinceUtc)
    {
        var result = new List<UssMinute>();

        lock (_lock)
        {
            // An hour unit is included if its end, start plus one hour, lies after sinceUtc, so an
            // hour only partly in range comes back whole; since 10:30 still includes the 10:00
            // unit.
            result.AddRange(
                _hours
                    .Where(b => b.Key.AddHours(1) > sinceUtc)
                    .Select(b => b.Value));

            result.AddRange(
                _minutes
                    .Where(b => b.Key >= sinceUtc)
                    .Select(b => b.Value));
        }

        // …and the minute that is still in progress, or the chart ends where the last
        // finished one did.
        var current = UssMinuteCounters.Current;

        // The live minute is appended only when it is in range and later than the last listed
        // unit, so the list stays ascending without a repeated minute.
        if (current.MinuteUtc >= sinceUtc
            && (result.Count == 0 || result[^1].MinuteUtc < current.MinuteUtc))
        {
            result.Add(current);
        }

        return result;
    }

    /// <summary>
    /// Adds <paramref name="minute"/> into <paramref name="into"/>.
    /// </summary>
    public static void Fold(UssMinute into, UssMinute minute)
    {
        into.LogonsAccepted += minute.LogonsAccepted;
        into.LogonsRefused += minute.LogonsRefused;

        into.Statements += minute.Statements;
        into.StatementsFailed += minute.StatementsFailed;

        into.RowsSent += minute.RowsSent;
        into.BytesIn += minute.BytesIn;
        into.BytesOut += minute.BytesOut;

        into.Cancellations += minute.Cancellations;

        // The maximum keeps the larger of the two values instead of summing them.
        into.DurationMaxMs = Math.Max(into.DurationMaxMs, minute.DurationMaxMs);

        for (var b = 0; b < into.DurationHistogram.Length; b++)
        {
            into.DurationHistogram[b] += Interlocked.Read(ref minute.DurationHistogram[b]);
        }

        foreach (var error in minute.ErrorsByNumber)
        {
            // A new error number is added with its count; an existing one has the count summed.
            into.ErrorsByNumber.AddOrUpdate(error.Key, error.Value, (_, c) => c + error.Value);
        }

        foreach (var client in minute.ConnectionsByClient)
        {
            into.ConnectionsByClient.AddOrUpdate(client.Key, client.Value, (_, c) => c + client.Value);
        }

        foreach (var shape in minute.Unrecognised)
        {
            // The Tool and Example of the first unit folded in for a shape are kept; later units
            // only add their count and may raise LastUtc.
            var target = into.Unrecognised.GetOrAdd(
                shape.Key,
                _ => new UssUnrecognised
                {
                    Tool = shape.Value.Tool,
                    Example = shape.Value.Example,
                });

            target.Count += shape.Value.Count;

            if (shape.Value.LastUtc > target.LastUtc)
            {
                target.LastUtc = shape.Value.LastUtc;
            }
        }
    }
}
