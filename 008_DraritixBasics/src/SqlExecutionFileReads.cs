using System;
using System.Threading;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// What a read over files did with its files: how many it listed, left out
/// by name, skipped on its index or read in full because the index did not
/// describe them, and what became of the files it read.
/// </summary>
/// <remarks>
/// Other threads of the process poll these reads while they are filled, so
/// the counters and the dates are longs read and written atomically, and the
/// use of the index and the details of the last files are read and written
/// with a barrier.
/// </remarks>
[JsonDocumentation("What a read over files did with its files: how many it listed, left out by name, skipped on its index or read in full because the index did not describe them, and what became of the files it read.", Title = "Sql Execution File Reads", AvailableSince = "27.1")]
public sealed class SqlExecutionFileReads
{
	/// <summary>
	/// Number of data files the listing of the folder found.
	/// </summary>
	[JsonPropertyName(nameof(FilesListed))]
	[JsonProperty(nameof(FilesListed))]
	[XmlIgnore]
	[JsonDocumentation("Number of data files the listing of the folder found.", Example = "306816", AvailableSince = "27.1")]
	public long FilesListed
	{
		get
		{
			return Interlocked.Read(ref filesListed);
		}
		set
		{
			Interlocked.Exchange(ref filesListed, value);
		}
	}

	/// <summary>
	/// Bytes on disk of the data files the listing found.
	/// </summary>
	[JsonPropertyName(nameof(BytesListed))]
	[JsonProperty(nameof(BytesListed))]
	[XmlIgnore]
	[JsonDocumentation("Bytes on disk of the data files the listing found.", Example = "11400000000", AvailableSince = "27.1")]
	public long BytesListed
	{
		get
		{
			return Interlocked.Read(ref bytesListed);
		}
		set
		{
			Interlocked.Exchange(ref bytesListed, value);
		}
	}

	/// <summary>
	/// Date and time in UTC at which the listing of the folder started.
	/// </summary>
	[JsonPropertyName(nameof(ListingStartedUtc))]
	[JsonProperty(nameof(ListingStartedUtc))]
	[XmlIgnore]
	[JsonDocumentation("Date and time in UTC at which the listing of the folder started.", Example = "2026-10-02T12:37:01Z", AvailableSince = "27.1")]
	public DateTime? ListingStartedUtc
	{
		get
		{
			// Zero ticks is the stored mark for no date, so a date set to exactly
			// DateTime.MinValue reads back as null.
			var ticks = Interlocked.Read(ref listingStartedUtcTicks);

			return NullableDateTimeFromTicks(ticks);
		}
		set
		{
			// Only the ticks are kept, so the Kind of the given date is dropped and
			// NullableDateTimeFromTicks always reads it back as UTC; a local time passed in would
			// be shown as if it were UTC.
			Interlocked.Exchange(ref listingStartedUtcTicks, value?.Ticks ?? 0);
		}
	}

	/// <summary>
	/// Date and time in UTC at which the listing of the folder ended.
	/// </summary>
	[JsonPropertyName(nameof(ListingEndedUtc))]
	[JsonProperty(nameof(ListingEndedUtc))]
	[XmlIgnore]
	[JsonDocumentation("Date and time in UTC at which the listing of the folder ended.", Example = "2026-10-02T12:37:05Z", AvailableSince = "27.1")]
	public DateTime? ListingEndedUtc
	{
		get
		{
			var ticks = Interlocked.Read(ref listingEndedUtcTicks);

			return NullableDateTimeFromTicks(ticks);
		}
		set
		{
			Interlocked.Exchange(ref listingEndedUtcTicks, value?.Ticks ?? 0);
		}
	}

	/// <summary>
	/// Number of listed files left out by a filter on their partition, path or
	/// name, before the index was asked.
	/// </summary>
	[JsonPropertyName(nameof(FilesLeftOutByName))]
	[JsonProperty(nameof(FilesLeftOutByName))]
	[XmlIgnore]
	[JsonDocumentation("Number of listed files left out by a filter on their partition, path or name, before the index was asked.", Example = "0", AvailableSince = "27.1")]
	public long FilesLeftOutByName
	{
		get
		{
			return Interlocked.Read(ref filesLeftOutByName);
		}
		set
		{
			Interlocked.Exchange(ref filesLeftOutByName, value);
		}
	}

