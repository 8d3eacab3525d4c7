/*
 * Turns an embedded resource stream into plain bytes, with a header byte choosing optional DES
 * decryption and then optional Deflate decompression. Both steps write into two static
 * MemoryStreams shared by every call, so DecodeLocked runs decoding under SyncRoot. DecodeResource
 * decodes without the lock only when taking it raises HostProtectionException. When the key stored
 * in the header is all zero, the DES key comes from the executing assembly's public key token.
 */
using System.IO.Compression;
using System.Security.Cryptography;
using System.IO;

namespace Draritix.Data.EmbeddedResources {
	internal class ResourceDecoder {
		private static readonly object SyncRoot;
		private static readonly MemoryStream DecryptedBuffer;
		private static readonly MemoryStream InflatedBuffer;
		static ResourceDecoder() {
			DecryptedBuffer = new MemoryStream(0);
			InflatedBuffer = new MemoryStream(0);
			SyncRoot = new object();
		}

		/// <summary>
		/// Reads the 16 hex digits after PublicKeyToken= in the assembly's full name and returns
		/// them as eight bytes, reversed from BitConverter's order; a missing or null token gives
		/// DefaultByteArray.Value, and any failure while parsing gives null.
		/// </summary>
		private static byte[] GetPublicKeyToken(System.Reflection.Assembly assembly) {
			try {
				string fullName = assembly.FullName;
				int index = fullName.IndexOf("PublicKeyToken=");
				if (index < 0) {
					index = fullName.IndexOf("publickeytoken=");
				}
				if (index < 0) {
					return DefaultByteArray.Value;
				}
				index += 15;
				if (fullName[index] == 'n' || fullName[index] == 'N') {
					return DefaultByteArray.Value;
				}
				string tokenText = fullName.Substring(index, 16);
				long token = long.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);
				byte[] bytes = System.BitConverter.GetBytes(token);
				System.Array.Reverse(bytes);
				return bytes;
			} catch {
			}
			return null;
		}

		internal static byte[] DecodeLocked(Stream input) {
			byte[] result;
			lock (SyncRoot) {
				result = DecodeStream(97L, input);
			}
			return result;
		}

		internal static byte[] DecodeResource(long resourceKey, Stream input) {
			try {
				return DecodeLocked(input);
			} catch (System.Security.HostProtectionException) {
				return DecodeStream(97L, input);
			}
		}

		internal static byte[] DecodeStream(long resourceKey, Stream input) {
			Stream source = input;
			MemoryStream result = DefaultMemoryStream.Value;
			// Skips the first three header bytes; the fourth holds the flags stored inverted, so a
			// stored 0xF5 becomes 0x0A and turns on both decryption (bit 2) and inflation (bit 8).
			for (int i = 1; i < 4; i++) {
				input.ReadByte();
			}
			ushort flags = (ushort)input.ReadByte();
			flags = (ushort)~flags;
			if ((flags & 2) != 0) {
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();
				byte[] iv = ByteArrayFactory.Create(8);
				input.Read(iv, 0, 8);
				des.IV = iv;
				byte[] key = ByteArrayFactory.Create(8);
				input.Read(key, 0, 8);
				bool keyIsEmpty = true;
				for (int j = 0; j < (int)ArrayLength.Of(key); j++) {
					if (key[j] != 0) {
						keyIsEmpty = false;
						break;
					}
				}
				if (keyIsEmpty) {
					key = GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());
				}
				des.Key = key;
				DecryptedBuffer.Position = 0L;
				ICryptoTransform decryptor = des.CreateDecryptor();
				int blockSize = decryptor.InputBlockSize;
				byte[] outputBlock = ByteArrayFactory.Create(decryptor.OutputBlockSize);
				byte[] inputBlock = ByteArrayFactory.Create(decryptor.InputBlockSize);
				int position = (int)input.Position;
				// Feeds whole blocks while more than one block's worth is left, then hands the
				// rest to TransformFinalBlock, which strips the padding.
				while (position + blockSize < input.Length) {
					input.Read(inputBlock, 0, blockSize);
					int written = decryptor.TransformBlock(inputBlock, 0, blockSize, outputBlock, 0);
					DecryptedBuffer.Write(outputBlock, 0, written);
					position += blockSize;
				}
				input.Read(inputBlock, 0, (int)(input.Length - position));
				byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(input.Length - position));
				DecryptedBuffer.Write(finalBlock, 0, (int)ArrayLength.Of(finalBlock));
				source = DecryptedBuffer;
				source.Position = 0L;
				result = DecryptedBuffer;
			}
			// Inflates from the decrypted buffer if decryption ran, otherwise straight from input;
			// reading stops at the first chunk shorter than 1000 bytes.
			if ((flags & 8) != 0) {
				InflatedBuffer.Position = 0L;
				DeflateStream inflater = new DeflateStream(source, CompressionMode.Decompress);
				int chunkSize = 1000;
				byte[] chunk = ByteArrayFactory.Create(chunkSize);
				int read;
				do {
					read = inflater.Read(chunk, 0, chunkSize);
					if (read > 0) {
						InflatedBuffer.Write(chunk, 0, read);
					}
				}
				while (read >= chunkSize);
				result = InflatedBuffer;
			}
			// When result is still null after both steps, whatever is left of input after the
			// header is returned as is.
			if (result != null) {
				return result.ToArray();
			}
			byte[] remaining = ByteArrayFactory.Create((int)checked(input.Length - input.Position));
			input.Read(remaining, 0, (int)ArrayLength.Of(remaining));
			return remaining;
		}
	}
}
