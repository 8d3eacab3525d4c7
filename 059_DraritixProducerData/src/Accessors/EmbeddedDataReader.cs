using System;
using System.IO;
using System.Linq;
using System.Reflection;

using Draritix.Data;

namespace Accessors
{
    /// <summary>
    /// Resource loading helpers.
    /// </summary>
    internal class EmbeddedDataReader
    {
        /// <summary>
        /// Contents of the embedded resource.
        /// </summary>
        internal static readonly byte[] Payload;

        internal readonly int Length;

        /// <summary>
        /// Resource static initialization.
        /// </summary>
        static EmbeddedDataReader()
        {
            // A static constructor runs once per type, so Payload is always null here and the load
            // happens exactly once.
            if (Payload == null)
            {
                // Decode the resource name.
                string resourceName = "SW52YW50aXZlLlByb2R1Y2VyLkRhdGEl";
                byte[] resourceNameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(resourceNameBytes, 0, resourceNameBytes.Length);

                // The stream is null if no resource has this name.
                Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                Payload = c1df6c52bdbae993fc05af0777f535b30.c9a029a1609b632afadc5c7af6845af10(97L, s);
            }
        }

        /// <summary>
        /// Create a new facade for the resource.
        /// </summary>
        public EmbeddedDataReader()
        {
        }

        /// <summary>
        /// Retrieve an int at a position.
        /// </summary>
        /// <returns>The int at the specified position.</returns>
        /// <param name="position">Position.</param>
        internal static int ReadInt32(int position)
        {
            // BitConverter uses the machine's byte order and throws if fewer than 4 bytes remain
            // from position.
            return BitConverter.ToInt32(Payload, position);
        }

        /// <summary>
        /// Retrieve a 64-bit integer at a position.
        /// </summary>
        /// <returns>The 64-bit integer at the specified position.</returns>
        /// <param name="position">Position.</param>
        internal static long ReadInt64(int position)
        {
            // Needs 8 bytes from position; same byte order rule as ReadInt32.
            return BitConverter.ToInt64(Payload, position);
        }

        /// <summary>
        /// Retrieve a float at a position.
        /// </summary>
        /// <returns>The float at the specified position.</returns>
        /// <param name="position">Position.</param>
        internal static float ReadSingle(int position)
        {
            // Needs 4 bytes from position.
            return BitConverter.ToSingle(Payload, position);
        }

        /// <summary>
        /// Retrieve a double at a position.
        /// </summary>
        /// <returns>The double at the specified position.</returns>
        /// <param name="position">Position.</param>
        internal static double ReadDouble(int position)
        {
            // Needs 8 bytes from position.
            return BitConverter.ToDouble(Payload, position);
        }

        /// <summary>
        /// Retrieve a blob from the position.
        /// </summary>
        /// <param name="destination">Destination.</param>
        /// <param name="position">Position.</param>
        internal static void CopyPrefixedBlock(Array destination, int position)
        {
            // The size prefix is 1, 2 or 4 bytes, chosen by the top two bits of its first byte.
            int blobSize = 0;

            // Read the size.

            if ((Payload[position] & 0b1000_0000) == 0)
            {
                // One octet: len <= 127 0x00-7f (0-127)
                blobSize = Payload[position];
                position++;
            }
            else if ((Payload[position] & 0b0100_0000) == 0)
            {
                // 0x8080 (128) - 0xbfff (16511)
                blobSize = (Payload[position] & 0b0111_1111) << 8; // The & is for code analysis.
                // Two-byte form keeps 14 bits; for example 0x81 0x05 gives (0x01 << 8) | 0x05 =
                // 261, and the data starts at position + 2.
                blobSize |= Payload[position + 1];
                position += 2;
            }
            else
            {
                // 0xc00000 (16512) - 0xffffff (16777215)
                blobSize = (Payload[position] & 0b0011_1111) << 24; // The & is for code analysis.
                // Four-byte form keeps 30 bits, so the size is never negative.
                blobSize |= Payload[position + 1] << 16;
                blobSize |= Payload[position + 2] << 8;
                blobSize |= Payload[position + 3];
                position += 4;
            }

            // Securit checks.

            if (blobSize < 1)
            {
                // A zero size leaves destination untouched.
                return;
            }

            // Read the data.
            Buffer.BlockCopy(Payload, position, destination, 0, blobSize);
        }
    }
}
