using Draritix.Basics;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Hashing;
using System.Linq;
using System.Text;
using System.Threading;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// The columnar cache of an index.
///
/// The index holds a line per file. The cache holds the same information the other way around: a
/// manifest of the files (<c>files.bin</c>), where entry n describes the n-th file, and one block per
/// column, where entry n holds the statistics of that column in the n-th file in binary form, through
/// to the bits of its bloom filter. Reading the statistics of a file is a seek to its entry in a block.
///
/// The cache directory is beside the index, or in a cache root under the hash of the lower-cased full
/// path of the index. The length of the index and the hash of its first bytes tie the cache to the
/// index state it was rendered from; when the index has grown since, the cache is extended with the
/// entries appended to the index instead of being rendered again.
///
/// Completion is marked by <c>meta.bin</c>, written last: without it the directory is incomplete and
/// nothing in it is read.
/// </summary>
public static class FileIndexCache
{
	/// <summary>
	/// The layout version. A cache of another version is not read; the rendering happens again.
	/// </summary>
	public const int VERSION = 3;

	/// <summary>
	/// The marker at the start of <c>meta.bin</c>.
	/// </summary>
	private const int MAGIC = 1129859398;

	private const string META_FILE_NAME = "meta.bin";

	private const string FILES_FILE_NAME = "files.bin";

	private const string COLUMN_FILE_PREFIX = "col-";

	private const string COLUMN_FILE_EXTENSION = ".bin";

	/// <summary>
	/// The number of bytes at the start of the index whose hash ties the cache to the index.
	/// </summary>
	private const int PROBE_BYTES = 4096;

	/// <summary>
	/// Updated with Interlocked.Increment and read with Interlocked.Read, so a 64-bit count is
	/// never read half-written on a 32-bit platform.
	/// </summary>
	private static long buildCount;

	private static long extendCount;

	/// <summary>
	/// Asks for the values of all columns of the cache.
	/// </summary>
	public static readonly IReadOnlyCollection<string> AllValueColumns = new[] { "*" };

	/// <summary>
	/// The number of renderings of a columnar cache, since the process started.
	/// </summary>
	public static long BuildCount => Interlocked.Read(ref buildCount);

	/// <summary>
	/// The number of extensions of a columnar cache with lines appended to the index, since the process started.
	/// </summary>
	public static long ExtendCount => Interlocked.Read(ref extendCount);

	/// <summary>
	/// The columnar caches loaded in this process, keyed by manifest path.
	///
	/// A cache is kept together with the value columns built over it, so a later query of the same
	/// index is answered from memory as long as the index has not changed.
	/// </summary>
	private static readonly ConcurrentDictionary<string, CachedIndex> loadedCaches = new(StringComparer.Ordinal);

	/// <summary>
	/// An object per manifest path to serialise the loads of that index.
	///
	/// Two queries loading the same index otherwise would both render the cache of it.
	/// </summary>
	private static readonly ConcurrentDictionary<string, object> loadGates = new(StringComparer.Ordinal);

	private sealed class CachedIndex
	{
		public long IndexLength { get; set; }

		public DateTime IndexWrittenUtc { get; set; }

		public string CacheDirectory { get; set; } = string.Empty;

		/// <summary>
		/// The index file the directory was built from.
		/// </summary>
		public string ManifestPath { get; set; } = string.Empty;

		public EntryView Entries { get; set; } = new();

		/// <summary>
		/// The value columns built over the directory, per column.
		/// </summary>
		public ConcurrentDictionary<string, a.L?> ValueColumns { get; } = new(SqlUtility.ColumnNameComparer);

		/// <summary>
		/// The columns of the directory.
		/// </summary>
		public string[] Columns { get; set; } = Array.Empty<string>();

		/// <summary>
		/// The open column blocks of the cache, per column. A block is read and its entries located the
		/// first time a statistics lookup of the column needs it; a column without a block is null.
		/// </summary>
		public ConcurrentDictionary<string, ColumnSection?> Sections { get; } = new(SqlUtility.ColumnNameComparer);

		/// <summary>
		/// The file records of the manifest.
		/// </summary>
		public IReadOnlyDictionary<string, FileIndexFileRecord> Records { get; set; } =
			new Dictionary<string, FileIndexFileRecord>(0);
	}

	private sealed class EntryView
	{
		public int Count => Files.Count;

		public List<string> Files { get; } = new();

		public List<bool> Deleted { get; } = new();

		public List<long> Sizes { get; } = new();

		public List<long> DataSizes { get; } = new();

		public List<long> ModifiedTicks { get; } = new();

		public List<long> Rows { get; } = new();

		public List<long> IndexedAtTicks { get; } = new();

		public List<int> CollectorVersions { get; } = new();
	}

	private sealed class ColumnSection
	{
		public byte[] Bytes { get; set; } = Array.Empty<byte>();

		public int[] EntryOffsets { get; set; } = Array.Empty<int>();

		public MemoryStream BlockStream { get; set; } = new(Array.Empty<byte>(), false);

		public BinaryReader BlockReader { get; set; } = new(new MemoryStream(Array.Empty<byte>(), false), Encoding.UTF8);

		/// <summary>
		/// The single gate over the reader of this block: a block is read by several queries at once, and
		/// a second seek would otherwise move the position while a first reading is still going on.
		/// </summary>
		public readonly object ReadGate = new();
	}

	/// <summary>
	/// The values of a column in one entry, taken from the value column built over the cache.
	/// </summary>
	private sealed class ColumnValues : a.k
	{
		private readonly CachedIndex cache;

		private readonly string columnName;

		private readonly int entryIndex;

		private readonly bool countsPresent;

		/// <summary>
		/// GetOrAdd keeps a null result as well, so a column without stored values stays without
		/// them here until EnsureValueColumns stores one.
		/// </summary>
		private a.L? Values => cache.ValueColumns.GetOrAdd(columnName, LoadValues);

		public bool B => Values is { } values && entryIndex < values.a;

		/// <summary>
		/// Whether the values of the entry are known together with their counts.
		/// </summary>
		public bool b => countsPresent && B;

