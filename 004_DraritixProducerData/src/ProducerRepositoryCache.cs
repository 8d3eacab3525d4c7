/*
 * Provides one process-wide repository cache of boolean entries keyed by string, created lazily on
 * first read of Current, which also enables storing and lookup; a small record type pairs an id
 * and file name with string metadata.
 */
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Producer.Data;

internal class FileContentsAndMetadata
{
    public FileContentsAndMetadata(
        decimal id,
        string  file,
        Dictionary<string, string> metadata
    )
    {
        Id       = id;
        Filename = file;
        // Null metadata becomes an empty dictionary.
        Metadata = metadata ?? [];
    }

    public string                    Filename { get; set; }
    public Dictionary<string, string> Metadata { get; set; }
    public decimal                   Id       { get; set; }
}

/// <summary>
///     <para>
///         Repository cache.
///     </para>
/// </summary>
public class ProducerRepositoryCache : StorageEntryCollection<string, StorageEntry<bool>, bool>
{
    private static readonly object Lock = new();

    private const int DefaultCachingTimeInSecondsPath = 60 * 60; // 1 hour.

    static ProducerRepositoryCache Instance;

    public ProducerRepositoryCache() : base(DefaultCachingTimeInSecondsPath, true, 1000L, 3600L) 
    { }

    /// <summary>
    /// Static instance.
    /// </summary>
    static public ProducerRepositoryCache Current
    {
        get
        {
            // The outer check skips locking once the instance exists; the inner check stops two
            // threads that both saw null from each creating an instance.
            if (Instance is null)
            {
                lock (Lock)
                {
                    if (Instance == null)
                    {
                        Instance              = new();
                        // These flags are set only here, not in the constructor.
                        Instance.StoreEnabled = true;
                        Instance.LookupEnabled = true;
                    }
                }
            }

            return Instance;
        }
    }

}
