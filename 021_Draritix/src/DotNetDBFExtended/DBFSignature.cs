/*
 * Byte values for a dBASE header signature, with memo as a flag bit.
 */
namespace DotNetDBFExtended
{
    public static class DBFSignature
    {
        public const byte NotSet = 0x00;
        public const byte WithMemo = 0x80;
        public const byte DBase3 = 0x03;
        /// <summary>
        /// The memo bit is OR-ed onto the version: 0x03 | 0x80 gives 0x83.
        /// </summary>
        public const byte DBase3WithMemo = 0x03 | WithMemo;
    }
}
