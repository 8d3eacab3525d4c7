// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: the PRELOGIN request and response (MS-TDS 2.2.6.5).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;

namespace Microsoft.Data.Tools.TdsLib.Payloads.PreLogin;

/// <summary>
/// Models the PRELOGIN exchange as a list of options, each a token byte and its data. Parsing reads
/// five-byte headers (token, then a big-endian offset and length counted from the payload start)
/// until the 0xFF terminator, then slices each option's data at those offsets. Building writes the
/// same headers, with offsets counted from the end of the header table, followed by the option data
/// in list order. Most typed getters decode the first option carrying their token and give null
/// where it is absent or too short. CreateResponse takes the result of NegotiateEncryption: a
/// client asking Off with a certificate present gets Off, or Required when the server demands
/// encryption, while a missing certificate always gives NotSupported.
/// </summary>
public enum PreLoginOptionToken : byte
{
    Version = 0x00,
    Encryption = 0x01,
    InstOpt = 0x02,
    ThreadId = 0x03,
    Mars = 0x04,
    TraceId = 0x05,
    FedAuthRequired = 0x06,
    NonceOpt = 0x07,
    Terminator = 0xFF,
}

public enum PreLoginEncryption : byte
{
    /// <summary>Encryption is available but off: only the log-on is encrypted.</summary>
    Off = 0x00,
    On = 0x01,
    NotSupported = 0x02,
    Required = 0x03,
}

/// <summary>One option: its token and its data.</summary>
public sealed class PreLoginOption
{
    public PreLoginOption(byte tokenType, ByteBuffer data)
    {
        TokenType = tokenType;
        Data = data;
    }

    public byte TokenType { get; }

    public ByteBuffer Data { get; }

    public override string ToString() => $"{(PreLoginOptionToken)TokenType}={Data?.Length ?? 0} byte(s)";
}

/// <summary>
/// Option headers (token, offset and length, both big-endian, from the start of the payload)
/// ending with 0xFF, then the data of the options.
/// </summary>
public class PreLoginPayload : Payload, ITdsPayload
{
    public PreLoginPayload(IEnumerable<PreLoginOption> options)
    {
        Options = options?.ToList() ?? new List<PreLoginOption>();
    }

    public List<PreLoginOption> Options { get; }

    /// <summary>The bytes the payload was parsed from, if it was received.</summary>
    public ByteBuffer Buffer { get; private set; }

    private ByteBuffer Get(PreLoginOptionToken token) => Options.FirstOrDefault(o => o.TokenType == (byte)token)?.Data;

    /// <summary>Major, minor, build (big-endian) and sub-build (little-endian) of the sender.</summary>
    public (byte Major, byte Minor, ushort Build, ushort SubBuild)? Version
    {
        get
        {
            var data = Get(PreLoginOptionToken.Version);
            if (data == null || data.Length < 6)
            {
                return null;
            }

            return (data.Data[0], data.Data[1], (ushort)((data.Data[2] << 8) | data.Data[3]), (ushort)(data.Data[4] | (data.Data[5] << 8)));
        }
    }

    public PreLoginEncryption? Encryption
    {
        get
        {
            var data = Get(PreLoginOptionToken.Encryption);
            return data == null || data.Length < 1 ? null : (PreLoginEncryption)(data.Data[0] & 0x7F);
        }
    }

    /// <summary>Whether the client offers a certificate for authentication (bit 0x80 of ENCRYPTION).</summary>
    public bool ClientCertificate
    {
        get
        {
            var data = Get(PreLoginOptionToken.Encryption);
            return data != null && data.Length >= 1 && (data.Data[0] & 0x80) != 0;
        }
    }

    /// <summary>The instance name, without its terminating zero.</summary>
    public string InstanceName
    {
        get
        {
            var data = Get(PreLoginOptionToken.InstOpt);
            if (data == null)
            {
                return null;
            }

            var end = Array.IndexOf(data.Data, (byte)0, 0, data.Length);
            return Encoding.ASCII.GetString(data.Data, 0, end < 0 ? data.Length : end);
        }
    }

    public uint? ThreadId
    {
        get
        {
            var data = Get(PreLoginOptionToken.ThreadId);
            return data == null || data.Length < 4 ? null : (uint)((data.Data[0] << 24) | (data.Data[1] << 16) | (data.Data[2] << 8) | data.Data[3]);
        }
    }

    public bool? Mars
    {
        get
        {
            var data = Get(PreLoginOptionToken.Mars);
            return data == null || data.Length < 1 ? null : data.Data[0] != 0;
        }
    }

    /// <summary>Connection id and activity id with sequence that the client traces under.</summary>
    public (Guid ConnectionId, Guid ActivityId, uint Sequence)? TraceId
    {
        get
        {
            var data = Get(PreLoginOptionToken.TraceId);
            if (data == null || data.Length < 36)
            {
                return null;
            }

            var bytes = data.ToArray();
            return (new Guid(bytes.Take(16).ToArray()), new Guid(bytes.Skip(16).Take(16).ToArray()), BitConverter.ToUInt32(bytes, 32));
        }
    }