	/// <summary>
	/// What the read did with the index of the files: none kept, switched off, no filter to use it on, consulted per file, or answering an aggregate.
	/// </summary>
	[JsonPropertyName(nameof(IndexUse))]
	[JsonProperty(nameof(IndexUse))]
	[XmlIgnore]
	[JsonDocumentation("What the read did with the index of the files: none kept, switched off, no filter to use it on, consulted per file, or answering an aggregate.", Example = "Consulted", AvailableSince = "27.1")]
	public SqlExecutionFileIndexUse IndexUse
	{
		get
		{
			// The enum is kept in an int field because Volatile offers no overload for an enum
			// type; the cast back accepts any int, including values the enum does not name.
			return (SqlExecutionFileIndexUse)Volatile.Read(in indexUse);
		}
		set
		{
			Volatile.Write(ref indexUse, (int)value);
		}
	}

	/// <summary>
	/// Number of files skipped because the index proved they hold no row
	/// matching the filters.
	/// </summary>
	[JsonPropertyName(nameof(FilesSkippedByIndex))]
	[JsonProperty(nameof(FilesSkippedByIndex))]
	[XmlIgnore]
	[JsonDocumentation("Number of files skipped because the index proved they hold no row matching the filters.", Example = "267292", AvailableSince = "27.1")]
	public long FilesSkippedByIndex
	{
		get
		{
			return Interlocked.Read(ref filesSkippedByIndex);
		}
		set
		{
			Interlocked.Exchange(ref filesSkippedByIndex, value);
		}
	}

	/// <summary>
	/// Bytes on disk of the files skipped on the index.
	/// </summary>
	[JsonPropertyName(nameof(BytesSkippedByIndex))]
	[JsonProperty(nameof(BytesSkippedByIndex))]
	[XmlIgnore]
	[JsonDocumentation("Bytes on disk of the files skipped on the index.", Example = "1960000000", AvailableSince = "27.1")]
	public long BytesSkippedByIndex
	{
		get
		{
			return Interlocked.Read(ref bytesSkippedByIndex);
		}
		set
		{
			Interlocked.Exchange(ref bytesSkippedByIndex, value);
		}
	}

	/// <summary>
	/// Number of files to read which the index does not describe as they are
	/// now; they are read in full and described by this read.
	/// </summary>
	[JsonPropertyName(nameof(FilesUnindexed))]
	[JsonProperty(nameof(FilesUnindexed))]
	[XmlIgnore]
	[JsonDocumentation("Number of files to read which the index does not describe as they are now; they are read in full and described by this read.", Example = "42625", AvailableSince = "27.1")]
	public long FilesUnindexed
	{
		get
		{
			return Interlocked.Read(ref filesUnindexed);
		}
		set
		{
			Interlocked.Exchange(ref filesUnindexed, value);
		}
	}

	/// <summary>
	/// Bytes on disk of the files to read which the index does not describe as they are now.
	/// </summary>
	[JsonPropertyName(nameof(BytesUnindexed))]
	[JsonProperty(nameof(BytesUnindexed))]
	[XmlIgnore]
	[JsonDocumentation("Bytes on disk of the files to read which the index does not describe as they are now.", Example = "9440000000", AvailableSince = "27.1")]
	public long BytesUnindexed
	{
		get
		{
			return Interlocked.Read(ref bytesUnindexed);
		}
		set
		{
			Interlocked.Exchange(ref bytesUnindexed, value);
		}
	}

	/// <summary>
	/// Number of files chosen to be read, after the filters on name and the
	/// index.
	/// </summary>
	[JsonPropertyName(nameof(FilesToRead))]
	[JsonProperty(nameof(FilesToRead))]
	[XmlIgnore]
	[JsonDocumentation("Number of files chosen to be read, after the filters on name and the index.", Example = "42625", AvailableSince = "27.1")]
	public long FilesToRead
	{
		get
		{
			return Interlocked.Read(ref filesToRead);
		}
		set
		{
			Interlocked.Exchange(ref filesToRead, value);
		}
	}

