using System;
using System.Xml.Serialization;

namespace Draritix.Data.Kdbx;

/// <summary>
/// The Value element of a string field of a KeePass entry; protected values are kept encrypted with the
/// inner stream of the file.
/// </summary>
[Serializable]
public class StringValue
{
    /// <summary>
    /// Whether the value is protected in the file.
    /// </summary>
    [XmlAttribute("Protected")]
    public KdbxBoolean Protected { get; set; } = KdbxBoolean.False;

    /// <summary>
    /// Whether <see cref="Protected"/> is written.
    /// </summary>
    [XmlIgnore]
    public bool ProtectedSpecified => Protected != KdbxBoolean.False;

    /// <summary>
    /// The value.
    /// </summary>
    [XmlText]
    public string Value { get; set; }
}
