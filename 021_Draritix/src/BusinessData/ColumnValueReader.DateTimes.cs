/*
 * Decodes SQL Server datetime and smalldatetime column values from a TDS token stream into a
 * DateTime, or into null. ReadFixedDateTimeAsync takes the value's width from the column metadata,
 * while ReadNullableDateTimeAsync first reads a one-byte width from the stream itself. Both
 * methods then read the same two layouts. The 4-byte form is a day count plus minutes, and the
 * 8-byte form is a day count plus 1/300-second ticks. Each part is added to
 * TdsConstants.Sql1900DateTimeValue, and any other width raises a DraritixTdsException that
 * reports the column type and the width.
 */
using System;
using System.Threading.Tasks;
using ArgumentAccess;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.IO;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace BusinessData
{
    internal partial class ColumnValueReader : ValueReaderBase
    {
        private static async Task<object> ReadFixedDateTimeAsync(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ByteBufferPools pool,
            ITokenDataReader tokenStreamHandler,
            ColumnTypeInfo typeInfo)
        {
            // The width comes from typeInfo.LengthBytes, so no bytes are consumed to learn it, and
            // a width of 0 returns null without reading anything.
            var lengthBytes = typeInfo.LengthBytes;

            if (lengthBytes == 0)
            {
                return null;
            }
            else if (lengthBytes == 4)
            {
                // The day count has to be read before the minutes because the stream is read in
                // order. For example, 2 days and 90 minutes give the base value plus two days, one
                // hour and thirty minutes.
                var days = await tokenStreamHandler.ReadUInt16LE(owner, executionOptions, pool, "itgenogn536").DisabledConfigureAwait(false);
                var minutes = await tokenStreamHandler.ReadUInt16LE(owner, executionOptions, pool, "itgenogn537").DisabledConfigureAwait(false);

                DateTime parsed = TdsConstants.Sql1900DateTimeValue.AddDays(days).AddMinutes(minutes);

                return parsed;
            }
            else if (lengthBytes == 8)
            {
                var days = await tokenStreamHandler.ReadInt32LE(owner, executionOptions, pool, "itgenogn538").DisabledConfigureAwait(false);

                // Per [MS-TDS], ticks is in unit of 1/300 seconds
                var ticks = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn539").DisabledConfigureAwait(false);
                // Dividing by 300.0 rather than 300 keeps the fraction, so 450 ticks become 1.5
                // seconds.
                var seconds = ticks / 300.0;

                return TdsConstants.Sql1900DateTimeValue.AddDays(days).AddSeconds(seconds);
            }
            else
            {
                // The message is a translated template filled with the column's data type and the
                // width that matched neither layout.
                throw new DraritixTdsException(
                    owner,
                    executionOptions,
                    "itgenrtr014",
                    StringifyFormat.FormatSafe(
                        ((global::Draritix.Basics.ITranslator)global::Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr014_msg_par2"),
                        typeInfo.ColumnDataType,
                        lengthBytes));
            }
        }

        private static async Task<object> ReadNullableDateTimeAsync(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ByteBufferPools pool,
            ITokenDataReader tokenStreamHandler,
            ColumnTypeInfo typeInfo)
        {
            // This single byte from the stream is the value's width, and a width of 0 marks a NULL
            // value.
            var length = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn531").DisabledConfigureAwait(false);

            if (length == 0)
            {
                return null;
            }
            else if (length == 4)
            {
                var days = await tokenStreamHandler.ReadUInt16LE(owner, executionOptions, pool, "itgenogn532").DisabledConfigureAwait(false);
                // Here the minutes are read as a signed 16-bit value, while the fixed reader reads
                // them as unsigned.
                var minutes = await tokenStreamHandler.ReadInt16LE(owner, executionOptions, pool, "itgenogn533").DisabledConfigureAwait(false);

                return TdsConstants.Sql1900DateTimeValue.AddDays(days).AddMinutes(minutes);
            }
            else if (length == 8)
            {
                var days = await tokenStreamHandler.ReadInt32LE(owner, executionOptions, pool, "itgenogn534").DisabledConfigureAwait(false);

                // Per [MS-TDS], ticks is in unit of 1/300 seconds
                var ticks = await tokenStreamHandler.ReadInt32LE(owner, executionOptions, pool, "itgenogn535").DisabledConfigureAwait(false);
                // The ticks were read as a signed 32-bit value here, so 150 ticks give 0.5
                // seconds.
                var seconds = ticks / 300.0;

                return TdsConstants.Sql1900DateTimeValue.AddDays(days).AddSeconds(seconds);
            }
            else
            {
                // This follows the same error path as the fixed reader but uses its own error code
                // and message key.
                throw new DraritixTdsException(
                    owner,
                    executionOptions,
                    "itgenrtr013",
                    StringifyFormat.FormatSafe(
                        ((global::Draritix.Basics.ITranslator)global::Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr013_msg_par2"),
                        typeInfo.ColumnDataType,
                        length));
            }
        }
    }
}
