// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: DONEPROC, the end of a stored procedure (MS-TDS 2.2.7.8).
using Microsoft.Data.Tools.TdsLib.Tokens.Done;

namespace Microsoft.Data.Tools.TdsLib.Tokens.DoneProc;

public sealed class DoneProcToken : DoneTokenBase
{
    public DoneProcToken(DoneStatus status, ushort currentCommand, ulong rowCount)
        : base(status, currentCommand, rowCount)
    {
    }

    public override TokenType Type => TokenType.DoneProc;
}
