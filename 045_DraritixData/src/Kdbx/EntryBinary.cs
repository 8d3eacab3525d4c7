using System;
using System.Xml.Serialization;

namespace Draritix.Data.Kdbx;

/// <summary>
/// An attachment of an entry: its file name and a reference to the attachment in the binaries of the database.
/// </summary>
[Serializable]
public class EntryBinary
{
    /// <summary>
    /// File name of the attachment.
    /// </summary>
    [XmlElement("Key")]
    public string Key { get; set; }

    /// <summary>
    /// Reference to the attachment.
    /// </summary>
    [XmlElement("Value")]
    public EntryBinaryReference Value { get; set; }
}