    public bool? FedAuthRequired
    {
        get
        {
            var data = Get(PreLoginOptionToken.FedAuthRequired);
            return data == null || data.Length < 1 ? null : data.Data[0] != 0;
        }
    }

    public byte[] Nonce => Get(PreLoginOptionToken.NonceOpt)?.ToArray();

    /// <summary>Parses a received PRELOGIN payload.</summary>
    public static PreLoginPayload FromBuffer(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ByteBuffer buffer)
    {
        var presences = new List<(PreLoginOptionPresence Presence, int Offset)>();
        var offset = 0;
        while (true)
        {
            var token = buffer.ReadUInt8(owner, executionOptions, "itgentds230", offset);
            if (token == (byte)PreLoginOptionToken.Terminator)
            {
                break;
            }

            var dataOffset = buffer.ReadUInt16BE(owner, executionOptions, "itgentds231", offset + 1);
            var dataLength = buffer.ReadUInt16BE(owner, executionOptions, "itgentds232", offset + 3);
            presences.Add((new PreLoginOptionPresence(token, dataLength), dataOffset));
            offset += 5;
        }

        var options = presences
            .Select(p => new PreLoginOption(p.Presence.TokenType, buffer.SliceToByteBuffer(owner, executionOptions, pool, "itgentds233", p.Offset, p.Presence.DataLength)))
            .ToList();

        return new PreLoginPayload(options) { Buffer = buffer };
    }

    /// <summary>
    /// The server's answer: its version, the encryption agreed, instance accepted and MARS off.
    /// </summary>
    public static PreLoginPayload CreateResponse(GlobalState owner, ExecutionOptions executionOptions, byte major, byte minor, ushort build, ushort subBuild, PreLoginEncryption encryption)
    {
        var version = new ByteBuffer(6, false);
        var offset = version.WriteUInt8(owner, executionOptions, "itgentds234", major, 0);
        offset = version.WriteUInt8(owner, executionOptions, "itgentds235", minor, offset);
        offset = version.WriteUInt16BE(owner, executionOptions, "itgentds236", build, offset);
        version.WriteUInt16LE(owner, executionOptions, "itgentds237", subBuild, offset);

        return new PreLoginPayload(new[]
        {
            new PreLoginOption((byte)PreLoginOptionToken.Version, version),
            new PreLoginOption((byte)PreLoginOptionToken.Encryption, new ByteBuffer(new[] { (byte)encryption })),
            new PreLoginOption((byte)PreLoginOptionToken.InstOpt, new ByteBuffer(new byte[] { 0 })),
            new PreLoginOption((byte)PreLoginOptionToken.ThreadId, new ByteBuffer(0, false)),
            new PreLoginOption((byte)PreLoginOptionToken.Mars, new ByteBuffer(new byte[] { 0 })),
        });
    }

    /// <summary>
    /// The server's encryption answer to what the client asked for: with a certificate, a client
    /// that has encryption off gets the log-on encrypted alone (Off), unless the server requires
    /// encryption; without one, NotSupported.
    /// </summary>
    public static PreLoginEncryption NegotiateEncryption(PreLoginEncryption client, bool certificateAvailable, bool encryptionRequired)
    {
        if (!certificateAvailable || client == PreLoginEncryption.NotSupported)
        {
            return PreLoginEncryption.NotSupported;
        }

        if (client == PreLoginEncryption.Off && !encryptionRequired)
        {
            return PreLoginEncryption.Off;
        }

        return client == PreLoginEncryption.Off ? PreLoginEncryption.Required : PreLoginEncryption.On;
    }

    protected override IEnumerable<ByteBuffer> BuildBufferInternal(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TdsVersion tdsVersion)
    {
        var headerLength = Options.Count * 5 + 1;
        var header = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, headerLength);
        var offset = 0;
        var dataOffset = headerLength;
        foreach (var option in Options)
        {
            var length = option.Data?.Length ?? 0;
            offset = header.WriteUInt8(owner, executionOptions, "itgentds238", option.TokenType, offset);
            offset = header.WriteUInt16BE(owner, executionOptions, "itgentds239", (ushort)dataOffset, offset);
            offset = header.WriteUInt16BE(owner, executionOptions, "itgentds240", (ushort)length, offset);
            dataOffset += length;
        }

        header.WriteUInt8(owner, executionOptions, "itgentds241", (byte)PreLoginOptionToken.Terminator, offset);
        yield return header;

        foreach (var option in Options)
        {
            if (option.Data != null)
            {
                yield return option.Data;
            }
        }
    }

    public override string ToString() => $"PreLogin[{string.Join(", ", Options)}]";
}
