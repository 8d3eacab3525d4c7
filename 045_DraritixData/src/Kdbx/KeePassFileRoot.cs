using System;
using System.Xml.Serialization;

namespace Draritix.Data.Kdbx;

/// <summary>
/// The Root element of a KeePass XML document: the top group, which holds all groups and entries.
/// </summary>
[Serializable]
public class KeePassFileRoot
{
    /// <summary>
    /// The top group of the database.
    /// </summary>
    [XmlElement("Group")]
    public Group Group { get; set; }
}