		public ColumnValues(CachedIndex cache, string columnName, int entryIndex, bool countsPresent)
		{
			this.cache = cache; this.columnName = columnName; this.entryIndex = entryIndex; this.countsPresent = countsPresent;
		}

		public bool A(string value, out long count)
		{
			count = -1;
			a.L? values = Values;

			if (values is null)
			{
				return false;
			}

			if (!values.A(entryIndex, values.A(value), out long valueCount))
			{
				return false;
			}

			// Without counts, a found value reports a count of -1, as the enumeration does.
			count = countsPresent ? valueCount : -1;
			return true;
		}

		public bool A(Func<string, bool> predicate)
		{
			a.L? values = Values;

			if (values is null)
			{
				return false;
			}

			foreach (var o in values.a(entryIndex))
			{
				if (predicate(values.A(o.Key)))
				{
					return true;
				}
			}

			return false;
		}

		IEnumerable<KeyValuePair<string, long>> a.k.B()
		{
			a.L? values = Values;

			if (values is null)
			{
				yield break;
			}

			foreach (var o in values.a(entryIndex))
			{
				yield return new KeyValuePair<string, long>(values.A(o.Key), countsPresent ? o.Value : -1);
			}
		}

		private a.L? LoadValues(string name) =>
			global::a.L.A(cache.CacheDirectory, name, cache.Entries.Count);
	}

	/// <summary>
	/// The files of an index, read through its columnar cache beside the index.
	/// </summary>
	public static IReadOnlyDictionary<string, FileIndexFileRecord> Load(GlobalState? owner,
		ExecutionOptions executionOptions, string manifestPath) => Load(owner,
		executionOptions, manifestPath, (string?) null);

	/// <summary>
	/// The files of an index, read through its columnar cache: the cache directory when it is complete
	/// and current, otherwise the cache is extended or rendered first. When the cache cannot be read or
	/// written, the index itself is read.
	///
	/// The statistics of the returned records are decoded on demand from the cache.
	/// </summary>
	/// <param name="cacheRoot">
	/// The folder holding the columnar caches, or <c>null</c> to keep the cache beside the index.
	/// </param>
	public static IReadOnlyDictionary<string, FileIndexFileRecord> Load(GlobalState? owner,
		ExecutionOptions executionOptions, string manifestPath, string? cacheRoot) => Load(owner,
		executionOptions, manifestPath, cacheRoot, out _);

	/// <summary>
	/// The files of an index, read through its columnar cache, with a report of how the index was read.
	/// </summary>
	public static IReadOnlyDictionary<string, FileIndexFileRecord> Load(GlobalState? owner,
		ExecutionOptions executionOptions, string manifestPath, string? cacheRoot, out FileIndexReadReport report) =>
		Load(owner, executionOptions, manifestPath, cacheRoot, null, out report);

	/// <summary>
	/// The files of an index, read through its columnar cache, with the value columns asked for built
	/// over the cache.
	/// </summary>
	/// <param name="valueColumns">
	/// The columns whose values are wanted, <see cref="AllValueColumns"/> for all columns of the cache,
	/// or <c>null</c> for none.
	/// </param>
	/// <param name="report">
	/// How the index was read.
	/// </param>
	public static IReadOnlyDictionary<string, FileIndexFileRecord> Load(GlobalState? owner,
		ExecutionOptions executionOptions, string manifestPath, string? cacheRoot,
		IReadOnlyCollection<string>? valueColumns, out FileIndexReadReport report)
	{
		report = new FileIndexReadReport();
		var manifestInfo = new System.IO.FileInfo(manifestPath);

		if (!manifestInfo.Exists)
		{
			// Only the process cache entry is dropped; the cache directory on disk is left as it
			// is.
			loadedCaches.TryRemove(manifestPath, out _);
			return new Dictionary<string, FileIndexFileRecord>(0);
		}

		// One load per index at a time: see loadGates.
		var gate = loadGates.GetOrAdd(manifestPath, _ => new object());

		// Checked before the gate as well, so concurrent queries of a current index do not queue for the
		// load of another query.
		if (loadedCaches.TryGetValue(manifestPath, out var cached) &&
			cached.IndexLength == manifestInfo.Length && cached.IndexWrittenUtc == manifestInfo.LastWriteTimeUtc)
		{
			report.Source = FileIndexReadSource.Memory;

			if (valueColumns is not null)
			{
				// Value columns are still built under the gate, so two queries do not build the
				// same column at once.
				lock (gate)
				{
					EnsureValueColumns(owner, executionOptions, cached, valueColumns);
				}
			}

			return cached.Records;
		}

		// Gates are never removed: the process keeps one object per index path it has loaded.
		lock (gate)
		{
			// Checked again under the gate, since another query may have loaded the index while
			// this one waited. Length and last write time together decide whether the loaded cache
			// is current; a change to either leads to a new load.
			if (loadedCaches.TryGetValue(manifestPath, out cached) &&
				cached.IndexLength == manifestInfo.Length && cached.IndexWrittenUtc == manifestInfo.LastWriteTimeUtc)
			{
				report.Source = FileIndexReadSource.Memory;

				if (valueColumns is not null)
				{
					EnsureValueColumns(owner, executionOptions, cached, valueColumns);
				}

				return cached.Records;
			}

			// OperationCanceledException is not caught here: a cancelled query is not answered
			// from the index.
			try
			{
				var rendered = Open(owner, executionOptions, manifestPath, manifestInfo,
					cacheRoot, report);

				if (rendered is not null)
				{
					// Stored before value columns are built, so the records stay cached even when
					// that build fails.
					loadedCaches[manifestPath] = rendered;

					if (valueColumns is not null)
					{
						EnsureValueColumns(owner, executionOptions, rendered, valueColumns);
					}

					return rendered.Records;
				}
			}
			catch (Exception ex) when (ex is not OperationCanceledException)
			{
				// The columnar cache is a cache: no access to it is no basis to refuse the read — the index
				// is read.
				DraritixTrace.WriteLine(owner, executionOptions,
					$"The columnar cache of '{manifestPath}' could not be read or written, so the " +
					$"index itself is read: {ex.Message}",	"itgensgr311");
			}

			// Open may have set a byte count before failing; the fallback reports only what
			// FileIndexManifest.Load adds.
			report.BytesRead = 0;
			return FileIndexManifest.Load(owner, executionOptions, manifestPath, report);
		}
	}

