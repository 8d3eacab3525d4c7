/*
 * Decodes single column values from TDS data into .NET objects by switching on the column's
 * declared data type. ReadColumnValueAsync reads from a token reader positioned at the value.
 * ReadDataValueAsValue takes a buffer that already holds one value, wraps it in a reader starting
 * at offset 0, and accepts a narrower set of types. Both methods pass most types to other readers
 * of this class and throw a DraritixTdsException with a translated message for the types they
 * reject. The two private methods decode datetime2 and datetimeoffset from a length byte, a
 * little-endian time count, a three-byte day count and, for the offset form, a signed minute
 * offset, all read in wire order.
 */
using System;
using System.Threading.Tasks;

using ArgumentAccess;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace BusinessData;

internal partial class ColumnValueReader : ValueReaderBase
{
    /// <summary>
    /// Reads one value for the given column type from the live token reader and returns it boxed as
    /// object. Each accepted type consumes its bytes from the reader, so the reader must sit at the
    /// start of the value and ends up just past it. The tdsVersion default is passed only to the
    /// character, binary, variant and XML readers. Of the readers called here, only the NTEXT
    /// reader receives column, and only the SSVARIANT case requires column to be non-null.
    /// </summary>
    internal static async Task<object> ReadColumnValueAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ByteBufferPools pool,
        ITokenDataReader tokenStreamHandler,
        ColumnTypeInfo typeInfo,
        TdsVersion tdsVersion = TdsVersion.V7_4,
        ColumnDataInfo column = null
        )
    {
        // Types that share a layout share a reader, for example NUMERICN with DECIMALN and
        // SYS_NAME with NVARCHAR; every rejected type throws with its own error code.
        switch (typeInfo.ColumnDataType)
        {
            case ColumnDataType.NULL:
                // A column typed NULL is rejected here, and no bytes are consumed; the translated
                // message is formatted with the type, as in the other rejecting cases.
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr039", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr039_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.INT1:
                return await GetByteAsync(owner, executionOptions, tokenStreamHandler, pool).ConfigureAwait(false);
            case ColumnDataType.BIT:
                // BIT is read with typeInfo passed along, unlike the other fixed-size integer
                // types, whose readers get only the stream.
                return await ReadRowValue(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
            case ColumnDataType.INT2:
                return await ReadInt16Value(owner, executionOptions, pool, tokenStreamHandler).ConfigureAwait(false);
            case ColumnDataType.INT4:
                return await ReadInt32ValueAsync(owner, executionOptions, pool, tokenStreamHandler).ConfigureAwait(false);
            case ColumnDataType.INT8:
                return await DecodeLongValue(owner, executionOptions, tokenStreamHandler, pool).ConfigureAwait(false);
            case ColumnDataType.FLT4:
                return await ReadFloatValue(owner, executionOptions, pool, tokenStreamHandler).ConfigureAwait(false);
            case ColumnDataType.FLT8:
                return await ReadDoubleValueAsync(owner, executionOptions, pool, tokenStreamHandler).ConfigureAwait(false);
            case ColumnDataType.DATETIM4:
                // DATETIM4 and DATETIME both go to the same reader with typeInfo, so any
                // difference in width has to come from typeInfo.
                return await ReadFixedDateTimeAsync(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
            case ColumnDataType.DATETIME:
                return await ReadFixedDateTimeAsync(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
            case ColumnDataType.INTN:
                // The nullable variable-width forms (INTN, BITN, FLTN, DATEN, DATETIMN,
                // DATETIME2N, DATETIMEOFFSETN, TIMEN) all get typeInfo, because their readers need
                // the column's length or scale.
                return await ReadIntegerValueAsync(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
            case ColumnDataType.BITN:
                return await ReadNullableValue(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
            case ColumnDataType.FLTN:
                return await ReadFloatValueAsync(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
            case ColumnDataType.DATEN:
                return await ReadAsDateTimeWithPatternAsync(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
            case ColumnDataType.DATETIMN:
                return await ReadNullableDateTimeAsync(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
            case ColumnDataType.DATETIME2N:
                // Handled by the datetime2 decoder below, which requires typeInfo.Scale to be set.
                return await ReadNDateTime2ColumnAsValue(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
            case ColumnDataType.DATETIMEOFFSETN:
                // Handled by the datetimeoffset decoder below, which also requires typeInfo.Scale.
                return await ReadNDateTime2OffsetColumnAsValue(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
            case ColumnDataType.TIMEN:
                return await GetTimeAsync(owner, executionOptions, tokenStreamHandler, typeInfo, pool).ConfigureAwait(false);
            case ColumnDataType.MONEY:
                // MONEY and MONEY4 are decoded without typeInfo, while MONEYN below passes
                // typeInfo to its reader.
                return await DecodeMoneyAsync(tokenStreamHandler, owner, executionOptions, pool).ConfigureAwait(false);
            case ColumnDataType.MONEY4:
                return await DecodeMoney4Async(tokenStreamHandler, owner, executionOptions, pool).ConfigureAwait(false);
            case ColumnDataType.MONEYN:
                return await DecodeValueTextAsync(tokenStreamHandler, owner, executionOptions, pool, typeInfo).ConfigureAwait(false);
            case ColumnDataType.NUMERICN:
                return await ReadNumericValue(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
            case ColumnDataType.DECIMALN:
                return await ReadNumericValue(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
            case ColumnDataType.SYS_NAME:
                // SYS_NAME is decoded exactly as NVARCHAR, including the tdsVersion argument.
                return await ReadNVarCharValue(owner, executionOptions, pool, tokenStreamHandler, typeInfo, tdsVersion).ConfigureAwait(false);
            case ColumnDataType.GUID:
                return await ReadGuidValueAsync(owner, executionOptions, pool, tokenStreamHandler).ConfigureAwait(false);
            case ColumnDataType.BIGVARBINARY:
                return await DecodeDataValue(typeInfo, owner, executionOptions, pool, tokenStreamHandler, tdsVersion).ConfigureAwait(false);
            case ColumnDataType.BIGVARCHAR:
                return await DecodeCharDataValue(typeInfo, owner, executionOptions, pool, tokenStreamHandler, tdsVersion).ConfigureAwait(false);
            case ColumnDataType.BIGBINARY:
                // BIGBINARY gets neither typeInfo nor tdsVersion, unlike BIGVARBINARY and the big
                // character types around it.
                return await DecodeShortDataValue(owner, executionOptions, tokenStreamHandler, pool).ConfigureAwait(false);
            case ColumnDataType.BIGCHAR:
                return await DecodeFixChar(typeInfo, owner, executionOptions, pool, tokenStreamHandler, tdsVersion).ConfigureAwait(false);
            case ColumnDataType.VARBINARY:
                // VARBINARY, VARCHAR, BINARY, CHAR, DECIMAL, NUMERIC and JSON are rejected in this
                // path before any byte is read.
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr042", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr042_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.VARCHAR:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr043", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr043_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.BINARY:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr044", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr044_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.CHAR:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr033", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr033_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.DECIMAL:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr035", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr035_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.NUMERIC:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr040", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr040_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.JSON:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr036", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr036_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.NVARCHAR:
                return await ReadNVarCharValue(owner, executionOptions, pool, tokenStreamHandler, typeInfo, tdsVersion).ConfigureAwait(false);
            case ColumnDataType.NCHAR:
                return await DecodeCharTypeAsync(tokenStreamHandler, owner, executionOptions, pool, typeInfo).ConfigureAwait(false);
            case ColumnDataType.NTEXT:
                // NTEXT is the only case that hands column to its reader; column defaults to null,
                // so callers that rely on the default pass null here.
                return await DecodeCharTypeBinaryAsync(tokenStreamHandler, owner, executionOptions, pool, column).ConfigureAwait(false);
            case ColumnDataType.SSVARIANT:
                // The variant case requires column even though ReadSqlVariantValue is not given
                // it; a null column throws before anything is read, so the stream position is
                // unchanged.
                if (column == null)
                {
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr067", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr067_msg"), null, null, null, null);
                }

                // typeInfo and tdsVersion are passed on so the variant reader can work out the
                // inner type of the value.
                return await ReadSqlVariantValue(tokenStreamHandler, owner, executionOptions, pool, typeInfo, tdsVersion).ConfigureAwait(false);
            case ColumnDataType.TEXT:
                return await ReadBVarCharByte(tokenStreamHandler, owner, executionOptions, pool).ConfigureAwait(false);
            case ColumnDataType.IMAGE:
                return await ReadTextValueAsync(owner, executionOptions, pool, tokenStreamHandler).ConfigureAwait(false);
            case ColumnDataType.UDT:
                // UDT values go to a byte reader together with typeInfo.
                return await GetBytesAsync(owner, executionOptions, tokenStreamHandler, typeInfo, pool).ConfigureAwait(false);
            case ColumnDataType.XML:
                // XML is read with typeInfo and tdsVersion, like the other variable-length
                // character readers.
                return await ReadXmlColumnAsValue(owner, executionOptions, pool, tokenStreamHandler, typeInfo, tdsVersion).ConfigureAwait(false);
            default:
                // Any enum value not listed above, including values added to ColumnDataType later,
                // ends here; the message is formatted with the numeric or named type.
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr001", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr001_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
        }
    }

    /// <summary>
    /// Decodes a value whose bytes were already copied out into dataValueBytes, rather than reading
    /// from the live stream. Stream-style readers are reused by wrapping the buffer in a
    /// BufferTokenDataReader, while numeric and text types are decoded straight from the buffer.
    /// Fewer types are accepted than in ReadColumnValueAsync, and tdsVersion has no default here.
    /// </summary>
    internal static async Task<object> ReadDataValueAsValue(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ByteBuffer dataValueBytes,
        ColumnTypeInfo typeInfo,
        ByteBufferPools pool,
        TdsVersion tdsVersion
        )
    {
        // The reader starts at offset 0, so the value's first byte must be the buffer's first
        // byte. It is created before the switch, so rejected types still construct it but never
        // read from it.
        ITokenDataReader tokenStreamHandler =
            new BufferTokenDataReader(
                dataValueBytes,
                0
                );

        // The switch mirrors ReadColumnValueAsync for fixed-size types, but differs elsewhere:
        // several types accepted there are rejected here, and others bypass the reader.
        switch (typeInfo.ColumnDataType)
        {
            case ColumnDataType.NULL:
                // As in the stream path, a NULL-typed column is rejected, but with its own error
                // code.
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr089", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr089_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.INT1:
                // INT1 through FLT8 decode exactly as in the stream path, using the buffer-backed
                // reader.
                return await GetByteAsync(owner, executionOptions, tokenStreamHandler, pool).ConfigureAwait(false);
            case ColumnDataType.BIT:
                return await ReadRowValue(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
            case ColumnDataType.INT2:
                return await ReadInt16Value(owner, executionOptions, pool, tokenStreamHandler).ConfigureAwait(false);
            case ColumnDataType.INT4:
                return await ReadInt32ValueAsync(owner, executionOptions, pool, tokenStreamHandler).ConfigureAwait(false);
            case ColumnDataType.INT8:
                return await DecodeLongValue(owner, executionOptions, tokenStreamHandler, pool).ConfigureAwait(false);
            case ColumnDataType.FLT4:
                return await ReadFloatValue(owner, executionOptions, pool, tokenStreamHandler).ConfigureAwait(false);
            case ColumnDataType.FLT8:
                return await ReadDoubleValueAsync(owner, executionOptions, pool, tokenStreamHandler).ConfigureAwait(false);
            case ColumnDataType.DATETIM4:
                // DATETIM4 is rejected in this path, although ReadColumnValueAsync decodes it;
                // DATETIME on the next case is still decoded.
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr084", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr084_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.DATETIME:
                return await ReadFixedDateTimeAsync(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
            case ColumnDataType.BITN:
                // BITN is rejected here, while the stream path decodes it with ReadNullableValue.
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr077", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr077_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.NUMERICN:
                // NUMERICN and DECIMALN are parsed from dataValueBytes directly, so the reader
                // built above is not used for them.
                return await ParseValueAsync(owner, executionOptions, pool, dataValueBytes, typeInfo).ConfigureAwait(false);
            case ColumnDataType.DECIMALN:
                return await ParseValueAsync(owner, executionOptions, pool, dataValueBytes, typeInfo).ConfigureAwait(false);
            case ColumnDataType.JSON:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr086", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr086_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.MONEY:
                // MONEY and MONEY4 are rejected in this path, although the stream path decodes
                // both.
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr087", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr087_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.MONEY4:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr088", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr088_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.NUMERIC:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr090", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr090_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.NVARCHAR:
                // NVARCHAR and BIGVARCHAR (below) are decoded from the raw buffer with tdsVersion,
                // not through the reader.
                return await ReadUnicodeBytesValue(owner, executionOptions, dataValueBytes, typeInfo, tdsVersion).ConfigureAwait(false);
            case ColumnDataType.SSVARIANT:
                // SSVARIANT is always rejected here; unlike the other rejections, its message
                // takes no type parameter.
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr082", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr082_msg"), null, null, null, null);
            case ColumnDataType.BIGVARCHAR:
                return await ReadAsciiBytesValue(owner, executionOptions, dataValueBytes, typeInfo, tdsVersion).ConfigureAwait(false);
            case ColumnDataType.VARBINARY:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr092", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr092_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.VARCHAR:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr093", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr093_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.BINARY:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr094", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr094_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.CHAR:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr083", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr083_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            case ColumnDataType.DECIMAL:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr085", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr085_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
            default:
                // The default also catches the types this switch does not list, such as INTN,
                // FLTN, GUID, DATETIMN, DATETIME2N and DATETIMEOFFSETN, which the stream path
                // accepts.
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr091", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr091_msg_par1"), typeInfo.ColumnDataType), null, null, null, null);
        }
    }

    /// <summary>
    /// Decodes a nullable datetime2 value. A length byte selects the layout: 0 means SQL NULL,
    /// while 6, 7 and 8 mean a 3-, 4- or 5-byte little-endian time count followed by a 3-byte day
    /// count. The time count is in units set by the column scale and is turned into ticks through
    /// TdsConstants.TicksPerUnitOfScale. The days are added to TdsConstants.Sql0001DateTimeValue
    /// and the ticks after them.
    /// </summary>
    private static async Task<object> ReadNDateTime2ColumnAsValue(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ByteBufferPools pool,
        ITokenDataReader tokenStreamHandler,
        ColumnTypeInfo typeInfo
        )
    {
        // Scale is checked before any byte is read, so a missing scale throws without consuming
        // the length byte; the scale also indexes TicksPerUnitOfScale, so a value outside that
        // table's bounds would throw IndexOutOfRangeException.
        short? scale = typeInfo.Scale;

        if (!scale.HasValue)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgenrtr028", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr028_msg"), null, null, null, null);
        }

        // The length byte counts the bytes of the value that follow it, so each case reads exactly
        // that many more bytes.
        byte length = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn593").DisabledConfigureAwait(false);

        switch (length)
        {
            case 0:
                // A zero length stands for SQL NULL; the method returns a C# null and reads
                // nothing further.
                return null;

            // Length 6 is 3 time bytes plus 3 date bytes.
            case 6:
            {
                uint time0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn594").DisabledConfigureAwait(false);
                uint time1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn595").DisabledConfigureAwait(false);
                uint time2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn596").DisabledConfigureAwait(false);
                // Assembles the little-endian 24-bit count; bytes 0x10, 0x27, 0x00 give 16 | 9984
                // | 0 = 10000. The largest value is 16,777,215, which fits a uint.
                uint time = time0 | time1 << 8 | time2 << 16;

                uint date0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn597").DisabledConfigureAwait(false);
                uint date1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn598").DisabledConfigureAwait(false);
                uint date2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn599").DisabledConfigureAwait(false);
                // The day count has the same 3-byte little-endian layout; bytes 0x01, 0x00, 0x01
                // give 1 + 65536 = 65537 days after the base date.
                uint days = date0 | date1 << 8 | date2 << 16;

                // The days are added first, then the time converted to ticks. AddDays throws
                // ArgumentOutOfRangeException if the day count goes past DateTime.MaxValue, and
                // AddTicks throws the same way if the ticks do.
                return TdsConstants.Sql0001DateTimeValue.AddDays(days).AddTicks(time * TdsConstants.TicksPerUnitOfScale[scale.Value]);
            }

            // Length 7 is 4 time bytes plus 3 date bytes.
            case 7:
            {
                uint time0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn600").DisabledConfigureAwait(false);
                uint time1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn601").DisabledConfigureAwait(false);
                uint time2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn602").DisabledConfigureAwait(false);
                uint time3 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn603").DisabledConfigureAwait(false);
                // Four bytes still fit a uint, so this case needs no wider type; time3 << 24
                // places the most significant byte.
                uint time = time0 | time1 << 8 | time2 << 16 | time3 << 24;

                uint date0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn604").DisabledConfigureAwait(false);
                uint date1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn605").DisabledConfigureAwait(false);
                uint date2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn606").DisabledConfigureAwait(false);
                uint days = date0 | date1 << 8 | date2 << 16;

                return TdsConstants.Sql0001DateTimeValue.AddDays(days).AddTicks(time * TdsConstants.TicksPerUnitOfScale[scale.Value]);
            }

            // Length 8 is 5 time bytes plus 3 date bytes, so the time count needs 40 bits.
            case 8:
            {
                ulong time0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn607").DisabledConfigureAwait(false);
                ulong time1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn608").DisabledConfigureAwait(false);
                ulong time2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn609").DisabledConfigureAwait(false);
                ulong time3 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn610").DisabledConfigureAwait(false);
                ulong time4 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn611").DisabledConfigureAwait(false);
                // The bytes are held as ulong because a shift of a uint by 32 is masked to a shift
                // of 0 in C#, which would OR time4 into the low byte instead of bits 32 to 39.
                ulong time = time0 | time1 << 8 | time2 << 16 | time3 << 24 | time4 << 32;

                uint date0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn612").DisabledConfigureAwait(false);
                uint date1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn613").DisabledConfigureAwait(false);
                uint date2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn614").DisabledConfigureAwait(false);
                uint days = date0 | date1 << 8 | date2 << 16;

                // The 40-bit count is cast to long before multiplying; it is far below
                // long.MaxValue, so the cast keeps the value.
                return TdsConstants.Sql0001DateTimeValue.AddDays(days).AddTicks((long)time * TdsConstants.TicksPerUnitOfScale[scale.Value]);
            }

            default:
                // Any other length, for example 5 or 9, throws with both the type and the length
                // in the message; the bytes after the length byte are left unread.
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr130", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr130_msg_par2"), typeInfo.ColumnDataType, length), null, null, null, null);
        }
    }

    /// <summary>
    /// Decodes a nullable datetimeoffset value. The layout is the datetime2 layout followed by a
    /// signed 16-bit little-endian offset in minutes, so the valid lengths are 8, 9 and 10 (3, 4 or
    /// 5 time bytes, plus 3 date bytes and 2 offset bytes), and 0 means SQL NULL. The decoded date
    /// and time are treated as UTC and the result is shifted to the stored offset.
    /// </summary>
    private static async Task<object> ReadNDateTime2OffsetColumnAsValue(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ByteBufferPools pool,
        ITokenDataReader tokenStreamHandler,
        ColumnTypeInfo typeInfo
        )
    {
        short? scale = typeInfo.Scale;

        if (!scale.HasValue)
        {
            // As in the datetime2 decoder, a missing scale throws before the length byte is read.
            throw new DraritixTdsException(owner, executionOptions, "itgenrtr029", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr029_msg"), null, null, null, null);
        }

        byte length = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn615").DisabledConfigureAwait(false);

        switch (length)
        {
            case 0:
                // Zero length returns null without reading anything else, matching the datetime2
                // decoder.
                return null;

            // Length 8 is 3 time bytes, 3 date bytes and 2 offset bytes.
            case 8:
            {
                uint time0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn616").DisabledConfigureAwait(false);
                uint time1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn617").DisabledConfigureAwait(false);
                uint time2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn618").DisabledConfigureAwait(false);
                // The same 24-bit little-endian assembly as the datetime2 decoder; bytes 0x00,
                // 0x00, 0x01 give 65536 time units.
                uint time = time0 | time1 << 8 | time2 << 16;

                uint date0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn619").DisabledConfigureAwait(false);
                uint date1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn620").DisabledConfigureAwait(false);
                uint date2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn621").DisabledConfigureAwait(false);
                uint days = date0 | date1 << 8 | date2 << 16;

                // The date and time are built exactly as in the datetime2 decoder; this value is
                // the UTC instant, before any offset is applied.
                DateTime dateTime = TdsConstants.Sql0001DateTimeValue.AddDays(days).AddTicks(time * TdsConstants.TicksPerUnitOfScale[scale.Value]);

                // The offset is read only after the date bytes, because it follows them on the
                // wire; bytes 0x88, 0xFF read little-endian give 0xFF88, which is -120 minutes.
                short offsetMinutes = await tokenStreamHandler.ReadInt16LE(owner, executionOptions, pool, "itgenogn622").DisabledConfigureAwait(false);

                // The value is pinned to offset zero first, then ToOffset keeps the same instant
                // and moves the clock. A stored 23:30 with an offset of 90 minutes becomes 01:00
                // on the next day at +01:30. ToOffset throws ArgumentException for offsets beyond
                // plus or minus 14 hours.
                return new DateTimeOffset(dateTime, TimeSpan.Zero).ToOffset(TimeSpan.FromMinutes(offsetMinutes));
            }

            // Length 9 is 4 time bytes, 3 date bytes and 2 offset bytes.
            case 9:
            {
                uint time0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn623").DisabledConfigureAwait(false);
                uint time1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn624").DisabledConfigureAwait(false);
                uint time2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn625").DisabledConfigureAwait(false);
                uint time3 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn626").DisabledConfigureAwait(false);
                uint time = time0 | time1 << 8 | time2 << 16 | time3 << 24;

                uint date0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn627").DisabledConfigureAwait(false);
                uint date1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn628").DisabledConfigureAwait(false);
                uint date2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn629").DisabledConfigureAwait(false);
                uint days = date0 | date1 << 8 | date2 << 16;

                // With a 4-byte count the time stays in a uint, as in the 7-byte datetime2 case.
                DateTime dateTime = TdsConstants.Sql0001DateTimeValue.AddDays(days).AddTicks(time * TdsConstants.TicksPerUnitOfScale[scale.Value]);

                short offsetMinutes = await tokenStreamHandler.ReadInt16LE(owner, executionOptions, pool, "itgenogn630").DisabledConfigureAwait(false);

                return new DateTimeOffset(dateTime, TimeSpan.Zero).ToOffset(TimeSpan.FromMinutes(offsetMinutes));
            }

            // Length 10 is 5 time bytes, 3 date bytes and 2 offset bytes.
            case 10:
            {
                ulong time0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn631").DisabledConfigureAwait(false);
                ulong time1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn632").DisabledConfigureAwait(false);
                ulong time2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn633").DisabledConfigureAwait(false);
                ulong time3 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn634").DisabledConfigureAwait(false);
                ulong time4 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn635").DisabledConfigureAwait(false);
                // As in the datetime2 decoder, ulong is needed so that time4 << 32 lands in bits
                // 32 to 39 instead of being masked to a shift of 0.
                ulong time = time0 | time1 << 8 | time2 << 16 | time3 << 24 | time4 << 32;

                uint date0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn636").DisabledConfigureAwait(false);
                uint date1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn637").DisabledConfigureAwait(false);
                uint date2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn638").DisabledConfigureAwait(false);
                uint days = date0 | date1 << 8 | date2 << 16;

                // The 40-bit count is cast to long before multiplying by the scale factor, as in
                // the 8-byte datetime2 case.
                DateTime dateTime = TdsConstants.Sql0001DateTimeValue.AddDays(days).AddTicks((long)time * TdsConstants.TicksPerUnitOfScale[scale.Value]);

                short offsetMinutes = await tokenStreamHandler.ReadInt16LE(owner, executionOptions, pool, "itgenogn639").DisabledConfigureAwait(false);

                return new DateTimeOffset(dateTime, TimeSpan.Zero).ToOffset(TimeSpan.FromMinutes(offsetMinutes));
            }

            default:
                // Any other length throws with the type and length; the bytes after the length
                // byte are not consumed.
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr131", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr131_msg_par2"), typeInfo.ColumnDataType, length), null, null, null, null);
        }
    }
}
