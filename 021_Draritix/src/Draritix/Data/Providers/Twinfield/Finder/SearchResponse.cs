/*
 * Maps the search response element in the Twinfield namespace, which carries a loosely typed
 * result and a typed data block. The root attribute lets the type also be deserialized on its own,
 * not only inside an envelope.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Finder
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.twinfield.com/", AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.twinfield.com/", IsNullable=false)]
    public class SearchResponse
    {

        /// <summary>
        /// Declared as object, so the serializer gives it no typed shape; callers must check its
        /// runtime type before using it.
        /// </summary>
        private object searchResultField;
        
        private SearchResponseData dataField;


        public object SearchResult
        {
            get
            {
                return this.searchResultField;
            }
            set
            {
                this.searchResultField = value;
            }
        }
        
        /// <summary>
        /// The lower-case member name is used verbatim as the element name, so renaming it would
        /// stop the data element binding and leave this null.
        /// </summary>
        public SearchResponseData data
        {
            get
            {
                return this.dataField;
            }
            set
            {
                this.dataField = value;
            }
        }
    }    
}
