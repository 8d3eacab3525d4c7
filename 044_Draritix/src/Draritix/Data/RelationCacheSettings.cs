namespace Draritix.Data;

/// <summary>
/// Configures the cache used by a relation analysis.
/// </summary>
public sealed class RelationCacheSettings
{
    /// <summary>
    /// All fields start at their defaults: disabled, zero age, and null directory and alias.
    /// </summary>
    private bool _enabled;
    /// <summary>
    /// Measured in seconds, unlike the day count kept by the analysis settings, so a seven-day
    /// limit is 604800 here.
    /// </summary>
    private int _maxAgeSeconds;
    private string _directory;
    private string _alias;

    /// <summary>
    /// Gets or sets whether the cache is used.
    /// </summary>
    public bool Enabled
    {
        get => _enabled;
        set => _enabled = value;
    }

    /// <summary>
    /// Gets or sets the maximum age in seconds of cached pages to serve from the cache.
    /// </summary>
    public int MaxAgeSeconds
    {
        get => _maxAgeSeconds;
        set => _maxAgeSeconds = value;
    }

    /// <summary>
    /// Gets or sets the directory the cache is stored in.
    /// </summary>
    public string Directory
    {
        get => _directory;
        set => _directory = value;
    }

    /// <summary>
    /// Gets or sets the alias of the data container of the analysis.
    /// </summary>
    public string Alias
    {
        get => _alias;
        set => _alias = value;
    }
}
