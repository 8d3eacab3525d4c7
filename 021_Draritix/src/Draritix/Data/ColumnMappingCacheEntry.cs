using System.Data;
using Npgsql;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// An immutable mapping cache entry: the positional column metadata together with the
/// reader column layout (name, type, data type name) that it was established for.
/// </summary>
/// <remarks>
/// A database may change its view and table definitions outside the control of a provider, e.g. in
/// between two query executions. A provider may therefore not permanently cache the resolved column
/// metadata for a statement. A cache entry is instead validated against the reader of the next
/// execution and replaced by a freshly derived one as soon as the expectation is violated.
/// </remarks>
public sealed class ColumnMappingCacheEntry
{
	private readonly string[] _readerColumnNames;
	private readonly System.Type[] _readerColumnTypes;
	private readonly object[] _readerColumnDataTypes;
	private readonly DatabaseColumn[] _columns;
	private readonly long _generation;
	private readonly long _createdTimestamp;

	private ColumnMappingCacheEntry(
		string[] readerColumnNames,
		System.Type[] readerTypes,
		object[] readerDataTypes,
		DatabaseColumn[] columns,
		long generation)
	{
		_readerColumnNames = readerColumnNames;
		_readerColumnTypes = readerTypes;
		_readerColumnDataTypes = readerDataTypes;
		_columns = columns;
		_generation = generation;
		// Stopwatch ticks, not wall-clock time: intervals must be converted using
		// Stopwatch.Frequency.
		_createdTimestamp = System.Diagnostics.Stopwatch.GetTimestamp();
	}

	/// <summary>
	/// The generation number at which this cache entry was derived.
	/// </summary>
	public long Generation => _generation;

	/// <summary>
	/// The time at which this cache entry was created, as a high-resolution timer value.
	/// </summary>
	public long CreatedTimestamp => _createdTimestamp;

	/// <summary>
	/// The number of columns described by this cache entry.
	/// </summary>
	public int Count => _columns.Length;

	/// <summary>
	/// Creates a cache entry describing the given reader and columns at the given generation.
	/// </summary>
	/// <param name="dataReader">The open data reader.</param>
	/// <param name="columns">The known columns metadata, index starting at zero.</param>
	/// <param name="generation">The generation at which the entry is derived.</param>
	/// <returns>The new cache entry.</returns>
	public static ColumnMappingCacheEntry Create(IDataReader dataReader, DatabaseColumn[] columns, long generation)
	{
		// The column count comes from the columns array, not from the reader, so the reader must
		// expose at least columns.Length fields. Describes later rejects any reader whose
		// FieldCount differs.
		int fieldCount = columns.Length;

		string[] readerColumnNames = new string[fieldCount];
		System.Type[] readerColumnTypes = new System.Type[fieldCount];
		object[] readerDataTypes = new object[fieldCount];
		DatabaseColumn[] cachedColumns = new DatabaseColumn[fieldCount];

		for (int idx = 0; idx < fieldCount; idx++)
		{
			readerColumnNames[idx] = dataReader.GetName(idx);
			readerColumnTypes[idx] = dataReader.GetFieldType(idx);
			readerDataTypes[idx] = GetReaderDataTypeIdentity(dataReader, idx);

			// The entry keeps its own ShallowCopy of each column rather than holding on to the
			// caller's instance.
			cachedColumns[idx] = columns[idx].ShallowCopy();
		}

		return new ColumnMappingCacheEntry(readerColumnNames, readerColumnTypes, readerDataTypes, cachedColumns, generation);
	}

	/// <summary>
	/// The returned identity is compared with object.Equals in Describes. For readers other than
	/// Npgsql it is the data type name string.
	/// </summary>
	private static object GetReaderDataTypeIdentity(IDataReader dataReader, int fieldIndex)
	{
		if (dataReader is NpgsqlDataReader npgsqlDataReader)
		{
			// Npgsql recognizes domains using the data type name. A domain's data type name is already
			// its base type's name, so a changed domain base type is only visible through the full
			// Postgres type identity.
			return npgsqlDataReader.GetPostgresType(fieldIndex);
		}

		return dataReader.GetDataTypeName(fieldIndex);
	}

	/// <summary>
	/// Validates if this cache entry still describes the given reader (column count, name, type and data type).
	/// </summary>
	/// <param name="dataReader">The open data reader.</param>
	/// <returns>True when the reader conforms to this cache entry, false when it must be derived again.</returns>
	public bool Describes(IDataReader dataReader)
	{
		try
		{
			// This also keeps the loop below within the bounds of both the reader and the cached
			// arrays.
			if (dataReader.FieldCount != _columns.Length)
			{
				return false;
			}

			for (int idx = 0; idx < _columns.Length; idx++)
			{
				// Columns are compared by position with ordinal name comparison, so reordered
				// columns or a rename that only changes letter case both invalidate the entry.
				if (!string.Equals(dataReader.GetName(idx), _readerColumnNames[idx], System.StringComparison.Ordinal) ||
				    dataReader.GetFieldType(idx) != _readerColumnTypes[idx] ||
				    !object.Equals(GetReaderDataTypeIdentity(dataReader, idx), _readerColumnDataTypes[idx]))
				{
					return false;
				}
			}

			return true;
		}
		catch (System.Exception e) when (e is System.InvalidOperationException or System.NotSupportedException or System.IndexOutOfRangeException)
		{
			return false;
		}
	}

	/// <summary>
	/// Returns a copy of the column metadata of the given position; each execution owns its own column data.
	/// </summary>
	/// <param name="position">The column position, index starting at zero.</param>
	/// <returns>A copy of the cached column metadata.</returns>
	public DatabaseColumn CopyColumn(int position)
	{
		// A position outside 0..Count-1 throws IndexOutOfRangeException.
		return _columns[position].ShallowCopy();
	}
}
