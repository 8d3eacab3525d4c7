/*
 * Reads token values one after another from an in-memory ByteBuffer, with a cursor that each read
 * call moves forward. Each method reads at the current Offset through the buffer's own accessor
 * and returns the value as an already completed Task, so no call actually waits. In a finally
 * block it then moves the cursor by the number of bytes the value used. Callers must therefore
 * issue reads in the same order as the bytes are laid out, because the position they share is held
 * only in this object.
 */
using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.IO;

using System;
using System.Threading.Tasks;

namespace Microsoft.Data.Tools.TdsLib.Buffer
{
    /// <summary>
    /// One instance keeps one cursor with no locking, so concurrent reads on the same instance
    /// would race on Offset.
    /// </summary>
    public class BufferTokenDataReader: ITokenDataReader
    {
        /// <summary>
        /// The source bytes. The reader only moves its own cursor over them, and the constructor
        /// takes the buffer without checking it.
        /// </summary>
        private readonly ByteBuffer buffer;

        /// <summary>
        /// Backing field for Offset. The ReadBVarChar and ReadUsVarChar methods hide it with a
        /// local of the same name.
        /// </summary>
        private Int32 offset;

        public BufferTokenDataReader(
            ByteBuffer buffer,
            Int32      startOffset = 0)
        {
            this.buffer = buffer;
            // No range check is done here; an out-of-range start shows up only when the first read
            // touches the buffer.
            Offset      = startOffset;
        }

        public ByteBuffer Buffer => buffer;

        public Int32 Offset
        {
            get
            {
                return offset;
            }

            // Only the read methods in this class move the cursor; callers can look at it but not
            // seek.
            private set
            {
                offset = value;
            }
        }

        public Task<Byte> ReadUInt8(
            GlobalState        owner,
            ExecutionOptions   executionOptions,
            ByteBufferPools    pool,
            String             originCode)
        {
            try
            {
                return Task.FromResult(Buffer.ReadUInt8(owner, executionOptions, originCode, Offset));
            }
            finally
            {
                // This runs in finally, so the cursor moves past the byte even when the buffer
                // read throws. For example, a read at 10 leaves Offset at 11 either way.
                Offset += 1;
            }
        }

        public Task<UInt16> ReadUInt16LE(
            GlobalState        owner,
            ExecutionOptions   executionOptions,
            ByteBufferPools    pool,
            String             originCode)
        {
            try
            {
                return Task.FromResult(Buffer.ReadUInt16LE(owner, executionOptions, originCode, Offset));
            }
            finally
            {
                // For example, Offset 10 reads bytes 10 and 11 and leaves the cursor at 12.
                Offset += 2;
            }
        }

        public Task<UInt32> ReadUInt32LE(
            GlobalState        owner,
            ExecutionOptions   executionOptions,
            ByteBufferPools    pool,
            String             originCode)
        {
            try
            {
                return Task.FromResult(Buffer.ReadUInt32LE(owner, executionOptions, originCode, Offset));
            }
            finally
            {
                Offset += 4;
            }
        }

        public Task<UInt64> ReadUInt64LE(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            ByteBufferPools   pool,
            String            originCode)
        {
            try
            {
                return Task.FromResult(Buffer.ReadUInt64LE(owner, executionOptions, originCode, Offset));
            }
            finally
            {
                // Eight bytes are used, the same as in ReadInt64LE and ReadDoubleLE.
                Offset += 8;
            }
        }

        public Task<SByte> ReadInt8(
            GlobalState        owner,
            ExecutionOptions   executionOptions,
            ByteBufferPools    pool,
            String             originCode)
        {
            try
            {
                return Task.FromResult(Buffer.ReadInt8(owner, executionOptions, originCode, Offset));
            }
            finally
            {
                // A signed byte moves the cursor by the same single byte as ReadUInt8.
                Offset += 1;
            }
        }

        public Task<Int16> ReadInt16LE(
            GlobalState        owner,
            ExecutionOptions   executionOptions,
            ByteBufferPools    pool,
            String             originCode)
        {
            try
            {
                return Task.FromResult(Buffer.ReadInt16LE(owner, executionOptions, originCode, Offset));
            }
            finally
            {
                Offset += 2;
            }
        }

