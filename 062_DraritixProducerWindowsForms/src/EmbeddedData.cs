using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Data access helper for compressed, serialized data.
    /// </summary>
    internal class EmbeddedData
    {
        /// <summary>
        /// Data buffer
        /// </summary>
        internal static readonly Byte[] data;

        /// <summary>
        /// Data length
        /// </summary>
        internal readonly Int32 dataLength;

        /// <summary>
        /// Constructor.
        /// </summary>
        static EmbeddedData()
        {
            if (data == null)
            {
                // Base64 text of the manifest resource name, turned back into the name via UTF-8
                // before lookup.
                String resourceName = "SW52YW50aXZlLlByb2R1Y2VyLldpbmRvd3MuRm9ybXMl";
                Byte[] binaryDresourceName = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(binaryDresourceName, 0, binaryDresourceName.Length);

                Stream dataStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                // The whole decoded buffer stays in memory for the process lifetime, and every
                // read below indexes into it.
                data = ResourceDecoder.Decode(97L, dataStream);
            }
        }

        /// <summary>
        /// Retrieve data.
        /// </summary>
        /// <param name="offset">Data offset</param>
        /// <returns>Data</returns>
        internal static Int32 ReadInt32(Int32 offset)
        {
            // BitConverter uses machine byte order, which is little-endian on x86 and x64 Windows.
            // At least 4 bytes must remain after offset, or it throws.
            return BitConverter.ToInt32(data, offset);
        }

        /// <summary>
        /// Retrieve data.
        /// </summary>
        /// <param name="offset">Data offset</param>
        /// <returns>Data</returns>
        internal static Int64 ReadInt64(Int32 offset)
        {
            return BitConverter.ToInt64(data, offset);
        }

        /// <summary>
        /// Retrieve data.
        /// </summary>
        /// <param name="offset">Data offset</param>
        /// <returns>Data</returns>
        internal static float ReadSingle(Int32 offset)
        {
            return BitConverter.ToSingle(data, offset);
        }

        /// <summary>
        /// Retrieve data.
        /// </summary>
        /// <param name="offset">Data offset</param>
        /// <returns>Data</returns>
        internal static double ReadDouble(Int32 offset)
        {
            return BitConverter.ToDouble(data, offset);
        }

        /// <summary>
        /// Retrieve information.
        /// </summary>
        /// <param name="target">Buffer</param>
        /// <param name="offset">Data offset</param>
        internal static void ReadBlock(Array target, Int32 offset)
        {
            Int32 length = 0;

            if ((data[offset] & 0x80) == 0)
            {
                // Length prefix with the high bit clear is a single byte, 0 to 127. Example: 0x05
                // means 5 bytes follow.
                length = data[offset];
                offset++;
            }
            else if ((data[offset] & 0x40) == 0)
            {
                // Top bits 10 give a two-byte big-endian length. Example: 0x81 0x2C gives 0x012C,
                // which is 300.
                length = (data[offset] & ~0x80) << 8;
                length |= data[offset + 1];
                offset += 2;
            }
            else
            {
                // Top bits 11 give a four-byte big-endian length with those two bits dropped, up
                // to 0x3FFFFFFF.
                length = (data[offset] & ~0xC0) << 24;
                length |= data[offset + 1] << 16;
                length |= data[offset + 2] << 8;
                length |= data[offset + 3];
                offset += 4;
            }

            // A zero length leaves target untouched.
            if (length < 1)
                return;

            // BlockCopy counts bytes, not elements, so target must be a primitive-typed array
            // holding at least length bytes.
            Buffer.BlockCopy(data, offset, target, 0, length);
        }
    }
}