	/// <summary>
	/// Bytes on disk of the files chosen to be read.
	/// </summary>
	[JsonPropertyName(nameof(BytesToRead))]
	[JsonProperty(nameof(BytesToRead))]
	[XmlIgnore]
	[JsonDocumentation("Bytes on disk of the files chosen to be read.", Example = "9440000000", AvailableSince = "27.1")]
	public long BytesToRead
	{
		get
		{
			return Interlocked.Read(ref bytesToRead);
		}
		set
		{
			Interlocked.Exchange(ref bytesToRead, value);
		}
	}

	/// <summary>
	/// Date and time in UTC at which the files to read were chosen, which is
	/// when the reading starts.
	/// </summary>
	[JsonPropertyName(nameof(ChoosingEndedUtc))]
	[JsonProperty(nameof(ChoosingEndedUtc))]
	[XmlIgnore]
	[JsonDocumentation("Date and time in UTC at which the files to read were chosen, which is when the reading starts.", Example = "2026-10-02T12:37:06Z", AvailableSince = "27.1")]
	public DateTime? ChoosingEndedUtc
	{
		get
		{
			var ticks = Interlocked.Read(ref choosingEndedUtcTicks);

			return NullableDateTimeFromTicks(ticks);
		}
		set
		{
			Interlocked.Exchange(ref choosingEndedUtcTicks, value?.Ticks ?? 0);
		}
	}

	/// <summary>
	/// Number of rows the records of the files read gave, before any filter of
	/// the driver or the engine.
	/// </summary>
	[JsonPropertyName(nameof(RowsRead))]
	[JsonProperty(nameof(RowsRead))]
	[XmlIgnore]
	[JsonDocumentation("Number of rows the records of the files read gave, before any filter of the driver or the engine.", Example = "150123456", AvailableSince = "27.1")]
	public long RowsRead
	{
		get
		{
			return Interlocked.Read(ref rowsRead);
		}
		set
		{
			Interlocked.Exchange(ref rowsRead, value);
		}
	}

	/// <summary>
	/// Number of files this read described in the index.
	/// </summary>
	[JsonPropertyName(nameof(FilesDescribed))]
	[JsonProperty(nameof(FilesDescribed))]
	[XmlIgnore]
	[JsonDocumentation("Number of files this read described in the index.", Example = "20736", AvailableSince = "27.1")]
	public long FilesDescribed
	{
		get
		{
			return Interlocked.Read(ref filesDescribed);
		}
		set
		{
			Interlocked.Exchange(ref filesDescribed, value);
		}
	}

	/// <summary>
	/// Number of files gone between the listing and their read, and skipped
	/// without an error.
	/// </summary>
	[JsonPropertyName(nameof(FilesGone))]
	[JsonProperty(nameof(FilesGone))]
	[XmlIgnore]
	[JsonDocumentation("Number of files gone between the listing and their read, and skipped without an error.", Example = "1", AvailableSince = "27.1")]
	public long FilesGone
	{
		get
		{
			return Interlocked.Read(ref filesGone);
		}
		set
		{
			Interlocked.Exchange(ref filesGone, value);
		}
	}

	/// <summary>
	/// Number of files whose read failed and which were skipped, as the
	/// maximum number of erroneous files allows.
	/// </summary>
	[JsonPropertyName(nameof(FilesFailed))]
	[JsonProperty(nameof(FilesFailed))]
	[XmlIgnore]
	[JsonDocumentation("Number of files whose read failed and which were skipped, as the maximum number of erroneous files allows.", Example = "0", AvailableSince = "27.1")]
	public long FilesFailed
	{
		get
		{
			return Interlocked.Read(ref filesFailed);
		}
		set
		{
			Interlocked.Exchange(ref filesFailed, value);
		}
	}

