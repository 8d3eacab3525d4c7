using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// What a node without a database keeps of its monitoring, in memory: the events, the minute
/// statistics of the requests, the refusals per hour and the process resources, each for a limited
/// time or number. Thread-safe.
/// </summary>
public sealed class MemoryMonitoringStore
{
    private readonly object gate = new();
    private readonly LinkedList<MemoryEvent> events = new();
    private readonly Dictionary<long, MemoryEvent> eventsById = new();
    private readonly Dictionary<(DateTime Minute, string Kind), MinuteBucket> minutes = new();
    private readonly Dictionary<(DateTime Hour, string Reason, string Pattern, string Code), long> refusals = new();
    private readonly LinkedList<(DateTime MomentUtc, long WorkingSetBytes, decimal CpuPercent)> processes = new();
    private readonly LinkedList<(DateTime MomentUtc, string Series, long Value)> gauges = new();
    private readonly TimeSpan minutesKept;
    private readonly TimeSpan hoursKept;
    private readonly int eventsKept;
    private long lastEventId;

    /// <param name="minuteBucketsHours">Hours that the minute statistics and process resources are kept.</param>
    /// <param name="hourBucketsDays">Days that the refusals per hour are kept.</param>
    /// <param name="eventsInMemory">The most events kept; the oldest go first.</param>
    public MemoryMonitoringStore(int minuteBucketsHours, int hourBucketsDays, int eventsInMemory)
    {
        minutesKept = TimeSpan.FromHours(Math.Max(1, minuteBucketsHours));
        hoursKept = TimeSpan.FromDays(Math.Max(1, hourBucketsDays));
        eventsKept = Math.Max(1, eventsInMemory);
    }

    /// <summary>When the store started collecting (UTC); nothing from before is known.</summary>
    public DateTime StartedUtc { get; } = DateTime.UtcNow;

    /// <summary>The number of events kept.</summary>
    public int EventCount
    {
        get
        {
            lock (gate)
            {
                return events.Count;
            }
        }
    }

    /// <summary>
    /// Keeps an event; returns its number, by which suppressed repeats are added to it.
    /// </summary>
    public long AddEvent(DateTime occurredUtc, string level, string messageCode, string message, string? origin, string? path, string? requestId, string? traceId, string? exceptionId)
    {
        lock (gate)
        {
            MemoryEvent memoryEvent = new MemoryEvent
            {
                EventId = ++lastEventId,
                OccurredUtc = occurredUtc,
                Level = level,
                MessageCode = messageCode,
                Message = message,
                Origin = origin,
                Path = path,
                RequestId = requestId,
                TraceId = traceId,
                ExceptionId = exceptionId,
            };

            events.AddLast(memoryEvent);
            eventsById[memoryEvent.EventId] = memoryEvent;

            while (events.Count > eventsKept)
            {
                eventsById.Remove(events.First!.Value.EventId);
                events.RemoveFirst();
            }

            return memoryEvent.EventId;
        }
    }

    /// <summary>
    /// Adds the number of repeats left out to a kept event; nothing when the event is gone.
    /// </summary>
    public void AddSuppressed(long eventId, int suppressed)
    {
        lock (gate)
        {
            if (eventsById.TryGetValue(eventId, out MemoryEvent? memoryEvent))
            {
                memoryEvent.Suppressed += suppressed;
            }
        }
    }

    /// <summary>
    /// The events that pass the filter, newest first, at most <paramref name="limit"/>.
    /// </summary>
    public IReadOnlyList<MemoryEvent> Events(Func<MemoryEvent, bool> filter, int limit)
    {
        MemoryEvent[] snapshot;

        lock (gate)
        {
            snapshot = events.ToArray();
        }

        return snapshot.Reverse().Where(filter).Take(Math.Max(0, limit)).ToList();
    }

    /// <summary>
    /// Adds the requests of an ended minute of a kind of request.
    /// </summary>
    public void AddMinute(DateTime minute, string kind, MinuteBucket bucket)
    {
        lock (gate)
        {
            minutes[(minute, kind)] = bucket;
        }
    }

    /// <summary>
    /// Adds refused requests to their hour.
    /// </summary>
    public void AddRefusal(DateTime hour, string reason, string pattern, string code, long count)
    {
        lock (gate)
        {
            var key = (hour, reason, pattern, code);
            refusals[key] = refusals.TryGetValue(key, out long counted) ? counted + count : count;
        }
    }

    /// <summary>
    /// Adds a sample of the resources of the process.
    /// </summary>
    public void AddProcess(DateTime momentUtc, long workingSetBytes, decimal cpuPercent)
    {
        lock (gate)
        {
            processes.AddLast((momentUtc, workingSetBytes, cpuPercent));
        }
    }

    /// <summary>
    /// Adds a sample of a gauge series of the product, such as the connections open at that moment.
    /// </summary>
    public void Observe(string series, DateTime momentUtc, long value)
    {
        lock (gate)
        {
            gauges.AddLast((momentUtc, series, value));
        }
    }

    /// <summary>
    /// Forgets the minutes, process and gauge samples older than the hours kept, and the refusals older
    /// than the days kept.
    /// </summary>
    public void Trim(DateTime nowUtc)
    {
        lock (gate)
        {
            foreach (var key in minutes.Keys.Where(_key => _key.Minute < nowUtc - minutesKept).ToList())
            {
                minutes.Remove(key);
            }

            foreach (var key in refusals.Keys.Where(_key => _key.Hour < nowUtc - hoursKept).ToList())
            {
                refusals.Remove(key);
            }

            while (processes.First is not null && processes.First.Value.MomentUtc < nowUtc - minutesKept)
            {
                processes.RemoveFirst();
            }

            while (gauges.First is not null && gauges.First.Value.MomentUtc < nowUtc - minutesKept)
            {
                gauges.RemoveFirst();
            }
        }
    }
}
