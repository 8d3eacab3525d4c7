/*
 * Loads an embedded resource once, in the static constructor, into the shared Data array, then
 * serves typed values and length-prefixed byte blocks read from it by offset.
 */
using System;
using System.IO;
using System.Reflection;

namespace BRIBETRA
{
    internal class ConstantStore
    {
        internal static readonly byte[] Data;
        internal readonly int instanceValue;

        static ConstantStore()
        {
            if (Data == null)
            {
                string temp_mod = "SW52YW50aXZlLlByb2R1Y2VyLldpbmRvd3MuRm9ybXMl";
                byte[] temp_b = Convert.FromBase64String(temp_mod);
                temp_mod = System.Text.Encoding.UTF8.GetString(temp_b, 0, temp_b.Length);
                Stream temp_s = Assembly.GetExecutingAssembly().GetManifestResourceStream(temp_mod);
                // The resource stream and the value 97L go to KOD.B; its returned array becomes
                // Data for every reader below.
                Data = KOD.B(97L, temp_s);
            }
        }

        public ConstantStore()
        {
        }

        /// <summary>
        /// BitConverter reads in this machine's byte order and throws if fewer than four bytes
        /// remain after offset.
        /// </summary>
        internal static int ReadInt32(int offset)
        {
            return BitConverter.ToInt32(Data, offset);
        }

        internal static long ReadInt64(int offset)
        {
            return BitConverter.ToInt64(Data, offset);
        }

        internal static float ReadSingle(int offset)
        {
            return BitConverter.ToSingle(Data, offset);
        }

        internal static double ReadDouble(int offset)
        {
            return BitConverter.ToDouble(Data, offset);
        }

        internal static void CopyBlock(Array target, int offset)
        {
            int length = 0;
            // A clear top bit means a one-byte length of 0 to 127.
            if ((Data[offset] & 0x80) == 0)
            {
                length = Data[offset];
                offset++;
            }
            else if ((Data[offset] & 0x40) == 0)
            {
                // A 10 prefix gives a 15-bit length: bytes 0x81 0x02 yield (1 << 8) | 2 = 258,
                // skipping two bytes.
                length = (Data[offset] & 0x7F) << 8;
                length |= Data[offset + 1];
                offset += 2;
            }
            else
            {
                // An 11 prefix gives a 30-bit length over four bytes.
                length = (Data[offset] & 0x3F) << 24;
                length |= Data[offset + 1] << 16;
                length |= Data[offset + 2] << 8;
                length |= Data[offset + 3];
                offset += 4;
            }
            if (length < 1)
            {
                return;
            }
            // The length counts bytes, which are copied into the start of target.
            Buffer.BlockCopy(Data, offset, target, 0, length);
        }
    }
}
