// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: INFO, an informational server message (MS-TDS 2.2.7.13).
using Microsoft.Data.Tools.TdsLib.Tokens.Error;

namespace Microsoft.Data.Tools.TdsLib.Tokens.Info;

public sealed class InfoToken : MessageTokenBase
{
    public InfoToken(uint number, byte state, byte @class, string message, string serverName, string procedureName, int lineNumber)
        : base(number, state, @class, message, serverName, procedureName, lineNumber)
    {
    }

    public override TokenType Type => TokenType.Info;
}
