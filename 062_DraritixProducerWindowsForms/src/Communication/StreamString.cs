using System;
using System.IO;
using System.Text;

namespace Draritix.Producer.Windows.Forms.Communication
{
    /// <summary>
    /// The messages that the running applications exchange over a pipe: each a text in UTF-8, led by its length in bytes
    /// (four bytes, least significant first).
    /// </summary>
    public sealed class StreamString
    {
        private readonly Stream stream;

        public StreamString(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// The next message of the stream.
        /// </summary>
        public string ReadString()
        {
            byte[] lengthBytes = ReadExactly(4);
            int length = BitConverter.ToInt32(BitConverter.IsLittleEndian ? lengthBytes : Reverse(lengthBytes), 0);

            return Encoding.UTF8.GetString(ReadExactly(length));
        }

        /// <summary>
        /// Writes the message to the stream; the number of bytes written, its length included.
        /// </summary>
        public int WriteString(string message)
        {
            byte[] messageBytes = Encoding.UTF8.GetBytes(message ?? string.Empty);
            byte[] lengthBytes = BitConverter.GetBytes(messageBytes.Length);

            if (!BitConverter.IsLittleEndian)
            {
                lengthBytes = Reverse(lengthBytes);
            }

            stream.Write(lengthBytes, 0, lengthBytes.Length);
            stream.Write(messageBytes, 0, messageBytes.Length);
            stream.Flush();

            return lengthBytes.Length + messageBytes.Length;
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            int read = 0;

            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);

                if (n == 0)
                {
                    throw new EndOfStreamException(string.Format("The pipe closed after {0:N0} of the {1:N0} bytes of a message.", read, count));
                }

                read += n;
            }

            return buffer;
        }

        private static byte[] Reverse(byte[] bytes)
        {
            Array.Reverse(bytes);
            return bytes;
        }
    }
}
