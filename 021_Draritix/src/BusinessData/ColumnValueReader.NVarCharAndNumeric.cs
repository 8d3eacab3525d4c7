/*
 * Reads two kinds of column values from a TDS token stream: Unicode strings and fixed-point
 * numerics. ReadNVarCharValue either gathers chunked PLP data or reads a two-byte length prefix
 * and then the payload, decoding UTF-16LE either way and returning pooled buffers once decoded.
 * ReadNumericValue requires precision and scale from the column metadata, then reads a one-byte
 * length that selects how many mantissa bytes follow the sign byte. Small mantissas are scaled
 * here by dividing by ten to the scale, while the 12- and 16-byte forms go to ReadDecimalValue.
 * Both methods start reading at the stream's current position and return null for SQL NULL.
 */
using DecimalMath;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using System.Text;
using System.Threading.Tasks;

namespace BusinessData;

internal partial class ColumnValueReader : ArgumentAccess.ValueReaderBase
{
    /// <summary>
    /// Returns a string, string.Empty for a zero-length value, or null, choosing the wire format
    /// from the column's declared length and the TDS version.
    /// </summary>
    private static async Task<object?> ReadNVarCharValue(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools? pool, ITokenDataReader tokenStreamHandler, ColumnTypeInfo typeInfo, TdsVersion tdsVersion)
    {
        object? result;

        // Determine the length
        if (typeInfo.LengthBytes == 65535L && IsTds72OrLater(tdsVersion))
        {
            //
            // Lob - read the chunks
            //
            StringBuilder builder = new StringBuilder();
            // One stateful decoder is shared by all chunks, so a character whose two bytes
            // straddle a chunk boundary is still decoded correctly.
            Decoder decoder = Encoding.Unicode.GetDecoder();
            // A NULL value comes without any chunk.
            bool isNull = true;
            // isNull stays true only if the PLP reader yields no chunk, so a value with zero
            // chunks comes back as null rather than as an empty string.
            await foreach (ByteBuffer chunk in ReadPlpBuffersAsync(tokenStreamHandler, owner, executionOptions, pool).ConfigureAwait(continueOnCapturedContext: false))
            {
                isNull = false;
                // The chunks are decoded as UTF-16LE by one decoder that keeps partial characters
                // across chunks. GetChars copies into a new array, so the chunk can go back to the
                // pool right after.
                char[] chars = new char[decoder.GetCharCount(chunk.Data, 0, chunk.Data.Length)];
                decoder.GetChars(chunk.Data, 0, chunk.Data.Length, chars, 0);
                builder.Append(chars);
                // The buffer goes back to the pool only after its bytes have been copied into
                // chars, so reuse cannot corrupt the text.
                pool?.Return(owner, executionOptions, chunk);
            }

            // Flushing with an empty input emits whatever the decoder still holds; for example,
            // one leftover odd byte becomes a replacement character instead of being silently
            // dropped.
            char[] tail = new char[decoder.GetCharCount(new byte[0], 0, 0, true)];
            decoder.GetChars(new byte[0], 0, 0, tail, 0, true);
            builder.Append(tail);

            result = isNull ? null : builder.ToString();
        }
        else
        {
            //
            // Short length, read the payload
            //
            ushort length = await tokenStreamHandler.ReadUInt16LE(owner, executionOptions, pool, "itgenogn516").DisabledConfigureAwait(continueOnCapturedContext: false);
            // Zero bytes is a real, non-null empty string.
            if (length == 0)
            {
                result = string.Empty;
            }
            else if (length == ushort.MaxValue)
            {
                // In the short format, 0xFFFF is the NULL marker rather than a length.
                result = null;
            }
            else
            {
                // The length counts bytes, so 10 bytes decode to 5 UTF-16 characters; GetString
                // decodes the buffer's whole Data array.
                ByteBuffer byteBuffer = await tokenStreamHandler.ReadBuffer(owner, executionOptions, pool, "itgenogn517", length).DisabledConfigureAwait(continueOnCapturedContext: false);
                byte[] data = byteBuffer.Data;
                result = Encoding.Unicode.GetString(data);
                pool?.Return(owner, executionOptions, byteBuffer);
            }
        }

        return result;
    }

