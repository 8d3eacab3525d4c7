using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Draritix.Basics;

namespace Draritix.Data.Providers.Swagger.File;

/* -------------------------------------------------------------------------
 * The index, as read
 *
 * One line per file describes it. A later line for the same path replaces an earlier one, and
 * a line marking a file as deleted removes its description. A line of another schema version
 * is not read from.
------------------------------------------------------------------------- */

/// <summary>
/// Reads and appends the index file of one folder.
/// </summary>
/// <remarks>
/// The index is read once per process, and afterwards only what was added to it since it was
/// read.
/// </remarks>
public static partial class FileIndexManifest
{
   /// <summary>
   /// The version a line understood by this process.
   /// </summary>
   /// <remarks>
   /// A line of another version is not read from.
   /// </remarks>
   public const int SCHEMA_VERSION = 3;

   /// <summary>
   /// The version the collector records, to be invalidated with the line when the collector is
   /// made better.
   /// </summary>
   public const int COLLECTOR_VERSION = 2;

   /// <summary>
   /// The name of the folder which holds the index files.
   /// </summary>
   public const string INDEX_FOLDER_NAME = "index";

   /// <summary>
   /// The extension of an index file.
   /// </summary>
   public const string MANIFEST_EXTENSION = ".ndjson.zst";

   /// <summary>
   /// MAXIMUM_MANIFEST_LINES, GROWTH_PREFIX_BYTES and MaximumManifestBytes are used by code that is
   /// not shown here.
   /// </summary>
   const int MAXIMUM_MANIFEST_LINES = 30_000;
   const int MINIMUM_DEAD_LINES_TO_REWRITE = 5_000;
   const int GROWTH_PREFIX_BYTES    = 4096;
   internal const int MaximumManifestBytes = 256 * 1024 * 1024;

   /// <summary>
   /// Reads what a manifest gained since it was read, on top of the descriptions read before.
   /// </summary>
   /// <returns>The descriptions, or <c>null</c> when what was gained cannot be read.</returns>
   static IReadOnlyDictionary<string, FileIndexFileRecord>? ReadGrowth(GlobalState owner, ExecutionOptions executionOptions, string manifestPath, FileInfo info, ManifestCacheEntry previous)
   {
      // The cached dictionary is copied and not changed, so callers still holding the earlier
      // descriptions see no mutation.
      var files    = new Dictionary<string, FileIndexFileRecord>(previous.Files, StringComparer.Ordinal);
      var lines    = previous.Lines;
      var ignored  = previous.DeadLines;

      try
      {
         using var stream = new FileStream(manifestPath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete);
         // The appended bytes are read from the old size onward. This works because each append is
         // a compressed unit of its own, so the tail decompresses without what comes before it.
         stream.Position = previous.Size;
         using var decompressed = CompressionUtility.OpenReadDecompressed(owner, executionOptions, stream);
         using var memory       = new MemoryStream();

         decompressed.CopyTo(memory);

         var buffer   = memory.ToArray();
         var bufferMemory = (ReadOnlyMemory<byte>) buffer;

         var startingPosition = 0;
         while (startingPosition < buffer.Length)
         {
            var lineBreakPosition = Array.IndexOf(buffer, (byte) '\n', startingPosition);
            // A last line without a line break is still read.
            if (lineBreakPosition < 0) lineBreakPosition = buffer.Length;

            var lineMemory = bufferMemory.Slice(startingPosition, lineBreakPosition - startingPosition);
            startingPosition = lineBreakPosition + 1;

            /* Empty lines are skipped. */

            if (lineMemory.IsEmpty) continue;
            // A lone carriage return left over from a CRLF line break counts as empty.
            if (lineMemory.Length == 1 && lineMemory.Span[0] == (byte) '\r') continue;

            lines += 1;

            var record = ParseLine(lineMemory);
            if (   record == null
                || string.IsNullOrEmpty(record.File)
                || record.SchemaVersion != SCHEMA_VERSION)
            {
               // Dead lines count everything that no longer describes a live file: lines that
               // cannot be read, lines of another version, and lines that were replaced.
               ignored ++;
               continue;
            }

            if (record.Deleted)
            {
               // A delete that removes a description kills two lines, the delete and the line it
               // removed. A delete of an unknown path kills only itself.
               ignored += files.Remove(record.File) ? 2 : 1;
            }
            else
            {
               // A line for a path already described makes the earlier line dead.
               if (files.ContainsKey(record.File)) ignored ++;

               files[record.File] = record;
            }
         }
      }
      catch (Exception ex) when (ex is not OperationCanceledException)
      {
         DraritixTrace.WriteLine(owner, executionOptions, $"What the index '{manifestPath}' gained since it was read cannot be read, so it is read whole: {ex.Message}", "itgensgr329");
         return null;
      }

      DraritixTrace.WriteLine(owner, executionOptions, $"Read the {(info.Length - previous.Size):N0} bytes the index '{manifestPath}' gained since it was read: {files.Count:N0} files described by {lines:N0} lines.", "itgensgr330");

      fileRecordsPerManifest[manifestPath] = new ManifestCacheEntry()
      {
         Size              = info.Length,
         PrefixFingerprint = previous.PrefixFingerprint,
         LastWriteTimeUtc  = info.LastWriteTimeUtc,
         Files             = files,
         Lines             = lines,
         DeadLines         = ignored
      };

      return files;
   }

