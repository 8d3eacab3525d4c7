/*
 * Loads one table of packed strings on first use, from an embedded resource passed through
 * ResourceDecoder.Read, and returns entries by byte offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;

namespace Draritix.Windows.Forms
{
    internal class PackedStrings
    {
        internal static readonly byte[] data;
        static PackedStrings()
        {
            if (data == null)
            {
                // The Base64 literal, decoded as UTF-8, gives the manifest resource name.
                string res = "SW52YW50aXZlLldpbmRvd3MuRm9ybXMk";
                byte[] tmp = Convert.FromBase64String(res);
                res = Encoding.UTF8.GetString(tmp, 0, tmp.Length);
                System.IO.Stream sm = Assembly.GetExecutingAssembly().GetManifestResourceStream(res);
                data = ResourceDecoder.Read(97, sm);
            }
        }

        /// <summary>
        /// Each entry is a big-endian length prefix followed by that many bytes of UTF-16LE text. A
        /// clear top bit means a one-byte prefix, bits 10 mean two bytes and bits 11 mean four; for
        /// example, 0x81 0x04 gives 260 bytes, or 130 characters. A zero length returns an empty
        /// string, and results are interned.
        /// </summary>
        internal static string Get(int offset)
        {
            int length = 0;
            if ((data[offset] & 0x80) == 0)
            {
                length = data[offset];
                offset++;
            }
            else if ((data[offset] & 0x40) == 0)
            {
                length = (data[offset] & (~0x80)) << 8;
                length = length | data[offset + 1];
                offset = offset + 2;
            }
            else
            {
                length = (data[offset] & (~0xc0)) << 24;
                length = length | (data[offset + 1] << 16);
                length = length | (data[offset + 2] << 8);
                length = length | data[offset + 3];
                offset = offset + 4;
            }

            if (length < 1)
                return string.Empty;

            string res = Encoding.Unicode.GetString(data, offset, length);

            return string.Intern(res);
        }
    }
}