	/// <summary>
	/// Drops the columnar cache of an index from the process cache.
	/// </summary>
	public static void ForgetCached(string manifestPath)
	{
		loadedCaches.TryRemove(manifestPath, out _);
	}

	/// <summary>
	/// The directory of the columnar cache of <c>manifestPath</c>, beside the index.
	/// </summary>
	public static string GetCacheDirectory(string manifestPath) =>
		GetCacheDirectory(manifestPath, null);

	/// <summary>
	/// The directory of the columnar cache of <c>manifestPath</c>: beside the index when no cache root is
	/// specified, otherwise in the cache root, named after the XXH64 hash of the lower-cased full path
	/// of the index together with its file name.
	/// </summary>
	public static string GetCacheDirectory(string manifestPath, string? cacheRoot)
	{
		if (string.IsNullOrEmpty(cacheRoot))
		{
			// With no cache root the directory is the index path plus ".cache", for example
			// data.idx.cache.
			return manifestPath + ".cache";
		}

		// Lower-casing makes paths that differ only in case share one directory. The hash, 16 hex
		// digits, keeps apart indexes of the same name in different folders.
		var fullName = Path.GetFullPath(manifestPath).ToLowerInvariant();
		var nameHash = XxHash64.HashToUInt64(Encoding.UTF8.GetBytes(fullName), 0).ToString("x16");
		return Path.Combine(cacheRoot, nameHash + "-" + SanitizeFileName(Path.GetFileName(manifestPath)));
	}

	/// <summary>
	/// The file name of an index with every other character than a letter, digit, dot, dash or
	/// underscore replaced by a dash, shortened to 60 characters.
	/// </summary>
	private static string SanitizeFileName(string value)
	{
		var value0 = value.ToCharArray();

		for (var idx = 0; idx < value0.Length; idx++)
		{
			// char.IsLetterOrDigit accepts letters outside ASCII as well. A space becomes a dash,
			// so "sales data.idx" gives "sales-data.idx".
			if (!char.IsLetterOrDigit(value0[idx]) &&
				value0[idx] != '.' && value0[idx] != '-' && value0[idx] != '_')
			{
				value0[idx] = '-';
			}
		}

		var result = new string(value0);
		return result.Length > 60 ? result[..60] : result;
	}

	private static CachedIndex? Open(GlobalState? owner, ExecutionOptions executionOptions,
		string manifestPath, System.IO.FileInfo manifestInfo, string? cacheRoot, FileIndexReadReport report)
	{
		string directory = GetCacheDirectory(manifestPath, cacheRoot);
		// Stays Rendering only when the cache on disk was already current; Extend and Build set
		// their own source below.
		report.Source = FileIndexReadSource.Rendering;
		report.TouchedDisk = true;
		ulong indexHash = HashPrefix(manifestPath, manifestInfo.Length);
		var state = ReadMeta(directory);
		bool matches = state.Exists && state.Hash == indexHash && state.Length == manifestInfo.Length;
		string[] cachedColumns = state.Columns;

		if (!matches)
		{
			using var manifestStream = FileIndexManifest.A(owner, executionOptions, manifestPath);

			// A null stream makes Open return null, and Load then reads the index itself.
			if (manifestStream is null)
			{
				return null;
			}

			// Another process may have filled the columnar cache while this one stood by.
			manifestInfo.Refresh();
			// The length is refreshed first, since the index may have grown while this process
			// waited.
			indexHash = HashPrefix(manifestPath, manifestInfo.Length);
			state = ReadMeta(directory);
			cachedColumns = state.Columns;

			// The prefix hash covers at most the first 4096 bytes, so an index can only be
			// extended once its rendered length was at least that. An index rendered at 3,000
			// bytes that grows to 5,000 was hashed over 3,000 bytes then and over 4,096 now. The
			// hashes differ, so it is rendered again.
			if (state.Exists && state.Hash == indexHash && state.Length < manifestInfo.Length)
			{
				if (!Extend(owner, executionOptions, manifestPath, manifestInfo, directory,
					state.Length, out long decompressedLength, indexHash, state.Columns, out cachedColumns))
				{
					return null;
				}

				// When the appended part could not be decompressed yet, Extend still returns true,
				// with decompressedLength equal to the rendered length. The report then stays
				// Rendering, and the process cache records the current index length, so this
				// process does not try again until the length or write time of the index changes.
				if (decompressedLength > state.Length)
				{
					// Only the part appended to the index since the rendering is read.
					report.Source = FileIndexReadSource.RenderingExtended;
					// Counted in index bytes, not decompressed bytes: an index rendered at 10,000
					// bytes that is now 12,500 gives 2,500.
					report.BytesRead = decompressedLength - state.Length;
				}
			}
			else if (!state.Exists || state.Hash != indexHash || state.Length != manifestInfo.Length)
			{
				if (!Build(owner, executionOptions, manifestPath, manifestInfo, directory,
					indexHash, out cachedColumns))
				{
					return null;
				}

				// The whole index is read for the rendering.
				report.Source = FileIndexReadSource.RenderingBuilt;
				report.BytesRead = manifestInfo.Length;
			}
		}

		var cached = new CachedIndex();
		cached.IndexLength = manifestInfo.Length;
		cached.IndexWrittenUtc = manifestInfo.LastWriteTimeUtc;
		cached.CacheDirectory = directory;
		cached.ManifestPath = manifestPath;
		cached.Columns = cachedColumns;
		// Read after any extension or rendering, so the entries include those just appended.
		cached.Entries = ReadEntries(Path.Combine(directory, "files.bin"));

		if (report.Source == FileIndexReadSource.Rendering)
		{
			// The cache was current: only its manifest of files is read.
			var filesFile = new System.IO.FileInfo(Path.Combine(directory, "files.bin"));
			report.BytesRead = filesFile.Exists ? filesFile.Length : 0;
		}

		cached.Records = BuildRecords(cached);
		return cached;
	}

