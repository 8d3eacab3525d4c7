/*
 * Decodes money values and Unicode character data from a TDS token stream into boxed .NET values.
 * Each static method takes the token reader, global state, execution options and buffer pool, and
 * reads either a fixed layout or a length-prefixed one. It returns a decimal, a string or null.
 * Money is read as a signed count of ten-thousandths. Character data is decoded as UTF-16LE, and
 * each pooled buffer goes back to the pool once the string is built. An unexpected length byte, or
 * a missing character length, raises a DraritixTdsException with a translated message.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib.IO;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib;

namespace BusinessData
{
    internal partial class ColumnValueReader : ArgumentAccess.ValueReaderBase
  {
         /// <summary>
         /// Four-byte money is a signed little-endian count of ten-thousandths; for example,
         /// 1234567 gives 123.4567.
         /// </summary>
         private static async System.Threading.Tasks.Task<object> DecodeMoney4Async(ITokenDataReader tokenStreamHandler, GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool)
         {
    return (decimal)(await tokenStreamHandler.ReadInt32LE(owner, executionOptions, pool, "itgenogn569").DisabledConfigureAwait(false)) / 10000;
}

         /// <summary>
         /// Eight-byte money arrives as a signed high 32-bit half followed by an unsigned low half,
         /// joined into one 64-bit count of ten-thousandths.
         /// </summary>
         private static async System.Threading.Tasks.Task<object> DecodeMoneyAsync(ITokenDataReader tokenStreamHandler, GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool)
         {
    bool isNegative = false;
    // The low half is read as unsigned, so OR-ing it in cannot sign-extend over the high half.
    long x = ((long)await tokenStreamHandler.ReadInt32LE(owner, executionOptions, pool, "itgenogn570").DisabledConfigureAwait(false) << 32) | await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn570").DisabledConfigureAwait(false);
    
    // The decimal constructor takes a magnitude and a separate sign flag, so a negative count is
    // negated first.
    if (x < 0)
    {
        isNegative = true;
        x = -x;
    }

    // The low and high 32 bits of the magnitude become the first two decimal words, and the third
    // word is 0. The scale of 4 divides by 10000, so x = 50000 gives 5.0000.
    return new decimal((int)x, (int)(x >> 32), 0, isNegative, 4);
}

        /// <summary>
        /// Reads nullable money from a leading length byte. A length of 0 gives null, 4 and 8 are
        /// decoded like the fixed-width money forms above, and any other length raises an error
        /// naming the column type and that length.
        /// </summary>
        private static async System.Threading.Tasks.Task<object> DecodeValueTextAsync(ITokenDataReader tokenStreamHandler, GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata.ColumnTypeInfo typeInfo)
        {
        var timestamp = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn568").DisabledConfigureAwait(false);
        switch (timestamp)
            {
            case 0x00:
                { // Null
                return null;
                }
            case 0x04:
                { // Four bytes
                return (decimal)(await tokenStreamHandler.ReadInt32LE(owner, executionOptions, pool, "itgenogo003").DisabledConfigureAwait(false)) / 10000;
                }
            case 0x08:
                { // Eight bytes
                bool isNegative = false;

                long timestampHigh = await tokenStreamHandler.ReadInt32LE(owner, executionOptions, pool, "itgenogo004").DisabledConfigureAwait(false);
                var timestampLow = (long) await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn571").DisabledConfigureAwait(false);
            
                var timestamp1 = (timestampHigh << 32) | timestampLow;
                
                if (timestamp1 < 0)
                {
                    isNegative = true;
                    timestamp1 = -timestamp1;
                }

                return new decimal((int)timestamp1, (int)(timestamp1 >> 32), 0, isNegative, 4);
                }
            default:
                {
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr020", Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator) Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr020_msg_par2"), typeInfo.ColumnDataType, timestamp));
                }
            }
        }

    /// <summary>
    /// Reads a length-prefixed Unicode string, padded to the column length in characters.
    /// </summary>
            internal static async System.Threading.Tasks.Task<object> DecodeCharTypeAsync(Microsoft.Data.Tools.TdsLib.IO.ITokenDataReader tokenStreamHandler, GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata.ColumnTypeInfo typeInfo)
        {
            // Padding needs the column's declared length in characters, so without it an error is
            // raised before any byte is consumed.
            if (!typeInfo.LengthCharacters.HasValue)
                {
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr071", ((Draritix.Basics.ITranslator) Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr071_msg"));
                }
                
            // The prefix counts bytes, not characters; 0 means an empty string and 65535 marks
            // null.
            var valueLength = await tokenStreamHandler.ReadUInt16LE(owner, executionOptions, pool, "itgenogn544").DisabledConfigureAwait(false);

            string result;

            switch (valueLength)
                {
                // Empty string
                case 0:
                    {
                    result = string.Empty;
                    break;
                    }

                // Null
                case 65535:
                    {
                    result = null;
                    break;
                    }

                // Fill the rest
                default:
                    {
                    var tokenBytes = await tokenStreamHandler.ReadBuffer(owner, executionOptions, pool, "itgenogn545", valueLength).DisabledConfigureAwait(false);
                    var dataBytes = tokenBytes.Data;

                    // The string is built before the buffer goes back to the pool, because the
                    // pool may hand that buffer out again.
                    result = System.Text.Encoding.Unicode.GetString(dataBytes);

                    pool?.Return(owner, executionOptions, tokenBytes);
                    break;
                    }
                }

            // Null stays null, and any other value is padded with spaces up to the declared
            // length. For example, "ab" in a 5-character column becomes "ab   ", while a longer
            // value is left uncut.
            return result?.PadRight((int) typeInfo.LengthCharacters.Value, ' ');
        }

    /// <summary>
    /// Reads a variable length Unicode string from the data stream.
    /// </summary>
    private static async System.Threading.Tasks.Task<object> DecodeCharTypeBinaryAsync(Microsoft.Data.Tools.TdsLib.IO.ITokenDataReader tokenStreamHandler, GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata.ColumnDataInfo column)
        {
            // With column info, the value has a byte-length-prefixed pointer, 8 bytes that are
            // skipped, a four-byte length and then the data. Without it, only the four-byte length
            // and the data are read.
            if (column != null)
            {
                var valueBytes = await tokenStreamHandler.ReadBVarByte(owner, executionOptions, pool, "itgenogn501").DisabledConfigureAwait(false);

                // An empty pointer marks null, and nothing more is read for this value.
                if (valueBytes.Length == 0)
                {
                    // Null
                    return null;
                }

                // These 8 bytes are read only to move the stream up to the length field.
                await tokenStreamHandler.ReadBuffer(owner, executionOptions, pool, "itgenogn502", 8).DisabledConfigureAwait(false);

                var totalLen = await tokenStreamHandler.ReadInt32LE(owner, executionOptions, pool, "itgenogn503").DisabledConfigureAwait(false);
                // A zero length gives an empty string, not null.
                if (totalLen == 0)
                {
                    return string.Empty;
                }

                var valBytes = await tokenStreamHandler.ReadBuffer(owner, executionOptions, pool, "itgenogn504", totalLen).DisabledConfigureAwait(false);
                var totalDataBytes = valBytes.Data;

                var valString = System.Text.Encoding.Unicode.GetString(totalDataBytes);
                pool?.Return(owner, executionOptions, valBytes);

                return valString;
            }
            else
                {
                // In this layout, -1 marks null and 0 an empty string.
                var totalLen = await tokenStreamHandler.ReadInt32LE(owner, executionOptions, pool, "itgenogo001").DisabledConfigureAwait(false);
                switch (totalLen)
                {
                    case 0:
                        return string.Empty;

                    case -1:
                        return null;

                    default:
        
                        var tokenBytesInner = await tokenStreamHandler.ReadBuffer(owner, executionOptions, pool, "itgenogo002", totalLen).DisabledConfigureAwait(false);
                        var dataBytesInner = tokenBytesInner.Data;
        
                        var resultString = System.Text.Encoding.Unicode.GetString(dataBytesInner);
                        pool?.Return(owner, executionOptions, tokenBytesInner);
        
                        return resultString;
                }
            }
        }
        
  }
}
