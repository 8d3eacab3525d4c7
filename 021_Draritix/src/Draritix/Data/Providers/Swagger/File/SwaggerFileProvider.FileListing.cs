/*
 * Lists the data files a file-based Swagger provider reads, and prepares their content and the
 * columns built for them. ListMatchingFilesInDirectory is where listings are made: it caches each
 * result in PartitionListingCache under a key of location, root and recursion. It reuses a result
 * while the youngest last write time of the directory tree, the search pattern and the cache
 * lifetime still match. Partitioned reads go through ListFilesInConfinedPartitions or
 * ListFilesInPartitions, which list the chosen partition directories one at a time and merge the
 * results; ResolveReadPath decides when a path is read below every partition. Index directories
 * from GetIndexDirectories are left out of the listings and of the write-time scan.
 * ResolveRecordFormat settles NDJSON versus JSON from the file name, SplitJsonDocuments cuts
 * back-to-back JSON objects into slices, and NarrowWalkInfosToColumnsInUse trims the columns built
 * per record.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Text;

namespace Draritix.Data.Providers.Swagger.File
{
    /// <summary>Provider for Swagger API definitions in files.</summary>
    public abstract partial class SwaggerFileProvider
        : TextProviderFromFileBase, ISwaggerProvider
    {
        /// <summary>
        /// Narrows the columns built for the records read of an object to the columns the query uses, keeping the columns
        /// filtered on while reading.
        /// </summary>
        /// <remarks>
        /// All columns are kept when duplicate rows are handled, since duplicates are recognised by the row built.
        /// </remarks>
        private List<JsonWalkInfo> NarrowWalkInfosToColumnsInUse(
            GlobalState trace,
            ExecutionOptions options,
            SqlExecutionStep sqlExecutionStep,
            SwaggerObjectDefinition swaggerObjectDefinition,
            string datastoreObjectName,
            List<JsonWalkInfo> jsonWalkInfos,
            QueryObject queryObject,
            Dictionary<string, List<SimpleFilter>> filtersWhileReading)
        {
            // A null query object, or one without FieldsInUse, leaves nothing to narrow to and is
            // handled like an empty column list below.
            DatabaseColumnList columnsInUse = queryObject?.FieldsInUse;

            // The input list itself is returned, not a copy, whenever narrowing is off or no
            // columns are known.
            if (!ReadColumnsInUseOnly || columnsInUse == null || columnsInUse.Count == 0)
            {
                return jsonWalkInfos;
            }

            // Any mode other than Keep detects duplicates by comparing built rows, so dropping
            // columns could make distinct records look equal; every column is built then.
            if (GetDuplicateRowHandlingModeUlt(trace, options, sqlExecutionStep, swaggerObjectDefinition) != DuplicateRowHandlingMode.Keep)
            {
                DraritixTrace.WriteLine(
                    trace, options, $"Build every column of '{datastoreObjectName}' although the statement reads {columnsInUse.Count:N0} of them: duplicate records are recognised by the row built, which a narrowed row would change.", "itgensgr296",
                    LoggingLevel.Debug,
                    objectName: datastoreObjectName, rows: columnsInUse.Count);

                return jsonWalkInfos;
            }

            // Names are matched with SqlUtility.ColumnNameComparer, and a column that appears
            // twice collapses to one entry.
            HashSet<string> identifiers = new(columnsInUse.Count, SqlUtility.ColumnNameComparer);

            foreach (DatabaseColumn column in columnsInUse)
            {
                identifiers.Add(column.Name);
            }

            // The columns filtered on while reading need their values too.

            if (filtersWhileReading != null)
            {
                // Only the keys matter: a column filtered on while reading must be built even when
                // the statement doesn't select it, or its filter would have no value to test.
                foreach (string columnFiltered in filtersWhileReading.Keys)
                {
                    identifiers.Add(columnFiltered);
                }
            }

            // Kept walk infos keep their order from jsonWalkInfos; the capacity is only an
            // estimate, since filter columns can add more.
            List<JsonWalkInfo> kept = new(columnsInUse.Count);

            foreach (JsonWalkInfo jsonWalkInfo in jsonWalkInfos)
            {
                if (identifiers.Contains(jsonWalkInfo.Name))
                {
                    kept.Add(jsonWalkInfo);
                }
            }

            // No match, or a match on every walk info, returns the original list. Example: 10 walk
            // infos with 3 used columns and 1 filtered column, all found, keep 4 and return them;
            // if none of those 4 names match, all 10 are built.
            if (kept.Count == 0 || kept.Count >= jsonWalkInfos.Count)
            {
                return jsonWalkInfos;
            }

            DraritixTrace.WriteLine(
                trace, options, $"Build {kept.Count:N0} of the {jsonWalkInfos.Count:N0} columns of '{datastoreObjectName}': the statement reads no more than those.", "itgensgr297",
                LoggingLevel.Debug,
                objectName: datastoreObjectName, rows: kept.Count);

            return kept;
        }

        /// <summary>
        /// Resolves which interpretation a file's content gets, where its extension and its specification disagree.
        /// </summary>
        private static (bool MultipleRootElements, bool IsJsonPerLine, bool IsJsonPerLineOverridden) ResolveRecordFormat(
            GlobalState trace,
            ExecutionOptions options,
            string name,
            bool multipleRootElements,
            bool isJsonPerLine)
        {
            // With neither flag set the content is a plain JSON document, and the flags are
            // returned as given without looking at the name.
            if (!multipleRootElements && !isJsonPerLine)
            {
                return (multipleRootElements, isJsonPerLine, false);
            }

            // One compression extension from CompressedFileExtensions is removed first, so the
            // extension before it decides; only the first one that matches is stripped.
            string content = name;

            foreach (string compression in CompressedFileExtensions)
            {
                if (content.EndsWith(compression, StringComparison.OrdinalIgnoreCase))
                {
                    content = content[..^compression.Length];

                    break;
                }
            }

            // '.ndjson' is tested first, and only a name without that ending can count as a
            // '.json' file; a name with neither ending keeps the flags passed in.
            bool isNdjson   = content.EndsWith(".ndjson", StringComparison.OrdinalIgnoreCase);
            bool isJsonFile = !isNdjson && content.EndsWith(".json", StringComparison.OrdinalIgnoreCase);

            // Example: 'orders.ndjson' passed with multipleRootElements true and isJsonPerLine
            // false yields (false, true, false), so the name wins and no override is flagged.
            if (isNdjson && !isJsonPerLine)
            {
                DraritixTrace.WriteLine(
                    trace, options, $"Read '{name}' as NDJSON records, as its name says, where the specification produces a JSON document.", "itgensgr317",
                    LoggingLevel.Debug);

                return (false, true, false);
            }

            // A '.json' name where NDJSON was specified also yields isJsonPerLine true; it differs
            // from the NDJSON case only in the third flag, which the trace describes as reading
            // one document whose elements are the records.
            if (isJsonFile && isJsonPerLine && !isNdjson)
            {
                DraritixTrace.WriteLine(
                    trace, options, $"Read '{name}' as one JSON document whose elements are the records, as its name says, where the specification produces NDJSON records.", "itgensgr362",
                    LoggingLevel.Debug);

                return (false, true, true);
            }

            // Any other combination, including a '.ndjson' name already specified as NDJSON, keeps
            // the specification's flags.
            return (multipleRootElements, isJsonPerLine, false);
        }

        /// <summary>
        /// Splits a JSON content that holds several top-level objects into those values, as buffers over the content, leaving every other
        /// content as it is.
        /// </summary>
        private static IEnumerable<ReadOnlyMemory<byte>> SplitJsonDocuments(ReadOnlyMemory<byte> content)
        {
            // A byte scan decides first, so the JSON reader only runs where a closing brace is
            // followed by an opening one.
            if (!HasConcatenatedJsonObjects(content.Span))
            {
                // One value: handed on whole, without parsing it.

                return [content];
            }

            // The slices share the memory of content, so no bytes are copied.
            return SplitJsonValueSequence(content);
        }

        /// <summary>
        /// Reports whether a content holds an object directly following another object, apart from whitespace.
        /// </summary>
        private static bool HasConcatenatedJsonObjects(ReadOnlySpan<byte> json)
        {
            // Works on raw bytes: after each '}' it looks for the next non-whitespace byte.
            // Example: '{"a":1}' followed by a newline and '{"b":2}' has '{' after the first '}',
            // so it reports true; '[{"a":1},{"b":2}]' has ',' and then ']' after its braces, so it
            // reports false.
            int end = json.IndexOf((byte)'}');

            // A '}' as the last byte ends the loop, since nothing can follow it.
            while (end >= 0 && end + 1 < json.Length)
            {
                int next = end + 1;

                // Only space, tab, CR and LF count as whitespace between the objects.
                while (next < json.Length
                       && (json[next] == (byte)' ' || json[next] == (byte)'\t' || json[next] == (byte)'\r' || json[next] == (byte)'\n'))
                {
                    next++;
                }

                if (next < json.Length && json[next] == (byte)'{')
                {
                    return true;
                }

                // The search resumes after the current brace, so each '}' is tried once; relative
                // is turned back into an index into the whole span.
                int from = end + 1;
                int relative = json[from..].IndexOf((byte)'}');

                end = relative < 0 ? -1 : from + relative;
            }

            return false;
        }

        /// <summary>
        /// Splits a content that holds JSON values back to back into them, as buffers over the content.
        /// </summary>
        private static List<ReadOnlyMemory<byte>> SplitJsonValueSequence(ReadOnlyMemory<byte> content)
        {
            List<ReadOnlyMemory<byte>> values = [];

            int offset = 0;

            while (offset < content.Length)
            {
                ReadOnlyMemory<byte> rest = content[offset..];

                // The reader gets the remaining span with default options, so it treats the span
                // as the final block and reads one value from its start.
                Utf8JsonReader reader = new(rest.Span);

                if (!reader.Read())
                {
                    // Whitespace only, or nothing left.

                    break;
                }

                // TrySkip moves past the whole object or array the first token opens; on a scalar
                // it doesn't move, so BytesConsumed then covers that token alone.
                reader.TrySkip();

                // BytesConsumed counts from the start of rest, including whitespace skipped before
                // the value. Example: for '{"a":1} {"b":2}' the first pass gives 7 bytes, the
                // space is skipped to offset 8, and the second pass gives the next 7 bytes, ending
                // at 15.
                int length = (int)reader.BytesConsumed;

                // Without progress, offset would never advance and the loop would not end.
                if (length <= 0)
                {
                    break;
                }

                values.Add(rest.Slice(0, length));

                offset += length;

                // Skipping whitespace here lets the next reader start at a value, and trailing
                // whitespace ends the loop without adding an empty slice.
                while (offset < content.Length)
                {
                    if (content.Span[offset] == (byte)' '
                        || content.Span[offset] == (byte)'\t'
                        || content.Span[offset] == (byte)'\r'
                        || content.Span[offset] == (byte)'\n')
                    {
                        offset++;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Nothing could be split off: the content is handed on as it is.

            if (values.Count == 0)
            {
                values.Add(content);
            }

            return values;
        }

        /// <summary>
        /// Returns a predicate telling whether the youngest listed file of a directory was written before the resting period started.
        /// </summary>
        private static Func<string, bool> CreateRestingDirectoryPredicate(Dictionary<string, FileInfo> files)
        {
            // Keys are directory names from Path.GetDirectoryName, compared ordinally; a path with
            // no directory part maps to the empty string.
            Dictionary<string, DateTime> youngestByDirectory = new(StringComparer.Ordinal);

            foreach (KeyValuePair<string, FileInfo> listed in files)
            {
                string directory = Path.GetDirectoryName(listed.Key) ?? string.Empty;

                DateTime changed = listed.Value.LastWriteTimeUtc;

                // The latest write time per directory is kept, so one recently written file keeps
                // its whole directory from resting.
                if (!youngestByDirectory.TryGetValue(directory, out DateTime known) || changed > known)
                {
                    youngestByDirectory[directory] = changed;
                }
            }

            // The cut-off is fixed when the predicate is built, not when it is called. Example:
            // with a CacheRestingPeriod of ten minutes, a directory whose newest file was written
            // fifteen minutes earlier rests; one written five minutes earlier doesn't.
            DateTime restingSince = DateTime.UtcNow - CacheRestingPeriod;

            // A directory holding no listed file, or named differently from the keys, never counts
            // as resting.
            return directory => youngestByDirectory.TryGetValue(directory, out DateTime changed) && changed < restingSince;
        }

        /// <summary>
        /// Returns the data files of a location.
        /// </summary>
        private List<(string DataFileName, string DataFileFullName)> ListFiles(GlobalState trace, ExecutionOptions options, string datastoreLocation)
        {
            // Lists the whole location with the configured recursion and no partition narrowing,
            // and drops the name-to-file map.
            return ListAllFiles(trace, options, datastoreLocation, out _);
        }

        /// <summary>
        /// Returns the directories holding index files below a location, each ending in a directory separator.
        /// </summary>
        private string[] GetIndexDirectories(GlobalState trace, ExecutionOptions options, string datastoreLocation)
        {
            // The 'index' directory below the location is excluded in every case; the trailing
            // separator keeps it from matching siblings, so '/data/index/' isn't a prefix of
            // '/data/indexes/a.json'.
            List<string> indexDirectories = new(2) { EnsureTrailingSeparator(Path.GetFullPath(Path.Combine(datastoreLocation, "index"))) };

            if (!string.IsNullOrEmpty(FileIndexDirectory))
            {
                // Only the directory part of the manifest path is kept.
                string manifestDirectory = Path.GetDirectoryName(FileIndexManifest.GetManifestPath(trace, options, datastoreLocation, FileIndexDirectory, "x"));

                // Path.GetDirectoryName returns null for a root path, and then no second prefix is
                // added.
                if (manifestDirectory != null)
                {
                    indexDirectories.Add(EnsureTrailingSeparator(Path.GetFullPath(manifestDirectory)));
                }
            }

            return indexDirectories.ToArray();
        }

        /// <summary>
        /// Appends the platform separator unless the path already ends in either separator.
        /// Example: '/data/index' becomes '/data/index/', and an empty path becomes the separator
        /// alone.
        /// </summary>
        private static string EnsureTrailingSeparator(string path)
        {
            char last = path.Length > 0 ? path[path.Length - 1] : '\0';

            if (last != Path.DirectorySeparatorChar && last != Path.AltDirectorySeparatorChar)
            {
                return path + Path.DirectorySeparatorChar;
            }

            return path;
        }

        /// <summary>
        /// Compares with PathComparison; an empty prefix array matches nothing.
        /// </summary>
        private static bool StartsWithAnyPrefix(string path, string[] prefixes)
        {
            foreach (string prefix in prefixes)
            {
                if (path.StartsWith(prefix, PathComparison))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tells whether a listed file is left out: it lies in an index directory or is a Swagger definition.
        /// </summary>
        private static bool IsIgnoredFile(string path, string[] excludedPrefixes)
        {
            // Swagger definitions are recognised by a '.swagger.json' ending in any letter case,
            // wherever they lie.
            return StartsWithAnyPrefix(path, excludedPrefixes) || path.EndsWith(".swagger.json", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the youngest last write time of a directory and, when recursing, of the directories below it outside the excluded ones.
        /// </summary>
        private static DateTime GetLatestWriteTimeUtc(DirectoryInfo directory, bool recurseDirectories, string[] excludedPrefixes)
        {
            // The directory's own time is the starting value, and subdirectories can only raise
            // it.
            DateTime latest = directory.LastWriteTimeUtc;

            if (!recurseDirectories)
            {
                return latest;
            }

            List<DirectoryInfo> subdirectories;

            // An unreadable directory contributes only its own time, so an access error doesn't
            // fail the listing.
            try
            {
                subdirectories = directory.EnumerateDirectories().ToList();
            }
            catch (UnauthorizedAccessException)
            {
                return latest;
            }
            catch (IOException)
            {
                return latest;
            }

            foreach (DirectoryInfo subdirectory in subdirectories)
            {
                // The trailing separator is added because every prefix from GetIndexDirectories
                // ends in one; excluded trees are skipped, so writes into an index don't change
                // the time the cache checks.
                if (!StartsWithAnyPrefix(EnsureTrailingSeparator(subdirectory.FullName), excludedPrefixes))
                {
                    DateTime subdirectoryLatest = GetLatestWriteTimeUtc(subdirectory, true, excludedPrefixes);

                    if (subdirectoryLatest > latest)
                    {
                        latest = subdirectoryLatest;
                    }
                }
            }

            return latest;
        }

        /// <summary>
        /// Records the files of a directory and, when recursing, of the directories below it outside the excluded ones, by their full name.
        /// </summary>
        private static void CollectFiles(DirectoryInfo directory, bool recurseDirectories, string[] excludedPrefixes, Dictionary<string, FileInfo> filesByName)
        {
            try
            {
                // Keys are full names, so a file met twice keeps its last FileInfo; the map takes
                // every file, not only those matching the search pattern.
                foreach (FileInfo file in directory.EnumerateFiles())
                {
                    filesByName[file.FullName] = file;
                }

                if (!recurseDirectories)
                {
                    return;
                }

                // Subdirectories are gathered into a list before recursing, and each recursive
                // call catches its own errors, so one unreadable subdirectory doesn't stop its
                // siblings.
                foreach (DirectoryInfo subdirectory in directory.EnumerateDirectories().ToList())
                {
                    if (!StartsWithAnyPrefix(EnsureTrailingSeparator(subdirectory.FullName), excludedPrefixes))
                    {
                        CollectFiles(subdirectory, true, excludedPrefixes, filesByName);
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // A directory that can't be read adds no files.
            }
            catch (IOException)
            {
                // A directory that can't be read adds no files.
            }
        }

        /// <summary>
        /// Returns the data files matched in a directory, named relative to a root directory, reusing the previous listing while
        /// no directory changed.
        /// </summary>
        private List<(string DataFileName, string DataFileFullName)> ListMatchingFilesInDirectory(
            GlobalState trace,
            ExecutionOptions options,
            string datastoreLocation,
            string rootLocation,
            bool recurseDirectories,
            out Dictionary<string, FileInfo> filesByName)
        {
            // The key tells apart the same location listed under different roots, and recursive
            // listings from top-level ones ('r' and 't'); the search pattern is checked against
            // the entry instead.
            string cacheKey = datastoreLocation + "|" + rootLocation + "|" + (recurseDirectories ? "r" : "t");

            List<(string DataFileName, string DataFileFullName)> files = new();

            filesByName = new Dictionary<string, FileInfo>(StringComparer.Ordinal);

            DirectoryInfo locationInfo = new(datastoreLocation);

            // A location that no longer exists drops its cache entry and yields empty results.
            if (!locationInfo.Exists)
            {
                _ = PartitionListingCache.TryRemove(cacheKey, out _);

                return files;
            }

            string[] excludedPrefixes = GetIndexDirectories(trace, options, rootLocation);

            // The youngest the directories are at right now, which any write to or below them moves.

            DateTime youngest = GetLatestWriteTimeUtc(locationInfo, recurseDirectories, excludedPrefixes);

            // An entry is reused only if the youngest write time is unchanged, recursion and
            // FileNameSearchPattern (held in the entry's directory field) match, and it is younger
            // than ListingCacheLifetime; the cached list and map objects themselves are returned,
            // so callers must not change them.
            if (PartitionListingCache.TryGetValue(cacheKey, out FileListingCacheEntry cached)
                && cached.LastWriteTime == youngest
                && cached.isRecursive == recurseDirectories
                && string.Equals(cached.directory, FileNameSearchPattern, StringComparison.Ordinal)
                && DateTime.UtcNow - cached.ScanTime < ListingCacheLifetime)
            {
                filesByName = cached.filesByPath;

                return cached.tags;
            }

            SearchOption searchOption = recurseDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

            DraritixTrace.WriteLine(
                trace, options, recurseDirectories
                    ? $"List the files matching '{FileNameSearchPattern}' in '{datastoreLocation}' and the directories under it."
                    : $"List the files matching '{FileNameSearchPattern}' in '{datastoreLocation}' and not in the directories under it.", recurseDirectories ? "itgensgr315" : "itgensgr316",
                LoggingLevel.Debug);

            // The results are used as full paths: they are checked against the full index prefixes
            // and cut relative to rootLocation.
            IEnumerable<string> matched = FileBasicUtility.GetDirectoryFilesForSearchPatterns(
                trace,
                options,
                datastoreLocation,
                FileNameSearchPattern,
                searchOption,
                true,
                true);

            // rootLocation must be non-empty and an ancestor of every matched file. Example: root
            // '/data' gives rootLength 6, so '/data/p1/a.json' becomes 'p1/a.json'; root '/data/'
            // gives the same.
            char lastOfRoot = rootLocation[rootLocation.Length - 1];
            int rootLength  = lastOfRoot == Path.DirectorySeparatorChar || lastOfRoot == Path.AltDirectorySeparatorChar ? rootLocation.Length : rootLocation.Length + 1;

            foreach (string file in matched)
            {
                // Files in the index directories and Swagger definitions are no data.

                if (!IsIgnoredFile(file, excludedPrefixes))
                {
                    files.Add((file.Substring(rootLength), file));
                }
            }

            // The name-to-file map is only filled when some data file matched; otherwise an empty
            // map is returned and cached.
            if (files.Count > 0)
            {
                CollectFiles(locationInfo, recurseDirectories, excludedPrefixes, filesByName);
            }

            // The stored time is the one read before listing, so a write during the listing shows
            // up as a newer time on the next call and forces a rescan.
            PartitionListingCache[cacheKey] = new FileListingCacheEntry
            {
                LastWriteTime = youngest,
                ScanTime = DateTime.UtcNow,
                directory = FileNameSearchPattern,
                isRecursive = recurseDirectories,
                tags = files,
                filesByPath = filesByName
            };

            return files;
        }

        /// <summary>
        /// Does the same as ListFiles but also returns the map of every file found, keyed by full
        /// name.
        /// </summary>
        private List<(string DataFileName, string DataFileFullName)> ListAllFiles(GlobalState trace, ExecutionOptions options, string datastoreLocation, out Dictionary<string, FileInfo> filesByName)
        {
            return ListFilesInConfinedPartitions(trace, options, datastoreLocation, null, null, out filesByName);
        }

        /// <summary>
        /// Resolves the path read for a request. A directory that doesn't exist below the root directory but does exist in a partition
        /// directory is read in every partition directory: the root directory is returned and the path below the partitions is given.
        /// </summary>
        private string ResolveReadPath(
            GlobalState trace,
            ExecutionOptions options,
            SwaggerRequest request,
            SwaggerObjectDefinition swaggerObjectDefinition,
            string datastoreObjectName,
            out string pathBelowPartitions)
        {
            // pathBelowPartitions stays null unless the partition fallback applies.
            string path = ResolveAbsoluteFilePath(trace, options, request, swaggerObjectDefinition, GetPathFromUrl(trace, options, request.Url));

            pathBelowPartitions = null;

            string rootDirectoryPath = GetRootDirectoryPath();

            // An existing directory, no root, or a missing root returns the resolved path
            // unchanged.
            if (rootDirectoryPath == null || Directory.Exists(path) || !Directory.Exists(rootDirectoryPath))
            {
                return path;
            }

            string rootPrefix = rootDirectoryPath + Path.DirectorySeparatorChar;
            // Trailing PathTrimChars are removed, so a path ending in a separator still gives a
            // clean relative part.
            string fullPath   = Path.GetFullPath(path).TrimEnd(PathTrimChars);

            if (!fullPath.StartsWith(rootPrefix, PathComparison))
            {
                return path;
            }

            // Example: root '/data' and path '/data/orders/' give relativePath 'orders'; if
            // '/data/orders' doesn't exist but '/data/p1/orders' does, '/data' is returned with
            // pathBelowPartitions set to 'orders'.
            string relativePath = fullPath.Substring(rootPrefix.Length);

            // Partitions are tried in ordinal order and the first that holds the directory
            // decides; the others need not hold it.
            foreach (string partitionDirectory in ListPartitionDirectories(trace, options, rootDirectoryPath))
            {
                if (Directory.Exists(Path.Combine(partitionDirectory, relativePath)))
                {
                    pathBelowPartitions = relativePath;

                    DraritixTrace.WriteLine(
                        trace, options, $"'{relativePath}' of '{datastoreObjectName}' is no directory under '{rootDirectoryPath}' but is one in the partition directory '{GetLeafName(partitionDirectory)}', so it is read in every partition directory.", "itgensgr368",
                        LoggingLevel.Debug);

                    return rootDirectoryPath;
                }
            }

            return path;
        }

        /// <summary>
        /// Returns the partition directories directly below a directory, in ordinal order, leaving out the index directories.
        /// </summary>
        private List<string> ListPartitionDirectories(
            GlobalState trace,
            ExecutionOptions options,
            string datastoreLocation)
        {
            // Index directories are matched by the same trailing-separator prefixes as in the file
            // listings.
            string[] excludedPrefixes = GetIndexDirectories(trace, options, datastoreLocation);

            try
            {
                // Sorting ordinally keeps the partition order stable from one listing to the next.
                return Directory
                    .EnumerateDirectories(datastoreLocation)
                    .Where(directory => !StartsWithAnyPrefix(EnsureTrailingSeparator(directory), excludedPrefixes))
                    .OrderBy(partitionDirectory => partitionDirectory, StringComparer.Ordinal)
                    .ToList();
            }
            catch (Exception exception) when (exception is UnauthorizedAccessException or IOException)
            {
                DraritixTrace.WriteLine(
                    trace, options, $"The directory '{datastoreLocation}' cannot be listed, so no partition directory holds a table: " + exception.Message, "itgensgr371",
                    LoggingLevel.Debug);

                // A listing error is traced and handled as having no partitions.
                return [];
            }
        }

        /// <summary>
        /// Returns the data files matched from a path below each chosen partition directory, or below every partition directory where no
        /// chooser is given.
        /// </summary>
        private List<(string DataFileName, string DataFileFullName)> ListFilesInPartitions(
            GlobalState trace,
            ExecutionOptions options,
            string datastoreLocation,
            string pathBelowPartitions,
            Func<string, bool> partitionDirectoryChooser,
            out Dictionary<string, FileInfo> filesByName)
        {
            List<(string DataFileName, string DataFileFullName)> files = new();

            filesByName = new Dictionary<string, FileInfo>(StringComparer.Ordinal);

            List<string> partitionDirectories = ListPartitionDirectories(trace, options, datastoreLocation);

            List<string> chosen = [];
            List<string> notChosen = [];

            foreach (string partitionDirectory in partitionDirectories)
            {
                // The chooser sees the leaf name, not the full path.
                string directoryName = GetLeafName(partitionDirectory);

                // A partition directory not chosen isn't opened at all.

                if (partitionDirectoryChooser != null && !partitionDirectoryChooser(directoryName))
                {
                    notChosen.Add(directoryName);

                    continue;
                }

                chosen.Add(directoryName);

                // Each partition is listed at its own path with datastoreLocation as root, so
                // names keep the partition directory, such as 'p1/orders/a.json', and each
                // partition gets its own cache entry; a partition without the path adds nothing.
                List<(string DataFileName, string DataFileFullName)> underPartition = ListMatchingFilesInDirectory(trace, options, Path.Combine(partitionDirectory, pathBelowPartitions), datastoreLocation, RecurseDirectories, out Dictionary<string, FileInfo> underPartitionByName);

                files.AddRange(underPartition);

                // Full names differ between partitions, so merging never overwrites an entry from
                // another partition.
                foreach (KeyValuePair<string, FileInfo> listedFile in underPartitionByName)
                {
                    filesByName[listedFile.Key] = listedFile.Value;
                }
            }

            // The counts in the trace cover every partition directory, whether chosen or not.
            DraritixTrace.WriteLine(
                trace, options, $"Listed {files.Count:N0} files of '{pathBelowPartitions}' in {chosen.Count:N0} of the {chosen.Count + notChosen.Count:N0} partition directories of '{datastoreLocation}' ({string.Join(", ", chosen)}); not listed: {(notChosen.Count == 0 ? "none" : string.Join(", ", notChosen))}.", "itgensgr369",
                LoggingLevel.Debug);

            return files;
        }

        /// <summary>
        /// Returns the data files matched from the partition directories chosen for the partitions a statement is confined to, or from all of them.
        /// </summary>
        private List<(string DataFileName, string DataFileFullName)> ListFilesInConfinedPartitions(
            GlobalState trace,
            ExecutionOptions options,
            string datastoreLocation,
            string pathBelowPartitions,
            Func<string, bool> partitionDirectoryChooser,
            out Dictionary<string, FileInfo> filesByName)
        {
            // A non-null path below the partitions, as ResolveReadPath produces, is listed in each
            // chosen partition.
            if (pathBelowPartitions != null)
            {
                return ListFilesInPartitions(
                    trace, options, datastoreLocation, pathBelowPartitions, partitionDirectoryChooser, out filesByName);
            }

            // Only the root directory itself, read recursively with a chooser, is narrowed to the chosen partitions.

            string partitionRoot = GetRootDirectoryPath();

            // The root comparison ignores case and trailing PathTrimChars; any other location, or
            // a missing chooser, is listed whole with itself as root.
            if (partitionDirectoryChooser == null
                || !RecurseDirectories
                || partitionRoot == null
                || !string.Equals(Path.GetFullPath(datastoreLocation).TrimEnd(PathTrimChars), partitionRoot, StringComparison.OrdinalIgnoreCase))
            {
                return ListMatchingFilesInDirectory(trace, options, datastoreLocation, datastoreLocation, RecurseDirectories, out filesByName);
            }

            List<(string DataFileName, string DataFileFullName)> files = new();

            filesByName = new Dictionary<string, FileInfo>(StringComparer.Ordinal);

            DirectoryInfo partitionRootInfo = new(partitionRoot);

            // A missing root yields empty results without touching the cache.
            if (!partitionRootInfo.Exists)
            {
                return files;
            }

            string[] excludedPrefixes = GetIndexDirectories(trace, options, partitionRoot);

            List<string> chosen = [];
            List<string> notChosen = [];

            // The files directly in the root directory, where its own partition is chosen.

            if (partitionDirectoryChooser(GetLeafName(partitionRoot)))
            {
                // The root's own files are listed without recursion, under a cache key ending in
                // 't' that is separate from the recursive listing of the root.
                files.AddRange(ListMatchingFilesInDirectory(trace, options, partitionRoot, partitionRoot, false, out Dictionary<string, FileInfo> directlyUnderByName));

                foreach (KeyValuePair<string, FileInfo> listedFile in directlyUnderByName)
                {
                    filesByName[listedFile.Key] = listedFile.Value;
                }

                chosen.Add(GetLeafName(partitionRoot));
            }

            List<DirectoryInfo> subdirectories;

            try
            {
                // An unreadable root leaves only the files already listed directly in it.
                subdirectories = partitionRootInfo.EnumerateDirectories().ToList();
            }
            catch (Exception exception) when (exception is UnauthorizedAccessException or IOException)
            {
                subdirectories = [];
            }

            // Unlike in ListPartitionDirectories, subdirectories are taken in enumeration order,
            // not sorted.
            foreach (DirectoryInfo subdirectory in subdirectories)
            {
                string fullName = EnsureTrailingSeparator(subdirectory.FullName);

                // Index directories are neither partitions nor counted among those not chosen.
                if (StartsWithAnyPrefix(fullName, excludedPrefixes))
                {
                    continue;
                }

                string partitionDirectory = GetLeafName(subdirectory.FullName);

                if (!partitionDirectoryChooser(partitionDirectory))
                {
                    notChosen.Add(partitionDirectory);

                    continue;
                }

                chosen.Add(partitionDirectory);

                // Each chosen subdirectory is listed recursively with the root as base, so names
                // start with the partition directory.
                files.AddRange(ListMatchingFilesInDirectory(trace, options, subdirectory.FullName, partitionRoot, true, out Dictionary<string, FileInfo> underPartitionByName));

                foreach (KeyValuePair<string, FileInfo> listedFile in underPartitionByName)
                {
                    filesByName[listedFile.Key] = listedFile.Value;
                }
            }

            DraritixTrace.WriteLine(
                trace, options, $"Listed {files.Count:N0} files in {chosen.Count:N0} of the {chosen.Count + notChosen.Count:N0} partition directories of '{partitionRoot}' for the partitions the statement is confined to ({string.Join(", ", chosen)}); not listed: {(notChosen.Count == 0 ? "none" : string.Join(", ", notChosen))}.", "itgensgr327",
                LoggingLevel.Debug);

            return files;
        }

        /// <summary>
        /// Reported as true for this provider in every case.
        /// </summary>
        public override bool SupportsAggregatePushdown => true;
    }
}
