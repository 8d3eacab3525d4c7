// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: LOGINACK, the acceptance of a log-on (MS-TDS 2.2.7.14).
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;

namespace Microsoft.Data.Tools.TdsLib.Tokens.LoginAck;

/// <summary>Version of the server program: major, minor and build number.</summary>
public sealed class ProgVersion
{
    public ProgVersion(byte major, byte minor, ushort build)
    {
        Major = major;
        Minor = minor;
        Build = build;
    }

    public byte Major { get; }

    public byte Minor { get; }

    public ushort Build { get; }

    public override string ToString() => $"{Major}.{Minor}.{Build}";
}

public sealed class LoginAckToken : Token
{
    /// <summary>The Interface value of a Transact-SQL server.</summary>
    public const byte InterfaceTransactSql = 1;

    public LoginAckToken(byte @interface, TdsVersion tdsVersion, string progName, ProgVersion progVersion)
    {
        Interface = @interface;
        TdsVersion = tdsVersion;
        ProgName = progName ?? string.Empty;
        ProgVersion = progVersion;
    }

    public override TokenType Type => TokenType.LoginAck;

    public byte Interface { get; }

    public TdsVersion TdsVersion { get; }

    public string ProgName { get; }

    public ProgVersion ProgVersion { get; }

    public override string ToString() => $"LoginAck[Interface={Interface}, TdsVersion={TdsVersion}, ProgName={ProgName}, ProgVersion={ProgVersion}]";
}

/// <summary>Writes length, interface, the TDS version (most significant byte first), name and version.</summary>
public class LoginAckTokenBuilder : TokenBuilder
{
    public override Task<ByteBuffer> Build(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, Token token, TdsVersion tdsVersion)
    {
        if (token is not LoginAckToken loginAck)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds040", $"A LOGINACK token was expected, not {token?.GetType().FullName}.");
        }

        var name = loginAck.ProgName.Length > byte.MaxValue ? loginAck.ProgName.Substring(0, byte.MaxValue) : loginAck.ProgName;
        var bodyLength = 1 + 4 + 1 + name.Length * 2 + 4;
        var result = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2 + bodyLength);
        var offset = result.WriteUInt16LE(owner, executionOptions, "itgentds041", (ushort)bodyLength, 0);
        offset = result.WriteUInt8(owner, executionOptions, "itgentds042", loginAck.Interface, offset);
        offset = result.WriteUInt32BE(owner, executionOptions, "itgentds043", (uint)loginAck.TdsVersion, offset);
        offset = result.WriteUInt8(owner, executionOptions, "itgentds044", (byte)name.Length, offset);
        offset = result.WriteUnicode(owner, executionOptions, "itgentds045", name, offset);
        var version = loginAck.ProgVersion ?? new ProgVersion(0, 0, 0);
        offset = result.WriteUInt8(owner, executionOptions, "itgentds046", version.Major, offset);
        offset = result.WriteUInt8(owner, executionOptions, "itgentds047", version.Minor, offset);
        result.WriteUInt16BE(owner, executionOptions, "itgentds048", version.Build, offset);
        return Task.FromResult(result);
    }
}
