/*
 * Maps the process-XML document response element in the Twinfield namespace, a single layer
 * between the body and the result. The root attribute lets it be deserialized on its own as well.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.ProcessXml.Browse
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.twinfield.com/", AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.twinfield.com/", IsNullable=false)]
    public class ProcessXmlDocumentResponse
    {
        
        /// <summary>
        /// Stays null when the reply holds no result element, so readers of the envelope must check
        /// each link of the chain.
        /// </summary>
        private ProcessXmlDocumentResponseProcessXmlDocumentResult processXmlDocumentResultField;
        
        public ProcessXmlDocumentResponseProcessXmlDocumentResult ProcessXmlDocumentResult
        {
            get
            {
                return this.processXmlDocumentResultField;
            }
            set
            {
                this.processXmlDocumentResultField = value;
            }
        }
    }    
}
