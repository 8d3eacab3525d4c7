/*
 * Turns a resource stream into plain bytes according to a three-byte header. The first byte,
 * bit-inverted, holds flags that choose DES decryption, Deflate decompression, both or neither.
 * Decode takes a lock around DecodeCore because both steps write into two static MemoryStreams
 * shared by every call. The two-argument Decode runs DecodeCore without the lock when that call
 * throws HostProtectionException. The DES key comes from the stream, or from the executing
 * assembly's public key token when the stored key bytes are all zero.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Security.Cryptography;
using System.Reflection;
using System.Globalization;
using System.Threading;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Data access.
    /// </summary>
    internal class ResourceDecoder
    {
        /// <summary>
        /// Synchronized lock object
        /// </summary>
        private static readonly Object syncRoot;
        
        /// <summary>
        /// Capacity of the decryption buffer
        /// </summary>
        private static readonly Int32 decryptedCapacity;
        
        /// <summary>
        /// Capacity of the decompression buffer
        /// </summary>
        private static readonly Int32 decompressedCapacity;
        
        /// <summary>
        /// Decryption buffer
        /// </summary>
        private static readonly MemoryStream decryptedStream;
        
        /// <summary>
        /// Decompression buffer
        /// </summary>
        private static readonly MemoryStream decompressedStream;

        /// <summary>
        /// Signature
        /// </summary>
        private static readonly Byte signature;

        /// <summary>
        /// Constructor
        /// </summary>
        static ResourceDecoder()
        {
            decryptedCapacity = Int32.MaxValue;
            decompressedCapacity = Int32.MinValue;
            // These buffers are created once and reused by each DecodeCore call, which rewinds
            // them instead of allocating new ones.
            decryptedStream = new MemoryStream(0);
            decompressedStream = new MemoryStream(0);
            syncRoot = new Object();
        }

        /// <summary>
        /// Retrieve assembly name.
        /// </summary>
        /// <param name="an">Assembly</param>
        /// <returns>String</returns>
        private static String GetAssemblySimpleName(Assembly an)
        {
            // Returns the text before the first comma of the full name, or the whole name when
            // there is no comma.
            String fullName = an.FullName;
            Int32 i = fullName.IndexOf(',');

            if (i >= 0)
                fullName = fullName.Substring(0, i);

            return fullName;
        }

        /// <summary>
        /// Retrieve the public key token of an assembly.
        /// </summary>
        /// <param name="an">Assembly</param>
        /// <returns>Public key token</returns>
        private static Byte[] GetPublicKeyToken(Assembly an)
        {
            try
            {
                String fullName = an.FullName;
                Int32 i = fullName.IndexOf("PublicKeyToken=");
                if (i < 0)
                {
                    i = fullName.IndexOf("publickeytoken=");
                }
                if (i < 0)
                    return null;

                // Skips the 15 characters of the matched key name to reach the token value. A
                // value starting with n is taken as "null" and gives no token.
                i += 15;
                if (fullName[i] == 'n' || fullName[i] == 'N')
                    return null;

                // The 16 hex digits are parsed into one Int64. Any failure, such as a name that is
                // too short or non-hex text, falls into the catch and returns null.
                String x = fullName.Substring(i, 16);
                Int64 y = Int64.Parse(x, NumberStyles.HexNumber);

                Byte[] value = BitConverter.GetBytes(y);

                // On little-endian machines BitConverter puts the low byte first, so reversing
                // restores the written order: "0123456789abcdef" becomes 01 23 45 67 89 AB CD EF.
                Array.Reverse(value);

                return value;
            }
            catch
            {
                return null;
            }
        }
        
        /// <summary>
        /// Uncompress compressed data.
        /// </summary>
        /// <param name="p0">Source</param>
        /// <returns>Data</returns>
        internal static Byte[] Decode(Stream p0)
        {
            // Serializes callers, because DecodeCore writes into the shared static streams.
            Monitor.Enter(syncRoot);
            
            try
            {
                return DecodeCore(97L, p0);
            }
            finally
            {
                Monitor.Exit(syncRoot);
            }
        }

        /// <summary>
        /// Uncompress compressed data.
        /// </summary>
        /// <param name="fj">?</param>
        /// <param name="p0">Source</param>
        /// <returns>Data</returns>
        internal static Byte[] Decode(Int64 fj, Stream p0)
        {
            try
            {
                return Decode(p0);
            }
            catch (HostProtectionException)
            {
                // Runs the same decoding without the lock.
                return DecodeCore(97L, p0);
            }
        }

        /// <summary>
        /// Uncompress compressed data after Unzip.
        /// </summary>
        /// <param name="fj">?</param>
        /// <param name="p0">Source</param>
        /// <returns>Data</returns>
        internal static Byte[] DecodeCore(Int64 fj, Stream p0)
        {
            Stream source = p0;
            MemoryStream destination = null;

            // ReadByte returns an int, so the cast and the inversion keep the flags in the low
            // bits. A first byte of 0xF5 inverts to 0x0A, which sets both 0x02 (decrypt) and 0x08
            // (decompress). At end of stream ReadByte gives -1, which inverts to 0 and selects
            // neither step.
            UInt16 signature = (UInt16)p0.ReadByte();
            signature = (UInt16)(~signature);

            // The other two header bytes are read and discarded.
            for (Int32 i = 1; i < 3; ++i)
            {
                p0.ReadByte();
            }

            if ((signature & 0x0002) != 0)
            {
                DESCryptoServiceProvider symmetricAlgorithm = new DESCryptoServiceProvider();
                Byte[] initializationValue = new Byte[8];

                // The header is followed by an 8-byte IV and then an 8-byte key, matching the DES
                // block and key sizes.
                p0.Read(initializationValue, 0, 8);

                symmetricAlgorithm.IV = initializationValue;

                Byte[] tag = new Byte[8];
                p0.Read(tag, 0, 8);
                Boolean nul = true;

                foreach(Byte j in tag)
                {
                    if (j != 0)
                    {
                        nul = false;
                        break;
                    }
                }

                // If the key bytes in the stream are all zero, the executing assembly's public key
                // token is used as the key.
                if (nul)
                    tag = GetPublicKeyToken(Assembly.GetExecutingAssembly());

                symmetricAlgorithm.Key = tag;

                if (decryptedStream == null)
                {
                    if (decryptedCapacity == Int32.MaxValue)
                        decryptedStream.Capacity = (Int32)p0.Length;
                    else
                        decryptedStream.Capacity = decryptedCapacity;
                }

                // Rewinds the shared buffer so this call's output starts at offset zero.
                decryptedStream.Position = 0L;

                ICryptoTransform transform = symmetricAlgorithm.CreateDecryptor();
                Int32 blockSize = transform.InputBlockSize;
                Int32 value = transform.OutputBlockSize;

                Byte[] outputBuffer = new Byte[transform.OutputBlockSize];
                Byte[] inputBuffer = new Byte[transform.InputBlockSize];

                Int32 position = (Int32)p0.Position;

                // Whole blocks go through TransformBlock while more than one block remains, which
                // leaves the last block for TransformFinalBlock to remove the padding. For
                // example, data starting at position 19 in a 59-byte stream runs four blocks up to
                // position 51, then passes the final 8 bytes.
                while (position + blockSize < p0.Length)
                {
                    Int32 inputRead = p0.Read(inputBuffer, 0, blockSize);
                    Int32 outputLength = transform.TransformBlock(inputBuffer, 0, blockSize, outputBuffer, 0);

                    decryptedStream.Write(outputBuffer, 0, outputLength);
                    position += blockSize;
                }

                Int32 finalInputRead = p0.Read(inputBuffer, 0, (Int32)(p0.Length - position));
                Byte[] finalOutputBuffer = transform.TransformFinalBlock(inputBuffer, 0, (Int32)(p0.Length - position));
                decryptedStream.Write(finalOutputBuffer, 0, finalOutputBuffer.Length);

                // The decrypted bytes, read from the start, become the input to decompression.
                // Without the decompress flag they are the result.
                source = decryptedStream;
                source.Position = 0L;

                destination = decryptedStream;
            }

            // A failure while inflating is swallowed and leaves destination as it was: the
            // decrypted buffer, or null when no decryption ran.
            if ((signature & 0x0008) != 0)
            {
                try
                {
                    if (decompressedStream == null)
                    {
                        if (decompressedCapacity == Int32.MinValue)
                            decompressedStream.Capacity = (Int32)source.Length * 2;
                        else
                            decompressedStream.Capacity = decompressedCapacity;
                    }

                    decompressedStream.Position = 0L;
                    // DeflateStream expects raw Deflate data, which is read here in 1000-byte
                    // chunks into the shared decompression buffer.
                    DeflateStream decompressStream = new DeflateStream(source, CompressionMode.Decompress);
                    Int32 outputLength = 1000;
                    Byte[] outputBuffer = new Byte[outputLength];
                    Int32 lengthRead;

                    do
                    {
                        lengthRead = decompressStream.Read(outputBuffer, 0, outputLength);

                        if (lengthRead > 0)
                            decompressedStream.Write(outputBuffer, 0, lengthRead);
                    }
                    while (lengthRead >= outputLength);

                    destination = decompressedStream;
                }
                catch (System.Exception)
                {
                }
            }

            // ToArray copies the whole buffer from its start, regardless of Position.
            if (destination != null)
                return destination.ToArray();

            // With neither flag set, the bytes after the header are returned as stored. The
            // checked cast throws OverflowException if more than Int32.MaxValue bytes remain.
            Byte[] data = new Byte[checked((Int32)(p0.Length - p0.Position))];
            Int32 dataRead = p0.Read(data, 0, data.Length);

            return data;
        }
    }
}
