using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Describes a file in an index.
///
/// Properties:
/// - `file`: Path of the file the index is for, including the schema in case of multiple schemas.
/// - `size`: Size of the file in bytes.
/// - `dataSize`: Size of the data in bytes.
/// - `rows`: Number of rows in the file.
/// - `sortedBy`: List of columns the rows are sorted by.
/// - `dropped`: List of columns not in the index.
/// </summary>
public sealed class FileIndexFileRecord
{
    [JsonPropertyName("file")] public string File { get; set; } = string.Empty;
    [JsonPropertyName("size")] public long Size { get; set; }
    [JsonPropertyName("dataSize")] public long DataSize { get; set; }
    [JsonPropertyName("mtime")] public DateTime ModifiedUtc { get; set; }

    [JsonPropertyName("rows")] public long Rows { get; set; }
    [JsonPropertyName("sortedBy")] public List<string> SortedBy { get; set; }
    [JsonPropertyName("dropped")] public List<string> Dropped { get; set; }
    [JsonPropertyName("indexedAt")] public DateTime IndexedAtUtc { get; set; }
    /// <summary>
    /// JSON without this property keeps the default of 3.
    /// </summary>
    [JsonPropertyName("schemaVersion")] public int SchemaVersion { get; set; } = 3;         // V3
    [JsonPropertyName("collectorVersion")] public int CollectorVersion { get; set; } = 1;
    [JsonPropertyName("deleted")] public bool Deleted { get; set; }
    [JsonPropertyName("at")] public DateTime? DeletedAtUtc { get; set; }   // tombstone only

    private FileIndexColumns? _columns;
    private Func<FileIndexColumns>? _columnsFactory;

    // V3: expensive to compute, so created on first read.
    [JsonPropertyName("columns")]
    public FileIndexColumns? Columns
    {
        // Lazy load.
        get
        {
            if (_columns == null && _columnsFactory != null)
            {
                _columns = _columnsFactory();
                // Clearing the factory after its one call means it never runs twice, even when it
                // returns null, and whatever it captured can be released.
                _columnsFactory = null;
            }

            return _columns;
        }
        set
        {
            _columns = value;
            // Dropping the pending factory keeps an assigned value, null included, from being
            // replaced on the next read.
            _columnsFactory = null;
        }
    }

    internal void SetColumnsFactory(Func<FileIndexColumns> factory)
    {
        // Discarding loaded columns makes the next read use the new factory.
        _columns = null;
        _columnsFactory = factory;
    }
}