	/// <summary>
	/// Renders a complete directory: the whole index is decompressed and every block written to a new
	/// directory that then replaces the cache directory. <c>meta.bin</c> is written last.
	/// </summary>
	private static bool Build(GlobalState? owner, ExecutionOptions executionOptions, string manifestPath,
		System.IO.FileInfo manifestInfo, string directory, ulong indexHash, out string[] cachedColumns)
	{
		cachedColumns = Array.Empty<string>();
		string works = directory + ".building";

		// A working directory left by an interrupted rendering is discarded.
		if (Directory.Exists(works))
		{
			Directory.Delete(works, true);
		}

		Directory.CreateDirectory(works);
		var bytes = DecompressFrom(owner, executionOptions, manifestPath, 0);
		var persistedColumns = new List<string>();
		int rendered = WriteEntries(owner, executionOptions, works, bytes, 0, persistedColumns);

		if (rendered < 0)
		{
			Directory.Delete(works, true);
			return false;
		}

		// meta.bin goes into the working directory before the move, so the directory is complete
		// as soon as it appears under its final name. Between deleting the old directory and the
		// move, ReadMeta finds no meta.bin and the cache counts as absent.
		WriteMeta(works, manifestInfo.Length, indexHash, persistedColumns);

		if (Directory.Exists(directory))
		{
			Directory.Delete(directory, true);
		}

		Directory.Move(works, directory);
		cachedColumns = persistedColumns.ToArray();
		Interlocked.Increment(ref buildCount);
		DraritixTrace.WriteLine(owner, executionOptions,
			$"Built the columnar cache of '{manifestPath}': {rendered:N0} entries over " +
			$"{persistedColumns.Count:N0} columns.", "itgensgr312", rows: rendered);
		return true;
	}

	/// <summary>
	/// Extends a current directory in place with the entries the index gained since it was rendered:
	/// only the part of the index after the rendered length is decompressed. When that part cannot be
	/// decompressed yet, the cache is left as it is.
	/// </summary>
	private static bool Extend(GlobalState? owner, ExecutionOptions executionOptions, string manifestPath,
		System.IO.FileInfo manifestInfo, string directory, long renderedLength, out long decompressedLength,
		ulong indexHash, string[] columns, out string[] cachedColumns)
	{
		cachedColumns = columns;
		decompressedLength = renderedLength;
		byte[] bytes;

		try
		{
			// Decompression starts at the byte offset where the last rendering ended, so this
			// relies on the appended bytes decompressing on their own from that offset.
			bytes = DecompressFrom(owner, executionOptions, manifestPath, renderedLength);
		}
		catch (Exception ex) when (ex is not OperationCanceledException)
		{
			DraritixTrace.WriteLine(owner, executionOptions,
				$"The lines appended to '{manifestPath}' cannot be decompressed yet, so the " +
				$"cache stays at what it covers: {ex.Message}", "itgensgr358");
			// A part that cannot be decompressed yet is not a failure: meta.bin keeps the old
			// length, so a later load tries again.
			return true;
		}

		// The first ordinal is counted from files.bin itself, not taken from meta.bin.
		int renderedCount = CountEntries(Path.Combine(directory, "files.bin"));
		var persistedColumns = new List<string>(columns);
		int appended;

		try
		{
			appended = WriteEntries(owner, executionOptions, directory, bytes, renderedCount, persistedColumns);
		}
		catch
		{
			// Entries may already have been appended in part; without meta.bin the directory counts
			// as incomplete, so a later load renders it again.
			System.IO.File.Delete(Path.Combine(directory, "meta.bin"));
			throw;
		}

		if (appended < 0)
		{
			return false;
		}

		// meta.bin is rewritten only after all blocks are appended, and records the whole index
		// length.
		WriteMeta(directory, manifestInfo.Length, indexHash, persistedColumns);
		decompressedLength = manifestInfo.Length;
		cachedColumns = persistedColumns.ToArray();
		Interlocked.Increment(ref extendCount);
		DraritixTrace.WriteLine(owner, executionOptions,
			$"Extended the columnar cache of '{manifestPath}' by {appended:N0} entries.",
			"itgensgr360", rows: appended);
		return true;
	}

	private static int WriteEntries(GlobalState? owner, ExecutionOptions executionOptions,
		string directory, byte[] bytes, int firstOrdinal, List<string> persistedColumns)
	{
		var blocks = new Dictionary<string, BinaryWriter>(SqlUtility.ColumnNameComparer);
		var appenders = new List<a.L.acc>();

		// Appenders are opened only when extending a directory that already holds entries.
		if (firstOrdinal > 0)
		{
			foreach (string name in a.L.a(directory))
			{
				if (a.L.acc.A(directory, name, firstOrdinal) is { } appender)
				{
					appenders.Add(appender);
				}
			}
		}

		try
		{
			// FileMode.Append writes after what files.bin and the blocks already hold, which
			// Extend relies on; Build starts from an empty working directory.
			using var filesBlock = new BinaryWriter(
				new FileStream(Path.Combine(directory, "files.bin"), FileMode.Append,
					FileAccess.Write, FileShare.Read), Encoding.UTF8);
			foreach (string columnName in persistedColumns)
			{
				blocks[columnName] = OpenColumnWriter(directory, columnName);
			}

			int rendered = firstOrdinal;

			foreach (FileIndexFileRecord file in ReadRecords(bytes))
			{
				// The fields and their types must match ReadEntries exactly: files.bin has no
				// separators or per-entry lengths.
				filesBlock.Write(file.File);
				filesBlock.Write(file.Deleted);
				filesBlock.Write(file.Size);
				filesBlock.Write(file.DataSize);
				filesBlock.Write(file.ModifiedUtc.Ticks);
				filesBlock.Write(file.Rows);
				filesBlock.Write(file.IndexedAtUtc.Ticks);
				// The byte cast keeps only the low eight bits: a collector version of 300 is
				// stored, and read back, as 44.
				filesBlock.Write((byte)file.CollectorVersion);

				foreach (var appender in appenders)
				{
					appender.A(file);
				}

				// A column first met in a later file gets a block, with an absent entry for every
				// file before it.
				if (!file.Deleted && file.Columns is not null)
				{
					foreach (string name in file.Columns.Keys)
					{
						if (!blocks.ContainsKey(name))
						{
							var block = OpenColumnWriter(directory, name);

							// Entry n of every block belongs to entry n of files.bin. So a new
							// block is first padded with an absent entry for each entry already
							// rendered, including those of earlier renderings, since rendered
							// starts at firstOrdinal.
							for (int before = 0; before < rendered; before++)
							{
								block.Write(false);
							}

							blocks[name] = block;
							persistedColumns.Add(name);
						}
					}
				}

				// Every block gets exactly one entry per record, an absent one for a deleted file
				// or a file without that column, so all blocks keep the entry count of files.bin.
				foreach (var block in blocks)
				{
					FileIndexColumnStatistics? statistics = null;

					if (!file.Deleted && file.Columns is not null)
					{
						file.Columns.TryGetValue(block.Key, out statistics);
					}

					WriteStatistics(owner, executionOptions, block.Value, statistics);
				}

				rendered++;
			}

			foreach (var appender in appenders)
			{
				appender.A(rendered - firstOrdinal);
			}

			return rendered - firstOrdinal;
		}
		finally
		{
			foreach (var block in blocks.Values)
			{
				block.Dispose();
			}

			foreach (var appender in appenders)
			{
				appender.Dispose();
			}
		}
	}

