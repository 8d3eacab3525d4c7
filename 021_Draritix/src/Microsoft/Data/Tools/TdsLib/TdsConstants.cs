/*
 * Collects fixed TDS values in one static class: packet and length limits, null markers for
 * fixed-length and PLP data, sign bytes, base dates and per-scale tick factors.
 */
using System;

namespace Microsoft.Data.Tools.TdsLib
{
    public static class TdsConstants
    {
        public const ushort DefaultPacketSize = 4096;
        public const ushort VarMaxLength = 0xFFFF;
        public const ushort VarMaxLengthPreTds72 = 8000;
        public const byte GEN_NULL = 0x00;
        public const ushort CHARBIN_NULL_16 = 0xFFFF;
        public const Int32 CHARBIN_NULL_32 = -1;  // Value used to send NULL varchar(max), etc. parameter to the server.
        /// <summary>
        /// These two 64-bit markers differ only in the lowest bit: all bits set marks null, and one
        /// less marks a length not known in advance.
        /// </summary>
        public const UInt64 PlpNullValue = 0xFFFFFFFFFFFFFFFF;
        public const UInt64 PlpUnknownLength = 0xFFFFFFFFFFFFFFFE;
        public const UInt32 PlpTerminator = 0x00000000;
        public const char CharacterPaddingChar = ' ';
        public const int DateTimeTicksPerSecond = 300;
        public const byte PlusSignByte = 0x01;
        public const byte MinusSignByte = 0x00;
        public static readonly DateTime Sql0001DateTimeValue = new(1, 1, 1);
        public static readonly byte[] DummyTextPointer = { 100, 117, 109, 109, 121, 32, 116, 101, 120, 116, 112, 116, 114, 0, 0, 0 };
        public static readonly byte[] DummyTextTimestamp = { 0x64, 0x75, 0x6D, 0x6D, 0x79, 0x54, 0x53, 0x00 };
        public static readonly DateTime Sql1900DateTimeValue = new(1900, 1, 1);
        /// <summary>
        /// Indexed by scale 0 to 7, so a value of 5 at scale 3 is 5 * 10000 = 50000 ticks, while
        /// scale 7 maps each unit to one tick.
        /// </summary>
        public static readonly Int64[] TicksPerUnitOfScale = { 10000000, 1000000, 100000, 10000, 1000, 100, 10, 1 };  // tick, timescale * TicksPerUnitOfScale = ticks
    }
}
