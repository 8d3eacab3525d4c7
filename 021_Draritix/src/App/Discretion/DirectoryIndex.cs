using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using Draritix.Data.Providers.Swagger.File;

namespace App.Discretion;

#nullable enable

/// <summary>
///     In-memory lookup for cached directory indexes.
/// </summary>
internal sealed class DirectoryIndex
{
	private readonly Func<string, string, IReadOnlyCollection<string>?, IReadOnlyDictionary<string, FileIndexFileRecord>> indexLoader;
	private readonly Func<string, string> scopeSelector;
	/// <summary>
	/// Keyed by the directory part of the path with ordinal comparison, so directories that differ
	/// only in case get separate groups.
	/// </summary>
	private readonly ConcurrentDictionary<string, DirectoryBucket> buckets = new(StringComparer.Ordinal);
	/// <summary>
	/// Keyed by the scope path from scopeSelector. Several directories can map to one scope path,
	/// and only the first group registered under it is kept here.
	/// </summary>
	private readonly ConcurrentDictionary<string, DirectoryBucket> bucketsByIndexName = new(StringComparer.Ordinal);
	/// <summary>
	/// Counts every EnqueueAndFlush call, including calls with a null record. This class only ever
	/// increments it, so once it reaches FlushThreshold every later call drains all groups.
	/// </summary>
	private int enqueueCount;
	private IReadOnlyCollection<string>? fileNames;
	private Func<string, bool>? deferredPredicate;
	private string prefix = string.Empty;
	private bool isFinalized;
	private FileRecordLookup? options;
	private IReadOnlyList<string> extraNames = new List<string>(0);
	private int flushThreshold;
	private HashSet<string> excludedNames = new(StringComparer.Ordinal);

	/// <summary>
	///     Initializes a new instance of the <see cref="DirectoryIndex" /> class.
	/// </summary>
	/// <param name="scopeSelector">The scope selector based on the directory.</param>
	/// <param name="recordsOfIndex">Loader for one directory index.</param>
	public DirectoryIndex(Func<string, string> scopeSelector, Func<string, string, IReadOnlyCollection<string>?, IReadOnlyDictionary<string, FileIndexFileRecord>> recordsOfIndex)
	{
		this.scopeSelector = scopeSelector;
		indexLoader = recordsOfIndex;
	}

	/// <summary>
	///     File names passed to the index loader.
	/// </summary>
	public IReadOnlyCollection<string>? FileNames
	{
		get => fileNames;
		set => fileNames = value;
	}

	/// <summary>
	///     Selects the directories that use the alternate batch size.
	/// </summary>
	public Func<string, bool>? DeferredPredicate
	{
		get => deferredPredicate;
		set => deferredPredicate = value;
	}

	/// <summary>
	///     Name prefix.
	/// </summary>
	public string? Prefix
	{
		get => prefix;
		set => prefix = value;
	}

	/// <summary>
	///     Whether the index is finalized.
	/// </summary>
	public bool IsFinalized
	{
		get => isFinalized;
		set => isFinalized = value;
	}

	/// <summary>
	///     Lookup options.
	/// </summary>
	public FileRecordLookup? Options
	{
		get => options;
		set => options = value;
	}

	/// <summary>
	///     Additional names.
	/// </summary>
	public IReadOnlyList<string> ExtraNames
	{
		get => extraNames;
		set => extraNames = value;
	}

	/// <summary>
	///     Number of enqueue calls after which all directory groups are flushed.
	/// </summary>
	public int FlushThreshold
	{
		get => flushThreshold;
		set => flushThreshold = value;
	}

	/// <summary>
	///     Excluded names.
	/// </summary>
	public HashSet<string> ExcludedNames
	{
		get => excludedNames;
		set => excludedNames = value;
	}

	/// <summary>
	///     Indicates whether one name is excluded.
	/// </summary>
	public bool IsExcluded(string name)
	{
		return ExcludedNames.Contains(name);
	}

	/// <summary>
	///     Current directory groups.
	/// </summary>
	public IEnumerable<DirectoryBucket> Buckets => buckets.Values;

	/// <summary>
	///     Indicates whether one or more directory groups contain loaded records.
	/// </summary>
	public bool HasRecords
	{
		get
		{
			// Only loaded index records count here; queued records do not.
			foreach (var record in buckets.Values)
			{
				if (record.Records.Count > 0)
				{
					return true;
				}
			}

			return false;
		}
	}

	/// <summary>
	///     Gets or creates the group of one file.
	/// </summary>
	/// <param name="filePath">The file path.</param>
	/// <returns>The directory group.</returns>
	public DirectoryBucket GetBucket(string filePath)
	{
		// A null result from GetDirectoryName, as for a root path, becomes the empty string, so
		// such paths share a group with bare file names.
		var _directory = Path.GetDirectoryName(filePath) ?? string.Empty;
		// Under contention GetOrAdd can call CreateBucket, and so the index loader, more than once
		// for one directory; only one result is kept.
		var _result = buckets.GetOrAdd(_directory, CreateBucket);
		// Runs on every lookup; once the index name is registered, TryAdd does nothing.
		bucketsByIndexName.TryAdd(_result.IndexName, _result);
		return _result;
	}

	/// <summary>
	///     Tries to retrieve one loaded file entry.
	/// </summary>
	/// <param name="filePath">The file path.</param>
	/// <param name="record">The record if present.</param>
	/// <returns>True when present.</returns>
	public bool TryGetRecord(string filePath, [MaybeNullWhen(false)] out FileIndexFileRecord record)
	{
		// Looks only at loaded records, not queued ones. A new directory still gets a group here,
		// which loads its index.
		return GetBucket(filePath).Records.TryGetValue(Path.GetFileName(filePath), out record);
	}

