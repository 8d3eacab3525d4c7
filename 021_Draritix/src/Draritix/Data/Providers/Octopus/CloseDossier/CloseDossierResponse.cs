/*
 * Maps the close dossier response element for XmlSerializer; the root is qualified by the service
 * namespace, while its integer child is read unqualified.
 */
using System;
using System.ComponentModel;

using System.Xml.Serialization;

namespace Draritix.Data.Providers.Octopus.CloseDossier
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(
        Namespace="http://service.octopus.com/",
        AnonymousType=true
    )]
    [System.Xml.Serialization.XmlRootAttribute(
        Namespace="http://service.octopus.com/",
        IsNullable=false
    )]
    [Serializable()]
    [DesignerCategory("code")]
    public class CloseDossierResponse {

        /// <remarks/>
        [XmlElement(Namespace="")]
        public int @return
        {
            // The @ turns the keyword return into a usable property and element name; it stays 0
            // if absent.
            get;
            set;
        }
    }
}
