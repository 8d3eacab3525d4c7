namespace Draritix.Basics;

/// <summary>
/// Sizes of the default thread pool of a product. Every property has a fallback.
/// </summary>
[JsonDocumentation("Settings of the default thread pool.",
                   Title          = "Thread Pool Runtime Settings",
                   AvailableSince = "27.1")]
public class ThreadPoolRuntimeSettings
{
    /// <summary>
    /// The minimum number of worker threads of the default thread pool. Fallback: the value of the runtime, at
    /// least 128, so that a burst of requests does not wait for the pool to grow.
    /// </summary>
    [JsonDocumentation("The minimum number of worker threads of the default thread pool, so that a burst of "
                       + "requests does not wait for the pool to grow. The pool is never made smaller than "
                       + "it is. When absent: 128.",
                       Example        = "512",
                       AvailableSince = "27.1")]
    public int? MinWorkerThreads { get; set; }

    /// <summary>
    /// The minimum number of asynchronous I/O (completion port) threads of the default thread pool. Fallback:
    /// the value of the runtime, at least 128.
    /// </summary>
    [JsonDocumentation("The minimum number of asynchronous I/O (completion port) threads of the default "
                       + "thread pool. The pool is never made smaller than it is. When absent: 128.",
                       Example        = "128",
                       AvailableSince = "27.1")]
    public int? MinAsyncIoThreads { get; set; }
}
