// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: a byte buffer with little-endian reads and writes (MS-TDS data types).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Text;

using Draritix.Basics;

namespace Microsoft.Data.Tools.TdsLib.Buffer;

/// <summary>
/// A byte array with a logical length. Reads and writes take an offset and return the offset
/// after the value; multi-byte values are little-endian unless the name says BE.
/// </summary>
public class ByteBuffer
{
    private byte[] data;
    private int length;

    /// <summary>Set by <see cref="ByteBufferPool"/> while the buffer sits in a pool.</summary>
    internal bool _returnedToPool;

    public ByteBuffer(int length, bool canReuse)
    {
        data = new byte[length];
        this.length = length;
        CanReuse = canReuse;
    }

    public ByteBuffer(byte[] data)
    {
        this.data = data ?? Array.Empty<byte>();
        length = this.data.Length;
    }

    /// <summary>The underlying array; the value occupies its first <see cref="Length"/> bytes.</summary>
    public byte[] Data => data;

    public int Length => length;

    /// <summary>Whether a pool may hand this buffer out again.</summary>
    public bool CanReuse { get; }

    public void Clear()
    {
        Array.Clear(data, 0, data.Length);
    }

    public static ByteBuffer CreateWithPooling(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, int length)
    {
        if (pool != null)
        {
            return pool.Get(owner, executionOptions, length);
        }

        return new ByteBuffer(length, false);
    }

    public static ByteBuffer CreateWithPooling(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, byte[] bytes)
    {
        var result = CreateWithPooling(owner, executionOptions, pool, bytes.Length);
        System.Buffer.BlockCopy(bytes, 0, result.data, 0, bytes.Length);
        return result;
    }

    /// <summary>Concatenates the buffers in order into one new buffer.</summary>
    public static ByteBuffer CreateWithPooling(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, IEnumerable<ByteBuffer> buffers)
    {
        var list = buffers as IReadOnlyCollection<ByteBuffer> ?? new List<ByteBuffer>(buffers);
        var total = 0;
        foreach (var b in list)
        {
            total += b?.Length ?? 0;
        }

        // Concatenations are mostly large and short-lived, so they are not taken from the pools.
        var result = new ByteBuffer(total, false);
        var offset = 0;
        foreach (var b in list)
        {
            if (b == null)
            {
                continue;
            }

            System.Buffer.BlockCopy(b.data, 0, result.data, offset, b.length);
            offset += b.length;
        }

        return result;
    }

    /// <summary>B_VARCHAR: one byte with the number of characters, then UTF-16LE text.</summary>
    public static ByteBuffer ForBVarChar(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode, string value)
    {
        value ??= string.Empty;
        if (value.Length > byte.MaxValue)
        {
            throw new DraritixTdsException(owner, executionOptions, originCode, $"A B_VARCHAR holds at most 255 characters, not {value.Length}.");
        }

        var result = CreateWithPooling(owner, executionOptions, pool, 1 + value.Length * 2);
        var offset = result.WriteUInt8(owner, executionOptions, originCode, (byte)value.Length, 0);
        result.WriteUnicode(owner, executionOptions, originCode, value, offset);
        return result;
    }

    /// <summary>US_VARCHAR: two bytes with the number of characters, then UTF-16LE text.</summary>
    public static ByteBuffer ForUsVarChar(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode, string value)
    {
        value ??= string.Empty;
        if (value.Length > ushort.MaxValue)
        {
            throw new DraritixTdsException(owner, executionOptions, originCode, $"A US_VARCHAR holds at most 65535 characters, not {value.Length}.");
        }

        var result = CreateWithPooling(owner, executionOptions, pool, 2 + value.Length * 2);
        var offset = result.WriteUInt16LE(owner, executionOptions, originCode, (ushort)value.Length, 0);
        result.WriteUnicode(owner, executionOptions, originCode, value, offset);
        return result;
    }

    /// <summary>B_VARBYTE: one byte with the length, then the bytes.</summary>
    public static ByteBuffer ForBVarByte(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode, byte[] value)
    {
        value ??= Array.Empty<byte>();
        if (value.Length > byte.MaxValue)
        {
            throw new DraritixTdsException(owner, executionOptions, originCode, $"A B_VARBYTE holds at most 255 bytes, not {value.Length}.");
        }

        var result = CreateWithPooling(owner, executionOptions, pool, 1 + value.Length);
        var offset = result.WriteUInt8(owner, executionOptions, originCode, (byte)value.Length, 0);
        result.Write(owner, executionOptions, originCode, value, offset);
        return result;
    }

    private void Check(GlobalState owner, ExecutionOptions executionOptions, string originCode, int offset, int count)
    {
        if (offset < 0 || count < 0 || offset + count > length)
        {
            throw new DraritixTdsException(owner, executionOptions, originCode, $"Access of {count} byte(s) at offset {offset} lies outside the buffer of {length} byte(s).");
        }
    }

