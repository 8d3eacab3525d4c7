using System.Xml;
using System.Xml.Serialization;

namespace Draritix.Basics;

/// <summary>
/// Utility to serialize a byte array to a string.
/// </summary>
public sealed class SerializableByteArray :
    IXmlSerializable
{
    private byte[] bytes;

    /// <summary>
    /// Constructor.
    /// </summary>
    public SerializableByteArray()
    {
    }

    /// <summary>
    /// Constructor from the given bytes.
    /// </summary>
    /// <param name="bytes">Bytes to initialize the serialized array with.</param>
    public SerializableByteArray(byte[] bytes)
    {
        Bytes = bytes;
    }

    /// <summary>
    /// Gets or sets the bytes.
    /// </summary>
    public byte[] Bytes
    {
        get => bytes;
        set => bytes = value;
    }

    /// <summary>
    /// Gets the schemas.
    /// </summary>
    /// <returns>The XmlSchema.</returns>
    public System.Xml.Schema.XmlSchema? GetSchema()
    {
        return null;
    }

    /// <summary>
    /// Reads the XML from the given xmlReader.
    /// </summary>
    /// <param name="xmlReader">Reader for deserialization.</param>
    public void ReadXml(XmlReader xmlReader)
    {
        XmlSerializer bytesSerializer = XmlSerializerUtility.GetSerializer(typeof(byte[]));

        // Moves past the wrapper element's start tag so the serializer sees the inner byte-array
        // element.
        xmlReader.Read();

        byte[] bytesFromXml = bytesSerializer.Deserialize(xmlReader) as byte[];

        xmlReader.ReadEndElement();

        // A null result keeps any previously set bytes instead of clearing them.
        if (bytesFromXml != null)
            Bytes = bytesFromXml;
    }

    /// <summary>
    /// Writes the XML to the given writer.
    /// </summary>
    /// <param name="writer">Writer for serialization.</param>
    public void WriteXml(XmlWriter writer)
    {
        XmlSerializer bytesSerializer = XmlSerializerUtility.GetSerializer(typeof(byte[]));
        // XmlSerializer writes a byte[] as base64 text inside its own element, which ReadXml
        // expects.
        bytesSerializer.Serialize(writer, Bytes);
    }
}
