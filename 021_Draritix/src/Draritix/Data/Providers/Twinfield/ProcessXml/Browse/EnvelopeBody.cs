/*
 * Maps the SOAP 1.2 Body element of a process-XML reply, whose only mapped child is the document
 * response.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.ProcessXml.Browse
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2003/05/soap-envelope", AnonymousType=true)]
    public class EnvelopeBody
    {
        private ProcessXmlDocumentResponse processXmlDocumentResponseField;
        
        /// <summary>
        /// The override moves this child into the Twinfield namespace; without it the serializer
        /// would look in the SOAP namespace and leave this null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.twinfield.com/")]
        public ProcessXmlDocumentResponse ProcessXmlDocumentResponse
        {
            get
            {
                return this.processXmlDocumentResponseField;
            }
            set
            {
                this.processXmlDocumentResponseField = value;
            }
        }
    }    
}
