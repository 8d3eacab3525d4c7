/*
 * Maps the SOAP 1.2 Body element of a select-company reply, holding the Twinfield-qualified
 * response.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Session.SelectCompany
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2003/05/soap-envelope", AnonymousType=true)]
    public class EnvelopeBody
    {
        private SelectCompanyResponse selectCompanyResponseField;
        
        /// <summary>
        /// Without this namespace override the serializer would expect the response in the SOAP
        /// namespace, skip it, and leave this null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.twinfield.com/")]
        public SelectCompanyResponse SelectCompanyResponse
        {
            get
            {
                return this.selectCompanyResponseField;
            }
            set
            {
                this.selectCompanyResponseField = value;
            }
        }
    }    
}
