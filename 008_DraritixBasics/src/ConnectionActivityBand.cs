namespace Draritix.Basics;

/// <summary>
/// Five-step band of a per-provider connection activity percentage, used to color the provider's
/// pie in a capacity dashboard.
/// </summary>
public enum ConnectionActivityBand
{
    /// <summary>
    /// No connections and no recent activity: the provider is idle.
    /// </summary>
    Idle = 0,

    /// <summary>
    /// A handful of connections, but little to no recent activity per connection.
    /// </summary>
    Light = 1,

    /// <summary>
    /// Healthy sustained load with headroom left (below the warning share).
    /// </summary>
    Sustained = 2,

    /// <summary>
    /// Heavy sustained load approaching the provider's quota (warning share up to, but
    /// not including, the critical share).
    /// </summary>
    Heavy = 3,

    /// <summary>
    /// At or near the provider's quota: the provider is throttling or about to be throttled.
    /// </summary>
    Saturated = 4
}
