/*
 * Maps the root SOAP 1.2 envelope of a browse reply and carries a loaded flag for the
 * ISerializableQueryable contract. The flag is separate from the XML: it is never read from or
 * written to the document.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.ProcessXml.Browse
{
    /// <summary>
    /// All data of a browse response.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2003/05/soap-envelope", AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.w3.org/2003/05/soap-envelope", IsNullable=false)]
    public class Envelope : ISerializableQueryable
    {
        private EnvelopeBody bodyField;

        /// <summary>
        /// Private, so the serializer neither reads nor writes it; a freshly deserialized envelope
        /// reports false until SetLoaded is called.
        /// </summary>
        private bool _loaded;

        public EnvelopeBody Body
        {
            get
            {
                return this.bodyField;
            }
            set
            {
                this.bodyField = value;
            }
        }
        
        /// <summary>
        /// A method rather than a property, so the serializer ignores it and it adds no element to
        /// the XML.
        /// </summary>
        public bool IsLoaded()
        {
            return _loaded;
        }

        /// <inheritdoc />
        public void SetLoaded(bool loaded)
        {
            _loaded = loaded;
        }
    }    
}
