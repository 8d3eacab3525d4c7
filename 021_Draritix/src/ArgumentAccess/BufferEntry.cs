/*
 * Pairs a one-byte kind tag with a chunk of byte buffer.
 */
using Microsoft.Data.Tools.TdsLib.Buffer;

namespace ArgumentAccess;
internal struct BufferEntry
{
  public byte Kind { get; set; }
  public ByteBuffer Chunk { get; set; }
}
