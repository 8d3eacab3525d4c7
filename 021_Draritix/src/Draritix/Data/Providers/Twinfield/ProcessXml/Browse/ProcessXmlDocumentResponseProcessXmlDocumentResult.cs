/*
 * Maps the process-XML result, which can carry either a browse element or an active-analyses
 * element, both without a namespace. Each member is filled only when its element is present, and
 * the other stays null.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.ProcessXml.Browse
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.twinfield.com/", AnonymousType=true)]
    public class ProcessXmlDocumentResponseProcessXmlDocumentResult
    {
        
        private browse browseField;
        
        /// <summary>
        /// An empty namespace makes the serializer expect the browse element unqualified, though
        /// its parent is in the Twinfield namespace; a Twinfield-qualified element would not bind,
        /// and this would stay null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="")]
        public browse browse
        {
            get
            {
                return this.browseField;
            }
            set
            {
                this.browseField = value;
            }
        }

        /// <summary>
        /// The active analyses that a read of type activeanalysis answers, unqualified like the browse.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="")]
        public activeanalyses activeanalyses { get; set; }
    }    
}
