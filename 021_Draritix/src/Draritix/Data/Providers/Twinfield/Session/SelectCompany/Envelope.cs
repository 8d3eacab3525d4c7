/*
 * Maps the root SOAP 1.2 envelope of a select-company reply, with the same loaded flag as the
 * other envelopes that implement ISerializableQueryable.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Session.SelectCompany
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2003/05/soap-envelope", AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.w3.org/2003/05/soap-envelope", IsNullable=false)]
    public class Envelope : ISerializableQueryable
    {
        private EnvelopeBody bodyField;

        /// <summary>
        /// Private, so the serializer never touches it; it starts false and changes only through
        /// SetLoaded.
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
        /// Kept as a method, so the serializer does not treat it as data.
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
