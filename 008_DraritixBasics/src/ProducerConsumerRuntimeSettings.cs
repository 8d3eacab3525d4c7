namespace Draritix.Basics;

/// <summary>
/// Sizes of the queues between the producers and the consumers in the internal data processing of Draritix
/// UniversalSQL. Every property has a fallback.
/// </summary>
[JsonDocumentation("Settings of the producer and consumer queues in the internal data processing of "
                   + "Draritix UniversalSQL.",
                   Title          = "Producer Consumer Runtime Settings",
                   AvailableSince = "27.1")]
public class ProducerConsumerRuntimeSettings
{
    /// <summary>
    /// The size below which the queue does not shrink. Fallback: the default in the engine (1 000).
    /// </summary>
    [JsonDocumentation("The minimum size of the producer and consumer queues in the internal data processing, "
                       + "in rows.",
                       Example        = "1000",
                       Default        = 1000,
                       AvailableSince = "27.1")]
    public int OutputCacheSizeMin { get; set; } = 1000;

    /// <summary>
    /// The size above which the queue does not grow, so rows which are not used are not retrieved. Fallback:
    /// the default in the engine (10 000).
    /// </summary>
    [JsonDocumentation("The maximum size of the producer and consumer queues in the internal data processing, "
                       + "in rows. It prevents that more rows are retrieved than are used.",
                       Example        = "10000",
                       Default        = 10000,
                       AvailableSince = "27.1")]
    public int OutputCacheSizeMax { get; set; } = 10000;

    /// <summary>
    /// The time a producer or a consumer waits for the other. Fallback: the default in the engine (100 ms).
    /// </summary>
    [JsonDocumentation("The maximum time a producer or a consumer waits for the other, in milliseconds.",
                       Example        = "100",
                       Default        = 100,
                       AvailableSince = "27.1")]
    public int MaxTimeoutMs { get; set; } = 100;
}
