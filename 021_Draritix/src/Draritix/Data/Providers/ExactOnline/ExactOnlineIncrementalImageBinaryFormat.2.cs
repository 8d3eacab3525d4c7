/*
 * Serializes rows into a chunked binary image and decodes single blocks of it back into converted
 * rows. Write splits the rows into blocks of up to ROWS_PER_BLOCK. Each block carries its own
 * column names, a row count, and then one tagged value per column for each row. Each block gets a
 * length prefix and is packed into a chunk that starts with a CHUNK_HEADER_BYTES header. A chunk
 * is handed to writeChunk once the next block would push it past chunkSizeBytes.
 * BlockDecoder.DecodeConverted reads one block's bytes back, skipping columns that are not kept
 * and routing kept values through rowConverter.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
	internal static partial class ExactOnlineIncrementalImageBinaryFormat
	{
		public const int MAGIC = 0x474D4949;

		public const byte VERSION = 1;

		/// <summary>
		/// The header is a 4-byte magic, a 1-byte version and 3 reserved bytes, the same bytes
		/// Write emits at the start of every chunk.
		/// </summary>
		public const int CHUNK_HEADER_BYTES = 4 + 1 + 3;

		/// <summary>
		/// For example, 5,000 rows are written as blocks of 2,048, 2,048 and 904 rows.
		/// </summary>
		public const int ROWS_PER_BLOCK = 2048;

		/// <summary>
		/// This limits the distinct column names in a single block and is enforced both by Write
		/// and by DecodeConverted.
		/// </summary>
		public const int MAXIMUM_COLUMNS = 4096;

		public const int CHUNK_UNCOMPRESSED_SIZE_BYTES = 32 * 1024 * 1024;

		/// <summary>
		/// This tag is written when a row has no entry for a block column, and the decoder then
		/// reads no value bytes after it.
		/// </summary>
		private const byte TAG_ABSENT = 0;
		
		private const byte TAG_NULL = 1;
		
		private const byte TAG_STRING = 2;
		
		private const byte TAG_FALSE = 3;
		
		private const byte TAG_TRUE = 4;
		
		private const byte TAG_INT32 = 5;
		
		private const byte TAG_INT64 = 6;
		
		private const byte TAG_DECIMAL = 7;
		
		private const byte TAG_DOUBLE = 8;
		
		private const byte TAG_GUID = 9;
		
		private const byte TAG_DATETIME = 10;

		private const byte TAG_INT16 = 11;

		private const byte TAG_BYTE = 12;

		private const byte TAG_SINGLE = 13;

		private const byte TAG_SBYTE = 14;

		private const byte TAG_UINT16 = 15;

		private const byte TAG_UINT32 = 16;

		private const byte TAG_UINT64 = 17;

		private const byte TAG_BYTES = 18;

		private const byte TAG_CHAR = 19;

		private const byte TAG_DATETIMEOFFSET = 20;

		private const byte TAG_TIMESPAN = 21;

		/// <summary>
		/// Returns the number of chunks passed to writeChunk, which is 0 for an empty row list. A
		/// single block larger than chunkSizeBytes still gets written, alone in its own chunk,
		/// because a flush only happens while the chunk is non-empty.
		/// </summary>
		public static int Write(
			GlobalState owner,
			ExecutionOptions executionOptions,
			IReadOnlyList<NamedArray> rows,
			IReadOnlyDictionary<string, ExactOnlineIncrementalImageColumn> columns,
			Action<int, byte[]> writeChunk,
			int chunkSizeBytes)
		{
			var chunk = new ByteWriter(Math.Min(chunkSizeBytes, 1024 * 1024));
			var block = new ByteWriter(1024 * 1024);
			var chunkIndex = 0;

			// These three lists run in parallel: a position in blockNames is the column index
			// inside the block, blockIndexes maps a name back to that position, and blockColumns
			// holds the schema or null.
			var blockNames = new List<string>();
			var blockIndexes = new Dictionary<string, int>(StringComparer.Ordinal);
			var blockColumns = new List<ExactOnlineIncrementalImageColumn>();

			for (var start = 0; start < rows.Count; start += ROWS_PER_BLOCK)
			{
				executionOptions.CancellationToken.ThrowIfCancellationRequested();

				var end = Math.Min(rows.Count, start + ROWS_PER_BLOCK);

				blockNames.Clear();
				blockIndexes.Clear();
				blockColumns.Clear();

				// On arrival of a new column name, also store the schema belonging to this
				// column, used to determine the final values written.

				for (var i = start; i < end; i++)
				{
					foreach (var kvp in rows[i])
					{
						// Columns are ordered by their first appearance within the block, so
						// different blocks can have different column sets and orders.
						if (!blockIndexes.ContainsKey(kvp.Key))
						{
							blockIndexes.Add(kvp.Key, blockNames.Count);
							blockNames.Add(kvp.Key);
							// A null schema is used when columns has no entry for the name, and
							// GetFinalValue receives that null.
							blockColumns.Add(columns.TryGetValue(kvp.Key, out var column) ? column : null);
						}
					}
				}

				if (blockNames.Count > MAXIMUM_COLUMNS)
				{
					throw new DraritixSystemException(
						owner, executionOptions, "itgencdm053",
						$"The rows of the incremental image hold {blockNames.Count:N0} columns, more than the {MAXIMUM_COLUMNS:N0} of the binary format.");
				}

				block.Reset();

				// The block layout is: column count, each name, row count, then per row one tag
				// (plus its value) for each column in blockNames order.
				block.WriteVarUInt((uint)blockNames.Count);

				foreach (var name in blockNames)
				{
					block.WriteString(name);
				}

				block.WriteVarUInt((uint)(end - start));

				for (var i = start; i < end; i++)
				{
					var row = rows[i];

					for (var colIndex = 0; colIndex < blockNames.Count; colIndex++)
					{
						var name = blockNames[colIndex];

						// A missing key is recorded as TAG_ABSENT, so the block stays rectangular
						// even when rows have different keys.
						if (!row.TryGetValue(name, out var value))
						{
							block.WriteByte(TAG_ABSENT);
							continue;
						}

						var finalValue = GetFinalValue(blockColumns[colIndex], value);

						if (!TryWriteValue(block, finalValue))
						{
							throw new DraritixSystemException(
								owner, executionOptions, "itgencdm054",
								$"A value of type {finalValue?.GetType().Name} of column '{name}' can not be written in the binary format of the incremental image.");
						}
					}
				}

				// Each block costs 4 length bytes plus its body. For example, with chunkSizeBytes
				// 100, a chunk already holding 60 bytes and a 40-byte block, 60+4+40=104 exceeds
				// 100, so the chunk is emitted and a new one is started.
				if (chunk.Length != 0 && chunk.Length + 4 + block.Length > chunkSizeBytes)
				{
					writeChunk(chunkIndex++, chunk.ToArray());
					chunk.Reset();
				}

				// The length is 0 both for the first chunk and right after a flush, so every chunk
				// begins with the header.
				if (chunk.Length == 0)
				{
					// Header of the chunk: magic, version, 3 reserved bytes.

					chunk.WriteInt32(MAGIC);
					chunk.WriteByte(VERSION);
					chunk.WriteByte(0);
					chunk.WriteByte(0);
					chunk.WriteByte(0);
				}

				// The length prefix lets a reader split a chunk back into its blocks.
				chunk.WriteInt32(block.Length);
				chunk.WriteBytes(block.Buffer, 0, block.Length);
			}

			// This emits the last, partially filled chunk.
			if (chunk.Length != 0)
			{
				writeChunk(chunkIndex++, chunk.ToArray());
			}

			return chunkIndex;
		}

		public sealed partial class BlockDecoder
		{
			private readonly GlobalState owner;

			private readonly ExecutionOptions executionOptions;

			private readonly NamedArrayPool pool;

			private readonly int capacity;

			private readonly ISet<string> keepFieldNames;

			private readonly NamedArrayRowConverter rowConverter;

			private readonly string primaryKeyColumn;

			/// <summary>
			/// Decodes one block held in the first length bytes of buffer into one
			/// ConvertedNamedArray per row. Each result holds only the primary key value under its
			/// column name, plus the converted row built by rowConverter.
			/// </summary>
			public List<NamedArray> DecodeConverted(byte[] buffer, int length)
			{
				if (rowConverter == null)
				{
					throw new DraritixSystemException(
						owner, executionOptions, "itgencdm065", "Missing converter of the rows of the answer.");
				}

				var binaryBlockDecoder = rowConverter;
				var primaryKeyColumn   = this.primaryKeyColumn;

				if (primaryKeyColumn == null)
				{
					throw new DraritixSystemException(
						owner, executionOptions, "itgencdm066", "Missing primary key column of the rows of the answer.");
				}

				var primaryKeyName = primaryKeyColumn;

				var span = new ReadOnlySpan<byte>(buffer, 0, length);
				array = buffer;
				var pos  = 0;

				// The checked cast throws an OverflowException when the stored count exceeds the
				// int range.
				var columnCount = checked((int)ReadVarUInt(span, ref pos));

				if (columnCount > ExactOnlineIncrementalImageBinaryFormat.MAXIMUM_COLUMNS)
				{
					throw Damaged($"names {columnCount:N0} columns");
				}

				// The per-column arrays are reused across calls and are reallocated only when a
				// block has more columns than any earlier one.
				if (names.Length < columnCount)
				{
					names = new string[columnCount];
					keeps = new bool[columnCount];
				}

				if (visibleIndexes.Length < columnCount)
				{
					visibleIndexes = new int[columnCount][];
					primaryKeys    = new bool[columnCount];
				}

				var keptColumnCount = 0;

				for (var i = 0; i < columnCount; i++)
				{
					var nameLength = ReadLength(span, ref pos);

					(names[i], keeps[i]) = GetName(span.Slice(pos, nameLength));
					// Only kept columns get their target positions, and a single column may feed
					// several positions of the converted row.
					visibleIndexes[i]    = keeps[i] ? binaryBlockDecoder.GetVisibleIndexes(names[i]) : null;
					primaryKeys[i]       = keeps[i] && string.Equals(names[i], primaryKeyName, StringComparison.Ordinal);

					if (keeps[i])
					{
						keptColumnCount++;
					}

					pos += nameLength;
				}

				var rowCount = checked((int)ReadVarUInt(span, ref pos));

				// This is a cheap plausibility bound on a corrupt count, checked before the count
				// sizes the result list.
				if (rowCount > span.Length)
				{
					throw Damaged($"holds {rowCount:N0} rows in {span.Length:N0} bytes");
				}

				var result = new List<NamedArray>(rowCount);

				for (var row = 0; row < rowCount; row++)
				{
					SparseArray sparseArray = binaryBlockDecoder.CreateRow(
						owner, executionOptions, keptColumnCount);

					object           primaryKeyValue = null;

					for (var i = 0; i < columnCount; i++)
					{
						if (pos >= span.Length)
						{
							throw Damaged("ends inside a row");
						}

						var tag = span[pos++];

						if (tag == ExactOnlineIncrementalImageBinaryFormat.TAG_ABSENT)
						{
							continue;
						}

						// A dropped column's bytes still have to be consumed so that pos lands on
						// the next tag.
						if (!keeps[i])
						{
							Skip(span, ref pos, tag);
							continue;
						}

						var value = ReadValue(span, ref pos, tag);

						// Populate every visible position of the column in the
						// converted row.

						var indexes = visibleIndexes[i];

						if (indexes != null)
						{
							foreach (int c in indexes)
							{
								binaryBlockDecoder.SetValue(owner, executionOptions, sparseArray, c, value);
							}
						}

						// If the key column is absent in a row, primaryKeyValue stays null.
						if (primaryKeys[i])
						{
							primaryKeyValue = value;
						}
					}

					// A pooled array is reused when the pool supplies a ConvertedNamedArray, and
					// Clear removes entries left over from its earlier use.
					var rowToPool =
						pool?.Get(owner, executionOptions) as ConvertedNamedArray
						?? new ConvertedNamedArray();

					rowToPool.Clear();
					rowToPool[primaryKeyName] = primaryKeyValue;
					rowToPool.ConvertedRow = sparseArray;
					result.Add(rowToPool);
				}

				// Every byte must belong to a row, so leftover bytes mean the block is damaged.
				if (pos != span.Length)
				{
					throw Damaged($"has {span.Length - pos:N0} bytes after its rows");
				}

				return result;
			}
		}
	}
}
