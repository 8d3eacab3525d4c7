/*
 * Lets XmlSerializer write and read back a byte array: WriteXml hands the array to a nested byte[]
 * serializer, and ReadXml unwraps the same content.
 */
namespace Draritix.Windows.Forms {
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    public sealed class SerializableByteArray : IXmlSerializable {
        private byte[] bytes;

        public SerializableByteArray() {}

        public SerializableByteArray(byte[] bytes) {
            this.bytes = bytes;
        }

        public byte[] Bytes {
            get { return bytes; }
            set { bytes = value; }
        }

        public XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(XmlReader reader) {
            XmlSerializer serializer = new XmlSerializer(typeof (byte[]));
            // Moves past the wrapper element's start tag onto the inner array element;
            // ReadEndElement then consumes the wrapper's closing tag.
            reader.Read();
            byte[] bytes = serializer.Deserialize(reader) as byte[];
            reader.ReadEndElement();
            // A null result keeps the previously held bytes.
            if (bytes == null) return;
            this.bytes = bytes;
        }

        public void WriteXml(XmlWriter writer) {
            XmlSerializer serializer = new XmlSerializer(typeof (byte[]));
            serializer.Serialize(writer, bytes);
        }
    }
}
