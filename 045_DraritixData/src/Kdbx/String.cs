using System;
using System.Xml.Serialization;

namespace Draritix.Data.Kdbx;

/// <summary>
/// A String element of a KeePass entry: a named field such as Title, UserName, Password, URL or Notes.
/// </summary>
[Serializable]
public class String
{
    /// <summary>
    /// Name of the field.
    /// </summary>
    [XmlElement("Key")]
    public string Key { get; set; }

    /// <summary>
    /// Value of the field.
    /// </summary>
    [XmlElement("Value")]
    public StringValue Value { get; set; }
}