	/// <summary>
	/// Name of the last file found gone since the listing.
	/// </summary>
	[JsonPropertyName(nameof(LastGoneFileName))]
	[JsonProperty(nameof(LastGoneFileName))]
	[XmlIgnore]
	[JsonDocumentation("Name of the last file found gone since the listing.", Example = "draritix-trace-ws238-0007-writing.ndjson", AvailableSince = "27.1")]
	public string? LastGoneFileName
	{
		get
		{
			return Volatile.Read(in lastGoneFileName);
		}
		set
		{
			Volatile.Write(ref lastGoneFileName, value);
		}
	}

	/// <summary>
	/// Name of the last file whose read failed, whether it was skipped or
	/// failed the statement.
	/// </summary>
	[JsonPropertyName(nameof(FailedFileName))]
	[JsonProperty(nameof(FailedFileName))]
	[XmlIgnore]
	[JsonDocumentation("Name of the last file whose read failed, whether it was skipped or failed the statement.", Example = "draritix-trace-ws252-0013-c.ndjson.zst", AvailableSince = "27.1")]
	public string? FailedFileName
	{
		get
		{
			return Volatile.Read(in failedFileName);
		}
		set
		{
			Volatile.Write(ref failedFileName, value);
		}
	}

	/// <summary>
	/// Message code of the failure of the last file whose read failed.
	/// </summary>
	[JsonPropertyName(nameof(FailedMessageCode))]
	[JsonProperty(nameof(FailedMessageCode))]
	[XmlIgnore]
	[JsonDocumentation("Message code of the failure of the last file whose read failed.", Example = "itgensgr293", AvailableSince = "27.1")]
	public string? FailedMessageCode
	{
		get
		{
			return Volatile.Read(in failedMessageCode);
		}
		set
		{
			Volatile.Write(ref failedMessageCode, value);
		}
	}

	/// <summary>
	/// Whether the last failed file failed the statement rather than being
	/// skipped.
	/// </summary>
	[JsonPropertyName(nameof(FailedStatement))]
	[JsonProperty(nameof(FailedStatement))]
	[XmlIgnore]
	[JsonDocumentation("Whether the last failed file failed the statement rather than being skipped.", Example = "false", AvailableSince = "27.1")]
	public bool FailedStatement
	{
		get
		{
			return Volatile.Read(in failedStatement);
		}
		set
		{
			Volatile.Write(ref failedStatement, value);
		}
	}

	/// <summary>
	/// Registers the listing of the folder starting.
	/// </summary>
	/// <param name="owner">Root of the state.</param>
	/// <param name="executionOptions">Options of the execution in which it happens.</param>
	public void RegisterListingStarted(
		GlobalState             owner,
		ExecutionOptions        executionOptions,
		DateTime                startedUtc
		)
	{
		// The three dates are three separate atomic writes, so a poller may briefly see the new
		// start next to the old end dates.
		ListingStartedUtc = startedUtc;

		// A new listing clears the dates of the previous one.
		ListingEndedUtc = null;
		ChoosingEndedUtc = null;
	}

	/// <summary>
	/// Registers how many files and bytes the listing found.
	/// </summary>
	/// <param name="owner">Root of the state.</param>
	/// <param name="executionOptions">Options of the execution in which it happens.</param>
	public void RegisterListed(
		GlobalState             owner,
		ExecutionOptions        executionOptions,
		long                    files,
		long                    bytes,
		DateTime                endedUtc
		)
	{
		// Each figure is written on its own, so a poller may see the new file count next to the
		// old byte count for a moment.
		FilesListed = files;
		BytesListed = bytes;
		ListingEndedUtc = endedUtc;
	}

