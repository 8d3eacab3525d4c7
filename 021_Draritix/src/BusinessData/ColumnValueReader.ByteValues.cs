/*
 * Turns raw column bytes into .NET values: UTF-16 or ASCII strings, and decimals built from a sign
 * byte, four 32-bit magnitude words and a scale. The string readers decode the whole buffer and
 * return already completed tasks. ReadValue and ReadValueAlias only forward to ReadColumnValue and
 * ReadColumnValueAsync.
 */
using System.Runtime.CompilerServices;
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
        #region Helper methods

        private static Task<object> ReadUnicodeBytesValue(GlobalState owner, ExecutionOptions executionOptions, ByteBuffer dataValueBytes, ColumnTypeInfo typeInfo, TdsVersion tdsVersion)
        {
            // Encoding.Unicode is UTF-16 little-endian, so each character takes two bytes of Data.
            return Task.FromResult<object>(System.Text.Encoding.Unicode.GetString(dataValueBytes.Data));
        }

        private static decimal ReadDecimalValue(GlobalState owner, ExecutionOptions executionOptions, ColumnTypeInfo columnTypeInfo, byte length, byte sign, uint data00, uint data01, uint data02, uint data03, byte scale)
        {
            // A .NET decimal holds only a 96-bit magnitude, so any bits in the fourth word cannot
            // be represented and are reported as an error.
            if (data03 != 0)
            {
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr032",
                    StringifyFormat.FormatSafe
                        (((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr032_msg_par2"),
                        columnTypeInfo.ColumnDataType, length),
                    null,
                    null,
                    null,
                    null);
            }

            // The decimal constructor rejects scales above 28 with ArgumentOutOfRangeException, so
            // this check raises the translated error first.
            if (scale > 28)
            {
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr031",
                    StringifyFormat.FormatSafe
                        (((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr031_msg_par3"),
                        columnTypeInfo.ColumnDataType, length, scale),
                    null,
                    null,
                    null,
                    null);
            }

            // The int casts keep the bit patterns, so 0xFFFFFFFF still means an all-ones word. A
            // sign of 0x01 gives a positive value and any other sign gives a negative one. For
            // example, data00 = 12345, sign 1 and scale 2 give 123.45.
            decimal value = new decimal((int)data00, (int)data01, (int)data02, sign != 0x01, scale);

            return value;
        }

        private static Task<object> ReadAsciiBytesValue(GlobalState owner, ExecutionOptions executionOptions, ByteBuffer dataValueBytes, ColumnTypeInfo typeInfo, TdsVersion tdsVersion)
        {
            // Encoding.ASCII replaces bytes above 0x7F with '?'.
            return Task.FromResult<object>(System.Text.Encoding.ASCII.GetString(dataValueBytes.Data));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Task<object> ReadValue(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ITokenDataReader tokenStreamHandler, ColumnTypeInfo columnTypeInfo, TdsVersion tdsVersion)
        {
            return ReadColumnValue(owner, executionOptions, pool, tokenStreamHandler, columnTypeInfo, tdsVersion);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Task<object> ReadValueAlias(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ITokenDataReader tokenStreamHandler, ColumnTypeInfo columnTypeInfo)
        {
            return ReadColumnValueAsync(owner, executionOptions, pool, tokenStreamHandler, columnTypeInfo);
        }

        #endregion
    }
}
