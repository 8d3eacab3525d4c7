/*
 * Serializes a single column value into TDS row bytes by appending one or more ByteBuffer segments
 * to the caller's list instead of returning one array. BuildColumnData looks at the column's data
 * type and hands the value to one Append method per type. Fixed-width types write only their body.
 * Nullable types first write a length byte, or a null marker in its place. Long values use either
 * PLP chunking or the text-pointer layout. Buffers come from the supplied pool, except that small
 * integers, short strings, bits and null markers come from the passed RowDataCache.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Text;
using DecimalMath;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Draritix.Basics;
using Draritix.Data;
using static Draritix.Basics.Helpers;

namespace Microsoft.Data.Tools.TdsLib.Tokens.Row
{
    /// <summary>
    /// Holds no mutable state of its own. All output goes into the passed buffer list, and all
    /// reuse goes through the passed pool and cache.
    /// </summary>
    public static class ColumnDataWriter
    {
        #region Fields

        private const decimal Quadrillion = 10_000m;
        /// <summary>
        /// Inclusive bounds for typeInfo.Precision, checked by AppendNumericN. A precision outside
        /// 1..38 throws before any buffer is added for that column.
        /// </summary>
        private const byte MinPrecision = 1;
        private const byte MaxPrecision = 38;
        /// <summary>
        /// Equals 1440. Used to split a whole-minute count into days and minute of day: 2160
        /// minutes gives day 1 and minute 720.
        /// </summary>
        private const int MinutesPerDay = 24 * 60;

        #endregion

        /// <summary>
        /// Appends the serialized form of value for one column to buffers, with the layout chosen
        /// from typeInfo.ColumnDataType. Nothing is returned. The caller uses buffers in order, so
        /// the segments added here follow those of the previous column. owner and executionOptions
        /// are only passed on to buffer writes, conversions and error messages. columnName is used
        /// only when building exceptions.
        /// </summary>
        public static void BuildColumnData(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ByteBufferPools pool,
            List<ByteBuffer> buffers,
            string columnName,
            ColumnTypeInfo typeInfo,
            object value,
            TdsVersion tdsVersion,
            RowDataCache cache)
        {
            // Each case either delegates or throws. A type without a case reaches default and
            // throws, so a new ColumnDataType needs its own case here before it can be written.
            switch (typeInfo.ColumnDataType)
            {
                case ColumnDataType.BIGBINARY:
                    AppendBigBinary(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.BIGCHAR:
                    AppendBigChar(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.BIGVARBINARY:
                    AppendBigVarBinary(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.BIGVARCHAR:
                    AppendBigVarChar(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.BITN:
                    AppendBitN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.BIT:
                    AppendBit(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.CHAR:
                    // CHAR, DECIMAL, NUMERIC, JSON, VARBINARY, VARCHAR and BINARY are rejected,
                    // each with its own error code, rather than being mapped to their big or
                    // nullable counterparts.
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr069", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unsupported_char_datatype_dot_par1}"), typeInfo.ColumnDataType), null, null, columnName);
                case ColumnDataType.DATEN:
                    AppendDateN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.DATETIM4:
                    AppendDateTim4(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.DATETIME:
                    AppendDateTime(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.DATETIMN:
                    AppendDateTimeN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.DATETIME2N:
                    AppendDateTime2N(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.DATETIMEOFFSETN:
                    AppendDateTimeOffsetN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.DECIMAL:
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr051", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unsupported_dec_datatype_dot_par1}"), typeInfo.ColumnDataType), null, null, columnName);
                case ColumnDataType.DECIMALN:
                    // DECIMALN goes through the same numeric writer as NUMERICN, while the plain
                    // DECIMAL and NUMERIC types throw.
                    AppendDecimaln(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.FLT4:
                    AppendFlt4(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.FLT8:
                    AppendFlt8(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.FLTN:
                    AppendFltN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.GUID:
                    // GUID columns are always written in the nullable form: a one-byte length and
                    // sixteen data bytes, or the null marker.
                    AppendGuidN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.IMAGE:
                    AppendImage(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.INT1:
                    AppendInt1(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.INT2:
                    AppendInt2(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.INT4:
                    AppendInt4(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.INT8:
                    AppendInt8(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.INTN:
                    AppendIntN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.JSON:
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr052", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unsupported_json_datatype_dot_par1}"), typeInfo.ColumnDataType), null, null, columnName);
                case ColumnDataType.MONEY4:
                    AppendMoney4(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.MONEY:
                    AppendMoney8(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.MONEYN:
                    AppendMoneyN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.NCHAR:
                    AppendNChar(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.NTEXT:
                    AppendNText(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.NUMERIC:
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr056", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unsupported_numeric_datatype_dot_par1}"), typeInfo.ColumnDataType), null, null, columnName);
                case ColumnDataType.NUMERICN:
                    AppendNumericN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.NVARCHAR:
                    AppendNVarChar(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.SYS_NAME:
                    AppendSysName(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.SSVARIANT:
                    // The variant writer gets neither typeInfo nor the TDS version. Its bytes come
                    // entirely from the value's RawData.
                    AppendSsVariant(owner, executionOptions, pool, buffers, value, cache, columnName);
                    break;
                case ColumnDataType.TEXT:
                    AppendText(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.TIMEN:
                    AppendTimeN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                    break;
                case ColumnDataType.VARBINARY:
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr057", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unsupported_varbinary_datatype_dot_par1}"), typeInfo.ColumnDataType), null, null, columnName);
                case ColumnDataType.VARCHAR:
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr058", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unsupported_varchar_datatype_dot_par1}"), typeInfo.ColumnDataType), null, null, columnName);
                case ColumnDataType.BINARY:
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr059", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unsupported_binary_datatype_dot_par1}"), typeInfo.ColumnDataType), null, null, columnName);
                case ColumnDataType.XML:
                    // XML takes no typeInfo. Only the TDS version decides whether it can be
                    // written at all.
                    AppendXml(owner, executionOptions, pool, buffers, tdsVersion, value, cache, columnName);
                    break;
                // A NULL-typed column adds no bytes whatever value holds, so the row simply
                // continues with the next column.
                case ColumnDataType.NULL:
                    break;
                default:throw new DraritixTdsException(owner, executionOptions, "itgenrtr062", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unsupported_datatype_dot_par1}"), typeInfo.ColumnDataType), null, null, columnName);
            }
        }

        #region Internal methods

        /// <summary>
        /// Calculates the number of BCP time units since the specified time value.
        /// </summary>
        /// <param name="time">Time difference to convert to units</param>
        /// <param name="scale">The number of digits after decimal separator of seconds value</param>
        private static ulong ConvertTimeValue(TimeSpan time, byte scale)
        {
            // TicksPerUnitOfScale[scale] is the number of ticks in one unit of the requested
            // fractional precision. Adding half a unit before the integer division rounds to the
            // nearest unit, with halves going up. For a unit of 1000 ticks, 1499 ticks gives (1499
            // + 500) / 1000 = 1 and 1500 ticks gives 2.
            var unit = TdsConstants.TicksPerUnitOfScale[scale];
            return (ulong)((time.Ticks + (unit / 2)) / unit);
        }

        private static string GetString(GlobalState owner, ExecutionOptions executionOptions, object value)
        {
            // Both null and DBNull map to null, and every caller turns that into the null marker
            // of its own layout. Any other value is converted to text by DataBasicUtility.
            return value != null && value != DBNull.Value ? DataBasicUtility.ConvertToString(owner, executionOptions, value) : null;
        }

        #endregion

        #region Append-methods

        /// <summary>
        /// Writes a nullable integer as a one-byte length taken from the column metadata, then a
        /// little-endian body of that width. Only a C# null produces the null marker; DBNull is
        /// passed on to the fixed-width writer's converter. The width comes from typeInfo and not
        /// from the value, so the value is fitted to the declared width by that writer's
        /// conversion.
        /// </summary>
        private static void AppendIntN(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (value != null)
            {
                // The metadata length is required because it forms the prefix and also selects the
                // body width.
                if (typeInfo.LengthBytes == null)
                {
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr066", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_length_dot}"), null, null, columnName);
                }

                {
                    // length
                    var buffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 1);
                    // The prefix buffer is added before the width is checked. An unsupported
                    // length therefore throws after one byte has already gone into buffers.
                    buffers.Add(buffer);
                    var index = 0;

                    // The prefix is the declared width, so the reader expects exactly that many
                    // body bytes next.
                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn329", (byte)typeInfo.LengthBytes.Value, index);
                }

                // Widths 1, 2, 4 and 8 go to the Int1, Int2, Int4 and Int8 writers. For example,
                // LengthBytes 4 with value 7 produces the prefix 04 and then 07 00 00 00.
                switch (typeInfo.LengthBytes.Value)
                {
                    case 1:
                        AppendInt1(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                        break;
                    case 2:
                        AppendInt2(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                        break;
                    case 4:
                        AppendInt4(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                        break;
                    case 8:
                        AppendInt8(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                        break;
                    default: throw new DraritixTdsException(owner, executionOptions, "itgenrtr065", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_length_unsupported_dot_par1}"), typeInfo.LengthBytes), null, null, columnName);
                }
            }
            else
            {
                // For null, the cached ByteLengthNull buffer replaces both prefix and body.
                buffers.Add(cache.ByteLengthNull);
            }
        }

        /// <summary>
        /// Nullable float: a length byte from the metadata, then a four-byte or eight-byte body.
        /// Only a C# null produces the null marker, and only widths 4 and 8 are accepted.
        /// </summary>
        private static void AppendFltN(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (value != null)
            {
                if (typeInfo.LengthBytes == null)
                {
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr074", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_length_dot}"), null, null, columnName);
                }

                {
                    // length
                    var buffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 1);
                    buffers.Add(buffer);
                    var index = 0;

                    // As in AppendIntN, the prefix is already in buffers when an unsupported width
                    // throws below.
                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn671", (byte)typeInfo.LengthBytes.Value, index);
                }

                switch (typeInfo.LengthBytes.Value)
                {
                    case 4:
                        AppendFlt4(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                        break;
                    case 8:
                        AppendFlt8(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                        break;
                    default: throw new DraritixTdsException(owner, executionOptions, "itgenogn672", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_length_unsupported_dot_par1}"), typeInfo.LengthBytes), null, null, columnName);
                }
            }
            else
            {
                buffers.Add(cache.ByteLengthNull);
            }
        }

        /// <summary>
        /// Fixed four-byte float with no prefix. FLT4 columns call this directly; AppendFltN calls
        /// it after writing its own length byte.
        /// </summary>
        private static void AppendFlt4(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            // When the converter yields no value, 0 is written instead of a null marker, because
            // this layout has no null form.
            var floatValue = DataUtility.ConvertToFloat(owner, executionOptions, value) ?? 0f;

            var dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 4);
            buffers.Add(dataBuffer);
            var index = 0;

            index = dataBuffer.WriteFloatLE(owner, executionOptions, "itgenogn674", floatValue, index);
        }

        /// <summary>
        /// Fixed eight-byte double with no prefix. When the converter yields no value it falls back
        /// to 0, as AppendFlt4 does.
        /// </summary>
        private static void AppendFlt8(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            var doubleValue = DataUtility.ConvertToDouble(owner, executionOptions, value) ?? 0d;

            var dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 8);
            buffers.Add(dataBuffer);
            var index = 0;

            index = dataBuffer.WriteDoubleLE(owner, executionOptions, "itgenogn675", doubleValue, index);
        }

        /// <summary>
        /// Writes binary data as a two-byte little-endian length followed by the raw bytes, in one
        /// pooled buffer. Anything that is not a byte array, including DBNull and values of other
        /// types, becomes null through the as-cast and produces the 0xFFFF marker with no body. The
        /// metadata length is not consulted.
        /// </summary>
        private static void AppendBigBinary(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            ByteBuffer dataBuffer;

            var data = value as byte[];

            if (data != null)
            {
                dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2 + data.Length);
                var index = 0;

                // Example: the array {0xAB, 0xCD} produces 02 00 AB CD, four bytes in total.
                index = dataBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn668", (ushort)data.Length, index);
                index = dataBuffer.Write(owner, executionOptions, "itgenogn669", data, index);
            }
            else
            {
                dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2);
                var index = 0;

                // A two-byte length of 0xFFFF marks null in this short length-prefixed form.
                index = dataBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn670", 0xFFFF, index);
            }

            buffers.Add(dataBuffer);
        }

        /// <summary>
        /// Converts the value to text, encodes it as ASCII and writes a two-byte length followed by
        /// the bytes. No padding to the declared column width is added, and null or DBNull produces
        /// the 0xFFFF marker.
        /// </summary>
        private static void AppendBigChar(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            string data = GetString(owner, executionOptions, value);
            ByteBuffer dataBuffer;

            if (data != null)
            {
                // Sizing by data.Length works because Encoding.ASCII yields one byte per
                // character. Characters outside ASCII are replaced by '?' rather than dropped, so
                // the byte count still equals the character count.
                dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2 + data.Length);
                var index = 0;

                index = dataBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn656", (ushort)data.Length, index);
                index = dataBuffer.Write(owner, executionOptions, "itgenogn657", Encoding.ASCII.GetBytes(data), index);
            }
            else
            {
                dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2);
                var index = 0;

                index = dataBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn658", 0xFFFF, index);
            }

            buffers.Add(dataBuffer);
        }

        /// <summary>
        /// Writes UTF-16LE text either as PLP, for max-length columns on TDS 7.2 or later, or with
        /// a two-byte prefix holding the byte count. Strings of up to 100 characters come from a
        /// per-string cache, so a repeated value reuses one prebuilt buffer. Longer strings and
        /// nulls are built from the pool on every call. The byte count is twice the character
        /// count: "ab" gives the prefix 04 00 followed by 61 00 62 00.
        /// </summary>
        private static void AppendNVarChar(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (typeInfo.LengthBytes == null)
            {
                // Unlike the other checks, this error puts the type and column name into the
                // message and carries the value, cut to 256 characters, as the last argument.
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr049", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr049_msg_par2"), typeInfo.ColumnDataType, columnName), null, null, $"{value}".CutOutWithEllipsis(256));
            }

            var columnLength = typeInfo.LengthBytes.Value;
            var data = GetString(owner, executionOptions, value);
            ByteBuffer dataBuffer;

            // 0xFFFF is the max-length marker. On versions before 7.2, such a column falls through
            // to the two-byte prefix form instead of PLP.
            if (columnLength == 0xFFFF && IsLargeType(tdsVersion))
            {
                // The PLP cache is kept apart from the plain one because the same string has a
                // different byte layout in each form.
                if (data != null && data.Length <= 100)
                {
                    // The factory passes a null pool, so the cached buffer is not drawn from the
                    // pool supplied to this call. The lambda uses the captured data, which equals
                    // the key x.
                    dataBuffer = cache.NVarcharPlp.GetOrAdd(data,
                        x => AppendPlpTypeWithLength(owner, executionOptions, null, Encoding.Unicode.GetBytes(data)));
                }
                else
                {
                    // Null reaches this branch as well and becomes the eight-byte PLP null marker
                    // inside AppendPlpTypeWithLength.
                    var dataBytes = data != null ? Encoding.Unicode.GetBytes(data) : null;
                    dataBuffer = AppendPlpTypeWithLength(owner, executionOptions, pool, dataBytes);
                }
            }
            else if (data != null && data.Length <= 100)
            {
                // Non-PLP strings of up to 100 characters are cached with their two-byte prefix
                // included. A cache hit therefore adds a complete column segment without any
                // encoding work.
                dataBuffer = cache.NVarchar.GetOrAdd(data,
                    x =>
                    {
                        var dataBytes = Encoding.Unicode.GetBytes(data);
                        var byteBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, null, 2 + dataBytes.Length);
                        var index = 0;

                        index = byteBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn324", (ushort)dataBytes.Length, index);
                        index = byteBuffer.Write(owner, executionOptions, "itgenogn325", dataBytes, index);

                        return byteBuffer;
                    });
            }
            else
            {
                // Both strings longer than 100 characters and nulls land here, because the cached
                // branch above requires data != null.
                var dataBytes = data != null ? Encoding.Unicode.GetBytes(data) : null;

                if (dataBytes != null)
                {
                    dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2 + dataBytes.Length);
                    var index = 0;

                    // The prefix is the UTF-16 byte count, not the character count: a
                    // 150-character string gives 300, written as 2C 01.
                    index = dataBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn994", (ushort)dataBytes.Length, index);
                    index = dataBuffer.Write(owner, executionOptions, "itgenogn996", dataBytes, index);
                }
                else
                {
                    dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2);
                    var index = 0;

                    index = dataBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn998", 0xFFFF, index);
                }
            }

            buffers.Add(dataBuffer);
        }

        /// <summary>
        /// XML is written only as PLP. On a TDS version below 7.2 an error is raised before any
        /// buffer is added. The text is encoded as UTF-16LE, and null or DBNull becomes the PLP
        /// null marker.
        /// </summary>
        private static void AppendXml(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (!IsLargeType(tdsVersion))
            {
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr133", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ctr003_msg_par1}"), tdsVersion), null, null, columnName);
            }

            var data = GetString(owner, executionOptions, value);

            buffers.Add(AppendPlpTypeWithLength(owner, executionOptions, pool, data != null ? Encoding.Unicode.GetBytes(data) : null));
        }

        /// <summary>
        /// Writes variable binary data either as PLP (max length on TDS 7.2 or later) or with a
        /// two-byte length prefix. Null becomes the eight-byte all-ones marker in the first form
        /// and 0xFFFF in the second.
        /// </summary>
        private static void AppendBigVarBinary(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (typeInfo.LengthBytes == null)
            {
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr072", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_length_dot}"), null, null, columnName);
            }

            var columnLength = typeInfo.LengthBytes.Value;
            // The hard cast throws InvalidCastException for anything other than a byte array or
            // null, DBNull included. AppendBigBinary instead treats such values as null through
            // its as-cast.
            var wrd = (byte[])value;
            // The same version and length test as in AppendNVarChar decides the layout. Before
            // 7.2, a max-length column uses the two-byte form.
            if (columnLength == 0xFFFF && IsLargeType(tdsVersion))
            {
                buffers.Add(AppendPlpTypeWithLength(owner, executionOptions, pool, wrd));
            }
            else
            {
                ByteBuffer dataBuffer;

                if (wrd != null)
                {
                    dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2 + wrd.Length);
                    var index = 0;

                    // Example: a five-byte array gives 05 00 followed by the five bytes.
                    index = dataBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn659", (ushort)wrd.Length, index);
                    index = dataBuffer.Write(owner, executionOptions, "itgenogn660", wrd, index);
                }
                else
                {
                    dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2);
                    var index = 0;

                    index = dataBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn661", 0xFFFF, index);
                }

                buffers.Add(dataBuffer);
            }
        }

        /// <summary>
        /// Writes variable ASCII text as PLP or with a two-byte length, with the same version and
        /// length test as AppendNVarChar but without any caching.
        /// </summary>
        private static void AppendBigVarChar(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (typeInfo.LengthBytes == null)
            {
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr073", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_length_dot}"), null, null, columnName);
            }

            var columnLength = typeInfo.LengthBytes.Value;
            var data = GetString(owner, executionOptions, value);
            // The bytes are encoded once before the branch, so both layouts carry the same ASCII
            // bytes, and null stays null for the PLP null marker.
            var dataBytes = data != null ? Encoding.ASCII.GetBytes(data) : null;
            if (columnLength == 0xFFFF && IsLargeType(tdsVersion))
            {
                buffers.Add(AppendPlpTypeWithLength(owner, executionOptions, pool, dataBytes));
            }
            else
            {
                ByteBuffer dataBuffer;

                if (data != null)
                {
                    // Unlike AppendBigChar, the prefix and size come from the encoded byte array
                    // rather than from the string length; with ASCII the two are equal.
                    dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2 + dataBytes.Length);
                    var index = 0;

                    index = dataBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn662", (ushort)dataBytes.Length, index);
                    index = dataBuffer.Write(owner, executionOptions, "itgenogn663", dataBytes, index);
                }
                else
                {
                    dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2);
                    var index = 0;

                    index = dataBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn664", 0xFFFF, index);
                }

                buffers.Add(dataBuffer);
            }
        }

        /// <summary>
        /// Fixed one-byte BIT has no null form. Only a boxed bool is accepted, and any other value,
        /// null included, throws NotSupportedException. Both outcomes reuse the cached TrueBit or
        /// FalseBit buffer, so nothing is taken from the pool.
        /// </summary>
        private static void AppendBit(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (value is bool)
            {
                bool bitValue = (bool)value;

                if (bitValue)
                {
                    buffers.Add(cache.TrueBit);
                }
                else
                {
                    buffers.Add(cache.FalseBit);
                }
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Nullable bit: the cached TrueBitN and FalseBitN buffers already contain the length
        /// prefix. A C# null maps to ByteLengthNull, while DBNull is not null here and so throws
        /// NotSupportedException.
        /// </summary>
        private static void AppendBitN(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (value is bool)
            {
                bool bitValue = (bool)value;

                if (bitValue)
                {
                    buffers.Add(cache.TrueBitN);
                }
                else
                {
                    buffers.Add(cache.FalseBitN);
                }
            }
            else if (value == null)
            {
                buffers.Add(cache.ByteLengthNull);
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Widens a boxed byte to a boxed short before it reaches the DataUtility converters. Any
        /// other value, null included, is returned unchanged. The Int2, Int4 and Int8 writers apply
        /// it, but AppendInt1 does not.
        /// </summary>
        private static object MapToShortIfNeeded(Object parameterValue)
        {

            if (parameterValue is byte)
            {
                return (short)(byte)parameterValue;
            }

            return parameterValue;
        }

        /// <summary>
        /// Writes a fixed eight-byte little-endian integer with no prefix. When the converter
        /// yields no value, 0 is written, which falls into the cached range.
        /// </summary>
        private static void AppendInt8(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            var int8Value = DataUtility.ConvertToLong(owner, executionOptions, MapToShortIfNeeded(value)) ?? 0;
            ByteBuffer dataBuffer;

            // Values 0 through 100 reuse one buffer per value, built once with a null pool. For
            // example, 42 returns the cached 2A 00 00 00 00 00 00 00. Negative and larger values
            // are built from the pool on every call: -1 becomes FF FF FF FF FF FF FF FF.
            if (int8Value >= 0 && int8Value <= 100)
            {
                dataBuffer = cache.IntN8.GetOrAdd(int8Value,
                    x =>
                    {
                        var byteBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, null, 8);
                        var index = 0;

                        index = byteBuffer.WriteInt64LE(owner, executionOptions, "itgenogn770", int8Value, index);

                        return byteBuffer;
                    });
            }
            else
            {
                dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 8);
                var index = 0;

                index = dataBuffer.WriteInt64LE(owner, executionOptions, "itgenogn319", int8Value, index);
            }
            buffers.Add(dataBuffer);
        }

        /// <summary>
        /// Fixed four-byte little-endian integer. Values 0 to 100 come from the IntN4 cache, and
        /// all others come from a new pooled buffer. For example, 300 is written as 2C 01 00 00.
        /// </summary>
        private static void AppendInt4(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            var int4Value = DataUtility.ConvertToInt32(owner, executionOptions, MapToShortIfNeeded(value)) ?? 0;
            ByteBuffer dataBuffer;

            if (int4Value >= 0 && int4Value <= 100)
            {
                dataBuffer = cache.IntN4.GetOrAdd(int4Value,
                    x =>
                    {
                        var byteBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, null, 4);
                        var index = 0;

                        index = byteBuffer.WriteInt32LE(owner, executionOptions, "itgenogn769", int4Value, index);

                        return byteBuffer;
                    });
            }
            else
            {
                dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 4);
                var index = 0;

                index = dataBuffer.WriteInt32LE(owner, executionOptions, "itgenogn318", int4Value, index);
            }
            buffers.Add(dataBuffer);
        }

        /// <summary>
        /// Fixed two-byte little-endian integer, cached for 0 to 100 in the same way as the wider
        /// writers. For example, -2 is written as FE FF from a pooled buffer.
        /// </summary>
        private static void AppendInt2(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            var int2Value = DataUtility.ConvertToShort(owner, executionOptions, MapToShortIfNeeded(value)) ?? 0;
            ByteBuffer dataBuffer;

            if (int2Value >= 0 && int2Value <= 100)
            {
                dataBuffer = cache.IntN2.GetOrAdd(int2Value,
                    x =>
                    {
                        var byteBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, null, 2);
                        var index = 0;

                        index = byteBuffer.WriteInt16LE(owner, executionOptions, "itgenogn768", int2Value, index);

                        return byteBuffer;
                    });
            }
            else
            {
                dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2);
                var index = 0;

                index = dataBuffer.WriteInt16LE(owner, executionOptions, "itgenogn317", int2Value, index);
            }

            buffers.Add(dataBuffer);
        }

        /// <summary>
        /// Writes a single unsigned byte with no prefix. The value goes straight to ConvertToByte
        /// without the byte-to-short widening used by the wider writers, and a missing result
        /// becomes 0.
        /// </summary>
        private static void AppendInt1(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            var int1Value = DataUtility.ConvertToByte(owner, executionOptions, value) ?? 0;
            ByteBuffer dataBuffer;

            if (int1Value >= 0 && int1Value <= 255)
            {
                // Each distinct byte value gets its own cached one-byte buffer, built with a null
                // pool.
                dataBuffer = cache.IntN1.GetOrAdd(int1Value,
                    x =>
                    {
                        var byteBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, null, 1);
                        var index = 0;

                        index = byteBuffer.WriteUInt8(owner, executionOptions, "itgenogn767", int1Value, index);

                        return byteBuffer;
                    });
            }
            else
            {
                dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 1);
                var index = 0;

                index = dataBuffer.WriteUInt8(owner, executionOptions, "itgenogn316", int1Value, index);
            }
            buffers.Add(dataBuffer);
        }

        /// <summary>
        /// Writes DATE as the length 3 followed by the day count since
        /// TdsConstants.Sql0001DateTimeValue, in three little-endian bytes. Only a C# null produces
        /// the null marker. If the converter yields no value, DateTime.MinValue is used instead.
        /// </summary>
        private static void AppendDateN(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (value != null)
            {
                ByteBuffer dataBuffer;
                // The int cast truncates TotalDays, so any time of day is dropped rather than
                // rounded.
                var days = (int)((DataUtility.ConvertToDateTime(owner, executionOptions, value) ?? DateTime.MinValue) - TdsConstants.Sql0001DateTimeValue).TotalDays;

                // Example: 738000 days is 0x0B42D0, written after the length as D0 42 0B.
                var day1 = (byte)(days);
                var day2 = (byte)(days >> 8);
                var day3 = (byte)(days >> 16);

                dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 4);
                buffers.Add(dataBuffer);
                var index = 0;

                index = dataBuffer.WriteUInt8(owner, executionOptions, "itgenogn333", 3, index);
                index = dataBuffer.WriteUInt8(owner, executionOptions, "itgenogn335", day1, index);
                index = dataBuffer.WriteUInt8(owner, executionOptions, "itgenogn336", day2, index);
                index = dataBuffer.WriteUInt8(owner, executionOptions, "itgenogn337", day3, index);
            }
            else
            {
                buffers.Add(cache.ByteLengthNull);
            }
        }

        /// <summary>
        /// Writes a fixed four-byte small datetime: an unsigned 16-bit day count since
        /// Sql1900DateTimeValue, then the minute of the day, both little-endian. Null has no
        /// representation in this layout and throws.
        /// </summary>
        private static void AppendDateTim4(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (value != null)
            {
                ByteBuffer dataBuffer;
                var time = (TimeSpan)((DataUtility.ConvertToDateTime(owner, executionOptions, value) ?? DateTime.MinValue) - TdsConstants.Sql1900DateTimeValue);
                // The whole difference is rounded to the nearest minute, with halves away from
                // zero, before it is split. Example: 1 day 12:00:40 is 2160.67 minutes, which
                // rounds to 2161, giving day 1 and minute 721. 23:59:30 rounds up to the next day
                // with minute 0.
                var daysAndMinutes = (int)Math.Round(time.TotalMinutes, MidpointRounding.AwayFromZero);

                var days = (ushort)(daysAndMinutes / MinutesPerDay);
                var minutes = (ushort)(daysAndMinutes % MinutesPerDay);

                dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 4);
                buffers.Add(dataBuffer);
                var index = 0;

                index = dataBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn698", days, index);
                index = dataBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn699", minutes, index);
            }
            else
            {
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr107", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_null_not_supported_dot}"), null, null, columnName);
            }
        }

        /// <summary>
        /// Writes the fixed eight-byte datetime: a signed 32-bit day count since
        /// Sql1900DateTimeValue, then the rest of that day counted in 1/300-second units. Null
        /// throws, because this layout has no null form.
        /// </summary>
        private static void AppendDateTime(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (value != null)
            {
                ByteBuffer dataBuffer;
                var time = (TimeSpan)((DataUtility.ConvertToDateTime(owner, executionOptions, value) ?? DateTime.MinValue) - TdsConstants.Sql1900DateTimeValue);

                // The whole days are truncated from TotalDays, then subtracted so that the second
                // field covers only the time of day.
                var days = (int)time.TotalDays;

                time = time.Subtract(new TimeSpan(days, 0, 0, 0));
                // Example: a difference of 2 days and 0.5 s gives days 2 and 0.5 × 300 = 150,
                // written as 02 00 00 00 then 96 00 00 00.
                var seconds = (uint)Math.Round(time.TotalSeconds * 300d, MidpointRounding.AwayFromZero);   // Units of 1/300 second.

                dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 8);
                buffers.Add(dataBuffer);
                var index = 0;

                index = dataBuffer.WriteInt32LE(owner, executionOptions, "itgenogn700", days, index);
                index = dataBuffer.WriteUInt32LE(owner, executionOptions, "itgenogn701", seconds, index);
            }
            else
            {
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr108", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_null_not_supported_dot}"), null, null, columnName);
            }
        }

        /// <summary>
        /// Nullable datetime: a length byte from the metadata, then either a four-byte (days,
        /// minutes) body or an eight-byte (days, 1/300 s) body. The bodies are computed as in
        /// AppendDateTim4 and AppendDateTime. Unlike those fixed-width writers, a C# null is
        /// written as ByteLengthNull instead of being rejected.
        /// </summary>
        private static void AppendDateTimeN(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (value != null)
            {
                var val = DataUtility.ConvertToDateTime(owner, executionOptions, value) ?? DateTime.MinValue;

                // The difference is computed before the metadata is checked, so a missing length
                // is reported only after the value has been converted.
                TimeSpan time = val - TdsConstants.Sql1900DateTimeValue;
                if (typeInfo.LengthBytes == null)
                {
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr103", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_length_dot}"), null, null, columnName);
                }

                {
                    // length
                    var buffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 1);
                    buffers.Add(buffer);
                    var index = 0;

                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn989", (byte)typeInfo.LengthBytes.Value, index);
                }

                switch (typeInfo.LengthBytes.Value)
                {
                    case 4:
                        {
                            // Same minute rounding and day split as AppendDateTim4, so 23:59:30
                            // moves into the next day.
                            int daysAndMinutes = (int)Math.Round(time.TotalMinutes, MidpointRounding.AwayFromZero);
                            var days = (ushort)(daysAndMinutes / MinutesPerDay);
                            var minutes = (ushort)(daysAndMinutes % MinutesPerDay);

                            var dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 4);
                            buffers.Add(dataBuffer);
                            var index = 0;

                            index = dataBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn695", days, index);
                            dataBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn696", minutes, index);
                        }
                        break;
                    case 8:
                        {
                            // Same truncate-then-subtract steps as AppendDateTime, so the
                            // 1/300-second count covers only the time of day.
                            int days = (int)time.TotalDays;
                            time = time.Subtract(new TimeSpan(days, 0, 0, 0));

                            // Units of 1/300 second.
                            uint threeHundredths = (uint)Math.Round(time.TotalSeconds * 300d, MidpointRounding.AwayFromZero);

                            var dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 8);
                            buffers.Add(dataBuffer);
                            var index = 0;

                            index = dataBuffer.WriteInt32LE(owner, executionOptions, "itgenogn697", days, index);
                            dataBuffer.WriteUInt32LE(owner, executionOptions, "itgenogn682", threeHundredths, index);
                        }
                        break;
                    default: throw new DraritixTdsException(owner, executionOptions, "itgenrtr104", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_length_unsupported_dot_par1}"), typeInfo.LengthBytes), null, null, columnName);
                }

            }
            else
            {
                buffers.Add(cache.ByteLengthNull);
            }
        }

        /// <summary>
        /// Writes TIME as a length byte and a body whose width depends on the scale. Only C# null
        /// gives the null marker.
        /// </summary>
        private static void AppendTimeN(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (value != null)
            {
                if (typeInfo.Scale == null)
                {
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr109", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_scale_dot}"), null, null, columnName);
                }

                byte timeValueUnits;
                // Scales 1–2 take 3 bytes, 3–4 take 4 and 5–7 take 5. Scale 0 is not listed and
                // raises the unexpected-scale error, whereas AppendDateTimeOffsetN accepts it.
                switch (typeInfo.Scale.Value)
                {
                    case 1:
                    case 2:
                        timeValueUnits = 3;
                        break;
                    case 3:
                    case 4:
                        timeValueUnits = 4;
                        break;
                    case 5:
                    case 6:
                    case 7:
                        timeValueUnits = 5;
                        break;
                    default: throw new DraritixTdsException(owner, executionOptions, "itgenrtr110", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unexpected_scale_dot_par1}"), typeInfo.Scale), null, null, columnName);
                }

                // The length byte and the time bytes share one buffer of 1 + width bytes, filled
                // in order through the returned index.
                var buffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 1 + timeValueUnits);
                buffers.Add(buffer);
                var index = 0;

                index = buffer.WriteUInt8(owner, executionOptions, "itgenogn379", timeValueUnits, index);

                // The unboxing cast requires a boxed TimeSpan. A DateTime, string or DBNull throws
                // InvalidCastException after the buffer has already been added. The date writers,
                // by contrast, go through DataUtility.
                var timeValue = (TimeSpan)value;

                // The rounded unit count is written least significant byte first. For example, the
                // count 0x01020304 in the four-byte case is written as 04 03 02 01.
                switch (timeValueUnits)
                {
                    case 3:
                        {
                            var value03 = (uint)ConvertTimeValue(timeValue, typeInfo.Scale.Value);

                            var value04 = (byte)value03;
                            var value05 = (byte)(value03 >> 8);
                            var value06 = (byte)(value03 >> 16);

                            index = buffer.WriteUInt8(owner, executionOptions, "itgenogn381", value04, index);
                            index = buffer.WriteUInt8(owner, executionOptions, "itgenogn382", value05, index);
                            index = buffer.WriteUInt8(owner, executionOptions, "itgenogn383", value06, index);
                        }
                        break;
                    case 4:
                        {
                            var value03 = (uint)ConvertTimeValue(timeValue, typeInfo.Scale.Value);

                            var value04 = (byte)value03;
                            var value05 = (byte)(value03 >> 8);
                            var value06 = (byte)(value03 >> 16);
                            var value07 = (byte)(value03 >> 24);

                            index = buffer.WriteUInt8(owner, executionOptions, "itgenogn384", value04, index);
                            index = buffer.WriteUInt8(owner, executionOptions, "itgenogn385", value05, index);
                            index = buffer.WriteUInt8(owner, executionOptions, "itgenogn386", value06, index);
                            index = buffer.WriteUInt8(owner, executionOptions, "itgenogn387", value07, index);
                        }
                        break;
                    case 5:
                        {
                            // Five bytes hold up to 40 bits, so this case keeps the full ulong
                            // instead of narrowing it to uint.
                            var value03 = ConvertTimeValue(timeValue, typeInfo.Scale.Value);

                            var value04 = (byte)value03;
                            var value05 = (byte)(value03 >> 8);
                            var value06 = (byte)(value03 >> 16);
                            var value07 = (byte)(value03 >> 24);
                            var value08 = (byte)(value03 >> 32);

                            index = buffer.WriteUInt8(owner, executionOptions, "itgenogn388", value04, index);
                            index = buffer.WriteUInt8(owner, executionOptions, "itgenogn389", value05, index);
                            index = buffer.WriteUInt8(owner, executionOptions, "itgenogn390", value06, index);
                            index = buffer.WriteUInt8(owner, executionOptions, "itgenogn391", value07, index);
                            index = buffer.WriteUInt8(owner, executionOptions, "itgenogn392", value08, index);
                        }
                        break;
                    default: throw new DraritixTdsException(owner, executionOptions, "itgenrtr111", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unexpected_length_dot_par1}"), timeValueUnits), null, null, columnName);
                }
            }
            else
            {
                buffers.Add(cache.ByteLengthNull);
            }
        }

        /// <summary>
        /// Writes DATETIME2 as a length byte (time width + 3), then the time of day, then the date,
        /// in that order. The DateTime's own time-of-day and date components are used without any
        /// time-zone shift. Only C# null gives the null marker.
        /// </summary>
        private static void AppendDateTime2N(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (value != null)
            {
                if (typeInfo.Scale == null)
                {
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr112", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_scale_dot}"), null, null, columnName);
                }
                byte timeValueUnits;
                switch (typeInfo.Scale.Value)
                {
                    case 1:
                    case 2:
                        timeValueUnits = 3;
                        break;
                    case 3:
                    case 4:
                        timeValueUnits = 4;
                        break;
                    case 5:
                    case 6:
                    case 7:
                        timeValueUnits = 5;
                        break;
                    default: throw new DraritixTdsException(owner, executionOptions, "itgenrtr113", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unexpected_scale_dot_par1}"), typeInfo.Scale), null, null, columnName);
                }
                // Example: scale 7 gives 5 time bytes, so the length is 8 and the buffer holds 9
                // bytes.
                var length = (byte)(timeValueUnits + 3);

                // length
                var buffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 1 + length);
                buffers.Add(buffer);
                var index = 0;

                index = buffer.WriteUInt8(owner, executionOptions, "itgenogn394", length, index);

                // A converter result with no value falls back to DateTime.MinValue, which gives
                // time 0 and the day count of MinValue relative to Sql0001DateTimeValue.
                var date = DataUtility.ConvertToDateTime(owner, executionOptions, value) ?? DateTime.MinValue;
                {
                    {
                        // TimeOfDay holds only the part after midnight. Rounding at the chosen
                        // scale is done by ConvertTimeValue.
                        TimeSpan timeValue = date.TimeOfDay;

                        switch (timeValueUnits)
                        {
                            case 3:
                                {
                                    var value03 = (uint)ConvertTimeValue(timeValue, typeInfo.Scale.Value);

                                    byte value04 = (byte)value03;
                                    byte value05 = (byte)(value03 >> 8);
                                    byte value06 = (byte)(value03 >> 16);

                                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn395", value04, index);
                                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn396", value05, index);
                                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn397", value06, index);
                                }
                                break;
                            case 4:
                                {
                                    var value03 = (uint)ConvertTimeValue(timeValue, typeInfo.Scale.Value);

                                    byte value04 = (byte)value03;
                                    byte value05 = (byte)(value03 >> 8);
                                    byte value06 = (byte)(value03 >> 16);
                                    byte value07 = (byte)(value03 >> 24);

                                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn398", value04, index);
                                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn399", value05, index);
                                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn400", value06, index);
                                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn401", value07, index);
                                }
                                break;
                            case 5:
                                {
                                    var value03 = ConvertTimeValue(timeValue, typeInfo.Scale.Value);

                                    byte value04 = (byte)value03;
                                    byte value05 = (byte)(value03 >> 8);
                                    byte value06 = (byte)(value03 >> 16);
                                    byte value07 = (byte)(value03 >> 24);
                                    byte value08 = (byte)(value03 >> 32);

                                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn402", value04, index);
                                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn403", value05, index);
                                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn404", value06, index);
                                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn405", value07, index);
                                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn406", value08, index);
                                }
                                break;
                            default: throw new DraritixTdsException(owner, executionOptions, "itgenrtr114", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unexpected_length_dot_par1}"), length), null, null, columnName);
                        }
                    }

                    {
                        // date.Date drops the time, so TotalDays is a whole number. The low three
                        // bytes of that day count are written little-endian after the time bytes.
                        var olDate = date.Date - TdsConstants.Sql0001DateTimeValue;
                        uint value03 = (uint)olDate.TotalDays;

                        byte value04 = (byte)value03;
                        byte value05 = (byte)(value03 >> 8);
                        byte value06 = (byte)(value03 >> 16);

                        index = buffer.WriteUInt8(owner, executionOptions, "itgenogn407", value04, index);
                        index = buffer.WriteUInt8(owner, executionOptions, "itgenogn408", value05, index);
                        index = buffer.WriteUInt8(owner, executionOptions, "itgenogn409", value06, index);
                    }
                }
            }
            else
            {
                buffers.Add(cache.ByteLengthNull);
            }
        }

        /// <summary>
        /// Writes DATETIMEOFFSET as a length byte, then the time of day, the date and a signed
        /// 16-bit offset in minutes. Time and date come from the UTC instant, while the offset
        /// field keeps the original zone. A boxed DateTimeOffset or DateTime is accepted; anything
        /// else, DBNull included, throws after the length byte has been added.
        /// </summary>
        private static void AppendDateTimeOffsetN(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (value != null)
            {
                if (typeInfo.Scale == null)
                {
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr115", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_scale_dot}"), null, null, columnName);
                }
                byte timeValueUnits;
                // Unlike TIME and DATETIME2, scale 0 is accepted here and shares the three-byte
                // width with scales 1 and 2.
                switch (typeInfo.Scale.Value)
                {
                    case 0:
                    case 1:
                    case 2:
                        timeValueUnits = 3;
                        break;
                    case 3:
                    case 4:
                        timeValueUnits = 4;
                        break;
                    case 5:
                    case 6:
                    case 7:
                        timeValueUnits = 5;
                        break;
                    default: throw new DraritixTdsException(owner, executionOptions, "itgenrtr116", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unexpected_scale_dot_par1}"), typeInfo.Scale), null, null, columnName);
                }
                // The body is the time bytes, 3 date bytes and 2 offset bytes. For example, scale
                // 7 gives 5 + 3 + 2 = 10.
                var length = (byte)(timeValueUnits + 3 + 2);

                // length
                var buffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 1 + length);
                buffers.Add(buffer);
                var index = 0;

                index = buffer.WriteUInt8(owner, executionOptions, "itgenogn702", length, index);

                DateTimeOffset date;
                if (value is DateTimeOffset)
                {
                    var datetimeoffsetValue = (DateTimeOffset)value;
                    date = datetimeoffsetValue;
                }
                else if (value is DateTime)
                {
                    var dtValue = (DateTime)value;
                    // The DateTimeOffset(DateTime) constructor follows the DateTime's Kind. A UTC
                    // value gets offset zero, while Local and Unspecified values get the local
                    // zone's offset.
                    date = new DateTimeOffset(dtValue);
                }
                else
                {
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr135", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unexpected_type_dot_par1}"), value == null ? "nullable" : value.GetType().Name), null, null, columnName);

                }
                {
                    // Example: 10:30 at offset +02:00 stores the UTC time of day 08:30, and the
                    // offset field later gets 120.
                    TimeSpan timeValue = date.UtcDateTime.TimeOfDay;

                    switch (timeValueUnits)
                    {
                        case 3:
                            {
                                var value03 = (uint)ConvertTimeValue(timeValue, typeInfo.Scale.Value);

                                byte value04 = (byte)value03;
                                byte value05 = (byte)(value03 >> 8);
                                byte value06 = (byte)(value03 >> 16);

                                index = buffer.WriteUInt8(owner, executionOptions, "itgenogn703", value04, index);
                                index = buffer.WriteUInt8(owner, executionOptions, "itgenogn704", value05, index);
                                index = buffer.WriteUInt8(owner, executionOptions, "itgenogn705", value06, index);
                            }
                            break;
                        case 4:
                            {
                                var value03 = (uint)ConvertTimeValue(timeValue, typeInfo.Scale.Value);

                                byte value04 = (byte)value03;
                                byte value05 = (byte)(value03 >> 8);
                                byte value06 = (byte)(value03 >> 16);
                                byte value07 = (byte)(value03 >> 24);

                                index = buffer.WriteUInt8(owner, executionOptions, "itgenogn706", value04, index);
                                index = buffer.WriteUInt8(owner, executionOptions, "itgenogn707", value05, index);
                                index = buffer.WriteUInt8(owner, executionOptions, "itgenogn708", value06, index);
                                index = buffer.WriteUInt8(owner, executionOptions, "itgenogn709", value07, index);
                            }
                            break;
                        case 5:
                            {
                                var value03 = ConvertTimeValue(timeValue, typeInfo.Scale.Value);

                                byte value04 = (byte)value03;
                                byte value05 = (byte)(value03 >> 8);
                                byte value06 = (byte)(value03 >> 16);
                                byte value07 = (byte)(value03 >> 24);
                                byte value08 = (byte)(value03 >> 32);

                                index = buffer.WriteUInt8(owner, executionOptions, "itgenogn710", value04, index);
                                index = buffer.WriteUInt8(owner, executionOptions, "itgenogn711", value05, index);
                                index = buffer.WriteUInt8(owner, executionOptions, "itgenogn712", value06, index);
                                index = buffer.WriteUInt8(owner, executionOptions, "itgenogn713", value07, index);
                                index = buffer.WriteUInt8(owner, executionOptions, "itgenogn714", value08, index);
                            }
                            break;
                        default: throw new DraritixTdsException(owner, executionOptions, "itgenrtr134", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unexpected_length_dot_par1}"), length), null, null, columnName);
                    }
                }

                {
                    // The UTC date can differ from the local date near midnight: 01:00 at +02:00
                    // is stored on the previous UTC day.
                    var olDate = date.UtcDateTime.Date - TdsConstants.Sql0001DateTimeValue;
                    uint value03 = (uint)olDate.TotalDays;

                    byte value04 = (byte)value03;
                    byte value05 = (byte)(value03 >> 8);
                    byte value06 = (byte)(value03 >> 16);

                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn715", value04, index);
                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn716", value05, index);
                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn717", value06, index);
                }

                {
                    // Negative offsets give negative minutes: -05:00 becomes -300, written as the
                    // two's-complement bytes D4 FE.
                    var offsetMinutes = (short)(date.Offset.TotalMinutes);

                    index = buffer.WriteInt16LE(owner, executionOptions, "itgenogn718", offsetMinutes, index);
                }
            }
            else
            {
                buffers.Add(cache.ByteLengthNull);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void AppendDecimaln(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            // DECIMALN shares the numeric layout, so every argument is passed unchanged to
            // AppendNumericN.
            AppendNumericN(owner,
                    executionOptions,
                    pool,
                    buffers,
                    typeInfo,
                    tdsVersion,
                    value,
                    cache,
                    columnName
                );
        }

        /// <summary>
        /// Writes fixed SMALLMONEY as a 32-bit little-endian count of ten-thousandths. Null throws,
        /// because this layout has no null form.
        /// </summary>
        private static void AppendMoney4(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (value != null)
            {
                var dval = DataUtility.ConvertToDecimal(owner, executionOptions, value) ?? 0m;
                // The int cast truncates toward zero: 1.23456 becomes 12345.6 and then 12345,
                // whereas the four-byte MONEYN case rounds the same input to 12346. A product
                // beyond the int range makes the cast throw OverflowException.
                var intVal = (int)(dval * 10_000m);
                {
                    var dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 4);
                    buffers.Add(dataBuffer);
                    var index = 0;

                    index = dataBuffer.WriteInt32LE(owner, executionOptions, "itgenogn285", intVal, index);
                }
            }
            else
            {
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr101", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_null_not_supported_dot}"), null, null, columnName);
            }
        }

        /// <summary>
        /// Writes MONEY as a 64-bit count of ten-thousandths, rounded with halves away from zero.
        /// The count is split into the high 32 bits followed by the low 32 bits, each
        /// little-endian. Null throws.
        /// </summary>
        private static void AppendMoney8(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (value != null)
            {
                var decimalValue = DataUtility.ConvertToDecimal(owner, executionOptions, value) ?? 0m;
                var longValue = (long)decimal.Round(decimalValue * 10_000m, 0, MidpointRounding.AwayFromZero);

                // Example: 1.23456 gives 12346, so the high part is 0 and the low part is 3A 30 00
                // 00. -1 gives -10000, so the high part is FF FF FF FF and the low part is F0 D8
                // FF FF.
                var intHighValue = (int)(longValue >> 32);
                var intLowValue = (int)(longValue);
                {
                    var dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 8);
                    buffers.Add(dataBuffer);
                    var index = 0;

                    index = dataBuffer.WriteInt32LE(owner, executionOptions, "itgenogn309", intHighValue, index);
                    index = dataBuffer.WriteInt32LE(owner, executionOptions, "itgenogn310", intLowValue, index);
                }
            }
            else
            {
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr102", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_null_not_supported_dot}"), null, null, columnName);
            }
        }

        /// <summary>
        /// Nullable money: a length byte from the metadata, then a four-byte or eight-byte body.
        /// Both bodies round halves away from zero, and only C# null gives the null marker.
        /// </summary>
        private static void AppendMoneyN(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (value != null)
            {
                if (typeInfo.LengthBytes == null)
                {
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr075", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_length_dot}"), null, null, columnName);
                }

                {
                    // length
                    var buffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 1);
                    buffers.Add(buffer);
                    var index = 0;

                    index = buffer.WriteUInt8(owner, executionOptions, "itgenogn676", (byte)typeInfo.LengthBytes.Value, index);
                }

                // The value is converted once, before the width switch, so both bodies scale the
                // same decimal by 10000.
                var decimalValue = DataUtility.ConvertToDecimal(owner, executionOptions, value) ?? 0m;

                switch (typeInfo.LengthBytes.Value)
                {
                    case 4:
                        {
                            var intValue = (int)decimal.Round(decimalValue * 10_000m, 0, MidpointRounding.AwayFromZero);

                            var dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 4);
                            buffers.Add(dataBuffer);
                            var index = 0;

                            index = dataBuffer.WriteInt32LE(owner, executionOptions, "itgenogn678", intValue, index);
                        }
                        break;
                    case 8:
                        {
                            var longValue = (long)decimal.Round(decimalValue * 10_000m, 0, MidpointRounding.AwayFromZero);

                            var dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 8);
                            buffers.Add(dataBuffer);
                            var index = 0;

                            index = dataBuffer.WriteInt32LE(owner, executionOptions, "itgenogn209", (int)(longValue >> 32), index);
                            // Writing the low half as uint gives the same four bytes as the signed
                            // write in AppendMoney8, because only the bit pattern is stored.
                            index = dataBuffer.WriteUInt32LE(owner, executionOptions, "itgenogn281", (uint)longValue, index);
                        }
                        break;
                    default: throw new DraritixTdsException(owner, executionOptions, "itgenrtr076", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_length_unsupported_dot_par1}"), typeInfo.LengthBytes), null, null, columnName);
                }
            }
            else
            {
                buffers.Add(cache.ByteLengthNull);
            }
        }

        /// <summary>
        /// Writes UTF-16LE text with a two-byte byte count, with no caching, no PLP form and no
        /// padding to the declared length. Null and DBNull give 0xFFFF.
        /// </summary>
        private static void AppendNChar(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            string data = GetString(owner, executionOptions, value);
            var dataBytes = data != null ? Encoding.Unicode.GetBytes(data) : null;
            ByteBuffer dataBuffer;

            if (data != null)
            {
                dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2 + dataBytes.Length);
                var index = 0;

                index = dataBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn665", (ushort)dataBytes.Length, index);
                index = dataBuffer.Write(owner, executionOptions, "itgenogn666", dataBytes, index);
            }
            else
            {
                dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2);
                var index = 0;

                index = dataBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn667", 0xFFFF, index);
            }

            buffers.Add(dataBuffer);
        }

        /// <summary>
        /// Writes DECIMALN/NUMERICN as a length byte, a sign byte (1 for zero or positive, 0 for
        /// negative) and the magnitude scaled by 10^scale as an unsigned little-endian integer.
        /// Only C# null gives the null marker.
        /// </summary>
        private static void AppendNumericN(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (value != null)
            {
                if (typeInfo.Precision == null)
                {
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr119", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_precision_dot}"), null, null, columnName);
                }
                if (typeInfo.Scale == null)
                {
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr120", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_scale_dot}"), null, null, columnName);
                }

                byte precision = typeInfo.Precision.Value;
                byte scale = typeInfo.Scale.Value;

                if (precision < MinPrecision || precision > MaxPrecision)
                {
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr121", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unexpected_precision_dot_par1}"), typeInfo.Precision));
                }

                var isNegative = false;

                // The sign is split off so that the BigInteger below is never negative and its
                // bytes hold only the magnitude.
                var dv = DataUtility.ConvertToDecimal(owner, executionOptions, value) ?? 0m;
                if (dv < 0)
                {
                    dv = -dv;
                    isNegative = true;
                }

                // The BigInteger(decimal) constructor truncates any fraction left after scaling,
                // so extra decimal places are dropped rather than rounded. For example, 12.345 at
                // scale 2 becomes 1234.5 and then 1234.
                var bits = new BigInteger(dv * DecimalEx.Pow(10, scale));
                var bytes = ToByteArray(bits);
                // The body width is the trimmed byte count rounded up to 4, 8, 12 or 16. For
                // example, 1234 is 0x04D2, two bytes, so length is 4 and byteCount is 5.
                var length = bytes.Length <= 4 ? 4 : bytes.Length <= 8 ? 8 : bytes.Length <= 12 ? 12 : 16;
                // byteCount counts the sign byte plus the body. The buffer adds one more byte for
                // the length prefix.
                var byteCount = (byte)(length + 1);

                {
                    var dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 1 + byteCount);
                    buffers.Add(dataBuffer);
                    var index = 0;

                    index = dataBuffer.WriteUInt8(owner, executionOptions, "itgenogn724", byteCount, index);
                    switch (isNegative)
                    {
                        case false: index = dataBuffer.WriteUInt8(owner, executionOptions, "itgenogn725", 1, index); break;
                        case true: index = dataBuffer.WriteUInt8(owner, executionOptions, "itgenogn726", 0, index); break;
                    }
                    // All four accepted widths write the trimmed bytes in the same way. The
                    // default is reached only when the magnitude needs more than 16 bytes.
                    switch (length)
                    {
                        case 4: index = dataBuffer.Write(owner, executionOptions, "itgenogn727", bytes, index); break;
                        case 8: index = dataBuffer.Write(owner, executionOptions, "itgenogn728", bytes, index); break;
                        case 12: index = dataBuffer.Write(owner, executionOptions, "itgenogn742", bytes, index); break;
                        case 16: index = dataBuffer.Write(owner, executionOptions, "itgenogn743", bytes, index); break;
                        default: throw new DraritixTdsException(owner, executionOptions, "itgenrtr117", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unexpected_length_dot_par1}"), length));
                    }
                }
            }
            else
            {
                buffers.Add(cache.ByteLengthNull);
            }
        }

        /// <summary>
        /// A sql_variant value must be a SqlVariantValue with non-null RawData. Nothing else is
        /// written for it, so any header has to be part of RawData already.
        /// </summary>
        private static void AppendSsVariant(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, object value, RowDataCache cache, string columnName)
        {
            if (value == null || value == DBNull.Value)
            {
                // Null and DBNull use the cached LongLengthNull buffer rather than the one-byte
                // null marker used by the other nullable types.
                buffers.Add(cache.LongLengthNull);
                return;
            }

            var sqlVariantValue = value as SqlVariantValue;

            if (sqlVariantValue == null || sqlVariantValue.RawData == null)
            {
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr068", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unexpected_type_dot_par1}"), value.GetType().Name), null, null, columnName);
            }

            buffers.Add(ByteBuffer.CreateWithPooling(owner, executionOptions, pool, sqlVariantValue.RawData));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void AppendSysName(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            // SYS_NAME columns are written exactly like NVARCHAR, including the caching and the
            // PLP rule.
            AppendNVarChar(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
        }

        /// <summary>
        /// Accepts only byte[], null or DBNull. Any other type throws before anything is appended,
        /// and the array is passed on unchanged to the text-pointer writer.
        /// </summary>
        private static void AppendImage(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            if (value != null && value != DBNull.Value && !(value is byte[]))
            {
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr118", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unexpected_type_dot_par1}"), value.GetType().Name), null, null, columnName);
            }

            byte[] data = (value == null || value == DBNull.Value) ? null : (byte[])value;

            AppendLongLengthTypeWithLength(
                owner,
                executionOptions,
                pool,
                buffers,
                data,
                cache
            );
        }

        /// <summary>
        /// Appends long length type e.g. image, text, ntext.
        /// </summary>
        private static void AppendLongLengthTypeWithLength(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ByteBufferPools pool,
            List<ByteBuffer> buffers,
            byte[] data,
            RowDataCache cache)
        {
            // Write NULL
            if (data == null)
            {
                // For null, only the cached ByteLengthNull buffer is added, with no text pointer,
                // timestamp or length.
                buffers.Add(cache.ByteLengthNull);
                return;
            }

            {
                // Write 16 - byte TEXTPTR
                ReadOnlySpan<byte> textptr = TdsConstants.DummyTextPointer;

                var index = 0;
                // Non-null data is written as three pooled buffers: a one-byte pointer length with
                // the pointer, then the timestamp bytes, then a 32-bit little-endian length with
                // the data.
                var dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 1 + textptr.Length);

                buffers.Add(dataBuffer);
                // The length byte is taken from the pointer constant itself, so the prefix always
                // matches DummyTextPointer's size.
                index = dataBuffer.WriteUInt8(owner, executionOptions, "itgenogn732", (byte)textptr.Length, index);
                index = dataBuffer.Write(owner, executionOptions, "itgenogn737", textptr.ToArray(), index);
            }

            {
                ReadOnlySpan<byte> timestamp = TdsConstants.DummyTextTimestamp;

                // Write 8 - byte TimeStamp
                var dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, timestamp.Length);

                buffers.Add(dataBuffer);
                // The timestamp has no length prefix of its own; its width is whatever
                // DummyTextTimestamp holds.
                dataBuffer.Write(owner, executionOptions, "itgenogn738", timestamp.ToArray(), 0);
            }

            {
                // Write actual length
                var dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 4 + data.Length);

                buffers.Add(dataBuffer);
                var index = 0;

                // Example: a three-byte array gives 03 00 00 00 followed by the three bytes. An
                // empty array gives a zero length with no data, which is distinct from null.
                index = dataBuffer.WriteInt32LE(owner, executionOptions, "itgenogn995", data.Length, index);
                index = dataBuffer.Write(owner, executionOptions, "itgenogn997", data, index);
            }
        }

        private static void AppendText(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            // TEXT uses ASCII, one byte per character, in the text-pointer layout. Null and DBNull
            // become ByteLengthNull through GetString.
            AppendString(owner, executionOptions, pool, buffers, Encoding.ASCII, value, cache);
        }

        private static void AppendNText(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            // NTEXT uses UTF-16LE, two bytes per character, in the same text-pointer layout as
            // TEXT.
            AppendString(owner, executionOptions, pool, buffers, Encoding.Unicode, value, cache);
        }

        /// <summary>
        /// Writes text as ASCII with a two-byte character-count prefix. Null and DBNull use the
        /// cached UShortLengthNull buffer instead of a newly built 0xFFFF prefix.
        /// </summary>
        private static void AppendVector(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            var data = GetString(owner, executionOptions, value);
            ByteBuffer dataBuffer;

            if (data != null)
            {
                dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2 + data.Length);
                int index = 0;

                index = dataBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn321", (ushort)data.Length, index);
                index = dataBuffer.Write(owner, executionOptions, "itgenogn322", Encoding.ASCII.GetBytes(data), index);
            }
            else
            {
                dataBuffer = cache.UShortLengthNull;
            }

            buffers.Add(dataBuffer);
        }

        /// <summary>
        /// Appends an UNIQUEIDENTIFIERN value.
        /// </summary>
        private static void AppendGuidN(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object value, RowDataCache cache, string columnName)
        {
            // Accepts a boxed Guid, or a string parsed by Guid.Parse, which throws FormatException
            // on malformed text. Other types, DBNull included, raise DraritixSystemException
            // rather than DraritixTdsException. Only C# null gives the null marker.
            ByteBuffer dataBuffer;
            if (value != null)
            {
                Guid? valueGuid;
                if (value is Guid)
                {
                    var guidValue = (Guid)value;
                    valueGuid = guidValue;
                }
                else if (value is string)
                {
                    var stringValue = (string)value;
                    valueGuid = Guid.Parse(stringValue);
                }
                else
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenrtr126", $"Cast to GUID to available for '{value}'.", null, null, columnName);
                }

                dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 1 + 16);
                int valueIndex = 0;

                valueIndex = dataBuffer.WriteUInt8(owner, executionOptions, "itgenogn415", 16, valueIndex);
                // Guid.ToByteArray stores the first three fields little-endian and the last eight
                // bytes in their given order, giving exactly the 16 bytes after the prefix.
                var dataBytes = valueGuid.Value.ToByteArray();
                valueIndex = dataBuffer.Write(owner, executionOptions, "itgenogn416", dataBytes, valueIndex);
            }
            else
            {
                dataBuffer = cache.ByteLengthNull;
            }
            buffers.Add(dataBuffer);
        }

        #region Internal methods

        /// <summary>
        /// Creates a buffer with the Partially Length-Prefixed (PLP) length and data.
        /// </summary>
        private static ByteBuffer AppendPlpTypeWithLength(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, byte[] data)
        {
            // See http://msdn.microsoft.com/en-us/library/dd340469.aspx
            List<ByteBuffer> dataElements = new List<ByteBuffer>();

            // Non-null layout: an 8-byte total length, then chunks each preceded by its 32-bit
            // length, then a zero-length terminator. An empty array writes a total of 0 and just
            // the terminator, which differs from the null marker.
            if (data != null)
            {
                var intBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 8);
                int offset = 0;

                offset = intBuffer.WriteUInt64LE(owner, executionOptions, "itgenogn648", (ulong)data.Length, offset);
                dataElements.Add(intBuffer);

                // Example: 25000 bytes give the total 25000 and chunks of 10240, 10240 and 4520
                // bytes, followed by the terminator.
                for (int i = 0; i < data.Length; i += 1024 * 10)
                {
                    var chunksize = (data.Length - i > 1024 * 10) ? 1024 * 10 : data.Length - i;
                    // AsMemory gives a view into the source array for the chunk, without
                    // allocating a separate array.
                    var temp = data.AsMemory(i, chunksize);
                    var buffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 4 + temp.Length);
                    var valueIndex = 0;

                    valueIndex = buffer.WriteUInt32LE(owner, executionOptions, "itgenogn649", (uint)(temp.Length), valueIndex);
                    valueIndex = buffer.Write(owner, executionOptions, "itgenogn650", temp, valueIndex);
                    dataElements.Add(buffer);
                }

                {
                    var buffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 4);
                    var index = 0;

                    // The zero chunk length ends the value. Without it, a reader cannot tell where
                    // the chunks stop.
                    index = buffer.WriteUInt32LE(owner, executionOptions, "itgenogn651", (uint)0, index);
                    dataElements.Add(buffer);
                }
            }
            else
            {
                // A PLP NULL is 0xFFFFFFFFFFFFFFFF as length.
                ByteBuffer dataBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 8);
                var index = 0;

                index = dataBuffer.WriteUInt64LE(owner, executionOptions, "itgenogn652", 0xFFFFFFFFFFFFFFFF, index);
                dataElements.Add(dataBuffer);
            }

            // All parts are combined into one ByteBuffer, so callers can add a single element to
            // their list or cache it as one value.
            return ByteBuffer.CreateWithPooling(owner, executionOptions, pool, dataElements);
        }

        /// <summary>
        /// Shared by TEXT and NTEXT; the encoding alone decides the bytes. Null text becomes a null
        /// array, so the long-length writer adds its null marker.
        /// </summary>
        private static void AppendString(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, Encoding encoding, object value, RowDataCache cache)
        {
            var data = GetString(owner, executionOptions, value);

            AppendLongLengthTypeWithLength(owner, executionOptions, pool, buffers, data != null ? encoding.GetBytes(data) : null, cache);
        }

        private static byte[] ToByteArray(BigInteger bigInteger)
        {
            var bytes = bigInteger.ToByteArray();

            // BigInteger is encoded on two's complement form with little-endian order.
            // Significant positive numbers in two's complement have their most significant bit set to 0,
            // which means that a padding zero may be written as the last byte.
            // This is unnecessary and must be removed.

            var i = bytes.Length;

            // The i > 1 bound keeps at least one byte, so zero stays [00]. For example, 128 comes
            // from BigInteger as [80 00] and is trimmed to [80].
            while (i > 1 && bytes[i - 1] == 0)
            {
                i--;
            }

            // When nothing was trimmed, the original array is returned without a copy.
            if (i == bytes.Length)
            {
                return bytes;
            }

            var temp = new byte[i];

            Array.Copy(bytes, temp, i);

            return temp;
        }

        /// <summary>
        /// True from TDS 7.2 onward. It decides whether max-length NVARCHAR, VARCHAR and VARBINARY
        /// use PLP, and whether XML can be written at all.
        /// </summary>
        private static bool IsLargeType(TdsVersion tdsVersion)
        {
            return tdsVersion.AtLeast(TdsVersion.V7_2);
        }

        #endregion

        #endregion
    }
}