	private static IEnumerable<FileIndexFileRecord> ReadRecords(byte[] bytes)
	{
		ReadOnlyMemory<byte> memory = bytes;
		int offset = 0;
		while (offset < bytes.Length)
		{
			int newlineIndex = Array.IndexOf(bytes, (byte) '\n', offset);

			if (newlineIndex < 0)
			{
				newlineIndex = bytes.Length;
			}

			var line = memory.Slice(offset, newlineIndex - offset);
			offset = newlineIndex + 1;

			// Empty lines and a lone carriage return are skipped.
			if (line.IsEmpty || (line.Length == 1 && line.Span[0] == (byte) '\r'))
			{
				continue;
			}

			// Records of another schema version or without a file name are skipped entirely and
			// get no entry in any block.
			if (FileIndexManifest.A(line) is { } record &&
				!string.IsNullOrEmpty(record.File) && record.SchemaVersion == VERSION)
			{
				yield return record;
			}
		}
	}

	private static BinaryWriter OpenColumnWriter(string directory, string columnName) =>
		new(new FileStream(GetColumnPath(directory, columnName), FileMode.Append, FileAccess.Write, FileShare.Read),
			Encoding.UTF8);

	private static string GetColumnPath(string directory, string columnName) =>
		Path.Combine(directory, "col-" + GetColumnFileName(columnName) + ".bin");

	private static void WriteStatistics(GlobalState? owner, ExecutionOptions executionOptions,
		BinaryWriter writer, FileIndexColumnStatistics? statistics)
	{
		if (statistics is null)
		{
			writer.Write(false);
			return;
		}

		// This layout is read back field for field by ReadStatistics, ReadBloom and LocateEntries;
		// a change here must be made in all three.
		writer.Write(true);
		writer.Write((byte)statistics.Kind);
		writer.Write(statistics.Sorted);
		writer.Write(statistics.TextTruncated);
		writer.Write(statistics.DistinctCountIsExact);
		writer.Write(statistics.NullCount);
		writer.Write(statistics.DistinctCount);
		writer.Write(statistics.Minimum is not null);
		if (statistics.Minimum is not null)
		{
			writer.Write(statistics.Minimum);
		}

		writer.Write(statistics.Maximum is not null);
		if (statistics.Maximum is not null)
		{
			writer.Write(statistics.Maximum);
		}

		// -1 marks statistics without values; ReadStatistics attaches values only for a count of
		// zero or more.
		writer.Write(statistics.Values?.Count ?? -1);
		// Counts are marked present only when there is exactly one count per value.
		writer.Write(statistics.Values is not null && statistics.Counts is not null &&
			statistics.Counts.Count == statistics.Values.Count);

		// The bloom bits are written as raw bytes: bits kept as Base64 text are decoded, and text that
		// is no Base64 is written as no bloom filter.
		var bloomRecord = statistics.Bloom;
		byte[]? bloomBytes = bloomRecord?.BitBytes;
		if (bloomBytes is null && bloomRecord?.Bits is not null)
		{
			try
			{
				bloomBytes = Convert.FromBase64String(bloomRecord.Bits);
			}
			catch (FormatException)
			{
				bloomBytes = null;
			}
		}

		writer.Write(bloomBytes is not null);
		if (bloomBytes is not null)
		{
			var bloom = bloomRecord ?? throw new DraritixSystemException(owner, executionOptions,
				"itgensgr373", "Missing bloom filter.");
			writer.Write(bloom.Hash ?? string.Empty);
			writer.Write(bloom.Seed);
			writer.Write(bloom.BitCount);
			writer.Write(bloom.HashCount);
			writer.Write(bloomBytes.Length);
			writer.Write(bloomBytes);
		}
	}

	private static FileIndexColumnStatistics? GetStatistics(CachedIndex columns, string columnName, int entryIndex)
	{
		// A null section, for a column without a block file, is kept in Sections too, so the file
		// is looked for only once per loaded cache. Under contention GetOrAdd may run the factory
		// more than once; only one section is kept.
		var section = columns.Sections.GetOrAdd(columnName,
			name => OpenSection(columns, name));

		// A block holding fewer entries than the index asked for yields no statistics rather than
		// an error.
		return section is null || entryIndex >= section.EntryOffsets.Length
			? null : ReadStatistics(columns, columnName, entryIndex, section, section.EntryOffsets[entryIndex]);
	}

	/// <summary>
	/// Reads the statistics of a column entry under the read gate of its block: see <see cref="ColumnSection.ReadGate" />.
	/// </summary>
	private static FileIndexColumnStatistics? ReadStatistics(CachedIndex columns, string columnName, int entryIndex,
		ColumnSection section, int entryOffset)
	{
		lock (section.ReadGate)
		{
			section.BlockStream.Position = entryOffset;
			return ReadStatistics(columns, columnName, entryIndex, section, section.BlockReader);
		}
	}

