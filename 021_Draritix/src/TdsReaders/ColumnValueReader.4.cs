/*
 * Decodes two kinds of date/time column values from a TDS token stream into DateTime objects, or
 * null for a zero length. ParseDateAsync reads a one-byte length from the stream. It then reads a
 * little-endian time count and a three-byte day count, and scales the time count by the column's
 * Scale. ParseDateTimeAsync takes its length from the column metadata instead. It then reads a day
 * count plus either minutes or three-hundredths of a second.
 */
using System;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace TdsReaders
{
	internal partial class ColumnValueReader : A.ValueReaderBase
	{
		/// <summary>
		/// Needs typeInfo.Scale, because the time count is multiplied by the per-scale factor to
		/// get DateTime ticks. The result is the base date plus the day count plus the scaled time.
		/// </summary>
		public static async Task<object> ParseDateAsync(GlobalState owner, ExecutionOptions executionOptions, ITokenDataReader tokenStreamHandler, ColumnTypeInfo typeInfo, ByteBufferPools pool)
		{
			short? scale = typeInfo.Scale;

			// A missing scale throws before any byte is read, so the stream is left at the value's
			// length byte.
			if (!scale.HasValue)
			{
				throw new DraritixTdsException(owner, executionOptions, "itgenrtr028", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr028_msg"));
			}

			var length = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn593").DisabledConfigureAwait(false);

			// The length byte counts all value bytes. The last three always hold the day count,
			// and the rest (3, 4 or 5) hold the time count. Any other nonzero length falls through
			// to the exception at the end, after only the length byte has been consumed.
			switch (length)
			{
				case 0:
					return null;

				case 6:
				{
					uint timeByte0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn594").DisabledConfigureAwait(false);
					uint timeByte1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn595").DisabledConfigureAwait(false);
					uint timeByte2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn596").DisabledConfigureAwait(false);

					// Bytes are assembled low byte first. For example, bytes 0x10, 0x02, 0x00 give
					// 0x000210 = 528 units, which are then multiplied by the scale factor.
					var timeTicks = timeByte0 | (timeByte1 << 8) | (timeByte2 << 16);

					uint dayByte0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn597").DisabledConfigureAwait(false);
					uint dayByte1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn598").DisabledConfigureAwait(false);
					uint dayByte2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn599").DisabledConfigureAwait(false);

					var dayCount = dayByte0 | (dayByte1 << 8) | (dayByte2 << 16);

					return TdsConstants.Sql0001DateTimeValue.AddDays(dayCount).AddTicks(timeTicks * TdsConstants.TicksPerUnitOfScale[scale.Value]);
				}

				case 7:
				{
					uint timeByte0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn600").DisabledConfigureAwait(false);
					uint timeByte1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn601").DisabledConfigureAwait(false);
					uint timeByte2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn602").DisabledConfigureAwait(false);
					uint timeByte3 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn603").DisabledConfigureAwait(false);

					var timeTicks = timeByte0 | (timeByte1 << 8) | (timeByte2 << 16) | (timeByte3 << 24);

					uint dayByte0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn604").DisabledConfigureAwait(false);
					uint dayByte1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn605").DisabledConfigureAwait(false);
					uint dayByte2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn606").DisabledConfigureAwait(false);

					var dayCount = dayByte0 | (dayByte1 << 8) | (dayByte2 << 16);

					return TdsConstants.Sql0001DateTimeValue.AddDays(dayCount).AddTicks(timeTicks * TdsConstants.TicksPerUnitOfScale[scale.Value]);
				}

				case 8:
				{
					// These are declared ulong because the fifth byte is shifted by 32. On a uint,
					// C# masks the shift count to five bits, so a shift by 32 would not move the
					// byte at all.
					ulong timeByte0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn607").DisabledConfigureAwait(false);
					ulong timeByte1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn608").DisabledConfigureAwait(false);
					ulong timeByte2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn609").DisabledConfigureAwait(false);
					ulong timeByte3 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn610").DisabledConfigureAwait(false);
					ulong timeByte4 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn611").DisabledConfigureAwait(false);

					var timeTicksLong = timeByte0 | (timeByte1 << 8) | (timeByte2 << 16) | (timeByte3 << 24) | (timeByte4 << 32);

					uint dayByte0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn612").DisabledConfigureAwait(false);
					uint dayByte1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn613").DisabledConfigureAwait(false);
					uint dayByte2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn614").DisabledConfigureAwait(false);

					var dayCount = dayByte0 | (dayByte1 << 8) | (dayByte2 << 16);

					// The cast to long lets the five-byte count, up to 2^40 - 1, be multiplied by
					// the signed tick factor.
					return TdsConstants.Sql0001DateTimeValue.AddDays(dayCount).AddTicks((long)timeTicksLong * TdsConstants.TicksPerUnitOfScale[scale.Value]);
				}
			}

			throw new DraritixTdsException(owner, executionOptions, "itgenrtr130", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr130_msg_par2").FormatSafe(typeInfo.ColumnDataType, length));
		}

		public static async Task<object> ParseDateTimeAsync(GlobalState owner, ExecutionOptions executionOptions, ITokenDataReader tokenStreamHandler, ColumnTypeInfo typeInfo, ByteBufferPools pool)
		{
			// The size comes from the column metadata, not from the stream, so no length byte is
			// read here. Zero yields null without touching the stream.
			switch (typeInfo.LengthBytes)
			{
				case 0:
					return null;

				case 4:
				{
					// The first unsigned 16-bit value is the day offset and the second is minutes.
					// For example, 2 and 90 give the base date plus 2 days, 1 hour and 30 minutes.
					var shortValue = await tokenStreamHandler.ReadUInt16LE(owner, executionOptions, pool, "itgenogn536").DisabledConfigureAwait(false);
					var minutes = await tokenStreamHandler.ReadUInt16LE(owner, executionOptions, pool, "itgenogn537").DisabledConfigureAwait(false);

					return TdsConstants.Sql1900DateTimeValue.AddDays(shortValue).AddMinutes(minutes);
				}

				case 8:
				{
					// The day offset is signed here, so negative values give dates before the
					// base.
					var intValue = await tokenStreamHandler.ReadInt32LE(owner, executionOptions, pool, "itgenogn538").DisabledConfigureAwait(false);
					var ticksMS300 = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn539").DisabledConfigureAwait(false);

					// The second field counts 1/300 of a second, so 450 adds 1.5 seconds. Dividing
					// by 300.0 keeps the fraction instead of truncating it.
					return TdsConstants.Sql1900DateTimeValue.AddDays(intValue).AddSeconds(ticksMS300 / 300.0);
				}
			}

			throw new DraritixTdsException(owner, executionOptions, "itgenrtr014", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr014_msg_par2").FormatSafe(typeInfo.ColumnDataType, typeInfo.LengthBytes));
		}
	}
}
