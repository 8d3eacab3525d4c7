/*
 * One key/value string pair, written by XmlSerializer as the attributes Key and Value.
 */
using System.Xml;
using System.Xml.Serialization;

using Draritix.Basics;

namespace Draritix.Data.Kdbx;

public class CustomDataItem
{
    private string key;

    private string value;

    [XmlAttribute(AttributeName = "Key")]
    public string Key
    {
        get
        {
            return key;
        }
        set
        {
            key = value;
        }
    }

    [XmlAttribute(AttributeName = "Value")]
    public string Value
    {
        get
        {
            return this.value;
        }
        set
        {
            // Without this., the setter would assign the parameter to itself and the field would
            // stay unchanged.
            this.value = value;
        }
    }
}