        public Task<Int32> ReadInt32LE(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            ByteBufferPools   pool,
            String            originCode)
        {
            try
            {
                return Task.FromResult(Buffer.ReadInt32LE(owner, executionOptions, originCode, Offset));
            }
            finally
            {
                Offset += 4;
            }
        }

        public Task<Int64> ReadInt64LE(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            ByteBufferPools   pool,
            String            originCode)
        {
            try
            {
                return Task.FromResult(Buffer.ReadInt64LE(owner, executionOptions, originCode, Offset));
            }
            finally
            {
                // For example, Offset 20 reads bytes 20 to 27 and leaves Offset at 28.
                Offset += 8;
            }
        }

        public Task<Single> ReadFloatLE(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            ByteBufferPools   pool,
            String            originCode)
        {
            try
            {
                return Task.FromResult(Buffer.ReadFloatLE(owner, executionOptions, originCode, Offset));
            }
            finally
            {
                // A single-precision value is 4 bytes wide, the same width as the 32-bit integer
                // reads.
                Offset += 4;
            }
        }

        public Task<Double> ReadDoubleLE(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            ByteBufferPools   pool,
            String            originCode)
        {
            try
            {
                return Task.FromResult(Buffer.ReadDoubleLE(owner, executionOptions, originCode, Offset));
            }
            finally
            {
                Offset += 8;
            }
        }

        public Task<ByteBuffer> ReadBuffer(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            ByteBufferPools   pool,
            String            originCode,
            Int32             length)
        {
            try
            {
                // Unlike the fixed-width reads, this call is handed the pool and an explicit
                // length, and the buffer produces a new ByteBuffer for that range.
                return Task.FromResult(Buffer.SliceToByteBuffer(owner, executionOptions, pool, originCode, Offset, length));
            }
            finally
            {
                // The caller's length is added unchecked, so a length of 0 leaves the cursor where
                // it is.
                Offset += length;
            }
        }

        /// <summary>
        /// Reads a single length byte, then that many bytes, so the payload can be at most 255
        /// bytes long.
        /// </summary>
        public Task<ByteBuffer> ReadBVarByte(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            ByteBufferPools   pool,
            String            originCode)
        {
            Byte length;

            try
            {
                length = Buffer.ReadUInt8(owner, executionOptions, originCode, Offset);
            }
            finally
            {
                // If this first read throws, the cursor has still moved past the length byte and
                // the slice step is never reached.
                Offset += 1;
            }

            try
            {
                // The slice starts right after the length byte. For example, a length byte of 3 at
                // offset 10 gives bytes 11 to 13.
                return Task.FromResult(Buffer.SliceToByteBuffer(owner, executionOptions, pool, originCode, Offset, length));
            }
            finally
            {
                // After that example the cursor sits at 14. A length of 0 gives an empty slice and
                // moves the cursor by just the length byte.
                Offset += length;
            }
        }

        /// <summary>
        /// The buffer method decides how many bytes the string uses and moves the offset it is
        /// given by reference.
        /// </summary>
        public Task<String> ReadBVarChar(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            ByteBufferPools   pool,
            String            originCode)
        {
            // A copy is needed because a property cannot be passed by ref. Writing it back in
            // finally keeps whatever progress the buffer made, even when it throws.
            var offset = Offset;

            try
            {
                return Task.FromResult(Buffer.ReadBVarChar(owner, executionOptions, pool, originCode, ref offset));
            }
            finally
            {
                Offset = offset;
            }
        }

        /// <summary>
        /// Works the same way as ReadBVarChar, with the byte count left to the buffer's
        /// ReadUsVarChar.
        /// </summary>
        public Task<String> ReadUsVarChar(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            ByteBufferPools   pool,
            String            originCode)
        {
            var offset = Offset;

            try
            {
                return Task.FromResult(Buffer.ReadUsVarChar(owner, executionOptions, pool, originCode, ref offset));
            }
            finally
            {
                // This copies back the position the buffer reached, so the next read starts right
                // after this string.
                Offset = offset;
            }
        }
    }
}
