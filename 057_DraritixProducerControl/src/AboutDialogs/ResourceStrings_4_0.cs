/*
 * Two classes each load a named manifest resource from the executing assembly once, in their
 * static constructors, pass it through PayloadDecoder.DecodeSafe into a byte array, and then serve
 * values from that array by offset. ResourceBlob reads fixed-width numbers with BitConverter or
 * copies a length-prefixed block into a caller's array, while ResourceStrings reads a
 * length-prefixed UTF-16 string and interns it. Both use the same variable-width length prefix, so
 * callers must pass offsets that point at a prefix or at a value of the matching width.
 */
namespace AboutDialogs
{
    internal class ResourceBlob
    {
        internal static readonly byte[] payload;
        internal readonly int baseOffset;

        /// <summary>
        /// Runs before the first static member is used, so every reader sees the decoded payload;
        /// the resource name is kept Base64-encoded and turned back into text before the lookup.
        /// </summary>
        static ResourceBlob()
        {
            if (payload == null)
            {
                string resourceName = "SW52YW50aXZlLlByb2R1Y2VyLkNvbnRyb2wl";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);

                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                payload = PayloadDecoder.DecodeSafe(97L, resourceStream);
            }
        }

        public ResourceBlob()
        {
        }

        /// <summary>
        /// The readers take a byte offset into payload and use the machine's byte order; an offset
        /// too close to the end makes BitConverter throw.
        /// </summary>
        internal static int ReadInt32(int offset)
        {
            return System.BitConverter.ToInt32(payload, offset);
        }

        internal static long ReadInt64(int offset)
        {
            return System.BitConverter.ToInt64(payload, offset);
        }

        internal static float ReadSingle(int offset)
        {
            return System.BitConverter.ToSingle(payload, offset);
        }

        internal static double ReadDouble(int offset)
        {
            return System.BitConverter.ToDouble(payload, offset);
        }

        internal static void CopyPrefixedBlock(System.Array target, int offset)
        {
            int length = 0;

            // The top two bits set the prefix width: 0xxxxxxx holds a length of 0 to 127 in one
            // byte, 10xxxxxx holds 14 bits over two bytes, and 11xxxxxx holds 30 bits over four
            // bytes.
            if ((payload[offset] & 128) == 0)
            {
                length = payload[offset];
                offset++;
            }
            else if ((payload[offset] & 64) == 0)
            {
                // Masking with -129 clears bit 7, so bytes 0x81 0x02 give (0x01 << 8) | 0x02 =
                // 258, and the data starts two bytes later.
                length = (payload[offset] & -129) << 8;
                length |= payload[offset + 1];
                offset += 2;
            }
            else
            {
                // Masking with -193 clears bits 7 and 6, which leaves 30 length bits, so the
                // length can't come out negative.
                length = (payload[offset] & -193) << 24;
                length |= payload[offset + 1] << 16;
                length |= payload[offset + 2] << 8;
                length |= payload[offset + 3];
                offset += 4;
            }

            // A zero length leaves target untouched.
            if (length < 1)
            {
                return;
            }

            // Copies length bytes into target from index 0; target must be an array of primitives
            // with room for them, or BlockCopy throws.
            System.Buffer.BlockCopy(payload, offset, target, 0, length);
        }
    }

    internal class ResourceStrings
    {
        internal static readonly byte[] payload;

        static ResourceStrings()
        {
            if (payload == null)
            {
                string resourceName = "SW52YW50aXZlLlByb2R1Y2VyLkNvbnRyb2wk";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);

                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                payload = PayloadDecoder.DecodeSafe(97L, resourceStream);
            }
        }

        public ResourceStrings()
        {
        }

        /// <summary>
        /// Uses the same length prefix as CopyPrefixedBlock; the length counts bytes, so 6 bytes
        /// yield a three-character UTF-16 string.
        /// </summary>
        internal static string ReadInternedString(int offset)
        {
            int length = 0;

            if ((payload[offset] & 128) == 0)
            {
                length = payload[offset];
                offset++;
            }
            else if ((payload[offset] & 64) == 0)
            {
                length = (payload[offset] & -129) << 8;
                length |= payload[offset + 1];
                offset += 2;
            }
            else
            {
                length = (payload[offset] & -193) << 24;
                length |= payload[offset + 1] << 16;
                length |= payload[offset + 2] << 8;
                length |= payload[offset + 3];
                offset += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            string text = System.Text.Encoding.Unicode.GetString(payload, offset, length);
            // Interning makes equal strings read from different offsets share one instance.
            return string.Intern(text);
        }
    }
}
