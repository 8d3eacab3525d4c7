/*
 * Holds process-wide settings for tiered plan compilation, plus public counters. The static
 * constructor loads the settings once from RuntimeSettings, and the setters can change them
 * afterwards. Reads and writes go through volatile fields or Interlocked and Volatile calls, so
 * other threads see updates.
 */
using System.Threading;
using Draritix.Basics;

namespace Draritix.Sql.V1;

/// <summary>
/// Settings and counters for tiered plan compilation, initialized from the runtime settings.
/// </summary>
public static class TieredCompileSettings
{
    private static volatile bool enabled;
    /// <summary>
    /// long.MaxValue acts as a threshold that is never reached; the setters also store it for zero
    /// or negative input.
    /// </summary>
    private static long countThreshold = long.MaxValue;
    private static long timeThresholdTicks = long.MaxValue;
    private static double adaptiveFactor;
    private static volatile bool background;

    /// <summary>
    /// Plain public counter fields; nothing in this class updates them.
    /// </summary>
    public static long Entries;
    public static long TierUps;
    public static long CallsAtTierUp;
    public static long TierUpCompileTicks;

    /// <summary>
    /// Runs before the first access to any member, so each setting starts from the runtime settings
    /// until a setter changes it.
    /// </summary>
    static TieredCompileSettings()
    {
        var planReuse = RuntimeSettings.Current.Sql.V1.PlanReuse;
        Enabled = planReuse.TieredCompileEnabled;
        CountThreshold = planReuse.TieredCompileEvaluationThreshold;
        TimeThresholdMs = planReuse.TieredCompileTimeThresholdMs;
        AdaptiveFactor = planReuse.TieredCompileAdaptiveFactor;
        Background = planReuse.TieredCompileBackgroundEnabled;
    }

    public static double AdaptiveBaseMs { get; set; } = 0.33;

    public static double AdaptiveNodeMs { get; set; } = 0.0114;

    public static bool Enabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    public static long CountThreshold
    {
        get { return Interlocked.Read(ref countThreshold); }
        set
        {
            // Zero or a negative value disables the count threshold by storing long.MaxValue.
            Interlocked.Exchange(ref countThreshold, value > 0 ? value : long.MaxValue);
        }
    }

    public static long TimeThresholdTicks
    {
        get
        {
            return Interlocked.Read(ref timeThresholdTicks);
        }
    }

    /// <summary>
    /// Converted to Stopwatch ticks: with a Stopwatch.Frequency of 10,000,000, 2.5 ms becomes
    /// 25,000 ticks, and zero or less stores long.MaxValue. There is no getter, so
    /// TimeThresholdTicks is the way to read the value.
    /// </summary>
    public static double TimeThresholdMs
    {
        set
        {
            Interlocked.Exchange(
                ref timeThresholdTicks,
                value > 0 ? (long)(value * System.Diagnostics.Stopwatch.Frequency / 1000.0) : long.MaxValue);
        }
    }

    public static double AdaptiveFactor
    {
        get { return Volatile.Read(ref adaptiveFactor); }
        set { Volatile.Write(ref adaptiveFactor, value); }
    }

    public static bool Background
    {
        get { return background; }
        set { background = value; }
    }
}
