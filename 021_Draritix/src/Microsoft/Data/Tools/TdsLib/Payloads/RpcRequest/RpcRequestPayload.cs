/*
 * Converts an RPC request message between its object form and wire bytes, in both directions.
 * BuildBufferInternal writes the header block and then each batch in turn: a procedure id or name,
 * option flags, an optional enclave package and the batch's parameters, with a one-byte marker
 * between batches. FromBufferData walks a buffer in that same order with one running offset and
 * rebuilds the batches. Each parameter it parses keeps its full raw encoding, so building the
 * payload again copies that parameter back byte for byte instead of encoding it afresh. Only the
 * constructor sets Headers and RpcBatches.
 */
using System.Collections;
using BusinessData;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Payloads.MessageStreams;
using Microsoft.Data.Tools.TdsLib.Serialization;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using Microsoft.SqlServer.Server;
using System.Data.SqlTypes;
using System.Text;

namespace Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;

public class RpcRequestPayload : Payload
{
    public AllHeaders Headers
    {
        get;
        private set;
    }

    public RpcBatches RpcBatches
    {
        get;
        private set;
    }

    public RpcRequestPayload(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<RpcBatch> rpcBatches, AllHeaders headers = null)
    {
        // A missing header block is replaced by an empty one, so BuildBufferInternal can always
        // call BuildBuffer on Headers.
        Headers = headers ?? new AllHeaders(Array.Empty<MessageStreamHeader>());
        RpcBatches = new RpcBatches(rpcBatches);
    }

