// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: the LOGIN7 request of a client (MS-TDS 2.2.6.4).
using System;
using System.Collections.Generic;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Tokens.FeatureExtAck;

namespace Microsoft.Data.Tools.TdsLib.Payloads.Login7;

/// <summary>
/// A parsed LOGIN7: the fixed part, the variable texts found through offset and length pairs,
/// the unscrambled password and the feature extensions.
/// </summary>
public class Login7Payload : Payload, ITdsPayload
{
    private const int FixedLength = 94;

    private Login7Payload(ByteBuffer buffer)
    {
        Buffer = buffer;
    }

    public ByteBuffer Buffer { get; }

    public uint Length { get; private set; }

    /// <summary>The highest TDS version the client speaks.</summary>
    public TdsVersion TdsVersion { get; private set; }

    public uint PacketSize { get; private set; }

    public uint ClientProgVer { get; private set; }

    public uint ClientPid { get; private set; }

    public uint ConnectionId { get; private set; }

    public byte OptionFlags1 { get; private set; }

    public byte OptionFlags2 { get; private set; }

    public byte TypeFlags { get; private set; }

    public byte OptionFlags3 { get; private set; }

    public int ClientTimeZone { get; private set; }

    public uint ClientLcid { get; private set; }

    public string HostName { get; private set; }

    public string UserName { get; private set; }

    public string Password { get; private set; }

    public string AppName { get; private set; }

    public string ServerName { get; private set; }

    /// <summary>Name of the client library, e.g. the driver.</summary>
    public string ClientInterfaceName { get; private set; }

    public string Language { get; private set; }

    public string Database { get; private set; }

    /// <summary>Six bytes, usually the MAC address of the client.</summary>
    public byte[] ClientId { get; private set; }

    public byte[] Sspi { get; private set; }

    public string AttachDbFile { get; private set; }

    public string ChangePassword { get; private set; }

    public List<FeatureExtension> FeatureExtensions { get; } = new();

    /// <summary>Windows authentication (fIntSecurity).</summary>
    public bool IntegratedSecurity => (OptionFlags2 & 0x80) != 0;

    /// <summary>The client asks for a read-only replica (fReadOnlyIntent).</summary>
    public bool ReadOnlyIntent => (TypeFlags & 0x20) != 0;

    /// <summary>The log-on must fail when the initial database cannot be used (fDatabase).</summary>
    public bool DatabaseFatal => (OptionFlags1 & 0x40) != 0;

    /// <summary>The log-on must fail when the initial language cannot be set (fLanguage).</summary>
    public bool LanguageFatal => (OptionFlags2 & 0x01) != 0;

    public static Login7Payload FromBuffer(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ByteBuffer buffer)
    {
        if (buffer.Length < FixedLength - 8)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds250", $"A LOGIN7 of {buffer.Length} byte(s) is too short.");
        }

        var result = new Login7Payload(buffer)
        {
            Length = buffer.ReadUInt32LE(owner, executionOptions, "itgentds251", 0),
            TdsVersion = (TdsVersion)buffer.ReadUInt32LE(owner, executionOptions, "itgentds252", 4),
            PacketSize = buffer.ReadUInt32LE(owner, executionOptions, "itgentds253", 8),
            ClientProgVer = buffer.ReadUInt32LE(owner, executionOptions, "itgentds254", 12),
            ClientPid = buffer.ReadUInt32LE(owner, executionOptions, "itgentds255", 16),
            ConnectionId = buffer.ReadUInt32LE(owner, executionOptions, "itgentds256", 20),
            OptionFlags1 = buffer.ReadUInt8(owner, executionOptions, "itgentds257", 24),
            OptionFlags2 = buffer.ReadUInt8(owner, executionOptions, "itgentds258", 25),
            TypeFlags = buffer.ReadUInt8(owner, executionOptions, "itgentds259", 26),
            OptionFlags3 = buffer.ReadUInt8(owner, executionOptions, "itgentds260", 27),
            ClientTimeZone = buffer.ReadInt32LE(owner, executionOptions, "itgentds261", 28),
            ClientLcid = buffer.ReadUInt32LE(owner, executionOptions, "itgentds262", 32),
        };

        result.HostName = ReadText(owner, executionOptions, buffer, 36);
        result.UserName = ReadText(owner, executionOptions, buffer, 40);
        result.Password = Unscramble(ReadBytes(owner, executionOptions, pool, buffer, 44, 2));
        result.AppName = ReadText(owner, executionOptions, buffer, 48);
        result.ServerName = ReadText(owner, executionOptions, buffer, 52);
        result.ClientInterfaceName = ReadText(owner, executionOptions, buffer, 60);
        result.Language = ReadText(owner, executionOptions, buffer, 64);
        result.Database = ReadText(owner, executionOptions, buffer, 68);
        result.ClientId = buffer.SliceToArray(owner, executionOptions, pool, "itgentds263", 72, 6);
        result.Sspi = ReadBytes(owner, executionOptions, pool, buffer, 78, 1);
        result.AttachDbFile = ReadText(owner, executionOptions, buffer, 82);

