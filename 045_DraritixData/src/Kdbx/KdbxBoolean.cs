using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Draritix.Data.Kdbx
{
    /// <remarks/>
    [GeneratedCode("Xsd2Code", "3.4.0.32990")]
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public enum KdbxBoolean
    {
        /// <remarks/>
        False,

        /// <remarks/>
        True,

        /// <remarks/>
        @false,

        /// <remarks/>
        @true,

        /// <remarks/>
        @null,
    }
}
