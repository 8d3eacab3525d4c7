/*
 * Decodes two kinds of column values from a TDS token stream as part of ColumnValueReader. The
 * time reader turns a length-prefixed value into a TimeSpan by putting its little-endian bytes
 * together and scaling the result by the column's scale. The partially length-prefixed reader
 * streams a value as chunk buffers. Both read through the given ITokenDataReader with the shared
 * owner, options and buffer pool, and throw DraritixTdsException on malformed input.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace BusinessData
{
    internal partial class ColumnValueReader : ArgumentAccess.ValueReaderBase
    {
        /// <summary>
        /// Reads a length-prefixed time value and converts it to a <see cref="TimeSpan"/> using the column scale.
        /// </summary>
        private static async Task<object> ReadTimeAsync(ColumnTypeInfo typeInfo, GlobalState owner, ExecutionOptions executionOptions, ITokenDataReader tokenStreamHandler, ByteBufferPools pool)
        {
            short? scale = typeInfo.Scale;

            // The scale is checked before any byte is read, so a column without a scale throws
            // without consuming the length byte.
            if (!scale.HasValue)
            {
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr027", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr027_msg"), null, null, null, null);
            }

            // The length byte picks the width of the value that follows, and a length of 0 stands
            // for a null value.
            byte length = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn580").DisabledConfigureAwait(false);

            switch (length)
            {
                case 0:
                    return null;

                // The bytes are little-endian, so 0x10, 0x27, 0x00 give 10000 units, which are
                // then multiplied by the tick count stored for the column's scale.
                case 3:
                {
                    uint byte0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn581").DisabledConfigureAwait(false);
                    uint byte1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn582").DisabledConfigureAwait(false);
                    uint byte2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn583").DisabledConfigureAwait(false);

                    return TimeSpan.FromTicks((byte0 | byte1 << 8 | byte2 << 16) * TdsConstants.TicksPerUnitOfScale[scale.Value]);
                }

                case 4:
                {
                    uint byte0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn584").DisabledConfigureAwait(false);
                    uint byte1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn585").DisabledConfigureAwait(false);
                    uint byte2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn586").DisabledConfigureAwait(false);
                    uint byte3 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn587").DisabledConfigureAwait(false);

                    return TimeSpan.FromTicks((byte0 | byte1 << 8 | byte2 << 16 | byte3 << 24) * TdsConstants.TicksPerUnitOfScale[scale.Value]);
                }

                // This case uses long variables because shifting a uint by 32 in C# masks the
                // shift count to 0, which would merge the fifth byte into the lowest bits.
                case 5:
                {
                    long byte0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn588").DisabledConfigureAwait(false);
                    long byte1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn589").DisabledConfigureAwait(false);
                    long byte2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn590").DisabledConfigureAwait(false);
                    long byte3 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn591").DisabledConfigureAwait(false);
                    long byte4 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn592").DisabledConfigureAwait(false);

                    return TimeSpan.FromTicks((byte0 | byte1 << 8 | byte2 << 16 | byte3 << 24 | byte4 << 32) * TdsConstants.TicksPerUnitOfScale[scale.Value]);
                }

                // Lengths 1, 2 and 6 or more are rejected, and the message includes the column
                // data type and the length that was read.
                default:
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr026", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr026_msg_par2"), typeInfo.ColumnDataType, length), null, null, null, null);
            }
        }

        /// <summary>
        /// Reads a partially length-prefixed value as a sequence of chunk buffers.
        /// </summary>
        private static async IAsyncEnumerable<ByteBuffer> ReadPlpBuffersAsync(ITokenDataReader tokenStreamHandler, GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool)
        {
            // A total length of ulong.MaxValue marks a null value, and the sequence then yields no
            // buffers at all.
            ulong totalLength = await tokenStreamHandler.ReadUInt64LE(owner, executionOptions, pool, "itgenogn526").DisabledConfigureAwait(false);

            if (totalLength == ulong.MaxValue)
            {
                yield break;
            }

            // A value that is not null yields at least one buffer, an empty one for an empty
            // value, so that callers can tell it from null.
            bool isEmpty = true;

            if (totalLength > 0)
            {
                // Each chunk is preceded by its own 4-byte length, and a zero chunk length ends
                // the value. The declared total is not used to size the reads.
                uint chunkLength = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn527").DisabledConfigureAwait(false);

                while (chunkLength != 0)
                {
                    // The checked cast throws OverflowException for a chunk length above
                    // int.MaxValue instead of passing a negative size.
                    ByteBuffer buffer = await tokenStreamHandler.ReadBuffer(owner, executionOptions, pool, "itgenogn528", checked((int)chunkLength)).DisabledConfigureAwait(false);

                    isEmpty = false;
                    yield return buffer;

                    // The next chunk length is read only after the consumer resumes the iteration,
                    // so a caller that stops early leaves the stream partway through the value.
                    chunkLength = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn529").DisabledConfigureAwait(false);
                }
            }
            else
            {
                // A total length of 0 must be followed directly by a zero terminator. Any other
                // value throws, and the message shows the expected 0 next to the value that was
                // read.
                uint terminator = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn530").DisabledConfigureAwait(false);

                if (terminator != 0)
                {
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr012", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr012_msg_par2"), 0u, terminator), null, null, null, null);
                }
            }

            // This branch is reached for a zero total length, and also for a positive total whose
            // first chunk length is already zero.
            if (isEmpty)
            {
                yield return new ByteBuffer(0, false);
            }
        }
    }
}
