using System;
using System.Xml.Serialization;

namespace Draritix.Data.Kdbx;

/// <summary>
/// An Entry element of a KeePass group: a set of credentials with its earlier versions.
/// </summary>
[Serializable]
public class Entry : EntryHistItem
{
    /// <summary>
    /// Earlier versions of the entry.
    /// </summary>
    [XmlElement("History")]
    public EntryHistory History { get; set; }
}
