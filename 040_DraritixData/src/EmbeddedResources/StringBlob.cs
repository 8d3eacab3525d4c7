/*
 * Loads and decodes a second embedded resource the same way NumericBlob does, and reads interned
 * strings from it by offset.
 */
namespace Draritix.Data.EmbeddedResources {
	internal class StringBlob {
		internal static readonly byte[] Payload;
		static StringBlob() {
			if (Payload == null) {
				string stringFromBase64 = "SW52YW50aXZlLkRhdGEuUHJvdmlkZXJzLlRlcmFkYXRhJA==";
				byte[] convertFromBase64 = System.Convert.FromBase64String(stringFromBase64);
				stringFromBase64 = System.Text.Encoding.UTF8.GetString(convertFromBase64, 0, convertFromBase64.Length);
				System.IO.Stream manifestResource = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(stringFromBase64);
				Payload = ResourceDecoder.DecodeResource(97L, manifestResource);
			}
		}
		internal static string ReadString(int offset) {
			int length = 0;
			// Uses the same 1-, 2- or 4-byte length prefix as NumericBlob.ReadBytesInto; the
			// length counts bytes of UTF-16LE text, so 10 means five characters, and a zero length
			// gives string.Empty.
			if ((Payload[offset] & 0x80) == 0) {
				length = Payload[offset];
				offset++;
			} else if ((Payload[offset] & 0x40) == 0) {
				length = (Payload[offset] & -129) << 8;
				length |= Payload[offset + 1];
				offset += 2;
			} else {
				length = (Payload[offset] & -193) << 24;
				length |= Payload[offset + 1] << 16;
				length |= Payload[offset + 2] << 8;
				length |= Payload[offset + 3];
				offset += 4;
			}
			if (length < 1) {
				return string.Empty;
			}
			string text = System.Text.Encoding.Unicode.GetString(Payload, offset, length);
			return string.Intern(text);
		}
	}
}
