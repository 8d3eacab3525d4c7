/*
 * Decodes one nullable date-time column value from the TDS token stream. A one-byte length comes
 * first and picks the layout. Zero gives null, four gives the short form, and eight gives the long
 * form. Any other length raises a translated error.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using A;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO;
using Microsoft.Data.Tools.TdsLib.Tokens;
using ColMetadata = Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace TdsReaders
{
    internal partial class ColumnValueReader : ValueReaderBase
    {
        /// <summary>
        /// The result is either null or a DateTime that is offset from
        /// TdsConstants.Sql1900DateTimeValue.
        /// </summary>
        private static async Task<object?> ReadDateTimeAsync(ITokenDataReader tokenStreamHandler, GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool,
            ColMetadata.ColumnTypeInfo typeInfo)
        {
            var typeQualifier = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn531").DisabledConfigureAwait(false);
            
            switch (typeQualifier)
            {
                // A zero length means no value bytes follow, so the column is returned as null.
                case 0x00:
                    return null;
                    
                // The short form reads an unsigned 16-bit day count and then a signed 16-bit
                // minute count, in that order. For example, days 2 and minutes 90 give the base
                // plus 2 days and 1 hour 30 minutes.
                case 0x04:
                    ushort daysSinceDate = await tokenStreamHandler.ReadUInt16LE(owner, executionOptions, pool, "itgenogn532").DisabledConfigureAwait(false);
                    short timeSinceMidnight = await tokenStreamHandler.ReadInt16LE(owner, executionOptions, pool, "itgenogn533").DisabledConfigureAwait(false);

                    return TdsConstants.Sql1900DateTimeValue
                        .AddDays(daysSinceDate)
                        .AddMinutes(timeSinceMidnight);
                    
                case 0x08:
                    int dayValue = await tokenStreamHandler.ReadInt32LE(owner, executionOptions, pool, "itgenogn534").DisabledConfigureAwait(false);
                    // The second field counts 1/300-second units. For example, 450 divided by
                    // 300.0 gives 1.5 seconds.
                    int seconds300 = await tokenStreamHandler.ReadInt32LE(owner, executionOptions, pool, "itgenogn535").DisabledConfigureAwait(false);
                    
                    return TdsConstants.Sql1900DateTimeValue
                        .AddDays(dayValue)
                        .AddSeconds(seconds300 / 300.0);

                // The error message includes the column's data type and the length that was read.
                default:
                    throw new DraritixTdsException(
                        owner, 
                        executionOptions,
                        "itgenrtr013", 
                        StringifyFormat.FormatSafe(
                            ((ITranslator) Helpers.Translations).GetTranslationOfKey(
                                owner, executionOptions, "fenladex_uss_rtr013_msg_par2"), typeInfo.ColumnDataType, typeQualifier));
            }    
        }
        
    }
}
