using System;
using System.Xml.Serialization;

namespace Draritix.Data.Kdbx;

/// <summary>
/// The Times element of a KeePass group or entry.
/// </summary>
[Serializable]
public class Times
{
    /// <summary>
    /// When the group or entry was made.
    /// </summary>
    [XmlElement("CreationTime")]
    public DateTime CreationTime { get; set; }

    /// <summary>
    /// When the group or entry was last changed.
    /// </summary>
    [XmlElement("LastModificationTime")]
    public DateTime LastModificationTime { get; set; }

    /// <summary>
    /// When the group or entry was last used.
    /// </summary>
    [XmlElement("LastAccessTime")]
    public DateTime LastAccessTime { get; set; }

    /// <summary>
    /// When the group or entry expires, if <see cref="Expires"/> says so.
    /// </summary>
    [XmlElement("ExpiryTime")]
    public DateTime ExpiryTime { get; set; }

    /// <summary>
    /// Whether the group or entry expires.
    /// </summary>
    [XmlElement("Expires")]
    public KdbxBoolean Expires { get; set; } = KdbxBoolean.False;

    /// <summary>
    /// Number of times the group or entry was used.
    /// </summary>
    [XmlElement("UsageCount")]
    public int UsageCount { get; set; }

    /// <summary>
    /// When the group or entry was last moved to another group.
    /// </summary>
    [XmlElement("LocationChanged")]
    public DateTime LocationChanged { get; set; }
}
