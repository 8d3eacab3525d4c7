using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Header part of a KDBX file.
    /// </summary>
    public class KdbxHeader
    {
        /// <summary>
        /// Header part ID.
        /// </summary>
        public int id;

        /// <summary>
        /// Header part length bytes (2 bytes).
        /// </summary>
        public byte[] lengthBytes;

        /// <summary>
        /// Header part length (= length bytes converted to integer).
        /// </summary>
        public int length;

        /// <summary>
        /// The actual header data.
        /// </summary>
        public byte[] headerData;
    }
}
