// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: the five-byte SQL collation (MS-TDS 2.2.5.1.2).
using System;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;

namespace Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

/// <summary>
/// Four bytes little-endian: locale id in bits 0-19, comparison flags in bits 20-27 and version
/// in bits 28-31; then one byte sort id.
/// </summary>
public class Collation
{
    public const int Size = 5;

    public const byte IgnoreCase = 0x01;
    public const byte IgnoreAccent = 0x02;
    public const byte IgnoreKana = 0x04;
    public const byte IgnoreWidth = 0x08;
    public const byte Binary = 0x10;
    public const byte Binary2 = 0x20;
    public const byte Utf8 = 0x40;

    /// <summary>SQL_Latin1_General_CP1_CI_AS, the usual server default.</summary>
    public static readonly Collation Default = new Collation(0x0409, IgnoreCase | IgnoreKana | IgnoreWidth, 0, 52);

    private readonly byte[] data;

    public Collation(uint localeId, byte flags, byte version, byte sortId)
    {
        var info = (localeId & 0xFFFFF) | ((uint)flags << 20) | ((uint)(version & 0x0F) << 28);
        data = new byte[Size];
        data[0] = (byte)info;
        data[1] = (byte)(info >> 8);
        data[2] = (byte)(info >> 16);
        data[3] = (byte)(info >> 24);
        data[4] = sortId;
    }

    public Collation(GlobalState owner, ExecutionOptions executionOptions, ByteBuffer buffer)
    {
        if (buffer == null || buffer.Length != Size)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds002", $"A collation takes {Size} bytes, not {buffer?.Length ?? 0}.");
        }

        data = buffer.ToArray();
    }

    /// <summary>The five bytes as sent.</summary>
    public byte[] Data => (byte[])data.Clone();

    private uint Info => (uint)(data[0] | (data[1] << 8) | (data[2] << 16) | (data[3] << 24));

    public uint LocaleId => Info & 0xFFFFF;

    public byte Flags => (byte)((Info >> 20) & 0xFF);

    public byte Version => (byte)(Info >> 28);

    public byte SortId => data[4];

    public override string ToString()
    {
        return $"Collation[LCID=0x{LocaleId:X5}, Flags=0x{Flags:X2}, Version={Version}, SortId={SortId}]";
    }
}
