// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: ERROR and INFO, server messages (MS-TDS 2.2.7.10, 2.2.7.13).
using System;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;

namespace Microsoft.Data.Tools.TdsLib.Tokens.Error;

/// <summary>Number, state, class, text, server, procedure and line of a server message.</summary>
public abstract class MessageTokenBase : Token
{
    protected MessageTokenBase(uint number, byte state, byte @class, string message, string serverName, string procName, int lineNumber)
    {
        Number = number;
        State = state;
        Class = @class;
        Message = message ?? string.Empty;
        ServerName = serverName ?? string.Empty;
        ProcName = procName ?? string.Empty;
        LineNumber = lineNumber;
    }

    public uint Number { get; }

    public byte State { get; }

    /// <summary>Severity: up to 10 informational, 11 to 16 user errors, 20 and up fatal.</summary>
    public byte Class { get; }

    public byte Severity => Class;

    public string Message { get; }

    public string MessageText => Message;

    public string ServerName { get; }

    public string ProcName { get; }

    public int LineNumber { get; }

    public override string ToString()
    {
        return $"{Type}[Number={Number}, State={State}, Class={Class}, Message={Message}, Server={ServerName}, Proc={ProcName}, Line={LineNumber}]";
    }
}

public sealed class ErrorToken : MessageTokenBase
{
    public ErrorToken(
        GlobalState owner,
        ExecutionOptions executionOptions,
        uint number,
        byte state,
        byte @class,
        string message,
        string serverName,
        string procName,
        int lineNumber,
        string sqlStatement,
        Exception exception)
        : base(number, state, @class, message, serverName, procName, lineNumber)
    {
        SqlStatement = sqlStatement;
        Exception = exception;
    }

    public override TokenType Type => TokenType.Error;

    /// <summary>The statement that failed; not sent to the client.</summary>
    public string SqlStatement { get; }

    public string Statement => SqlStatement;

    /// <summary>The exception behind the error; not sent to the client.</summary>
    public Exception Exception { get; }
}

/// <summary>Writes the length, number, state, class, texts and line number of ERROR and INFO.</summary>
public class ErrorTokenBuilder : TokenBuilder
{
    public override Task<ByteBuffer> Build(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, Token token, TdsVersion tdsVersion)
    {
        if (token is not MessageTokenBase message)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds020", $"An ERROR or INFO token was expected, not {token?.GetType().FullName}.");
        }

        // The texts are cut to their length prefixes: US_VARCHAR for the message, B_VARCHAR for
        // the names.
        var text = message.Message.Length > ushort.MaxValue ? message.Message.Substring(0, ushort.MaxValue) : message.Message;
        var serverName = message.ServerName.Length > byte.MaxValue ? message.ServerName.Substring(0, byte.MaxValue) : message.ServerName;
        var procName = message.ProcName.Length > byte.MaxValue ? message.ProcName.Substring(0, byte.MaxValue) : message.ProcName;
        var wideLine = tdsVersion.AtLeast(TdsVersion.V7_2);

        var bodyLength = 4 + 1 + 1 + 2 + text.Length * 2 + 1 + serverName.Length * 2 + 1 + procName.Length * 2 + (wideLine ? 4 : 2);
        var result = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2 + bodyLength);
        var offset = result.WriteUInt16LE(owner, executionOptions, "itgentds021", (ushort)bodyLength, 0);
        offset = result.WriteUInt32LE(owner, executionOptions, "itgentds022", message.Number, offset);
        offset = result.WriteUInt8(owner, executionOptions, "itgentds023", message.State, offset);
        offset = result.WriteUInt8(owner, executionOptions, "itgentds024", message.Class, offset);
        offset = result.WriteUInt16LE(owner, executionOptions, "itgentds025", (ushort)text.Length, offset);
        offset = result.WriteUnicode(owner, executionOptions, "itgentds026", text, offset);
        offset = result.WriteUInt8(owner, executionOptions, "itgentds027", (byte)serverName.Length, offset);
        offset = result.WriteUnicode(owner, executionOptions, "itgentds028", serverName, offset);
        offset = result.WriteUInt8(owner, executionOptions, "itgentds029", (byte)procName.Length, offset);
        offset = result.WriteUnicode(owner, executionOptions, "itgentds030", procName, offset);
        if (wideLine)
        {
            result.WriteInt32LE(owner, executionOptions, "itgentds031", message.LineNumber, offset);
        }
        else
        {
            result.WriteUInt16LE(owner, executionOptions, "itgentds032", (ushort)message.LineNumber, offset);
        }

        return Task.FromResult(result);
    }
}
