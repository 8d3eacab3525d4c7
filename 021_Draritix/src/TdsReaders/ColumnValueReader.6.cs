/*
 * Reads one SQL Server date-time-with-offset column value from a TDS token stream and returns it
 * as a .NET DateTimeOffset. ReadTemporalAsync needs the column's scale from its type info. It then
 * reads a one-byte length that decides how many time bytes follow: three, four or five, followed
 * in each case by three day bytes and a two-byte signed minute offset. A zero length yields null,
 * and any other unknown length raises a translated DraritixTdsException. Every byte comes through
 * the shared token reader, so the reads must stay in stream order.
 */
using A;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace TdsReaders
{
	internal partial class ColumnValueReader : ValueReaderBase
	{
		internal async Task<object> ReadTemporalAsync(ColumnTypeInfo typeInfo, GlobalState owner, ExecutionOptions executionOptions, ITokenDataReader tokenStreamHandler, ByteBufferPools pool)
		{
			// The scale picks the ticks-per-unit factor used below. It is checked first so that a
			// missing scale throws before any byte of the value is consumed.
			short? scale = typeInfo.Scale;

			if (!scale.HasValue)
			{
				throw new DraritixTdsException(owner, executionOptions, "itgenrtr029", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr029_msg"), null, null, null, null);
			}

			// The length byte counts the bytes still to come: the time bytes, plus three day
			// bytes, plus two offset bytes. So 8, 9 and 10 mean three, four and five time bytes.
			byte length = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn615").DisabledConfigureAwait(false);

			switch (length)
			{
				// Zero bytes of data marks a NULL value, and nothing more is read for this column.
				case 0:
					return null;

				case 8:
				{
					uint time0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn616").DisabledConfigureAwait(false);
					uint time1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn617").DisabledConfigureAwait(false);
					uint time2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn618").DisabledConfigureAwait(false);
					// Bytes arrive least significant first. For example, 0x10, 0x27 and 0x00
					// assemble to 0x002710, which is 10000 units at the column's scale.
					uint time = time0 | time1 << 8 | time2 << 16;

					uint date0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn619").DisabledConfigureAwait(false);
					uint date1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn620").DisabledConfigureAwait(false);
					uint date2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn621").DisabledConfigureAwait(false);
					uint days = date0 | date1 << 8 | date2 << 16;

					// The day count is added to the constant base date. The time units are turned
					// into ticks by the per-scale factor, giving a DateTime that holds UTC wall
					// time.
					DateTime dateTime = TdsConstants.Sql0001DateTimeValue.AddDays(days).AddTicks(time * TdsConstants.TicksPerUnitOfScale[scale.Value]);

					short offsetMinutes = await tokenStreamHandler.ReadInt16LE(owner, executionOptions, pool, "itgenogn622").DisabledConfigureAwait(false);

					// The ticks are taken as UTC with a zero offset, and ToOffset then changes
					// only the shown offset while keeping the same instant. For example, 10:00
					// with offsetMinutes 120 becomes 12:00 +02:00.
					return new DateTimeOffset(dateTime.Ticks, TimeSpan.Zero).ToOffset(TimeSpan.FromMinutes((long)offsetMinutes));
				}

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

					DateTime dateTime = TdsConstants.Sql0001DateTimeValue.AddDays(days).AddTicks(time * TdsConstants.TicksPerUnitOfScale[scale.Value]);

					short offsetMinutes = await tokenStreamHandler.ReadInt16LE(owner, executionOptions, pool, "itgenogn630").DisabledConfigureAwait(false);

					return new DateTimeOffset(dateTime.Ticks, TimeSpan.Zero).ToOffset(TimeSpan.FromMinutes((long)offsetMinutes));
				}

				case 10:
				{
					// Five bytes need up to 40 bits, so these values are ulong. Shifting a uint by
					// 32 in C# would shift by zero instead.
					ulong time0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn631").DisabledConfigureAwait(false);
					ulong time1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn632").DisabledConfigureAwait(false);
					ulong time2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn633").DisabledConfigureAwait(false);
					ulong time3 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn634").DisabledConfigureAwait(false);
					ulong time4 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn635").DisabledConfigureAwait(false);
					ulong time = time0 | time1 << 8 | time2 << 16 | time3 << 24 | time4 << 32;

					uint date0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn636").DisabledConfigureAwait(false);
					uint date1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn637").DisabledConfigureAwait(false);
					uint date2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn638").DisabledConfigureAwait(false);
					uint days = date0 | date1 << 8 | date2 << 16;

					// The 40-bit count is cast to long before the multiply because AddTicks takes
					// a long.
					DateTime dateTime = TdsConstants.Sql0001DateTimeValue.AddDays(days).AddTicks((long)time * TdsConstants.TicksPerUnitOfScale[scale.Value]);

					short offsetMinutes = await tokenStreamHandler.ReadInt16LE(owner, executionOptions, pool, "itgenogn639").DisabledConfigureAwait(false);

					return new DateTimeOffset(dateTime.Ticks, TimeSpan.Zero).ToOffset(TimeSpan.FromMinutes((long)offsetMinutes));
				}

				default:
					// Any other length is not a layout this reader handles. The message includes
					// the column's data type and the length that was read.
					throw new DraritixTdsException(owner, executionOptions, "itgenrtr131", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr131_msg_par2"), typeInfo.ColumnDataType, length), null, null, null, null);
			}
		}
	}
}