	/// <summary>
	/// Registers what the choice of the files to read left out, skipped on
	/// the index or had to read in full.
	/// </summary>
	/// <param name="owner">Root of the state.</param>
	/// <param name="executionOptions">Options of the execution in which it happens.</param>
	public void RegisterChosen(
		GlobalState                 owner,
		ExecutionOptions            executionOptions,
		long                        leftOutByName,
		SqlExecutionFileIndexUse    indexUse,
		long                        skippedByIndex,
		long                        bytesSkippedByIndex,
		long                        unindexed,
		long                        bytesUnindexed,
		long                        toRead,
		long                        bytesToRead,
		DateTime                    endedUtc
		)
	{
		// These overwrite rather than add, so calling this twice for one read keeps only the
		// second choice; merging several reads goes through Add.
		FilesLeftOutByName = leftOutByName;
		IndexUse = indexUse;
		FilesSkippedByIndex = skippedByIndex;
		BytesSkippedByIndex = bytesSkippedByIndex;
		FilesUnindexed = unindexed;
		BytesUnindexed = bytesUnindexed;
		FilesToRead = toRead;
		BytesToRead = bytesToRead;
		ChoosingEndedUtc = endedUtc;
	}

	/// <summary>
	/// Registers rows gathered from the files, before any filter.
	/// </summary>
	/// <param name="owner">Root of the state.</param>
	/// <param name="executionOptions">Options of the execution in which it happens.</param>
	/// <param name="rows">Number of rows gathered.</param>
	public void RegisterRowsRead(
		GlobalState             owner,
		ExecutionOptions        executionOptions,
		long                    rows
		)
	{
		// Unlike the setters, this adds atomically, so many reader threads may report rows at once
		// without losing any; a negative count lowers the total.
		Interlocked.Add(ref rowsRead, rows);
	}

	/// <summary>
	/// Registers additional files described in the index.
	/// </summary>
	/// <param name="owner">Root of the state.</param>
	/// <param name="executionOptions">Options of the execution in which it happens.</param>
	/// <param name="files">Number of files described.</param>
	public void RegisterFilesDescribed(
		GlobalState             owner,
		ExecutionOptions        executionOptions,
		long                    files
		)
	{
		Interlocked.Add(ref filesDescribed, files);
	}

	/// <summary>
	/// Registers a file gone between the listing and its reading.
	/// </summary>
	/// <param name="owner">Root of the state.</param>
	/// <param name="executionOptions">Options of the execution in which it happens.</param>
	public void RegisterFileGone(
		GlobalState             owner,
		ExecutionOptions        executionOptions,
		string                  fileName
		)
	{
		// The count and the name are not updated together, so under concurrent calls the name kept
		// is that of whichever write came last, not necessarily the file counted last.
		Interlocked.Increment(ref filesGone);

		LastGoneFileName = fileName;
	}

	/// <summary>
	/// Registers a file whose read failed, counted as a failed file when
	/// skipped, and its failure left here.
	/// </summary>
	/// <param name="owner">Root of the state.</param>
	/// <param name="executionOptions">Options of the execution in which it happens.</param>
	public void RegisterFileFailed(
		GlobalState             owner,
		ExecutionOptions        executionOptions,
		string                  fileName,
		string                  messageCode,
		bool                    skipped
		)
	{
		// A failure that fails the statement is not counted in FilesFailed, which counts only
		// skipped files; its name and code are still kept below.
		if (skipped)
		{
			Interlocked.Increment(ref filesFailed);
		}

		FailedFileName = fileName;
		FailedMessageCode = messageCode;
		// The three details of the failure are written one by one, so a poller may briefly see the
		// new name with the old code.
		FailedStatement = !skipped;
	}

