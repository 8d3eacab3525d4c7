using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draritix.Data.Kdbx;

/// <summary>
/// The Meta element of a KeePass XML document: what program wrote it and the name and defaults of the
/// database.
/// </summary>
[Serializable]
public class KeePassFileMeta
{
    /// <summary>
    /// Program that wrote the document.
    /// </summary>
    [XmlElement("Generator")]
    public string Generator { get; set; }

    /// <summary>
    /// Name of the database.
    /// </summary>
    [XmlElement("DatabaseName")]
    public string DatabaseName { get; set; }

    /// <summary>
    /// When the name of the database was last changed.
    /// </summary>
    [XmlElement("DatabaseNameChanged")]
    public DateTime? DatabaseNameChanged { get; set; }

    /// <summary>
    /// Description of the database.
    /// </summary>
    [XmlElement("DatabaseDescription")]
    public string DatabaseDescription { get; set; }

    /// <summary>
    /// User name filled in for new entries.
    /// </summary>
    [XmlElement("DefaultUserName")]
    public string DefaultUserName { get; set; }

    /// <summary>
    /// Number of days after which the master key should be changed; -1 for never.
    /// </summary>
    [XmlElement("MasterKeyChangeRec")]
    public int MasterKeyChangeRec { get; set; } = -1;

    /// <summary>
    /// Whether the recycle bin is used.
    /// </summary>
    [XmlElement("RecycleBinEnabled")]
    public KdbxBoolean RecycleBinEnabled { get; set; } = KdbxBoolean.True;

    /// <summary>
    /// Identifier (Base64) of the group that is the recycle bin.
    /// </summary>
    [XmlElement("RecycleBinUUID")]
    public string RecycleBinUUID { get; set; }

    /// <summary>
    /// Maximum number of history items kept per entry.
    /// </summary>
    [XmlElement("HistoryMaxItems")]
    public int HistoryMaxItems { get; set; } = 10;

    /// <summary>
    /// Custom data of the database.
    /// </summary>
    [XmlArray("CustomData")]
    [XmlArrayItem("Item")]
    public List<CustomDataItem> CustomData { get; set; } = new List<CustomDataItem>();
}
