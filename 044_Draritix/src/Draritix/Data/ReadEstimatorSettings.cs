namespace Draritix.Data;

/// <summary>
/// Settings captures the settings for the read estimator.
/// </summary>
public sealed class ReadEstimatorSettings
{
    private int _maxPartitionsForCount = 100;
    /// <summary>
    /// 3888000 seconds is 45 days, the same as 3888000 / 86400 days; unfiltered counts are kept far
    /// longer than filtered ones.
    /// </summary>
    private int _countMaxAgeSec = 3888000;
    /// <summary>
    /// 3600 seconds is one hour, so a filtered count expires 1080 times sooner than an unfiltered
    /// one by default.
    /// </summary>
    private int _filteredCountMaxAgeSec = 3600;
    private int _countTimeoutMs = 2000;
    private bool _allowCountBySeveralRequests;
    /// <summary>
    /// Setters do not validate, so zero or negative values pass through unchanged to whatever reads
    /// them.
    /// </summary>
    private int _maxCountsAtOnce = 8;
    private int _rateLimitMaxAgeSec = 600;
    /// <summary>
    /// 86400 seconds is one day.
    /// </summary>
    private int _probeMaxAgeSec = 86400;
    /// <summary>
    /// 3600 seconds is one hour, matching the default age of a filtered count.
    /// </summary>
    private int _failedCountMaxAgeSec = 3600;

    /// <summary>
    /// Maximum number of partitions to count the rows for.
    /// </summary>
    public int MaxPartitionsForCount
    {
        get => _maxPartitionsForCount;
        set => _maxPartitionsForCount = value;
    }

    /// <summary>
    /// Maximum age in seconds of an unfiltered count.
    /// </summary>
    public int CountMaxAgeSec
    {
        get => _countMaxAgeSec;
        set => _countMaxAgeSec = value;
    }

    /// <summary>
    /// Maximum age in seconds of a filtered count.
    /// </summary>
    public int FilteredCountMaxAgeSec
    {
        get => _filteredCountMaxAgeSec;
        set => _filteredCountMaxAgeSec = value;
    }

    /// <summary>
    /// Timeout in milliseconds of a count.
    /// </summary>
    public int CountTimeoutMs
    {
        get => _countTimeoutMs;
        set => _countTimeoutMs = value;
    }

    /// <summary>
    /// Whether a count may be made using several requests.
    /// </summary>
    public bool AllowCountBySeveralRequests
    {
        get => _allowCountBySeveralRequests;
        set => _allowCountBySeveralRequests = value;
    }

    /// <summary>
    /// Maximum number of counts running at once.
    /// </summary>
    public int MaxCountsAtOnce
    {
        get => _maxCountsAtOnce;
        set => _maxCountsAtOnce = value;
    }

    /// <summary>
    /// Maximum age in seconds of rate limit information.
    /// </summary>
    public int RateLimitMaxAgeSec
    {
        get => _rateLimitMaxAgeSec;
        set => _rateLimitMaxAgeSec = value;
    }

    /// <summary>
    /// Maximum age in seconds of a count probe.
    /// </summary>
    public int ProbeMaxAgeSec
    {
        get => _probeMaxAgeSec;
        set => _probeMaxAgeSec = value;
    }

    /// <summary>
    /// Maximum age in seconds of a failed count.
    /// </summary>
    public int FailedCountMaxAgeSec
    {
        get => _failedCountMaxAgeSec;
        set => _failedCountMaxAgeSec = value;
    }
}
