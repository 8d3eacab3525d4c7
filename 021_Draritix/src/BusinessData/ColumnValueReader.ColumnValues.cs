/*
 * Decodes column values from a TDS token stream into boxed objects. The two private readers turn
 * single bytes into booleans: one reads a byte directly, and the other first reads a length prefix
 * that decides between null, a boolean, or an exception. The two internal entry points both
 * forward to ReadColumnValueAsync, differing only in whether a column description is passed along.
 */
using ArgumentAccess;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using System.Threading.Tasks;

namespace BusinessData
{
    internal partial class ColumnValueReader : ValueReaderBase
    {
        /// <summary>
        /// Any byte other than 1, including 2 through 255, yields false; typeInfo is not read here.
        /// </summary>
        static private async Task<object> ReadRowValue(GlobalState owner, ExecutionOptions executionOptions, 
            ByteBufferPools pool, ITokenDataReader tokenStreamHandler, ColumnTypeInfo typeInfo)
        {
            byte value = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn577")
                .DisabledConfigureAwait(false);
            return value == 1;
        }

        static private async Task<object> ReadNullableValue(GlobalState owner, ExecutionOptions executionOptions, 
            ByteBufferPools pool, ITokenDataReader tokenStreamHandler, ColumnTypeInfo typeInfo)
        {
            // The first byte is a length prefix that says how many data bytes follow.
            byte length = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn578")
                .DisabledConfigureAwait(false);

            // Example: prefix 1 then byte 1 gives true; prefix 0 gives null without reading
            // further; prefix 2 throws, leaving the following bytes unread.
            switch (length)
            {
                case 0:
                    // indicates a null value
                    return null;

                case 1:
                    byte value = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn579")
                        .DisabledConfigureAwait(false);
                    return value == 1;

                default:
                    // The error message is built from the column's data type and the rejected
                    // length.
                    throw new DraritixTdsException(owner, executionOptions, "itgenrtr019"
                        , StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr019_msg_par2")
                        , typeInfo.ColumnDataType, length)
                        , null, null, null, null);
            }
        }

        /// <summary>
        /// Passes null as the column argument, so only the type information drives decoding.
        /// </summary>
        internal static async Task<object> ReadColumnValue(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool,
            ITokenDataReader tokenStreamHandler, ColumnTypeInfo typeInfo, TdsVersion tdsVersion)
        {
            var result = await ReadColumnValueAsync(owner, executionOptions, pool, tokenStreamHandler, typeInfo, tdsVersion, null).ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// The column is dereferenced for TypeInfo before forwarding, so a null column throws here.
        /// </summary>
        internal static async Task<object> ReadColumnInfoValue(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool,
            ITokenDataReader tokenStreamHandler, ColumnDataInfo column, TdsVersion tdsVersion)
        {
            return await ReadColumnValueAsync(owner, executionOptions, pool, tokenStreamHandler, column.TypeInfo, tdsVersion, column).ConfigureAwait(false);
        }
    }
}
