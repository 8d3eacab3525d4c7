using System;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Immutable retry policy used by the HTTP worker retry loop.
/// </summary>
public sealed class HttpRetrySettings
{
    public HttpRetrySettings(int maxTries, double sleepInitialMs, double sleepMaxMs, double sleepMultiplicator)
    {
        MaxTries = maxTries;
        SleepInitialMs = sleepInitialMs;
        SleepMaxMs = sleepMaxMs;
        SleepMultiplicator = sleepMultiplicator;
    }

    /// <summary>Maximum number of tries for this error family.</summary>
    public int MaxTries { get; }

    /// <summary>Initial backoff sleep in milliseconds.</summary>
    public double SleepInitialMs { get; }

    /// <summary>Upper bound for backoff sleep in milliseconds.</summary>
    public double SleepMaxMs { get; }

    /// <summary>Exponential backoff multiplier (typically 1 for linear retries).</summary>
    public double SleepMultiplicator { get; }

    /// <summary>
    /// Returns a copy whose sleep bounds are at least the platform-requested values.
    /// </summary>
    public HttpRetrySettings WithPlatformRequestedSleep(double platformSleepInitialMs, double platformSleepMaxMs)
    {
        // Only raises the sleep bounds and never lowers them; tries and multiplier are kept.
        // Example: own 500/30000 ms with platform 2000/10000 ms gives 2000/30000 ms.
        return new HttpRetrySettings(
            MaxTries,
            Math.Max(SleepInitialMs, platformSleepInitialMs),
            Math.Max(SleepMaxMs, platformSleepMaxMs),
            SleepMultiplicator);
    }
}
