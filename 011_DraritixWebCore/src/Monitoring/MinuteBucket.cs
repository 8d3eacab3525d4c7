/*
 * Accumulates per-request counters and a latency histogram that many threads can update at once.
 * Add changes every field with Interlocked operations and the properties read them back the same
 * way, so no lock is needed. Each value is consistent on its own, but reading several properties
 * gives no single snapshot. The bool overload maps isBot to a reader string and never marks a
 * request as left early.
 */
using System.Threading;

#pragma warning disable IDE0079 // Remove unnecessary suppression
#pragma warning restore IDE0079 // Remove unnecessary suppression
#pragma warning disable IDE1006 // Naming Styles

namespace Draritix.Web.Core.Monitoring;

public sealed class MinuteBucket
{
    /// <summary>
    /// Ascending limits in milliseconds; a duration lands in the first slot whose bound is greater
    /// than it.
    /// </summary>
    public static readonly int[] UpperBoundsMs = { 50, 100, 250, 500, 1000, 2500 };

    public MinuteBucket()
    {
    }

    internal long requests;
    internal long bot;
    internal long status4xx;
    internal long status5xx;
    internal long refused;
    internal long engines;
    internal long agents;
    internal long notFound;
    // Requests that stopped waiting before a response.
    internal long leftEarly;
    /// <summary>
    /// One slot per bound plus a final overflow slot for 2500 ms or more, seven slots in all.
    /// </summary>
    internal readonly long[] buckets = new long[UpperBoundsMs.Length + 1];
    internal long maxMs;

    public long Requests
    {
        get
        {
            return Interlocked.Read(ref requests);
        }
    }

    public long Bot
    {
        get
        {
            return Interlocked.Read(ref bot);
        }
    }

    public long Status4xx
    {
        get
        {
            return Interlocked.Read(ref status4xx);
        }
    }

    public long Status5xx
    {
        get
        {
            return Interlocked.Read(ref status5xx);
        }
    }

    public long Refused
    {
        get
        {
            return Interlocked.Read(ref refused);
        }
    }

    public long Engines
    {
        get
        {
            return Interlocked.Read(ref engines);
        }
    }

    public long Agents
    {
        get
        {
            return Interlocked.Read(ref agents);
        }
    }

    public long NotFound
    {
        get
        {
            return Interlocked.Read(ref notFound);
        }
    }

    public long LeftEarly
    {
        get
        {
            return Interlocked.Read(ref leftEarly);
        }
    }

    public long MaxMs
    {
        get
        {
            return Interlocked.Read(ref maxMs);
        }
    }

    public long[] Histogram
    {
        get
        {
            // Each slot is read separately into a new array the caller owns.
            var result = new long[buckets.Length];

            for (var i = 0; i < result.Length; i++)
            {
                result[i] = Interlocked.Read(ref buckets[i]);
            }

            return result;
        }
    }

    public void Add(int status, bool isBot, bool refusedRequest, long ms)
    {
        Add(
            status,
            isBot
                ? "robot"
                : "person",
            refusedRequest,
            leftEarlyRequest: false,
            ms);
    }

    public void Add(
        int status, string reader, bool refusedRequest, bool leftEarlyRequest, long ms)
    {
        Interlocked.Increment(ref requests);

        // Refused requests never count toward bot, engines or agents.
        if (!refusedRequest)
        {
            // Any reader other than "person", including "engine", "agent" or null, counts as a
            // bot.
            if (reader != "person")
            {
                Interlocked.Increment(ref bot);
            }

            // Who sent it.
            if (reader == "engine")
            {
                Interlocked.Increment(ref engines);
            }
            else if (reader == "agent")
            {
                Interlocked.Increment(ref agents);
            }
        }

        if (status == 404)
        {
            Interlocked.Increment(ref notFound);
        }

        if (leftEarlyRequest)
        {
            Interlocked.Increment(ref leftEarly);
        }

        // A 404 counts in both notFound and status4xx.
        if (status >= 500)
        {
            Interlocked.Increment(ref status5xx);
        }
        else if (status >= 400)
        {
            Interlocked.Increment(ref status4xx);
        }

        if (refusedRequest)
        {
            Interlocked.Increment(ref refused);
        }

        var i = 0;

        // Example: 300 ms passes 50, 100 and 250 and stops at 500, giving slot 3; 2500 ms gives
        // slot 6.
        for (; i < UpperBoundsMs.Length && ms >= UpperBoundsMs[i]; i++)
        {
        }

        Interlocked.Increment(ref buckets[i]);

        long seen = Interlocked.Read(ref maxMs);

        // Retries the compare-and-swap against the newer value until this thread's swap wins or ms
        // no longer exceeds the stored maximum.
        while (ms > seen)
        {
            var was = Interlocked.CompareExchange(ref maxMs, ms, seen);

            if (was == seen)
            {
                break;
            }

            seen = was;
        }
    }
}