        if (buffer.Length >= FixedLength)
        {
            result.ChangePassword = Unscramble(ReadBytes(owner, executionOptions, pool, buffer, 86, 2));
            var sspiLong = buffer.ReadUInt32LE(owner, executionOptions, "itgentds264", 90);
            if (sspiLong > 0 && result.Sspi.Length == ushort.MaxValue)
            {
                var sspiOffset = buffer.ReadUInt16LE(owner, executionOptions, "itgentds265", 78);
                result.Sspi = buffer.SliceToArray(owner, executionOptions, pool, "itgentds266", sspiOffset, (int)sspiLong);
            }
        }

        // fExtension: the extension offset points at a four-byte offset of the feature list.
        if ((result.OptionFlags3 & 0x10) != 0)
        {
            var extensionOffset = buffer.ReadUInt16LE(owner, executionOptions, "itgentds267", 56);
            var extensionLength = buffer.ReadUInt16LE(owner, executionOptions, "itgentds268", 58);
            if (extensionLength >= 4)
            {
                var featureOffset = (int)buffer.ReadUInt32LE(owner, executionOptions, "itgentds269", extensionOffset);
                ReadFeatureExtensions(owner, executionOptions, pool, buffer, featureOffset, result.FeatureExtensions);
            }
        }

        return result;
    }

    private static void ReadFeatureExtensions(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ByteBuffer buffer, int offset, List<FeatureExtension> features)
    {
        while (offset < buffer.Length)
        {
            var featureId = buffer.ReadUInt8(owner, executionOptions, "itgentds270", offset);
            offset++;
            if (featureId == (byte)FeatureId.Terminator)
            {
                return;
            }

            var length = (int)buffer.ReadUInt32LE(owner, executionOptions, "itgentds271", offset);
            offset += 4;
            features.Add(new FeatureExtension(featureId, buffer.SliceToByteBuffer(owner, executionOptions, pool, "itgentds272", offset, length)));
            offset += length;
        }
    }

    /// <summary>Text found through the offset and character count at position.</summary>
    private static string ReadText(GlobalState owner, ExecutionOptions executionOptions, ByteBuffer buffer, int position)
    {
        var offset = buffer.ReadUInt16LE(owner, executionOptions, "itgentds273", position);
        var characters = buffer.ReadUInt16LE(owner, executionOptions, "itgentds274", position + 2);
        return buffer.ReadUnicode(owner, executionOptions, "itgentds275", offset, characters);
    }

    /// <summary>Bytes found through the offset and length at position; the length counts units of unitSize bytes.</summary>
    private static byte[] ReadBytes(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ByteBuffer buffer, int position, int unitSize)
    {
        var offset = buffer.ReadUInt16LE(owner, executionOptions, "itgentds276", position);
        var units = buffer.ReadUInt16LE(owner, executionOptions, "itgentds277", position + 2);
        return buffer.SliceToArray(owner, executionOptions, pool, "itgentds278", offset, units * unitSize);
    }

    /// <summary>
    /// The client swaps the two halves of each byte and then applies XOR 0xA5; this undoes it and
    /// reads the result as UTF-16.
    /// </summary>
    public static string Unscramble(byte[] scrambled)
    {
        var plain = new byte[scrambled.Length];
        for (var i = 0; i < scrambled.Length; i++)
        {
            var b = scrambled[i] ^ 0xA5;
            plain[i] = (byte)(((b & 0x0F) << 4) | ((b & 0xF0) >> 4));
        }

        return System.Text.Encoding.Unicode.GetString(plain);
    }

    /// <summary>The scrambling a client applies to the password.</summary>
    public static byte[] Scramble(string password)
    {
        var plain = System.Text.Encoding.Unicode.GetBytes(password ?? string.Empty);
        for (var i = 0; i < plain.Length; i++)
        {
            var b = plain[i];
            plain[i] = (byte)((((b & 0x0F) << 4) | ((b & 0xF0) >> 4)) ^ 0xA5);
        }

        return plain;
    }

    protected override IEnumerable<ByteBuffer> BuildBufferInternal(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TdsVersion tdsVersion)
    {
        yield return Buffer;
    }

    /// <summary>The password is left out.</summary>
    public override string ToString()
    {
        return $"Login7[TdsVersion={TdsVersion}, PacketSize={PacketSize}, Host={HostName}, User={UserName}, App={AppName}, Server={ServerName}, Library={ClientInterfaceName}, Language={Language}, Database={Database}, Features={string.Join(", ", FeatureExtensions)}]";
    }
}
