using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// The latest structured trace records of this process in memory, for the trace page of the
/// admin site: at most a number of records and of bytes, the oldest dropped first.
/// Thread-safe: records arrive from worker threads.
/// </summary>
public sealed class TraceRing
{
    private readonly LinkedList<TraceLine> lines = new();
    private readonly int maximumLines;
    private readonly long maximumBytes;
    private long bytes;

    /// <param name="maximumLines">The most records kept.</param>
    /// <param name="maximumBytes">The most characters of JSON kept, counted as two bytes each.</param>
    public TraceRing(int maximumLines, long maximumBytes)
    {
        this.maximumLines = Math.Max(1, maximumLines);
        this.maximumBytes = Math.Max(1, maximumBytes);
    }

    /// <summary>
    /// The ring of this process, set while process monitoring runs.
    /// </summary>
    public static TraceRing? Current { get; set; }

    /// <summary>
    /// Adds a record given as JSON; text that is no JSON object is left out.
    /// </summary>
    public void Add(string json)
    {
        TraceLine? line = TraceLine.Parse(json);

        if (line is null)
        {
            return;
        }

        lock (lines)
        {
            lines.AddLast(line);
            bytes += 2L * json.Length;

            while (lines.Count > 1 && (lines.Count > maximumLines || bytes > maximumBytes))
            {
                bytes -= 2L * lines.First!.Value.Json.Length;
                lines.RemoveFirst();
            }
        }
    }

    /// <summary>
    /// The records that pass the filter, newest first, at most <paramref name="limit"/>.
    /// </summary>
    public IReadOnlyList<TraceLine> Read(Func<TraceLine, bool> filter, int limit)
    {
        TraceLine[] snapshot;

        lock (lines)
        {
            snapshot = lines.ToArray();
        }

        return snapshot.Reverse().Where(filter).Take(Math.Max(0, limit)).ToList();
    }

    /// <summary>
    /// The most records kept, and when the oldest and the newest record kept were written; null
    /// when the ring is empty.
    /// </summary>
    public (int Capacity, DateTime? OldestUtc, DateTime? NewestUtc) Describe()
    {
        lock (lines)
        {
            return (maximumLines, lines.First?.Value.OccurredUtc, lines.Last?.Value.OccurredUtc);
        }
    }
}
