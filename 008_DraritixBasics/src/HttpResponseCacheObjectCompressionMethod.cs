namespace Draritix.Basics;

/// <summary>
/// Defines how the data stream is compressed in cache.
/// </summary>
public enum HttpResponseCacheObjectCompressionMethod
{
    /// <summary>
    /// No compression.
    /// </summary>
    None,
    
    /// <summary>
    /// Gzip.
    /// </summary>
    Gzip,
    
    /// <summary>
    /// ZStandard.
    /// </summary>
    Zstd
}
