/*
 * Maps the SOAP 1.2 Body element of a finder reply, whose only mapped child is the search
 * response.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Finder
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2003/05/soap-envelope", AnonymousType=true)]
    public class EnvelopeBody
    {
        
        private SearchResponse searchResponseField;

        /// <summary>
        /// The body sits in the SOAP namespace but this child is qualified in the Twinfield
        /// namespace; without the override the serializer would look for it in the SOAP namespace,
        /// skip it, and leave this null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.twinfield.com/")]
        public SearchResponse SearchResponse
        {
            get
            {
                return this.searchResponseField;
            }
            set
            {
                this.searchResponseField = value;
            }
        }
    }    
}
