/*
 * Holds the four 32-bit MD5 chaining words, starting from the standard MD5 initial values, and
 * formats them as a 32-character hex digest.
 */
using System.Buffers.Binary;
using System.Runtime.CompilerServices;

namespace Draritix.Basics
{
    internal sealed class FasterMD5Digest
    {
        public FasterMD5Digest()
        {
            StateA = 0x67452301;
            StateB = 0xEFCDAB89;
            StateC = 0x98BADCFE;
            StateD = 0x10325476;
        }

        public uint StateA;
        public uint StateB;
        public uint StateC;
        public uint StateD;
                
        override public string ToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder(32);

            // Each word is byte-reversed before X8 formatting because MD5 outputs its state
            // little-endian, so StateA 0x67452301 prints as 01234567.
            buf.Append(Hashing.Md5BitMath.ReverseBytes(StateA).ToString("X8"));
            buf.Append(Hashing.Md5BitMath.ReverseBytes(StateB).ToString("X8"));
            buf.Append(Hashing.Md5BitMath.ReverseBytes(StateC).ToString("X8"));
            buf.Append(Hashing.Md5BitMath.ReverseBytes(StateD).ToString("X8"));

            return buf.ToString();
        }
    }
}
