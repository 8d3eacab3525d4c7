namespace Draritix.Data;

/// <summary>
/// Hoe een tabel pre-emptive geladen wordt.
/// </summary>
public sealed class PreemptiveLoadSpecification
{
    /// <summary>
    /// The default load is a partial one at normal priority, with a prior of 0.25 and a freshness
    /// of 10 minutes (600 s).
    /// </summary>
    public PreemptiveLoadSpecification(
        PreemptiveLoadKind kind = PreemptiveLoadKind.PageSet,
        PreemptiveLoadPriority priority = PreemptiveLoadPriority.Normal,
        double prior = 0.25,
        double freshnessAgeSec = 10 * 60,
        bool includeOnFirstUse = true,
        long? maximumNumberOfRows = null)
    {
        Kind = kind;
        Priority = priority;
        Prior = prior;
        FreshnessAgeSec = freshnessAgeSec;
        IncludeOnFirstUse = includeOnFirstUse;
        MaximumNumberOfRows = maximumNumberOfRows;
    }

    public PreemptiveLoadKind Kind { get; }

    public PreemptiveLoadPriority Priority { get; }

    /// <summary>
    /// Hoe zeker vóór-het-statement-gebruik men is.
    /// </summary>
    public double Prior { get; }

    /// <summary>
    /// Hoe oud de geladen gegevens hooguit mogen zijn, in seconden.
    /// </summary>
    public double FreshnessAgeSec { get; }

    public bool IncludeOnFirstUse { get; }

    /// <summary>
    /// Null means no row limit; values are not validated here, unlike on the hint.
    /// </summary>
    public long? MaximumNumberOfRows { get; }
}