	/// <summary>
	/// Adds the reads of another read.
	/// </summary>
	public void Add(
		GlobalState             owner,
		ExecutionOptions        executionOptions,
		SqlExecutionFileReads   other
		)
	{
		// Each += is an atomic read followed by an atomic write, not one atomic add, so an
		// increment made on this object between the two is lost; the merge holds only while
		// nothing else writes to this object.
		FilesListed += other.FilesListed;
		BytesListed += other.BytesListed;
		FilesLeftOutByName += other.FilesLeftOutByName;
		FilesSkippedByIndex += other.FilesSkippedByIndex;
		BytesSkippedByIndex += other.BytesSkippedByIndex;
		FilesUnindexed += other.FilesUnindexed;
		BytesUnindexed += other.BytesUnindexed;
		FilesToRead += other.FilesToRead;
		BytesToRead += other.BytesToRead;
		RowsRead += other.RowsRead;
		FilesDescribed += other.FilesDescribed;
		FilesGone += other.FilesGone;
		FilesFailed += other.FilesFailed;

		// Merged reads span from the earliest start to the latest end; a null date on one side
		// takes the other side's date, so a read that never listed does not blank the merged
		// range.
		ListingStartedUtc = EarliestDateTime(ListingStartedUtc, other.ListingStartedUtc);
		ListingEndedUtc = LatestDateTime(ListingEndedUtc, other.ListingEndedUtc);
		ChoosingEndedUtc = LatestDateTime(ChoosingEndedUtc, other.ChoosingEndedUtc);

		// The first index use other than None wins; later reads do not overwrite it, so reads that
		// disagree show only one of their uses.
		if (IndexUse == SqlExecutionFileIndexUse.None)
		{
			IndexUse = other.IndexUse;
		}

		// Keeps the first gone file seen across the merge, not the latest one.
		LastGoneFileName ??= other.LastGoneFileName;

		// A failure that failed the statement outranks a skipped one: it replaces a name already
		// kept, while a skipped failure only fills an empty one. Once FailedStatement is true the
		// |= keeps it true.
		if (FailedFileName is null || other.FailedStatement)
		{
			// Null details from the other read never erase the ones already kept.
			FailedFileName = other.FailedFileName ?? FailedFileName;
			FailedMessageCode = other.FailedMessageCode ?? FailedMessageCode;
			FailedStatement |= other.FailedStatement;
		}
	}

	/// <summary>
	/// Clones these reads.
	/// </summary>
	public SqlExecutionFileReads Clone(
		GlobalState             owner,
		ExecutionOptions        executionOptions
		)
	{
		// Summing into a fresh, all-zero object copies every counter, since 0 + x = x.
		var result =
			new SqlExecutionFileReads()
			{
			};

		result.Add(owner, executionOptions, this);

		// Add merges these fields rather than copying them, for instance keeping the first gone
		// name rather than this one, so they are set again to match this object exactly.
		result.IndexUse = IndexUse;
		result.ListingStartedUtc = ListingStartedUtc;
		result.ListingEndedUtc = ListingEndedUtc;
		result.ChoosingEndedUtc = ChoosingEndedUtc;
		result.LastGoneFileName = LastGoneFileName;
		result.FailedFileName = FailedFileName;
		result.FailedMessageCode = FailedMessageCode;
		result.FailedStatement = FailedStatement;

		return result;
	}

	private static DateTime? NullableDateTimeFromTicks(
		long                                ticks
		)
	{
		// Ticks of zero stand for no date; any other value is read back as a UTC date.
		return ticks != 0L ? new DateTime(ticks, kind: DateTimeKind.Utc) : null;
	}

	private static DateTime? EarliestDateTime(
		DateTime?                           left,
		DateTime?                           right
		)
	{
		if (left is null)
		{
			return right;
		}

		if (right is null)
		{
			return left;
		}

		// When both dates are equal, either may be returned; they hold the same value.
		return left < right ? left : right;
	}

	private static DateTime? LatestDateTime(
		DateTime?                           left,
		DateTime?                           right
		)
	{
		if (left is null)
		{
			return right;
		}

		if (right is null)
		{
			return left;
		}

		return left > right ? left : right;
	}

	private long filesListed;
	private long bytesListed;
	private long listingStartedUtcTicks;
	private long listingEndedUtcTicks;
	private long filesLeftOutByName;
	private int indexUse;
	private long filesSkippedByIndex;
	private long bytesSkippedByIndex;
	private long filesUnindexed;
	private long bytesUnindexed;
	private long filesToRead;
	private long bytesToRead;
	private long choosingEndedUtcTicks;
	private long rowsRead;
	private long filesDescribed;
	private long filesGone;
	private long filesFailed;
	private string? lastGoneFileName;
	private string? failedFileName;
	private string? failedMessageCode;
	private bool failedStatement;
}
