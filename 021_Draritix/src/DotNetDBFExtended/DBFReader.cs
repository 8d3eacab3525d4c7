using Draritix.Basics;

using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace DotNetDBFExtended
{
    /// <summary>
    /// The values the header read from the file.
    /// </summary>
    public partial class DBFHeader
    {
        /// <summary>
        /// Number of records, deleted ones included, as the header states.
        /// </summary>
        public int NumberOfRecords => numberOfRecords;

        /// <summary>
        /// Offset of the first record as the header states; a Visual FoxPro table puts its 263-byte
        /// database container link between the field list and the first record.
        /// </summary>
        public short StoredHeaderLength => headerLength;

        /// <summary>
        /// Length of one record, the deletion flag included, as the header states.
        /// </summary>
        public short StoredRecordLength => recordLength;

        /// <summary>
        /// The field descriptors in record order.
        /// </summary>
        public DBFField[] Fields => fieldArray;
    }

    /// <summary>
    /// Reads the records of a dBASE or Visual FoxPro table: the header, the field descriptors, then
    /// fixed-width records each starting with a deletion flag ('*' for deleted). Memo values are
    /// read from the memo file (.fpt) when one is given.
    /// </summary>
    public sealed class DBFReader
    {
        private readonly Stream table;
        private readonly Stream memo;
        private readonly Encoding encoding;
        private int memoBlockSize;

        /// <summary>
        /// Reads the header of the table.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="table">The table file, positioned at its start.</param>
        /// <param name="memo">The memo file, or null when the table has none.</param>
        /// <param name="encoding">Encoding of the text values.</param>
        public DBFReader(GlobalState owner, ExecutionOptions executionOptions, Stream table, Stream memo, Encoding encoding)
        {
            this.table = table;
            this.memo = memo;
            this.encoding = encoding;

            Header = new DBFHeader();
            Header.Read(owner, executionOptions, new BinaryReader(table, encoding, true));
        }

        /// <summary>
        /// The header of the table.
        /// </summary>
        public DBFHeader Header { get; }

        /// <summary>
        /// The values of each record that is not deleted, one per field in field order; null for a
        /// blank number, date or logical value and for an empty memo.
        /// </summary>
        public IEnumerable<object[]> ReadRecords()
        {
            var fields = Header.Fields;
            var record = new byte[Header.StoredRecordLength];

            table.Seek(Header.StoredHeaderLength, SeekOrigin.Begin);

            for (int recordNumber = 0; recordNumber < Header.NumberOfRecords; recordNumber++)
            {
                if (table.ReadAtLeast(record, record.Length, false) < record.Length || record[0] == DBTHeader.FieldTerminator)
                    yield break;

                if (record[0] == (byte)'*')
                    continue;

                var values = new object[fields.Length];
                var offset = 1;

                for (int i = 0; i < fields.Length; i++)
                {
                    values[i] = ReadValue(fields[i], new ReadOnlySpan<byte>(record, offset, fields[i].FieldLength));
                    offset += fields[i].FieldLength;
                }

                yield return values;
            }
        }

        private object ReadValue(DBFField field, ReadOnlySpan<byte> bytes)
        {
            switch (field.DataType)
            {
                case 'C':
                    return encoding.GetString(bytes).TrimEnd(' ', '\0');

                case 'N':
                case 'F':
                    {
                        var text = Encoding.ASCII.GetString(bytes).Trim(' ', '\0');
                        if (text.Length == 0)
                            return null;
                        if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var number))
                            throw new DBFException($"The value '{text}' of numeric field '{field.Name}' is no number.");
                        return number;
                    }

                case 'D':
                    {
                        var text = Encoding.ASCII.GetString(bytes).Trim(' ', '\0');
                        if (text.Length == 0)
                            return null;
                        return DateTime.ParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture);
                    }

                case 'T':
                    {
                        // The Julian day number, then the milliseconds since midnight.
                        var julianDay = BinaryPrimitives.ReadInt32LittleEndian(bytes);
                        if (julianDay == 0)
                            return null;
                        return new DateTime(1970, 1, 1).AddDays(julianDay - 2440588).AddMilliseconds(BinaryPrimitives.ReadInt32LittleEndian(bytes.Slice(4)));
                    }

                case 'L':
                    switch ((char)bytes[0])
                    {
                        case 'T': case 't': case 'Y': case 'y': return true;
                        case 'F': case 'f': case 'N': case 'n': return false;
                        default: return null;
                    }

                case 'I':
                    return BinaryPrimitives.ReadInt32LittleEndian(bytes);

                case 'Y':
                    return BinaryPrimitives.ReadInt64LittleEndian(bytes) / 10000m;

                case 'B':
                    return BinaryPrimitives.ReadDoubleLittleEndian(bytes);

                case 'M':
                    {
                        // Visual FoxPro stores the block number in 4 bytes, dBASE as 10 digits.
                        int block;
                        if (bytes.Length == 4)
                            block = BinaryPrimitives.ReadInt32LittleEndian(bytes);
                        else if (!int.TryParse(Encoding.ASCII.GetString(bytes).Trim(' ', '\0'), NumberStyles.None, CultureInfo.InvariantCulture, out block))
                            block = 0;
                        return block == 0 ? null : ReadMemo(field, block);
                    }

                default:
                    return encoding.GetString(bytes).TrimEnd(' ', '\0');
            }
        }

        /// <summary>
        /// Reads a memo block: a big-endian block type and length, then the value; the block size
        /// stands in bytes 6 and 7 of the memo file header.
        /// </summary>
        private string ReadMemo(DBFField field, int block)
        {
            if (memo == null)
                throw new DBFException($"The memo file of memo field '{field.Name}' is missing.");

            var buffer = new byte[8];

            if (memoBlockSize == 0)
            {
                memo.Seek(0, SeekOrigin.Begin);
                memo.ReadExactly(buffer);
                memoBlockSize = BinaryPrimitives.ReadUInt16BigEndian(buffer.AsSpan(6));
            }

            memo.Seek((long)block * memoBlockSize, SeekOrigin.Begin);
            memo.ReadExactly(buffer);

            var value = new byte[BinaryPrimitives.ReadInt32BigEndian(buffer.AsSpan(4))];
            memo.ReadExactly(value);

            return encoding.GetString(value);
        }
    }
}
