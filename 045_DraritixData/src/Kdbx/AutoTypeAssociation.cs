/*
 * Pairs a window string with a keystroke sequence; both properties store and return values
 * unchanged, null included.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Draritix.Data.Kdbx;

/// <summary>
/// As an XmlSerializer root, the element has no namespace and a null instance is written as
/// xsi:nil.
/// </summary>
[Serializable]
[XmlRoot(Namespace = "", IsNullable = true)]
[DesignerCategory("code")]
public class AutoTypeAssociation
{
    private string window;

    private string keystrokeSequence;

    public string Window
    {
        get
        {
            return window;
        }
        set
        {
            window = value;
        }
    }

    public string KeystrokeSequence
    {
        get
        {
            return keystrokeSequence;
        }
        set
        {
            keystrokeSequence = value;
        }
    }
}
