/*
 * Turns one column value into TDS row bytes. BuildColumnData picks a writer from the column's
 * declared data type and passes the caller's buffers list down, so the chosen writer can append to
 * it and a row's bytes build up in the order the writers run. Types with no writer raise a
 * translated DraritixTdsException that carries the column name, while the NULL type adds nothing.
 * WriteDateTimeOffsetN follows this pattern: a null value adds a ready-made marker from the
 * RowDataCache, and any other value gets a pooled buffer sized from the column scale. That buffer
 * is filled with a length byte and then the time, date and offset parts, little-endian, with a
 * write position passed from each write to the next.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Types.Data;
using Microsoft.Data.Tools.TdsLib.Utility;

namespace Microsoft.Data.Tools.TdsLib.Tokens.Row;

/// <summary>
/// Writes column data value as part of ROW and NBCROW packets.
/// </summary>
public static partial class ColumnDataWriter
{
    private const byte NullValue = 1;
    private const byte MaxPrecision = 38;
    /// <summary>
    /// Minutes in one day: 24 × 60 = 1440.
    /// </summary>
    private const int MinutesPerDay = 1440;

    /// <summary>
    /// Sends one value to the writer for typeInfo.ColumnDataType. Nothing is returned; any output
    /// is whatever the writer adds to buffers. The pool, the cache and tdsVersion are passed
    /// through untouched, and the column name is used only in error reports.
    /// </summary>
    public static void BuildColumnData(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, List<ByteBuffer> buffers, string columnName, ColumnTypeInfo typeInfo, object value, TdsVersion tdsVersion, RowDataCache cache)
    {
        switch (typeInfo.ColumnDataType)
        {
            case ColumnDataType.BIGCHAR:
                WriteBigChar(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.BIGVARBINARY:
                WriteBigVarBinary(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.BIGVARCHAR:
                WriteBigVarChar(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.NVARCHAR:
                WriteNVarChar(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.NTEXT:
                WriteNText(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.XML:
                // Unlike its neighbours, the XML writer gets no ColumnTypeInfo, so XML output
                // cannot depend on the column's type details.
                WriteXml(owner, executionOptions, pool, buffers, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.BIGBINARY:
                WriteBigBinary(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.BIT:
                WriteBit(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.BITN:
                WriteBitN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.DATEN:
                WriteDateN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.DATETIM4:
                WriteDateTim4(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.DATETIME:
                WriteDateTime(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.DATETIMN:
                WriteDateTimeN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.DATETIME2N:
                WriteDateTime2N(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.DATETIMEOFFSETN:
                WriteDateTimeOffsetN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.DECIMALN:
                WriteDecimalDecN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.FLT4:
                WriteFlt4(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.FLT8:
                WriteFlt8(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.FLTN:
                WriteFltN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.GUID:
                WriteGuid(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.IMAGE:
                WriteImage(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.INT1:
                WriteInt1(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.INT2:
                WriteInt2(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.INT4:
                WriteInt4(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.INT8:
                WriteInt8(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.INTN:
                WriteIntN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.MONEY4:
                WriteMoney4(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.MONEY:
                WriteMoney(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.MONEYN:
                WriteMoneyN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.NCHAR:
                WriteNChar(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.NUMERICN:
                WriteNumericN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.TEXT:
                WriteText(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.TIMEN:
                WriteTimeN(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;
            case ColumnDataType.SSVARIANT:
                // The variant writer gets neither typeInfo nor tdsVersion. Whatever it writes
                // depends only on the value and the cache.
                WriteSsVariant(owner, executionOptions, pool, buffers, value, cache, columnName);
                break;
            case ColumnDataType.SYS_NAME:
                WriteSysName(owner, executionOptions, pool, buffers, typeInfo, tdsVersion, value, cache, columnName);
                break;

            // Not implemented.
            case ColumnDataType.CHAR:
                // Each unsupported type throws with its own code string, and the translated
                // message is formatted with the data type. The caller can therefore tell from the
                // exception alone which type and column failed.
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr069", Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unsupported_char_datatype_dot_par1}"), typeInfo.ColumnDataType), null, null, columnName);
            case ColumnDataType.DECIMAL:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr051", Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unsupported_dec_datatype_dot_par1}"), typeInfo.ColumnDataType), null, null, columnName);
            case ColumnDataType.JSON:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr052", Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unsupported_json_datatype_dot_par1}"), typeInfo.ColumnDataType), null, null, columnName);
            // A NULL-typed column adds no buffer at all, so it takes no bytes in the row.
            case ColumnDataType.NULL:
                break;
            case ColumnDataType.NUMERIC:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr056", Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unsupported_numeric_datatype_dot_par1}"), typeInfo.ColumnDataType), null, null, columnName);
            case ColumnDataType.VARBINARY:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr057", Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unsupported_varbinary_datatype_dot_par1}"), typeInfo.ColumnDataType), null, null, columnName);
            case ColumnDataType.VARCHAR:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr058", Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unsupported_varchar_datatype_dot_par1}"), typeInfo.ColumnDataType), null, null, columnName);
            case ColumnDataType.BINARY:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr059", Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unsupported_binary_datatype_dot_par1}"), typeInfo.ColumnDataType), null, null, columnName);

            // Any data type not listed above ends up here, including any added to ColumnDataType
            // later without a matching case.
            default:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr062", Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unsupported_datatype_dot_par1}"), typeInfo.ColumnDataType), null, null, columnName);
        }
    }

    /// <summary>
    /// Writes DateTimeOffsetN value as part of ROW or NBCROW response
    /// </summary>
    private static void WriteDateTimeOffsetN(GlobalState gs, ExecutionOptions o, ByteBufferPools pool, List<ByteBuffer> buffers, ColumnTypeInfo typeInfo, TdsVersion tdsVersion, object? value, RowDataCache cache, string columnName)
    {
        // Null value.
        if (value == null)
        {
            // A null value is written as the cache's ByteLengthNull buffer instead of a buffer
            // rented from the pool. No scale or type checks run for it.
            buffers.Add(cache.ByteLengthNull);
            return;
        }

        // The scale must be present before any sizing, because the byte count of the time part
        // depends on it.
        if (!typeInfo.Scale.HasValue)
        {
            throw new DraritixTdsException(gs, o, "itgenrtr115", Draritix.Basics.Helpers.Translations.GetTranslation(gs, o, "{res:fenladex_uss_expected_scale_dot}"), columnName: columnName);
        }

        // Scale picks how many bytes the time part takes; the date always takes 3 and the offset
        // 2. Anything above 7 is not listed, so it throws here. For example, scale 7
        // gives 5 + 3 + 2 = 10 data bytes.
        var scaleCalculationResult = typeInfo.Scale.Value switch
        {
            0 or 1 or 2 => new { TimeByteSize = 3, TotalWriteSize = 3 + 3 + 2 },
            3 or 4 => new { TimeByteSize = 4, TotalWriteSize = 4 + 3 + 2 },
            5 or 6 or 7 => new { TimeByteSize = 5, TotalWriteSize = 5 + 3 + 2 },
            _ => throw new DraritixTdsException(gs, o, "itgenrtr116", Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslation(gs, o, "{res:fenladex_uss_unexpected_scale_dot_par1}"), typeInfo.Scale), columnName: columnName),
        };

        // 1 byte for length and then actual data.
        byte length = (byte)(scaleCalculationResult.TotalWriteSize);
        // One leading length byte plus the data bytes. For scale 7 that is 1 + 10 = 11 bytes, and
        // for scale 0 it is 1 + 8 = 9. The buffer is added to the list first and then filled in
        // place by the writes below.
        var buffer = ByteBuffer.CreateWithPooling(gs, o, pool, 1 + length);
        buffers.Add(buffer);

        // Each Write call returns the position just after what it wrote. Feeding that back in as
        // offset keeps the fields back to back, in the order length, time, date, offset.
        int offset = 0;

        // 1-byte Length.
        offset = buffer.WriteUInt8(gs, o, "itgenogn702", length, offset);

        // DateTimeOffset contains a DateTime and an Offset.
        // Offset represents the UTC offset in minutes.
        // Total length = 3 to 5 bytes for the time component, 3 bytes for the date component
        // + 2 bytes for the Offset component.

        DateTimeOffset dateTimeOffset;
        // A DateTimeOffset is used as it is.
        if (value is DateTimeOffset dto)
        {
            dateTimeOffset = dto;
        }
        else if (value is DateTime dt)
        {
            // A DateTime goes through the DateTimeOffset(DateTime) constructor. With Kind Utc this
            // gives a zero offset, and with Local or Unspecified it gives the local time zone's
            // offset for that moment.
            dateTimeOffset = new DateTimeOffset(dt);
        }
        else
        {
            {
                // Any other runtime type is rejected, and its type name is put into the message.
                var typeName = value == null ? "nullable" : value.GetType().Name;
                throw new DraritixTdsException(gs, o, "itgenrtr135", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(gs, o, "{res:fenladex_uss_unexpected_type_dot_par1}"), typeName), columnName: columnName);
            };
        }

        // First 3 to 5 bytes contain the time component.
        uint ticks = 0u;
        // The time and date bytes come from this value's UTC time (TimeOfDay and Date). The
        // offset is sent on its own in the last two bytes.
        TimeSpan result = dateTimeOffset.UtcDateTime.TimeOfDay;
        // The time count is stored little-endian in exactly as many bytes as the scale table
        // chose. Higher bits are cut off by the byte casts. For example, a count of 0x0A0B0C in 3
        // bytes is written as 0C 0B 0A.
        switch (scaleCalculationResult.TimeByteSize)
        {
            case 3:
                // In the 3- and 4-byte cases the result is narrowed to uint, which is enough
                // because at most 32 bits are written.
                ticks = (uint)CalculateIntegralTime(result, typeInfo.Scale.Value);

                byte b1 = (byte)(ticks);
                byte b2 = (byte)(ticks >> 8);
                byte b3 = (byte)(ticks >> 16);
                offset = buffer.WriteUInt8(gs, o, "itgenogn703", b1, offset);
                offset = buffer.WriteUInt8(gs, o, "itgenogn704", b2, offset);
                offset = buffer.WriteUInt8(gs, o, "itgenogn705", b3, offset);

                break;

            case 4:
                ticks = (uint)CalculateIntegralTime(result, typeInfo.Scale.Value);

                byte b1_1 = (byte)(ticks);
                byte b2_1 = (byte)(ticks >> 8);
                byte b3_1 = (byte)(ticks >> 16);
                byte b4_1 = (byte)(ticks >> 24);
                offset = buffer.WriteUInt8(gs, o, "itgenogn706", b1_1, offset);
                offset = buffer.WriteUInt8(gs, o, "itgenogn707", b2_1, offset);
                offset = buffer.WriteUInt8(gs, o, "itgenogn708", b3_1, offset);
                offset = buffer.WriteUInt8(gs, o, "itgenogn709", b4_1, offset);

                break;

            case 5:
                // The 5-byte case keeps a ulong, because the fifth byte needs the shift by 32, and
                // a 32-bit value cannot hold those bits.
                ulong ticks_1 = CalculateIntegralTime(result, typeInfo.Scale.Value);
                byte b1_2 = (byte)(ticks_1);
                byte b2_2 = (byte)(ticks_1 >> 8);
                byte b3_2 = (byte)(ticks_1 >> 16);
                byte b4_2 = (byte)(ticks_1 >> 24);
                byte b5_2 = (byte)(ticks_1 >> 32);
                offset = buffer.WriteUInt8(gs, o, "itgenogn710", b1_2, offset);
                offset = buffer.WriteUInt8(gs, o, "itgenogn711", b2_2, offset);
                offset = buffer.WriteUInt8(gs, o, "itgenogn712", b3_2, offset);
                offset = buffer.WriteUInt8(gs, o, "itgenogn713", b4_2, offset);
                offset = buffer.WriteUInt8(gs, o, "itgenogn714", b5_2, offset);

                break;
            // The scale switch only produces 3, 4 or 5. This branch reports the total length if
            // that table and this switch ever drift apart.
            default:
                var unexpectedLength = length;
                throw new DraritixTdsException(gs, o, "itgenrtr134", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(gs, o, "{res:fenladex_uss_unexpected_length_dot_par1}"), unexpectedLength), columnName: columnName);
        }

        // Date component - always 3 bytes.
        var dateTicks = (int)(dateTimeOffset.UtcDateTime.Date - TdsConstants.Sql0001DateTimeValue).TotalDays;
        // Days between TdsConstants.Sql0001DateTimeValue and the UTC date, stored in the low three
        // bytes, little-endian. Both operands are whole dates, so TotalDays is an integer and the
        // int cast loses nothing. For example, 300 days after the base date is 0x12C, written as
        // 2C 01 00.
        byte b1_3 = (byte)(dateTicks);
        byte b2_3 = (byte)(dateTicks >> 8);
        byte b3_3 = (byte)(dateTicks >> 16);
        offset = buffer.WriteUInt8(gs, o, "itgenogn715", b1_3, offset);
        offset = buffer.WriteUInt8(gs, o, "itgenogn716", b2_3, offset);
        offset = buffer.WriteUInt8(gs, o, "itgenogn717", b3_3, offset);

        // Last 2 bytes are of UTC Offset.
        offset = buffer.WriteInt16LE(gs, o, "itgenogn718", (short)dateTimeOffset.Offset.TotalMinutes, offset);
    }
}
