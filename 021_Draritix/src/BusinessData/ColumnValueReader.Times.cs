/*
 * Decodes three kinds of TDS column value read through ITokenDataReader: a scaled time, a single
 * byte, and a binary value sent as PLP chunks. GetTimeAsync reads a length byte, builds a
 * little-endian integer from the 3, 4 or 5 bytes that follow, and multiplies it by the
 * TicksPerUnitOfScale entry for the column's scale to make a TimeSpan. GetBytesAsync copies each
 * PLP buffer into a MemoryStream and returns that buffer to the pool right after copying it. All
 * methods share the owner, the execution options and the pool, and they report bad input as
 * DraritixTdsException with a translated message.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using static Microsoft.Data.Tools.TdsLib.TdsConstants;
using Draritix.Basics;
using static Draritix.Basics.Helpers;
using ArgumentAccess;

namespace BusinessData
{
    // ReSharper disable CheckNamespace
    // ReSharper disable ForCanBeConvertedToForeach
    // ReSharper disable PartialMethodWithSinglePart
    // ReSharper disable PartialTypeWithSinglePart
    // ReSharper disable RedundantAssignment

    /// <summary>
    /// Reads column values from a token stream.
    /// </summary>
    internal partial class ColumnValueReader : ValueReaderBase
    {
        /// <summary>
        /// Convert time to seconds timing.
        /// </summary>
        /// <param name="owner">Owner of resources used by this asynchronous request.</param>
        /// <param name="executionOptions">Options limiting the execution to make the request fit within.</param>
        /// <param name="tokenStreamHandler">Stream to receive the time from</param>
        /// <param name="typeInfo">Type information about the time in the stream.</param>
        /// <param name="pool">Buffer to work with.</param>
        /// <returns>Time based on TimeSpan.</returns>
        internal static async Task<object> GetTimeAsync(GlobalState owner, ExecutionOptions executionOptions, ITokenDataReader tokenStreamHandler, 
            ColumnTypeInfo typeInfo, ByteBufferPools pool)
    {
        // The scale is nullable, and it must be present because it is later used as an index into
        // TicksPerUnitOfScale.
        var scale = typeInfo.Scale;

            // This check runs before any byte is read, so a missing scale throws without moving
            // the stream position.
            if (scale == null)
            {
                throw
                    new DraritixTdsException(owner, executionOptions, "itgenrtr027", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr027_msg"));
            }

            // The prefix byte gives the number of value bytes that follow, and it selects the
            // switch case below.
            var length =
                await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn580")

                       .DisabledConfigureAwait();

            switch (length)
            {
                // A length of 0 marks a NULL time: null is returned and no further bytes are
                // consumed.
                case 0:
                    return null;

                // Three bytes are read in order, with the first as the lowest byte; for example
                // 0x10, 0x27, 0x00 gives 0x002710 = 10000 units, which is then multiplied by the
                // ticks-per-unit entry for the scale.
                case 3:
                {
                    return new TimeSpan
                    (
                        (
                            (uint)
                            await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn581")

                                .DisabledConfigureAwait()
                            |
                            (
                                (uint)
                                await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn582")

                                    .DisabledConfigureAwait()

                                << 8
                            )
                            |
                            (
                                (uint)
                                await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn583")

                                    .DisabledConfigureAwait()

                                << 16
                            )
                        )
                        *
                        TicksPerUnitOfScale[(int) scale]
                    );
                }

                // Four bytes give at most 2^32 - 1 units, which still fits in uint before the
                // multiplication by the scale factor.
                case 4:
                {
                    return new TimeSpan
                    (
                        (
                            (uint)
                            await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn584")

                                .DisabledConfigureAwait()
                            |
                            (
                                (uint)
                                await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn585")

                                    .DisabledConfigureAwait()

                                << 8
                            )
                            |
                            (
                                (uint)
                                await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn586")

                                    .DisabledConfigureAwait()

                                << 16
                            )
                            |
                            (
                                (uint)
                                await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn587")

                                    .DisabledConfigureAwait()

                                << 24
                            )
                        )
                        *
                        TicksPerUnitOfScale[(int) scale]
                    );
                }

                // The casts here are to long rather than uint because the fifth byte is shifted by
                // 32; C# masks a uint shift count to its low five bits, so on uint "<< 32" would
                // act as "<< 0" and corrupt the low byte.
                case 5:
                {
                    return new TimeSpan
                    (
                        (
                            (long)
                            await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn588")

                                .DisabledConfigureAwait()
                            |
                            (
                                (long)
                                await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn589")

                                    .DisabledConfigureAwait()

                                << 8
                            )
                            |
                            (
                                (long)
                                await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn590")

                                    .DisabledConfigureAwait()

                                << 16
                            )
                            |
                            (
                                (long)
                                await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn591")

                                    .DisabledConfigureAwait()

                                << 24
                            )
                            |
                            (
                                (long)
                                await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn592")

                                    .DisabledConfigureAwait()

                                << 32
                            )
                        )
                        *
                        TicksPerUnitOfScale[(int) scale]
                    );
                }

                // Any other length, such as 1, 2 or 6, is rejected, and the column data type and
                // the length go into the message; by then the length byte has already been
                // consumed.
                default:
                    // StringifyFormat.FormatSafe fills the two message parameters: the column data
                    // type and the length that was read.
                    throw
                        new DraritixTdsException(owner, executionOptions, "itgenrtr026",
                            StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr026_msg_par2"), typeInfo.ColumnDataType, length)
                        );
            }
        }

        /// <summary>
        /// Reads a single byte from a stream.
        /// </summary>
        /// <param name="owner">Owner of resources used by this asynchronous request.</param>
        /// <param name="executionOptions">Options limiting the execution to make the request fit within.</param>
        /// <param name="tokenStreamHandler">Stream to receive the byte from.</param>
        /// <param name="pool">Buffer to work with.</param>
        /// <returns>The byte read.</returns>
        internal static async Task<object> GetByteAsync
        (
            GlobalState owner,
            ExecutionOptions executionOptions,
            ITokenDataReader tokenStreamHandler,
            ByteBufferPools pool
        )
        {
            // The byte is read directly with no length prefix, and it is returned boxed so the
            // result fits the shared Task<object> reader signature.
            return await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn546")

                .DisabledConfigureAwait();
        }

        /// <summary>
        /// Converts binary values for a stream to a buffer.
        /// </summary>
        /// <param name="owner">Owner of resources used by this asynchronous request.</param>
        /// <param name="executionOptions">Options limiting the execution to make the request fit within.</param>
        /// <param name="tokenStreamHandler">Stream to receive data from.</param>
        /// <param name="typeInfo">Type information about data in stream.</param>
        /// <param name="pool">Buffer to work with.</param>
        /// <returns>Buffer with data.</returns>
        internal static async Task<object> GetBytesAsync
        (
            GlobalState owner,
            ExecutionOptions executionOptions,
            ITokenDataReader tokenStreamHandler,
            ColumnTypeInfo typeInfo,
            ByteBufferPools pool
        )
        {
            // A column without UDT info is rejected before anything is read from the stream.
            if (typeInfo.ColumnUdtInfo == null) {
                // The exception carries its own code and translated message, so this failure can
                // be told apart from the time decoding errors.
                throw
                    new DraritixTdsException(owner, executionOptions, "itgenrtr007", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr007_msg"));
            }

            using
            (
                var ms = new MemoryStream()
            )
            {
                // ReadPlpBuffersAsync yields the value chunk by chunk, and ConfigureAwait(false)
                // on the async enumerable keeps each continuation off any captured synchronization
                // context.
                await foreach (var t in (ReadPlpBuffersAsync(tokenStreamHandler, owner, executionOptions, pool).ConfigureAwait(false)))
                {
                    // Only the first Length bytes of each buffer are copied, since Data is a
                    // pooled array whose valid content is bounded by Length.
                    ms.Write(t.Data, 0, t.Length);
                    // The buffer goes back to the pool only after the copy, because the
                    // MemoryStream holds its own copy; when the pool is null, ?. skips the return.
                    pool?.Return(owner, executionOptions, t);
                }

                // ToArray copies the gathered bytes into an array of exact size, so a value with
                // no chunks yields an empty array rather than null.
                return ms.ToArray();
            }
        }
    }

}
