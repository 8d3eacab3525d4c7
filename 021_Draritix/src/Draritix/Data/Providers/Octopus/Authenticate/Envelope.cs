using System;
using System.ComponentModel;

using System.Xml.Serialization;
using DRABEDEX;

namespace Draritix.Data.Providers.Octopus.Authenticate
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(
        Namespace="http://schemas.xmlsoap.org/soap/envelope/",
        AnonymousType=true
    )]
    [System.Xml.Serialization.XmlRootAttribute(
        Namespace="http://schemas.xmlsoap.org/soap/envelope/",
        IsNullable=false
    )]
    [QVX(0)]
    [Serializable()]
    [DesignerCategory("code")]
    [HVX(1)]
    public class Envelope : ISerializableQueryable
    {
        /// <summary>
        /// This is a plain private field, so XmlSerializer neither reads nor writes it. It stays
        /// false after deserialization until SetLoaded is called.
        /// </summary>
        private bool isLoaded;

        /// <remarks/>
        public Envelope()
        {
        }

        /// <remarks/>
        public EnvelopeBody Body
        {
            // Without an XmlElement attribute, the element is matched as Body in the SOAP envelope
            // namespace of this type. The property is left null when the element is absent.
            get;
            set;
        }

        /// <summary>
        /// Indicates whether this instance has been loaded with a value at deserialization.
        /// </summary>
        /// <returns>Loaded flag.</returns>
        public bool IsLoaded()
        {
            return isLoaded;
        }

        /// <summary>
        /// Indicates whether this instance has been loaded with a value at deserialization.
        /// </summary>
        /// <param name="loaded">Boolean to set the loaded flag to.</param>
        public void SetLoaded(bool loaded)
        {
            isLoaded = loaded;
        }
    }
}
