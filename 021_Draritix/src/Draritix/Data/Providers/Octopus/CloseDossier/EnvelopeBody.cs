/*
 * Represents the SOAP Body for XmlSerializer, holding the close dossier response, whose element is
 * expected in the service namespace, not the envelope one.
 */
using System;
using System.ComponentModel;

using System.Xml.Serialization;
using DRABEDEX;

namespace Draritix.Data.Providers.Octopus.CloseDossier
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(
        Namespace="http://schemas.xmlsoap.org/soap/envelope/",
        AnonymousType=true
    )]
    [Serializable()]
    [QVX(0)]
    [DesignerCategory("code")]
    [HVX(1)]
    public class EnvelopeBody {

        /// <remarks/>

        [XmlElement(Namespace="http://service.octopus.com/")]
        public CloseDossierResponse CloseDossierResponse
        {
            // Stays null when the body lacks that element.
            get;
            set;
        }
    }
}
