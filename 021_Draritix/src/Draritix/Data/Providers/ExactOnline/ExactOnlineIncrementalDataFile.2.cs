using System;
using System.Collections.Concurrent;
using System.IO;
using Draritix.Basics;
using Newtonsoft.Json;

#nullable enable

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Incremental data file for resilient and incremental data integration.
    ///
    /// To reduce file size, deserialization is done per property.
    ///
    /// By using `Order` on the JSON properties, a useful descriptor sorting order is achieved to assist with locating a column.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class ExactOnlineIncrementalDataFile
    {
        /// <summary>
        /// For deserialization detection.
        /// </summary>
        [JsonProperty("MetadataType")]
        public string MetadataType { get; } = typeof(ExactOnlineIncrementalDataFile).FullName!;

        /// <summary>
        /// Unique value per execution to detect whether the data file is continued or replaced.
        /// </summary>
        [JsonProperty("uid", Order = 1)]
        public Guid Uid { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public ExactOnlineIncrementalDataFile()
        {

        }

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public ExactOnlineIncrementalDataFile
        (
            GlobalState owner,
            ExecutionOptions executionOptions,

            string fileName,
            string filePath,
            long? sizeBytes,
            DateTime createdUtc,
            DateTime lastAccessUtc
        )
        {
            // Uid is not a parameter: each instance built here gets a fresh value from its
            // initializer. owner and executionOptions are not stored.
            FileName = fileName;
            FilePath = filePath;
            // May be null when the size is not known.
            SizeBytes = sizeBytes;

            // Both timestamps are stored as given; nothing here converts them to UTC, so callers
            // must pass UTC values.
            CreatedUtc = createdUtc;
            LastAccessUtc = lastAccessUtc;
        }

        /// <summary>
        /// Size of the cached result set in bytes.
        /// </summary>
        [JsonProperty("sizeBytes", Order = 10)]
        public long? SizeBytes { get; set; }

        /// <summary>
        /// File name of the file.
        /// </summary>
        [JsonProperty("fileName", Order = 20)]
        public string? FileName { get; set; }

        /// <summary>
        /// Absolute path to the file.
        /// </summary>
        [JsonProperty("filePath", Order = 30)]
        public string? FilePath { get; set; }

        /// <summary>
        /// UTC timestamp the cache file was created.
        /// </summary>
        [JsonProperty("createdUtc", Order = 40)]
        public DateTime CreatedUtc { get; set; }

        /// <summary>
        /// UTC timestamp of the last access to this cache file, to ignore it when being temporarily locked.
        /// </summary>
        [JsonProperty("lastAccessUtc", Order = 50)]
        public DateTime LastAccessUtc { get; set; }
    }
}
