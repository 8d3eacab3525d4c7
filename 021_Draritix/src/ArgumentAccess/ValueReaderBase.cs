using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Tokens;

namespace ArgumentAccess;

/// <summary>
/// Reader of one kind of token in a received TDS token stream: the token type has been read, the
/// reader reads the rest of the token from the stream and returns it.
/// </summary>
internal abstract class ValueReaderBase
{
    /// <summary>
    /// Reads the token of type <paramref name="tokenType"/> whose type byte has just been read.
    /// </summary>
    public abstract Task<Token> ReadToken(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TokenType tokenType, TokenStreamHandler tokenStreamHandler, TdsVersion tdsVersion);
}
