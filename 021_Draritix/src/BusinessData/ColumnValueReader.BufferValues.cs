/*
 * Turns the raw bytes of a fixed-point numeric column value into a decimal, using the precision
 * and scale from the column's type info. It also supplies two small helpers that take a float or a
 * 16-bit integer straight from a token reader. ParseValueFromBufferAsync first checks precision
 * and scale, then maps the precision to a storage width. It reads a sign byte and a little-endian
 * unsigned integer from the start of the buffer and scales the integer down by the scale. Only
 * widths of 5 and 9 bytes yield a value; wider widths are read and then rejected with an
 * exception.
 */
#pragma warning disable CS0162 // Unreachable code detected
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
#pragma warning disable CS8019 // Unnecessary using directive

namespace BusinessData {
    using System;

    using System.Threading.Tasks;

    using ArgumentAccess;

    using DecimalMath;

    using Draritix.Basics;

    using Microsoft.Data.Tools.TdsLib;

    using Microsoft.Data.Tools.TdsLib.Buffer;

    using Microsoft.Data.Tools.TdsLib.IO;

    using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

    internal partial class ColumnValueReader : ValueReaderBase {
        /// <summary>
        /// Expects dataValueBytes to hold the column's whole value, with the sign byte first.
        /// Missing or out-of-range precision or scale ends in a DraritixTdsException instead of a
        /// result.
        /// </summary>
        internal static async Task<object> ParseValueFromBufferAsync(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, ByteBufferPools pool, ByteBuffer dataValueBytes, ColumnTypeInfo typeInfo) {
            object result;

            short? precision = (short?) typeInfo.Precision;
            short? scale = (short?) typeInfo.Scale;

            // Both null checks run before the width table below, so the later range comparisons
            // and scale.Value never see a null.
            if (precision == null)
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr095", ((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr095_msg"));

            if (scale == null)
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr096", ((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr096_msg"));

            int numberBytes;
            
            // Precision ranges map to total byte counts that include the one sign byte: 1 to 9
            // gives 5, 10 to 19 gives 9, 20 to 28 gives 13, and 29 to 38 gives 17. Zero, a
            // negative precision or one above 38 throws, with the precision placed in the message.
            if (1 <= precision && precision <= 9)
                numberBytes = 5;
            else if (10 <= precision && precision <= 19)
                numberBytes = 9;
            else if (20 <= precision && precision <= 28)
                numberBytes = 13;
            else if (29 <= precision && precision <= 38)
                numberBytes = 17;
            else
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr100", StringifyFormat.FormatSafe(((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr100_msg_par1"), precision));

            // The reader starts at offset 0, so the sign byte must be the first byte of the
            // buffer.
            ITokenDataReader tokenReader = new BufferTokenDataReader(dataValueBytes, 0);

            switch (numberBytes)
            {
                case 5:
                {
                    // The sign byte comes before the integer; a value of 1 means positive and any
                    // other value negates the result.
                    var signAspectByte = await tokenReader.ReadUInt8(owner, executionOptions, pool, "itgenogn684").DisabledConfigureAwait(continueOnCapturedContext: false);
                    var unsignedInteger = await tokenReader.ReadUInt32LE(owner, executionOptions, pool, "itgenogn685").DisabledConfigureAwait(continueOnCapturedContext: false);
                    var dec = ((decimal) unsignedInteger);

                    // The stored integer is the number with its decimal point removed, so dividing
                    // by 10 to the power of scale restores it. With scale 2 and integer 12345,
                    // sign 1 gives 123.45 and sign 0 gives -123.45.
                    result = signAspectByte == 1
                        ? dec / DecimalEx.Pow(10, scale.Value)
                        : dec / DecimalEx.Pow(10, scale.Value) * -1;
                }
                    break;

                case 9:
                {
                    var signAspectByte = await tokenReader.ReadUInt8(owner, executionOptions, pool, "itgenogn686").DisabledConfigureAwait(continueOnCapturedContext: false);
                    // Same layout as the 5-byte case but with an eight-byte integer. Converting it
                    // to decimal is exact, because decimal holds integers of up to 96 bits.
                    var unsignedInteger = await tokenReader.ReadUInt64LE(owner, executionOptions, pool, "itgenogn687").DisabledConfigureAwait(continueOnCapturedContext: false);
                    var dec = ((decimal) unsignedInteger);

                    result = signAspectByte == 1
                        ? dec / DecimalEx.Pow(10, scale.Value)
                        : dec / DecimalEx.Pow(10, scale.Value) * -1;
                }
                    break;

                case 13:
                {
                    // The 13-byte form is consumed as a sign byte, eight bytes and four bytes,
                    // then rejected, so precisions 20 to 28 never produce a value here.
                    await tokenReader.ReadUInt8(owner, executionOptions, pool, "itgenogn688").DisabledConfigureAwait(continueOnCapturedContext: false);
                    await tokenReader.ReadUInt64LE(owner, executionOptions, pool, "itgenogn689").DisabledConfigureAwait(continueOnCapturedContext: false);
                    await tokenReader.ReadUInt32LE(owner, executionOptions, pool, "itgenogn690").DisabledConfigureAwait(continueOnCapturedContext: false);
                    
                    throw new DraritixTdsException(
                        owner,
                        executionOptions,
                        "itgenrtr099",
                        StringifyFormat.FormatSafe(((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr099_msg_par2"), typeInfo.ColumnDataType, numberBytes)
                        );
                }

                case 17:
                {
                    // The 17-byte form is consumed as a sign byte and two eight-byte parts, then
                    // rejected, so precisions 29 to 38 also end in an exception.
                    await tokenReader.ReadUInt8(owner, executionOptions, pool, "itgenogn691").DisabledConfigureAwait(continueOnCapturedContext: false);
                    await tokenReader.ReadUInt64LE(owner, executionOptions, pool, "itgenogn692").DisabledConfigureAwait(continueOnCapturedContext: false);
                    await tokenReader.ReadUInt64LE(owner, executionOptions, pool, "itgenogn693").DisabledConfigureAwait(continueOnCapturedContext: false);
                    
                    throw new DraritixTdsException(
                        owner,
                        executionOptions,
                        "itgenrtr097",
                        StringifyFormat.FormatSafe(((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr097_msg_par2"), typeInfo.ColumnDataType, numberBytes)
                        );
                }

                default:
                    throw new DraritixTdsException(
                        owner,
                        executionOptions,
                        "itgenrtr098",
                        StringifyFormat.FormatSafe(((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr098_msg_par2"), typeInfo.ColumnDataType, numberBytes)
                        );
            }

            // Reached only from the 5-byte and 9-byte cases, each of which sets result to a boxed
            // decimal.
            return result;
        }

        /// <summary>
        /// Returns the little-endian float read from the reader, boxed as object to match the
        /// object-returning shape of the decimal parser.
        /// </summary>
        private static async Task<object> ReadFloatValue(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, ByteBufferPools pool, ITokenDataReader tokenStreamHandler) {
            return await tokenStreamHandler.ReadFloatLE(owner, executionOptions, pool, "itgenogn575").DisabledConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Follows the same pattern for a signed little-endian 16-bit integer and returns it boxed
        /// as object.
        /// </summary>
        private static async Task<object> ReadInt16Value(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, ByteBufferPools pool, ITokenDataReader tokenStreamHandler) {
            return await tokenStreamHandler.ReadInt16LE(owner, executionOptions, pool, "itgenogn547").DisabledConfigureAwait(continueOnCapturedContext: false);
        }
    }
}