	private static FileIndexColumnStatistics? ReadStatistics(CachedIndex columns, string columnName, int entryIndex,
		ColumnSection section, BinaryReader block)
	{
		if (!block.ReadBoolean())
		{
			return null;
		}

		var statistics = new FileIndexColumnStatistics
		{
			Kind = (FileIndexColumnKind) block.ReadByte(),
			Sorted = block.ReadBoolean(),
			TextTruncated = block.ReadBoolean(),
			DistinctCountIsExact = block.ReadBoolean(),
			NullCount = block.ReadInt64(),
			DistinctCount = block.ReadInt64()
		};
		if (block.ReadBoolean()) { statistics.Minimum = block.ReadString(); }
		if (block.ReadBoolean()) { statistics.Maximum = block.ReadString(); }
		int count = block.ReadInt32();
		bool countsPresent = block.ReadBoolean();

		// The bloom filter follows in the block; it is read only when it is asked for.
		int restOffset = checked((int) block.BaseStream.Position);
		// restOffset is the position of the bloom presence flag, just after the counts flag, and
		// lies inside the block's byte array, so the checked cast holds. ReadBloom seeks back to
		// it later under the read gate, since the shared reader will have moved on by then.
		statistics.A(() => null, () => ReadBloom(section, restOffset));

		if (count >= 0)
		{
			statistics.A(new ColumnValues(columns, columnName, entryIndex, countsPresent));
		}

		return statistics;
	}

	/// <summary>
	/// The bloom filter at an offset of a column block.
	/// </summary>
	private static FileIndexBloomRecord? ReadBloom(ColumnSection section, int offset)
	{
		lock (section.ReadGate)
		{
			section.BlockStream.Position = offset;
			var block = section.BlockReader;

			if (!block.ReadBoolean())
			{
				return null;
			}

			var bloomRecord = new FileIndexBloomRecord
			{
				Hash = block.ReadString(),
				Seed = block.ReadInt64(),
				BitCount = block.ReadInt32(),
				HashCount = block.ReadInt32()
			};
			int bitLength = block.ReadInt32();
			bloomRecord.BitBytes = block.ReadBytes(bitLength);
			return bloomRecord;
		}
	}

	/// <summary>
	/// The offsets of the first <paramref name="entryCount"/> entries of a column block.
	/// </summary>
	private static int[] LocateEntries(byte[] block, int entryCount)
	{
		var offsets = new List<int>(entryCount);
		using var stream = new MemoryStream(block, false);
		using var reader = new BinaryReader(stream, Encoding.UTF8);

		// Stops after entryCount entries, so entries another process appends to the block after
		// this cache was loaded are not located; the entry count is fixed when files.bin is read
		// at load.
		while (stream.Position < stream.Length && offsets.Count < entryCount)
		{
			offsets.Add(checked((int) stream.Position));

			if (reader.ReadBoolean())
			{
				reader.ReadByte();
				reader.ReadBoolean();
				reader.ReadBoolean();
				reader.ReadBoolean();
				reader.ReadInt64();
				reader.ReadInt64();
				if (reader.ReadBoolean())
				{
					reader.ReadString();
				}

				if (reader.ReadBoolean())
				{
					reader.ReadString();
				}

				reader.ReadInt32();
				reader.ReadBoolean();
				if (reader.ReadBoolean())
				{
					reader.ReadString();
					reader.ReadInt64();
					reader.ReadInt32();
					reader.ReadInt32();
					int bitLength = reader.ReadInt32();
					// The bloom bits are stepped over by their length prefix, not read.
					stream.Position += bitLength;
				}
			}
		}

		return offsets.ToArray();
	}

	/// <summary>
	/// The entries of the manifest of files of a columnar cache, in the order of the index.
	/// </summary>
	private static EntryView ReadEntries(string path)
	{
		var entries = new EntryView();

		if (!System.IO.File.Exists(path))
		{
			return entries;
		}

		using var stream = new FileStream(path, FileMode.Open, FileAccess.Read,
			FileShare.ReadWrite | FileShare.Delete);
		using var reader = new BinaryReader(stream, Encoding.UTF8);

		while (stream.Position < stream.Length)
		{
			entries.Files.Add(reader.ReadString());
			entries.Deleted.Add(reader.ReadBoolean());
			entries.Sizes.Add(reader.ReadInt64());
			entries.DataSizes.Add(reader.ReadInt64());
			entries.ModifiedTicks.Add(reader.ReadInt64());
			entries.Rows.Add(reader.ReadInt64());
			entries.IndexedAtTicks.Add(reader.ReadInt64());
			entries.CollectorVersions.Add(reader.ReadByte());
		}

		return entries;
	}

	private static int CountEntries(string path) => ReadEntries(path).Count;

	/// <summary>
	/// One file record per current file of the columnar cache, its statistics decoded on demand from
	/// the columnar cache (see <see cref="FileIndexFileRecord.A"/>).
	/// </summary>
	private static IReadOnlyDictionary<string, FileIndexFileRecord> BuildRecords(CachedIndex columns)
	{
		var view = columns.Entries;

		// A file is described by its last entry; a deletion drops the file.
		var entryIndexes = new Dictionary<string, int>(view.Count, StringComparer.Ordinal);

		// Ordinal keys: paths that differ only in case are separate files. Entries a, a, deleted
		// a, a give a record built from the fourth entry; a deletion with no later entry leaves no
		// record.
		for (int idx = 0; idx < view.Count; idx++)
		{
				if (view.Deleted[idx])
				{
					entryIndexes.Remove(view.Files[idx]);
				}
				else
				{
					entryIndexes[view.Files[idx]] = idx;
				}
		}

		var files = new Dictionary<string, FileIndexFileRecord>(entryIndexes.Count, StringComparer.Ordinal);
		var columnNames =
			columns.Columns;
		// The column list is captured once: every record reports the columns the cache had at
		// load.
		Func<IReadOnlyCollection<string>> columnNameProvider = () => columnNames;

		foreach (var entry in entryIndexes)
		{
			var entryIndex = entry.Value;

			var record = new FileIndexFileRecord
			{
				File = entry.Key,
				Size = view.Sizes[entryIndex],
				DataSize = view.DataSizes[entryIndex],
				ModifiedUtc = new DateTime(view.ModifiedTicks[entryIndex], DateTimeKind.Utc),
				Rows = view.Rows[entryIndex],
				IndexedAtUtc = new DateTime(view.IndexedAtTicks[entryIndex], DateTimeKind.Utc),
				SchemaVersion = FileIndexCache.VERSION,
				CollectorVersion = view.CollectorVersions[entryIndex]
			};

			record.A(() => new FileIndexColumns(
				columnName => GetStatistics(columns, columnName, entryIndex), columnNameProvider));

			files[entry.Key] = record;
		}

		return files;
	}