   /// <summary>
   /// Reads the descriptions of one manifest, keyed by file path.
   /// </summary>
   public static IReadOnlyDictionary<string, FileIndexFileRecord> Load(GlobalState owner, ExecutionOptions executionOptions, string manifestPath, FileIndexReadReport report)
   {
      var infoManifest = new FileInfo(manifestPath);

      if (!infoManifest.Exists)
      {
         report.Source    = FileIndexReadSource.None;
         report.BytesRead = 0;

         return new Dictionary<string, FileIndexFileRecord>(0);
      }

      /* An unchanged manifest is answered from memory. */

      ManifestCacheEntry? previousFileRecords;

      // Size and last write time together decide whether the cache is still current. A rewrite
      // that kept both unchanged would be answered from memory.
      if (   fileRecordsPerManifest.TryGetValue(manifestPath, out previousFileRecords)
          && previousFileRecords.Size             == infoManifest.Length
          && previousFileRecords.LastWriteTimeUtc == infoManifest.LastWriteTimeUtc)
      {
         report.Source    = FileIndexReadSource.Memory;
         report.BytesRead = 0;

         return previousFileRecords.Files;
      }

      report.TouchedDisk = true;
      report.Source      = FileIndexReadSource.Manifest;

      /* When the manifest grew since it was read, what was added is read. */

      if (   previousFileRecords != null
          && infoManifest.Length > previousFileRecords.Size)
      {
         // The prefix is checked so that growth is read only when the bytes read before are
         // unchanged. A rewritten or truncated manifest fails this check and is read whole.
         ulong? checkValue = FingerprintPrefix(manifestPath, previousFileRecords.Size);

         /* The bytes the index held when the descriptions were read have not been disturbed. */

         if (checkValue == previousFileRecords.PrefixFingerprint)
         {
            var grownFileRecords = ReadGrowth(owner, executionOptions, manifestPath, infoManifest, previousFileRecords);

            if (grownFileRecords != null)
            {
               // Only the appended bytes count as read. When the growth cannot be read, the
               // manifest falls through to a whole read.
               report.BytesRead = infoManifest.Length - previousFileRecords.Size;

               return grownFileRecords;
            }
         }
      }

      /* Otherwise the index is read whole. */

      var filesPerPath = new Dictionary<string, FileIndexFileRecord>(StringComparer.Ordinal);
      var linesB       = 0L;
      var ignoredB     = 0L;
      var tinyB        = 0L;

      report.BytesRead = infoManifest.Length;

      try
      {
         using var fileStream = new FileStream(manifestPath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete);
         using var decompressed = CompressionUtility.OpenReadDecompressed(owner, executionOptions, fileStream);
         // The initial capacity is based on the compressed length, which the decompressed content
         // is likely to exceed, so the stream may still grow.
         using var memory       = new MemoryStream(InitialCapacity(infoManifest.Length));

         decompressed.CopyTo(memory);

         var buffer   = memory.ToArray();
         var bufferMemory = (ReadOnlyMemory<byte>) buffer;

         var startingPosition = 0;
         while (startingPosition < buffer.Length)
         {
            var lineBreakPosition = Array.IndexOf(buffer, (byte) '\n', startingPosition);
            if (lineBreakPosition < 0) lineBreakPosition = buffer.Length;

            var lineMemory = bufferMemory.Slice(startingPosition, lineBreakPosition - startingPosition);
            startingPosition = lineBreakPosition + 1;

            /* Empty lines are skipped. */

            if (lineMemory.IsEmpty) continue;
            if (lineMemory.Length == 1 && lineMemory.Span[0] == (byte) '\r') continue;

            linesB += 1;

            var record = ParseLine(lineMemory);
            if (record == null || string.IsNullOrEmpty(record.File) || record.SchemaVersion != SCHEMA_VERSION)
            {
               tinyB ++;
               continue;
            }

            if (record.Deleted)
            {
               ignoredB += filesPerPath.Remove(record.File) ? 2 : 1;
            }
            else
            {
               if (filesPerPath.ContainsKey(record.File)) ignoredB ++;

               filesPerPath[record.File] = record;
            }
         }
      }
      catch (Exception ex) when (ex is not OperationCanceledException)
      {
         // A manifest that cannot be read yields no descriptions, so every file of the folder is
         // parsed. The stale cache entry, if any, is kept.
         report.FailureMessageCode = "itgensgr299";
         report.BytesRead          = 0;

         DraritixTrace.WriteLine(owner, executionOptions, $"The index '{manifestPath}' cannot be read, so every file of the directory is read: {ex.Message}", "itgensgr353");

         return new Dictionary<string, FileIndexFileRecord>(0);
      }

      DraritixTrace.WriteLine(owner, executionOptions, $"Read the index '{manifestPath}' whole: {filesPerPath.Count:N0} files described by {linesB:N0} lines, {tinyB:N0} of which could not be read.", "itgensgr300");

      /* -------------------------------------------------------------
       * A manifest whose prefix cannot be fingerprinted is not remembered.
      ------------------------------------------------------------- */

      var newPrefixFingerprint = FingerprintPrefix(manifestPath, infoManifest.Length);

      // Without a fingerprint a later growth could not be verified, so the entry is dropped and
      // the next load reads the manifest whole.
      if (!newPrefixFingerprint.HasValue)
      {
         fileRecordsPerManifest.TryRemove(manifestPath, out _);
      }
      else
      {
         fileRecordsPerManifest[manifestPath] = new ManifestCacheEntry()
         {
            Size              = infoManifest.Length,
            PrefixFingerprint = newPrefixFingerprint.Value,
            LastWriteTimeUtc  = infoManifest.LastWriteTimeUtc,
            Files             = filesPerPath,
            Lines             = linesB,
            DeadLines         = ignoredB + tinyB
         };
      }
      return filesPerPath;
   }

