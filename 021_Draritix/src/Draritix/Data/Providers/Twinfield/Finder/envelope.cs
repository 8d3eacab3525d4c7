/*
 * Maps the root SOAP 1.2 envelope of a finder reply. Deserializing into it fills the chain Body,
 * SearchResponse and data, and any link can be null when its element is missing.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Finder
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2003/05/soap-envelope", AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.w3.org/2003/05/soap-envelope", IsNullable=false)]
    public class Envelope
    {
        private EnvelopeBody bodyField;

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
    }    
}
