// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: sequential reader of TDS data types.
using System;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;

namespace Microsoft.Data.Tools.TdsLib.IO;

/// <summary>
/// Reads values one after another from a token stream; multi-byte values are little-endian.
/// </summary>
public interface ITokenDataReader
{
    Task<Byte> ReadUInt8(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, String originCode);
    Task<UInt16> ReadUInt16LE(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, String originCode);
    Task<UInt32> ReadUInt32LE(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, String originCode);
    Task<UInt64> ReadUInt64LE(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, String originCode);
    Task<SByte> ReadInt8(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, String originCode);
    Task<Int16> ReadInt16LE(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, String originCode);
    Task<Int32> ReadInt32LE(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, String originCode);
    Task<Int64> ReadInt64LE(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, String originCode);
    Task<Single> ReadFloatLE(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, String originCode);
    Task<Double> ReadDoubleLE(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, String originCode);
    Task<ByteBuffer> ReadBuffer(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, String originCode, Int32 length);
    Task<ByteBuffer> ReadBVarByte(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, String originCode);
    Task<String> ReadBVarChar(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, String originCode);
    Task<String> ReadUsVarChar(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, String originCode);
}
