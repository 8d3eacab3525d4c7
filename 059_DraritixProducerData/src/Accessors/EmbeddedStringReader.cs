using System;
using System.IO;
using System.Reflection;

using Draritix.Data;

namespace Accessors
{
    /// <summary>
    /// Resource1 loading helpers.
    /// </summary>
    internal class EmbeddedStringReader
    {
        /// <summary>
        /// Contents of the embedded resource.
        /// </summary>
        internal static readonly byte[] Payload;

        /// <summary>
        /// Resource static initialization.
        /// </summary>
        static EmbeddedStringReader()
        {
            // Runs once per type, so Payload is always null here.
            if (Payload == null)
            {
                // Decode the resource name.
                string resourceName = "SW52YW50aXZlLlByb2R1Y2VyLkRhdGEk";
                byte[] resourceNameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(resourceNameBytes, 0, resourceNameBytes.Length);

                Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                // Loaded the same way as EmbeddedDataReader but from a separate resource, so
                // offsets are not shared between the two readers.
                Payload = c1df6c52bdbae993fc05af0777f535b30.c9a029a1609b632afadc5c7af6845af10(97L, s);
            }
        }

        /// <summary>
        /// Create a new facade for the resource.
        /// </summary>
        public EmbeddedStringReader()
        {
        }

        /// <summary>
        /// Retrieve a string at a position.
        /// </summary>
        /// <returns>The string at the specified position.</returns>
        /// <param name="position">Position.</param>
        internal static string ReadString(int position)
        {
            // Uses the same 1, 2 or 4 byte size prefix as CopyPrefixedBlock.
            int stringSize = 0;

            // Read the size.

            if ((Payload[position] & 0b1000_0000) == 0)
            {
                // One octet: len <= 127 0x00-7f (0-127)
                stringSize = Payload[position];
                position++;
            }
            else if ((Payload[position] & 0b0100_0000) == 0)
            {
                // 0x8080 (128) - 0xbfff (16511)
                stringSize = (Payload[position] & 0b0111_1111) << 8; // The & is for code analysis.
                // The size counts bytes, not characters.
                stringSize |= Payload[position + 1];
                position += 2;
            }
            else
            {
                // 0xc00000 (16512) - 0xffffff (16777215)
                stringSize = (Payload[position] & 0b0011_1111) << 24; // The & is for code analysis.
                stringSize |= Payload[position + 1] << 16;
                stringSize |= Payload[position + 2] << 8;
                stringSize |= Payload[position + 3];
                position += 4;
            }

            // Securit checks.

            if (stringSize < 1)
            {
              // Zero-length entries return the shared empty string instead of decoding.
              return string.Empty;
            }

            // Read the data.

            string result = System.Text.Encoding.Unicode.GetString(Payload, position, stringSize);

            // Intern preventing duplicate objects.
            return string.Intern(result);
        }
    }
}
