/*
 * Decodes one decimal or numeric column value from a raw TDS byte buffer into a .NET decimal. The
 * column's precision picks a storage width of 5, 9, 13 or 17 bytes. The buffer is read from offset
 * 0 as a sign byte followed by a little-endian unsigned magnitude, which is then divided by ten to
 * the power of the scale. Only the 5- and 9-byte widths yield a value; the wider ones read their
 * bytes and then throw. A missing precision or scale, or a precision outside 1 to 38, also throws.
 */
namespace TdsReaders
{
    using System.Threading.Tasks;
    using Microsoft.Data.Tools.TdsLib;
    using Microsoft.Data.Tools.TdsLib.Buffer;
    using Microsoft.Data.Tools.TdsLib.IO;
    using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
    using Draritix.Basics;

    internal partial class ColumnValueReader
    {
        internal static async Task<object> ReadValueAsync(ColumnTypeInfo typeInfo, GlobalState owner, ExecutionOptions executionOptions, ByteBuffer dataValueBytes, ByteBufferPools pool)
        {
            // Precision and Scale is only for Decimal and Numeric.
            var precision = typeInfo.Precision;
            // Despite its name, maxLength holds the precision (the digit count), not a byte
            // length; a null precision stays null so the next check can reject it.
            var maxLength = (precision != null) ? (short)precision : default(short?);

            if (maxLength == null)
            {
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr095", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr095_msg"));
            }

            if (typeInfo.Scale == null)
            {
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr096", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr096_msg"));
            }

            // Scale is the number of digits after the decimal point and is used as the exponent of
            // the divisor below.
            var numericscale = (short)typeInfo.Scale;
            var maxLengthP = (int)maxLength;
            int length;
            // Maps precision ranges to total byte widths that include the sign byte; for example,
            // precision 12 gives 9 bytes (1 sign plus 8 magnitude). Precision 0 or anything above
            // 38 falls to the default branch and throws.
            switch (maxLengthP)
            {
                case int n when 1 <= n && n <= 9:
                    length = 5;
                    break;

                case int n when 10 <= n && n <= 19:
                    length = 9;
                    break;

                case int n when 20 <= n && n <= 28:
                    length = 13;
                    break;

                case int n when 29 <= n && n <= 38:
                    length = 17;
                    break;

                default:
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr100", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr100_msg_par1"), maxLength));
            }

            // Reading starts at offset 0, so dataValueBytes must hold only this value's bytes,
            // beginning with the sign.
            ITokenDataReader tokenStreamHandler = new BufferTokenDataReader(dataValueBytes, 0);

            switch (length)
            {
                case 5:
                    {
                        // A sign byte of 1 means positive; any other value makes the result
                        // negative.
                        byte sign = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn684").DisabledConfigureAwait(false);
                        uint num2 = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn685").DisabledConfigureAwait(false);
                        decimal value = num2;
                        // Example with scale 2: sign 1 and magnitude 12345 give 12345 / 100 =
                        // 123.45, while sign 0 gives -123.45.
                        return sign == 1 ? value / DecimalMath.DecimalEx.Pow(10, numericscale) : value / DecimalMath.DecimalEx.Pow(10, numericscale) * decimal.MinusOne;
                    }

                case 9:
                    {
                        byte sign = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn686").DisabledConfigureAwait(false);
                        ulong num2 = await tokenStreamHandler.ReadUInt64LE(owner, executionOptions, pool, "itgenogn687").DisabledConfigureAwait(false);
                        // Same decoding as the 5-byte case but with a 64-bit magnitude; the cast
                        // to decimal represents every ulong exactly.
                        return sign == 1 ? ((decimal)num2) / DecimalMath.DecimalEx.Pow(10, numericscale) : ((decimal)num2) / DecimalMath.DecimalEx.Pow(10, numericscale) * decimal.MinusOne;
                    }

                case 13:
                    {
                        // The 12-byte magnitude is read as 8 bytes and then 4 bytes, consuming the
                        // whole value before the error is raised with the column type and width.
                        _ = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn688").DisabledConfigureAwait(false);
                        _ = await tokenStreamHandler.ReadUInt64LE(owner, executionOptions, pool, "itgenogn689").DisabledConfigureAwait(false);
                        _ = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn690").DisabledConfigureAwait(false);
                        throw new DraritixTdsException(owner, executionOptions, "itgenrtr099", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr099_msg_par2"), typeInfo.ColumnDataType, length));
                    }

                case 17:
                    {
                        // The 16-byte magnitude is consumed as two 8-byte reads before the error
                        // reports the column type and width.
                        _ = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn691").DisabledConfigureAwait(false);
                        _ = await tokenStreamHandler.ReadUInt64LE(owner, executionOptions, pool, "itgenogn692").DisabledConfigureAwait(false);
                        _ = await tokenStreamHandler.ReadUInt64LE(owner, executionOptions, pool, "itgenogn693").DisabledConfigureAwait(false);
                        throw new DraritixTdsException(owner, executionOptions, "itgenrtr097", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr097_msg_par2"), typeInfo.ColumnDataType, length));
                    }

                default:
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr098", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr098_msg_par2"), typeInfo.ColumnDataType, length));
            }
        }
    }
}