	/// <summary>
	///     Enqueues one file entry and collects the batches that are ready.
	/// </summary>
	/// <param name="record">The record to enqueue.</param>
	/// <param name="filePath">The file path.</param>
	/// <param name="batchSize">The directory-batch threshold, in records.</param>
	/// <param name="alternateBatchSize">The directory-batch threshold for groups using the alternate batch size, in records.</param>
	/// <param name="flushAll">Indicates whether all groups must be flushed.</param>
	/// <returns>Directory batches that are ready for persistence.</returns>
	public List<(DirectoryBucket DirectoryGroup, List<FileIndexFileRecord> Records)>? EnqueueAndFlush(FileIndexFileRecord? record, string filePath, int batchSize, int alternateBatchSize, bool flushAll)
	{
		var _group = GetBucket(filePath);
		// A null record queues nothing but still counts toward the flush threshold, so it can be
		// used just to trigger a flush.
		if (record is not null)
		{
			_group.PendingRecords.Enqueue(record);
		}

		// The count is compared after incrementing. With FlushThreshold 3, the third call and
		// every later one drain all groups; with the default of 0, every call does.
		var _everyMinimumNeedPresent = Interlocked.Increment(ref enqueueCount) >= FlushThreshold;
		List<(DirectoryBucket DirectoryGroup, List<FileIndexFileRecord> Records)>? _result = null;
		if (_everyMinimumNeedPresent || flushAll)
		{
			// Groups added by other threads during this loop may or may not be drained.
			foreach (var _dir in buckets.Values)
			{
				Drain(_dir, ref _result);
			}
		}
		else if (_group.PendingRecords.Count >= (_group.UseAlternateBatchSize ? alternateBatchSize : batchSize))
		{
			Drain(_group, ref _result);
		}

		return _result;
	}

	/// <summary>
	/// Takes everything queued at drain time, so a batch can exceed the batch size if other threads
	/// enqueue meanwhile. A group with nothing queued adds no entry.
	/// </summary>
	private static void Drain(DirectoryBucket bucket, ref List<(DirectoryBucket DirectoryGroup, List<FileIndexFileRecord> Records)>? batches)
	{
		var _records = new List<FileIndexFileRecord>(bucket.PendingRecords.Count);
		while (bucket.PendingRecords.TryDequeue(out var _dequeued))
		{
			_records.Add(_dequeued);
		}

		if (_records.Count == 0)
		{
			return;
		}

		// The list is created only for the first non-empty batch, so callers get null rather than
		// an empty list when nothing is ready.
		batches ??= new List<(DirectoryBucket DirectoryGroup, List<FileIndexFileRecord> Records)>(1);
		batches.Add((bucket, _records));
	}

	/// <summary>
	///     Enqueues records for the group with the given index name.
	/// </summary>
	/// <param name="indexName">The index name of the group.</param>
	/// <param name="records">The records to enqueue.</param>
	public void AddRecords(string indexName, IReadOnlyCollection<FileIndexFileRecord> records)
	{
		// Index names not yet registered through GetBucket are ignored without error.
		if (!bucketsByIndexName.TryGetValue(indexName, out var _group))
		{
			return;
		}

		// These records do not count toward the flush threshold and trigger no flush; they leave
		// with the group's next drain.
		foreach (var _record in records)
		{
			_group.PendingRecords.Enqueue(_record);
		}
	}

	private DirectoryBucket CreateBucket(string directory)
	{
		// The scope path becomes the group's index name.
		var _scopePath = scopeSelector(directory);
		// FileNames and DeferredPredicate are read once here, so later changes affect only groups
		// created afterwards. A null predicate means the normal batch size.
		return new DirectoryBucket(directory, _scopePath, indexLoader(directory, _scopePath, FileNames))
		{
			UseAlternateBatchSize = DeferredPredicate?.Invoke(directory) ?? false
		};
	}

	/// <summary>
	///     Directory grouping inside the in-memory index.
	/// </summary>
	public sealed class DirectoryBucket
	{
		private readonly string directory;
		private readonly string indexName;
		private readonly IReadOnlyDictionary<string, FileIndexFileRecord> records;
		private readonly ConcurrentQueue<FileIndexFileRecord> pendingRecords = new();
		private bool useAlternateBatchSize;

		/// <summary>
		///     Initializes a new instance of the <see cref="DirectoryBucket" /> class.
		/// </summary>
		/// <param name="directory">The directory.</param>
		/// <param name="indexName">The index name.</param>
		/// <param name="records">The loaded records.</param>
		public DirectoryBucket(string directory, string indexName, IReadOnlyDictionary<string, FileIndexFileRecord> records)
		{
			this.directory = directory;
			this.indexName = indexName;
			this.records = records;
		}

		/// <summary>
		///     Directory of the group.
		/// </summary>
		public string Directory => directory;

		/// <summary>
		///     Index name of the group.
		/// </summary>
		public string IndexName => indexName;

		/// <summary>
		///     Existing index records keyed by file name.
		/// </summary>
		public IReadOnlyDictionary<string, FileIndexFileRecord> Records => records;

		/// <summary>
		///     New records waiting for persistence.
		/// </summary>
		public ConcurrentQueue<FileIndexFileRecord> PendingRecords => pendingRecords;

		/// <summary>
		///     Whether this group uses the alternate batch size.
		/// </summary>
		public bool UseAlternateBatchSize
		{
			get => useAlternateBatchSize;
			set => useAlternateBatchSize = value;
		}
	}
}
