// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: DONEINPROC, the end of a statement inside a procedure (MS-TDS 2.2.7.7).
using Microsoft.Data.Tools.TdsLib.Tokens.Done;

namespace Microsoft.Data.Tools.TdsLib.Tokens.DoneInProc;

public sealed class DoneInProcToken : DoneTokenBase
{
    public DoneInProcToken(DoneStatus status, ushort currentCommand, ulong rowCount)
        : base(status, currentCommand, rowCount)
    {
    }

    public override TokenType Type => TokenType.DoneInProc;
}
