/*
 * Decodes single column values from a TDS row token stream, with one static async reader per SQL
 * scalar type, each returning the value boxed as object or null. Fixed-width readers consume a set
 * number of little-endian bytes directly. Variable-length readers first read a one-byte length
 * prefix, where zero means SQL NULL and the size chooses the CLR type returned. Every read goes
 * through the same ITokenDataReader with the caller's state, options and buffer pools, advancing
 * the stream past the bytes consumed.
 */
using ArgumentAccess;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace BusinessData
{
    internal partial class ColumnValueReader : ValueReaderBase
    {
        /// <summary>
        /// Fixed eight-byte float with no length prefix, so this reader never yields null; the
        /// result is always a boxed double.
        /// </summary>
        public static async Task<object?> ReadDoubleValueAsync([NotNull] GlobalState owner, [NotNull] ExecutionOptions executionOptions, [NotNull] ByteBufferPools pool, [NotNull] ITokenDataReader tokenStreamHandler)
        {
            return await tokenStreamHandler.ReadDoubleLE(owner, executionOptions, pool, "itgenogn576").DisabledConfigureAwait(continueOnCapturedContext: false);
        }

        public static async Task<object?> ReadFloatValueAsync([NotNull] GlobalState owner, [NotNull] ExecutionOptions executionOptions, [NotNull] ByteBufferPools pool, [NotNull] ITokenDataReader tokenStreamHandler, ColumnTypeInfo typeInfo)
        {
            // The prefix byte is the value's size: 0 gives null, 4 a boxed float and 8 a boxed
            // double, so callers receive either CLR type for the same column kind.
            byte b = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn572").DisabledConfigureAwait(continueOnCapturedContext: false);
            switch (b)
            {
                case 0:
                    return null;
                case 4:
                    return await tokenStreamHandler.ReadFloatLE(owner, executionOptions, pool, "itgenogn573").DisabledConfigureAwait(continueOnCapturedContext: false);
                case 8:
                    return await tokenStreamHandler.ReadDoubleLE(owner, executionOptions, pool, "itgenogn574").DisabledConfigureAwait(continueOnCapturedContext: false);
                default:
                    // Any other size cannot be decoded, and the message is formatted with the
                    // column's data type and the offending size byte.
                    throw new DraritixTdsException(
                        owner,
                        executionOptions,
                        "itgenrtr018",
                        StringifyFormat.FormatSafe(
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr018_msg_par2"),
                            typeInfo.ColumnDataType,
                            b));
            }
        }

        public static async Task<object?> ReadGuidValueAsync([NotNull] GlobalState owner, [NotNull] ExecutionOptions executionOptions, [NotNull] ByteBufferPools pool, [NotNull] ITokenDataReader tokenStreamHandler)
        {
            // A zero prefix byte marks null; any nonzero prefix is followed by 16 bytes handed to
            // the Guid byte-array constructor.
            if (await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn495").DisabledConfigureAwait(continueOnCapturedContext: false) == 0)
            {
                return null;
            }

            return new Guid((await tokenStreamHandler.ReadBuffer(owner, executionOptions, pool, "itgenogn496", 16).DisabledConfigureAwait(continueOnCapturedContext: false)).Data);
        }

        public static async Task<object?> ReadTextValueAsync([NotNull] GlobalState owner, [NotNull] ExecutionOptions executionOptions, [NotNull] ByteBufferPools pool, [NotNull] ITokenDataReader tokenStreamHandler)
        {
            // Text values begin with a byte-length-prefixed text pointer; an empty pointer means
            // null, and no timestamp or data follows it.
            if ((await tokenStreamHandler.ReadBVarByte(owner, executionOptions, pool, "itgenogn505").DisabledConfigureAwait(continueOnCapturedContext: false)).Length == 0)
            {
                return null;
            }

            // The 8 bytes after the pointer are read and discarded (the TDS text timestamp);
            // skipping them keeps the stream aligned so the next read lands on the length field.
            await tokenStreamHandler.ReadBuffer(owner, executionOptions, pool, "itgenogn506", 8).DisabledConfigureAwait(continueOnCapturedContext: false);

            int dataLength = await tokenStreamHandler.ReadInt32LE(owner, executionOptions, pool, "itgenogn507").DisabledConfigureAwait(continueOnCapturedContext: false);

            // A non-null value of zero length comes back as an empty byte array, which is distinct
            // from null.
            if (dataLength == 0)
            {
                return Array.Empty<byte>();
            }

            // The raw bytes are returned as they are, and no character decoding happens here.
            return (await tokenStreamHandler.ReadBuffer(owner, executionOptions, pool, "itgenogn508", dataLength).DisabledConfigureAwait(continueOnCapturedContext: false)).Data;
        }

        public static async Task<object?> ReadInt32ValueAsync([NotNull] GlobalState owner, [NotNull] ExecutionOptions executionOptions, [NotNull] ByteBufferPools pool, [NotNull] ITokenDataReader tokenStreamHandler)
        {
            // Fixed four-byte little-endian integer with no null marker, so the result is always a
            // boxed int.
            return await tokenStreamHandler.ReadInt32LE(owner, executionOptions, pool, "itgenogn548").DisabledConfigureAwait(continueOnCapturedContext: false);
        }

        public static async Task<object?> ReadIntegerValueAsync([NotNull] GlobalState owner, [NotNull] ExecutionOptions executionOptions, [NotNull] ByteBufferPools pool, [NotNull] ITokenDataReader tokenStreamHandler, ColumnTypeInfo typeInfo)
        {
            // The prefix byte gives the width, and the width picks the boxed type. For example, a
            // prefix of 2 reads two bytes as Int16, so the value 300 comes back as a short, not an
            // int; a prefix of 1 yields an unsigned byte.
            byte length = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn550").DisabledConfigureAwait(continueOnCapturedContext: false);
            switch (length)
            {
                case 0:
                    return null;
                case 1:
                    return await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn551").DisabledConfigureAwait(continueOnCapturedContext: false);
                case 2:
                    return await tokenStreamHandler.ReadInt16LE(owner, executionOptions, pool, "itgenogn552").DisabledConfigureAwait(continueOnCapturedContext: false);
                case 4:
                    return await tokenStreamHandler.ReadInt32LE(owner, executionOptions, pool, "itgenogn553").DisabledConfigureAwait(continueOnCapturedContext: false);
                case 8:
                    return await tokenStreamHandler.ReadInt64LE(owner, executionOptions, pool, "itgenogn554").DisabledConfigureAwait(continueOnCapturedContext: false);
                default:
                    // Widths other than 0, 1, 2, 4 and 8 are rejected, reporting the column's data
                    // type and the unexpected length.
                    throw new DraritixTdsException(
                        owner,
                        executionOptions,
                        "itgenrtr017",
                        StringifyFormat.FormatSafe(
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr017_msg_par2"),
                            typeInfo.ColumnDataType,
                            length));
            }
        }
    }
}
