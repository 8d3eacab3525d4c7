using System;
using System.Xml.Serialization;

namespace Draritix.Data.Kdbx;

/// <summary>
/// The MemoryProtection element of the Meta of a KeePass XML document: which standard fields of the entries are
/// protected.
/// </summary>
[Serializable]
public class MemoryProtection
{
    /// <summary>
    /// Whether titles are protected.
    /// </summary>
    [XmlElement("ProtectTitle")]
    public KdbxBoolean ProtectTitle { get; set; } = KdbxBoolean.False;

    /// <summary>
    /// Whether user names are protected.
    /// </summary>
    [XmlElement("ProtectUserName")]
    public KdbxBoolean ProtectUserName { get; set; } = KdbxBoolean.False;

    /// <summary>
    /// Whether passwords are protected.
    /// </summary>
    [XmlElement("ProtectPassword")]
    public KdbxBoolean ProtectPassword { get; set; } = KdbxBoolean.True;

    /// <summary>
    /// Whether URLs are protected.
    /// </summary>
    [XmlElement("ProtectURL")]
    public KdbxBoolean ProtectURL { get; set; } = KdbxBoolean.False;

    /// <summary>
    /// Whether notes are protected.
    /// </summary>
    [XmlElement("ProtectNotes")]
    public KdbxBoolean ProtectNotes { get; set; } = KdbxBoolean.False;

    /// <summary>
    /// Whether user names are protected; null when not specified.
    /// </summary>
    [XmlIgnore]
    public bool? ProtectUserNameBoolean => ProtectUserName.ToBoolean();

    /// <summary>
    /// Whether passwords are protected; null when not specified.
    /// </summary>
    [XmlIgnore]
    public bool? ProtectPasswordBoolean => ProtectPassword.ToBoolean();

    /// <summary>
    /// Whether URLs are protected; null when not specified.
    /// </summary>
    [XmlIgnore]
    public bool? ProtectURLBoolean => ProtectURL.ToBoolean();

    /// <summary>
    /// Whether notes are protected; null when not specified.
    /// </summary>
    [XmlIgnore]
    public bool? ProtectNotesBoolean => ProtectNotes.ToBoolean();
}