    /// <summary>
    /// Collects every piece into a list and yields one pooled buffer made from all of them. Because
    /// the method is an iterator, none of this runs, and none of the errors below is thrown, until
    /// the caller enumerates the result.
    /// </summary>
    protected override IEnumerable<ByteBuffer> BuildBufferInternal(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TdsVersion tdsVersion)
    {
        var buffers = new List<ByteBuffer>();
        var headers = Headers.BuildBuffer(owner, executionOptions, pool, tdsVersion);
        buffers.Add(headers);

        // first suppresses the marker before the first batch. noExec carries the previous batch's
        // NoExec flag forward, because the marker written before a batch describes the batch that
        // came before it.
        var first = true;
        var noExec = false;
        foreach (var batch in RpcBatches)
        {
            if (!first)
            {
                // The marker is 0xFE when the previous batch was NoExec. Otherwise it is 0xFF from
                // TDS 7.2 on and 0x80 for older versions, which matches what FromBufferData
                // accepts.
                var newBatchBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 1);
                newBatchBuffer.WriteUInt8(owner, executionOptions, "itgenogn964", noExec
                    ? (byte)0xFE
                    : tdsVersion.AtLeast(TdsVersion.V7_2)
                        ? (byte)0xFF
                        : (byte)0x80, 0);
                buffers.Add(newBatchBuffer);
            }
            first = false;
            noExec = batch.NoExec;

            // A procedure id takes precedence over a name. It is written as the 0xFFFF marker
            // followed by the id, both 16-bit little-endian, 4 bytes in all. FromBufferData reads
            // the same marker in the name-length slot to tell the two cases apart.
            if (batch.ProcID != null)
            {
                var preBufLen = 4;
                var preBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, preBufLen);
                var preOffset = preBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn965", 0xFFFF, 0);
                preBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn966", batch.ProcID.Value, preOffset);
                buffers.Add(preBuffer);
            }
            else if (!string.IsNullOrEmpty(batch.ProcName))
            {
                // The length prefix counts UTF-16 code units (ProcName.Length), while the name
                // bytes are UTF-16LE, so the buffer is 2 plus twice that count. For "sp_x" the
                // prefix is 4 and the buffer is 10 bytes.
                var procNameBytes = Encoding.Unicode.GetBytes(batch.ProcName);
                var procNameBuf = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2 + procNameBytes.Length);
                var newNameOffset = procNameBuf.WriteUInt16LE(owner, executionOptions, "itgenogn967", (ushort)batch.ProcName.Length, 0);
                procNameBuf.Write(owner, executionOptions, "itgenogn968", procNameBytes, newNameOffset);
                buffers.Add(procNameBuf);
            }
            else
            {
                // A batch with neither an id nor a non-empty name cannot be encoded.
                throw new DraritixTdsException(owner, executionOptions, "itgenogn969", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ogn969_msg"));
            }

            // The option bits go into two bytes, starting at bit 0 of the first byte.
            // WithRecompilation together with ReuseMetaData gives 0x05, 0x00.
            var optionsFlags = new BitArray(16);
            optionsFlags[0] = batch.WithRecompilation;
            optionsFlags[1] = batch.NoMetaData;
            optionsFlags[2] = batch.ReuseMetaData;

            var optionsValues = new byte[2];
            optionsFlags.CopyTo(optionsValues, 0);
            buffers.Add(ByteBuffer.CreateWithPooling(owner, executionOptions, pool, optionsValues));

            // The enclave package is written as a signed 32-bit little-endian length followed by
            // its bytes. It is left out entirely when null.
            if (batch.EnclavePackage != null)
            {
                var enclaveBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 4 + batch.EnclavePackage.Length);
                var newOffset = enclaveBuffer.WriteInt32LE(owner, executionOptions, "itgenogn970", batch.EnclavePackage.Length, 0);
                enclaveBuffer.Write(owner, executionOptions, "itgenogn971", batch.EnclavePackage, newOffset);
                buffers.Add(enclaveBuffer);
            }

            // One row cache is shared by all parameters of this batch, and a new one is made for
            // each batch.
            var rowDataCache = new RowDataCache(owner, executionOptions);

            foreach (var tvp in batch.TableValuedParameters)
            {
                // Raw bytes, such as those kept by FromBufferData, are copied as they are and take
                // priority over the typed fields.
                if (tvp.RawData != null)
                {
                    buffers.Add(ByteBuffer.CreateWithPooling(owner, executionOptions, pool, tvp.RawData));
                }
                else if (tvp.TypeInfo == null || tvp.TvpTypeInfo != null)
                {
                    // A parameter without raw bytes that has table type info, or that lacks scalar
                    // type info, cannot be encoded here and raises an error naming the parameter.
                    if (tvp.RawData == null)
                    {
                        var par1 = tvp.ParameterMetadata;
                        throw new DraritixTdsException(owner, executionOptions, "itgenogn972", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ogn972_msg_par1"), par1));
                    }

                    buffers.Add(ByteBuffer.CreateWithPooling(owner, executionOptions, pool, tvp.RawData));
                }
                else
                {
                    // The parameter header is one byte holding the name length in characters, then
                    // the UTF-16LE name, then one flag byte. For "@id" that is 3, six name bytes
                    // and the flags, 8 bytes in all.
                    var nameBytes = Encoding.Unicode.GetBytes(tvp.ParameterMetadata);
                    var metaBufferLength = 1 + nameBytes.Length + 1; // name length (byte)+ name length + flags
                    var metaBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, metaBufferLength);
                    var byteLenOffset = metaBuffer.WriteUInt8(owner, executionOptions, "itgenogn973", (byte)tvp.ParameterMetadata.Length, 0);
                    var offsetWithName = metaBuffer.Write(owner, executionOptions, "itgenogn974", nameBytes, byteLenOffset);

                    // Flag bits are 0 for by-reference, 1 for default value and 3 for encrypted,
                    // and bit 2 stays clear. A by-ref encrypted parameter therefore gives 0x09.
                    var flags = new BitArray(8);
                    flags[0] = tvp.IsByRefValue;
                    flags[1] = tvp.IsDefaultValue;
                    flags[3] = tvp.IsEncrypted;

                    var flagBytes = new byte[1];
                    flags.CopyTo(flagBytes, 0);

                    metaBuffer.Write(owner, executionOptions, "itgenogn975", flagBytes, offsetWithName);
                    buffers.Add(metaBuffer);

                    // Type info follows the header, and the value follows the type info.
                    // BuildColumnData is given the list itself rather than returning a buffer, so
                    // its output lands after the type info added here.
                    buffers.Add(ColumnTypeInfoWriter.BuildColumnTypeInfo(owner, executionOptions, pool, tvp.TypeInfo, tvp.ParameterMetadata, null, tdsVersion));

                    // A default-value parameter carries type info and a null value.
                    if (!tvp.IsDefaultValue)
                    {
                        ColumnDataWriter.BuildColumnData(owner, executionOptions, pool,
                            buffers, tvp.ParameterMetadata, tvp.TypeInfo, tvp.Value,
                            tdsVersion, rowDataCache);
                    }
                    else
                    {
                        ColumnDataWriter.BuildColumnData(owner, executionOptions, pool,
                            buffers, tvp.ParameterMetadata, tvp.TypeInfo, null,
                            tdsVersion, rowDataCache);
                    }
                }
            }
        }

        // All pieces are merged into one pooled buffer, and it is the only buffer yielded.
        yield return ByteBuffer.CreateWithPooling(owner, executionOptions, pool, buffers);
    }

    /// <summary>
    /// Parses a buffer laid out as BuildBufferInternal writes it, moving one offset forward through
    /// the headers and then batch after batch until the buffer is used up. Type info and values are
    /// read through BufferTokenDataReader instances started at the current offset, and each
    /// reader's Offset is copied back after every awaited read.
    /// </summary>
    public static async Task<RpcRequestPayload> FromBufferData(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ByteBuffer buffer, TdsVersion tdsVersion)
    {
        var clientHasEncryptionNegotiated = false;

        var offset = 0;

        // ReadAllHeaders advances offset past the header block through ref, so batch parsing
        // starts right after it.
        var headers = AllHeaders.ReadAllHeaders(owner, executionOptions, pool, buffer, tdsVersion, ref offset);

        var rpcBatches = new RpcBatches();

        while (offset < buffer.Length)
        {
            // 0xFFFF in the length slot marks a numeric procedure id instead of a name.
            var procNameLength = buffer.ReadUInt16LE(owner, executionOptions, "itgenogn363", offset);
            offset += 2;

            ushort? procID;
            string? procName;
            if (procNameLength == 0xFFFF)
            {
                procID = buffer.ReadUInt16LE(owner, executionOptions, "itgenogn364", offset);
                offset += 2;

                procName = null;
            }
            else
            {
                // The length counts characters, so the name takes twice that many bytes: a length
                // of 4 reads 8 bytes.
                var sliceAsSpan = buffer.SliceToSpan(owner, executionOptions, pool, "itgenogn365", offset, procNameLength * 2);
                offset += procNameLength * 2;
                procName = Encoding.Unicode.GetString(sliceAsSpan);

                procID = null;
            }

            var optionsValues = buffer.SliceToArray(owner, executionOptions, pool, "itgenogn366", offset, 2);
            offset += optionsValues.Length;

            // BitArray numbers bits from bit 0 of the first byte, the same order
            // BuildBufferInternal packs them in.
            var optionsFlags = new BitArray(optionsValues);
            var fWithRecomp = optionsFlags[0];
            var fNoMetaData = optionsFlags[1];
            var fReuseMetaData = optionsFlags[2];

            byte[] enclavePackage;
            if (clientHasEncryptionNegotiated)
            {
                var enclavePackageLength = buffer.ReadInt32LE(owner, executionOptions, "itgenogn367", offset);
                offset += 4;

                if (enclavePackageLength > 0)
                {
                    var enclavePackageBytes = buffer.SliceToArray(owner, executionOptions, pool, "itgenogn368", offset, enclavePackageLength);
                    offset += enclavePackageLength;
                    enclavePackage = enclavePackageBytes;
                }
                else
                {
                    enclavePackage = Array.Empty<byte>();
                }
            }
            else
            {
                enclavePackage = null;
            }

            // When the buffer ends right after the options, the batch has no parameters and is not
            // NoExec.
            if (offset >= buffer.Length)
            {
                rpcBatches.Add(new RpcBatch(procID, procName, fWithRecomp, fNoMetaData, fReuseMetaData, enclavePackage, new TableValuedParameters(), false));
                break;
            }

            var nextBatchFlag = buffer.ReadUInt8(owner, executionOptions, "itgenogo007", offset);
            // A marker right after the options closes a batch that has no parameters. 0x80 is
            // accepted up to 7.2, 0xFF from 7.2 on, and 0xFE at any version; 0xFE also marks this
            // batch as NoExec.
            if ((tdsVersion.AtMost(TdsVersion.V7_2) && nextBatchFlag == 0x80) || (tdsVersion.AtLeast(TdsVersion.V7_2) && nextBatchFlag == 0xFF) || nextBatchFlag == 0xFE)
            {
                offset++;

                rpcBatches.Add(new RpcBatch(procID, procName, fWithRecomp, fNoMetaData, fReuseMetaData, enclavePackage, new TableValuedParameters(), nextBatchFlag == 0xFE));
                continue;
            }

            var tableValuedParameters = new TableValuedParameters();

            // Each pass reads one parameter, and a pass needs at least two bytes left.
            while (offset + 1 < buffer.Length)
            {
                byte[] rawData = null;
                // valueOffset stays -1 unless a scalar value is read.
                var valueOffset = -1;

                // The parameter's start is kept so rawData can cover its name, flags, type info
                // and value together.
                var parameterOffset = offset;
                var parameterMetadata = buffer.ReadBVarChar(owner, executionOptions, pool, "itgenogn370", ref offset);

                var flagBytes = buffer.SliceToArray(owner, executionOptions, pool, "itgenogn371", offset, 1);
                offset += flagBytes.Length;

                // Bit 0 is by-ref, bit 1 is default value and bit 3 is encrypted, the same layout
                // BuildBufferInternal writes.
                var flags = new BitArray(flagBytes);
                var fByRefValue = flags[0];
                var fDefaultValue = flags[1];
                var fEncrypted = flags[3];

                TableValuedParametersTypeInfo tvpTypeInfo;
                ColumnTypeInfo typeInfo;
                if (tdsVersion.AtLeast(TdsVersion.V7_3_A))
                {
                    // From 7.3A, a leading type byte of 0xF3 marks a table-typed parameter. The
                    // byte is only peeked here and is consumed only in the table branch, so in the
                    // other case ReadColumnTypeInfo sees it as part of the type info.
                    if (buffer.ReadUInt8(owner, executionOptions, "itgenogn374", offset) == 0xF3) // TVP
                    {
                        offset++;
                        var dbName = buffer.ReadBVarChar(owner, executionOptions, pool, "itgenogn369", ref offset);
                        var owningSchema = buffer.ReadBVarChar(owner, executionOptions, pool, "itgenogn144", ref offset);
                        var typeName = buffer.ReadBVarChar(owner, executionOptions, pool, "itgenogn146", ref offset);
                        // A 16-bit little-endian column count comes next, followed by that many
                        // column descriptions.
                        var count = buffer.ReadUInt16LE(owner, executionOptions, "itgenogn030", offset);
                        offset += 2;

                        var tvpColumns = new TvpColumns();
                        for (var i = 0; i < count; i++)
                        {
                            var userType = buffer.ReadUInt32LE(owner, executionOptions, "itgenogn375", offset);
                            offset += 4;

                            // Each column has four flag bytes, of which bits 0 to 5, 8 and 9 are
                            // used.
                            var tvpFlagBytes = buffer.SliceToArray(owner, executionOptions, pool, "itgenogn376", offset, 4);
                            offset += tvpFlagBytes.Length;

                            var tvpFlags = new BitArray(tvpFlagBytes);
                            var nullable = tvpFlags[0];
                            var caseSensitive = tvpFlags[1];
                            // Bits 2 and 3 form a two-bit value: bit 2 alone gives 1, bit 3 alone
                            // gives 2, and both give 3.
                            var updateable = (byte)((tvpFlags[2] ? 0b01 : 0) + (tvpFlags[3] ? 0b10 : 0));
                            var identity = tvpFlags[4];
                            var computed = tvpFlags[5];
                            var fixedLenCLRType = tvpFlags[8];
                            var isDefault = tvpFlags[9];

                            // The reader starts at the current offset, and its Offset after the
                            // read becomes the new offset.
                            var headerReader = new BufferTokenDataReader(buffer, offset);
                            var tvpTypeInfoRow = await ColumnTypeInfoReader.ReadColumnTypeInfo(owner, executionOptions, pool, headerReader, tdsVersion).ConfigureAwait(false);
                            offset = headerReader.Offset;

                            var colName = buffer.ReadBVarChar(owner, executionOptions, pool, "itgenogn377", ref offset);

                            tvpColumns.Add(new TableValuedParametersColumn(colName, userType, tvpTypeInfoRow, nullable, caseSensitive, updateable, identity, computed, fixedLenCLRType, isDefault));
                        }

                        tvpTypeInfo = new TableValuedParametersTypeInfo(dbName, owningSchema, typeName, tvpColumns);

                        // typeInfo stays null for a table-typed parameter, which leads to the
                        // error raised below.
                        typeInfo = null;
                    }
                    else
                    {
                        var headerReader = new BufferTokenDataReader(buffer, offset);
                        typeInfo = await ColumnTypeInfoReader.ReadColumnTypeInfo(owner, executionOptions, pool, headerReader, tdsVersion).ConfigureAwait(false);
                        offset = headerReader.Offset;

                        tvpTypeInfo = null;
                    }
                }
                else
                {
                    var headerReader = new BufferTokenDataReader(buffer, offset);
                    typeInfo = await ColumnTypeInfoReader.ReadColumnTypeInfo(owner, executionOptions, pool, headerReader, tdsVersion).ConfigureAwait(false);
                    offset = headerReader.Offset;

                    tvpTypeInfo = null;
                }

                object value;
                int valueLength;
                // Only a parameter with scalar type info has its value read. valueLength is the
                // number of bytes the value took: a value starting at 40 with the reader ending at
                // 45 gives 5.
                if (typeInfo != null)
                {
                    var valueReader = new BufferTokenDataReader(buffer, offset);

                    valueOffset = offset;
                    value = await ColumnValueReader.ReadColumnValue(owner, executionOptions, pool, valueReader, typeInfo, tdsVersion).ConfigureAwait(false);
                    offset = valueReader.Offset;

                    valueLength = offset - valueOffset;
                }
                else
                {
                    throw new DraritixTdsException(owner, executionOptions, "itgenrrd011", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rrd011_msg"));
                }

                ParamCipherInfo paramCipherInfo;
                if (clientHasEncryptionNegotiated)
                {
                    throw new DraritixTdsException(owner, executionOptions, "itgenrrd013", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rrd013_msg"));
                }

                paramCipherInfo = null;

                // rawData spans from the parameter's name to the end of its value, so
                // BuildBufferInternal can write it back unchanged.
                rawData = buffer.SliceToArray(owner, executionOptions, pool, "itgenogn963", parameterOffset, offset - parameterOffset);

                // A byte after the value is either a batch marker or the start of another
                // parameter. A marker closes this batch, and the outer loop then reads the next
                // one.
                if (offset < buffer.Length)
                {
                    var nextTableByte = buffer.ReadUInt8(owner, executionOptions, "itgenogn373", offset);

                    if (tdsVersion.AtMost(TdsVersion.V7_2) && nextTableByte == 0x80) // More tables
                    {
                        offset++;
                        var tableValuedParameter = new TableValuedParameter(parameterMetadata, fByRefValue, fDefaultValue, fEncrypted, tvpTypeInfo, typeInfo, value, paramCipherInfo, valueOffset, valueLength, rawData);
                        tableValuedParameters.Add(tableValuedParameter);

                        var noExec = false;

                        var rpcBatch = new RpcBatch(procID, procName, fWithRecomp, fNoMetaData, fReuseMetaData, enclavePackage, tableValuedParameters, noExec);
                        rpcBatches.Add(rpcBatch);

                        break;
                    }

                    if (tdsVersion.AtLeast(TdsVersion.V7_2) && nextTableByte == 0xFF) // More tables
                    {
                        offset++;
                        var tableValuedParameter = new TableValuedParameter(parameterMetadata, fByRefValue, fDefaultValue, fEncrypted, tvpTypeInfo, typeInfo, value, paramCipherInfo, valueOffset, valueLength, rawData);
                        tableValuedParameters.Add(tableValuedParameter);

                        var noExec = false;

                        var rpcBatch = new RpcBatch(procID, procName, fWithRecomp, fNoMetaData, fReuseMetaData, enclavePackage, tableValuedParameters, noExec);
                        rpcBatches.Add(rpcBatch);

                        break;
                    }

                    // TDS 7.3's new NoExec batch flag.
                    if (nextTableByte == 0xFE) // More tables
                    {
                        offset++;
                        var tableValuedParameter = new TableValuedParameter(parameterMetadata, fByRefValue, fDefaultValue, fEncrypted, tvpTypeInfo, typeInfo, value, paramCipherInfo, valueOffset, valueLength, rawData);
                        tableValuedParameters.Add(tableValuedParameter);

                        var noExec = true;

                        var rpcBatch = new RpcBatch(procID, procName, fWithRecomp, fNoMetaData, fReuseMetaData, enclavePackage, tableValuedParameters, noExec);
                        rpcBatches.Add(rpcBatch);

                        break;
                    }

                    // Any other byte starts the next parameter of the same batch.
                    var tableValuedParameterMiddle = new TableValuedParameter(parameterMetadata, fByRefValue, fDefaultValue, fEncrypted, tvpTypeInfo, typeInfo, value, paramCipherInfo, valueOffset, valueLength, rawData);

                    tableValuedParameters.Add(tableValuedParameterMiddle);
                }
                else
                {
                    // At the end of the buffer, the last parameter closes the batch.
                    var tableValuedParameterEnd = new TableValuedParameter(parameterMetadata, fByRefValue, fDefaultValue, fEncrypted, tvpTypeInfo, typeInfo, value, paramCipherInfo, valueOffset, valueLength, rawData);
                    tableValuedParameters.Add(tableValuedParameterEnd);

                    var noExec = false;

                    var rpcBatch = new RpcBatch(procID, procName, fWithRecomp, fNoMetaData, fReuseMetaData, enclavePackage, tableValuedParameters, noExec);
                    rpcBatches.Add(rpcBatch);

                    break;
                }

                // If the packet hasn't ended, there are more parameters.
                tvpTypeInfo = null;
                typeInfo = null;
            }
        }

        // The parsed headers and batches form the new payload.
        return new RpcRequestPayload(owner, executionOptions, rpcBatches, headers);
    }

    public override string ToString()
    {
        return string.Concat($"RpcRequestPayload[Headers={Headers}, " +
                             $"Batches={RpcBatches}", "]");
    }
}
