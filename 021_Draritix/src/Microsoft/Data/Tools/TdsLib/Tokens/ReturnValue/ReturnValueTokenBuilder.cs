/*
 * Serializes a return-value token by building each piece as a separate buffer in wire order, then
 * building the returned buffer from that list. The pieces are the parameter ordinal, the name, the
 * status and user type, a 16-bit flag word, the type info, optional crypto metadata and finally
 * the value itself. The TDS version decides how wide the user type is and whether the encrypted
 * flag can be set. Type info and value encoding are handed to ColumnTypeInfoWriter and
 * ColumnDataWriter.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using Draritix.Basics;

namespace Microsoft.Data.Tools.TdsLib.Tokens.ReturnValue
{
    public class ReturnValueTokenBuilder : TokenBuilder
    {
        /// <summary>
        /// Constructs a Token Stream byte array based on the provided Token Object.
        /// </summary>
        public override Task<ByteBuffer> Build(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools? pool, Token token, TdsVersion tdsVersion)
        {
            var returnValueToken = token as ReturnValueToken;
            if (returnValueToken is null)                
                throw new DraritixTdsException(owner, executionOptions, "itgenetr007", ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_invalid_token_type_dot_par1}").FormatSafe(token?.GetType().FullName));
            
            bool cryptoMetadataSupported = false;
            bool atLeast72 = tdsVersion.AtLeast(TdsVersion.V7_2);
            List<ByteBuffer> bufferList = new List<ByteBuffer>();
            ByteBuffer bhm2 = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2);
            bufferList.Add(bhm2);
            int offSet1 = 0;
            offSet1 = bhm2.WriteUInt16LE(owner, executionOptions, "itgenogn782", returnValueToken.ParamOrdinal, offSet1);
            bufferList.Add(ByteBuffer.ForBVarChar(owner, executionOptions, pool, "itgenogn783", returnValueToken.ParamName));
            // Holds one status byte plus the user type, which takes four bytes from version 7.2 on
            // and two bytes before it.
            ByteBuffer bhm3 = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 1 + (atLeast72 ? 4 : 2));
            bufferList.Add(bhm3);
            int offSet2 = 0;
            offSet2 = bhm3.WriteUInt8(owner, executionOptions, "itgenogn784", returnValueToken.Status, offSet2);
            // Before version 7.2, the ushort cast keeps only the low 16 bits, so a user type of
            // 70000 is written as 4464.
            if (atLeast72)
                offSet2 = bhm3.WriteUInt32LE(owner, executionOptions, "itgenogn785", returnValueToken.UserType, offSet2);
            else
                offSet2 = bhm3.WriteUInt16LE(owner, executionOptions, "itgenogn786", (ushort) returnValueToken.UserType, offSet2);
            // BitArray.CopyTo packs bits 0 to 7 into the first byte starting from the low-order
            // bit, and bits 8 to 15 into the second byte. So Nullable becomes 0x01 of the first
            // byte, FixedLenCLRType becomes 0x01 of the second, and Encrypted becomes 0x08 of the
            // second.
            BitArray bits = new BitArray(16);
            bits[0] = returnValueToken.Nullable;
            bits[1] = returnValueToken.CaseSensitive;
            // ReadWriteUnknown sets this bit but not bit 3, which only Unknown sets. Any
            // Updateable value other than ReadWrite, ReadWriteUnknown and Unknown leaves both bits
            // clear.
            bits[2] = returnValueToken.Updateable == ColumnUpdateable.ReadWrite || returnValueToken.Updateable == ColumnUpdateable.ReadWriteUnknown;
            bits[3] = returnValueToken.Updateable == ColumnUpdateable.Unknown;
            bits[4] = returnValueToken.Identity;
            bits[5] = returnValueToken.Computed;
            bits[6] = false;
            bits[7] = false;
            bits[8] = returnValueToken.FixedLenCLRType;
            bits[9] = false;
            bits[10] = false;
            // Before version 7.4 the encrypted flag is always written as zero, whatever the token
            // holds.
            if (tdsVersion.AtLeast(TdsVersion.V7_4))
              bits[11] = returnValueToken.Encrypted;
            else
              bits[11] = false;
            bits[12] = false;
            bits[13] = false;
            bits[14] = false;
            bits[15] = false;
            byte[] bytes = new byte[2];
            bits.CopyTo(bytes, 0);
            ByteBuffer bhm4 = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, bytes);
            bufferList.Add(bhm4);
            // Passes null for both the string argument and the string-array argument of the type
            // info writer.
            bufferList.Add(ColumnTypeInfoWriter.BuildColumnTypeInfo(owner, executionOptions, pool, returnValueToken.TypeInfo, (string) null, (string[]) null, tdsVersion));
            if (returnValueToken.CryptoMetadata != null)
            {
                // The local flag is false, so any non-null CryptoMetadata throws here.
                if (!cryptoMetadataSupported)
                {
                  throw new DraritixTdsException(owner, executionOptions, "itgenrtr002", ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_rtr002_msg}"));
                }
                ByteBuffer bhm5 = ColumnTypeInfoWriter.BuildCryptoMetadata(owner, executionOptions, returnValueToken.CryptoMetadata, tdsVersion);
                bufferList.Add(bhm5);
            }
            // A fresh cache is created for this one value, so its buffers are shared by nothing
            // else.
            RowDataCache cache = new RowDataCache(owner, executionOptions);
            ColumnDataWriter.BuildColumnData(owner, executionOptions, pool, bufferList, returnValueToken.ParamName, returnValueToken.TypeInfo, returnValueToken.Value, tdsVersion, cache);
            return Task.FromResult(ByteBuffer.CreateWithPooling(owner, executionOptions, pool, bufferList));
        }
    }
}