	/// <summary>
	/// Builds the missing value columns among <paramref name="columns"/> over a complete columnar cache.
	/// </summary>
	private static void EnsureValueColumns(GlobalState? owner, ExecutionOptions executionOptions,
		CachedIndex cached, IReadOnlyCollection<string> columns)
	{
		// Only columns the cache holds a block of are built; a value column already built over all
		// entries is kept.
		HashSet<string> missing = new HashSet<string>(cached.Columns, SqlUtility.ColumnNameComparer);
		List<string> toBuild = new List<string>();
		// AllValueColumns is matched by reference, so another collection holding "*" asks for a
		// column named "*".
		IReadOnlyCollection<string> columnsAsked = ReferenceEquals(columns, AllValueColumns)
			? cached.Columns
			: columns;

		foreach (string columnName in columnsAsked)
		{
			// Columns without a block in the cache, and repeats within the request, are passed
			// over.
			if (missing.Contains(columnName) && !toBuild.Contains(columnName, SqlUtility.ColumnNameComparer))
			{
				// A value column loaded earlier over fewer entries than the cache now holds is
				// loaded again.
				if (!cached.ValueColumns.TryGetValue(columnName, out a.L? existing) || existing is null ||
					existing.a < cached.Entries.Count)
				{
					a.L? loaded = a.L.A(cached.CacheDirectory, columnName, cached.Entries.Count);

					if (loaded is not null)
					{
						cached.ValueColumns[columnName] = loaded;
					}
					else
					{
						toBuild.Add(columnName);
					}
				}
			}
		}

		if (toBuild.Count == 0)
		{
			return;
		}

		try
		{
			// The index is held open while the prefix the cache was rendered from is read.
			using var manifestStream = FileIndexManifest.A(owner, executionOptions, cached.ManifestPath);

			if (manifestStream is null)
			{
				return;
			}

			var meta = ReadMeta(cached.CacheDirectory);
			var manifestInfo = new System.IO.FileInfo(cached.ManifestPath);

			// The values are built only when the index still starts with what the cache was rendered from.
			if (!meta.Exists || !manifestInfo.Exists ||
				manifestInfo.Length < meta.Length ||
				HashPrefix(cached.ManifestPath, manifestInfo.Length) != meta.Hash)
			{
				return;
			}

			int entryCount = CountEntries(Path.Combine(cached.CacheDirectory, "files.bin"));

			// files.bin holding fewer entries than were loaded means the directory was rendered
			// again since; no values are built over it.
			if (entryCount < cached.Entries.Count)
			{
				return;
			}

			// Only the bytes covered by meta.bin are decompressed, so lines appended to the index
			// later are not counted; the number of records read must equal the entry count of
			// files.bin.
			byte[] bytes = DecompressPrefix(owner, executionOptions, cached.ManifestPath, meta.Length);
			int spelled = a.L.A(cached.CacheDirectory, toBuild, ReadRecords(bytes));

			if (spelled != entryCount)
			{
				foreach (string name in toBuild)
				{
					a.L.A(cached.CacheDirectory, name);
				}

				DraritixTrace.WriteLine(owner, executionOptions,
					$"The values of {toBuild.Count:N0} column(s) of '{cached.ManifestPath}' were not kept: the " +
					$"index yielded {spelled:N0} entries where the rendering holds {entryCount:N0}.", "itgensgr343", rows: toBuild.Count);
				return;
			}

			foreach (string name in toBuild)
			{
				cached.ValueColumns[name] = a.L.A(cached.CacheDirectory, name, cached.Entries.Count);
			}

			DraritixTrace.WriteLine(owner, executionOptions,
				$"Built the values of {string.Join(", ", toBuild)} over the {spelled:N0} entries of " +
				$"the columnar cache of '{cached.ManifestPath}'.", "itgensgr367", rows: spelled);
		}
		catch (Exception ex) when (ex is not OperationCanceledException)
		{
			// A value column that could not be built is removed; the files are read instead.
			foreach (string name in toBuild)
			{
				a.L.A(cached.CacheDirectory, name);
			}

			DraritixTrace.WriteLine(owner, executionOptions,
				$"The values of {string.Join(", ", toBuild)} could not be built in the columnar cache " +
				$"of '{cached.ManifestPath}', so files are read where they would answer: {ex.Message}", "itgensgr359");
		}
	}

