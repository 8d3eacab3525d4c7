/*
 * Parses the two TDS row token kinds, plain rows and null-bitmap-compressed rows, into row tokens
 * that hold one value per column. ReadToken picks the parser from the token type. Both parsers
 * take the column layout from the stream handler's last column metadata. They then read each
 * column's value from the stream in column order through ReadColumnInfoValue. The compressed
 * parser first reads a null bitmap and does no value read for columns it flags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

using Draritix.Basics;

using ArgumentAccess;

// ReSharper disable ConvertToAutoPropertyWhenPossible
// ReSharper disable once CheckNamespace

namespace BusinessData
{
    internal partial class ColumnValueReader : ValueReaderBase
    {
        /// <summary>
        /// Passes every argument unchanged to ParseValueFromBufferAsync; the inlining hint means
        /// callers of this wrapper pay for no extra call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Task<object> ParseValueAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ByteBuffer dataValueBytes, ColumnTypeInfo typeInfo)
        {
            return ParseValueFromBufferAsync(owner, executionOptions, pool, dataValueBytes, typeInfo);
        }

        public override async Task<Token> ReadToken(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TokenType tokenType, TokenStreamHandler tokenStreamHandler,
            TdsVersion tdsVersion)
        {
            // Only Row and NbcRow are handled here; any other token type throws
            // NotSupportedException instead of being skipped.
            switch (tokenType)
            {
                case TokenType.Row:
                    return await ParseTokenStream(owner, executionOptions, pool, tokenStreamHandler, tdsVersion).ConfigureAwait(false);

                case TokenType.NbcRow:
                    return await ParseTokenSequence(owner, executionOptions, pool, tokenStreamHandler, tdsVersion).ConfigureAwait(false);

                default:
                    throw new NotSupportedException($"Cannot parse token type '{tokenType}'.");
            }
        }

        private async Task<Token> ParseTokenSequence(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TokenStreamHandler tokenStreamHandler,
            TdsVersion tdsVersion)
        {
            var colMeta = tokenStreamHandler.LastColumnMetadata;

            // Without column metadata there is no column count or type to decode against, so a
            // translated DraritixTdsException is thrown before any byte of the row is read.
            if (colMeta == null)
            {
                throw new DraritixTdsException(
                    owner,
                    executionOptions,
                    "itgenntr001", 
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ntr001_msg"),
                    null,
                    null,
                    null,
                    null);
            }

            // The bitmap has one byte per eight columns, rounded up: 10 columns give ceil(10/8) =
            // 2 bytes and 8 columns give exactly 1. With zero columns no byte is read.
            var bitMaskLength = (int)Math.Ceiling((decimal)colMeta.ColumnMetaData.Count / 8);
            var nullColumns = new HashSet<int>();
            for (var bitMaskGroup = 0; bitMaskGroup < bitMaskLength; bitMaskGroup++)
            {
                var currentByte = (byte)await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn646").DisabledConfigureAwait(false);

                var b0 = (currentByte & (1 << 0)) == (1 << 0);
                var b1 = (currentByte & (1 << 1)) == (1 << 1);
                var b2 = (currentByte & (1 << 2)) == (1 << 2);
                var b3 = (currentByte & (1 << 3)) == (1 << 3);
                var b4 = (currentByte & (1 << 4)) == (1 << 4);
                var b5 = (currentByte & (1 << 5)) == (1 << 5);
                var b6 = (currentByte & (1 << 6)) == (1 << 6);
                var b7 = (currentByte & (1 << 7)) == (1 << 7);

                // Bit k of byte g flags column g*8+k as null, least significant bit first; for
                // example, byte 0x05 in group 1 marks columns 8 and 10. Bits past the last column
                // map to indexes that the value loop never looks up.
                var colIdx = bitMaskGroup * 8;

                if (b0) nullColumns.Add(colIdx);
                if (b1) nullColumns.Add(colIdx + 1);
                if (b2) nullColumns.Add(colIdx + 2);
                if (b3) nullColumns.Add(colIdx + 3);
                if (b4) nullColumns.Add(colIdx + 4);
                if (b5) nullColumns.Add(colIdx + 5);
                if (b6) nullColumns.Add(colIdx + 6);
                if (b7) nullColumns.Add(colIdx + 7);
            }

            var columnValues = new object[colMeta.ColumnMetaData.Count];
            for (var i = 0; i < colMeta.ColumnMetaData.Count; i++)
            {
                // Null columns take no bytes after the bitmap, so only non-null columns read from
                // the stream. They must be read in column order to stay aligned with the data.
                columnValues[i] = nullColumns.Contains(i)
                    ? null
                    : await ReadColumnInfoValue(owner, executionOptions, pool,
                        tokenStreamHandler,
                        colMeta.ColumnMetaData[i],
                        tdsVersion).ConfigureAwait(false);
            }

            // This row token is built with isNull set to true, unlike the one from
            // ParseTokenStream, and with a tag that names the parse path.
            return new RowToken(
                owner,
                executionOptions,
                colMeta,
                columnValues,
                isNull: true, 
                "ParseAsNbcRow");
        }

        private async Task<Token> ParseTokenStream(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TokenStreamHandler tokenStreamHandler,
            TdsVersion tdsVersion)
        {
            var colMeta = tokenStreamHandler.LastColumnMetadata;

            if (colMeta == null)
            {
                throw new DraritixTdsException(
                    owner,
                    executionOptions,
                    "itgenrtr030",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr030_msg"),
                    null,
                    null,
                    null, 
                    null);
            }

            // A plain row carries a value for every column, so each one is read in turn in
            // metadata order, with no bitmap before it.
            var values = new object[colMeta.ColumnMetaData.Count];
            for (var i = 0; i < colMeta.ColumnMetaData.Count; i++)
            {
                var currentColumn = colMeta.ColumnMetaData[i];
                values[i] = await ReadColumnInfoValue(owner, executionOptions, pool, tokenStreamHandler, currentColumn, tdsVersion).ConfigureAwait(false);
            }

            return new RowToken(
                owner,
                executionOptions,
                colMeta, 
                values, 
                isNull: false,
                "ParseAsRow");
        }

        /// <summary>
        /// Returns true for TDS 7.2 and any later version, as decided by TdsVersion.AtLeast.
        /// </summary>
        private static bool IsTds72OrLater(TdsVersion tdsVersion)
        {
            return tdsVersion.AtLeast(TdsVersion.V7_2);
        }
    }
}
