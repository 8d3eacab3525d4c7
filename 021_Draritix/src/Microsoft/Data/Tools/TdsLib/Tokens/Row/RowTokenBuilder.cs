/*
 * Serializes a row token by passing each entry of Data, together with the column metadata at the
 * same position, to ColumnDataWriter. The writer appends to a list of buffers, which is then built
 * into the result. In NBC form a null bitmap buffer comes first, and null values are marked there
 * instead of being written. Otherwise every value, null included, goes to the writer. One
 * RowDataCache is shared by all columns of the row.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Draritix.Basics;

namespace Microsoft.Data.Tools.TdsLib.Tokens.Row
{
    public class RowTokenBuilder : TokenBuilder
    {
        /// <summary>
        /// Constructs a Token Stream byte array based on the provided Token Object.
        /// </summary>
        public override Task<ByteBuffer> Build(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools? pool, Token token, TdsVersion tdsVersion)
        {
            var rowToken = token as RowToken;
            if (rowToken is null)
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr045", ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_invalid_token_type_dot_par1}").FormatSafe(token?.GetType().FullName));
            var rowCache = new RowDataCache(owner, executionOptions);
            // Data is walked by position, so each entry needs a metadata entry at the same index,
            // or the list indexer throws.
            List<ColumnDataInfo> colMetadata = rowToken.Metadata.ColumnMetaData;
            List<ByteBuffer> byteBufferList = new List<ByteBuffer>();
            if (rowToken.AsNbcRow)
            {
                // Uses one bit per column, rounded up to whole bytes: 10 columns give 2 bytes and
                // a 16-bit array.
                int size = (int)System.Math.Ceiling((decimal)colMetadata.Count / new decimal(8));
                ByteBuffer bhm2 = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, size);
                // The bitmap buffer is added before any column data so it leads the output, and it
                // is filled only after the loop.
                byteBufferList.Add(bhm2);
                BitArray bits = new BitArray(size * 8);
                int index = 0;
                foreach (object d in rowToken.Data)
                {
                    ColumnDataInfo columnDataInfo = colMetadata[index];
                    ColumnTypeInfo typeInfo = columnDataInfo.TypeInfo;
                    // A null at column 3 sets bit 3 instead of being written, and CopyTo places
                    // that bit as 0x08 in the first byte.
                    if (d != null)
                        ColumnDataWriter.BuildColumnData(owner, executionOptions, pool, byteBufferList, columnDataInfo.ColumnName, typeInfo, d,
                            tdsVersion, rowCache);
                    else
                        bits[index] = true;
                    ++index;
                }

                // R = |NBC||x|x|x||x|x|x|
                // BIT|NULL
                //  1 |  0
                byte[] bytes = new byte[size];
                bits.CopyTo(bytes, 0);

                int offset = 0;
                bhm2.Write(owner, executionOptions, "itgenogn731", bytes, offset);
            }
            else
            {
                int index = 0;
                foreach (object data in rowToken.Data)
                {
                    ColumnDataInfo columnDataInfo = colMetadata[index];
                    ColumnTypeInfo typeInfo = columnDataInfo.TypeInfo;
                    ColumnDataWriter.BuildColumnData(owner, executionOptions, pool, byteBufferList, columnDataInfo.ColumnName, typeInfo, data,
                        tdsVersion, rowCache);
                    ++index;
                }
            }
            return Task.FromResult(ByteBuffer.CreateWithPooling(owner, executionOptions, pool, byteBufferList));
        }
    }
}
