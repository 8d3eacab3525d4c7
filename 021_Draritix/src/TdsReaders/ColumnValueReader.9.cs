/*
 * Decodes a TDS sql_variant column value from the token stream. The wire form is a 4-byte
 * little-endian total length, a base type byte, a property byte count, the type-specific
 * properties, then the value bytes. The properties are parsed into a ColumnTypeInfo that ReadValue
 * uses to decode the value. The whole wire form is also rebuilt into one byte array, kept with the
 * decoded value in a SqlVariantValue, and a zero length yields null. The stream must be positioned
 * at the start of the variant, and the reads must happen in this order.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace TdsReaders
{
    internal partial class ColumnValueReader : A.ValueReaderBase
    {
        /// <summary>
        /// The typeInfo argument is used only in the unsupported-type error message; the actual
        /// type comes from the variant's own base type byte.
        /// </summary>
        private static async Task<object> ReadSqlVariantInternal(ITokenDataReader tokenStreamHandler, GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ColumnTypeInfo typeInfo, TdsVersion tdsVersion)
        {
            // The length counts everything after itself: the type byte, the property count byte,
            // the properties and the value.
            int length = await tokenStreamHandler.ReadInt32LE(owner, executionOptions, pool,"itgenogn511").DisabledConfigureAwait(false);
            if (length == 0)
                return null; // null type
            // At least the two header bytes must follow, and the upper bound keeps the later 4 +
            // length array size from overflowing int.
            if (length < 2 || length > int.MaxValue - 4)
                throw new System.IO.InvalidDataException("Invalid sql_variant length: " + length);

            // Despite its name, propertySize holds the base type byte; it must be a defined
            // ColumnDataType before the cast below.
            byte propertySize = await tokenStreamHandler.ReadUInt8(owner, executionOptions,pool,"itgenogn512").DisabledConfigureAwait(false);
            if (!Enum.IsDefined(typeof(ColumnDataType), propertySize))
                throw new DraritixTdsException(owner, executionOptions,"itgenrtr046",((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions,"fenladex_uss_rtr046_msg_par1").FormatSafe(propertySize));

            ColumnDataType type = (ColumnDataType)propertySize;
            // probPresenceBitmap is the number of property bytes that follow, read as one unsigned
            // byte.
            byte probPresenceBitmap = await tokenStreamHandler.ReadUInt8(owner, executionOptions,pool,"itgenogn513").DisabledConfigureAwait(false);
            // The properties must fit inside the bytes left after the two header bytes, which also
            // keeps dataRemaining from going negative.
            if (length - 2 < probPresenceBitmap)
                throw new System.IO.InvalidDataException("Invalid sql_variant property length: " + probPresenceBitmap);

            ByteBuffer buffer = await tokenStreamHandler.ReadBuffer(owner, executionOptions,pool,"itgenogn514",probPresenceBitmap).DisabledConfigureAwait(false);
            
            ColumnTypeXmlInfo xmlInfo = null;
            ColumnTypeUdtInfo udtInfo = null;

            // Read offset into the property buffer; each case advances it by the bytes it
            // consumes.
            int consumedBytes2 = 0;
            long? max_length = null;
            byte? precision = null;
            byte? scale = null;
            Collation collation = null;

            // Fixed-length types carry no properties and only set max_length, while GUID and DATEN
            // set nothing; any type not listed is rejected.
            switch (type)
            {
                // begin fixed length types

                // https://msdn.microsoft.com/en-us/library/ee780895.aspx
                case ColumnDataType.GUID:
                    break;
                case ColumnDataType.DATEN:
                    break;
                case ColumnDataType.INT1:
                case ColumnDataType.BIT:
                    max_length = 1U;
                    break;
                case ColumnDataType.INT2:
                    max_length = 2;
                    break;
                case ColumnDataType.INT4:
                case ColumnDataType.DATETIM4:
                case ColumnDataType.FLT4:
                case ColumnDataType.MONEY4:
                    max_length = 4;
                    break;
                case ColumnDataType.MONEY:
                case ColumnDataType.DATETIME:
                case ColumnDataType.FLT8:
                case ColumnDataType.INT8:
                    max_length = 8;
                    break;
                // end fixed length types

                // https://msdn.microsoft.com/en-us/library/dd358284.aspx
                case ColumnDataType.TIMEN:
                case ColumnDataType.DATETIME2N:
                case ColumnDataType.DATETIMEOFFSETN:
                    // Time-based types have a one-byte scale property.
                    scale = buffer.ReadUInt8(owner, executionOptions,"itgenogn233", consumedBytes2); 
                    consumedBytes2 += 1;
                    break;

                // https://msdn.microsoft.com/en-us/library/dd358341.aspx
                case ColumnDataType.BIGVARBINARY:
                case ColumnDataType.BIGBINARY:
                    // Binary types carry a two-byte little-endian maximum length.
                    max_length = buffer.ReadUInt16LE(owner, executionOptions,"itgenogn234", consumedBytes2);
                    consumedBytes2 += 2;
                    break;

                // https://msdn.microsoft.com/en-us/library/dd358291.aspx
                case ColumnDataType.DECIMALN:
                case ColumnDataType.NUMERICN:
                    // Decimal types carry precision then scale, one byte each, in that order.
                    precision = buffer.ReadUInt8(owner, executionOptions,"itgenogn235", consumedBytes2);
                    consumedBytes2++;
                    scale = buffer.ReadUInt8(owner, executionOptions,"itgenogn236", consumedBytes2);
                    consumedBytes2++;
                    break;

                // https://msdn.microsoft.com/en-us/library/dd340549.aspx
                case ColumnDataType.BIGVARCHAR:
                case ColumnDataType.BIGCHAR:
                case ColumnDataType.NVARCHAR:
                case ColumnDataType.NCHAR:
                    // Character types carry a 5-byte collation followed by a two-byte maximum
                    // length, so the length read starts at offset 5.
                    ByteBuffer collationBuffer = buffer.SliceToByteBuffer(owner, executionOptions,pool,"itgenogn237", consumedBytes2, 5);
                    consumedBytes2 += collationBuffer.Length;
                    collation = new Collation(owner, executionOptions,collationBuffer);
                    max_length = buffer.ReadUInt16LE(owner, executionOptions,"itgenogn238", consumedBytes2);
                    consumedBytes2 += 2;
                    break;
                default:
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr041", ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions,"fenladex_uss_rtr041_msg_par2").FormatSafe(typeInfo.ColumnDataType, propertySize));
            }

            // xmlInfo and udtInfo stay null because no case here sets them.
            ColumnTypeInfo tpinfo = new ColumnTypeInfo(type, max_length, collation, precision, scale, xmlInfo, udtInfo);

                    
            // The value byte count is the length minus the property bytes and the two header
            // bytes; for example, length 10 for a DECIMALN with 2 property bytes leaves 10 - 2 - 1
            // - 1 = 6.
            int dataRemaining = length  - probPresenceBitmap - 1 - 1;

            ByteBuffer remainingBuffer = await tokenStreamHandler.ReadBuffer(owner, executionOptions,pool,"itgenogn515",dataRemaining).DisabledConfigureAwait(false);
            // ReadValue decodes only the value bytes, using the type info built from the
            // properties.
            object val = await ReadValue(owner, executionOptions,pool, remainingBuffer, tpinfo, tdsVersion).ConfigureAwait(false);

            // marshall to varian
            var rv = new byte[4 + length];

            // The raw copy reproduces the wire layout: 4 length bytes, type byte, property count,
            // properties, value. With the example above that is 4 + 1 + 1 + 2 + 6 = 14 bytes,
            // matching 4 + length.
            int offset = 0;

            // length bytes
            rv[offset++] = (byte)(length & 0x00ff);
            // The length bytes are written least significant first, little-endian as they were
            // read.
            rv[offset++] = (byte)((length & 0xff00) >> 8);
            rv[offset++] = (byte)((length & 0xff0000) >> 16);
            rv[offset++] = (byte)((length & 0xff000000) >> 24);

            rv[offset++] = propertySize;
            rv[offset++] = probPresenceBitmap;
 
            // The properties start at offset 6, after the length and the two header bytes.
            Array.Copy(buffer.Data, 0, rv, offset, probPresenceBitmap);
            offset += probPresenceBitmap;

            // This copy fills the array to its end, since offset + dataRemaining equals 4 +
            // length.
            Array.Copy(remainingBuffer.Data, 0, rv, offset, dataRemaining);
            
            // The result keeps the base type, the decoded value and the raw bytes together.
            val = new SqlVariantValue(type, val, rv);

            // The value buffer goes back to the pool only after both ReadValue and the copy above
            // have used its data.
            pool?.Return(owner, executionOptions,remainingBuffer);
            remainingBuffer = null;

            return (SqlVariantValue)val;
        }
    }
}
