/*
 * Decodes two self-describing value layouts from a TDS token stream, where each awaited read
 * consumes the next bytes, so the order of reads must follow the wire layout exactly.
 * ReadSqlVariantValue reads a 4-byte total length, a base-type byte, a header-length byte and a
 * type-specific header. From these it builds a ColumnTypeInfo for the inner value, reads the
 * remaining payload and decodes it through ReadDataValueAsValue. It then wraps the decoded value,
 * together with a rebuilt copy of the raw bytes, in a SqlVariantValue. ReadBVarCharByte reads a
 * length-prefixed pointer, discards 8 bytes, then reads a 4-byte length and decodes that many
 * bytes as ASCII.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using ArgumentAccess;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace BusinessData
{
    internal partial class ColumnValueReader : ValueReaderBase
    {
        /// <summary>
        /// Read a value containing its own type and length, as is possible for sql_variant, which may be null or
        /// any SQL type except varchar(max) or blob
        /// </summary>
        /// <param name="tokenStreamHandler">The reader of the token stream.</param>
        /// <param name="owner">The instance owning this method invocation.</param>
        /// <param name="executionOptions">Options required to execute statements.</param>
        /// <param name="pool">The pool of blocks in which the system operates.</param>
        /// <param name="typeInfo">Type info of the column.</param>
        /// <param name="tdsVersion">Version of TDS protocol.</param>
        /// <returns>TdsValue</returns>
        public static async Task<object> ReadSqlVariantValue(
            ITokenDataReader tokenStreamHandler,
            GlobalState owner,
            ExecutionOptions executionOptions,
            ByteBufferPools pool,
            ColumnTypeInfo typeInfo,
            TdsVersion tdsVersion)
        {
            // read SqlVariant length
            int intLen = await tokenStreamHandler.ReadInt32LE(
                owner,
                executionOptions,
                pool,
                "itgenogn511")
                .DisabledConfigureAwait(false);

            // A zero total length encodes a null variant; nothing further is read for this value.
            if (intLen == 0)
            {
                return null;
            }

            // At least 2 bytes are needed for the base-type and header-length bytes. The upper
            // bound keeps the later 4 + intLen array size from overflowing, so intLen =
            // int.MaxValue - 4 gives an array of exactly int.MaxValue.
            if (intLen < 2 || intLen > int.MaxValue - 4)
            {
                throw new InvalidDataException(
                    StringifyFormat.FormatSafe("Invalid sql_variant length {0}.", intLen));
            }

            // read base type
            byte typeIndex = await tokenStreamHandler.ReadUInt8(
                owner,
                executionOptions,
                pool,
                "itgenogn512")
                .DisabledConfigureAwait(false);

            // Rejects type bytes that name no ColumnDataType member before casting, so the switch
            // below only sees named values.
            if (!Enum.IsDefined(typeof(ColumnDataType), typeIndex))
            {
                throw new DraritixTdsException(
                    owner,
                    executionOptions,
                    "itgenrtr046",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr046_msg_par1"),
                        typeIndex));
            }

            ColumnDataType dataType = (ColumnDataType)typeIndex;

            // read base type header length
            byte typeHeaderLength = await tokenStreamHandler.ReadUInt8(
                owner,
                executionOptions,
                pool,
                "itgenogn513")
                .DisabledConfigureAwait(false);

            // Guarantees the payload length computed later as intLen - 2 - typeHeaderLength is
            // never negative. For example, intLen 6 allows a header of at most 4 bytes.
            if (typeHeaderLength > intLen - 2)
            {
                throw new InvalidDataException(
                    StringifyFormat.FormatSafe("Invalid sql_variant type header length {0} for value length {1}.", typeHeaderLength, intLen));
            }

            // read base type header
            ByteBuffer typeValueBuffer = await tokenStreamHandler.ReadBuffer(
                owner,
                executionOptions,
                pool,
                "itgenogn514",
                typeHeaderLength)
                .DisabledConfigureAwait(false);

            // Position inside the type header buffer; each case advances it past the fields it
            // consumes so the next field is read at the right offset.
            int readOffset = 0;

            long? typeFixedLength = null;

            byte? byteScale = null;

            byte? byteByteWidth = null;

            Collation? stringCollation = null;

            // Each case fills only the type properties its base type needs, and the rest stay
            // null. Any base type not listed ends in the default error.
            switch (dataType)
            {
                case ColumnDataType.GUID:
                case ColumnDataType.DATEN:
                case ColumnDataType.INT1:
                case ColumnDataType.BIT:
                case ColumnDataType.INT2:
                case ColumnDataType.INT4:
                case ColumnDataType.DATETIM4:
                case ColumnDataType.FLT4:
                case ColumnDataType.MONEY:
                case ColumnDataType.DATETIME:
                case ColumnDataType.FLT8:
                case ColumnDataType.MONEY4:
                case ColumnDataType.INT8:
                    // Fixed-width numeric, money and date types carry no header, and their width
                    // follows from the type: INT4 gives 4 bytes, FLT8 gives 8. GUID and DATEN keep
                    // a null fixed length.
                    typeFixedLength = dataType switch
                    {
                        ColumnDataType.INT1 or ColumnDataType.BIT => 1,
                        ColumnDataType.INT2 => 2,
                        ColumnDataType.INT4 or ColumnDataType.DATETIM4 or ColumnDataType.FLT4 or ColumnDataType.MONEY4 => 4,
                        ColumnDataType.MONEY or ColumnDataType.DATETIME or ColumnDataType.FLT8 or ColumnDataType.INT8 => 8,
                        ColumnDataType.GUID or ColumnDataType.DATEN => null,
                        _ => throw new DraritixTdsException(
                            owner,
                            executionOptions,
                            "itgenrtr047",
                            StringifyFormat.FormatSafe(
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr047_msg_par1"),
                                typeIndex)),
                    };
                    break;

                // Time-based types carry a single scale byte in the header.
                case ColumnDataType.TIMEN:
                case ColumnDataType.DATETIME2N:
                case ColumnDataType.DATETIMEOFFSETN:
                    byteScale = typeValueBuffer.ReadUInt8(
                        owner,
                        executionOptions,
                        "itgenogn233",
                        readOffset);

                    readOffset++;
                    break;

                // Binary types carry a 2-byte little-endian maximum length in the header.
                case ColumnDataType.BIGVARBINARY:
                case ColumnDataType.BIGBINARY:
                    typeFixedLength = typeValueBuffer.ReadUInt16LE(
                        owner,
                        executionOptions,
                        "itgenogn234",
                        readOffset);

                    readOffset += 2;
                    break;

                // Decimal and numeric headers hold two bytes in order: first the value stored in
                // byteByteWidth, then the scale.
                case ColumnDataType.DECIMALN:
                case ColumnDataType.NUMERICN:
                    byteByteWidth = typeValueBuffer.ReadUInt8(
                        owner,
                        executionOptions,
                        "itgenogn235",
                        readOffset);

                    readOffset++;
                    byteScale = typeValueBuffer.ReadUInt8(
                        owner,
                        executionOptions,
                        "itgenogn236",
                        readOffset);

                    readOffset++;
                    break;

                // String headers are a 5-byte collation followed by a 2-byte maximum length, so
                // readOffset goes 0 to 5 to 7.
                case ColumnDataType.BIGVARCHAR:
                case ColumnDataType.BIGCHAR:
                case ColumnDataType.NVARCHAR:
                case ColumnDataType.NCHAR:
                    // The collation is sliced out of the header as a separate 5-byte buffer and
                    // parsed into a Collation that the inner decoder uses for the string bytes.
                    ByteBuffer rawCollation = typeValueBuffer.SliceToByteBuffer(
                        owner,
                        executionOptions,
                        pool,
                        "itgenogn237",
                        readOffset,
                        5);

                    readOffset += rawCollation.Length;
                    stringCollation = new Collation(
                        owner,
                        executionOptions,
                        rawCollation);

                    typeFixedLength = typeValueBuffer.ReadUInt16LE(
                        owner,
                        executionOptions,
                        "itgenogn238",
                        readOffset);

                    readOffset += 2;
                    break;
                
                // The error message includes both the outer column's data type and the unsupported
                // type byte.
                default:
                    throw new DraritixTdsException(
                        owner,
                        executionOptions,
                        "itgenrtr041",
                        StringifyFormat.FormatSafe(
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr041_msg_par2"),
                            typeInfo.ColumnDataType,
                            typeIndex));
            }
            
            // Describes the inner value as if it were an ordinary column, so the shared decoder
            // can read the payload; the last two properties are left null.
            ColumnTypeInfo sqlVariantTypeInfo = new (
                dataType, 
                typeFixedLength, 
                stringCollation, 
                byteByteWidth, 
                byteScale, 
                null, 
                null);

            // The payload is whatever follows the type byte, the header-length byte and the
            // header. An INT4 variant with intLen 6 and no header has a 4-byte payload.
            int payloadLength = intLen - 1 - 1 - typeHeaderLength;
            ByteBuffer variantBuffer = await tokenStreamHandler.ReadBuffer(
                                            owner,
                                            executionOptions,
                                            pool,
                                            "itgenogn515",
                                            payloadLength)
                                            .DisabledConfigureAwait(false);

            // Decodes the payload with the same routine used for regular column values, driven by
            // the type info built above.
            object varVal = await ReadDataValueAsValue(
                                            owner,
                                            executionOptions,
                                            variantBuffer,
                                            sqlVariantTypeInfo,
                                            pool,
                                            tdsVersion)
                                            .ConfigureAwait(false);

            // Holds the complete variant as it appeared on the wire: 4 length bytes plus intLen
            // bytes. For intLen 6 the array is 10 bytes.
            byte[] rawBuffer = new byte[4 + intLen];

            int rawTotalLen = 0;

            // Writes intLen back in little-endian order, lowest byte first, matching how
            // ReadInt32LE read it.
            rawBuffer[rawTotalLen++] = (byte)(intLen & 0xFF);
            rawBuffer[rawTotalLen++] = (byte)((intLen >> 8) & 0xFF);
            rawBuffer[rawTotalLen++] = (byte)((intLen >> 16) & 0xFF);
            rawBuffer[rawTotalLen++] = (byte)((intLen >> 24) & 0xFF);
            rawBuffer[rawTotalLen++] = typeIndex;
            rawBuffer[rawTotalLen++] = typeHeaderLength;

            // The header bytes follow the six fixed prefix bytes, copied from the start of the
            // header buffer.
            Array.Copy(typeValueBuffer.Data, 0, rawBuffer, rawTotalLen, typeHeaderLength);
            rawTotalLen += typeHeaderLength;

            // The payload fills the rest, so the copy ends exactly at 4 + intLen bytes.
            Array.Copy(variantBuffer.Data, 0, rawBuffer, rawTotalLen, payloadLength);
            // Replaces the decoded inner value with a wrapper carrying the base type, the decoded
            // value and the raw bytes.
            varVal = new SqlVariantValue(dataType, varVal, rawBuffer);

            // The payload buffer goes back to the pool once its bytes are copied; when no pool is
            // supplied, this step is skipped.
            pool?.Return(owner, executionOptions, variantBuffer);
            variantBuffer = null;

            return varVal;
        }

        /// <summary>
        /// Asynchronously reads an ASCII string preceded by a pointer with a length byte and 8 skipped bytes.
        /// </summary>
        /// <param name="tokenStreamHandler">The reader of the token stream.</param>
        /// <param name="owner">Instance owning this executing code where state can be stored.</param>
        /// <param name="executionOptions">How to execute these statements.</param>
        /// <param name="pool">Buffer to fill</param>
        /// <returns>The string</returns>
        public static async Task<object> ReadBVarCharByte(
            ITokenDataReader tokenStreamHandler,
            GlobalState owner,
            ExecutionOptions executionOptions,
            ByteBufferPools pool)
        {
            // Reads the pointer field, whose first byte gives its length.
            ByteBuffer buffer = await tokenStreamHandler.ReadBVarByte(
                owner,
                executionOptions,
                pool,
                "itgenogn497")
                .DisabledConfigureAwait(false);

            // A zero-length pointer encodes a null value, and the remaining fields are absent.
            if (buffer.Length == 0)
            {
                return null;
            }

            // These 8 bytes follow the pointer; they are read only to advance the stream, and the
            // result is discarded.
            await tokenStreamHandler.ReadBuffer(
                owner,
                executionOptions,
                pool,
                "itgenogn498",
                8)
                .DisabledConfigureAwait(false);

            // The 4-byte little-endian count of text bytes that follow.
            int length = await tokenStreamHandler.ReadInt32LE(
                owner,
                executionOptions,
                pool,
                "itgenogn499")
                .DisabledConfigureAwait(false);

            // A zero count yields an empty string rather than null, so a present empty value stays
            // distinct from a null one.
            if (length == 0)
            {
                return string.Empty;
            }

            // Negative counts cannot be used as a read length, so they are rejected here.
            if (length < 0)
            {
                throw new InvalidDataException(
                    StringifyFormat.FormatSafe("Invalid text length {0}.", length));
            }

            // Reads exactly length bytes of text data.
            ByteBuffer buffer2 = await tokenStreamHandler.ReadBuffer(
                owner,
                executionOptions,
                pool,
                "itgenogn500",
                length)
                .DisabledConfigureAwait(false);

            byte[] chars = buffer2.Data;

            // Each byte maps to one character; bytes outside the ASCII range are not kept as their
            // original values.
            string result = Encoding.ASCII.GetString(chars);

            // The text buffer is returned to the pool after decoding, and only when a pool is
            // supplied.
            pool?.Return(owner, executionOptions, buffer2);

            return result;
        }
    }
}
