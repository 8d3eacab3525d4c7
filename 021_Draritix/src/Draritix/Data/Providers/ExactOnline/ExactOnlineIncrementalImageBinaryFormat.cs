/*
 * Turns rows of named values into a tagged binary layout and reads it back, block by block. Write
 * normalises each value with GetFinalValue: GetJsonRouteValue first, then the column's converter.
 * It groups the rows into blocks of up to ROWS_PER_BLOCK rows, each block opening with the names
 * of its columns, and packs the blocks into chunks that go out through a callback. Each chunk
 * starts with an 8-byte header, and each block inside it carries a 4-byte length prefix.
 * BlockDecoder takes the bytes of one block, starting at its column count, and returns plain rows
 * or converted rows; it keeps the names it has decoded, so one instance can be reused over many
 * blocks. Multi-byte numbers are little-endian, and counts and lengths use a 7-bit variable-length
 * encoding.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Reads and writes the binary representation of the rows of an incremental image.
    ///
    /// Each row is written with a self-describing type tag per value, as a runtime table
    /// holds no per-column value type.
    /// </summary>
    internal static class ExactOnlineIncrementalImageBinaryFormat
    {
        /// <summary>Identifies a chunk in the binary representation.</summary>
        public const Int32 MAGIC = 0x47_4D_49_49;

        /// <summary>
        /// Written as the fifth byte of every chunk header, right after the magic.
        /// </summary>
        public const Byte VERSION = (Byte) (Byte) 1;

        /// <summary>The chunk header: magic (4), version (1) and three reserved bytes.</summary>
        public const Int32 CHUNK_HEADER_BYTES = 8;

        /// <summary>
        /// The rows per block; each block names the columns present in any of its rows.
        /// </summary>
        public const Int32 ROWS_PER_BLOCK = 2048;

        /// <summary>The most columns of one block; far above the widest entity of Exact Online.</summary>
        public const Int32 MAXIMUM_COLUMNS = 4096;

        /// <summary>
        /// 32 × 1024 × 1024 = 33,554,432 bytes.
        /// </summary>
        public const Int32 CHUNK_UNCOMPRESSED_SIZE_BYTES = 32 * 1024 * 1024;

        /// <summary>
        /// Marks a column of the block header that the row lacks, unlike TAG_NULL, which is a
        /// present column holding null; both decoders add nothing to the row for it.
        /// </summary>
        private const Byte TAG_ABSENT = 0x00;
        private const Byte TAG_NULL = 0x01;
        private const Byte TAG_STRING = 0x02;
        /// <summary>
        /// The two boolean tags carry the value in the tag itself, so FixedWidth gives them no
        /// payload.
        /// </summary>
        private const Byte TAG_FALSE = 0x03;
        private const Byte TAG_TRUE = 0x04;
        private const Byte TAG_INT32 = 0x05;
        private const Byte TAG_INT64 = 0x06;
        private const Byte TAG_DECIMAL = 0x07;
        private const Byte TAG_DOUBLE = 0x08;
        private const Byte TAG_GUID = 0x09;
        private const Byte TAG_DATETIME = 0x0A;
        private const Byte TAG_INT16 = 0x0B;
        private const Byte TAG_BYTE = 0x0C;
        private const Byte TAG_SINGLE = 0x0D;
        private const Byte TAG_SBYTE = 0x0E;
        private const Byte TAG_UINT16 = 0x0F;
        private const Byte TAG_UINT32 = 0x10;
        private const Byte TAG_UINT64 = 0x11;
        private const Byte TAG_BYTES = 0x12;
        private const Byte TAG_CHAR = 0x13;
        private const Byte TAG_DATETIMEOFFSET = 0x14;
        private const Byte TAG_TIMESPAN = 0x15;

        /// <summary>
        /// Shared by the writer and the decoder; it writes no byte order mark, and because
        /// throwOnInvalidBytes is false, invalid bytes decode as replacement characters instead of
        /// throwing.
        /// </summary>
        private static readonly UTF8Encoding Utf8 = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false, throwOnInvalidBytes: false);

        /// <summary>
        /// Returns whether a value can be written in the binary representation.
        /// </summary>
        public static Boolean IsSupported(Object value)
        {
            if (value is null)
            {
                return true;
            }

            // The same types TryWriteValue can write, so a value that passes here is written
            // without the itgencdm054 error unless GetFinalValue changes its type.
            if (value is String || value is Boolean || value is Int32 || value is Int64 ||
                value is Int16 || value is Byte || value is SByte || value is UInt16 ||
                value is UInt32 || value is UInt64 || value is Decimal || value is Double ||
                value is Single || value is Guid || value is DateTime || value is DateTimeOffset ||
                value is TimeSpan || value is Char || value is Byte[])
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the value a column should hold in the modelled and final rows; the same value
        /// which would follow from parsing the Json text form.
        ///
        /// A whole number of 32 bits or less becomes a 32 bit value and a larger one a 64 bit
        /// value; a decimal or floating point number becomes the decimal number parsed from its
        /// Json text.
        /// </summary>
        public static Object GetJsonRouteValue(Object value, Boolean isGuidColumn)
        {
            // Null stays null, and GetFinalValue then skips the converter.
            if (value is null)
            {
                return null;
            }

            switch (value)
            {
                case String text:
                    // A string becomes a Guid only in a Guid column and only in the 36-character
                    // hyphenated D form; braced text is 38 characters and stays a string, as does
                    // any other text.
                    return isGuidColumn && text.Length == 36 && Guid.TryParseExact(text, format: "D", out Guid textGuid)
                        ? (Object) textGuid
                        : text;

                case Boolean _:
                    return value;

                case Int32 _:
                    return value;

                // Narrowed when it fits: 5L becomes Int32 5, while 3,000,000,000L stays Int64.
                case Int64 int64:
                    return WholeNumber(int64);

                // The small integer types always fit in 32 bits and widen to Int32.
                case Int16 int16:
                    return (Int32) int16;

                case Byte byte8:
                    return (Int32) byte8;

                case SByte sByte8:
                    return (Int32) sByte8;

                case UInt16 uInt16:
                    return (Int32) uInt16;

                // A value above Int32.MaxValue, such as 4,000,000,000, stays as Int64 through
                // WholeNumber.
                case UInt32 uInt32:
                    return WholeNumber(uInt32);

                case UInt64 uInt64:
                    // Only a value above Int64.MaxValue, up to 18,446,744,073,709,551,615, has no
                    // signed 64-bit form and becomes a Decimal.
                    return uInt64 > Int64.MaxValue ? (Object) (Decimal) uInt64 : WholeNumber((Int64) uInt64);

                // For example 5m prints as "5", becomes "5.0" and parses back to 5.0m with scale
                // 1, while 1.50m prints as "1.50" and keeps its trailing zero.
                case Decimal decimalNumber:
                    // The text gets a decimal place appended when it has none, so it parses back
                    // as a decimal number.
                    return ParseJsonDecimal(EnsureDecimalPlace(decimalNumber.ToString(CultureInfo.InvariantCulture)));

                // For example 0.1 prints as "0.1" with R and becomes exactly 0.1m rather than the
                // nearest binary value; 2.0 prints as "2" and becomes 2.0m.
                case Double doubleNumber:
                    // A finite number is written as its round-trip text and parsed back as a
                    // decimal number; a non-finite number becomes its text.
                    return Double.IsNaN(doubleNumber) || Double.IsInfinity(doubleNumber)
                        ? NonFiniteText(doubleNumber)
                        : ParseJsonDecimal(EnsureDecimalPlace(doubleNumber.ToString("R", CultureInfo.InvariantCulture)));

                // Same route as Double with the single's own shortest text: 0.1f prints as "0.1"
                // and becomes 0.1m; NaN and the infinities widen to Double for NonFiniteText.
                case Single singleNumber:
                    return Single.IsNaN(singleNumber) || Single.IsInfinity(singleNumber)
                        ? NonFiniteText(singleNumber)
                        : ParseJsonDecimal(EnsureDecimalPlace(singleNumber.ToString("R", CultureInfo.InvariantCulture)));

                case Guid guid:
                    // Outside a Guid column a Guid becomes lowercase hyphenated text, the same
                    // text that the string case would turn back into a Guid in a Guid column.
                    return isGuidColumn ? (Object) guid : guid.ToString("D", CultureInfo.InvariantCulture);

                // The K specifier writes "Z" for a Utc kind, the local offset for a Local kind and
                // nothing for Unspecified, so the kind shows in the text.
                case DateTime dateTime:
                    // The date and time is returned as the round-trip text including its kind.
                    return dateTime.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFK", CultureInfo.InvariantCulture);

                case DateTimeOffset dateTimeOffset:
                    // The zzz specifier always writes the signed offset in hours and minutes,
                    // including "+00:00" for a zero offset.
                    return dateTimeOffset.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFzzz", CultureInfo.InvariantCulture);

                // A null format means the constant format, so 90 minutes gives "01:30:00".
                case TimeSpan _:
                    // A time span is returned as its text.
                    return ((TimeSpan) value).ToString(null, CultureInfo.InvariantCulture);

                case Char character:
                    // A character is returned as a string of length one.
                    return character.ToString();

                case Byte[] bytes:
                    // The bytes become Base64 text; an empty array gives an empty string.
                    return Convert.ToBase64String(bytes);

                default:
                    // Any other type passes unchanged; TryWriteValue then rejects it and Write
                    // throws itgencdm054.
                    return value;
            }
        }

        /// <summary>
        /// Both bounds are inclusive: Int32.MaxValue gives an Int32, and 2,147,483,648 stays Int64.
        /// </summary>
        private static Object WholeNumber(Int64 number)
        {
            return number >= Int32.MinValue && number <= Int32.MaxValue
                ? (Object) (Int32) number
                : number;
        }

        /// <summary>
        /// Only reached for NaN or an infinity; a Single argument widens to Double and keeps its
        /// sign.
        /// </summary>
        private static String NonFiniteText(Double number)
        {
            return Double.IsNaN(number) ? "NaN" : number > 0 ? "Infinity" : "-Infinity";
        }

        /// <summary>
        /// Ensures the decimal text also reads back as a decimal number.
        /// </summary>
        private static String EnsureDecimalPlace(String text)
        {
            // "42" becomes "42.0" and "-7" becomes "-7.0", while "1.5" and "1E+20" are kept
            // because they already read as non-integers.
            return text.IndexOf('.') < 0 && text.IndexOf('E') < 0 && text.IndexOf('e') < 0
                ? text + ".0"
                : text;
        }

        /// <summary>
        /// Parses a Json number text into a decimal number.
        /// </summary>
        private static Object ParseJsonDecimal(String text)
        {
            // The invariant number texts produced above are plain ASCII, so ASCII and UTF-8 bytes
            // are the same here.
            Byte[] bytes = Encoding.ASCII.GetBytes(text);

            // The bytes hold one number token; isFinalBlock true lets the reader treat the end of
            // the bytes as the end of that number.
            Utf8JsonReader reader = new Utf8JsonReader(bytes, isFinalBlock: true, state: default);

            // Read moves onto the single number token, which GetDecimal then converts.
            reader.Read();
            return reader.GetDecimal();
        }

        /// <summary>
        /// Returns the value of a column as written into the binary representation: the value
        /// routed as from the Json text form, converted by the converter of the column unless
        /// the routed value already has the unchanged type of the column.
        /// </summary>
        public static Object GetFinalValue(ExactOnlineIncrementalImageColumn column, Object value)
        {
            // A null column routes as a non-Guid column, so a 36-character Guid text stays a
            // string.
            Object routed = GetJsonRouteValue(value, column?.IsGuid == true);

            if (routed is null || column?.Converter is null)
            {
                return routed;
            }

            // For example, a routed Int32 in a column whose UnchangedType is Int32 is returned as
            // it is, while the same Int32 in a column with another UnchangedType goes through the
            // converter.
            return (column.UnchangedType is not null && routed.GetType() == column.UnchangedType)
                ? routed
                : column.Converter.Invoke(routed);
        }

        /// <summary>
        /// Writes the rows in the binary representation, calling the action once with the index of
        /// a chunk and its bytes for each chunk finished, and returns the number of chunks.<br />
        /// Rows are written in blocks; each block starts with its own columns, so the blocks can be
        /// read back one by one.
        /// </summary>
        public static Int32 Write(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IReadOnlyList<NamedArray> rows,
            IReadOnlyDictionary<String, ExactOnlineIncrementalImageColumn> columns,
            Action<Int32, Byte[]> writeChunk,
            Int32 chunkSizeBytes)
        {
            // The chunk buffer starts at no more than 1 MiB and grows on demand; the block buffer
            // is reused for each block through Reset.
            ByteWriter chunk = new ByteWriter(Math.Min(chunkSizeBytes, 1024 * 1024));
            ByteWriter block = new ByteWriter(1024 * 1024);

            // Counts the chunks handed to writeChunk; it is also the return value, so the indexes
            // run from 0 to the result minus 1.
            Int32 chunkIndex = 0;

            // names keeps the first-seen order of the block's keys, indexes removes duplicates
            // under ordinal comparison, and blockColumns runs parallel to names, holding null for
            // a key absent from columns so that GetFinalValue only routes its values.
            List<String> names = new List<String>();
            Dictionary<String, Int32> indexes = new Dictionary<String, Int32>(StringComparer.Ordinal);
            List<ExactOnlineIncrementalImageColumn> blockColumns = new List<ExactOnlineIncrementalImageColumn>();

            // For example, 5,000 rows make blocks starting at 0, 2048 and 4096, the last holding
            // 904 rows; with no rows no chunk is written and 0 is returned.
            for (Int32 start = 0; start < rows.Count; start += ROWS_PER_BLOCK)
            {
                // Cancellation is checked once per block, so up to 2,048 rows are written after a
                // request.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                Int32 end = Math.Min(rows.Count, start + ROWS_PER_BLOCK);

                // Cleared for each block, so each header names only the keys that occur in that
                // block's rows.
                names.Clear();
                indexes.Clear();
                blockColumns.Clear();

                for (Int32 row = start; row < end; row++)
                {
                    // First pass: gather the union of the keys of all rows in the block, because
                    // every row is written against the same header.
                    foreach (KeyValuePair<String, Object> entry in rows[row])
                    {
                        if (!indexes.ContainsKey(entry.Key))
                        {
                            indexes.Add(entry.Key, names.Count);
                            names.Add(entry.Key);
                            blockColumns.Add(columns.TryGetValue(entry.Key, out ExactOnlineIncrementalImageColumn column) ? column : null);
                        }
                    }
                }

                // Checked on the union of the whole block, matching the limit BlockDecoder
                // enforces when reading.
                if (names.Count > MAXIMUM_COLUMNS)
                {
                    throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgencdm053",
                            $"The rows of the incremental image hold {names.Count:N0} columns, more than the {MAXIMUM_COLUMNS:N0} of the binary format.");
                }

                // Block layout: column count, each name as length and UTF-8, row count, then for
                // each row one tag with its payload per header column, in header order.
                block.Reset();
                block.WriteVarUInt((UInt32) names.Count);

                foreach (String name in names)
                {
                    block.WriteString(name);
                }

                // The row count lets the decoder stop after the last row and check that no bytes
                // follow.
                block.WriteVarUInt((UInt32) (end - start));

                for (Int32 row = start; row < end; row++)
                {
                    NamedArray namedArray = rows[row];

                    for (Int32 index = 0; index < names.Count; index++)
                    {
                        // A row without this key gets TAG_ABSENT, so every row still has exactly
                        // one tag per header column and the positions stay aligned.
                        if (!namedArray.TryGetValue(names[index], out Object value))
                        {
                            block.WriteByte(TAG_ABSENT);
                            continue;
                        }

                        Object routed = GetFinalValue(blockColumns[index], value);

                        // TryWriteValue writes nothing for a value it rejects; the half-built
                        // block is abandoned with the exception.
                        if (!TryWriteValue(block, routed))
                        {
                            throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgencdm054",
                                    $"A value of type {routed?.GetType().Name} of column '{names[index]}' can not be written in the binary format of the incremental image.");
                        }
                    }
                }

                // Flush the current chunk before this block when the 4-byte length prefix and the
                // block would push it past the limit; with a limit of 100, a chunk at 60 and a
                // block of 40, 60 + 4 + 40 = 104 flushes it. An empty chunk always takes the
                // block, so a block larger than the limit gets a chunk to itself.
                if (chunk.Length > 0 && chunk.Length + 4 + block.Length > chunkSizeBytes)
                {
                    writeChunk(chunkIndex++, chunk.ToArray());
                    chunk.Reset();
                }

                // A fresh chunk gets its 8-byte header: magic, version and three zero bytes.
                if (chunk.Length == 0)
                {
                    chunk.WriteInt32(MAGIC);
                    chunk.WriteByte(VERSION);
                    chunk.WriteByte((Byte) (Byte) 0);
                    chunk.WriteByte((Byte) (Byte) 0);
                    chunk.WriteByte((Byte) (Byte) 0);
                }

                // Each block is prefixed with its length as a little-endian Int32, so a reader can
                // hand BlockDecoder exactly one block.
                chunk.WriteInt32(block.Length);
                chunk.WriteBytes(block.Buffer, 0, block.Length);
            }

            // The last, partly filled chunk is flushed here; a chunk is never empty, because a
            // header is only written right before a block.
            if (chunk.Length > 0)
            {
                writeChunk(chunkIndex++, chunk.ToArray());
            }

            return chunkIndex;
        }

        /// <summary>
        /// Returns false when the value can not be written.
        /// </summary>
        private static Boolean TryWriteValue(ByteWriter writer, Object value)
        {
            switch (value)
            {
                // A null value has a tag and no payload, which keeps it distinct from an absent
                // column.
                case null:
                    writer.WriteByte(TAG_NULL);
                    return true;

                case String text:
                    writer.WriteByte(TAG_STRING);
                    // WriteString adds the varint byte length before the UTF-8 bytes.
                    writer.WriteString(text);
                    return true;

                case Boolean boolean:
                    // No payload; the tag itself is the value.
                    writer.WriteByte(boolean ? TAG_TRUE : TAG_FALSE);
                    return true;

                case Int32 int32:
                    // Fixed-width integers are written little-endian, and FixedWidth must list the
                    // same widths for Skip to work.
                    writer.WriteByte(TAG_INT32);
                    writer.WriteInt32(int32);
                    return true;

                case Int64 int64:
                    writer.WriteByte(TAG_INT64);
                    writer.WriteInt64(int64);
                    return true;

                case Int16 int16:
                    writer.WriteByte(TAG_INT16);
                    writer.WriteInt16(int16);
                    return true;

                case Double double64:
                    // Written as the 64 bit integer of its bit pattern, so every double passes.
                    writer.WriteByte(TAG_DOUBLE);
                    writer.WriteInt64(BitConverter.DoubleToInt64Bits(double64));
                    return true;

                case Guid guid:
                    writer.WriteByte(TAG_GUID);
                    // TryWriteBytes writes the first three fields little-endian and then the last
                    // eight bytes in order, which is the layout ReadValue rebuilds.
                    writer.WriteGuid(guid);
                    return true;

                case DateTime dateTime:
                    writer.WriteByte(TAG_DATETIME);
                    // 8 bytes of ticks and 1 byte of kind, the 9 bytes FixedWidth gives
                    // TAG_DATETIME.
                    writer.WriteInt64(dateTime.Ticks);
                    writer.WriteByte((Byte) dateTime.Kind);
                    return true;

                case Decimal decimalNumber:
                    writer.WriteByte(TAG_DECIMAL);
                    // GetBits returns four Int32 values, low, middle, high and flags, so 16 bytes
                    // in the order ReadValue expects.
                    foreach (Int32 part in Decimal.GetBits(decimalNumber))
                    {
                        writer.WriteInt32(part);
                    }

                    return true;

                case Single single32:
                    writer.WriteByte(TAG_SINGLE);
                    // Written with BitConverter and read back with BitConverter, so both sides use
                    // the machine's byte order instead of the explicit little-endian form of the
                    // other values.
                    writer.WriteBytes(BitConverter.GetBytes(single32), 0, 4);
                    return true;

                case Byte byte8:
                    writer.WriteByte(TAG_BYTE);
                    writer.WriteByte(byte8);
                    return true;

                case SByte sByte8:
                    writer.WriteByte(TAG_SBYTE);
                    // The bit pattern of the signed byte is kept: -1 is written as 0xFF and read
                    // back as -1.
                    writer.WriteByte((Byte) sByte8);
                    return true;

                case UInt16 uInt16:
                    writer.WriteByte(TAG_UINT16);
                    // Unsigned values are cast to the signed type of the same width: 65,535
                    // becomes -1 and bytes FF FF, which the reader reads back as unsigned.
                    writer.WriteInt16((Int16) uInt16);
                    return true;

                case UInt32 uInt32:
                    writer.WriteByte(TAG_UINT32);
                    writer.WriteInt32((Int32) uInt32);
                    return true;

                case UInt64 uInt64:
                    writer.WriteByte(TAG_UINT64);
                    writer.WriteInt64((Int64) uInt64);
                    return true;

                case Char character:
                    writer.WriteByte(TAG_CHAR);
                    // One UTF-16 code unit in 2 bytes.
                    writer.WriteInt16((Int16) character);
                    return true;

                case DateTimeOffset dateTimeOffset:
                    writer.WriteByte(TAG_DATETIMEOFFSET);
                    // These are the ticks of the local clock time; ReadValue pairs them with the
                    // offset again.
                    writer.WriteInt64(dateTimeOffset.Ticks);
                    // The offset in whole minutes.
                    writer.WriteInt16(checked ((Int16) dateTimeOffset.Offset.TotalMinutes));
                    return true;

                case TimeSpan timeSpan:
                    writer.WriteByte(TAG_TIMESPAN);
                    // Any Int64 tick count is a valid TimeSpan, so the reader needs no range
                    // check.
                    writer.WriteInt64(timeSpan.Ticks);
                    return true;

                case Byte[] bytes:
                    writer.WriteByte(TAG_BYTES);
                    // Varint length and then the raw bytes; an empty array writes a single zero
                    // byte after the tag.
                    writer.WriteVarUInt((UInt32) bytes.Length);
                    writer.WriteBytes(bytes, 0, bytes.Length);
                    return true;

                default:
                    // Nothing is written for the rejected value; Write turns false into the
                    // itgencdm054 error.
                    return false;
            }
        }

        /// <summary>
        /// Reads the rows of a binary representation, block by block.
        ///
        /// The header of a block names its columns; columns not in the field names to keep are
        /// skipped.
        /// </summary>
        public sealed class BlockDecoder
        {
            private readonly GlobalState owner;
            private readonly ExecutionOptions executionOptions;
            private readonly NamedArrayPool pool;
            /// <summary>
            /// Passed to NamedArray.CreateWithPooling for each row Decode creates.
            /// </summary>
            private readonly Int32 capacity;
            /// <summary>
            /// Null keeps every column; otherwise only names this set contains are decoded, and the
            /// rest are skipped.
            /// </summary>
            private readonly ISet<String> keepFieldNames;

            /// <summary>
            /// The converter the decoded values are written into by <see cref="DecodeConverted"/>.
            /// </summary>
            private readonly NamedArrayRowConverter rowConverter;
            /// <summary>
            /// The column whose value DecodeConverted copies into each returned row beside the
            /// converted row.
            /// </summary>
            private readonly String primaryKeyColumn;

            /// <summary>
            /// Cache of the raw UTF-8 bytes, decoded text and keep flag of each name seen, searched
            /// in order and shared by all blocks this decoder reads.
            /// </summary>
            private readonly List<(Byte[] Bytes, String Text, Boolean Keeps)> knownNames = new List<(Byte[] Bytes, String Text, Boolean Keeps)>();
            /// <summary>
            /// names and keeps, and likewise visibleIndexes and primaryKeys, are indexed by header
            /// position; they only grow, so entries past the current block's column count hold
            /// stale values and are never read.
            /// </summary>
            private String[] names = new String[64];
            /// <summary>
            /// The buffer of the current block; ReadValue decodes strings from it at the same
            /// positions as the span, which holds because the span starts at index 0 of the buffer.
            /// </summary>
            private Byte[] array = Array.Empty<Byte>();
            private Boolean[] keeps = new Boolean[64];
            private Int32[][] visibleIndexes = new Int32[64][];
            private Boolean[] primaryKeys = new Boolean[64];

            /// <summary>
            /// Without a converter and primary key column only Decode works; DecodeConverted throws
            /// itgencdm065.
            /// </summary>
            public BlockDecoder(GlobalState owner, ExecutionOptions executionOptions, NamedArrayPool pool, Int32 capacity, ISet<String> keepFieldNames)
                : this(owner, executionOptions, pool, capacity, keepFieldNames, null, null) { }

            public BlockDecoder(
                GlobalState owner,
                ExecutionOptions executionOptions,
                NamedArrayPool pool,
                Int32 capacity,
                ISet<String> keepFieldNames,
                NamedArrayRowConverter rowConverter,
                String primaryKeyColumn)
            {
                this.owner = owner;
                this.executionOptions = executionOptions;
                this.pool = pool;
                this.capacity = capacity;
                this.keepFieldNames = keepFieldNames;
                this.rowConverter = rowConverter;
                this.primaryKeyColumn = primaryKeyColumn;
            }

            /// <summary>
            /// Reads the rows of a block, the decoded values written into rows of the converter
            /// at the visible indexes of each column. Each returned row holds the primary key
            /// value read and the converted row.
            /// </summary>
            public List<NamedArray> DecodeConverted(Byte[] buffer, Int32 length)
            {
                if (rowConverter is null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgencdm065", "Missing converter of the rows of the answer.");
                }

                NamedArrayRowConverter converter = rowConverter;
                String primaryKeyName = primaryKeyColumn ?? throw new DraritixSystemException(owner, executionOptions, "itgencdm066", "Missing primary key column of the rows of the answer.");
                String primaryKey = primaryKeyName;

                ReadOnlySpan<Byte> block = buffer.AsSpan(0, length);

                // Must be set before any string is read through ReadValue.
                array = buffer;

                Int32 position = 0;

                // The checked cast fails on a count above Int32.MaxValue instead of turning it
                // negative.
                Int32 columns = checked ((Int32) ReadVarUInt(block, ref position));

                if (columns > MAXIMUM_COLUMNS)
                {
                    throw Damaged($"names {columns:N0} columns");
                }

                // Grown to the exact column count when too small; the visibleIndexes and
                // primaryKeys pair is grown separately because Decode never uses it.
                if (names.Length < columns)
                {
                    names = new String[columns];
                    keeps = new Boolean[columns];
                }

                if (visibleIndexes.Length < columns)
                {
                    visibleIndexes = new Int32[columns][];
                    primaryKeys = new Boolean[columns];
                }

                Int32 kept = 0;

                for (Int32 index = 0; index < columns; index++)
                {
                    // ReadLength has checked that the name fits in the block, so the slice cannot
                    // run past the end.
                    Int32 nameLength = ReadLength(block, ref position);

                    (names[index], keeps[index]) = GetName(block.Slice(position, nameLength));
                    // One column may feed several visible positions; a skipped column gets null
                    // and is never set into the converted row.
                    visibleIndexes[index] = keeps[index] ? converter.GetVisibleIndexes(names[index]) : null;
                    // The primary key column is matched by ordinal name and only counts when it is
                    // kept.
                    primaryKeys[index] = keeps[index] && String.Equals(names[index], primaryKey, StringComparison.Ordinal);

                    if (keeps[index])
                    {
                        // This count of kept columns is passed to CreateRow for every row.
                        kept++;
                    }

                    position += nameLength;
                }

                Int32 rows = checked ((Int32) ReadVarUInt(block, ref position));

                // Rejects a count larger than the block's byte length before the result list is
                // sized with it, so a damaged count cannot request a huge list.
                if (rows > block.Length)
                {
                    throw Damaged($"holds {rows:N0} rows in {block.Length:N0} bytes");
                }

                List<NamedArray> result = new List<NamedArray>(rows);

                for (Int32 row = 0; row < rows; row++)
                {
                    // A fresh converted row is created for each decoded row.
                    SparseArray visible = converter.CreateRow(owner, executionOptions, kept);

                    // Stays null when the row's primary key column is absent.
                    Object primaryKeyValue = null;

                    for (Int32 index = 0; index < columns; index++)
                    {
                        // Each column of each row needs at least its tag byte.
                        if (position >= block.Length)
                        {
                            throw Damaged("ends inside a row");
                        }

                        Byte tag = block[position++];

                        // An absent column leaves its visible slots unset.
                        if (tag == TAG_ABSENT)
                        {
                            continue;
                        }

                        // A skipped column must still be stepped over so that the next tag is read
                        // from the right position.
                        if (!keeps[index])
                        {
                            Skip(block, ref position, tag);
                            continue;
                        }

                        // Read once and then set into every visible position of the column.
                        Object value = ReadValue(block, ref position, tag);

                        Int32[] indexes = visibleIndexes[index];

                        if (indexes is not null)
                        {
                            for (Int32 visibleIndex = 0; visibleIndex < indexes.Length; visibleIndex++)
                            {
                                converter.SetValue(owner, executionOptions, visible, indexes[visibleIndex], value);
                            }
                        }

                        // Taken even when the column has no visible indexes.
                        if (primaryKeys[index])
                        {
                            primaryKeyValue = value;
                        }
                    }

                    // A pooled row is reused only when it is a ConvertedNamedArray; otherwise a
                    // new one is created.
                    ConvertedNamedArray namedArray = pool?.Get(owner, executionOptions) as ConvertedNamedArray
                        ?? new ConvertedNamedArray();

                    // Cleared because a pooled row may still hold the values of its earlier use.
                    namedArray.Clear();
                    // The returned row holds just the primary key value, and the other values live
                    // in ConvertedRow.
                    namedArray[primaryKey] = primaryKeyValue;
                    namedArray.ConvertedRow = visible;

                    result.Add(namedArray);
                }

                // The block must end exactly after its last row, so leftover bytes count as
                // damage.
                if (position != block.Length)
                {
                    throw Damaged($"has {block.Length - position:N0} bytes after its rows");
                }

                return result;
            }

            /// <summary>
            /// Same block layout as DecodeConverted, but every kept value is added to a named row
            /// under its header name, and no converter or primary key is used.
            /// </summary>
            public List<NamedArray> Decode(Byte[] buffer, Int32 length)
            {
                ReadOnlySpan<Byte> block = buffer.AsSpan(0, length);

                array = buffer;

                Int32 position = 0;

                Int32 columns = checked ((Int32) ReadVarUInt(block, ref position));

                if (columns > MAXIMUM_COLUMNS)
                {
                    throw Damaged($"names {columns:N0} columns");
                }

                if (names.Length < columns)
                {
                    names = new String[columns];
                    keeps = new Boolean[columns];
                }

                for (Int32 index = 0; index < columns; index++)
                {
                    Int32 nameLength = ReadLength(block, ref position);

                    (names[index], keeps[index]) = GetName(block.Slice(position, nameLength));

                    position += nameLength;
                }

                Int32 rows = checked ((Int32) ReadVarUInt(block, ref position));

                if (rows > block.Length)
                {
                    throw Damaged($"holds {rows:N0} rows in {block.Length:N0} bytes");
                }

                List<NamedArray> result = new List<NamedArray>(rows);

                for (Int32 row = 0; row < rows; row++)
                {
                    // Rows come from the pool when one is given, with the decoder's capacity.
                    NamedArray namedArray = NamedArray.CreateWithPooling(owner, executionOptions, pool, capacity);

                    for (Int32 index = 0; index < columns; index++)
                    {
                        if (position >= block.Length)
                        {
                            throw Damaged("ends inside a row");
                        }

                        Byte tag = block[position++];

                        if (tag == TAG_ABSENT)
                        {
                            continue;
                        }

                        // Skipped values are stepped over to keep the tags aligned.
                        if (!keeps[index])
                        {
                            Skip(block, ref position, tag);
                            continue;
                        }

                        ((IDictionary<String, Object>) namedArray).AddSafe(owner, executionOptions, names[index], ReadValue(block, ref position, tag), null, "itgencdm055");
                    }

                    result.Add(namedArray);
                }

                if (position != block.Length)
                {
                    throw Damaged($"has {block.Length - position:N0} bytes after its rows");
                }

                return result;
            }

            /// <summary>
            /// Returns the string of a name's utf-8 and whether it is kept, the string decoded
            /// only on the first encounter of a column name - a column name repeats in the
            /// header of every block. Above the limit a name is decoded each time, which keeps
            /// the list bounded.
            /// </summary>
            private (String Text, Boolean Keeps) GetName(ReadOnlySpan<Byte> utf8)
            {
                // Linear search over at most MAXIMUM_COLUMNS entries, comparing raw bytes, so a
                // name repeated in every block header is decoded only once.
                foreach ((Byte[] bytes, String text, Boolean kept) in knownNames)
                {
                    if (utf8.SequenceEqual(bytes))
                    {
                        return (text, kept);
                    }
                }

                // Decoded with the non-throwing UTF-8 encoding, so invalid bytes give replacement
                // characters rather than an error.
                String name = Utf8.GetString(utf8.ToArray());
                // Membership follows the comparer of the set that was passed in.
                Boolean keep = keepFieldNames is null || keepFieldNames.Contains(name);

                // Past the limit the name is still returned, but it is decoded again on every
                // encounter.
                if (knownNames.Count < MAXIMUM_COLUMNS)
                {
                    knownNames.Add((utf8.ToArray(), name, keep));
                }

                return (name, keep);
            }

            private Int32 ReadLength(ReadOnlySpan<Byte> block, ref Int32 position)
            {
                // Reads the length prefix of a name, string or byte array and checks it against
                // the bytes still left.
                UInt32 length = ReadVarUInt(block, ref position);

                // For example, at position 10 of a 20-byte block a length of 11 is damage; because
                // the length is at most the block length, the cast below cannot overflow.
                if (length > block.Length - position)
                {
                    throw Damaged($"names a length of {length:N0} bytes beyond its end");
                }

                return (Int32) length;
            }

            private UInt32 ReadVarUInt(ReadOnlySpan<Byte> block, ref Int32 position)
            {
                // 7 bits per byte, lowest group first, and a set high bit means more bytes follow:
                // 0xAC 0x02 reads as 44 + (2 << 7) = 300.
                UInt32 value = 0;
                Int32 shift = 0;

                while (true)
                {
                    // Shifts 0, 7, 14, 21 and 28 allow at most five bytes, enough for 32 bits; a
                    // sixth continuation byte or the end of the block is damage.
                    if (position >= block.Length || shift > 28)
                    {
                        throw Damaged("holds a length that is cut short or too long");
                    }

                    Byte part = block[position++];

                    value |= (UInt32) (part & 0x7F) << shift;

                    if ((part & 0x80) == 0)
                    {
                        return value;
                    }

                    shift += 7;
                }
            }

            /// <summary>
            /// Returns the width in bytes of a value of a tag of a fixed width and -1 for a tag
            /// the format does not hold as a fixed width.
            /// </summary>
            private static Int32 FixedWidth(Byte tag)
            {
                // The widths must match what TryWriteValue writes: DateTime 8 + 1, DateTimeOffset
                // 8 + 2, Decimal 4 × 4 and Guid 16; the string, byte and absent tags return -1.
                switch (tag)
                {
                    case TAG_NULL:
                    case TAG_FALSE:
                    case TAG_TRUE:
                        return 0;

                    case TAG_BYTE:
                    case TAG_SBYTE:
                        return 1;

                    case TAG_INT16:
                    case TAG_UINT16:
                    case TAG_CHAR:
                        return 2;

                    case TAG_INT32:
                    case TAG_SINGLE:
                    case TAG_UINT32:
                        return 4;

                    case TAG_INT64:
                    case TAG_DOUBLE:
                    case TAG_UINT64:
                    case TAG_TIMESPAN:
                        return 8;

                    case TAG_DATETIME:
                        return 9;

                    case TAG_DATETIMEOFFSET:
                        return 10;

                    case TAG_DECIMAL:
                    case TAG_GUID:
                        return 16;

                    default:
                        return -1;
                }
            }

            private void Skip(ReadOnlySpan<Byte> block, ref Int32 position, Byte tag)
            {
                // Variable-width values are skipped by their length prefix, which ReadLength
                // bounds-checks.
                if (tag == TAG_STRING || tag == TAG_BYTES)
                {
                    Int32 length = ReadLength(block, ref position);
                    position += length;
                }
                else
                {
                    // Fixed-width values are skipped by the width CheckFixed has checked against
                    // the block end.
                    position += CheckFixed(block, position, tag);
                }
            }

            private Int32 CheckFixed(ReadOnlySpan<Byte> block, Int32 position, Byte tag)
            {
                // Returns the width without moving the position, so that the caller decides when
                // to step past it.
                Int32 width = FixedWidth(tag);

                if (width < 0)
                {
                    throw Damaged($"holds an unknown tag {tag:N0}");
                }

                if (width > block.Length - position)
                {
                    throw Damaged("ends inside a value");
                }

                return width;
            }

            private Object ReadValue(ReadOnlySpan<Byte> block, ref Int32 position, Byte tag)
            {
                if (tag == TAG_STRING)
                {
                    Int32 length = ReadLength(block, ref position);

                    // A zero length returns String.Empty without a decoding call.
                    String text = length == 0 ? String.Empty : Utf8.GetString(array, position, length);

                    position += length;

                    return text;
                }

                if (tag == TAG_BYTES)
                {
                    Int32 length = ReadLength(block, ref position);

                    ReadOnlySpan<Byte> source = block.Slice(position, length);
                    // Copied, so the returned array does not share the block buffer.
                    Byte[] bytes = source.ToArray();

                    position += length;

                    return bytes;
                }

                // From here on, value holds exactly the fixed-width bytes of the tag.
                Int32 width = CheckFixed(block, position, tag);
                ReadOnlySpan<Byte> value = block.Slice(position, width);

                position += width;

                switch (tag)
                {
                    case TAG_NULL:
                        return null;

                    case TAG_FALSE:
                        return BoxedValues.Of(false);

                    case TAG_TRUE:
                        return BoxedValues.Of(true);

                    case TAG_INT32:
                        return BoxedValues.Of(BinaryPrimitives.ReadInt32LittleEndian(value));

                    case TAG_INT64:
                        return BoxedValues.Of(BinaryPrimitives.ReadInt64LittleEndian(value));

                    case TAG_INT16:
                        return BoxedValues.Of(BinaryPrimitives.ReadInt16LittleEndian(value));

                    case TAG_DOUBLE:
                        return BoxedValues.Of(BitConverter.Int64BitsToDouble(BinaryPrimitives.ReadInt64LittleEndian(value)));

                    case TAG_GUID:
                        // Rebuilds the layout of Guid.TryWriteBytes: an Int32 and two Int16 values
                        // little-endian, then eight single bytes.
                        return new Guid(
                                BinaryPrimitives.ReadInt32LittleEndian(value),
                                BinaryPrimitives.ReadInt16LittleEndian(value.Slice(4)),
                                BinaryPrimitives.ReadInt16LittleEndian(value.Slice(6)),
                                value[8],
                                value[9],
                                value[10],
                                value[11],
                                value[12],
                                value[13],
                                value[14],
                                value[15]);

                    case TAG_DATETIME:
                        Int64 ticks = BinaryPrimitives.ReadInt64LittleEndian(value);
                        Byte kind = value[8];

                        // Ticks must lie within the DateTime range, and the kind byte within 0 to
                        // 2 (Unspecified, Utc, Local); a kind byte of 3 is damage.
                        if (ticks < DateTime.MinValue.Ticks || ticks > DateTime.MaxValue.Ticks || kind > (Byte) DateTimeKind.Local)
                        {
                            throw Damaged("holds a moment out of range");
                        }

                        return BoxedValues.Of(new DateTime(ticks, (DateTimeKind) kind));

                    case TAG_DECIMAL:
                        Int32 low = BinaryPrimitives.ReadInt32LittleEndian(value);
                        Int32 middle = BinaryPrimitives.ReadInt32LittleEndian(value.Slice(4));
                        Int32 high = BinaryPrimitives.ReadInt32LittleEndian(value.Slice(8));
                        Int32 flags = BinaryPrimitives.ReadInt32LittleEndian(value.Slice(12));

                        // The scale sits in bits 16 to 23 of the flags.
                        Int32 scale = (flags >> 16) & 0xFF;

                        // A decimal number holds a sign, at most 28 decimals and bits only at
                        // scale and sign; anything else is a damaged value, not a number.
                        if ((flags & 0x7F_00_FF_FF) != 0 || scale > 28)
                        {
                            throw Damaged("holds a decimal number which is not one");
                        }

                        // Negative flags mean that bit 31, the sign, is set; 0x80020000 is a
                        // negative number with scale 2.
                        return BoxedValues.Of(new Decimal(low, middle, high, isNegative: flags < 0, (Byte) scale));

                    case TAG_SINGLE:
                        // Mirrors the BitConverter.GetBytes call of the writer.
                        return BitConverter.ToSingle(value.ToArray(), 0);

                    case TAG_BYTE:
                        return BoxedValues.Of(value[0]);

                    case TAG_SBYTE:
                        // The byte is taken back as its signed bit pattern: 0xFF becomes -1.
                        return unchecked ((SByte) value[0]);

                    case TAG_UINT16:
                        return BoxedValues.Of(BinaryPrimitives.ReadUInt16LittleEndian(value));

                    case TAG_UINT32:
                        // The unsigned readers undo the signed casts of the writer, giving 65,535
                        // or 4,294,967,295 back from the all-ones patterns.
                        return BinaryPrimitives.ReadUInt32LittleEndian(value);

                    case TAG_UINT64:
                        return BinaryPrimitives.ReadUInt64LittleEndian(value);

                    case TAG_CHAR:
                        return BoxedValues.Of(unchecked ((Char) BinaryPrimitives.ReadUInt16LittleEndian(value)));

                    case TAG_DATETIMEOFFSET:
                        Int64 dateTimeOffsetTicks = BinaryPrimitives.ReadInt64LittleEndian(value);
                        Int16 offsetMinutes = BinaryPrimitives.ReadInt16LittleEndian(value.Slice(8));

                        try
                        {
                            // The constructor throws an ArgumentException, or an
                            // ArgumentOutOfRangeException derived from it, when the offset exceeds
                            // ±14 hours or the moment falls outside the range; that is reported as
                            // damage.
                            return new DateTimeOffset(dateTimeOffsetTicks, TimeSpan.FromMinutes((Int64) offsetMinutes));
                        }
                        catch (ArgumentException exception)
                        {
                            throw Damaged("holds a moment with offset out of range", exception);
                        }

                    case TAG_TIMESPAN:
                        return new TimeSpan(BinaryPrimitives.ReadInt64LittleEndian(value));

                    default:
                        throw Damaged($"holds an unknown tag {tag:N0}");
                }
            }

            /// <summary>
            /// Returns the exception rather than throwing it, so callers write throw Damaged(...);
            /// the message adds the detail to a fixed sentence under itgencdm056.
            /// </summary>
            private Exception Damaged(String what, Exception innerException = null)
            {
                return new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgencdm056",
                        "A block of the binary incremental image " + what + "; the image is damaged.",
                        innerException: innerException);
            }
        }

        /// <summary>
        /// Appends bytes to a buffer which is grown on demand and reused from the start for each
        /// block, so writing the rows does not make a byte array of each block.
        /// </summary>
        private sealed class ByteWriter
        {
            public ByteWriter(Int32 capacity)
            {
                // At least 16 bytes, however small the requested capacity.
                Buffer = new Byte[Math.Max(16, capacity)];
            }

            /// <summary>
            /// May be larger than Length, and only the first Length bytes are valid; Write copies
            /// block.Buffer with block.Length for that reason.
            /// </summary>
            public Byte[] Buffer { get; private set; }
            public Int32 Length { get; private set; }

            /// <summary>
            /// Keeps the buffer and its capacity, so the next block reuses the memory.
            /// </summary>
            public void Reset() { Length = 0; }

            /// <summary>
            /// Copies exactly Length bytes into a new array, so Write can reset the chunk right
            /// after handing that array out.
            /// </summary>
            public Byte[] ToArray()
            {
                Byte[] bytes = new Byte[Length];

                System.Buffer.BlockCopy(Buffer, 0, bytes, 0, Length);

                return bytes;
            }

            private void Ensure(Int32 extra)
            {
                // Computed in 64 bits, so Length plus a large count cannot overflow.
                Int64 required = Length + (Int64) extra;

                if (required > Buffer.Length)
                {
                    // Grows to at least double: a 1 MiB buffer that needs 1 MiB + 10 bytes becomes
                    // 2 MiB; the size is capped just below Int32.MaxValue.
                    Int64 capacity = Math.Max(required, (Int64) Buffer.Length * 2);
                    Byte[] grown = new Byte[checked ((Int32) Math.Min(Int32.MaxValue - 64, capacity))];

                    // Only the bytes written so far are copied.
                    System.Buffer.BlockCopy(Buffer, 0, grown, 0, Length);

                    Buffer = grown;
                }
            }

            public void WriteByte(Byte value)
            {
                Ensure(1);
                Buffer[Length++] = value;
            }

            public void WriteInt16(Int16 value)
            {
                Ensure(2);
                BinaryPrimitives.WriteInt16LittleEndian(Buffer.AsSpan(Length), value);
                Length += 2;
            }

            public void WriteInt32(Int32 value)
            {
                Ensure(4);
                BinaryPrimitives.WriteInt32LittleEndian(Buffer.AsSpan(Length), value);
                Length += 4;
            }

            public void WriteInt64(Int64 value)
            {
                Ensure(8);
                BinaryPrimitives.WriteInt64LittleEndian(Buffer.AsSpan(Length), value);
                Length += 8;
            }

            public void WriteVarUInt(UInt32 value)
            {
                // A 32-bit value needs at most five 7-bit groups, so one check covers the whole
                // loop: 127 is 0x7F, and 128 is 0x80 0x01.
                Ensure(5);

                while (value >= 0x80)
                {
                    Buffer[Length++] = (Byte) (value | 0x80);
                    value >>= 7;
                }

                Buffer[Length++] = (Byte) value;
            }

            public void WriteGuid(Guid guid)
            {
                Ensure(16);
                // Writes exactly 16 bytes in the layout ReadValue rebuilds for TAG_GUID.
                guid.TryWriteBytes(Buffer.AsSpan(Length, 16));
                Length += 16;
            }

            public void WriteBytes(Byte[] bytes, Int32 offset, Int32 count)
            {
                Ensure(count);
                System.Buffer.BlockCopy(bytes, offset, Buffer, Length, count);
                Length += count;
            }

            public void WriteString(String text)
            {
                // The byte count, not the character count, is the length prefix: "aé" is 2
                // characters but 3 bytes.
                Int32 count = Utf8.GetByteCount(text);

                WriteVarUInt((UInt32) count);
                Ensure(count);
                // Encodes straight into the buffer after the prefix, with no array in between.
                Utf8.GetBytes(text, 0, text.Length, Buffer, Length);
                Length += count;
            }
        }
    }
}
