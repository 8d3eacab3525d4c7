using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draritix.Data.Kdbx;

/// <summary>
/// A Group element of a KeePass document: a folder of entries and groups.
/// </summary>
[Serializable]
public class Group
{
    /// <summary>
    /// Identifier (Base64) of the group.
    /// </summary>
    [XmlElement("UUID")]
    public string UUID { get; set; }

    /// <summary>
    /// Name of the group.
    /// </summary>
    [XmlElement("Name")]
    public string Name { get; set; }

    /// <summary>
    /// Notes on the group.
    /// </summary>
    [XmlElement("Notes")]
    public string Notes { get; set; }

    /// <summary>
    /// Number of the icon of the group.
    /// </summary>
    [XmlElement("IconID")]
    public int IconID { get; set; }

    /// <summary>
    /// Times of the group.
    /// </summary>
    [XmlElement("Times")]
    public Times Times { get; set; }

    /// <summary>
    /// Whether the group is shown expanded.
    /// </summary>
    [XmlElement("IsExpanded")]
    public KdbxBoolean IsExpanded { get; set; } = KdbxBoolean.True;

    /// <summary>
    /// The entries of the group.
    /// </summary>
    [XmlElement("Entry")]
    public List<Entry> Entries { get; set; } = new List<Entry>();

    /// <summary>
    /// The groups within the group.
    /// </summary>
    [XmlElement("Group")]
    public List<Group> Groups { get; set; } = new List<Group>();
}
