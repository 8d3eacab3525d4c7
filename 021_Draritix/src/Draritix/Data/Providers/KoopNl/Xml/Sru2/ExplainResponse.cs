/*
 * Maps an SRU explain response, the root element explainResponse in the search-ws response
 * namespace, to an object for XmlSerializer: the version and record child elements bind to the two
 * public properties, while a private loaded flag stays out of the XML and is reached only through
 * ISerializableQueryable.
 */
using System;
using System.Xml.Serialization;
using System.Linq.Expressions;




namespace Draritix.Data.Providers.KoopNl.Xml.Sru2
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://docs.oasis-open.org/ns/search-ws/sruResponse")]
    [System.Xml.Serialization.XmlRootAttribute("explainResponse", Namespace = "http://docs.oasis-open.org/ns/search-ws/sruResponse", IsNullable = false)]
    public class ExplainResponse : ISerializableQueryable
    {
        /// <summary>
        /// XmlSerializer parses the version text as a decimal, so "2.0" becomes 2.0m.
        /// </summary>
        private decimal version;
        private ExplainResponseRecord record;
        /// <summary>
        /// Private and unattributed, so XmlSerializer neither writes nor reads it.
        /// </summary>
        private bool loaded;

        [System.Xml.Serialization.XmlElementAttribute("version")]
        public decimal Version
        {
            get
            {
                return this.version;
            }
            set
            {
                this.version = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("record")]
        public ExplainResponseRecord Record
        {
            get
            {
                return this.record;
            }
            set
            {
                this.record = value;
            }
        }

        /// <summary>
        /// Explicit implementation, reachable only through the interface; it returns false until
        /// SetLoaded(true) runs.
        /// </summary>
        bool ISerializableQueryable.IsLoaded()
        {
            return this.loaded;
        }

        void ISerializableQueryable.SetLoaded(bool loaded)
        {
            this.loaded = loaded;
        }
    }


}
