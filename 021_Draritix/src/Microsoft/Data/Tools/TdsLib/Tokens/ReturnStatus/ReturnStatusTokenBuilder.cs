/*
 * Serializes a return-status token into a four-byte buffer that holds its Value as a little-endian
 * 32-bit integer.
 */
using System.Threading.Tasks;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Draritix.Basics;
    
namespace Microsoft.Data.Tools.TdsLib.Tokens.ReturnStatus
{
    public class ReturnStatusTokenBuilder : TokenBuilder
    {
        /// <summary>
        /// Constructs a Token Stream byte array based on the provided Token Object.
        /// </summary>
        public override Task<ByteBuffer> Build(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools? pool, Token token, TdsVersion tdsVersion)
        {
            // Any other token type, or a null token, throws, with the token's type name as the
            // message argument.
            if (token is not ReturnStatusToken returnStatusToken)
                throw new DraritixTdsException(owner, executionOptions, "itgenetr006", ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_invalid_token_type_dot_par1}").FormatSafe(token?.GetType().FullName));
            int byteBufferSize = 4;
            ByteBuffer bhm2 = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, byteBufferSize);
            int offSet = 0;
            // A Value of 1 is written as bytes 01 00 00 00, which fills the four-byte buffer
            // exactly.
            offSet = bhm2.WriteInt32LE(owner, executionOptions, "itgenogn781", returnStatusToken.Value, offSet);
            return Task.FromResult(bhm2);
        }
    }
}
