using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Hashing;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using Draritix.Basics;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// The index of the data files of one table: which file holds which columns, and what they are worth.
///
/// NDJSON lines with a schema version, compressed. Records are appended; the reader keeps the last
/// line per file. A line that cannot be read is skipped, so the file it described is read again.
///
/// The copy in memory is used as long as the length and last write time of the manifest are the
/// ones read. When the manifest only grew and its first bytes hash the same, only the appended part
/// is read.
/// </summary>
public static class FileIndexManifest
{
  /// <summary>Version of what is written. Lines of another version are skipped.</summary>
  public const int SCHEMA_VERSION = 3;

  /// <summary>Version of the collector of the column statistics.</summary>
  public const int COLLECTOR_VERSION = 2;

  /// <summary>Directory of the indexes next to the files described, when the location is not given.</summary>
  public const string INDEX_FOLDER_NAME = "index";

  /// <summary>Extension of a manifest: NDJSON compressed with Zstandard.</summary>
  public const string MANIFEST_EXTENSION = ".ndjson.zst";

  /// <summary>The options objects are written with: what was not known stays out of the file.</summary>
  private static readonly JsonSerializerOptions serializerOptions =
    new JsonSerializerOptions
    {
      DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
      WriteIndented = false,
      Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() }
    };

  /// <summary>
  /// The index of each manifest read before, with the file length it was read at.
  /// </summary>
  private static readonly ConcurrentDictionary<string, CachedManifest> cache =
    new ConcurrentDictionary<string, CachedManifest>(StringComparer.Ordinal);

  /// <summary>
  /// The index at the moment it was read.
  ///
  /// Only ever assigned a new dictionary, which the readers then do not write into: reads do not
  /// lock.
  /// </summary>
  private sealed class CachedManifest
  {
    /// <summary>
    /// Length on disk, compressed. An append is decoded from this offset.
    /// </summary>
    public long                                                 Length;

    /// <summary>
    /// Hash of the first bytes of the manifest, to tell an append from a replaced file.
    /// </summary>
    public ulong                                                HeadHash;
    /// <summary>
    /// Together with Length, this is the only check that the copy still matches the file.
    /// </summary>
    public DateTime                                             LastWriteTimeUtc;
    /// <summary>
    /// Replaced wholesale, never mutated once the entry is in the cache.
    /// </summary>
    public Dictionary<string, FileIndexFileRecord>              Files = new Dictionary<string, FileIndexFileRecord>(StringComparer.Ordinal);
    /// <summary>
    /// Every non-blank line, including unreadable and superseded ones; together with
    /// SupersededCount it decides when to rewrite.
    /// </summary>
    public long                                                 LineCount;
    /// <summary>
    /// Lines a rewrite would drop: replaced records, deletions, and unreadable lines.
    /// </summary>
    public long                                                 SupersededCount;
  }

  /// <summary>
  /// Initial capacity of the buffer a manifest is decompressed into.
  /// </summary>
  /// <param name="compressedLength">Length of the manifest on disk.</param>
  /// <returns>Eight times the length, capped.</returns>
  internal static int GetInitialCapacity (long compressedLength)
  {
    // Negative lengths count as 0. For example, 1,000,000 compressed bytes gives 8,000,000;
    // anything above 33,554,432 bytes is capped at 268,435,456, which always fits an int.
    return (int) Math.Min (Math.Max (0L, compressedLength) * 8L, (long) MAX_INITIAL_CAPACITY);
  }

  /// <summary>The largest initial capacity of the buffer a manifest is decompressed into.</summary>
  internal const int MAX_INITIAL_CAPACITY = 268435456;

  /// <summary>
  /// How long a writer waits for the lock on an index before the statistics are dropped.
  /// </summary>
  private const int LOCK_TIMEOUT_MS = 30000;

  /// <summary>The number of superseded lines from which a rewrite of the index is considered.</summary>
  private const int COMPACTION_THRESHOLD = 5000;

  /// <summary>
  /// Number of bytes at the start of a manifest that are hashed to recognise it.
  /// </summary>
  private const int HEAD_HASH_BYTES = 4096;

  /// <summary>The options records are serialized with.</summary>
  internal static System.Text.Json.JsonSerializerOptions SerializerOptions => serializerOptions;

  #region path

  /// <summary>
  /// Derives the manifest path of the files located on a folder.
  ///
  /// The folder itself being the root uses the root's manifest. Any other folder gets its own
  /// manifest in a directory per table beside the root's manifest, named after the folder relative
  /// to the root.
  /// </summary>
  /// <param name="owner">Owning GlobalState.</param>
  /// <param name="executionOptions">Execution options of the current process.</param>
  /// <param name="rootDirectory">The configured root the whole data tree hangs under.</param>
  /// <param name="dataDirectory">Directory of the Parquet files.</param>
  /// <param name="indexDirectory">The separate index location, or nothing.</param>
  /// <param name="tableName">The table the data belongs to.</param>
  /// <returns>Path of the manifest.</returns>
  public static string GetManifestPath (GlobalState owner, ExecutionOptions executionOptions, string rootDirectory, string dataDirectory, string indexDirectory, string tableName)
  {
    // Computed even when not returned, because subfolder manifests are placed next to it.
    string rootManifestPath = GetManifestPath(owner, executionOptions, rootDirectory, indexDirectory, tableName);

    string relativeFolder = GetRelativeFolder(rootDirectory, dataDirectory);

    if (relativeFolder.Length == 0) {
      return rootManifestPath; // The folder is the root.
    }

    string? rootManifestDirectory = Path.GetDirectoryName(rootManifestPath);

    if (rootManifestDirectory is null) {
      throw new DraritixSystemException(owner, executionOptions, "itgensgr572", "Missing directory of the root manifest path.", null, null, null, null);
    }

    // One directory per table, beside the root's manifest.
    string tableDirectory = Path.Combine(rootManifestDirectory, ToPortableFileName(tableName));

    // Both separators become '~', so that "a/b" gives the single name "a~b".
    string flattened = relativeFolder.Replace(Path.DirectorySeparatorChar, '~').Replace(Path.AltDirectorySeparatorChar, '~');

    // Long names keep their first 60 characters plus a hash of the whole relative folder, so
    // folders with a shared prefix still get distinct names.
    string manifestName = flattened.Length <= 80 ? ToPortableFileName(flattened) : ToPortableFileName(flattened.Substring(0, 60)) + "-" + HashText(relativeFolder);

    return Path.Combine(tableDirectory, manifestName + MANIFEST_EXTENSION);
  }

  /// <summary>
  /// What folder was read, relative to the root when it is below it, and a hash of its full path otherwise.
  /// </summary>
  private static string GetRelativeFolder (string root, string folder)
  {
    string fullRoot = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
    string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

    if (string.Equals(fullRoot, fullFolder, System.StringComparison.Ordinal)) {
      return string.Empty;
    }

    // The separator check keeps a sibling with a longer name, such as a root of "/data/a" and a
    // folder of "/data/ab", from passing as a subfolder.
    if (fullFolder.Length > fullRoot.Length + 1 && fullFolder.StartsWith(fullRoot, System.StringComparison.Ordinal)
        && (fullFolder[fullRoot.Length] == Path.DirectorySeparatorChar || fullFolder[fullRoot.Length] == Path.AltDirectorySeparatorChar)) {
      return fullFolder.Substring(fullRoot.Length + 1);
    }

    // A folder outside the root is named by the hash of its full path: 16 hex digits.
    return HashText(fullFolder);
  }

  /// <summary>
  /// Derives the manifest path from only the folder that is read and the table.
  ///
  /// Without an index location the manifest is in the index folder beside the files. With one, it
  /// is in a directory below that location named after the full path of the data folder.
  /// </summary>
  /// <param name="owner">Owning GlobalState.</param>
  /// <param name="executionOptions">Execution options of the current process.</param>
  /// <param name="dataDirectory">Directory of the Parquet files.</param>
  /// <param name="indexDirectory">The configured location, or nothing for the index folder beside the files.</param>
  /// <param name="tableName">The table the data belongs to.</param>
  /// <returns>Path of the manifest.</returns>
  public static string GetManifestPath (GlobalState owner, ExecutionOptions executionOptions,
    string dataDirectory, string indexDirectory, string tableName)
  {
    string manifestFileName = ToPortableFileName(tableName) + MANIFEST_EXTENSION;

    if (string.IsNullOrEmpty(indexDirectory)) {
      // With no index location, the manifest sits in the index folder under the data directory.
      return Path.Combine(dataDirectory, INDEX_FOLDER_NAME, manifestFileName);
    }

    // The whole absolute path is the key: the same folder name may sit under several disks.
    string fullDataDirectory = Path
      .GetFullPath(dataDirectory)
      .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

    // ToPortableFileName keeps only the last 100 characters, so the hash of the full path tells
    // apart folders whose tails agree.
    return Path.Combine(indexDirectory, ToPortableFileName(fullDataDirectory) + "-" + HashText(fullDataDirectory), manifestFileName);
  }
  #endregion path

  #region reading
  /// <summary>
  /// Reads the index. A missing or unreadable index is returned empty.
  /// </summary>
  /// <param name="owner">Owning GlobalState.</param>
  /// <param name="executionOptions">Execution options of the current process.</param>
  /// <param name="manifestPath">The index.</param>
  /// <returns>Per file the current record.</returns>
  public static IReadOnlyDictionary<string, FileIndexFileRecord> Load (GlobalState owner, ExecutionOptions executionOptions, string manifestPath)
  {
    return Load(owner, executionOptions, manifestPath, new FileIndexReadReport { });
  }

  /// <summary>
  /// Reads the index; how it was done is reported to the caller.
  /// </summary>
  /// <param name="owner">Owning GlobalState.</param>
  /// <param name="executionOptions">Execution options of the current process.</param>
  /// <param name="manifestPath">The index.</param>
  /// <param name="report">Filled with how the index was read.</param>
  /// <returns>Per file the current record.</returns>
  public static IReadOnlyDictionary<string, FileIndexFileRecord> Load (GlobalState owner, ExecutionOptions executionOptions, string manifestPath, FileIndexReadReport report)
  {
    FileInfo manifestInfo = new FileInfo(manifestPath);

    if (!manifestInfo.Exists) {
      report.Source = FileIndexReadSource.None;
      report.BytesRead = 0;
      return new Dictionary<string, FileIndexFileRecord>(0);
    }

    // Unchanged since it was read: the copy in memory holds.
    if (cache.TryGetValue(manifestPath, out CachedManifest? cached)
        && cached.Length == manifestInfo.Length
        && cached.LastWriteTimeUtc == manifestInfo.LastWriteTimeUtc)
    {
      report.Source = FileIndexReadSource.Memory;
      report.BytesRead = 0;
      return cached.Files;
    }

    report.TouchedDisk = true;
    report.Source = FileIndexReadSource.Manifest;

    // Grown only: only the bytes after the ones that are known are read. The earlier bytes are
    // checked to be identical through a hash of the first ones.
    if (cached is not null && manifestInfo.Length > cached.Length) {
      // The cached length is passed, not the new one, so the same number of leading bytes is
      // hashed as when the copy was taken: min(4096, old length).
      ulong? headHash = TryHashHead(manifestPath, cached.Length);

      if (headHash.HasValue && headHash.Value == cached.HeadHash) {
        IReadOnlyDictionary<string, FileIndexFileRecord>? grown = LoadAppended(owner, executionOptions, manifestPath, manifestInfo, cached);

        // No answer means the appended part failed; the whole file is read below.
        if (grown is not null) {
          report.BytesRead = manifestInfo.Length - cached.Length;
          return grown;
        }
      }
    }

    Dictionary<string, FileIndexFileRecord> files = new Dictionary<string, FileIndexFileRecord>(StringComparer.Ordinal);
    long lineCount = 0;
    long unreadableCount = 0;
    long supersededCount = 0;

    report.BytesRead = manifestInfo.Length;

    try {
      byte[] content;

      // Sharing ReadWrite and Delete lets appenders and the rewrite's move proceed while this read
      // is open.
      using (FileStream fileStream = new FileStream(manifestPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
      using (Stream decompressedStream = CompressionUtility.OpenReadDecompressed(owner, executionOptions, fileStream, 0)!)
      using (MemoryStream memoryStream = new MemoryStream(GetInitialCapacity(manifestInfo.Length)))
      {
        decompressedStream.CopyTo(memoryStream);
        content = memoryStream.ToArray();
      }

      // Read as bytes: the lines are parsed as UTF-8 directly.
      ReadOnlyMemory<byte> contentMemory = content;
      int position = 0;

      while (position < content.Length) {
        // A last line without a newline is still parsed. If it was cut off, it counts as
        // unreadable.
        int lineEnd = Array.IndexOf(content, (byte) '\n', position);

        if (lineEnd < 0) {
          lineEnd = content.Length;
        }

        ReadOnlyMemory<byte> line = contentMemory.Slice(position, lineEnd - position);

        position = lineEnd + 1;

        if (line.IsEmpty) {
          continue;
        }

        // A Windows line ending has left a carriage return.
        if (line.Length == 1 && line.Span[0] == (byte) '\r') {
          continue;
        }

        lineCount++;

        FileIndexFileRecord? record = ParseRecord(line);

        // A line that does not parse is skipped, not fatal.
        if (record is null || string.IsNullOrEmpty(record.File) || record.SchemaVersion != SCHEMA_VERSION) {
          unreadableCount++;

          continue;
        }

        if (record.Deleted) {
          // A deletion supersedes its own line and, when the file was listed, the line it removes
          // too. For example, a file written twice and then deleted leaves three lines, all
          // superseded: 1 for the rewrite and 2 for the deletion.
          supersededCount += files.Remove(record.File) ? 2 : 1;
        } else {
          if (files.ContainsKey(record.File)) {
            supersededCount++;
          }

          files[record.File] = record;
        }
      }
    }
    catch (Exception ex) when (ex is not OperationCanceledException) {
      report.FailureMessageCode = "itgensgr299";
      // Nothing counts as read when the read failed.
      report.BytesRead = 0;

      DraritixTrace.WriteLine(owner, executionOptions,
        $"The index '{manifestPath}' cannot be read, so every file of the directory is read: {ex.Message}",
        "itgensgr353", LoggingLevel.Warning);

      return new Dictionary<string, FileIndexFileRecord>(0);
    }

    DraritixTrace.WriteLine(owner, executionOptions,
      $"Read the index '{manifestPath}' whole: {files.Count:N0} files described by {lineCount:N0} lines, {unreadableCount:N0} of which could not be read.",
      "itgensgr300", LoggingLevel.Warning, default, default, default, (long?) files.Count);

    // Hashed after reading. When the head cannot be read, no copy is kept, so the next load reads
    // the whole file.
    ulong? newHeadHash = TryHashHead(manifestPath, manifestInfo.Length);

    if (!newHeadHash.HasValue) {
      cache.TryRemove(manifestPath, out _);
    } else {
      // Unreadable lines count as superseded, because a rewrite drops them as well.
      cache[manifestPath] = new CachedManifest { Length = manifestInfo.Length, HeadHash = newHeadHash.Value, LastWriteTimeUtc = manifestInfo.LastWriteTimeUtc, Files = files, LineCount = lineCount, SupersededCount = supersededCount + unreadableCount };
    }

    return files;
  }

  /// <summary>
  /// Hashes the first bytes of a file: to know the file is the one that was read, before trusting
  /// only what was appended to it.
  /// </summary>
  /// <param name="path">The file.</param>
  /// <param name="length">The length known of the file.</param>
  /// <returns>The hash; no hash when the file cannot be read right now.</returns>
  private static ulong? TryHashHead (string path, long length)
  {
    try {
      return HashHead(path, length);
    }
    catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or NotSupportedException) {
      // The whole file is read instead.
      return null;
    }
  }

  private static ulong HashHead (string path, long length)
  {
    // For a file shorter than 4096 bytes only its whole length is hashed.
    int headLength = (int) Math.Min(HEAD_HASH_BYTES, length);
    byte[] head = new byte[headLength];

    using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)) {
      int bytesReadTotal = 0;

      while (bytesReadTotal < headLength) {
        int bytesRead = fileStream.Read(head, bytesReadTotal, headLength - bytesReadTotal);

        // When the file is shorter than expected, the rest of the buffer stays zero.
        if (bytesRead <= 0) {
          break;
        }

        bytesReadTotal += bytesRead;
      }
    }

    return XxHash64.HashToUInt64(head);
  }

  /// <summary>
  /// Reads only the lines appended since the copy in memory was taken.
  ///
  /// The caller has established that the file grew from the length the copy was taken at. When the
  /// appended part cannot be read, nothing is returned and the caller reads the whole file.
  /// </summary>
  /// <param name="owner">Owning GlobalState.</param>
  /// <param name="executionOptions">Execution options of the current process.</param>
  /// <param name="manifestPath">The index.</param>
  /// <param name="info">The file: new length and stamp.</param>
  /// <param name="existing">What is in memory.</param>
  /// <returns>The whole index; no answer when the appended part cannot be read.</returns>
  private static IReadOnlyDictionary<string, FileIndexFileRecord>? LoadAppended (GlobalState owner, ExecutionOptions executionOptions, string manifestPath, FileInfo info, CachedManifest existing)
  {
    // A copy: the cached dictionary may be read by other threads without a lock and is never
    // written into once published.
    Dictionary<string, FileIndexFileRecord> files = new Dictionary<string, FileIndexFileRecord>(existing.Files, StringComparer.Ordinal);
    long lineCount = existing.LineCount;
    long supersededCount = existing.SupersededCount;

    try {
      byte[] content;

      using (FileStream fileStream = new FileStream(manifestPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)) {
        // Decoding starts at the old end of the file. This relies on every append being compressed
        // on its own, so the new bytes form complete compressed data.
        fileStream.Position = existing.Length;

        using Stream decompressedStream = CompressionUtility.OpenReadDecompressed(owner, executionOptions, fileStream, 0)!;
        using MemoryStream memoryStream = new MemoryStream();

        decompressedStream.CopyTo(memoryStream);

        content = memoryStream.ToArray();
      }

      ReadOnlyMemory<byte> contentMemory = content;
      int position = 0;

      while (position < content.Length) {
        int lineEnd = Array.IndexOf(content, (byte) '\n', position);

        if (lineEnd < 0) {
          lineEnd = content.Length;
        }

        ReadOnlyMemory<byte> line = contentMemory.Slice(position, lineEnd - position);

        position = lineEnd + 1;

        if (line.IsEmpty) {
          continue;
        }

        if (line.Length == 1 && line.Span[0] == (byte) '\r') {
          continue;
        }

        lineCount++;

        FileIndexFileRecord? record = ParseRecord(line);

        if (record is null || string.IsNullOrEmpty(record.File) || record.SchemaVersion != SCHEMA_VERSION) {
          supersededCount++;

          continue;
        }

        if (record.Deleted) {
          supersededCount += files.Remove(record.File) ? 2 : 1;
        } else {
          if (files.ContainsKey(record.File)) {
            supersededCount++;
          }

          files[record.File] = record;
        }
      }
    }
    catch (Exception ex) when (ex is not OperationCanceledException) {
      // The copy in memory is left as it was; the caller reads the whole file.
      DraritixTrace.WriteLine(owner, executionOptions,
        $"What the index '{manifestPath}' gained since it was read cannot be read, so it is read whole: {ex.Message}",
        "itgensgr329", LoggingLevel.Warning);

      return null;
    }

    DraritixTrace.WriteLine(owner, executionOptions,
      $"Read the {info.Length - existing.Length:N0} bytes the index '{manifestPath}' gained since it was read: {files.Count:N0} files described by {lineCount:N0} lines.",
      "itgensgr330", LoggingLevel.Warning);

    // The first bytes are unchanged by an append, as checked above, so the old hash is kept. While
    // the manifest is below 4096 bytes, the next growth check hashes more bytes than this hash
    // covers, so it fails and the whole file is read.
    cache[manifestPath] = new CachedManifest { Length = info.Length, HeadHash = existing.HeadHash, LastWriteTimeUtc = info.LastWriteTimeUtc, Files = files, LineCount = lineCount, SupersededCount = supersededCount };

    return files;
  }

  /// <summary>
  /// Reads one line. The columns object is not parsed but kept as the bytes it was written as;
  /// reading stops after it.
  /// </summary>
  /// <param name="line">UTF-8 content of exactly one line.</param>
  /// <returns>The line; no answer when the line cannot be read.</returns>
  internal static FileIndexFileRecord? ParseRecord (ReadOnlyMemory<byte> line)
  {
    try {
      Utf8JsonReader reader = new Utf8JsonReader(line.Span, new JsonReaderOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });

      if (!reader.Read() || reader.TokenType != JsonTokenType.StartObject) {
        return null;
      }

      FileIndexFileRecord record = new FileIndexFileRecord ( );

      while (reader.Read()) {
        if (reader.TokenType == JsonTokenType.EndObject) {
          return record;
        }

        if (reader.TokenType != JsonTokenType.PropertyName) {
          return null;
        }

        // Once the columns are reached the record is returned, so any property after them on the
        // line is never read.
        if (reader.ValueTextEquals("columns")) {
          if (!reader.Read()) {
            return null;
          }

          if (reader.TokenType == JsonTokenType.StartObject) {
            // The offset is relative to this line, since the reader spans only it.
            int columnsStart = checked((int) reader.TokenStartIndex);

            // The end of the object is found by skipping to its own matching closing brace.
            reader.Skip();
            int columnsEnd = checked((int) reader.TokenStartIndex) + 1;

            if (columnsEnd <= columnsStart) {
              return null;
            }

            record.Columns = new FileIndexColumns(line.Slice(columnsStart, columnsEnd - columnsStart));
          } else if (reader.TokenType != JsonTokenType.Null) {
            return null;
          }

          // The columns are the last property read.
          return record;
        }

        if (reader.ValueTextEquals("file")) {
          // The result of Read is not checked. On a truncated line the getter throws
          // InvalidOperationException, which makes the whole line unreadable.
          reader.Read();

          record.File = reader.GetString() ?? string.Empty;
        } else if (reader.ValueTextEquals("size")) {
          reader.Read();
          record.Size = reader.GetInt64();
        } else if (reader.ValueTextEquals("dataSize")) {
          reader.Read();
          record.DataSize = reader.GetInt64();
        } else if (reader.ValueTextEquals("mtime")) {
          reader.Read();
          record.ModifiedUtc = reader.GetDateTime();
        } else if (reader.ValueTextEquals("rows")) {
          reader.Read();
          record.Rows = reader.GetInt64();
        } else if (reader.ValueTextEquals("indexedAt")) {
          reader.Read();
          record.IndexedAtUtc = reader.GetDateTime();
        } else if (reader.ValueTextEquals("schemaVersion")) {
          reader.Read();
          record.SchemaVersion = reader.GetInt32();
        } else if (reader.ValueTextEquals("collectorVersion")) {
          reader.Read();
          record.CollectorVersion = reader.GetInt32();
        } else if (reader.ValueTextEquals("deleted")) {
          reader.Read();
          record.Deleted = reader.GetBoolean();
        } else if (reader.ValueTextEquals("at")) {
          reader.Read();
          record.DeletedAtUtc = reader.TokenType == JsonTokenType.Null ? (DateTime?) null : reader.GetDateTime();
        } else if (reader.ValueTextEquals("sortedBy")) {
          reader.Read();
          record.SortedBy = ReadStringList(ref reader);
        } else if (reader.ValueTextEquals("dropped")) {
          reader.Read();
          record.Dropped = ReadStringList(ref reader);
        } else {
          // Unknown properties are skipped, value and all, so lines with fields this code does not
          // know still load.
          reader.Read();
          reader.TrySkip();
        }
      }
    }
    catch (JsonException) {
      return null;
    }
    catch (FormatException) {
      return null;
    }
    catch (InvalidOperationException) {
      return null;
    }

    // Reached when the line ends before its object closes, as with a line cut off mid-write.
    return null;
  }

  private static List<string>? ReadStringList (ref Utf8JsonReader reader)
  {
    if (reader.TokenType == JsonTokenType.Null) {
      return null;
    }

    if (reader.TokenType != JsonTokenType.StartArray) {
      // Caught by ParseRecord, so a non-array value makes the whole line unreadable.
      throw new JsonException("An array is expected.");
    }

    List<string> values = new List<string> ( );

    while (reader.Read() && reader.TokenType != JsonTokenType.EndArray) {
      // A null element is kept as an empty string, so positions in the list are preserved.
      values.Add(reader.GetString() ?? string.Empty);
    }

    return values;
  }
  #endregion reading

  #region writing
  /// <summary>
  /// Appends records to the index.
  /// </summary>
  /// <param name="owner">Owning GlobalState.</param>
  /// <param name="executionOptions">Execution options of the current process.</param>
  /// <param name="manifestPath">The index.</param>
  /// <param name="records">Records to add.</param>
  /// <returns>Whether the records could be written down.</returns>
  public static bool Append (GlobalState owner, ExecutionOptions executionOptions, string manifestPath, IReadOnlyCollection<FileIndexFileRecord> records)
  {
    long bytesWritten;
    return Append(owner, executionOptions, manifestPath, records, out bytesWritten);
  }

  /// <summary>
  /// Appends records to the index and compacts it when worthwhile, all under one lock acquisition.
  /// </summary>
  /// <param name="owner">Owning GlobalState.</param>
  /// <param name="executionOptions">Execution options of the current process.</param>
  /// <param name="manifestPath">The index.</param>
  /// <param name="records">Records to add.</param>
  /// <param name="bytesWritten">Bytes written to disk.</param>
  /// <returns>Whether the records could be written down.</returns>
  public static bool Append (GlobalState owner, ExecutionOptions executionOptions, string manifestPath, IReadOnlyCollection<FileIndexFileRecord> records, out long bytesWritten)
  {
    long bytesRead;
    return Append(owner, executionOptions, manifestPath, records, out bytesRead, out bytesWritten, out _);
  }

  /// <summary>
  /// Appends records to the index and compacts it when worthwhile, all under one lock acquisition.
  ///
  /// The index is loaded first so the copy in memory can be extended with the appended records;
  /// when the superseded lines are at least as many as the current ones, the index is rewritten.
  /// </summary>
  /// <param name="owner">Owning GlobalState.</param>
  /// <param name="executionOptions">Execution options of the current process.</param>
  /// <param name="manifestPath">The index.</param>
  /// <param name="records">Records to add.</param>
  /// <param name="bytesRead">Bytes of the index read to know what is already recorded.</param>
  /// <param name="bytesWritten">Bytes written to disk.</param>
  /// <param name="failureMessageCode">Code of the failure; no code when it succeeded.</param>
  /// <returns>Whether the records could be written down.</returns>
  public static bool Append (GlobalState owner, ExecutionOptions executionOptions, string manifestPath, IReadOnlyCollection<FileIndexFileRecord> records, out long bytesRead, out long bytesWritten, out string? failureMessageCode)
  {
    bytesRead = 0;
    bytesWritten = 0;
    failureMessageCode = null;

    // Nothing to write: no lock is taken and no directory is created.
    if (records.Count == 0) {
      return true;
    }

    try {
      string? manifestDirectory = Path.GetDirectoryName(manifestPath);

      if (!string.IsNullOrEmpty(manifestDirectory) && !Directory.Exists(manifestDirectory)) {
        Directory.CreateDirectory(manifestDirectory);
      }

      using FileStream? lockStream = OpenLock(owner, executionOptions, manifestPath);

      // The lock was not obtained in time, or the statement was cancelled; nothing is written.
      if (lockStream is null) {
        failureMessageCode = "itgensgr302";

        return false;
      }

      StringBuilder lines = new StringBuilder(records.Count * 512);

      foreach (FileIndexFileRecord record in records) {
        lines.Append(JsonSerializer.Serialize(record, serializerOptions));
        lines.Append('\n');
      }

      // No byte order mark, since these bytes land after existing lines, where one would spoil the
      // first record.
      byte[] bytes = new UTF8Encoding(false).GetBytes(lines.ToString());

      if (IsCompressed(manifestPath)) {
        // One block per append.
        bytes = CompressionUtility.ZstdCompressBytes(owner, executionOptions, bytes, 12, true) ?? bytes;
      }

      FileIndexReadReport report = new FileIndexReadReport();

      // Loaded under the lock and before the append, so no other writer can slip lines in between.
      // The copy taken here is then exactly the file minus what this call appends, and extending
      // it below stays true to the file.
      Load(owner, executionOptions, manifestPath, report);

      bytesRead = report.BytesRead;

      cache.TryGetValue(manifestPath, out CachedManifest? cached);

      // FileShare.Read keeps other writers out while readers, who open with ReadWrite sharing, can
      // still read.
      using (FileStream appendStream = new FileStream(manifestPath, FileMode.Append, FileAccess.Write, FileShare.Read)) {
        appendStream.Write(bytes, 0, bytes.Length);
      }

      bytesWritten = bytes.Length;

      // Read after the write, so the cached length and time match the file and the next load is
      // served from memory.
      FileInfo manifestInfo = new FileInfo(manifestPath);

      if (cached is not null) {
        // What is added here is added to the copy too, so the next load needs not read it again.
        Dictionary<string, FileIndexFileRecord> files = new Dictionary<string, FileIndexFileRecord>(cached.Files, StringComparer.Ordinal);
        long supersededCount = 0;

        foreach (FileIndexFileRecord record in records) {
          if (record.Deleted) {
            supersededCount += files.Remove(record.File) ? 2 : 1;
          } else {
            if (files.ContainsKey(record.File)) {
              supersededCount++;
            }

            files[record.File] = record;
          }
        }

        // Each record is serialized as exactly one line.
        CachedManifest updated = new CachedManifest { Length = manifestInfo.Length, HeadHash = cached.HeadHash, LastWriteTimeUtc = manifestInfo.LastWriteTimeUtc, Files = files, LineCount = cached.LineCount + records.Count, SupersededCount = cached.SupersededCount + supersededCount };

        cache[manifestPath] = updated;

        // Rewrites only when at least 5000 lines are superseded and they are no fewer than the
        // live lines. For example, 12,000 lines with 6,000 superseded leaves 6,000 live, so the
        // index is rewritten; 12,000 lines with 5,000 superseded leaves 7,000 live, so it is not.
        if (updated.SupersededCount >= COMPACTION_THRESHOLD && updated.SupersededCount >= updated.LineCount - updated.SupersededCount) {
          bytesWritten += Rewrite(owner, executionOptions, manifestPath, updated);
        }
      } else {
        // Without a copy to extend, none is kept, and the next load reads the whole file.
        cache.TryRemove(manifestPath, out _);
      }

      return true;
    }
    catch (Exception ex) when (ex is not OperationCanceledException) {

      DraritixTrace.WriteLine(owner, executionOptions,
        $"The index '{manifestPath}' cannot be written, so the files stay unindexed: {ex.Message}",
        "itgensgr355", LoggingLevel.Warning);

      failureMessageCode = "itgensgr354";

      return false;
    }
  }

  /// <summary>
  /// Marks files as gone by appending a deletion record per file to the manifest.
  /// </summary>
  /// <param name="owner">Owning GlobalState.</param>
  /// <param name="executionOptions">Execution options of the current process.</param>
  /// <param name="manifestPath">The manifest the files belonged to.</param>
  /// <param name="fileNames">Files gone.</param>
  public static void AppendTombstones (GlobalState owner, ExecutionOptions executionOptions, string manifestPath, IReadOnlyCollection<string> fileNames)
  {
    if (fileNames.Count == 0) {
      return;
    }

    List<FileIndexFileRecord> list = new List<FileIndexFileRecord>(fileNames.Count);

    foreach (var fileName in fileNames) {
      list.Add(new FileIndexFileRecord { File = fileName, Deleted = true, DeletedAtUtc = DateTime.UtcNow });
    }
    
    Append(owner, executionOptions, manifestPath, list);
  }

  /// <summary>
  /// Opens the lock file of an index: a sibling with the extension .lock, opened without sharing.
  ///
  /// The wait is bounded: when the lock is not available in time, or the statement is cancelled,
  /// the statistics are dropped.
  /// </summary>
  /// <param name="owner">Owning GlobalState.</param>
  /// <param name="executionOptions">Execution options of the current process.</param>
  /// <param name="manifestPath">The index.</param>
  /// <returns>The lock file; no answer when waited for too long or the statement was cancelled.</returns>
  internal static FileStream? OpenLock (GlobalState owner, ExecutionOptions executionOptions, string manifestPath)
  {
    string lockPath = manifestPath + ".lock";
    int waitedMs = 0;
    CancellationToken cancellationToken = executionOptions.CancellationToken;

    while (true) {
      try {
        // Opening with FileShare.None is the lock itself. It is held until the caller disposes the
        // stream; the lock file is left in place.
        return new FileStream(lockPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None, 1, FileOptions.None);
      }
      catch (IOException) {
        if (waitedMs >= LOCK_TIMEOUT_MS) {
          DraritixTrace.WriteLine(owner, executionOptions,
            $"The index '{manifestPath}' is being written by somebody else, so these statistics are dropped rather than waited for.",
            "itgensgr356", LoggingLevel.Warning);

          return null;
        }

        // Wakes early with true when the statement is cancelled, otherwise after 25 ms.
        if (cancellationToken.WaitHandle.WaitOne(25)) {
          DraritixTrace.WriteLine(owner, executionOptions,
            $"The index '{manifestPath}' is being written by somebody else and the statement was cancelled, so these statistics are dropped.",
            "itgensgr337", LoggingLevel.Warning);

          return null;
        }

        // Only the sleeps are counted: 30,000 ms / 25 = 1200 tries, and the real wait also
        // includes the failed opens.
        waitedMs += 25;
      }
    }
  }

  /// <summary>
  /// Rewrites the whole index from the copy in memory, which afterwards holds only the files which
  /// are still current.
  ///
  /// Called under the lock of the index.
  /// </summary>
  /// <param name="owner">Owning GlobalState.</param>
  /// <param name="executionOptions">Execution options of the current process.</param>
  /// <param name="manifestPath">The index.</param>
  /// <param name="read">What is already known of the index.</param>
  /// <returns>Bytes written; 0 when the rewrite failed.</returns>
  private static long Rewrite (GlobalState owner, ExecutionOptions executionOptions, string manifestPath, CachedManifest read)
  {
    long previousLineCount = read.LineCount;
    IReadOnlyDictionary<string, FileIndexFileRecord> files = read.Files;
    string temporaryPath = manifestPath + ".tmp";

    try {
      StringBuilder lines = new StringBuilder(files.Count * 512);

      foreach (FileIndexFileRecord record in files.Values) {
        lines.Append(JsonSerializer.Serialize(record, serializerOptions));
        lines.Append('\n');
      }

      byte[] bytes = new UTF8Encoding(false).GetBytes(lines.ToString());

      // The temporary name ends in .tmp, so the manifest path also decides whether to compress.
      if (IsCompressed(temporaryPath) || IsCompressed(manifestPath)) {
        bytes = CompressionUtility.ZstdCompressBytes(owner, executionOptions, bytes, 12, true) ?? bytes;
      }

      using (FileStream temporaryStream = new FileStream(temporaryPath, FileMode.Create, FileAccess.Write, FileShare.Read)) {
        temporaryStream.Write(bytes, 0, bytes.Length);
      }

      // Replaced in one move, so a reader sees either the old or the new index.
      System.IO.File.Move(temporaryPath, manifestPath, true);

      // The cache is rebuilt from the moved file. Every remaining line is live, so the superseded
      // count starts again from 0.
      FileInfo manifestInfo = new FileInfo(manifestPath);
      ulong? headHash = TryHashHead(manifestPath, manifestInfo.Length);

      if (!headHash.HasValue) {
        cache.TryRemove(manifestPath, out _);
      } else {
        // The same dictionary is shared with the previous entry; neither writes into it.
        cache[manifestPath] = new CachedManifest { Length = manifestInfo.Length, HeadHash = headHash.Value, LastWriteTimeUtc = manifestInfo.LastWriteTimeUtc, Files = read.Files, LineCount = files.Count, SupersededCount = 0 };
      }

      DraritixTrace.WriteLine(owner, executionOptions,
        $"Rewrote the index '{manifestPath}' from {previousLineCount:N0} lines to the {files.Count:N0} which are still current.",
        "itgensgr303", LoggingLevel.Warning, default, default, default, (long?) files.Count);

      return bytes.Length;
    }
    catch (Exception ex) when (ex is not OperationCanceledException) {

      // A leftover temporary file is harmless: the next rewrite recreates it with FileMode.Create.
      try {
        if (System.IO.File.Exists(temporaryPath)) {
          System.IO.File.Delete(temporaryPath);
        }
      } catch (Exception cleanUpEx) when (cleanUpEx is IOException or UnauthorizedAccessException) {
      }

      DraritixTrace.WriteLine(owner, executionOptions,
        $"The index '{manifestPath}' could not be rewritten, which costs space and no answer: {ex.Message}",
        "itgensgr304", LoggingLevel.Warning);

      // The records appended before the rewrite stay in the file, so Append still succeeds.
      return 0;
    }
  }

  /// <summary>
  /// Whether the manifest is compressed, as told by its extension.
  /// </summary>
  /// <param name="path">The manifest path.</param>
  /// <returns>Whether it has a compressed extension.</returns>
  private static bool IsCompressed (string path)
  {
    // Both spellings: the temporary file being rewritten is compressed like the manifest it becomes.
    return path.EndsWith(".zst", StringComparison.OrdinalIgnoreCase)
           || path.EndsWith(".zst.tmp", StringComparison.OrdinalIgnoreCase);
  }

  /// <summary>
  /// Bytes a record occupies when serialized, before compression.
  /// </summary>
  /// <param name="record">The record.</param>
  /// <returns>Its bytes in the index.</returns>
  internal static long GetRecordByteSize (FileIndexFileRecord record)
  {
    // The newline that ends each line in the index is not counted.
    return JsonSerializer.SerializeToUtf8Bytes(record, serializerOptions).Length;
  }
  #endregion writing

  #region cache
  /// <summary>
  /// Drops the copy of one index in memory.
  /// </summary>
  /// <param name="manifestPath">The index.</param>
  public static void ForgetCached (string manifestPath)
  {
    // The next load then reads the whole file.
    cache.TryRemove(manifestPath, out _);
  }
  #endregion cache

  #region plumbing
  private static string ToPortableFileName (string text)
  {
    char[] characters = text.ToCharArray();
    char[] invalidCharacters = FileBasicUtility.GetPortableInvalidFileNameChars();

    for (int index = 0; index < characters.Length; index++) {
      if (Array.IndexOf(invalidCharacters, characters[index]) >= 0) {
        characters[index] = '-';
      }
    }

    string fileName = new string(characters);

    // The tail is kept. Names that agree in their last 100 characters become equal, which is why
    // callers at 143 and 194 add a hash.
    fileName = fileName.Length <= 100 ? fileName : fileName.Substring(fileName.Length - 100);

    return FileBasicUtility.EnsurePortableFileNameSegments(fileName, false, "-");
  }

  private static string HashText (string text)
  {
    // Always 16 lowercase hex digits, zero-padded.
    return XxHash64.HashToUInt64(Encoding.UTF8.GetBytes(text)).ToString("x16", CultureInfo.InvariantCulture);
  }
  #endregion plumbing
}
