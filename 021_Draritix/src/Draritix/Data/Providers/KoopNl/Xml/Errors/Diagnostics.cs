/*
 * Maps an SRU diagnostics element onto classes that XmlSerializer fills. Diagnostics is the root
 * and holds one Diagnostic with its uri, details and message. The root is in the sruResponse
 * namespace, while the inner diagnostic element and its children use the diagnostic namespace, so
 * both namespaces must match for the elements to bind. Diagnostics also keeps a loaded flag that
 * is reachable only through ISerializableQueryable. Warning 1591, about missing XML documentation,
 * is off for the whole file and restored at its end.
 */
#pragma warning disable 1591

namespace Draritix.Data.Providers.KoopNl.Xml.Errors
{
    using System;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://docs.oasis-open.org/ns/search-ws/diagnostic")]
    public class Diagnostic {
        
        private string uriField;
        
        private string detailsField;
        
        private string messageField;
        
        [System.Xml.Serialization.XmlElementAttribute("uri")]
        public string Uri {
            get {
                return this.uriField;
            }
            set {
                this.uriField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("details")]
        public string Details {
            get {
                return this.detailsField;
            }
            set {
                this.detailsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("message")]
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://docs.oasis-open.org/ns/search-ws/sruResponse")]
    [System.Xml.Serialization.XmlRootAttribute("diagnostics", Namespace="http://docs.oasis-open.org/ns/search-ws/sruResponse", IsNullable=false)]
    public class Diagnostics : ISerializableQueryable {
        
        /// <summary>
        /// Holds a single diagnostic element, not a list.
        /// </summary>
        private Diagnostic diagnosticField;

        [System.Xml.Serialization.XmlElementAttribute("diagnostic", Namespace="http://docs.oasis-open.org/ns/search-ws/diagnostic")]
        public Diagnostic Diagnostic {
            get {
                return this.diagnosticField;
            }
            set {
                this.diagnosticField = value;
            }
        }


        /// <summary>
        /// Starts false and changes only through SetLoaded. Because the field is private,
        /// XmlSerializer, which works on public members, neither reads nor writes it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        private bool isLoaded = false;

        /// <summary>
        /// This is an explicit interface implementation, as is SetLoaded below, so both can be
        /// called only through an ISerializableQueryable reference and not on a Diagnostics
        /// variable.
        /// </summary>
        bool ISerializableQueryable.IsLoaded()
        {
            return this.isLoaded;
        }

        void ISerializableQueryable.SetLoaded(bool value)
        {
            this.isLoaded = value;
        }
    }
}

#pragma warning restore 1591
