/*
 * Loads one embedded manifest resource once, in the static constructor, decodes it through
 * ResourceDecoder.DecodeResource and keeps the bytes in Payload. The static readers then take
 * numbers or length-prefixed byte runs from it at offsets the caller gives, with numbers read by
 * BitConverter in the machine's byte order.
 */
namespace Draritix.Data.EmbeddedResources {
	internal class NumericBlob {
		internal static readonly byte[] Payload;
		static NumericBlob() {
			if (Payload == null) {
				string stringFromBase64 = "SW52YW50aXZlLkRhdGEuUHJvdmlkZXJzLlRlcmFkYXRhJQ==";
				byte[] convertFromBase64 = System.Convert.FromBase64String(stringFromBase64);
				stringFromBase64 = System.Text.Encoding.UTF8.GetString(convertFromBase64, 0, convertFromBase64.Length);
				System.IO.Stream manifestResource = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(stringFromBase64);
				Payload = ResourceDecoder.DecodeResource(97L, manifestResource);
			}
		}
		internal readonly int ResourceKey;
		internal static int ReadInt32(int offset) {
			return System.BitConverter.ToInt32(Payload, offset);
		}

		internal static long ReadInt64(int offset) {
			return System.BitConverter.ToInt64(Payload, offset);
		}

		internal static float ReadSingle(int offset) {
			return System.BitConverter.ToSingle(Payload, offset);
		}

		internal static double ReadDouble(int offset) {
			return System.BitConverter.ToDouble(Payload, offset);
		}

		internal static void ReadBytesInto(System.Array destination, int offset) {
			int length = 0;
			// Length prefix: a first byte below 0x80 is the length itself; top bits 10 give a
			// two-byte big-endian length with bit 7 cleared, so 0x81 0x05 means 261; top bits 11
			// give a four-byte length with the top two bits cleared.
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
				return;
			}
			// Copies length bytes, not elements, to the start of destination; a zero length leaves
			// destination as it was.
			System.Buffer.BlockCopy(Payload, offset, destination, 0, length);
		}
	}
}
