// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: RETURNSTATUS, the return value of a procedure (MS-TDS 2.2.7.18).
namespace Microsoft.Data.Tools.TdsLib.Tokens.ReturnStatus;

public sealed class ReturnStatusToken : Token
{
    public ReturnStatusToken(int value)
    {
        Value = value;
    }

    public override TokenType Type => TokenType.ReturnStatus;

    public int Value { get; }

    public override string ToString() => $"ReturnStatus[{Value}]";
}
