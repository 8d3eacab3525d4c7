using System;
using System.Xml.Serialization;

namespace Draritix.Data.Kdbx;

/// <summary>
/// Reference from an entry to an attachment in the binaries of the database.
/// </summary>
[Serializable]
public class EntryBinaryReference
{
    /// <summary>
    /// Identifier of the attachment in the binaries of the database.
    /// </summary>
    [XmlAttribute("Ref")]
    public string Ref { get; set; }
}
