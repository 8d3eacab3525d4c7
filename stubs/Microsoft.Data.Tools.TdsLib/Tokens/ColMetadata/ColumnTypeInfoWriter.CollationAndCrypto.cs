// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: the collation and crypto metadata parts of TYPE_INFO, beside the project's ColumnTypeInfoWriter.
using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;

namespace Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata
{
    public static partial class ColumnTypeInfoWriter
    {
        /// <summary>Writes the five collation bytes at index and returns the index after them.</summary>
        public static int BuildCollation(GlobalState owner, ExecutionOptions executionOptions, Collation collation, TdsVersion tdsVersion, ByteBuffer buffer, int index)
        {
            return buffer.Write(owner, executionOptions, "itgentds090", collation.Data, index);
        }

        /// <summary>
        /// CRYPTO_METADATA: ordinal, user type, base TYPE_INFO, algorithm, its name when custom,
        /// algorithm type and normalization version.
        /// </summary>
        public static ByteBuffer BuildCryptoMetadata(GlobalState owner, ExecutionOptions executionOptions, CryptoMetadata cryptoMetadata, TdsVersion tdsVersion)
        {
            var head = ByteBuffer.CreateWithPooling(owner, executionOptions, null, 2 + 4);
            var offset = head.WriteUInt16LE(owner, executionOptions, "itgentds091", cryptoMetadata.Ordinal, 0);
            head.WriteUInt32LE(owner, executionOptions, "itgentds092", cryptoMetadata.UserType, offset);
            var typeInfo = BuildColumnTypeInfo(owner, executionOptions, null, cryptoMetadata.BaseTypeInfo, null, null, tdsVersion);
            var algorithm = ByteBuffer.CreateWithPooling(owner, executionOptions, null, 1);
            algorithm.WriteUInt8(owner, executionOptions, "itgentds093", cryptoMetadata.EncryptionAlgorithm, 0);
            var name = cryptoMetadata.EncryptionAlgorithm == 0
                ? ByteBuffer.ForBVarChar(owner, executionOptions, null, "itgentds094", cryptoMetadata.AlgorithmName)
                : new ByteBuffer(0, false);
            var tail = ByteBuffer.CreateWithPooling(owner, executionOptions, null, 2);
            offset = tail.WriteUInt8(owner, executionOptions, "itgentds095", cryptoMetadata.EncryptionAlgorithmType, 0);
            tail.WriteUInt8(owner, executionOptions, "itgentds096", cryptoMetadata.NormalizationVersion, offset);
            return ByteBuffer.CreateWithPooling(owner, executionOptions, null, new[] { head, typeInfo, algorithm, name, tail });
        }
    }
}
