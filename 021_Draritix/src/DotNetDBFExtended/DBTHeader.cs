/*
 * Holds a next-block number and a version byte, and writes them out as one fixed-size header
 * record through Write.
 */
using System.IO;

namespace DotNetDBFExtended
{
    public class DBTHeader
    {
        public const byte FieldTerminator = 0x1A;

        private int nextBlock;

        internal int NextBlock
        {
            get
            {
                return nextBlock;
            }
            set
            {
                nextBlock = value;
            }
        }

        internal byte Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }

        internal void Write(BinaryWriter writer)
        {
            // BinaryWriter writes the int as four little-endian bytes, and the 12, 1 and 495 bytes
            // that follow make the record 512 bytes every time.
            writer.Write(nextBlock);
            writer.Write(new byte[12]);
            writer.Write(version);
            writer.Write(new byte[495]);
        }

        private byte version = 3;
    }
}
