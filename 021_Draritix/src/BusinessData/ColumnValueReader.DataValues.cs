/*
 * Decodes individual column values from a token stream into binary arrays, ASCII strings,
 * space-padded fixed-length strings or 64-bit integers. Most values carry a two-byte little-endian
 * length prefix: zero gives an empty result, ushort.MaxValue gives null, and any other value is
 * the number of bytes read next. When a column's LengthBytes equals ushort.MaxValue and
 * IsTds72OrLater holds, the value instead arrives as chunks from ReadPlpBuffersAsync that are
 * concatenated. Chunks are handed back to the optional pool once their bytes have been copied.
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

namespace BusinessData
{
    internal partial class ColumnValueReader : ValueReaderBase
    {
        /// <summary>
        /// Reads the length prefix and then that many bytes, so a prefix of 5 yields the Data of a
        /// five-byte buffer.
        /// </summary>
        public static async Task<object?> DecodeShortDataValue(GlobalState owner, ExecutionOptions executionOptions, ITokenDataReader tokenStreamHandler, ByteBufferPools? pool)
        {
            var dataSize = await tokenStreamHandler.ReadUInt16LE(owner, executionOptions, pool, "itgenogn518").DisabledConfigureAwait(false);
            switch (dataSize)
            {
                // An empty value and a NULL value are different: zero length gives an empty array,
                // never null.
                case 0:
                    return Array.Empty<byte>();
                case ushort.MaxValue:
                    return null; //NULL VALUE
                default:
                    var result = await tokenStreamHandler.ReadBuffer(owner, executionOptions, pool, "itgenogn519", dataSize).DisabledConfigureAwait(false);
                    return result.Data;
            }
        }

        public static async Task<object?> DecodeDataValue(ColumnTypeInfo typeInfo, GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools? pool,
            ITokenDataReader tokenStreamHandler, TdsVersion tdsVersion)
        {
            // The ushort.MaxValue length marks a column whose value is streamed in chunks; older
            // protocol versions and other lengths use the same two-byte prefix as
            // DecodeShortDataValue.
            if (typeInfo.LengthBytes == ushort.MaxValue && IsTds72OrLater(tdsVersion))
            {
                using var ms = new MemoryStream();
                // A NULL value comes without any chunk.
                bool isNull = true;
                await foreach (var chunk in ReadPlpBuffersAsync(tokenStreamHandler, owner, executionOptions, pool).ConfigureAwait(false))
                {
                    isNull = false;
                    // Only the first chunk.Length bytes are copied, and this happens before the
                    // chunk goes back to the pool on the next line.
                    ms.Write(chunk.Data, 0, chunk.Length);
                    pool?.Return(owner, executionOptions, chunk);
                }

                return isNull ? null : ms.ToArray();
            }

            var dataSize = await tokenStreamHandler.ReadUInt16LE(owner, executionOptions, pool, "itgenogn520").DisabledConfigureAwait(false);
            switch (dataSize)
            {
                case 0:
                    return Array.Empty<byte>();
                case ushort.MaxValue:
                    return null; //NULL VALUE
                default:
                    var result = await tokenStreamHandler.ReadBuffer(owner, executionOptions, pool, "itgenogn521", dataSize).DisabledConfigureAwait(false);
                    return result.Data;
            }
        }

        public static async Task<object?> DecodeCharDataValue(ColumnTypeInfo typeInfo, GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools? pool,
            ITokenDataReader tokenStreamHandler, TdsVersion tdsVersion)
        {
            // Same chunked-versus-prefixed choice as DecodeDataValue, but the bytes are turned
            // into text.
            if (typeInfo.LengthBytes == ushort.MaxValue && IsTds72OrLater(tdsVersion))
            {
                var sb = new StringBuilder();
                // A NULL value comes without any chunk.
                bool isNull = true;
                await foreach (var chunk in ReadPlpBuffersAsync(tokenStreamHandler, owner, executionOptions, pool).ConfigureAwait(false))
                {
                    isNull = false;
                    // Each chunk is decoded on its own; ASCII maps one byte to one character, so a
                    // chunk boundary cannot split a character.
                    sb.Append(Encoding.ASCII.GetString(chunk.Data, 0, chunk.Length));
                    pool?.Return(owner, executionOptions, chunk);
                }

                return isNull ? null : sb.ToString();
            }

            var dataSize = await tokenStreamHandler.ReadUInt16LE(owner, executionOptions, pool, "itgenogn524").DisabledConfigureAwait(false);
            switch (dataSize)
            {
                case 0:
                    return string.Empty;
                case ushort.MaxValue:
                    return null; //NULL VALUE
                default:
                    var result = await tokenStreamHandler.ReadBuffer(owner, executionOptions, pool, "itgenogn525", dataSize).DisabledConfigureAwait(false);

                    var data = result.Data;

                    // The text is built before the buffer is returned to the pool, so later reuse
                    // of that buffer cannot change it.
                    var text = Encoding.ASCII.GetString(data);
                    pool?.Return(owner, executionOptions, result);

                    return text;
            }
        }

        public static async Task<object?> DecodeFixChar(ColumnTypeInfo typeInfo, GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools? pool, ITokenDataReader tokenStreamHandler,
            TdsVersion tdsVersion)
        {
            // Padding needs a character count, so a missing LengthCharacters throws before
            // anything is read from the stream.
            if (!typeInfo.LengthCharacters.HasValue)
            {
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr070", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr070_msg"));
            }

            // For LengthCharacters 10, a received "abc" is padded to "abc" plus seven spaces, an
            // empty value becomes ten spaces, and null stays null.
            string? value;

            var dataSize = await tokenStreamHandler.ReadUInt16LE(owner, executionOptions, pool, "itgenogn522").DisabledConfigureAwait(false);
            switch (dataSize)
            {
                case 0:
                    value = string.Empty;
                    break;
                case ushort.MaxValue:
                    value = null; //NULL VALUE
                    break;
                default:
                    var result = await tokenStreamHandler.ReadBuffer(owner, executionOptions, pool, "itgenogn523", dataSize).DisabledConfigureAwait(false);
                    var data = result.Data;

                    value = Encoding.ASCII.GetString(data);
                    pool?.Return(owner, executionOptions, result);
                    break;
            }

            //fixed length type means a fixed length buffer, so the result value needs to be padded
            return value?.PadRight((int)typeInfo.LengthCharacters.Value, ' ');
        }

        public static async Task<object?> DecodeLongValue(GlobalState owner, ExecutionOptions executionOptions, ITokenDataReader tokenStreamHandler, ByteBufferPools? pool)
        {
            // Reads eight bytes as a little-endian signed integer; there is no length prefix or
            // NULL marker, so the boxed long is returned as read.
            var offset1 = await tokenStreamHandler.ReadInt64LE(owner, executionOptions, pool, "itgenogn549").DisabledConfigureAwait(false);

            return offset1;
        }
    }
}
