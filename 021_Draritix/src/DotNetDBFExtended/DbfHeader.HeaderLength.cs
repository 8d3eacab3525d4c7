namespace DotNetDBFExtended
{
    /// <summary>
    /// The lengths that DBFHeader.Write computes from the field descriptors.
    /// </summary>
    public partial class DBFHeader
    {
        /// <summary>
        /// The 32-byte fixed part, 32 bytes per field descriptor and the terminator byte.
        /// </summary>
        public short HeaderLength => (short)(32 + 32 * (fieldArray?.Length ?? 0) + 1);

        /// <summary>
        /// The deletion flag byte and the length of each field.
        /// </summary>
        public short RecordLength
        {
            get
            {
                var length = 1;
                foreach (var descriptor in fieldArray ?? [])
                    length += descriptor.FieldLength;
                return (short)length;
            }
        }
    }
}
