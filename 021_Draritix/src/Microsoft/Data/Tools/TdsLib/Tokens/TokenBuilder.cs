using Draritix.Basics;
using System.Threading.Tasks;

namespace Microsoft.Data.Tools.TdsLib.Tokens;

using Microsoft.Data.Tools.TdsLib.Buffer;

using GlobalState = Draritix.Basics.GlobalState;

/// <summary>
/// Abstract class to serialize/deserialize tokens.
/// </summary>
public abstract class TokenBuilder
{
  /// <summary>
  /// Build byte buffer stream by format token type.
  /// </summary>
  /// <param name="executionOptions">Session execution options.</param>
  /// <param name="owner">Session state owner.</param>
  /// <param name="pool">ByteBuffer pools.</param>
  /// <param name="token">token.</param>
  /// <param name="tdsVersion">TDS version.</param>
  /// <returns>ByteBuffer token stream.</returns>
  public abstract Task<ByteBuffer> Build(
    GlobalState owner
  , ExecutionOptions executionOptions
  , ByteBufferPools pool
  , Token token
  , TdsVersion tdsVersion
    );
}
