using System;

namespace Draritix.Basics;

/// <summary>
/// A limiter's usage and sleeps, as shown on a progress card.
/// </summary>
public sealed class ProgressLimiter
{
    /// <summary>
    /// Label.
    /// </summary>
    public string Label { get; set; } = string.Empty;

    /// <summary>
    /// The scope of the figures.
    /// </summary>
    public ProgressLimiterScope Scope { get; set; }

    /// <summary>
    /// Period in seconds.
    /// </summary>
    public double PeriodSeconds { get; set; }

    /// <summary>
    /// Allowance: maximum per period.
    /// </summary>
    public long? Allowance { get; set; }

    /// <summary>
    /// Measured count in the period.
    /// </summary>
    public long Used { get; set; }

    /// <summary>
    /// Times the limiter slept the calling thread.
    /// </summary>
    public int SleepCount { get; set; }

    /// <summary>
    /// Milliseconds slept.
    /// </summary>
    public double SleepMs { get; set; }

    /// <summary>
    /// Fraction of the allowance used, zero when none is specified.
    /// </summary>
    public double Fraction
    {
        get
        {
            // Without an allowance, or with one of zero or less, the result is 0, which also
            // avoids dividing by zero; usage above the allowance is capped at 1.
            return Allowance is null || Allowance <= 0 ? 0 : Math.Min(1, (double)Used / Allowance.Value);
        }
    }

    /// <summary>
    /// Whether the limiter slept.
    /// </summary>
    public bool IsBinding
    {
        get
        {
            // The limiter counts as binding only once it has actually slept, however close Used
            // comes to the allowance.
            return SleepCount > 0;
        }
    }
}
