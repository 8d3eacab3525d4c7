/*
 * Reads one TDS null-bitmap-compressed row from the token stream and returns it as a RowToken. The
 * column count and types come from the handler's LastColumnMetadata, so a column metadata token
 * must have been parsed before this runs. The row starts with a bitmap of null flags, which is
 * read first; the values of the non-null columns follow in column order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

// ReSharper disable IdentifierTypo

namespace TdsReaders
{
    internal partial class ColumnValueReader : ValueReaderBase
    {
        private static async Task<Token> ParseAsNbcRow(TokenStreamHandler tokenStreamHandler, GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TdsVersion tdsVersion)
        {
            var token = tokenStreamHandler.LastColumnMetadata;

            // Without column metadata the column count and types are unknown, so the row cannot be
            // read and an exception is thrown.
            if (token == null)
            {
                throw new DraritixTdsException(
                    owner,
                    executionOptions,
                    "itgenntr001",
                    Helpers.Translations.GetTranslationOfKey(
                        owner, 
                        executionOptions,
                        "fenladex_uss_ntr001_msg"));
            }

            // One bit per column, rounded up: 10 columns give 10 / 8m = 1.25, so 2 bytes. Decimal
            // division keeps the fraction so Math.Ceiling can round it up.
            var bitMapBytes = (int)Math.Ceiling(token.ColumnMetaData.Count / 8m);
            var isNull      = new HashSet<int>();

            // Bit k of bitmap byte b flags column b*8+k as null. For example, a second byte of
            // 0x05 marks columns 8 and 10.
            for (var currentBitMapByte = 0; currentBitMapByte < bitMapBytes; currentBitMapByte++)
            {
                var currentByte    = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn646").DisabledConfigureAwait(false);
                var bit0IsNull     = (currentByte & 0x1) == 0x1;
                var bit1IsNull     = (currentByte & 0x2) == 0x2;
                var bit2IsNull     = (currentByte & 0x4) == 0x4;
                var bit3IsNull     = (currentByte & 0x8) == 0x8;
                var bit4IsNull     = (currentByte & 0x10) == 0x10;
                var bit5IsNull     = (currentByte & 0x20) == 0x20;
                var bit6IsNull     = (currentByte & 0x40) == 0x40;
                var bit7IsNull     = (currentByte & 0x80) == 0x80;
                var columnNumberBy = currentBitMapByte * 8;

                if (bit0IsNull) isNull.Add(columnNumberBy    );
                if (bit1IsNull) isNull.Add(columnNumberBy + 1);
                if (bit2IsNull) isNull.Add(columnNumberBy + 2);
                if (bit3IsNull) isNull.Add(columnNumberBy + 3);
                if (bit4IsNull) isNull.Add(columnNumberBy + 4);
                if (bit5IsNull) isNull.Add(columnNumberBy + 5);
                if (bit6IsNull) isNull.Add(columnNumberBy + 6);
                if (bit7IsNull) isNull.Add(columnNumberBy + 7);
            }

            var data = new object[token.ColumnMetaData.Count];

            // Null columns take no bytes in the stream, so only the other columns are read, in
            // metadata order, to stay aligned with the stream.
            for (var currentColumn = 0; currentColumn < token.ColumnMetaData.Count; currentColumn++)
            {
                data[currentColumn] = isNull.Contains(currentColumn)
                    ? null
                    : await ReadMetadataType(
                            owner,
                            executionOptions,
                            pool,
                            tokenStreamHandler,
                            token.ColumnMetaData[currentColumn],
                            tdsVersion)
                        .ConfigureAwait(false);
            }

            // data[i] lines up with ColumnMetaData[i].
            return new RowToken(owner, executionOptions, token, data, true, "ParseAsNbcRow");
        }
    }
}
