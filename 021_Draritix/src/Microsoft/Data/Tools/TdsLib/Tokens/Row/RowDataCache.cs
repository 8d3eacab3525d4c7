/*
 * Holds reusable byte buffers for row serialization. Seven small fixed buffers are built once in
 * the constructor, and concurrent dictionaries keyed by value hold buffers for strings and
 * integers. Nothing in this class adds dictionary entries: they start empty and are filled by
 * whoever holds the cache, and the constants give the intended key ranges. The builders shown
 * create one instance per token build, so sharing lasts only for that token's columns.
 */
using System.Collections.Concurrent;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Draritix.Basics;

namespace Microsoft.Data.Tools.TdsLib.Tokens.Row
{
    public class RowDataCache
    {
        /// <summary>
        /// This string-keyed dictionary and the next one are independent, so the same string can
        /// map to a different buffer in each.
        /// </summary>
        private readonly ConcurrentDictionary<string, ByteBuffer> _nVarchar = new ConcurrentDictionary<string, ByteBuffer>();
        private readonly ConcurrentDictionary<string, ByteBuffer> _nVarcharPlp = new ConcurrentDictionary<string, ByteBuffer>();
        private readonly ConcurrentDictionary<byte, ByteBuffer> _intN1 = new ConcurrentDictionary<byte, ByteBuffer>();
        private readonly ConcurrentDictionary<short, ByteBuffer> _intN2 = new ConcurrentDictionary<short, ByteBuffer>();
        private readonly ConcurrentDictionary<int, ByteBuffer> _intN4 = new ConcurrentDictionary<int, ByteBuffer>();
        private readonly ConcurrentDictionary<long, ByteBuffer> _intN8 = new ConcurrentDictionary<long, ByteBuffer>();
        /// <summary>
        /// The seven fixed buffers are created once, and every caller of the getters receives the
        /// same instances.
        /// </summary>
        private readonly ByteBuffer _trueBit;
        private readonly ByteBuffer _falseBit;
        private readonly ByteBuffer _trueBitN;
        private readonly ByteBuffer _falseBitN;
        private readonly ByteBuffer _byteLengthNull;
        private readonly ByteBuffer _uShortLengthNull;
        private readonly ByteBuffer _longLengthNull;

        // cache values in the range of [MinRange, MaxRange] inclusive
        public const byte IntN1MinRange = 0;
        /// <summary>
        /// 255 spans every byte value, so the one-byte range covers all possible keys, while the
        /// wider types stop at 100.
        /// </summary>
        public const byte IntN1MaxRange = 255;

        /// <summary>
        /// IntN2, IntN4 and IntN8 each cover 0 to 100 inclusive, which is at most 101 keys each if
        /// callers keep to the range.
        /// </summary>
        public const short IntN2MinRange = 0;
        public const short IntN2MaxRange = 100;

        public const int IntN4MinRange = 0;
        public const int IntN4MaxRange = 100;

        public const long IntN8MinRange = 0L;
        public const long IntN8MaxRange = 100L;

        public const int NVarcharMaxLength = 100;

