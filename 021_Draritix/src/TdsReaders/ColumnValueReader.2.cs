/*
 * Picks the reader for one column value from its wire type code and returns whatever that reader
 * produces. ReadColumnDataAsync switches on typeInfo.ColumnDataType and forwards the same options,
 * byte pool and token stream handler to a type-specific Read...Async method, returning the awaited
 * result unchanged. Some type codes have no reader in this switch; they, and any code not listed,
 * raise a DraritixTdsException whose message is a translated template with the type code formatted
 * into it. Only a few readers also receive the column metadata or the TDS version, so what each
 * reader consumes from the stream is decided by that reader, not by this dispatcher.
 */
namespace TdsReaders
{
    using A = Microsoft.Data.Tools.TdsLib;
    using D = Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
    using N = Draritix.Basics.StringifyFormat;
    using P = Draritix.Basics.Helpers;
    using Q = Draritix.Basics.ITranslator;
    using R = Microsoft.Data.Tools.TdsLib.Execution;
    internal partial class ColumnValueReader : A.ValueReaderBase
    {
        /// <summary>
        /// Every branch either returns the awaited reader result or throws, so nothing falls
        /// through and no value is produced here itself. The branch is chosen from typeInfo only.
        /// The column argument is read only in the SSVARIANT and NTEXT branches, and tdsVersion is
        /// forwarded only to the six readers that take it. Each await uses ConfigureAwait(false),
        /// so the code after the await does not have to resume on the caller's captured
        /// synchronization context.
        /// </summary>
        public override async System.Threading.Tasks.ValueTask<object> ReadColumnDataAsync(R.IExecutionOptions owner, R.IExecutionOptions executionOptions, System.Buffers.ArrayPool<byte> pool, A.PacketHandlers.TokenStreamHandler tokenStreamHandler, D.ColumnMetadata column, A.Tokens.ColumnInfo typeInfo, A.TdsVersion tdsVersion)
        {
            // The type code comes from typeInfo, not from column. A caller that wants a different
            // reader must therefore change the ColumnInfo it passes, not the ColumnMetadata.
            switch (typeInfo.ColumnDataType)
            {
                // SYS_NAME is one of six branches that hand tdsVersion to their reader. The others
                // are SSVARIANT, BIGVARBINARY, BIGVARCHAR, NVARCHAR and XML.
                case D.ColumnDataType.SYS_NAME:
                    {
                        return await ReadSysNameAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo, tdsVersion).ConfigureAwait(false);
                    }
                case D.ColumnDataType.NULL: {
                        // NULL has no reader here. The message is built by fetching the
                        // translation for this branch's key and passing it to FormatSafe with the
                        // enum value as the argument, so the text names the type code that was
                        // met. Each unsupported type has its own error code string and translation
                        // key, and the same four trailing null arguments follow the message.
                        throw new A.DraritixTdsException(
                            owner, executionOptions, "itgenrtr039",
                            N.FormatSafe(
                                ((Q)P.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr039_msg_par1")
                                , D.ColumnDataType.NULL), null, null, null, null);
                    }
                // IMAGE, TEXT and GUID readers get only the shared arguments plus typeInfo;
                // neither column nor tdsVersion reaches them.
                case D.ColumnDataType.IMAGE: {
                        return await ReadImageAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.TEXT: {
                        return await ReadTextAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.GUID: {
                        return await ReadGuidAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                // VARBINARY raises its own error code, while BIGVARBINARY at the later branch has
                // a reader. The two codes are handled differently even though both appear in the
                // same enum.
                case D.ColumnDataType.VARBINARY:
                    {
                        throw new A.DraritixTdsException(
                            owner, executionOptions, "itgenrtr042",
                            N.FormatSafe(
                                ((Q)P.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr042_msg_par1"),
                                D.ColumnDataType.VARBINARY), null, null, null, null);
                    }

                // INTN is read by its own reader, separate from the fixed-width INT1, INT2, INT4
                // and INT8 branches further down.
                case D.ColumnDataType.INTN: {
                        return await ReadIntNAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.VARCHAR: {
                        // VARCHAR raises an error, while BIGVARCHAR below is routed to a reader
                        // that also receives tdsVersion.
                        throw new A.DraritixTdsException(
                            owner, executionOptions, "itgenrtr043",
                            N.FormatSafe(
                                ((Q)P.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr043_msg_par1"
                                        ),
                                D.ColumnDataType.VARCHAR), null, null, null, null);
                    }
                // The DATEN, TIMEN, DATETIME2N and DATETIMEOFFSETN branches each call a separate
                // reader with the same argument set.
                case D.ColumnDataType.DATEN: {
                        return await ReadDateNAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.TIMEN: {
                        return await ReadTimeNAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.DATETIME2N: {
                        return await ReadDateTime2NAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.DATETIMEOFFSETN: {
                        return await ReadDateTimeOffsetNAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.BINARY: {
                        // BINARY raises an error, while BIGBINARY below has a reader.
                        throw new A.DraritixTdsException(
                            owner, executionOptions, "itgenrtr044",
                            N.FormatSafe(
                                ((Q)P.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr044_msg_par1")
                                , D.ColumnDataType.BINARY), null, null, null, null);
                    }
                case D.ColumnDataType.CHAR: {
                        // CHAR raises an error, while BIGCHAR at the end of the switch has a
                        // reader.
                        throw new A.DraritixTdsException(
                            owner, executionOptions, "itgenrtr033",
                            N.FormatSafe(
                                ((Q)P.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr033_msg_par1")
                                , D.ColumnDataType.CHAR), null, null, null, null);
                    }
                case D.ColumnDataType.INT1: {
                        return await ReadInt1Async
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.BIT: {
                        return await ReadBitAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.INT2: {
                        return await ReadInt2Async
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.DECIMAL: {
                        // DECIMAL raises an error, while DECIMALN further down is read by
                        // ReadDecimalNAsync. The same split holds for NUMERIC and NUMERICN.
                        throw new A.DraritixTdsException(
                            owner, executionOptions, "itgenrtr035",
                            N.FormatSafe(
                                ((Q)P.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr035_msg_par1"),
                                D.ColumnDataType.DECIMAL), null, null, null, null);
                    }
                case D.ColumnDataType.INT4: {
                        return await ReadInt4Async
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                // DATETIM4 is read by ReadSmallDateTimeAsync, a different method from the
                // ReadDateTimeAsync used for DATETIME and the ReadDateTimeNAsync used for
                // DATETIMN.
                case D.ColumnDataType.DATETIM4: {
                        return await ReadSmallDateTimeAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.FLT4: {
                        return await ReadFloat4Async
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.MONEY: {
                        return await ReadMoneyAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.DATETIME: {
                        return await ReadDateTimeAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.FLT8: {
                        return await ReadFloat8Async
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.NUMERIC: {
                        // NUMERIC raises an error, while NUMERICN has a reader.
                        throw new A.DraritixTdsException(
                            owner, executionOptions, "itgenrtr040",
                            N.FormatSafe(
                                ((Q)P.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr040_msg_par1"),
                                D.ColumnDataType.NUMERIC), null, null, null, null);
                    }
                case D.ColumnDataType.SSVARIANT: {
                        // SSVARIANT is the only branch that checks column before calling its
                        // reader. A null column stops here with a translated error instead of
                        // reaching ReadSqlVariantAsync.
                        if (column == null)
                        {
                            // Unlike the type-code errors, this message is the translation alone,
                            // with no FormatSafe call and no argument formatted in.
                            throw new A.DraritixTdsException(
                                owner, executionOptions, "itgenrtr067",
                                ((Q)P.Translations).
                                    GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr067_msg"), null, null, null, null);
                        }

                        // This reader receives the full argument set, column, typeInfo and
                        // tdsVersion, the only call in the switch to take all three.
                        return await ReadSqlVariantAsync
                            (owner, executionOptions, pool, tokenStreamHandler, column, typeInfo, tdsVersion).ConfigureAwait(false);
                    }
                case D.ColumnDataType.NTEXT: {
                        // NTEXT also passes column to its reader, but without the null check
                        // applied to SSVARIANT, so a null column reaches ReadNTextAsync as is.
                        return await ReadNTextAsync
                            (owner, executionOptions, pool, tokenStreamHandler, column, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.BITN: {
                        // BITN has its own reader, separate from ReadBitAsync used for BIT.
                        return await ReadBitNAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.DECIMALN: {
                        return await ReadDecimalNAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.NUMERICN: {
                        return await ReadNumericNAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.FLTN: {
                        return await ReadFloatNAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.MONEYN: {
                        // MONEYN, MONEY and MONEY4 each go to a distinct reader. The same holds
                        // for FLTN, FLT4 and FLT8.
                        return await ReadMoneyNAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.DATETIMN: {
                        return await ReadDateTimeNAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.MONEY4: {
                        return await ReadMoney4Async
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.INT8: {
                        return await ReadInt8Async
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.BIGVARBINARY: {
                        // BIGVARBINARY, BIGVARCHAR and NVARCHAR pass tdsVersion to their readers.
                        // BIGBINARY, NCHAR and BIGCHAR do not.
                        return await ReadBigVarBinaryAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo, tdsVersion).ConfigureAwait(false);
                    }
                case D.ColumnDataType.BIGVARCHAR: {
                        return await ReadBigVarCharAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo, tdsVersion).ConfigureAwait(false);
                    }
                case D.ColumnDataType.BIGBINARY: {
                        return await ReadBigBinaryAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.NVARCHAR: {
                        return await ReadNVarCharAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo, tdsVersion).ConfigureAwait(false);
                    }
                case D.ColumnDataType.NCHAR: {
                        return await ReadNCharAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.UDT: {
                        // UDT is read with the shared arguments only; column is not forwarded even
                        // though the caller supplied it.
                        return await ReadUdtAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                case D.ColumnDataType.XML: {
                        // XML is the last branch that forwards tdsVersion.
                        return await ReadXmlAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo, tdsVersion).ConfigureAwait(false);
                    }
                case D.ColumnDataType.JSON: {
                        // JSON has no reader here and raises an error built the same way as the
                        // other unsupported types.
                        throw new A.DraritixTdsException(
                            owner, executionOptions, "itgenrtr036",
                            N.FormatSafe(
                                ((Q)P.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr036_msg_par1")
                                , D.ColumnDataType.JSON), null, null, null, null);
                    }
                case D.ColumnDataType.BIGCHAR: {
                        return await ReadBigCharAsync
                            (owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false);
                    }
                default:
                    // Any type code without a case, including a numeric value outside the named
                    // enum members, ends here. FormatSafe receives typeInfo.ColumnDataType itself,
                    // so the message carries the code actually read rather than a fixed name.
                    throw new A.DraritixTdsException(
                        owner, executionOptions, "itgenrtr001", N.FormatSafe(
                            ((Q)P.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr001_msg_par1"),
                            typeInfo.ColumnDataType), null, null, null, null);
            }
        }
    }
}