    private static async Task<object?> ReadNumericValue(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools? pool, ITokenDataReader tokenStreamHandler, ColumnTypeInfo typeInfo)
    {
        byte? precision = typeInfo.Precision;
        byte? scale = typeInfo.Scale;
        // Both precision and scale must come from the column metadata; a missing one throws before
        // any value byte is read.
        if (!precision.HasValue)
        {
            throw new DraritixTdsException(
                owner,
                executionOptions,
                "itgenrtr022",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr022_msg"));
        }

        if (!scale.HasValue)
        {
            throw new DraritixTdsException(
                owner,
                executionOptions,
                "itgenrtr023",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr023_msg"));
        }

        // The length byte counts the sign byte plus the mantissa: 5 = 1+4, 9 = 1+8, 13 = 1+12, 17
        // = 1+16, and 0 means NULL.
        byte length = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn555").DisabledConfigureAwait(continueOnCapturedContext: false);

        object? result;
        byte sign;
        switch (length)
        {
            case 0:
                result = null;
                break;

            case 5:
                {
                    sign = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn556").DisabledConfigureAwait(continueOnCapturedContext: false);
                    decimal mantissa = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn557").DisabledConfigureAwait(continueOnCapturedContext: false);
                    // A sign of 1 is positive and 0 is negative; for example, mantissa 12345 with
                    // scale 2 gives 123.45, or -123.45 when the sign is 0.
                    if (sign == 1)
                    {
                        result = mantissa / DecimalEx.Pow(new decimal(10), (decimal)scale.Value);
                    }
                    else if (sign == 0)
                    {
                        result = mantissa / DecimalEx.Pow(new decimal(10), (decimal)scale.Value) * decimal.MinusOne;
                    }
                    else
                    {
                        // Only this 4-byte case rejects sign bytes other than 0 and 1, reporting
                        // the offending byte.
                        throw new DraritixTdsException(
                            owner,
                            executionOptions,
                            "itgenrtr122",
                            StringifyFormat.FormatSafe(
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr122_msg_par1"),
                                sign));
                    }

                    break;
                }

            case 9:
                {
                    sign = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn558").DisabledConfigureAwait(continueOnCapturedContext: false);
                    ulong mantissa = await tokenStreamHandler.ReadUInt64LE(owner, executionOptions, pool, "itgenogn559").DisabledConfigureAwait(continueOnCapturedContext: false);
                    if (sign == 1)
                    {
                        // The ulong is cast to decimal before dividing; decimal holds any 64-bit
                        // mantissa exactly, so no precision is lost.
                        result = (decimal)mantissa / DecimalEx.Pow(new decimal(10), (decimal)scale.Value);
                    }
                    else
                    {
                        // In this 8-byte case, any sign byte other than 1 yields a negative value.
                        result = (decimal)mantissa / DecimalEx.Pow(new decimal(10), (decimal)scale.Value) * decimal.MinusOne;
                    }

                    break;
                }

            case 13:
                {
                    sign = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn560").DisabledConfigureAwait(continueOnCapturedContext: false);
                    // The 12-byte mantissa arrives as three little-endian 32-bit words, read
                    // lowest first.
                    uint mantissaWord1 = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn561").DisabledConfigureAwait(continueOnCapturedContext: false);
                    uint mantissaWord2 = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn562").DisabledConfigureAwait(continueOnCapturedContext: false);
                    uint mantissaWord3 = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn566").DisabledConfigureAwait(continueOnCapturedContext: false);
                    // The unused fourth word is passed as 0u, so both wide forms share one
                    // conversion routine along with length, sign and scale.
                    result = ReadDecimalValue(owner, executionOptions, typeInfo, length, sign, mantissaWord1, mantissaWord2, mantissaWord3, 0u, scale.Value);
                    break;
                }

            case 17:
                {
                    sign = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn563").DisabledConfigureAwait(continueOnCapturedContext: false);
                    // The 16-byte mantissa is read as four little-endian 32-bit words, lowest
                    // first.
                    uint mantissaWord1 = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn564").DisabledConfigureAwait(continueOnCapturedContext: false);
                    uint mantissaWord2 = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn565").DisabledConfigureAwait(continueOnCapturedContext: false);
                    uint mantissaWord3 = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn928").DisabledConfigureAwait(continueOnCapturedContext: false);
                    uint mantissaWord4 = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn929").DisabledConfigureAwait(continueOnCapturedContext: false);
                    result = ReadDecimalValue(owner, executionOptions, typeInfo, length, sign, mantissaWord1, mantissaWord2, mantissaWord3, mantissaWord4, scale.Value);
                    break;
                }

            default:
                // Any length other than 0, 5, 9, 13 or 17 throws, reporting both the column's data
                // type and the length received.
                throw new DraritixTdsException(
                    owner,
                    executionOptions,
                    "itgenrtr021",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr021_msg_par2"),
                        typeInfo.ColumnDataType,
                        length));
        }

        // result is null only for length 0; every other path either assigns a decimal value or
        // throws.
        return result;
    }
}