        /// <summary>Initializes a new instance of the <see cref="RowDataCache" /> class.</summary>
        public RowDataCache(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Every buffer in this constructor passes a null pool to CreateWithPooling. This
            // single 0 byte becomes FalseBit.
            var trueBits = ByteBuffer.CreateWithPooling(owner, executionOptions, null, 1);

            int offSet = 0;
            offSet = trueBits.WriteUInt8(owner, executionOptions, "itgenogn320", 0,
                offSet);
            _falseBit = trueBits;

            // A single 1 byte, stored as TrueBit.
            var trueBitsN = ByteBuffer.CreateWithPooling(owner, executionOptions, null, 1);

            int offSet2 = 0;
            offSet2 = trueBitsN.WriteUInt8(owner, executionOptions, "itgenogn771", 1,
                offSet2);
            _trueBit = trueBitsN;

            // Two bytes, 1 then 0, stored as FalseBitN.
            var falseBits = ByteBuffer.CreateWithPooling(owner, executionOptions, null, 2);

            int offSet3 = 0;
            offSet3 = falseBits.WriteUInt8(owner, executionOptions, "itgenogn653", 1,
                offSet3);
            offSet3 = falseBits.WriteUInt8(owner, executionOptions, "itgenogn654", 0,
                offSet3);
            _falseBitN = falseBits;

            // Two bytes, 1 then 1, stored as TrueBitN.
            var trueBitsV = ByteBuffer.CreateWithPooling(owner, executionOptions, null, 2);

            int offSet4 = 0;
            offSet4 = trueBitsV.WriteUInt8(owner, executionOptions, "itgenogn655", 1,
                offSet4);
            offSet4 = trueBitsV.WriteUInt8(owner, executionOptions, "itgenogn772", 1,
                offSet4);
            _trueBitN = trueBitsV;

            // A single 0 byte, stored as ByteLengthNull. It has the same contents as FalseBit but
            // is a separate buffer.
            var falseBitsN = ByteBuffer.CreateWithPooling(owner, executionOptions, null, 1);

            int offSet5 = 0;
            offSet5 = falseBitsN.WriteUInt8(owner, executionOptions, "itgenogn773", 0,
                offSet5);
            _byteLengthNull = falseBitsN;

            // Two zero bytes from a little-endian 16-bit write, stored as UShortLengthNull.
            var byteLengthNull = ByteBuffer.CreateWithPooling(owner, executionOptions, null, 2);

            int offSet6 = 0;
            offSet6 = byteLengthNull.WriteUInt16LE(owner, executionOptions, "itgenogn311", 0,
                offSet6);
            _uShortLengthNull = byteLengthNull;

            // Four zero bytes from a little-endian 32-bit write, stored as LongLengthNull.
            var longLengthNull = ByteBuffer.CreateWithPooling(owner, executionOptions, null, 4);

            int offSet7 = 0;
            offSet7 = longLengthNull.WriteInt32LE(owner, executionOptions, "itgenogn993", 0,
                offSet7);
            _longLengthNull = longLengthNull;
        }

        /// <summary>Gets the variable character cache.</summary>
        public ConcurrentDictionary<string, ByteBuffer> NVarchar => _nVarchar;

        /// <summary>
        /// Kept separate from NVarchar, so entries in one never collide with entries in the other.
        /// </summary>
        public ConcurrentDictionary<string, ByteBuffer> NVarcharPlp => _nVarcharPlp;

        /// <summary>Gets the int n1 cache.</summary>
        public ConcurrentDictionary<byte, ByteBuffer> IntN1 => _intN1;

        /// <summary>Gets the int n2 cache.</summary>
        public ConcurrentDictionary<short, ByteBuffer> IntN2 => _intN2;

        /// <summary>Gets the int n4 cache.</summary>
        public ConcurrentDictionary<int, ByteBuffer> IntN4 => _intN4;

        /// <summary>Gets the int n8 cache.</summary>
        public ConcurrentDictionary<long, ByteBuffer> IntN8 => _intN8;

        /// <summary>Gets the true bit.</summary>
        public ByteBuffer TrueBit => _trueBit;

        /// <summary>Gets the false bit.</summary>
        public ByteBuffer FalseBit => _falseBit;

        /// <summary>Gets the true bit n.</summary>
        public ByteBuffer TrueBitN => _trueBitN;

        /// <summary>Gets the false bit n.</summary>
        public ByteBuffer FalseBitN => _falseBitN;

        /// <summary>Gets the byte length null.</summary>
        public ByteBuffer ByteLengthNull => _byteLengthNull;

        /// <summary>Gets the u short length null.</summary>
        public ByteBuffer UShortLengthNull => _uShortLengthNull;

        /// <summary>Gets the long length null.</summary>
        public ByteBuffer LongLengthNull => _longLengthNull;
    }
}
