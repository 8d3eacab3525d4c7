/*
 * Holds the same constants as DBFSignature, but the Obsolete attribute is set to error, so any
 * reference fails to compile.
 */
using System;

namespace DotNetDBFExtended
{
    [Obsolete("Use DBFSignature instead", true)]
    public static class DBFSigniture
    {
        public const byte NotSet = 0x00;
        public const byte WithMemo = 0x80;
        public const byte DBase3 = 0x03;
        public const byte DBase3WithMemo = 0x03 | WithMemo;
    }
}