    #region Writes

    public int Write(GlobalState owner, ExecutionOptions executionOptions, string originCode, byte[] bytes, int offset)
    {
        Check(owner, executionOptions, originCode, offset, bytes.Length);
        System.Buffer.BlockCopy(bytes, 0, data, offset, bytes.Length);
        return offset + bytes.Length;
    }

    public int Write(GlobalState owner, ExecutionOptions executionOptions, string originCode, ByteBuffer bytes, int offset)
    {
        Check(owner, executionOptions, originCode, offset, bytes.Length);
        System.Buffer.BlockCopy(bytes.data, 0, data, offset, bytes.Length);
        return offset + bytes.Length;
    }

    public int Write(GlobalState owner, ExecutionOptions executionOptions, string originCode, ReadOnlyMemory<byte> bytes, int offset)
    {
        Check(owner, executionOptions, originCode, offset, bytes.Length);
        bytes.Span.CopyTo(data.AsSpan(offset));
        return offset + bytes.Length;
    }

    public int WriteUnicode(GlobalState owner, ExecutionOptions executionOptions, string originCode, string value, int offset)
    {
        return Write(owner, executionOptions, originCode, Encoding.Unicode.GetBytes(value ?? string.Empty), offset);
    }

    public int WriteUInt8(GlobalState owner, ExecutionOptions executionOptions, string originCode, byte value, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 1);
        data[offset] = value;
        return offset + 1;
    }

    public int WriteInt8(GlobalState owner, ExecutionOptions executionOptions, string originCode, sbyte value, int offset)
    {
        return WriteUInt8(owner, executionOptions, originCode, unchecked((byte)value), offset);
    }

    public int WriteUInt16LE(GlobalState owner, ExecutionOptions executionOptions, string originCode, ushort value, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 2);
        BinaryPrimitives.WriteUInt16LittleEndian(data.AsSpan(offset), value);
        return offset + 2;
    }

    public int WriteUInt16BE(GlobalState owner, ExecutionOptions executionOptions, string originCode, ushort value, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 2);
        BinaryPrimitives.WriteUInt16BigEndian(data.AsSpan(offset), value);
        return offset + 2;
    }

    public int WriteInt16LE(GlobalState owner, ExecutionOptions executionOptions, string originCode, short value, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 2);
        BinaryPrimitives.WriteInt16LittleEndian(data.AsSpan(offset), value);
        return offset + 2;
    }

    public int WriteUInt32LE(GlobalState owner, ExecutionOptions executionOptions, string originCode, uint value, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 4);
        BinaryPrimitives.WriteUInt32LittleEndian(data.AsSpan(offset), value);
        return offset + 4;
    }

    public int WriteUInt32BE(GlobalState owner, ExecutionOptions executionOptions, string originCode, uint value, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 4);
        BinaryPrimitives.WriteUInt32BigEndian(data.AsSpan(offset), value);
        return offset + 4;
    }

    public int WriteInt32LE(GlobalState owner, ExecutionOptions executionOptions, string originCode, int value, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 4);
        BinaryPrimitives.WriteInt32LittleEndian(data.AsSpan(offset), value);
        return offset + 4;
    }

    public int WriteUInt64LE(GlobalState owner, ExecutionOptions executionOptions, string originCode, ulong value, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 8);
        BinaryPrimitives.WriteUInt64LittleEndian(data.AsSpan(offset), value);
        return offset + 8;
    }

    public int WriteInt64LE(GlobalState owner, ExecutionOptions executionOptions, string originCode, long value, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 8);
        BinaryPrimitives.WriteInt64LittleEndian(data.AsSpan(offset), value);
        return offset + 8;
    }

    public int WriteFloatLE(GlobalState owner, ExecutionOptions executionOptions, string originCode, float value, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 4);
        BinaryPrimitives.WriteSingleLittleEndian(data.AsSpan(offset), value);
        return offset + 4;
    }

    public int WriteDoubleLE(GlobalState owner, ExecutionOptions executionOptions, string originCode, double value, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 8);
        BinaryPrimitives.WriteDoubleLittleEndian(data.AsSpan(offset), value);
        return offset + 8;
    }

    #endregion

    #region Reads

    public byte ReadUInt8(GlobalState owner, ExecutionOptions executionOptions, string originCode, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 1);
        return data[offset];
    }

    public sbyte ReadInt8(GlobalState owner, ExecutionOptions executionOptions, string originCode, int offset)
    {
        return unchecked((sbyte)ReadUInt8(owner, executionOptions, originCode, offset));
    }

    public ushort ReadUInt16LE(GlobalState owner, ExecutionOptions executionOptions, string originCode, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 2);
        return BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(offset));
    }

    public ushort ReadUInt16BE(GlobalState owner, ExecutionOptions executionOptions, string originCode, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 2);
        return BinaryPrimitives.ReadUInt16BigEndian(data.AsSpan(offset));
    }

    public short ReadInt16LE(GlobalState owner, ExecutionOptions executionOptions, string originCode, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 2);
        return BinaryPrimitives.ReadInt16LittleEndian(data.AsSpan(offset));
    }

    public uint ReadUInt32LE(GlobalState owner, ExecutionOptions executionOptions, string originCode, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 4);
        return BinaryPrimitives.ReadUInt32LittleEndian(data.AsSpan(offset));
    }

    public uint ReadUInt32BE(GlobalState owner, ExecutionOptions executionOptions, string originCode, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 4);
        return BinaryPrimitives.ReadUInt32BigEndian(data.AsSpan(offset));
    }

    public int ReadInt32LE(GlobalState owner, ExecutionOptions executionOptions, string originCode, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 4);
        return BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(offset));
    }

    public ulong ReadUInt64LE(GlobalState owner, ExecutionOptions executionOptions, string originCode, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 8);
        return BinaryPrimitives.ReadUInt64LittleEndian(data.AsSpan(offset));
    }

    public long ReadInt64LE(GlobalState owner, ExecutionOptions executionOptions, string originCode, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 8);
        return BinaryPrimitives.ReadInt64LittleEndian(data.AsSpan(offset));
    }

    public float ReadFloatLE(GlobalState owner, ExecutionOptions executionOptions, string originCode, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 4);
        return BinaryPrimitives.ReadSingleLittleEndian(data.AsSpan(offset));
    }

    public double ReadDoubleLE(GlobalState owner, ExecutionOptions executionOptions, string originCode, int offset)
    {
        Check(owner, executionOptions, originCode, offset, 8);
        return BinaryPrimitives.ReadDoubleLittleEndian(data.AsSpan(offset));
    }

    /// <summary>Reads a B_VARCHAR (one length byte counting characters) and moves offset past it.</summary>
    public string ReadBVarChar(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode, ref int offset)
    {
        int characters = ReadUInt8(owner, executionOptions, originCode, offset);
        offset += 1;
        Check(owner, executionOptions, originCode, offset, characters * 2);
        var result = Encoding.Unicode.GetString(data, offset, characters * 2);
        offset += characters * 2;
        return result;
    }

    /// <summary>Reads a US_VARCHAR (two length bytes counting characters) and moves offset past it.</summary>
    public string ReadUsVarChar(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode, ref int offset)
    {
        int characters = ReadUInt16LE(owner, executionOptions, originCode, offset);
        offset += 2;
        Check(owner, executionOptions, originCode, offset, characters * 2);
        var result = Encoding.Unicode.GetString(data, offset, characters * 2);
        offset += characters * 2;
        return result;
    }

    /// <summary>Reads characters of UTF-16LE text from a fixed position.</summary>
    public string ReadUnicode(GlobalState owner, ExecutionOptions executionOptions, string originCode, int offset, int characters)
    {
        Check(owner, executionOptions, originCode, offset, characters * 2);
        return Encoding.Unicode.GetString(data, offset, characters * 2);
    }

    public ByteBuffer SliceToByteBuffer(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode, int offset, int count)
    {
        Check(owner, executionOptions, originCode, offset, count);
        var result = CreateWithPooling(owner, executionOptions, pool, count);
        System.Buffer.BlockCopy(data, offset, result.data, 0, count);
        return result;
    }

    public byte[] SliceToArray(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode, int offset, int count)
    {
        Check(owner, executionOptions, originCode, offset, count);
        var result = new byte[count];
        System.Buffer.BlockCopy(data, offset, result, 0, count);
        return result;
    }

    public ReadOnlySpan<byte> SliceToSpan(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode, int offset, int count)
    {
        Check(owner, executionOptions, originCode, offset, count);
        return new ReadOnlySpan<byte>(data, offset, count);
    }

    #endregion

    public byte[] ToArray()
    {
        var result = new byte[length];
        System.Buffer.BlockCopy(data, 0, result, 0, length);
        return result;
    }

    public ReadOnlyMemory<byte> AsMemory() => new ReadOnlyMemory<byte>(data, 0, length);

    public override string ToString()
    {
        // Hexadecimal dump for the wire trace, e.g. "ByteBuffer[3]: 12 01 00".
        var sb = new StringBuilder(16 + length * 3);
        sb.Append("ByteBuffer[").Append(length).Append("]:");
        for (var i = 0; i < length; i++)
        {
            sb.Append(' ').Append(data[i].ToString("X2"));
        }

        return sb.ToString();
    }
}
