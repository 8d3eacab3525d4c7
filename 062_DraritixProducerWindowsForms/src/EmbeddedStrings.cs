/*
 * Decodes a resource of the executing assembly once into a shared byte buffer, then reads
 * length-prefixed UTF-16 strings from that buffer by offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Data access helper for resources.
    /// </summary>
    internal class EmbeddedStrings
    {
        /// <summary>
        /// Data buffer
        /// </summary>
        internal static readonly Byte[] data;

        /// <summary>
        /// Constructor
        /// </summary>
        static EmbeddedStrings()
        {
            if (data == null)
            {
                // The resource name is kept as Base64 of its UTF-8 text and is decoded before the
                // lookup.
                String resourceName = "SW52YW50aXZlLlByb2R1Y2VyLldpbmRvd3MuRm9ybXMk";
                Byte[] binaryDresourceName = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(binaryDresourceName, 0, binaryDresourceName.Length);

                Stream dataStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                data = ResourceDecoder.Decode(97L, dataStream);
            }
        }

        /// <summary>
        /// Retrieve resource.
        /// </summary>
        /// <param name="offset">Data offset</param>
        /// <returns>String</returns>
        internal static String GetString(Int32 offset)
        {
            Int32 length = 0;

            // The top bits of the length prefix choose its size. A clear high bit means one byte
            // (0–127), 10 means two bytes holding 14 bits, and 11 means four bytes holding 30
            // bits, all big-endian. For example, 0x81 0x02 gives (0x01 << 8) | 0x02 = 258.
            if ((data[offset] & 0x80) == 0)
            {
                length = data[offset];
                offset++;
            }
            else if ((data[offset] & 0x40) == 0)
            {
                length = (data[offset] & ~0x80) << 8;
                length |= data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (data[offset] & ~0xC0) << 24;
                length |= data[offset + 1] << 16;
                length |= data[offset + 2] << 8;
                length |= data[offset + 3];
                offset += 4;
            }

            // A zero length returns String.Empty without reading past the prefix.
            if (length < 1)
                return String.Empty;

            // The length counts bytes of UTF-16 little-endian text, so 258 bytes give 129
            // characters. Interning makes repeated reads of one offset return the same instance.
            String resourceName = Encoding.Unicode.GetString(data, offset, length);

            return String.Intern(resourceName);
        }
    }
}
