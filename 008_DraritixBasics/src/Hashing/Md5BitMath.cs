namespace Hashing
{
    internal sealed class Md5BitMath
    {
        /// <summary>
        /// Private constructor: the class only holds static helpers.
        /// </summary>
        private Md5BitMath()
        {
        }

        //
        // Circular left-shift operator.
        //
        // @param  value  input number.
        // @param  shift  shift width.
        // @return        <code>value</code> after being left-shifted
        //                <code>shift</code> times.
        //

        public static uint RotateLeft(uint value, ushort shift)
        {
            // C# masks shift counts to five bits, so shift acts modulo 32, and shift 0 returns
            // value unchanged.
            return (value >> (32 - shift)) | (value << shift);
        }

        /**
        *
        * Change the endianness of an integer.
        *
        * @param value input number.
        * @return input <code>value</code> with reversed endianness.
        *
        */
        public static uint ReverseBytes(uint value)
        {
            // Example: 0x12345678 becomes 0x78563412.
            return ((value & 0x000000ff) << 24) |
                   ((value & 0x0000ff00) <<  8) |
                   ((value & 0x00ff0000) >>  8) |
                   ((value & 0xff000000) >> 24);
        }
    }
}
