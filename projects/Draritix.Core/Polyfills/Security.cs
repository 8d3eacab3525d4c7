// net48 polyfills: SslClientAuthenticationOptions (.NET Core 2.1), the options of a TLS client handshake that HttpHelper
// builds, and AesGcm (.NET Core 3.0), AES in Galois/Counter mode, here on BouncyCastle's GCM cipher.
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;

namespace System.Net.Security
{
    /// <summary>
    /// The options of a TLS client handshake; on .NET Framework the stream takes the callback when it is made.
    /// </summary>
    internal sealed class SslClientAuthenticationOptions
    {
        /// <summary>The name of the server.</summary>
        public string TargetHost { get; set; }

        /// <summary>Checks the server's certificate.</summary>
        public RemoteCertificateValidationCallback RemoteCertificateValidationCallback { get; set; }
    }
}

namespace System.Security.Cryptography
{
    /// <summary>
    /// AES in Galois/Counter mode with a fixed tag size.
    /// </summary>
    internal sealed class AesGcm : IDisposable
    {
        private readonly byte[] key;
        private readonly int tagSizeInBytes;

        /// <summary>A cipher for the key (16, 24 or 32 bytes) giving tags of the size.</summary>
        public AesGcm(byte[] key, int tagSizeInBytes)
        {
            this.key = (byte[])key.Clone();
            this.tagSizeInBytes = tagSizeInBytes;
        }

        /// <summary>Encrypts the plain text into the cipher text (of the same length) and writes the tag.</summary>
        public void Encrypt(ReadOnlySpan<byte> nonce, ReadOnlySpan<byte> plaintext, Span<byte> ciphertext, Span<byte> tag)
        {
            byte[] output = Run(true, nonce, plaintext.ToArray());
            output.AsSpan(0, plaintext.Length).CopyTo(ciphertext);
            output.AsSpan(plaintext.Length, tagSizeInBytes).CopyTo(tag);
        }

        /// <summary>Checks the tag and decrypts the cipher text into the plain text (of the same length).</summary>
        /// <exception cref="CryptographicException">When the tag does not match.</exception>
        public void Decrypt(ReadOnlySpan<byte> nonce, ReadOnlySpan<byte> ciphertext, ReadOnlySpan<byte> tag, Span<byte> plaintext)
        {
            byte[] input = new byte[ciphertext.Length + tag.Length];
            ciphertext.CopyTo(input);
            tag.CopyTo(input.AsSpan(ciphertext.Length));

            try
            {
                Run(false, nonce, input).AsSpan(0, ciphertext.Length).CopyTo(plaintext);
            }
            catch (Org.BouncyCastle.Crypto.InvalidCipherTextException exception)
            {
                throw new CryptographicException("The computed authentication tag did not match the input authentication tag.", exception);
            }
        }

        private byte[] Run(bool encrypt, ReadOnlySpan<byte> nonce, byte[] input)
        {
            var cipher = new GcmBlockCipher(new AesEngine());
            cipher.Init(encrypt, new AeadParameters(new KeyParameter(key), tagSizeInBytes * 8, nonce.ToArray()));

            byte[] output = new byte[cipher.GetOutputSize(input.Length)];
            int length = cipher.ProcessBytes(input, 0, input.Length, output, 0);
            cipher.DoFinal(output, length);

            return output;
        }

        /// <inheritdoc />
        public void Dispose() => Array.Clear(key, 0, key.Length);
    }
}
