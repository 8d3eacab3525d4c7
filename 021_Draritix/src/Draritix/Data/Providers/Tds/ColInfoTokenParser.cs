/*
 * Parses a COLINFO token from a TDS token stream into a ColInfoToken with one entry per described
 * column. It reads a little-endian 16-bit length, buffers exactly that many bytes, then walks the
 * buffer with a single cursor, decoding a three-byte header and an optional name for each entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Tokens;

namespace Draritix.Data.Providers.Tds
{
    internal sealed class ColInfoTokenParser : Draritix.Data.Providers.TdsBase.TokenParserBase
    {
        private static async Task<Token> ParseColInfoToken(
            TokenStreamHandler tokenStreamHandler,
            GlobalState owner,
            ExecutionOptions executionOptions,
            ByteBufferPools pool
            )
        {
            // The length counts only the payload bytes after this field; a length of zero skips
            // the loop and yields a token with an empty list.
            ushort length = await tokenStreamHandler.ReadUInt16LE(owner, executionOptions, pool, "itgenogn795").ConfigureAwait(false);
            ByteBuffer data = await tokenStreamHandler.ReadBuffer(owner, executionOptions, pool, "itgenogn796", length).ConfigureAwait(false);
            // Cursor into data; each ReadUInt8 moves it forward through i++, and ReadBVarChar
            // moves it through ref past the name.
            int i = 0;

            var colPropertyTokens = new List<ColInfo.ColPropertyToken>();

            // Entries are appended in wire order, and decoding stops once the cursor reaches
            // length.
            while (i < length)
            {
                // Read column data from COLINFO token packet
                byte columnNumber = data.ReadUInt8(owner, executionOptions, "itgenogn797", i++);
                byte tablenNum = data.ReadUInt8(owner, executionOptions, "itgenogn798", i++);
                var status = (ColInfo.ColPropertyStatus)data.ReadUInt8(owner, executionOptions, "itgenogn799", i++);
                string column_name = null;
                // Only entries with the DifferentName bit carry a B_VARCHAR name; reading it for
                // other entries would misalign every following entry.
                if ((status & ColInfo.ColPropertyStatus.DifferentName) != 0)
                {
                    column_name = data.ReadBVarChar(owner, executionOptions, pool, "itgenogn800", ref i);
                }
                // column_name stays null whenever the DifferentName bit is clear.
                var colPropertyToken = new ColInfo.ColPropertyToken(columnNumber, tablenNum, status, column_name);
                colPropertyTokens.Add(colPropertyToken);
            }

            return new ColInfo.ColInfoToken(colPropertyTokens);
        }
    }
}
