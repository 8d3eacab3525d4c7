using System;
using System.IO;

namespace DotNetDBFExtended
{
    /// <summary>
    /// One 32-byte field descriptor of a dBASE III header: the name (11 bytes, zero padded), the
    /// type letter, 4 reserved bytes, the length, the decimal count and 14 reserved bytes.
    /// </summary>
    public class DBFField
    {
        private byte[] name;
        private byte dataType;
        private int dataAddress;
        private byte fieldLength;
        private byte decimalCount;
        private byte[] reserved;

        /// <summary>
        /// Number of bytes the field takes in a record.
        /// </summary>
        public int FieldLength => fieldLength;

        /// <summary>
        /// Name of the field: the bytes of the descriptor up to the first zero byte.
        /// </summary>
        public string Name
        {
            get
            {
                var end = Array.IndexOf(name, (byte)0);
                return System.Text.Encoding.ASCII.GetString(name, 0, end < 0 ? name.Length : end).Trim();
            }
        }

        /// <summary>
        /// Type letter of the field, such as 'C' or 'N'.
        /// </summary>
        public char DataType => (char)dataType;

        /// <summary>
        /// Reads the next field descriptor; null when the header's field list terminator is read.
        /// </summary>
        internal static DBFField Read(BinaryReader reader)
        {
            var first = reader.ReadByte();
            if (first == DBFHeader.HeaderRecordTerminator)
                return null;

            var field = new DBFField { name = new byte[11] };
            field.name[0] = first;
            Array.Copy(ReadExactly(reader, 10), 0, field.name, 1, 10);
            field.dataType = reader.ReadByte();
            field.dataAddress = reader.ReadInt32();
            field.fieldLength = reader.ReadByte();
            field.decimalCount = reader.ReadByte();
            field.reserved = ReadExactly(reader, 14);
            return field;
        }

        /// <summary>
        /// Writes the 32-byte field descriptor.
        /// </summary>
        internal void Write(BinaryWriter writer)
        {
            writer.Write(name);
            writer.Write(dataType);
            writer.Write(dataAddress);
            writer.Write(fieldLength);
            writer.Write(decimalCount);
            writer.Write(reserved);
        }

        private static byte[] ReadExactly(BinaryReader reader, int count)
        {
            var bytes = reader.ReadBytes(count);
            if (bytes.Length != count)
                throw new DBFException("The field descriptor is shorter than 32 bytes.");
            return bytes;
        }
    }
}
