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
    /// Hash (Base64) of the header of the file, as written by KDBX 3.1.
    /// </summary>
    [XmlElement("HeaderHash")]
    public string HeaderHash { get; set; }

    /// <summary>
    /// When the default user name was last changed.
    /// </summary>
    [XmlElement("DefaultUserNameChanged")]
    public DateTime? DefaultUserNameChanged { get; set; }

    /// <summary>
    /// Number of days history items are kept.
    /// </summary>
    [XmlElement("MaintenanceHistoryDays")]
    public int MaintenanceHistoryDays { get; set; } = 365;

    /// <summary>
    /// Color of the database, such as '#FF0000'.
    /// </summary>
    [XmlElement("Color")]
    public string Color { get; set; }

    /// <summary>
    /// When the master key was last changed.
    /// </summary>
    [XmlElement("MasterKeyChanged")]
    public DateTime? MasterKeyChanged { get; set; }

    /// <summary>
    /// Number of days after which the master key must be changed; -1 for never.
    /// </summary>
    [XmlElement("MasterKeyChangeForce")]
    public int MasterKeyChangeForce { get; set; } = -1;

    /// <summary>
    /// Which standard fields are protected in memory.
    /// </summary>
    [XmlElement("MemoryProtection")]
    public MemoryProtection MemoryProtection { get; set; }

    /// <summary>
    /// Whether the recycle bin is used; null when not specified.
    /// </summary>
    [XmlIgnore]
    public bool? RecycleBinEnabledBoolean => RecycleBinEnabled.ToBoolean();

    /// <summary>
    /// When the recycle bin was last changed.
    /// </summary>
    [XmlElement("RecycleBinChanged")]
    public DateTime? RecycleBinChanged { get; set; }

    /// <summary>
    /// Identifier (Base64) of the group with the entry templates.
    /// </summary>
    [XmlElement("EntryTemplatesGroup")]
    public string EntryTemplatesGroup { get; set; }

    /// <summary>
    /// When the group with the entry templates was last changed.
    /// </summary>
    [XmlElement("EntryTemplatesGroupChanged")]
    public DateTime? EntryTemplatesGroupChanged { get; set; }

    /// <summary>
    /// Maximum size in bytes of the history per entry; -1 for no limit.
    /// </summary>
    [XmlElement("HistoryMaxSize")]
    public int HistoryMaxSize { get; set; } = -1;

    /// <summary>
    /// Identifier (Base64) of the group last selected.
    /// </summary>
    [XmlElement("LastSelectedGroup")]
    public string LastSelectedGroup { get; set; }

    /// <summary>
    /// Identifier (Base64) of the group last at the top of the view.
    /// </summary>
    [XmlElement("LastTopVisibleGroup")]
    public string LastTopVisibleGroup { get; set; }

    /// <summary>
    /// The attachments of the entries; in KDBX 4 files taken from the inner header.
    /// </summary>
    [XmlArray("Binaries")]
    [XmlArrayItem("Binary")]
    public List<Binary> Binaries { get; set; } = new List<Binary>();

    /// <summary>
    /// An attachment, referred to by its identifier from the entries.
    /// </summary>
    [Serializable]
    public class Binary
    {
        /// <summary>
        /// Identifier, as referred to by the entries.
        /// </summary>
        [XmlAttribute("ID")]
        public string ID { get; set; }

        /// <summary>
        /// Whether the value is compressed with gzip.
        /// </summary>
        [XmlAttribute("Compressed")]
        public KdbxBoolean Compressed { get; set; } = KdbxBoolean.False;

        /// <summary>
        /// Whether the value is compressed with gzip; null when not specified.
        /// </summary>
        [XmlIgnore]
        public bool? CompressedBoolean => Compressed.ToBoolean();

        /// <summary>
        /// Contents (Base64) as stored.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>
    /// Custom data of the database.
    /// </summary>
    [XmlArray("CustomData")]
    [XmlArrayItem("Item")]
    public List<CustomDataItem> CustomData { get; set; } = new List<CustomDataItem>();
}
