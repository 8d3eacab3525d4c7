namespace Draritix.Basics;

/// <summary>
/// The periods in which the executions of a progress node were busy, to take the time they
/// were busy together as a union instead of a sum.
/// </summary>
public sealed class ProgressBusyTime
{
    private readonly List<(DateTime StartUtc, DateTime EndUtc)> periods = new List<(DateTime StartUtc, DateTime EndUtc)>();

    /// <summary>
    /// Adds a busy period; one that ends before its start counts as empty.
    /// </summary>
    public void Add(DateTime startUtc, DateTime endUtc)
    {
        lock (periods)
        {
            periods.Add((startUtc, endUtc < startUtc ? startUtc : endUtc));
        }
    }

    /// <summary>
    /// The milliseconds covered by the given periods and by the periods of the given busy times
    /// together, overlaps counted once.
    /// </summary>
    public static double GetUnionMs(IEnumerable<(DateTime StartUtc, DateTime EndUtc)> actives, IEnumerable<ProgressBusyTime> busyTimes)
    {
        List<(DateTime StartUtc, DateTime EndUtc)> all = new List<(DateTime StartUtc, DateTime EndUtc)>(actives ?? Enumerable.Empty<(DateTime StartUtc, DateTime EndUtc)>());

        foreach (ProgressBusyTime busyTime in busyTimes ?? Enumerable.Empty<ProgressBusyTime>())
        {
            lock (busyTime.periods)
            {
                all.AddRange(busyTime.periods);
            }
        }

        all.Sort((one, other) => one.StartUtc.CompareTo(other.StartUtc));

        double totalMs = 0d;
        DateTime? stretchStartUtc = null;
        DateTime stretchEndUtc = default;

        foreach ((DateTime startUtc, DateTime endUtc) in all)
        {
            if (stretchStartUtc.HasValue && startUtc <= stretchEndUtc)
            {
                if (endUtc > stretchEndUtc)
                {
                    stretchEndUtc = endUtc;
                }

                continue;
            }

            if (stretchStartUtc.HasValue)
            {
                totalMs += (stretchEndUtc - stretchStartUtc.Value).TotalMilliseconds;
            }

            stretchStartUtc = startUtc;
            stretchEndUtc = endUtc < startUtc ? startUtc : endUtc;
        }

        if (stretchStartUtc.HasValue)
        {
            totalMs += (stretchEndUtc - stretchStartUtc.Value).TotalMilliseconds;
        }

        return totalMs;
    }
}
