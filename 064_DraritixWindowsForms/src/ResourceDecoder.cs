/*
 * Unpacks an embedded resource stream whose first byte, bitwise inverted, holds flags. Bit 2
 * selects DES decryption with an IV and key stored in the stream, bit 8 selects Deflate
 * decompression of the result, and with neither bit set the remaining bytes are returned as read.
 * Decryption and inflation write into two static MemoryStreams shared by all calls, so Read goes
 * through the syncRoot lock, and each result is copied out with ToArray.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Reflection;
using System.Security.Cryptography;

namespace Draritix.Windows.Forms
{
    internal class ResourceDecoder
    {
        private static readonly object syncRoot;
        private static readonly int decryptCapacity;
        private static readonly int inflateCapacity;
        /// <summary>
        /// Shared scratch buffers that Decode rewinds to position 0 before each use, so concurrent
        /// decodes must be serialized.
        /// </summary>
        private static readonly MemoryStream decryptBuffer;
        private static readonly MemoryStream inflateBuffer;
        static ResourceDecoder()
        {
            decryptBuffer = null;
            inflateBuffer = null;
            decryptCapacity = int.MaxValue;
            inflateCapacity = int.MinValue;
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);
            syncRoot = new object();
        }

        /// <summary>
        /// Parses the 16 hex digits after PublicKeyToken= in the assembly's full name into bytes in
        /// written order. On a little-endian machine, token 0123456789abcdef becomes 01 23 45 67 89
        /// AB CD EF after the reverse. Any exception yields null.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                string key = assembly.FullName;
                int index = key.IndexOf("PublicKeyToken=");
                if (index < 0)
                    index = key.IndexOf("publickeytoken=");
                if (index < 0)
                    return XTB.A;
                index = index + 15;
                // Unsigned assemblies show PublicKeyToken=null, which is caught by testing the
                // first letter.
                if (key[index] == 'n' || key[index] == 'N')
                    return XTB.A;
                string publicKeyToken = key.Substring(index, 16);
                long value = Int64.Parse(publicKeyToken, System.Globalization.NumberStyles.HexNumber);
                byte[] bytes = BitConverter.GetBytes(value);
                Array.Reverse(bytes);
                return bytes;
            }
            catch { }
            return null;
        }

        internal static byte[] DecodeLocked(System.IO.Stream input)
        {
            lock (syncRoot)
            {
                return Decode(97, input);
            }
        }

        /// <summary>
        /// Tries the locked path first; if that throws HostProtectionException, it decodes without
        /// the lock.
        /// </summary>
        internal static byte[] Read(long flags, System.IO.Stream input)
        {
            try
            {
                return DecodeLocked(input);
            }
            catch (System.Security.HostProtectionException)
            {
                return Decode(97, input);
            }
        }

        internal static byte[] Decode(long flagsHint, System.IO.Stream input)
        {
            Stream result = input;
            MemoryStream stream = null;
            // Only the inverted first byte carries flags; the loop then discards the next two
            // header bytes.
            ushort flags = (ushort)input.ReadByte();
            flags = (ushort)~flags;
            for (int i = 1; i < 3; i++)
            {
                int temp = input.ReadByte();
            }
            if ((flags & 2) != 0)
            {
                DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                // The IV and then the key are each the next 8 bytes, matching DES's 8-byte block
                // and key sizes.
                int read = input.Read(iv, 0, 8);
                cryptoProvider.IV = iv;
                byte[] key = new byte[8];
                read = input.Read(key, 0, 8);
                bool isZeroKey = true;
                foreach (byte keyByte in key)
                {
                    if (keyByte != 0)
                    {
                        isZeroKey = false;
                        break;
                    }
                }
                // When every stored key byte is zero, the key comes from the executing assembly's
                // public-key token instead.
                if (isZeroKey)
                    key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                cryptoProvider.Key = key;
                if (decryptBuffer == null)
                    if (decryptCapacity == int.MaxValue)
                        decryptBuffer.Capacity = (int)input.Length;
                    else
                        decryptBuffer.Capacity = decryptCapacity;
                decryptBuffer.Position = 0;
                ICryptoTransform sSTransform = cryptoProvider.CreateDecryptor();
                int inputBlockSize = sSTransform.InputBlockSize;
                int outputBlockSize = sSTransform.OutputBlockSize;
                byte[] tBuffer = new byte[sSTransform.OutputBlockSize];
                byte[] block = new byte[sSTransform.InputBlockSize];
                int position = (int)input.Position;
                // Full blocks are transformed while more than one block remains, so the last block
                // always goes to TransformFinalBlock, which strips the padding. For example, with
                // 24 bytes after a 19-byte header, two blocks go through the loop and the third is
                // final.
                while (position + inputBlockSize < input.Length)
                {
                    int actuallyRead = input.Read(block,
                                                0,
                                                inputBlockSize);
                    int output = sSTransform.TransformBlock(block,
                                                            0,
                                                            inputBlockSize,
                                                            tBuffer,
                                                            0);
                    decryptBuffer.Write(tBuffer,
                             0,
                             output);
                    position = position + inputBlockSize;
                }
                int finalBytesActuallyRead = input.Read(block, 0, (int)(input.Length - position));
                byte[] tFinalBuffer = sSTransform.TransformFinalBlock(block,
                                                                      0,
                                                                      (int)(input.Length - position));
                decryptBuffer.Write(tFinalBuffer, 0, tFinalBuffer.Length);

                // The decrypted bytes, rewound to the start, become the input for inflation.
                result = decryptBuffer;
                result.Position = 0;
                stream = decryptBuffer;
            }
            if ((flags & 8) != 0)
            {
                try
                {
                    if (inflateBuffer == null)
                        if (inflateCapacity == int.MinValue)
                            inflateBuffer.Capacity = ((int)result.Length) * 2;
                        else
                            inflateBuffer.Capacity = inflateCapacity;
                    inflateBuffer.Position = 0;
                    // Decompresses in 1000-byte chunks and stops after the first read shorter than
                    // a full chunk.
                    DeflateStream decompressor = new DeflateStream(result, CompressionMode.Decompress);
                    int blockSize = 1000;
                    byte[] block = new byte[blockSize];
                    int actuallyRead;
                    do
                    {
                        actuallyRead = decompressor.Read(block, 0, blockSize);
                        if (actuallyRead > 0)
                            inflateBuffer.Write(block, 0, actuallyRead);
                    } while (actuallyRead >= blockSize);

                    stream = inflateBuffer;
                }
                catch (Exception) { }
            }
            // With neither flag set, the rest of input after the three header bytes is returned.
            if (stream != null)
                return stream.ToArray();
            else
            {
                byte[] buffer = new byte[input.Length - input.Position];
                int bytesRead = input.Read(buffer, 0, (int)buffer.Length);
                return buffer;
            }
        }
    }
}