   /// <summary>
   /// Appends descriptions to the manifest as one unit per append.
   /// </summary>
   public static bool Append(GlobalState owner, ExecutionOptions executionOptions, string manifestPath, IReadOnlyCollection<FileIndexFileRecord> records, out long bytesRead, out long bytesWritten, out string? failureMessageCode)
   {
      bytesRead         = 0;
      bytesWritten      = 0;
      failureMessageCode = null;

      // An empty batch writes nothing and creates no folder.
      if (records.Count == 0) return true;

      try
      {
         var directory = Path.GetDirectoryName(manifestPath);
         if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
         {
            Directory.CreateDirectory(directory);
         }

         // A null writer means another process holds the manifest. The writer stays open until the
         // method returns, which keeps other writers out while this one appends and rewrites.
         using var writer = OpenForWriting(owner, executionOptions, manifestPath);
         if (writer == null)
         {
            /* Another process holds the manifest. */

            failureMessageCode = "itgensgr302";
            return false;
         }

         var contentB = new StringBuilder(records.Count * 512);

         foreach (var record in records)
         {
            contentB.Append(JsonSerializer.Serialize(record, lineSerializerOptions));
            contentB.Append('\n');
         }

         var contentB2 = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false).GetBytes(contentB.ToString());

         if (IsCompressed(manifestPath))
         {
            /* Compressed as a unit of its own; left as is when it cannot be compressed. */

            contentB2 = CompressionUtility.ZstdCompressBytes(owner, executionOptions, contentB2, 12, true) ?? contentB2;
         }

         var report = new FileIndexReadReport();
         // The manifest is loaded before the append so that the cache matches the bytes on disk,
         // and the cached entry can then be advanced by exactly what this call writes.
         Load(owner, executionOptions, manifestPath, report);

         bytesRead = report.BytesRead;

         fileRecordsPerManifest.TryGetValue(manifestPath, out var current);

         using (var append = new FileStream(manifestPath, FileMode.Append, FileAccess.Write, FileShare.Read))
         {
            append.Write(contentB2, 0, contentB2.Length);
         }

         bytesWritten = contentB2.Length;

         var info = new FileInfo(manifestPath);

         // With no cached entry, the state after the append is unknown, so no entry is kept and
         // the next load reads the manifest whole.
         if (current != null)
         {
            var files = new Dictionary<string, FileIndexFileRecord>(current.Files, StringComparer.Ordinal);
            var progressL = 0L;

            foreach (var record in records)
            {
               if (record.Deleted)
               {
                  // Dead lines are counted the same way as in a read, so the cached counts match
                  // what a whole read would produce.
                  progressL += files.Remove(record.File) ? 2 : 1;
               }
               else
               {
                  if (files.ContainsKey(record.File)) progressL ++;

                  files[record.File] = record;
               }
            }

            current = new ManifestCacheEntry()
            {
               Size              = info.Length,
               PrefixFingerprint = current.PrefixFingerprint,
               LastWriteTimeUtc  = info.LastWriteTimeUtc,
               Files             = files,
               Lines             = current.Lines + records.Count,
               DeadLines         = current.DeadLines + progressL
            };

            fileRecordsPerManifest[manifestPath] = current;

            /* When the dead lines are many and at least as many as the live ones, the index is
             * written once more without them. */

            if (current.DeadLines >= MINIMUM_DEAD_LINES_TO_REWRITE && current.DeadLines >= current.Lines - current.DeadLines)
            {
               bytesWritten += Rewrite(owner, executionOptions, manifestPath, current);
            }
         }
         else
         {
            fileRecordsPerManifest.TryRemove(manifestPath, out _);
         }

         return true;
      }
      catch (Exception ex) when (ex is not OperationCanceledException)
      {
         DraritixTrace.WriteLine(owner, executionOptions, $"The index '{manifestPath}' cannot be written, so the files stay unindexed: {ex.Message}", "itgensgr355");

         failureMessageCode = "itgensgr354";
         return false;
      }
   }
}