	private static ColumnSection? OpenSection(CachedIndex owner, string columnName)
	{
		string path = GetColumnPath(owner.CacheDirectory, columnName);

		if (!System.IO.File.Exists(path))
		{
			return null;
		}

		byte[] bytes;

		// FileShare.ReadWrite lets this read coexist with a writer appending to the block, and
		// FileShare.Delete lets a rendering remove the directory while the file is open. The whole
		// block is copied into memory, so later appends do not change this section.
		using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read,
			FileShare.ReadWrite | FileShare.Delete))
		{
			bytes = new byte[stream.Length];
			int read = 0;

			while (read < bytes.Length)
			{
				int chunk = stream.Read(bytes, read, bytes.Length - read);

				// If the file turns out shorter than its length at open, the read ends early and
				// the rest of the array stays zero.
				if (chunk <= 0)
				{
					break;
				}

				read += chunk;
			}
		}

		var memoryStream = new MemoryStream(bytes, false);

		var section = new ColumnSection();
		section.Bytes = bytes;
		section.EntryOffsets = LocateEntries(bytes, owner.Entries.Count);
		section.BlockStream = memoryStream;
		section.BlockReader = new BinaryReader(memoryStream, Encoding.UTF8);
		return section;
	}

	/// <summary>
	/// The state in <c>meta.bin</c>: whether a complete cache of this layout is present, the index
	/// length and the hash of the index prefix it was rendered from, and its columns.
	/// </summary>
	private static (bool Exists, long Length, ulong Hash, string[] Columns) ReadMeta(
		string directory)
	{
		string metaPath = Path.Combine(directory, "meta.bin");

		if (!System.IO.File.Exists(metaPath))
		{
			return (false, 0, 0, Array.Empty<string>());
		}

		try
		{
			using var stream = new FileStream(metaPath, FileMode.Open, FileAccess.Read,
				FileShare.ReadWrite | FileShare.Delete);
			using var reader = new BinaryReader(stream, Encoding.UTF8);

			// The version is read only when the marker matches; either mismatch counts as no
			// cache, which leads to a full rendering.
			if (reader.ReadInt32() != MAGIC || reader.ReadInt32() != VERSION)
			{
				return (false, 0, 0, Array.Empty<string>());
			}

			long indexedLength = reader.ReadInt64();
			ulong indexHash = reader.ReadUInt64();
			int columnCount = reader.ReadInt32();
			var columns = new string[columnCount];

			for (int idx = 0; idx < columnCount; idx++)
			{
				columns[idx] = reader.ReadString();
			}

			return (true, indexedLength, indexHash, columns);
		}
		catch (Exception ex) when (ex is IOException or EndOfStreamException)
		{
			return (false, 0, 0, Array.Empty<string>());
		}
	}

	private static void WriteMeta(string directory, long decompressedLength, ulong indexHash,
		List<string> keptColumns)
	{
		string metaPath = Path.Combine(directory, "meta.bin");
		string temporaryPath = metaPath + ".tmp";

		using (var stream = new FileStream(temporaryPath, FileMode.Create, FileAccess.Write, FileShare.None))
		using (var writer = new BinaryWriter(stream, Encoding.UTF8))
		{
			writer.Write(MAGIC);
			writer.Write(VERSION);
			writer.Write(decompressedLength);
			writer.Write(indexHash);
			writer.Write(keptColumns.Count);

			foreach (string columnName in keptColumns)
			{
				writer.Write(columnName);
			}
		}

		// The temporary file is moved over meta.bin, so meta.bin is replaced in one step rather
		// than written in place.
		System.IO.File.Move(temporaryPath, metaPath, true);
	}

	/// <summary>
	/// The hash of the beginning of an index: its first <see cref="PROBE_BYTES"/> bytes, or the first
	/// <paramref name="renderedLength"/> bytes when it is shorter.
	/// </summary>
	private static ulong HashPrefix(string manifestPath, long renderedLength)
	{
		// At most 4096 bytes: an index of 100 bytes is hashed over all 100, one of 1 MB over its
		// first 4096. Bytes that cannot be read stay zero and are hashed as zero.
		int length = (int) Math.Min(PROBE_BYTES, renderedLength);
		var bytes = new byte[length];
		using (var stream = new FileStream(manifestPath, FileMode.Open, FileAccess.Read,
			FileShare.ReadWrite | FileShare.Delete))
		{
			int filled = 0;

			while (filled < length)
			{
				int r = stream.Read(bytes, filled, length - filled);

				if (r <= 0)
				{
					break;
				}

				filled += r;
			}
		}

		return XxHash64.HashToUInt64(bytes);
	}

	private static byte[] DecompressPrefix(GlobalState? owner, ExecutionOptions executionOptions,
		string manifestPath, long decompressedLength)
	{
		// The whole rendered prefix is read into memory before it is decompressed; an index
		// shorter than it throws EndOfStreamException.
		var bytes = new byte[decompressedLength];

		using (var fileStream = new FileStream(manifestPath, FileMode.Open, FileAccess.Read,
			FileShare.ReadWrite | FileShare.Delete))
		{
			int filled = 0;

			while (filled < bytes.Length)
			{
				int read = fileStream.Read(bytes, filled, bytes.Length - filled);

				if (read <= 0)
				{
					throw new System.IO.EndOfStreamException(
						$"The index '{manifestPath}' holds fewer than the {decompressedLength:N0} " +
						$"bytes its rendering covers.");
				}

				filled += read;
			}
		}

		using var decompressionStream = new MemoryStream(bytes, false);
		using var stream = Draritix.Basics.CompressionUtility.OpenReadDecompressed(owner,
			executionOptions, decompressionStream, 0);
		using var memoryStream = new MemoryStream();
		stream.CopyTo(memoryStream);
		return memoryStream.ToArray();
	}

	private static byte[] DecompressFrom(GlobalState? owner, ExecutionOptions executionOptions,
		string manifestPath, long offset)
	{
		using var fileStream = new FileStream(manifestPath, FileMode.Open, FileAccess.Read,
			FileShare.ReadWrite | FileShare.Delete);
		fileStream.Position = offset;
		using var stream = Draritix.Basics.CompressionUtility.OpenReadDecompressed(owner,
			executionOptions, fileStream, 0);
		using var memoryStream = new MemoryStream();
		stream.CopyTo(memoryStream);
		return memoryStream.ToArray();
	}

	private static string GetColumnFileName(string columnName)
	{
		// The column name is made safe as a file name; the hash of its UTF-8 keeps apart the names that
		// are made alike, formatted with the invariant culture.
		char[] value = columnName.ToCharArray();
		char[] invalidCharacters = Draritix.Basics.FileBasicUtility.GetPortableInvalidFileNameChars();

		for (int idx = 0; idx < value.Length; idx++)
		{
			// Dots are replaced too, so "a.b" and "a-b" both become "a-b" and only the hash suffix
			// tells them apart.
			if (Array.IndexOf(invalidCharacters, value[idx]) >= 0 || value[idx] == '.')
			{
				value[idx] = '-';
			}
		}

		// "x8" sets a minimum of 8 hex digits; a 64-bit hash prints with up to 16.
		return new string(value) + "-" +
			XxHash64.HashToUInt64(Encoding.UTF8.GetBytes(columnName))
				.ToString("x8", CultureInfo.InvariantCulture);
	}
}
