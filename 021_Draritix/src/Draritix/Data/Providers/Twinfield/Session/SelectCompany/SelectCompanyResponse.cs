/*
 * Maps the select-company response element in the Twinfield namespace, which wraps a single
 * result. The root attribute also allows deserializing it on its own.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Session.SelectCompany
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.twinfield.com/", AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.twinfield.com/", IsNullable=false)]
    public class SelectCompanyResponse
    {
        /// <summary>
        /// With no namespace override, the result element is expected in this type's Twinfield
        /// namespace, and it stays null when absent.
        /// </summary>
        private SelectCompanyResult selectCompanyResultField;
        
        public SelectCompanyResult SelectCompanyResult
        {
            get
            {
                return this.selectCompanyResultField;
            }
            set
            {
                this.selectCompanyResultField = value;
            }
        }
    }    
}
