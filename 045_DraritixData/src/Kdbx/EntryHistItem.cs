using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draritix.Data.Kdbx;

/// <summary>
/// An earlier version of a KeePass entry, as kept in its History element.
/// </summary>
[Serializable]
public class EntryHistItem
{
    /// <summary>
    /// Identifier (Base64) of the entry.
    /// </summary>
    [XmlElement("UUID")]
    public string UUID { get; set; }

    /// <summary>
    /// Number of the icon of the entry.
    /// </summary>
    [XmlElement("IconID")]
    public int IconID { get; set; }

    /// <summary>
    /// Foreground colour of the entry.
    /// </summary>
    [XmlElement("ForegroundColor")]
    public string ForegroundColor { get; set; }

    /// <summary>
    /// Background colour of the entry.
    /// </summary>
    [XmlElement("BackgroundColor")]
    public string BackgroundColor { get; set; }

    /// <summary>
    /// URL that overrides how the URL of the entry is opened.
    /// </summary>
    [XmlElement("OverrideURL")]
    public string OverrideURL { get; set; }

    /// <summary>
    /// Tags of the entry.
    /// </summary>
    [XmlElement("Tags")]
    public string Tags { get; set; }

    /// <summary>
    /// Times of the entry.
    /// </summary>
    [XmlElement("Times")]
    public Times Times { get; set; }

    /// <summary>
    /// The named fields of the entry.
    /// </summary>
    [XmlElement("String")]
    public List<String> Strings { get; set; } = new List<String>();

    /// <summary>
    /// Auto-type settings of the entry.
    /// </summary>
    [XmlElement("AutoType")]
    public AutoType AutoType { get; set; }

    /// <summary>
    /// The attachments of the entry.
    /// </summary>
    [XmlElement("Binary")]
    public List<EntryBinary> Binaries { get; set; } = new List<EntryBinary>();
}
