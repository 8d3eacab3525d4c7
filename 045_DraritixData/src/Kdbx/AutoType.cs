using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draritix.Data.Kdbx;

/// <summary>
/// The AutoType element of a KeePass entry: whether and how the credentials are typed into windows.
/// </summary>
[Serializable]
public class AutoType
{
    /// <summary>
    /// Whether auto-type is enabled for the entry.
    /// </summary>
    [XmlElement("Enabled")]
    public KdbxBoolean Enabled { get; set; } = KdbxBoolean.True;

    /// <summary>
    /// Obfuscation of the typed keys; 0 for none.
    /// </summary>
    [XmlElement("DataTransferObfuscation")]
    public int DataTransferObfuscation { get; set; }

    /// <summary>
    /// Key sequence typed when a window has no sequence of its own.
    /// </summary>
    [XmlElement("DefaultSequence")]
    public string DefaultSequence { get; set; }

    /// <summary>
    /// Windows with their own key sequence.
    /// </summary>
    [XmlElement("Association")]
    public List<AutoTypeAssociation> Associations { get; set; } = new List<AutoTypeAssociation>();
}
