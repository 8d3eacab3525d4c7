using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Configures a relation analysis.
/// </summary>
/// <remarks>
/// Limits are expressed as shares of the connection's allowances per window.
/// </remarks>
public sealed class RelationAnalysisSettings
{
    /// <summary>
    /// Default share of the daily allowance the analysis may use.
    /// </summary>
    public const double DefaultDailyShare = 0.6;

    /// <summary>
    /// Default share of the short allowance the analysis may use.
    /// </summary>
    public const double DefaultShortShare = 0.75;

    /// <summary>
    /// Default number of move values reported per relation.
    /// </summary>
    public const int DefaultMaximumMovedValues = 20;

    /// <summary>
    /// Maximum number of example key values reported per issue.
    /// </summary>
    public const int MaximumExampleIds = 20;

    /// <summary>
    /// Default maximum age in days of cached pages.
    /// </summary>
    public const int DefaultCacheMaxAgeDays = 7;

    /// <summary>
    /// Whether fetched pages are kept in the cache for later use.
    /// </summary>
    public bool KeepPagesInCache { get; set; } = true;

    /// <summary>
    /// Maximum age in days of cached pages to serve from the cache.
    /// </summary>
    public int CacheMaxAgeDays { get; set; } = DefaultCacheMaxAgeDays;

    /// <summary>
    /// Share of the short allowance the analysis may use.
    /// </summary>
    public double MinuteShare { get; set; } = DefaultShortShare;

    /// <summary>
    /// Share of the short allowance the analysis may use.
    /// </summary>
    public double HourShare { get; set; } = DefaultShortShare;

    /// <summary>
    /// Share of the daily allowance the analysis may use.
    /// </summary>
    public double DayShare { get; set; } = DefaultDailyShare;

    /// <summary>
    /// Limits the analysis to some partitions.
    /// </summary>
    public IReadOnlyList<string> Partitions { get; set; }

    /// <summary>
    /// When enabled, relations between enforced keys are tested on the data.
    /// </summary>
    public bool TestEnforcedKeys { get; set; }

    /// <summary>
    /// When enabled, key candidates are searched.
    /// </summary>
    public bool FindCandidates { get; set; } = true;

    /// <summary>
    /// When enabled, relations may be rejected early.
    /// </summary>
    public bool EarlyRefutation { get; set; } = true;

    /// <summary>
    /// Maximum number of move values kept per relation report.
    /// </summary>
    public int MaximumMovedValues { get; set; } = DefaultMaximumMovedValues;

    /// <summary>
    /// Limits the analysis to some tables.
    /// </summary>
    public IReadOnlyList<string> Tables { get; set; }

    /// <summary>
    /// When enabled, only declared relations are tested.
    /// </summary>
    public bool OnlyDeclaredRelations { get; set; }

    /// <summary>
    /// Gets the share of the given allowance window the analysis may use.
    /// </summary>
    public double GetShare(AllowanceWindow window)
    {
        // Per-second use is never capped by a share, and any window other than the three listed
        // falls back to the daily share.
        var share = window switch
                    {
                        AllowanceWindow.Second => 1.0,
                        AllowanceWindow.Minute => MinuteShare,
                        AllowanceWindow.Hour   => HourShare,
                        _                      => DayShare
                    };

        // Out-of-range settings are clamped rather than rejected, so 1.4 becomes 1.0 and -0.2
        // becomes 0.0; a share of 0.75 of a 400-call window allows 300 calls.
        return Math.Min(1.0, Math.Max(0.0, share));
    }
}
