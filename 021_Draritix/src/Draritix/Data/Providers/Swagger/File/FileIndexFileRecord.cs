using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Swagger.File;

#nullable enable

/// <summary>
///     One source file entry in a persisted index catalog.
/// </summary>
public sealed class FileIndexFileRecord
{
	private long size;
	private long dataSize;
	private DateTime modifiedUtc;
	private long rows;
	/// <summary>
	/// Stays null until assigned, so SortedBy and Dropped can return null despite their
	/// non-nullable type, for example after reading JSON without these properties.
	/// </summary>
	private List<string>? sortedBy;
	private List<string>? dropped;
	private DateTime indexedAtUtc;
	private bool deleted;
	private DateTime? deletedAtUtc;
	private FileIndexColumns? columns;
	private Func<FileIndexColumns>? columnsFactory;

	/// <summary>
	///     Local file name.
	/// </summary>
	[JsonPropertyName("file")]
	public string File { get; set; } = string.Empty;

	/// <summary>
	///     File size in bytes at index time.
	/// </summary>
	[JsonPropertyName("size")]
	public long Size
	{
		get => size;
		set => size = value;
	}

	/// <summary>
	///     Data size.
	/// </summary>
	[JsonPropertyName("dataSize")]
	public long DataSize
	{
		get => dataSize;
		set => dataSize = value;
	}

	/// <summary>
	///     UTC modification time of the file at index time.
	/// </summary>
	[JsonPropertyName("mtime")]
	public DateTime ModifiedUtc
	{
		get => modifiedUtc;
		set => modifiedUtc = value;
	}

	/// <summary>
	///     Total row count.
	/// </summary>
	[JsonPropertyName("rows")]
	public long Rows
	{
		get => rows;
		set => rows = value;
	}

	/// <summary>
	///     Columns by which the rows are sorted.
	/// </summary>
	[JsonPropertyName("sortedBy")]
	public List<string> SortedBy
	{
		get => sortedBy!;
		set => sortedBy = value;
	}

	/// <summary>
	///     Dropped columns.
	/// </summary>
	[JsonPropertyName("dropped")]
	public List<string> Dropped
	{
		get => dropped!;
		set => dropped = value;
	}

	/// <summary>
	///     UTC time at which the entry was written.
	/// </summary>
	[JsonPropertyName("indexedAt")]
	public DateTime IndexedAtUtc
	{
		get => indexedAtUtc;
		set => indexedAtUtc = value;
	}

	/// <summary>
	///     Version of the persisted record layout.
	/// </summary>
	[JsonPropertyName("schemaVersion")]
	public int SchemaVersion { get; set; } = 3;

	/// <summary>
	///     Version of the collector that wrote the entry.
	/// </summary>
	[JsonPropertyName("collectorVersion")]
	public int CollectorVersion { get; set; } = 1;

	/// <summary>
	///     Whether this record marks a deleted file.
	/// </summary>
	[JsonPropertyName("deleted")]
	public bool Deleted
	{
		get => deleted;
		set => deleted = value;
	}

	/// <summary>
	///     UTC deletion time of the file.
	/// </summary>
	[JsonPropertyName("at")]
	public DateTime? DeletedAtUtc
	{
		get => deletedAtUtc;
		set => deletedAtUtc = value;
	}

	/// <summary>
	///     Column values, loaded lazily when a factory is set.
	/// </summary>
	[JsonPropertyName("columns")]
	public FileIndexColumns? Columns
	{
		get
		{
			// Serializing reads this getter, so writing the record to JSON runs the factory. The
			// factory is cleared after its first call even if it returns null, so a null result is
			// not retried.
			if (columns is null)
			{
				if (columnsFactory is not null)
				{
					columns = columnsFactory();
					columnsFactory = null;
				}
			}
			return columns;
		}
		set
		{
			// An assigned value replaces any pending factory, so a later read cannot overwrite it;
			// assigning null leaves Columns null.
			columns = value;
			columnsFactory = null;
		}
	}

	internal void SetColumnsFactory(Func<FileIndexColumns>? factory)
	{
		// Drops loaded columns so the next read calls the new factory; a null factory leaves
		// Columns null.
		columns = null;
		columnsFactory = factory;
	}
}
